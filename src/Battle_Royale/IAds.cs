using System;

namespace Battle_Royale
{
	/// <summary>An ad network as AdsManager drives it: video ads, rewarded ads and the banner.</summary>
	public interface IAds
	{
		void ShowNoSkip(Action callback);

		void ShowRewarded(Action complete, Action cancel);

		bool IsReady();

		void RequestRewardVideo();

		void ShowBanner();

		void HideBanner();

		void SetBannerWidth(int w);

		void SetBannerPosition(float x, float y);
	}
}
