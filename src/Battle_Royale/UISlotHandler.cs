namespace Battle_Royale
{
	/// <summary>A click on a slot button, with the slot's kind.</summary>
	public delegate void UISlotHandler(SlotType type);
}
