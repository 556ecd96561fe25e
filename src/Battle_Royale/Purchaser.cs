using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Battle_Royale.Scripts.Common.Item;
using Assets.Battle_Royale.Scripts.GameData;
using Assets.Battle_Royale.Scripts.InApp;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Battle_Royale
{
	/// <summary>
	/// The store (Unity IAP): it sells the in-apps of InAppsConfig and the special offers, tells
	/// their prices, and grants what a purchase brings once the store reports it paid: the
	/// in-app's rewards, a weapon skin sold under that product id, the skins of a weapon skin set
	/// offer, and no more ads. A purchase the store refuses grants nothing, and the player is told
	/// so.
	/// </summary>
	public class Purchaser : IStoreListener
	{
		private const string ProductPrefix = "com.zalrarel.battlegroundroyale.";

		private readonly Dictionary<string, WeaponSkinData.WeaponOfferSet> weaponSkinSetOffers;

		private readonly Dictionary<string, Action> pending = new Dictionary<string, Action>();

		private IStoreController controller;

		private IExtensionProvider extensions;

		public string ExoticCharOffer { get { return ProductPrefix + "exotic_char_offer"; } }

		public string ExoticCharOffer2 { get { return ProductPrefix + "exotic_char_offer_2"; } }

		public string ExoticCharOffer3 { get { return ProductPrefix + "exotic_char_offer_3"; } }

		public string ExoticCharOffer4 { get { return ProductPrefix + "exotic_char_offer_4"; } }

		public string SpecialOffer { get { return ProductPrefix + "special_offer"; } }

		public string AzimovSkinWeaponOffer { get { return ProductPrefix + "azimov_weapon_skins"; } }

		public string CamouflageSkinWeaponOffer { get { return ProductPrefix + "camouflage_weapon_skins"; } }

		public string HohlomaSkinWeaponOffer { get { return ProductPrefix + "hohloma_weapon_skins"; } }

		public string CeltSkinWeaponOffer { get { return ProductPrefix + "celt_weapon_skins"; } }

		public string RedDragonSkinWeaponOffer { get { return ProductPrefix + "red_dragon_weapon_skins"; } }

		public string FireWolfSkinWeaponOffer { get { return ProductPrefix + "fire_wolf_weapon_skins"; } }

		/// <summary>Registers every product with the store, which answers at once.</summary>
		public Purchaser()
		{
			weaponSkinSetOffers = new Dictionary<string, WeaponSkinData.WeaponOfferSet>
			{
				{ AzimovSkinWeaponOffer, WeaponSkinData.WeaponOfferSet.Azimov },
				{ CamouflageSkinWeaponOffer, WeaponSkinData.WeaponOfferSet.Camouflage },
				{ HohlomaSkinWeaponOffer, WeaponSkinData.WeaponOfferSet.Hohloma },
				{ CeltSkinWeaponOffer, WeaponSkinData.WeaponOfferSet.Celt },
				{ RedDragonSkinWeaponOffer, WeaponSkinData.WeaponOfferSet.RedDragon },
				{ FireWolfSkinWeaponOffer, WeaponSkinData.WeaponOfferSet.FireWolf }
			};
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (InApp inApp in Boot.InappConfig.inApps)
			{
				builder.AddProduct(inApp.storeInfo.googleplayId, inApp.productType);
			}
			foreach (string offer in new[] { ExoticCharOffer, ExoticCharOffer2, ExoticCharOffer3, ExoticCharOffer4, SpecialOffer })
			{
				builder.AddProduct(offer, ProductType.NonConsumable);
			}
			foreach (string offer in weaponSkinSetOffers.Keys)
			{
				builder.AddProduct(offer, ProductType.NonConsumable);
			}
			UnityPurchasing.Initialize(this, builder);
		}

		/// <summary>The in-app's store price, "0.99 USD" withCode, "0.99" without; "" while unknown.</summary>
		public string GetPrice(int inappId, bool withCode)
		{
			return PriceText(ProductOf(inappId), 1m, withCode);
		}

		public string GetPrice(string productId, bool withCode)
		{
			return PriceText(ProductOf(productId), 1m, withCode);
		}

		/// <summary>
		/// The price the product would have without its discount, shown crossed out: 0.99 at 30 %
		/// off was 1.41.
		/// </summary>
		public string GetFakePrice(int inappId, float discountInPercent)
		{
			return FakePrice(ProductOf(inappId), discountInPercent);
		}

		public string GetFakePrice(string productId, float discountInPercent)
		{
			return FakePrice(ProductOf(productId), discountInPercent);
		}

		/// <summary>What the store-sold items among items cost one by one, added up; "" when none is priced.</summary>
		public string GetItemsGroupPrice(List<IShopItem> items, bool withCode)
		{
			List<Product> products = items
				.Where(item => item.GetPriceType() == PurchaseType.IAP)
				.Select(item => ProductOf(item.GetInappId()))
				.Where(product => product != null)
				.ToList();
			if (products.Count == 0)
			{
				return string.Empty;
			}
			decimal sum = products.Sum(product => product.metadata.localizedPrice);
			return Format(sum, products[0].metadata.isoCurrencyCode, withCode);
		}

		/// <summary>Whether the store holds a receipt for the in-app: a non-consumable bought before.</summary>
		public bool HaveInapp(int inappId)
		{
			Product product = ProductOf(inappId);
			return product != null && product.hasReceipt;
		}

		/// <summary>Buys the in-app; onBought runs after its rewards are granted, if the store reports it paid.</summary>
		public void BuyProduct(int inappId, Action onBought)
		{
			InApp inApp = Boot.InappConfig.GetInApp(inappId);
			if (inApp == null)
			{
				Debug.LogError("No in-app with id " + inappId);
				ShowFailure();
				return;
			}
			Buy(inApp.storeInfo.googleplayId, onBought);
		}

		public void BuyProductID(string productId)
		{
			Buy(productId, null);
		}

		/// <summary>Asks the store to give back the purchases made on another device.</summary>
		public void RestorePurchases()
		{
			if (extensions == null)
			{
				Debug.LogWarning("Restore purchases: the store is not ready");
				return;
			}
			extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
			{
				Debug.Log("Restore purchases: " + (result ? "done" : "failed"));
			});
		}

		private void Buy(string productId, Action onBought)
		{
			if (controller == null)
			{
				Debug.LogWarning("Purchase of " + productId + ": the store is not ready");
				ShowFailure();
				return;
			}
			pending[productId] = onBought;
			controller.InitiatePurchase(productId);
		}

		public void OnInitialized(IStoreController storeController, IExtensionProvider storeExtensions)
		{
			controller = storeController;
			extensions = storeExtensions;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.LogWarning("The store did not start: " + error);
		}

		/// <summary>The store reports a product paid: its goods are granted, then the buyer's callback runs.</summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			string productId = e.purchasedProduct.definition.id;
			Grant(productId);
			Action onBought;
			if (pending.TryGetValue(productId, out onBought))
			{
				pending.Remove(productId);
				onBought?.Invoke();
			}
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			string productId = product != null ? product.definition.id : string.Empty;
			Debug.Log("Purchase of " + productId + " failed: " + failureReason);
			pending.Remove(productId);
			ShowFailure();
		}

		private void Grant(string productId)
		{
			Data data = Boot.Data;
			foreach (Reward reward in Boot.InappConfig.GetRewards(productId))
			{
				GrantReward(reward);
			}
			if (data.Weapons.HasWeaponSkinPurchaserData(productId))
			{
				WeaponSkinPurchaserData bought = data.Weapons.GetWeaponSkinPurchaserData(productId);
				data.Profile.AddWeaponSkin(bought.weapon.weaponID, bought.skin.SkinID);
				data.Profile.SetWeaponSkin(bought.weapon.weaponID, bought.skin.SkinID);
				UIWeaponSkins screen = Boot.Get<UIWeaponSkins>();
				if (screen != null && screen.IsEnabled)
				{
					screen.PurchaseCallBack();
				}
			}
			WeaponSkinData.WeaponOfferSet set;
			if (weaponSkinSetOffers.TryGetValue(productId, out set))
			{
				foreach (WeaponSkinData skin in data.Weapons.GetWeaponSkinsSet(set))
				{
					data.Profile.AddWeaponSkin(skin.weaponID, skin.SkinID);
				}
			}
			// Any paid purchase turns the ads off for good.
			data.Profile.SetAds(true);
			Boot.AdsManager.HideBanner();
			UIMenuMoney menuMoney = Boot.Get<UIMenuMoney>();
			if (menuMoney != null)
			{
				menuMoney.DisableAdsOff();
			}
			data.Save();
		}

		private static void GrantReward(Reward reward)
		{
			Data data = Boot.Data;
			switch (reward.itemId.category)
			{
				case ItemCategory.Money:
					data.AddMoney(reward.amount);
					break;
				case ItemCategory.Radio:
					data.AddRadios(reward.amount);
					break;
				case ItemCategory.Skin:
					data.Profile.AddSkin(reward.itemId.id);
					break;
				case ItemCategory.Emodji:
					data.Profile.AddEmodji(reward.itemId.id);
					break;
			}
		}

		private static void ShowFailure()
		{
			if (Boot.UIRoot != null)
			{
				Boot.UIRoot.MessageBox.ShowMessage(Boot.Localization.Get("purchaseFailed"), Boot.Localization.Get("purchaseFailedMessage"), null);
			}
		}

		private Product ProductOf(int inappId)
		{
			InApp inApp = Boot.InappConfig.GetInApp(inappId);
			return inApp != null ? ProductOf(inApp.storeInfo.googleplayId) : null;
		}

		private Product ProductOf(string productId)
		{
			return controller != null && !string.IsNullOrEmpty(productId) ? controller.products.WithID(productId) : null;
		}

		private static string FakePrice(Product product, float discountInPercent)
		{
			if (discountInPercent >= 100f)
			{
				return string.Empty;
			}
			return PriceText(product, 100m / (100m - (decimal)discountInPercent), true);
		}

		private static string PriceText(Product product, decimal factor, bool withCode)
		{
			if (product == null)
			{
				return string.Empty;
			}
			return Format(product.metadata.localizedPrice * factor, product.metadata.isoCurrencyCode, withCode);
		}

		private static string Format(decimal price, string currencyCode, bool withCode)
		{
			string text = decimal.Round(price, 2).ToString();
			return withCode ? text + " " + currencyCode : text;
		}
	}
}
