namespace Battle_Royale
{
	/// <summary>The battle maps' settings: Initialize reads them, then FillDefaultMap or FillMap
	/// writes a map's numbers into a match's start description.</summary>
	public interface IMapsConfig
	{
		void Initialize();

		void FillDefaultMap(Boot.StartDesc desc);

		void FillMap(Boot.StartDesc desc, int index);
	}
}
