using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
	/// <summary>
	/// The defeat popup shown when the player's character dies for good: the place it finished in
	/// and its kills; leaving returns to the main menu.
	/// </summary>
	public class UIDefeat : BaseUI
	{
		[SerializeField] private Text textPlace;
		[SerializeField] private Text textKills;
		[SerializeField] private ButtonAdvanced btnLeave;

		protected override void OnSpawn()
		{
			btnLeave.OnClick += BtnLeave_OnClick;
			gameObject.SetActive(false);
		}

		public void Show(int place, int kills)
		{
			textPlace.text = "#" + place;
			textKills.text = kills.ToString();
			gameObject.SetActive(true);
		}

		private void BtnLeave_OnClick(ButtonAdvanced button)
		{
			gameObject.SetActive(false);
			if (Boot.UIRoot.GetMainState == UIRoot.MainState.Game)
			{
				Boot.UIRoot.LeaveGame();
			}
		}
	}
}
