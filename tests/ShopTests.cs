/*
 * Drives the shop as a user would: from the main menu, through buying with in-game money, the
 * confirmation and refusal boxes, and in-app purchases, then restarts to check what the profile
 * kept. The tests expect FakeStore to answer unpaid unless SucceedNextPurchase names the product
 * id, built from the Product prefix, of the next purchase. Other tests call TryBuy, Purchaser and
 * OffersConfig through Boot to pin the rules behind the screens. Money is checked again at
 * confirmation, unpaid or unknown products grant nothing, and offers skip packs whose items are
 * already owned.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Battle_Royale.Scripts.GameData;
using Assets.Battle_Royale.Scripts.Player;
using Battle_Royale;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace BattleRoyale.Tests
{
	/// <summary>
	/// The shop's jobs from the main menu, as a user does them, and the rules they rest on:
	/// buying with money, the store's answers, what a paid purchase grants, and offer selection.
	/// </summary>
	public class ShopTests
	{
		/// <summary>
		/// Prefix of the store product ids; the tests append each product's own name to it.
		/// </summary>
		private const string Product = "com.zalrarel.battlegroundroyale.";
		/// <summary>
		/// Title lines of the store-failure and not-enough-money boxes, as they appear in Show's
		/// text.
		/// </summary>
		private const string StoreFailed = "title: Purchase failed";
		private const string NoMoney = "title: Not enough money";

		private static Profile Profile
		{
			get { return Boot.Data.Profile; }
		}

		/// <summary>The character model the hangar shows.</summary>
		private static ModelController Hangar()
		{
			// Each call looks the model up again, so it reflects whichever skin is shown now.
			return Boot.MapMenu.CharSlot.GetComponentInChildren<ModelController>();
		}

		[Fact]
		public void SkinIsViewedRefusedWithoutMoneyThenBoughtSelectedAndKept()
		{
			using (Player p = new Player().Accepted())
			{
				// Next from the opening skin shows the Ranger, skin 1, and the hangar model
				// follows it before any purchase.
				p.Run("click UIMain/btnShop", "click characterSkinsButton", "click _shop/_nextBtn");
				Assert.Contains("_itemName: Ranger", p.Show());
				Assert.StartsWith("Skin_Ranger", Hangar().name);

				p.Run("click _shop/_buyBtn");
				Assert.Contains(NoMoney, p.Show());
				Assert.False(Profile.HasSkin(1));
				p.Run("click UIMessageBox/btnNo");

				Boot.Data.SetMoney(500);
				p.Run("click _shop/_buyBtn");
				// With 500 the confirmation box names the Ranger; its price of 300 leaves 200.
				Assert.Contains("title: Ranger", p.Show());
				p.Run("click UIMessageConfirmBuy/btnYes");
				Assert.Contains("textMoney: 200", p.Show());
				Assert.Contains("UIShopTab", p.Show());

				// The restart checks that the skin stays owned and selected and that the hangar
				// shows it.
				p.Restart();
				p.Run("wait 2");
				Assert.Equal(200, (int)Profile.money);
				Assert.True(Profile.HasSkin(1));
				Assert.Equal(1, Profile.skin);
				Assert.StartsWith("Skin_Ranger", Hangar().name);
			}
		}

		[Fact]
		public void EmoteIsPlayedRefusedWithoutMoneyThenBoughtSelectedAndKept()
		{
			using (Player p = new Player().Accepted())
			{
				p.Run("click UIMain/btnShop", "click emojiButton", "click _shop/_nextBtn");
				Assert.Contains("_itemName: Dance", p.Show());
				// Viewing the Dance emote already sets the hangar animator's Emodji_Id to 1.
				Assert.Equal(1, Hangar().GetComponent<Animator>().GetInteger("Emodji_Id"));

				p.Run("click _shop/_buyBtn");
				Assert.Contains(NoMoney, p.Show());
				Assert.False(Profile.HasEmodji(1));
				p.Run("click UIMessageBox/btnNo");

				Boot.Data.SetMoney(250);
				p.Run("click _shop/_buyBtn", "click UIMessageConfirmBuy/btnYes");
				// The emote costs 200, so 250 leaves 50.
				Assert.Contains("textMoney: 50", p.Show());
				Assert.Contains("UIShopTab", p.Show());

				p.Restart();
				p.Run("wait 2");
				Assert.Equal(50, (int)Profile.money);
				Assert.True(Profile.HasEmodji(1));
				Assert.Equal(1, Profile.emodji);
			}
		}

		[Fact]
		public void WeaponSkinIsBoughtAndEquippedAndAnUnpaidStoreSkinIsNotGranted()
		{
			using (Player p = new Player().Accepted())
			{
				p.Run("click UIMain/btnShop", "click weaponSkinsButton", "wait 0.2", "click scrollAreaRoot/skinButton2");
				// skinButton2 is skin 1 of weapon 1, priced 500, so 600 leaves 100 after buying
				// it.
				Assert.Contains("price: 500", p.Show());
				p.Run("click UIWeaponSkins/btnBuy");
				Assert.Contains(NoMoney, p.Show());
				Assert.False(Profile.HasWeaponSkin(1, 1));
				p.Run("click UIMessageBox/btnNo");

				Boot.Data.SetMoney(600);
				p.Run("click UIWeaponSkins/btnBuy", "click UIMessageConfirmBuy/btnYes");
				Assert.Contains("textMoney: 100", p.Show());
				// inUse shows the bought skin was equipped at once.
				Assert.Contains("inUse", p.Show());
				Assert.True(Profile.HasWeaponSkin(1, 1));
				Assert.Equal(1, Profile.GetWeaponSkin(1));

				// AK Gold is sold by the store, which does not take the payment.
				p.Run("click groupRoot/assault", "click weapons/weapon3", "click scrollAreaRoot/skinButton3");
				// Skin 2 of weapon 3 has a store price instead of a money price, so it is bought
				// with btnBuyDonate.
				Assert.Contains("price: 0.99 USD", p.Show());
				p.Run("click UIWeaponSkins/btnBuyDonate");
				Assert.Contains(StoreFailed, p.Show());
				Assert.False(Profile.HasWeaponSkin(3, 2));
				Assert.Equal(0, Profile.GetWeaponSkin(3));
				// An unpaid store answer must also leave ads on.
				Assert.False((bool)Profile.adsOff);

				p.Restart();
				p.Run("wait 2");
				Assert.Equal(1, Profile.GetWeaponSkin(1));
			}
		}

		[Fact]
		public void OwnedWeaponSkinsShowTheBoughtOverlay()
		{
			using (Player p = new Player().Accepted())
			{
				Profile.AddWeaponSkin(1, 1);
				p.Run("click UIMain/btnShop", "click weaponSkinsButton", "wait 0.2");
				Transform azimov = UnityEngine.Object.FindObjectsOfType<UIWeaponSkinButton>().Single(b => b.name == "skinButton2").transform;
				// A skin owned before the screen opened shows the bought-but-not-selected overlay
				// instead of the plain one.
				Assert.True(azimov.Find("boughtNonSelected").gameObject.activeSelf);
				Assert.False(azimov.Find("nonSelected").gameObject.activeSelf);
			}
		}

		[Fact]
		public void PromoSkinWithoutAdsDataFallsBackToTheBuyButton()
		{
			using (Player p = new Player().Accepted())
			{
				SkinData ranger = Boot.Data.Game.SkinsConfig.items[1];
				ranger.purchaseType = PurchaseType.Promo;
				// With Promo set and no adsData, viewing the skin must not throw; the error stream
				// is captured so a logged exception would show.
				ranger.adsData = null;
				p.Run("click UIMain/btnShop", "click characterSkinsButton");
				StringWriter log = new StringWriter();
				TextWriter stderr = Console.Error;
				Console.SetError(log);
				try
				{
					p.Run("click _shop/_nextBtn");
				}
				finally
				{
					Console.SetError(stderr);
				}
				Assert.DoesNotContain("Exception", log.ToString());
				string shown = p.Show();
				Assert.Contains("_itemName: Ranger", shown);
				// The shop falls back to the normal buy button with the money price of 300.
				Assert.Contains("price: 300", shown);
				Assert.DoesNotContain("_promoBtn", shown);
			}
		}

		[Fact]
		public void SlotWeaponUpgradeAndVehicleHackAreRefusedWithoutMoneyThenBought()
		{
			using (Player p = new Player().Accepted())
			{
				p.Run("click UIMain/btnShop", "click slotsButton", "click Slots_1/BuyButton");
				Assert.Contains(NoMoney, p.Show());
				p.Run("click UIMessageBox/btnNo", "click UIMenuBack/btnBack", "click UIMain/btnUpgrade", "click pistols/btn");
				Assert.Contains(NoMoney, p.Show());
				p.Run("click UIMessageBox/btnNo", "click vehiclesTabBtn", "click baggy/btn");
				Assert.Contains(NoMoney, p.Show());
				p.Run("click UIMessageBox/btnNo");
				Assert.False(Profile.HasSlot(1));
				// Index 0 of each upgrade list belongs to the pistols and the buggy, and the
				// refusals leave both at level 0.
				Assert.Equal(0, Profile.slotsUpgrade[0]);
				Assert.Equal(0, Profile.slotsVehiclesUpgrade[0]);

				// The slot 500, the pistols' first level 100, the buggy's first hack level 800.
				Boot.Data.SetMoney(1400);
				// The hack is bought first and the chance shown moves to 40%. Then the pistols'
				// first level shows +1%, and the slot spends the rest, leaving exactly 0.
				p.Run("click baggy/btn", "click UIMessageConfirmBuy/btnYes");
				Assert.Contains("currentChance: 40%", p.Show());
				p.Run("click weaponsTabBtn", "click pistols/btn", "click UIMessageConfirmBuy/btnYes");
				Assert.Contains("stats: +1%", p.Show());
				p.Run("click UIMenuBack/btnBack", "click UIMain/btnShop", "click slotsButton", "click Slots_1/BuyButton", "click UIMessageConfirmBuy/btnYes");
				Assert.Contains("textMoney: 0", p.Show());

				p.Restart();
				p.Run("wait 2");
				Assert.True(Profile.HasSlot(1));
				Assert.Equal(1, Profile.slotsUpgrade[0]);
				Assert.Equal(1, Profile.slotsVehiclesUpgrade[0]);
				Assert.Equal(0, (int)Profile.money);
			}
		}

		[Fact]
		public void CashShopPackGoesToTheStoreWhichAnswersUnpaid()
		{
			using (Player p = new Player().Accepted())
			{
				p.Run("click UIMain/btnShop", "click cashSkinsButton");
				Assert.Contains("priceView: 0.99 USD", p.Show());
				// The starter pack goes to the store, whose unpaid answer shows the failure box
				// and grants none of the money, radios, skin 2 or ads removal.
				p.Run("click UICashShop/packStarter");
				Assert.Contains(StoreFailed, p.Show());
				Assert.Equal(0, (int)Profile.money);
				Assert.Equal(0, (int)Profile.radios);
				Assert.False(Profile.HasSkin(2));
				Assert.False((bool)Profile.adsOff);
			}
		}

		[Fact]
		public void RadioAdGrantsARadioAndReturnsToTheMainMenu()
		{
			using (Player p = new Player().Accepted())
			{
				// Watching the ad grants the radio at once, closes the radio screen, and the count
				// is kept across the restart.
				p.Run("click UIMain/btnBuyRadio", "click UIRadio/_btnWatchAd");
				string shown = p.Show();
				Assert.DoesNotContain("UIRadio", shown);
				Assert.Contains("radioCount: 1", shown);

				p.Restart();
				p.Run("wait 2");
				Assert.Contains("radioCount: 1", p.Show());
			}
		}

		[Fact]
		public void TryBuyRefusesShortMoneyAndMoneySpentBeforeTheAnswer()
		{
			using (Player p = new Player().Accepted())
			{
				int bought = 0;
				Boot.Data.SetMoney(299);
				// 299 is short of 300, so the refusal box opens and no confirmation is asked.
				Boot.Game.TryBuy(300, "thing", () => bought++);
				Assert.Contains(NoMoney, p.Show());
				Assert.DoesNotContain("UIMessageConfirmBuy", p.Show());
				p.Run("click UIMessageBox/btnNo");

				// Enough when asked, spent elsewhere before the yes.
				Boot.Data.SetMoney(300);
				Boot.Game.TryBuy(300, "thing", () => bought++);
				// Money is checked again when yes is pressed: 300 when asked but 299 at the answer
				// gives the refusal, and the callback does not run.
				Boot.Data.SetMoney(299);
				p.Run("click UIMessageConfirmBuy/btnYes");
				Assert.Contains(NoMoney, p.Show());
				p.Run("click UIMessageBox/btnNo");

				Boot.Data.SetMoney(300);
				Boot.Game.TryBuy(300, "thing", () => bought++);
				p.Run("click UIMessageConfirmBuy/btnNo");
				Assert.Equal(0, bought);
				Assert.Equal(300, (int)Profile.money);

				// A refusal's yes opens the cash shop.
				Boot.Game.TryBuy(301, "thing", () => bought++);
				p.Run("click UIMessageBox/btnYes");
				Assert.Contains("UICashShop", p.Show());
				Assert.Equal(0, bought);
			}
		}

		[Fact]
		public void StoreUnpaidOrUnknownProductGrantsNothingAndSaysSo()
		{
			using (Player p = new Player().Accepted())
			{
				bool bought = false;
				// Product 1 goes to the store unpaid: the failure box shows, the callback never
				// runs and nothing is granted.
				Boot.Purchaser.BuyProduct(1, () => bought = true);
				Assert.Contains(StoreFailed, p.Show());
				Assert.False(bought);
				Assert.Equal(0, (int)Profile.money);
				Assert.False((bool)Profile.adsOff);
				p.Run("click UIMessageBox/btnClose");

				// An id with no product also ends in the failure box, and in-app 4 stays unowned.
				Boot.Purchaser.BuyProduct(99, () => bought = true);
				Assert.Contains(StoreFailed, p.Show());
				Assert.False(bought);
				Assert.False(Boot.Purchaser.HaveInapp(4));
			}
		}

		[Fact]
		public void PaidPurchaseGrantsItsItemAndTurnsAdsOff()
		{
			using (Player p = new Player().Accepted())
			{
				p.Run("click UIMain/btnShop", "click cashSkinsButton");
				// Only the next purchase of this id succeeds; the money pack adds 1000 and turns
				// ads off.
				FakeStore.SucceedNextPurchase(Product + "money_1000");
				p.Run("click UICashShop/packMoney");
				Assert.Contains("textMoney: 1000", p.Show());
				Assert.DoesNotContain(StoreFailed, p.Show());
				Assert.True((bool)Profile.adsOff);

				// The Phantom skin is sold by the store: paid, it is owned and selected.
				p.Run("click UIMenuBack/btnBack", "click characterSkinsButton");
				// Previous from the opening skin shows the Phantom, skin 3, a store skin; its paid
				// purchase owns and selects it and records in-app 4.
				p.Run("click _shop/_previousBtn");
				Assert.Contains("_itemName: Phantom", p.Show());
				FakeStore.SucceedNextPurchase(Product + "skin_phantom");
				p.Run("click _shop/_buyBtn");
				Assert.True(Profile.HasSkin(3));
				Assert.Equal(3, Profile.skin);
				Assert.True(Boot.Purchaser.HaveInapp(4));

				// A weapon skin sold under its own product id is owned and equipped.
				Assert.Contains("UIShopTab", p.Show());
				p.Run("click weaponSkinsButton", "wait 0.2");
				p.Run("click groupRoot/assault", "click weapons/weapon3", "click scrollAreaRoot/skinButton3");
				FakeStore.SucceedNextPurchase(Product + "weapon_skin_ak_gold");
				p.Run("click UIWeaponSkins/btnBuyDonate");
				Assert.True(Profile.HasWeaponSkin(3, 2));
				Assert.Equal(2, Profile.GetWeaponSkin(3));
				Assert.Contains("inUse", p.Show());

				// The money, skin and weapon skin bought through the store all survive the
				// restart.
				p.Restart();
				p.Run("wait 2");
				Assert.Equal(1000, (int)Profile.money);
				Assert.Equal(3, Profile.skin);
				Assert.Equal(2, Profile.GetWeaponSkin(3));
			}
		}

		[Fact]
		public void OfferIsPickedOnlyAmongThoseWhoseSkinsAndEmotesAreNotOwned()
		{
			using (new Player().Accepted())
			{
				OffersConfig config = Boot.Data.Game.OffersConfig;
				Assert.NotNull(config.GetOfferToShow(Profile, Boot.InappConfig));

				// The starter pack gives the Commando skin, the hero pack the Flex emote.
				Profile.AddSkin(2);
				// The pick is repeated ten times because it may vary between eligible offers;
				// owning skin 2 rules out offer 1, so offer 2 is always picked.
				Assert.All(Enumerable.Range(0, 10), i => Assert.Equal(2, config.GetOfferToShow(Profile, Boot.InappConfig).identifier.id));
				Profile.skins.Remove(2);
				Profile.AddEmodji(3);
				Assert.All(Enumerable.Range(0, 10), i => Assert.Equal(1, config.GetOfferToShow(Profile, Boot.InappConfig).identifier.id));
				Profile.AddSkin(2);
				// Owning both skin 2 and emote 3 rules out both offers, so none is shown.
				Assert.Null(config.GetOfferToShow(Profile, Boot.InappConfig));

				// An offer whose in-app the config lacks is never shown.
				OffersConfig unknown = ScriptableObject.CreateInstance<OffersConfig>();
				// A config holding only an offer for in-app 99 has nothing to show.
				unknown.offers = new[] { new OfferData { inappId = 99 } };
				Assert.Null(unknown.GetOfferToShow(Profile, Boot.InappConfig));
			}
		}
	}
}
