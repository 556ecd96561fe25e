/*
 * A pop-up that presents one in-app purchase offer, chosen by the serialized offerType. OnSpawn
 * looks that type up in the static offers table, fills old price, price and localized text from
 * the IOffer, and wires the buy button to its OnButtonClick. Close detaches the language handler,
 * clears Boot.UIRoot.currentOffer and destroys the pop-up. Each nested offer pairs a product ID
 * from Boot.Purchaser with a reference old price. That old price is the group price of a
 * weapon-skin set, of an empty item list, or a fake price, and the benefit percentage shown in the
 * text comes from the two prices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Battle_Royale.Scripts.GameData;
using UnityEngine;
using UnityEngine.UI;


namespace Battle_Royale
{
    // Stock
    public class UIOfferBase : BaseUI
    {
        /// <summary>
        /// Holds one shared IOffer instance per OfferType, so every pop-up of the same type uses
        /// the same object. A type with no entry here would make the lookups in OnSpawn throw
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<OfferType, IOffer> offers = new Dictionary<OfferType, IOffer>
            {
                {OfferType.CharOffer, new CharOffer()},
                {OfferType.AzimovWeaponOffer, new AzimovWeaponSkinsOffer()},
                {OfferType.CamouflageWeaponOffer, new CamouflageWeaponSkinsOffer()},
                {OfferType.HohlomaWeaponOffer, new HohlomaWeaponSkinsOffer()},
                {OfferType.SpecialOffer, new SpecialOffer()},
                {OfferType.CharOffer2, new CharOffer2()},
                {OfferType.CharOffer3, new CharOffer3()},
                {OfferType.CharOffer4, new CharOffer4()},
                {OfferType.CeltWeaponOffer, new CeltWeaponSkinsOffer()},
                {OfferType.RedDragonWeaponOffer, new RedDragonWeaponSkinsOffer()},
                {OfferType.FireWolfWeaponOffer, new FireWolfWeaponSkinsOffer()},
            };      

        [SerializeField] Text header;
        [SerializeField] Text message;
        [SerializeField] Text oldPrice;
        [SerializeField] Text price;
        [SerializeField] ButtonAdvanced buyButton;
        [SerializeField] ButtonAdvanced closeButton;

        /// <summary>
        /// Set in the inspector, and it must be a key of offers.
        /// </summary>
        [SerializeField] OfferType offerType;
        
        protected override void OnSpawn()
        {
            SetEnabled(true);
            InitLocalization();
            // Removing a handler before adding it keeps a single subscription if OnSpawn runs
            // again on a reused object. The same pattern guards both button handlers.
            Boot.Localization.OnLanguageChanged -= InitLocalization;
            Boot.Localization.OnLanguageChanged += InitLocalization;
            // Both prices are read once at spawn, with the currency code. Unlike the texts, they
            // are not refreshed on a language change.
            oldPrice.text = offers[offerType].GetOldPrice();
            price.text = offers[offerType].GetPrice();
            buyButton.OnClick -= offers[offerType].OnButtonClick;
            buyButton.OnClick += offers[offerType].OnButtonClick;
            closeButton.OnClick -= Close;
            closeButton.OnClick += Close;
        }

        public void OfferPurchaseCallback()
        {
            // Closes the pop-up after a purchase and passes null, since Close does not use its
            // button argument.
            Close(null);
        }
        
        private void Close(ButtonAdvanced button)
        {
            // Unsubscribing first stops the localization event from calling InitLocalization on a
            // destroyed pop-up whose Text fields are gone.
            Boot.Localization.OnLanguageChanged -= InitLocalization;
            Boot.UIRoot.currentOffer = null;
            Destroy(gameObject);
            // Forces a garbage collection and starts unloading assets that nothing references any
            // more.
            GC.Collect();
            Resources.UnloadUnusedAssets();
        }
        private void InitLocalization()
        {
            header.text = Boot.Localization.Get("stock");
            // Every literal "400" in the localized "benefit" text is replaced by the offer's
            // computed benefit, so a benefit of "250" puts "250" in its place. The offer's own
            // message is appended as a third line.
            message.text = Boot.Localization.Get("specialOffer") + "\n" + Boot.Localization.Get("benefit").Replace("400", offers[offerType].Benefit()) + "\n" + offers[offerType].OfferMessage();
        }

        private void OnCharButtonClick()
        {
            Boot.Purchaser.BuyProductID("com.zalrarel.battlegroundroyale.starter_pack");
        }

        /// <summary>
        /// Unity stores a serialized offerType as its integer value. Inserting a member before
        /// existing ones therefore shifts what saved pop-ups point to.
        /// </summary>
        public enum OfferType
        {
            CharOffer,
            AzimovWeaponOffer,
            CamouflageWeaponOffer,
            HohlomaWeaponOffer,
            SpecialOffer,
            
            CharOffer2,
            CharOffer3,
            CharOffer4,
            CeltWeaponOffer,
            RedDragonWeaponOffer,
            FireWolfWeaponOffer
        }

        // Интерфейс для предложения 
        public interface IOffer
        {
            /// <summary>
            /// Wired to the buy button, and every offer here starts a purchase of its own
            /// ProductID.
            /// </summary>
            void OnButtonClick(ButtonAdvanced button);
            /// <summary>
            /// With withCode true, the price comes with its currency code for display. Benefit
            /// passes false so that it can parse a number.
            /// </summary>
            string GetOldPrice(bool withCode = true);
            string GetPrice(bool withCode = true);
            string ProductID();
            string OfferMessage();
            /// <summary>
            /// Returns old price divided by price, as a whole percentage string. It returns "0"
            /// when the price is zero or cannot be parsed.
            /// </summary>
            string Benefit();
            /// <summary>
            /// Reports whether the offer still applies. The pop-up itself does not check this.
            /// </summary>
            bool IsActualOffer();
        }
        
        // Спешл, оффер-символ
        private class CharOffer : IOffer
        {
            public void OnButtonClick(ButtonAdvanced button)
            {
                Boot.Purchaser.BuyProductID(ProductID());
            }
            public string GetOldPrice(bool withCode = true)
            {
                // The reference price sums an empty item list. The old price is therefore whatever
                // Purchaser returns for no items, and Benefit depends on how that string parses.
                List<IShopItem> items = new List<IShopItem>();
                return Boot.Purchaser.GetItemsGroupPrice(items, withCode);
            }
            public string GetPrice(bool withCode = true)
            {
                return Boot.Purchaser.GetPrice(ProductID(), withCode);
            }
            public string ProductID()
            {
                // Selects the ExoticCharOffer product. CharOffer2, CharOffer3 and CharOffer4
                // differ from this class only in this ID.
                return Boot.Purchaser.ExoticCharOffer;
            }
            public string OfferMessage()
            {
                return Boot.Localization.Get("offer_exotic_char_message");
            }
            public string Benefit()
            {
                // TryParse leaves the value at 0 on failure. For example, an old price of "20" and
                // a price of "5" give 20 / 5 * 100 = 400. decimal.Round to 0 places uses banker's
                // rounding, so 162.5 becomes 162. The zero check below avoids a
                // DivideByZeroException.
                decimal oldPrice = 0;
                decimal.TryParse(GetOldPrice(false), out oldPrice);
                decimal price = 0;
                decimal.TryParse(GetPrice(false), out price);
                if (price == 0)
                {
                    return 0.ToString();
                }
                return decimal.Round(oldPrice / price * 100, 0).ToString();
            }
            public bool IsActualOffer()
            {
                // The character offers report false here whatever the data.
                return false;
            }
        }
        // Спешл, оффер-символ
        private class CharOffer2 : IOffer
        {
            public void OnButtonClick(ButtonAdvanced button)
            {
                Boot.Purchaser.BuyProductID(ProductID());
            }
            public string GetOldPrice(bool withCode = true)
            {
                // Uses the same empty-list old price as CharOffer.
                List<IShopItem> items = new List<IShopItem>();
                return Boot.Purchaser.GetItemsGroupPrice(items, withCode);
            }
            public string GetPrice(bool withCode = true)
            {
                return Boot.Purchaser.GetPrice(ProductID(), withCode);
            }
            public string ProductID()
            {
                // Selects ExoticCharOffer2, while the message key is shared with the other
                // character offers.
                return Boot.Purchaser.ExoticCharOffer2;
            }
            public string OfferMessage()
            {
                return Boot.Localization.Get("offer_exotic_char_message");
            }
            public string Benefit()
            {
                decimal oldPrice = 0;
                decimal.TryParse(GetOldPrice(false), out oldPrice);
                decimal price = 0;
                decimal.TryParse(GetPrice(false), out price);
                // A zero or unparsable price returns "0" before any division happens.
                if (price == 0)
                {
                    return 0.ToString();
                }
                return decimal.Round(oldPrice / price * 100, 0).ToString();
            }
            public bool IsActualOffer()
            {
                return false;
            }
        }
        // Спешл, оффер-символ
        private class CharOffer3 : IOffer
        {
            public void OnButtonClick(ButtonAdvanced button)
            {
                Boot.Purchaser.BuyProductID(ProductID());
            }
            public string GetOldPrice(bool withCode = true)
            {
                List<IShopItem> items = new List<IShopItem>();
                return Boot.Purchaser.GetItemsGroupPrice(items, withCode);
            }
            public string GetPrice(bool withCode = true)
            {
                return Boot.Purchaser.GetPrice(ProductID(), withCode);
            }
            public string ProductID()
            {
                // Selects ExoticCharOffer3.
                return Boot.Purchaser.ExoticCharOffer3;
            }
            public string OfferMessage()
            {
                return Boot.Localization.Get("offer_exotic_char_message");
            }
            public string Benefit()
            {
                decimal oldPrice = 0;
                decimal.TryParse(GetOldPrice(false), out oldPrice);
                decimal price = 0;
                decimal.TryParse(GetPrice(false), out price);
                // For example, 9.99 over 4.99 gives about 200.2 after multiplying by 100, which
                // rounds to "200".
                if (price == 0)
                {
                    return 0.ToString();
                }
                return decimal.Round(oldPrice / price * 100, 0).ToString();
            }
            public bool IsActualOffer()
            {
                return false;
            }
        }
        // Спешл, оффер-символ
        private class CharOffer4 : IOffer
        {
            public void OnButtonClick(ButtonAdvanced button)
            {
                Boot.Purchaser.BuyProductID(ProductID());
            }
            public string GetOldPrice(bool withCode = true)
            {
                List<IShopItem> items = new List<IShopItem>();
                return Boot.Purchaser.GetItemsGroupPrice(items, withCode);
            }
            public string GetPrice(bool withCode = true)
            {
                return Boot.Purchaser.GetPrice(ProductID(), withCode);
            }
            public string ProductID()
            {
                // Selects ExoticCharOffer4.
                return Boot.Purchaser.ExoticCharOffer4;
            }
            public string OfferMessage()
            {
                return Boot.Localization.Get("offer_exotic_char_message");
            }
            public string Benefit()
            {
                decimal oldPrice = 0;
                decimal.TryParse(GetOldPrice(false), out oldPrice);
                decimal price = 0;
                decimal.TryParse(GetPrice(false), out price);
                // If the old price fails to parse it stays 0, so a valid price yields "0" through
                // the division rather than through this check.
                if (price == 0)
                {
                    return 0.ToString();
                }
                return decimal.Round(oldPrice / price * 100, 0).ToString();
            }
            public bool IsActualOffer()
            {
                return false;
            }
        }
        // Спешл, оффер-набор оружейных скинов, азимов
        private class AzimovWeaponSkinsOffer : IOffer
        {
            public void OnButtonClick(ButtonAdvanced button)
            {
                Boot.Purchaser.BuyProductID(ProductID());
            }
            public string GetOldPrice(bool withCode = true)
            {
                // The old price is the group price of the items in the Azimov skin set that
                // implement IShopItem. OfType drops elements of any other type before the sum.
                return Boot.Purchaser.GetItemsGroupPrice(
                    Boot.Data.Weapons.GetWeaponSkinsSet(WeaponSkinData.WeaponOfferSet.Azimov).OfType<IShopItem>().ToList(), withCode);
            }
            public string GetPrice(bool withCode = true)
            {
                return Boot.Purchaser.GetPrice(ProductID(), withCode);
            }
            public string ProductID()
            {
                return Boot.Purchaser.AzimovSkinWeaponOffer;
            }
            public string OfferMessage()
            {
                return Boot.Localization.Get("offer_azimov_weapon_skin_message");
            }
            public string Benefit()
            {
                // For example, a set total of 30 against an offer price of 12 gives 250. The "400"
                // in the localized text then reads "250".
                decimal oldPrice = 0;
                decimal.TryParse(GetOldPrice(false), out oldPrice);
                decimal price = 0;
                decimal.TryParse(GetPrice(false), out price);
                if (price == 0)
                {
                    return 0.ToString();
                }
                return decimal.Round(oldPrice / price * 100, 0).ToString();
            }
            public bool IsActualOffer()
            {
                // Whether the Azimov set offer is still current is decided by Boot.Data.Weapons.
                return Boot.Data.Weapons.CheckActualWeaponSkinsSetOffer(WeaponSkinData.WeaponOfferSet.Azimov);
            }
        }
        // Спешл, оффер-набор оружейных скинов, камуфляж
        private class CamouflageWeaponSkinsOffer : IOffer
        {
            public void OnButtonClick(ButtonAdvanced button)
            {
                Boot.Purchaser.BuyProductID(ProductID());
            }
            public string GetOldPrice(bool withCode = true)
            {
                // Prices the Camouflage skin set in the same way as the Azimov offer, counting
                // only IShopItem elements.
                return Boot.Purchaser.GetItemsGroupPrice(
                    Boot.Data.Weapons.GetWeaponSkinsSet(WeaponSkinData.WeaponOfferSet.Camouflage).OfType<IShopItem>().ToList(), withCode);
            }
            public string GetPrice(bool withCode = true)
            {
                return Boot.Purchaser.GetPrice(ProductID(), withCode);
            }
            public string ProductID()
            {
                // Selects the CamouflageSkinWeaponOffer product.
                return Boot.Purchaser.CamouflageSkinWeaponOffer;
            }
            public string OfferMessage()
            {
                return Boot.Localization.Get("offer_camouflage_weapon_skin_message");
            }
            public string Benefit()
            {
                decimal oldPrice = 0;
                decimal.TryParse(GetOldPrice(false), out oldPrice);
                decimal price = 0;
                decimal.TryParse(GetPrice(false), out price);
                if (price == 0)
                {
                    return 0.ToString();
                }
                return decimal.Round(oldPrice / price * 100, 0).ToString();
            }
            public bool IsActualOffer()
            {
                // Defers to Boot.Data.Weapons for the Camouflage set.
                return Boot.Data.Weapons.CheckActualWeaponSkinsSetOffer(WeaponSkinData.WeaponOfferSet.Camouflage);
            }
        }
        // Спешл, оффер-набор оружейных скинов, хохлома
        private class HohlomaWeaponSkinsOffer : IOffer
        {
            public void OnButtonClick(ButtonAdvanced button)
            {
                Boot.Purchaser.BuyProductID(ProductID());
            }
            public string GetOldPrice(bool withCode = true)
            {
                // The old price is the group price of the Hohloma skin set's IShopItem elements.
                return Boot.Purchaser.GetItemsGroupPrice(
                    Boot.Data.Weapons.GetWeaponSkinsSet(WeaponSkinData.WeaponOfferSet.Hohloma).OfType<IShopItem>().ToList(), withCode);
            }
            public string GetPrice(bool withCode = true)
            {
                return Boot.Purchaser.GetPrice(ProductID(), withCode);
            }
            public string ProductID()
            {
                return Boot.Purchaser.HohlomaSkinWeaponOffer;
            }
            public string OfferMessage()
            {
                // Reads the Hohloma-specific localized message, which InitLocalization appends as
                // the last line.
                return Boot.Localization.Get("offer_hohloma_weapon_skin_message");
            }
            public string Benefit()
            {
                decimal oldPrice = 0;
                decimal.TryParse(GetOldPrice(false), out oldPrice);
                decimal price = 0;
                decimal.TryParse(GetPrice(false), out price);
                if (price == 0)
                {
                    return 0.ToString();
                }
                return decimal.Round(oldPrice / price * 100, 0).ToString();
            }
            public bool IsActualOffer()
            {
                // Defers to Boot.Data.Weapons for the Hohloma set.
                return Boot.Data.Weapons.CheckActualWeaponSkinsSetOffer(WeaponSkinData.WeaponOfferSet.Hohloma);
            }
        }
        // Спешл, оффер
        private class SpecialOffer : IOffer
        {
            public void OnButtonClick(ButtonAdvanced button)
            {
                Boot.Purchaser.BuyProductID(ProductID());
            }
            public string GetOldPrice(bool withCode = true)
            {
                // The old price comes from GetFakePrice for this product with the value 30, not
                // from any item list.
                return Boot.Purchaser.GetFakePrice(ProductID(), 30);
            }
            public string GetPrice(bool withCode = true)
            {
                return Boot.Purchaser.GetPrice(ProductID(), withCode);
            }
            public string ProductID()
            {
                return Boot.Purchaser.SpecialOffer;
            }
            public string OfferMessage()
            {
                // An empty message leaves the pop-up text ending in the newline after the benefit
                // line.
                return "";
            }
            public string Benefit()
            {
                decimal oldPrice = 0;
                decimal.TryParse(GetOldPrice(false), out oldPrice);
                decimal price = 0;
                decimal.TryParse(GetPrice(false), out price);
                if (price == 0)
                {
                    return 0.ToString();
                }
                return decimal.Round(oldPrice / price * 100, 0).ToString();
            }
            public bool IsActualOffer()
            {
                // The only offer here that reports itself current unconditionally.
                return true;
            }
        }
        // Спешл, оффер-набор оружейных скинов, кельт
        private class CeltWeaponSkinsOffer : IOffer
        {
            public void OnButtonClick(ButtonAdvanced button)
            {
                Boot.Purchaser.BuyProductID(ProductID());
            }
            public string GetOldPrice(bool withCode = true)
            {
                // The old price is the group price of the Celt skin set's IShopItem elements.
                return Boot.Purchaser.GetItemsGroupPrice(
                    Boot.Data.Weapons.GetWeaponSkinsSet(WeaponSkinData.WeaponOfferSet.Celt).OfType<IShopItem>().ToList(), withCode);
            }
            public string GetPrice(bool withCode = true)
            {
                return Boot.Purchaser.GetPrice(ProductID(), withCode);
            }
            public string ProductID()
            {
                return Boot.Purchaser.CeltSkinWeaponOffer;
            }
            public string OfferMessage()
            {
                // Reads the Celt-specific localized message.
                return Boot.Localization.Get("offer_celt_weapon_skin_message");
            }
            public string Benefit()
            {
                decimal oldPrice = 0;
                decimal.TryParse(GetOldPrice(false), out oldPrice);
                decimal price = 0;
                decimal.TryParse(GetPrice(false), out price);
                if (price == 0)
                {
                    return 0.ToString();
                }
                return decimal.Round(oldPrice / price * 100, 0).ToString();
            }
            public bool IsActualOffer()
            {
                // Defers to Boot.Data.Weapons for the Celt set.
                return Boot.Data.Weapons.CheckActualWeaponSkinsSetOffer(WeaponSkinData.WeaponOfferSet.Celt);
            }
        }
        // Спешл, оффер-набор оружейных скинов, красный дракон
        private class RedDragonWeaponSkinsOffer : IOffer
        {
            public void OnButtonClick(ButtonAdvanced button)
            {
                Boot.Purchaser.BuyProductID(ProductID());
            }
            public string GetOldPrice(bool withCode = true)
            {
                // The old price is the group price of the RedDragon skin set's IShopItem elements.
                return Boot.Purchaser.GetItemsGroupPrice(
                    Boot.Data.Weapons.GetWeaponSkinsSet(WeaponSkinData.WeaponOfferSet.RedDragon).OfType<IShopItem>().ToList(), withCode);
            }
            public string GetPrice(bool withCode = true)
            {
                return Boot.Purchaser.GetPrice(ProductID(), withCode);
            }
            public string ProductID()
            {
                // Selects the RedDragonSkinWeaponOffer product, which is used for both purchase
                // and price.
                return Boot.Purchaser.RedDragonSkinWeaponOffer;
            }
            public string OfferMessage()
            {
                return Boot.Localization.Get("offer_red_dragon_weapon_skin_message");
            }
            public string Benefit()
            {
                decimal oldPrice = 0;
                decimal.TryParse(GetOldPrice(false), out oldPrice);
                decimal price = 0;
                decimal.TryParse(GetPrice(false), out price);
                if (price == 0)
                {
                    return 0.ToString();
                }
                return decimal.Round(oldPrice / price * 100, 0).ToString();
            }
            public bool IsActualOffer()
            {
                // Defers to Boot.Data.Weapons for the RedDragon set.
                return Boot.Data.Weapons.CheckActualWeaponSkinsSetOffer(WeaponSkinData.WeaponOfferSet.RedDragon);
            }
        }
        // Спешл, оффер-набор оружейных скинов, огненный волк
        private class FireWolfWeaponSkinsOffer : IOffer
        {
            public void OnButtonClick(ButtonAdvanced button)
            {
                Boot.Purchaser.BuyProductID(ProductID());
            }
            public string GetOldPrice(bool withCode = true)
            {
                // The old price is the group price of the FireWolf skin set's IShopItem elements.
                return Boot.Purchaser.GetItemsGroupPrice(
                    Boot.Data.Weapons.GetWeaponSkinsSet(WeaponSkinData.WeaponOfferSet.FireWolf).OfType<IShopItem>().ToList(), withCode);
            }
            public string GetPrice(bool withCode = true)
            {
                return Boot.Purchaser.GetPrice(ProductID(), withCode);
            }
            public string ProductID()
            {
                // Selects the FireWolfSkinWeaponOffer product.
                return Boot.Purchaser.FireWolfSkinWeaponOffer;
            }
            public string OfferMessage()
            {
                return Boot.Localization.Get("offer_fire_wolf_weapon_skin_message");
            }
            public string Benefit()
            {
                // If both prices are equal the result is "100"; a cheaper offer gives a larger
                // number.
                decimal oldPrice = 0;
                decimal.TryParse(GetOldPrice(false), out oldPrice);
                decimal price = 0;
                decimal.TryParse(GetPrice(false), out price);
                if (price == 0)
                {
                    return 0.ToString();
                }
                return decimal.Round(oldPrice / price * 100, 0).ToString();
            }
            public bool IsActualOffer()
            {
                // Defers to Boot.Data.Weapons for the FireWolf set.
                return Boot.Data.Weapons.CheckActualWeaponSkinsSetOffer(WeaponSkinData.WeaponOfferSet.FireWolf);
            }
        }
        
    }
}
