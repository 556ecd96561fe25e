namespace Battle_Royale
{
	/// <summary>The layer of the match screen that holds the markers placed over the world, such
	/// as the vehicles' get-in buttons; shown for the whole match.</summary>
	public class UIIndicators : BaseUI
	{
	}
}
