using Assets.Battle_Royale.Scripts.GameData;
using Assets.Battle_Royale.Scripts.UI.Shop;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// Emote shop screen: steps through the emotes with the shop carousel, has the hangar
	/// character play the one being viewed, and writes the profile when an emote is bought or
	/// chosen.
	/// </summary>
	public class UIEmodji : BaseUI, IShop
	{
		public System.Action<int> OnEmodjiChanged = delegate { };
		public System.Action OnEmodjiSelected = delegate { };

		[SerializeField] private UISwitchShop _shop;

		private Data data;
		private Profile profile;

		protected override void OnSpawn()
		{
			data = Boot.Data;
			profile = data.Profile;
			EmodjiData[] emodjis = data.Game.EmodjiConfig.items;
			IShopItem[] items = new IShopItem[emodjis.Length];
			for (int i = 0; i < emodjis.Length; i++)
			{
				items[i] = emodjis[i];
			}
			_shop.Init(this, items);
		}

		/// <summary>Every show starts the carousel at the first emote and plays it.</summary>
		protected override void OnShow()
		{
			_shop.SetCurrentItem(0);
			OnView(_shop.GetCurrentItem());
		}

		private void Select(int id)
		{
			profile.emodji = id;
			data.Save();
			OnEmodjiSelected();
		}

		public string GetShopName()
		{
			return "emodji";
		}

		public bool HaveItem(IShopItem item)
		{
			return profile.HasEmodji(item.GetIdentifier().id);
		}

		public void OnView(IShopItem item)
		{
			OnEmodjiChanged(item.GetIdentifier().id);
		}

		/// <summary>An IAP emote is granted by the purchaser; any other is granted here.</summary>
		public void Bought(IShopItem item)
		{
			if (item.GetPriceType() != PurchaseType.IAP)
			{
				profile.AddEmodji(item.GetIdentifier().id);
			}
			Select(item.GetIdentifier().id);
		}

		public void OnEquip(IShopItem item)
		{
			Select(item.GetIdentifier().id);
		}
	}
}
