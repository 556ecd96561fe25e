namespace Battle_Royale
{
	/// <summary>
	/// The kinds of vehicle. Each value is also the vehicle's place in the profile's
	/// slotsVehiclesUpgrade list and in BrakerManager's tables.
	/// </summary>
	public enum VehicleType
	{
		Baggy,
		Apc,
		Jeep,
		Tank
	}
}
