using System;

namespace Battle_Royale
{
	/// <summary>One quality level: the camera's view distance and what the screen resolution is divided by.</summary>
	[Serializable]
	public class QualityParams
	{
		public float ViewDistance;
		public int ResolutionDivider;
	}
}
