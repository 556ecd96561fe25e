namespace Battle_Royale
{
	/// <summary>An analytics back end that Analytics forwards every event and purchase to.</summary>
	public interface IAnalyticsService
	{
		void Event(string eventName, string eventParam);

		void Purchase(string currency, string revenue);

		void Flush();
	}
}
