/*
 * Exposes the back button of a menu overlay through BtnBack.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
	public class UIMenuBack : BaseUI
    {
		[SerializeField] private ButtonAdvanced btnBack;
		public ButtonAdvanced BtnBack => btnBack;

		protected override void OnSpawn()
		{

		}
	}
}
