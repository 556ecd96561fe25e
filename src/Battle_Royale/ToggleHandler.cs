using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
	/// <summary>
	/// Sets the toggle on its object from code, as if the player had switched it.
	/// </summary>
	[RequireComponent(typeof(Toggle))]
	public class ToggleHandler : MonoBehaviour
	{
		public void SetToggle(bool value)
		{
			GetComponent<Toggle>().isOn = value;
		}
	}
}
