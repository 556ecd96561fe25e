using Battle_Royale;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.UI.Weapons
{
	/// <summary>
	/// The equipment panel's column for one kind of slot: the player's slot, the slot offering a
	/// weapon lying on the ground, and the button offering a module for it.
	/// </summary>
	public class UIWeaponSlotGroup : MonoBehaviour
	{
		[SerializeField] private UISlot playerSlot;
		[SerializeField] private UISlot pickupSlot;
		[SerializeField] private UIModule moduleSlot;

		public UISlot PlayerSlot
		{
			get { return playerSlot; }
		}

		public UISlot PickupSlot
		{
			get { return pickupSlot; }
		}

		public UIModule ModuleSlot
		{
			get { return moduleSlot; }
		}

		public void Init(SlotType type)
		{
			playerSlot.Init(type);
			pickupSlot.Init(type);
			moduleSlot.Init(type);
		}
	}
}
