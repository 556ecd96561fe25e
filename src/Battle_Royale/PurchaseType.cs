namespace Battle_Royale
{
	/// <summary>
	/// How a shop item is paid for: game money, a store purchase, a rewarded ad, a visit to the
	/// game's social page, or a visit to a promoted link.
	/// </summary>
	public enum PurchaseType
	{
		InGameCurrency,
		IAP,
		ADS,
		Social,
		Promo
	}
}
