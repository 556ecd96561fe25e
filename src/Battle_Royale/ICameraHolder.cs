using UnityEngine;

namespace Battle_Royale
{
	/// <summary>Something the common camera follows with its own camera settings.</summary>
	public interface ICameraHolder
	{
		Transform Transform { get; }

		ICameraConfig GetConfig();
	}
}
