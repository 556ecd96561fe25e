using System;

namespace Battle_Royale
{
	/// <summary>
	/// The game's rules that the menu runs: buying with the profile's money.
	/// </summary>
	public partial class Game
	{
		/// <summary>
		/// With enough money, asks the player to confirm buying name for price; on yes onBought
		/// grants the goods and then the price is taken once, which saves the profile with both.
		/// Without enough, nothing changes: the player is told so and offered the cash shop.
		/// </summary>
		public void TryBuy(int price, string name, Action onBought)
		{
			if (Boot.Data.Profile.money < price)
			{
				RefuseBuy();
				return;
			}
			Boot.UIRoot.MessageConfirmBuy.ShowQuestion(name, price, () =>
			{
				// The money may have changed while the question was open.
				if (Boot.Data.Profile.money < price)
				{
					RefuseBuy();
					return;
				}
				onBought?.Invoke();
				Boot.Data.AddMoney(-price);
			}, null);
		}

		private static void RefuseBuy()
		{
			Localization localization = Boot.Localization;
			Boot.UIRoot.MessageBox.ShowQuestion(localization.Get("notEnoughMoney"), localization.Get("notEnoughMoneyGoShop"), () =>
			{
				Boot.UIRoot.SetMenuCashShop();
			}, null);
		}
	}
}
