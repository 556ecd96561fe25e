namespace Battle_Royale
{
	/// <summary>
	/// The kinds of weapon slot. A character's PlayerData.slots holds one slot per kind, indexed by
	/// the kind's value: the five equipment slots first, so that their values are also the numbers
	/// the profile's bought slots and the equipment panel count with, then the melee, empty-hands
	/// and vehicle-gun slots. Unknown (no slot asked for) and MaxType (no slot set) are not indexes.
	/// </summary>
	public enum SlotType
	{
		Unknown = -1,
		Pistols = 0,
		Shotguns = 1,
		Automatics = 2,
		Rifles = 3,
		Heavy = 4,
		Melees = 5,
		Empty = 6,
		JeepMachineGun = 7,
		APC = 8,
		Tank = 9,
		MaxType = 10
	}
}
