using System;

namespace Battle_Royale
{
	/// <summary>The ads the game shows, whatever network is behind them.</summary>
	public interface IAdsManager
	{
		void ShowNoSkip(Action callback);

		void ShowRewarded(Action complete, Action cancel);

		bool IsReady();

		void HideBanner();
	}
}
