namespace Battle_Royale
{
	/// <summary>
	/// Where a match stands: nothing yet (None), the players waiting in the lobby (Lobby), the
	/// helicopter flying them to the zone (Heli), the battle from the first jump on, with the
	/// zone in force (Battle), and the match decided (End).
	/// </summary>
	public enum BattleStage
	{
		None,
		Lobby,
		Heli,
		Battle,
		End
	}
}
