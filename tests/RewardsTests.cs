/*
 * Exercises the menu's reward and feedback screens end to end. The tests drive a Player with text
 * commands (wait, click, type), read its Show text back, and set up or check state through Boot's
 * shared objects. Show's text is an indented tree of "name: value" lines. Part, Lines, Indent and
 * Row cut that tree down to the block under one named path, so each assertion sees only one screen
 * or row. Restart checks what survives a new start, and the console's error stream is swapped out
 * wherever a service's log must be read.
 */
using System;
using System.IO;
using System.Linq;
using Battle_Royale;
using PlayFab;
using Xunit;

namespace BattleRoyale.Tests
{
	/// <summary>Daily rewards, achievements, the leaderboard, the settings and the message boxes, as a user meets them.</summary>
	public class RewardsTests
	{
		/// <summary>The lines shown under the first object of that name (a path of names, each under the one before).</summary>
		private static string Part(string shown, params string[] path)
		{
			// Lines keep their leading spaces because the depth of each match is read from them;
			// only a trailing carriage return is dropped.
			string[] lines = shown.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
			// Starting at depth -1 lets the first name match at any indent, and an empty path
			// returns the whole text.
			int from = 0, depth = -1;
			foreach (string name in path)
			{
				// A name matches a line deeper than the last match whose text before its first
				// colon equals it, so "_progressText: 0/1" matches "_progressText". For "UIDaily",
				// then a two-space "day1", then a four-space "_now", the path UIDaily/day1 finds
				// UIDaily at indent 0 and day1 at indent 2, and returns just the _now line.
				int at = Array.FindIndex(lines, from, l => Indent(l) > depth && l.Trim().Split(':')[0] == name);
				if (at < 0)
				{
					// A name that is not found yields an empty block, which Contains assertions
					// then fail on and Row turns into an empty string.
					return string.Empty;
				}
				depth = Indent(lines[at]);
				from = at + 1;
			}
			// The block ends at the first line that is no deeper than the last match.
			return string.Join("\n", lines.Skip(from).TakeWhile(l => Indent(l) > depth));
		}

		/// <summary>
		/// Trimming drops the indent so each line compares as bare text; an empty part gives one
		/// empty line.
		/// </summary>
		private static string[] Lines(string part)
		{
			return part.Split('\n').Select(l => l.Trim()).ToArray();
		}

		private static int Indent(string line)
		{
			return line.Length - line.TrimStart(' ').Length;
		}

