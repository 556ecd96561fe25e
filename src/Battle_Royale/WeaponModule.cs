namespace Battle_Royale
{
	/// <summary>A part fitted to a weapon; Unknown (0) is none. The two sights exclude each other.</summary>
	public enum WeaponModule
	{
		Unknown = 0,
		ColimatorAim = 1,
		OpticAim = 2,
		Lcu = 3,
		Silencer = 4
	}
}
