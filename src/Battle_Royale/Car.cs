namespace Battle_Royale
{
	/// <summary>
	/// A plain car without a gun: the driver keeps the weapons it had, so getting out leaves its
	/// slots as they were (BaseVehicle takes the vehicle gun away only from other vehicles).
	/// </summary>
	public class Car : BaseVehicle
	{
	}
}
