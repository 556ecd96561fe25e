using System;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// Marks a serialized field that the inspector shows for watching but does not let anyone edit,
	/// such as a bot's state and target.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ShowOnlyAttribute : PropertyAttribute
	{
	}
}
