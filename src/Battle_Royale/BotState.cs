namespace Battle_Royale
{
	/// <summary>
	/// What a bot is doing: off (Disabled), walking the lobby (Lobby), sitting in the helicopter
	/// (Heli), falling to its landing point (HeliDropped), walking to a point (GoToNode), looking
	/// round (LookAround), fighting a target (Attack), holding fire (Defence) or dead (Dead).
	/// </summary>
	public enum BotState
	{
		Disabled,
		Lobby,
		Heli,
		HeliDropped,
		GoToNode,
		LookAround,
		Attack,
		Defence,
		Dead
	}
}
