using UnityEngine;

namespace Battle_Royale
{
	/// <summary>The mode picker Play opens over the main menu: battleground alone, squad or zombies.</summary>
	public class UIGameModes : BaseUI
	{
		[SerializeField] private ButtonAdvanced btnBattleGround;

		[SerializeField] private ButtonAdvanced btnSquad;

		[SerializeField] private ButtonAdvanced btnZombies;

		public ButtonAdvanced BtnBattleGround
		{
			get { return btnBattleGround; }
		}

		public ButtonAdvanced BtnSquad
		{
			get { return btnSquad; }
		}

		public ButtonAdvanced BtnZombies
		{
			get { return btnZombies; }
		}
	}
}