		/// <summary>Seconds since the epoch as UIDaily counts them (UTC).</summary>
		private static double Seconds(DateTime at)
		{
			return (at - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		}

		[Fact]
		public void DailyRewardIsOfferedOnTheFirstStartOfADayAndClaimedOnce()
		{
			using (Player p = new Player().Accepted())
			{
				// The daily screen opens a few seconds after the menu, so the wait comes before
				// reading it.
				p.Run("wait 3");
				string daily = Part(p.Show(), "UIDaily");
				Assert.Contains("_btnCollect", daily);
				Assert.Contains("_now", Part(daily, "day1"));

				p.Run("click UIDaily/_btnCollect", "wait 1");
				Assert.DoesNotContain("UIDaily", p.Show());
				// The first day's reward takes money from 0 to 100.
				Assert.Contains("textMoney: 100", p.Show());

				p.Restart();
				// Six seconds is past the daily screen's delay, so its absence shows the claim was
				// remembered across the restart.
				p.Run("wait 6");
				Assert.DoesNotContain("UIDaily", p.Show());
				Assert.Contains("textMoney: 100", p.Show());
				Assert.Equal(1, Boot.Data.Profile.daily.day);
			}
		}

		[Fact]
		public void DailyNextClaimIsAtTomorrowsStartAndTheLastDayWrapsToTheFirst()
		{
			using (Player p = new Player().Accepted())
			{
				p.Run("wait 3", "click UIDaily/_btnCollect");
				double time = double.Parse(Boot.Data.Profile.daily.time, System.Globalization.CultureInfo.InvariantCulture);
				// The next claim is due at local midnight tomorrow, in UTC epoch seconds;
				// precision 0 compares both values rounded to whole seconds.
				Assert.Equal(Seconds(DateTime.Today.AddDays(1).ToUniversalTime()), time, 0);
				Assert.False(Boot.Get<UIDaily>().ShowOnStart());
				Assert.DoesNotContain("UIDaily", p.Show());

				// Moving the due time a minute into the past and the counter to 6 makes the
				// seventh day claimable without waiting a day.
				Boot.Data.Profile.daily.time = (Seconds(DateTime.UtcNow) - 60).ToString(System.Globalization.CultureInfo.InvariantCulture);
				Boot.Data.Profile.daily.day = 6;
				Assert.True(Boot.Get<UIDaily>().ShowOnStart());
				p.Run("wait 1");
				Assert.Contains("_now", Part(p.Show(), "UIDaily", "day7"));
				p.Run("click UIDaily/_btnCollect");
				// Claiming the seventh day wraps day from 6 back to 0, and money goes from 100 to
				// 1100, so that day pays 1000.
				Assert.Equal(0, Boot.Data.Profile.daily.day);
				Assert.Equal(1100, (int)Boot.Data.Profile.money);
			}
		}

		[Fact]
		public void AchievementsShowProgressAndACountedWinKillOrRoundMovesItsLineAndIsSaved()
		{
			using (Player p = new Player().Accepted())
			{
				p.Run("click UIMain/btnAchievements", "wait 1");
				// With no win yet, the wins line targets its first step, 1.
				Assert.Contains("_progressText: 0/1", Part(p.Show(), "UIAchievementMenu", "wins"));

				Boot.Achievements.SetAchievements(AchievementType.Wins);
				Boot.Achievements.SetAchievements(AchievementType.Kills);
				Boot.Achievements.SetAchievements(AchievementType.Kills);
				Boot.Achievements.SetAchievements(AchievementType.Rounds);
				Boot.Achievements.SetAchievements(AchievementType.Rounds);
				Boot.Achievements.SetAchievements(AchievementType.Rounds);
				// Saving writes the counts into the profile, which the restart below reads back in
				// the order wins, kills, rounds.
				Boot.Achievements.SaveAchievements();
				p.Run("wait 1");
				string menu = Part(p.Show(), "UIAchievementMenu");
				// One win passes the first step, so the line moves on to 5; kills and rounds show
				// their own targets of 10 and 5.
				Assert.Contains("_progressText: 1/5", Part(menu, "wins"));
				Assert.Contains("_progressText: 2/10", Part(menu, "kills"));
				Assert.Contains("_progressText: 3/5", Part(menu, "rounds"));

				p.Restart();
				p.Run("wait 2", "click UIMain/btnAchievements", "wait 1");
				Assert.Equal(new[] { 1, 2, 3 }, Boot.Data.Profile.achievements);
				Assert.Contains("_progressText: 2/10", Part(p.Show(), "UIAchievementMenu", "kills"));
			}
		}

		[Fact]
		public void AchievementLineShowsTheStepNotYetReachedAndTheLastPastTheEnd()
		{
			using (Player p = new Player().Accepted())
			{
				p.Run("click UIMain/btnAchievements", "wait 1");
				Assert.Contains("_achievementTitle: Win 1 matches", Part(p.Show(), "UIAchievementMenu", "wins"));
				// The wins steps are 1, 5 and 10. Reaching a step moves the target to the next
				// one, and once 10 is reached the target stays at 10, so an eleventh win shows
				// 11/10.
				string[] expected = { "1/5", "2/5", "3/5", "4/5", "5/10", "6/10", "7/10", "8/10", "9/10", "10/10", "11/10" };
				foreach (string progress in expected)
				{
					Boot.Achievements.SetAchievements(AchievementType.Wins);
					p.Run("wait 0.1");
					string wins = Part(p.Show(), "UIAchievementMenu", "wins");
					Assert.Contains("_progressText: " + progress, wins);
					Assert.Contains("_achievementTitle: Win " + progress.Split('/')[1] + " matches", wins);
				}
			}
		}

		[Fact]
		public void LeaderboardListsTheServiceEntriesWithThePlayersOwn()
		{
			using (Player p = new Player().Accepted())
			{
				// The rival is entered directly into PlayFabService with 5 kills, so the board
				// holds two entries.
				string rival = PlayFabService.LoginWithCustomId("rival");
				PlayFabService.UpdateDisplayName(rival, "Rival");
				PlayFabService.UpdatePlayerStatistic(rival, "kills", 5);
				p.Run("type UIMain/inputNick Hero");
				Boot.LeaderboardManager.UpdatePlayerStatistics(1, "kills");

				p.Run("click UIMain/btnLeaderBoard", "wait 1");
				string board = Part(p.Show(), "UILeaderboard");
				// Rows are ordered by kills, highest first, with positions counting from 1; there
				// is no third entry, so Row gives an empty string for row3.
				Assert.Equal("playerName: Rival|playerRate: 5|playerPosition: 1", Row(board, "row1"));
				Assert.Equal("playerName: Hero|playerRate: 1|playerPosition: 2", Row(board, "row2"));
				Assert.Equal(string.Empty, Row(board, "row3"));
				Assert.Equal("playerName: Hero|playerRate: 1|playerPosition: 2", Row(board, "playerItem"));
			}
		}

		private static string Row(string board, string row)
		{
			// Only lines with a colon are kept, so a row becomes its name, rate and position
			// fields joined by bars.
			return string.Join("|", Lines(Part(board, row)).Where(l => l.Contains(':')));
		}

		[Fact]
		public void SettingsLanguageChangesOpenScreensAtOnceAndChoicesAreKept()
		{
			using (Player p = new Player().Accepted())
			{
				p.Run("click UIMain/btnSettings", "wait 1");
				// One step forward in language and music and one step back in quality; these steps
				// leave music off and quality 1, as checked below.
				p.Run("click UISettings/_languageSettings/btnNext", "click UISettings/_musicSettings/btnNext", "click UISettings/_qualitySettings/btnPrev");
				string shown = p.Show();
				// The label, the language name and the money panel's text change while the
				// settings screen is still open, without a restart.
				Assert.Contains("labelSettings: Настройки", Part(shown, "UISettings"));
				Assert.Contains("label: Русский", Part(shown, "UISettings", "_languageSettings"));
				Assert.Contains("FreeCashText: Бесплатные деньги", Part(shown, "UIMenuMoney"));

				p.Restart();
				p.Run("wait 2");
				Assert.Contains("btnPlayText: Играть", Part(p.Show(), "UIMain"));
				p.Run("click UIMain/btnSettings", "wait 1");
				string settings = Part(p.Show(), "UISettings");
				Assert.Contains("label: Русский", Part(settings, "_languageSettings"));
				Assert.Contains("label: Выкл", Part(settings, "_musicSettings"));
				Assert.Contains("label: Среднее", Part(settings, "_qualitySettings"));
				Assert.Equal(Localization.PseudoLanguage.Russian, Boot.Data.Profile.lang);
				Assert.False(Settings.Inst.MusicActive.Bool);
				Assert.Equal(1, Settings.Inst.Quality.Int);
			}
		}

		[Fact]
		public void QuestionBoxAsksAndRunsTheChosenAnswer()
		{
			using (Player p = new Player().Accepted())
			{
				p.Run("click UIMain/btnShop", "click UIShopTab/slotsButton", "click Slots_1/BuyButton");
				// Slots_1 costs more than the empty purse, so buying it asks through the message
				// box.
				string box = Part(p.Show(), "UIMessageBox");
				Assert.Contains("title: Not enough money", box);
				Assert.Contains("text: Yes", Part(box, "btnYes"));

				p.Run("click UIMessageBox/btnNo");
				Assert.DoesNotContain("UIMessageBox", p.Show());
				// No closes only the box and leaves the slots screen in place.
				Assert.Contains("UISlots", p.Show());

				p.Run("click Slots_1/BuyButton", "click UIMessageBox/btnYes");
				Assert.DoesNotContain("UIMessageBox", p.Show());
				Assert.Contains("UICashShop", p.Show());
			}
		}

		[Fact]
		public void RateUsAnswersRunTheirCallbackAndTheStarsLightUpToTheOneTapped()
		{
			using (Player p = new Player().Accepted())
			{
				int yes = 0, no = 0;
				// The box is built directly under the UI root, and the counters record which
				// callback ran.
				Boot.Create<UIMessageBoxRateUs>(Boot.UIRoot.transform).ShowQuestion("Rate us", "Do you like the game?", () => yes++, () => no++);
				Assert.Contains("text: I love it!", Part(p.Show(), "UIMessageBoxRateUs", "btnYes"));
				p.Run("click UIMessageBoxRateUs/btnYes");
				Assert.Equal((1, 0), (yes, no));
				Assert.DoesNotContain("UIMessageBoxRateUs", p.Show());

				Boot.Create<UIMessageBoxRateUsLow>(Boot.UIRoot.transform).ShowQuestion();
				// The star tapped last decides: tapping 4 then 2 leaves stars 1 and 2 on and stars
				// 3 and 4 off.
				p.Run("click UIMessageBoxRateUsLow/star4", "click UIMessageBoxRateUsLow/star2");
				string stars = Part(p.Show(), "UIMessageBoxRateUsLow");
				// Each star's block is a single on or off line, so the distinct lines of two stars
				// must be one value.
				Assert.Equal(new[] { "on" }, Lines(Part(stars, "star1")).Concat(Lines(Part(stars, "star2"))).Distinct());
				Assert.Equal(new[] { "off" }, Lines(Part(stars, "star3")).Concat(Lines(Part(stars, "star4"))).Distinct());
				p.Run("click UIMessageBoxRateUsLow/btnSend");
				Assert.DoesNotContain("UIMessageBoxRateUsLow", p.Show());
			}
		}

		[Fact]
		public void AnalyticsForwardsEventsAndPurchasesToEveryService()
		{
			using (Player p = new Player().Accepted())
			{
				// Events logged before this test stay in the list, so only the ones after this
				// count are checked.
				int before = UnityEngine.Analytics.Analytics.Events.Count;
				StringWriter log = new StringWriter();
				TextWriter stderr = Console.Error;
				// Console.Error is redirected so the other service's log lines can be read, and
				// the finally restores it even if a call throws.
				Console.SetError(log);
				try
				{
					Boot.Analytics.Event("match_start", "solo");
					Boot.Analytics.Event("menu");
					Boot.Analytics.Purchase("USD", "0.99");
				}
				finally
				{
					Console.SetError(stderr);
				}
				var unity = UnityEngine.Analytics.Analytics.Events.Skip(before).ToList();
				Assert.Equal(new[] { "match_start", "menu" }, unity.Select(e => e.name));
				Assert.Equal("solo", unity[0].parameters["param"]);
				// An event with no parameter reaches Unity Analytics with null parameters and is
				// logged with an empty parameter after its name.
				Assert.Null(unity[1].parameters);
				Assert.Contains("trackEvent match_start solo", log.ToString());
				Assert.Contains("trackEvent menu ", log.ToString());
				Assert.Contains("trackRichEvent af_purchase_new {af_currency=USD, af_revenue=0.99, af_quantity=1}", log.ToString());
			}
		}

		[Fact]
		public void OperationLoaderRetriesAfterEachDelayUntilItsConditionHoldsOrIsCancelled()
		{
			using (Player p = new Player().Accepted())
			{
				int tries = 0, done = 0;
				// The condition counts its own calls and holds from the third call; the loader is
				// expected to call it once every nextTryTime second.
				UIOperationLoader.UIOperationLoaderSettings settings = new UIOperationLoader.UIOperationLoaderSettings
				{
					nextTryTime = 1f,
					nextTryActionCondition = () => ++tries >= 3,
					succesAction = () => done++
				};
				Boot.UIRoot.OperationLoader.StartTrier(settings);
				p.Run("wait 0.5");
				Assert.Contains("messageText: Please wait...", Part(p.Show(), "UIOperationLoader"));
				Assert.Equal(0, tries);
				p.Run("wait 2");
				// At 2.5 seconds, two tries (at 1 and 2 seconds) have failed, so succesAction has
				// not run.
				Assert.Equal((2, 0), (tries, done));
				p.Run("wait 1");
				// The third try, at 3 seconds, holds, so succesAction runs once and the loader
				// closes.
				Assert.Equal((3, 1), (tries, done));
				Assert.DoesNotContain("UIOperationLoader", p.Show());

				tries = 0;
				// This condition never holds, because tries only counts up from 1.
				settings.nextTryActionCondition = () => ++tries < 0;
				Boot.UIRoot.OperationLoader.StartTrier(settings);
				p.Run("wait 1.5", "click UIOperationLoader/cancelButton", "wait 3");
				// One try runs at 1 second; after the cancel at 1.5 seconds no more tries run, and
				// done keeps its earlier 1.
				Assert.Equal((1, 1), (tries, done));
				Assert.DoesNotContain("UIOperationLoader", p.Show());
			}
		}
	}
}
