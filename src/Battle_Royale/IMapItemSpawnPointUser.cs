namespace Battle_Royale
{
	/// <summary>Something whose touch makes a map item spawn point put out its item.</summary>
	public interface IMapItemSpawnPointUser
	{
		bool IsCanTriggerSpawnPoint();
	}
}
