namespace Battle_Royale
{
	/// <summary>The cover over the screens while a video ad plays; its view starts hidden and nothing shows it yet.</summary>
	public class UIAdVideo : BaseUI
	{
	}
}
