namespace Battle_Royale
{
	/// <summary>
	/// The vehicle hack's table: for each vehicle type and hack level, its chance, time and the
	/// price of buying that level.
	/// </summary>
	public interface IBrakerManager
	{
		BrakerData GetBrakeData(VehicleType type, int lvl);
	}
}
