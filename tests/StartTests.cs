/*
 * Follows a first start into the main menu: the black hint screen, license consent, the menu's
 * contents and the delayed daily check. It then covers the nickname rules, each menu button's
 * screen and its back button, and free cash from an ad. A Player without Accepted starts from the
 * consent step, and Restart checks what the profile kept.
 */
using Battle_Royale;
using UnityEngine;
using Xunit;

namespace BattleRoyale.Tests
{
	/// <summary>The start, the nickname, the menu's navigation and the free cash, as a user meets them.</summary>
	public class StartTests
	{
		[Fact]
		public void StartShowsHintsThenConsentThenTheMainMenuAndTheDailyCheck()
		{
			using (Player p = new Player())
			{
				// UIBlack is up at once and is gone when the license screen appears two seconds
				// later.
				Assert.Contains("UIBlack", p.Show());
				p.Run("wait 2");
				Assert.Contains("licenseAccept", p.Show());
				Assert.DoesNotContain("UIBlack", p.Show());

				p.Run("click UIMain/licenseAccept/accept", "wait 2");
				string menu = p.Show();
				Assert.DoesNotContain("licenseAccept", menu);
				Assert.Contains("inputNick", menu);
				Assert.Contains("textMoney: 0", menu);
				Assert.Contains("radioCount: 0", menu);
				Assert.Contains("_version: v" + Application.version, menu);
				// The daily screen is not up two seconds after consent but is up three seconds
				// later.
				Assert.DoesNotContain("UIDaily", menu);
				p.Run("wait 3");
				Assert.Contains("UIDaily", p.Show());

				p.Restart();
				p.Run("wait 2");
				// Consent given once is not asked again.
				Assert.DoesNotContain("licenseAccept", p.Show());
				Assert.Contains("btnPlay", p.Show());
			}
		}

		[Fact]
		public void NicknameKeepsAValidNameAndRevertsAnInvalidOne()
		{
			using (Player p = new Player().Accepted())
			{
				// "ab" is refused, leaving the default UNNAMED.
				p.Run("type UIMain/inputNick ab");
				Assert.Equal("UNNAMED", Boot.Data.Profile.nick);

				// Spaces inside and around the typed name are dropped, giving Hawk.
				p.Run("type UIMain/inputNick  Ha wk ");
				Assert.Equal("Hawk", Boot.Data.Profile.nick);
				Assert.Contains("inputNick: Hawk", p.Show());

				// Thirteen letters are refused, and the field reverts to the kept name.
				p.Run("type UIMain/inputNick abcdefghijklm");
				Assert.Equal("Hawk", Boot.Data.Profile.nick);
				Assert.Contains("inputNick: Hawk", p.Show());

				p.Restart();
				p.Run("wait 2");
				Assert.Equal("Hawk", Boot.Data.Profile.nick);
				Assert.Contains("inputNick: Hawk", p.Show());
			}
		}

		[Theory]
		[InlineData("UIMain/btnShop", "UIShopTab")]
		[InlineData("UIMain/btnSettings", "UISettings")]
		[InlineData("UIMain/btnUpgrade", "UIUpgradeWeapons")]
		[InlineData("UIMain/btnLeaderBoard", "UILeaderboard")]
		[InlineData("UIMain/btnAchievements", "UIAchievementMenu")]
		[InlineData("UIMain/btnBuyRadio", "UIRadio")]
		[InlineData("UIMain/btnPlay", "UIGameModes")]
		public void EachMenuButtonOpensItsScreenAndBackReturns(string button, string screen)
		{
			using (Player p = new Player().Accepted())
			{
				// The two leading spaces match the screen only as an indented name in Show's text.
				Assert.DoesNotContain("  " + screen, p.Show());
				p.Run("click " + button);
				Assert.Contains("  " + screen, p.Show());

				p.Run("click UIMenuBack/btnBack");
				Assert.DoesNotContain("  " + screen, p.Show());
				Assert.Contains("btnPlay", p.Show());
			}
		}

		[Fact]
		public void BackFromAShopScreenReturnsToTheShop()
		{
			using (Player p = new Player().Accepted())
			{
				p.Run("click UIMain/btnShop", "click UIMenuMoney/_buttonOpenShop");
				Assert.Contains("UICashShop", p.Show());
				p.Run("click UIMenuBack/btnBack");
				Assert.Contains("UIShopTab", p.Show());
				Assert.DoesNotContain("UICashShop", p.Show());
			}
		}

		[Fact]
		public void FreeCashShowsTheMessageAddsTheRewardSavedAndCountsItUp()
		{
			using (Player p = new Player().Accepted())
			{
				int reward = Boot.Data.Game.adRewardMoney;
				p.Run("click UIMenuMoney/adsButton");
				Assert.Contains("UIFreeCashMessage", p.Show());

				p.Run("click UIFreeCashMessage/btnClose", "wait 1");
				Assert.Equal(reward, (int)Boot.Data.Profile.money);
				// The saved money is already the full reward while the shown amount is still
				// counting up from 0.
				Assert.DoesNotContain("textMoney: 0", p.Show());
				Assert.DoesNotContain("textMoney: " + reward, p.Show());

				// The count is given reward/10 plus 2 seconds; with a reward of 100 that is 12.
				p.Run("wait " + (reward / 10 + 2));
				Assert.Equal(reward, (int)Boot.Data.Profile.money);
				Assert.Contains("textMoney: " + reward, p.Show());

				p.Restart();
				Assert.Equal(reward, (int)Boot.Data.Profile.money);
			}
		}

		[Fact]
		public void FreeCashIsKeptAndShownWhenAMatchStartsBeforeTheCountEnds()
		{
			using (Player p = new Player().Accepted())
			{
				int reward = Boot.Data.Game.adRewardMoney;
				p.Run("click UIMenuMoney/adsButton", "click UIFreeCashMessage/btnClose", "wait 1");
				p.Run("click UIMain/btnPlay", "click UIGameModes/btnBattleGround", "wait 1");
				// Quitting mid-match returns to the menu, where the reward must be both kept and
				// shown in full.
				p.Run("click UIPause/btnPause", "click UIPause/pauseObj/btnQuit", "click UIMessageBox/btnYes", "wait 1");
				Assert.Equal(reward, (int)Boot.Data.Profile.money);
				Assert.Contains("textMoney: " + reward, p.Show());
			}
		}
	}
}
