namespace Battle_Royale
{
	/// <summary>
	/// Something sold in the store under its own store product id.
	/// </summary>
	public interface IPurchaserItem
	{
		string PurchaserID();
	}
}
