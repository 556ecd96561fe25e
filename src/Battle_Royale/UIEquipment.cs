/*
 * Builds and drives the equipment panel. There is one weapon slot group per weapon category, each
 * holding a player slot, a pickup slot and a module slot, all looked up by SlotType. Init must run
 * before any lookup: it rebuilds the lists and dictionaries from the container's groups and
 * creates more groups from the template when there are too few. Button clicks only record which
 * slot was clicked. UpdateInput then copies those records into the public Selected properties,
 * raises UpdateInputEvent and clears them, so each click is reported in exactly one update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Assets.Battle_Royale.Scripts.UI.Weapons;
using Newtonsoft.Json;


namespace Battle_Royale
{
	public class UIEquipment : BaseUI
	{
		public event EventHandler UpdateInputEvent;

		[SerializeField] private List<UISlot> playerSlots;
		[SerializeField] private List<UISlot> pickupSlots;
		[SerializeField] private List<UIModule> moduleSlots;

		[SerializeField] private UIWeaponSlotGroup slotGroupTemplate;
		[SerializeField] private GameObject slotGroupContainer;
		[SerializeField] private UIAmmo _ammoView;

		private List<UIWeaponSlotGroup> templates = new List<UIWeaponSlotGroup>();
		private Dictionary<SlotType, UISlot> playerSlotsDictionary = new Dictionary<SlotType, UISlot>();
		private Dictionary<SlotType, UISlot> pickupSlotsDictionary = new Dictionary<SlotType, UISlot>();
		private Dictionary<SlotType, UIModule> moduleSlotsDictionary = new Dictionary<SlotType, UIModule>();

		private SlotType clickedPlayerSlot = SlotType.Unknown;
		private SlotType clickedPickupSlot = SlotType.Unknown;
		private SlotType clickedModule = SlotType.Unknown;

		public SlotType SelectedPlayerSlot { get; private set; }
		public SlotType SelectedPickupSlot { get; private set; }
		public SlotType ClickedModule { get; private set; }
		public bool SelectWeapon { get; private set; }

		/// <summary>
		/// Pending click flag; UpdateInput copies it into SelectWeapon and then resets it.
		/// </summary>
		private bool selectWeapon;

		public int equipmentBackgrounImageIndex;
		private WeaponModule currentModule;
		public List<int> ExcludeBackgroundIndexesList = new List<int>();


		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException for any type Init did not add, such
		/// as Unknown. The pickup and module lookups below follow the same rule.
		/// </summary>
		public UISlot GetPlayerSlot(SlotType type)
		{
			return playerSlotsDictionary[type];
		}

		public UISlot GetPickupSlot(SlotType type)
		{
			return pickupSlotsDictionary[type];
		}

		public UIModule GetModuleSlot(SlotType type)
		{
			return moduleSlotsDictionary[type];
		}

		/// <summary>
		/// Only the five categories added by Init are present, so every other type returns false.
		/// </summary>
		public bool ContainsUISlot(SlotType uiSlotType)
		{
			return playerSlotsDictionary.ContainsKey(uiSlotType);
		}

		public void Init()
		{
			// The order of this list decides which slot group each category uses. It also sets the
			// index that UpdateLockedSlots passes to LackSlot, so reordering it changes which
			// slots are locked.
			var list = new List<SlotType>()
			{
				SlotType.Pistols,
				SlotType.Shotguns,
				SlotType.Automatics,
				SlotType.Rifles,
				SlotType.Heavy,
			};

			// The serialized lists are cleared as well, so a repeated Init rebuilds them instead
			// of appending. Without clearing, a second Add of the same key would throw.
			playerSlotsDictionary.Clear();
			playerSlots.Clear();

			pickupSlotsDictionary.Clear();
			pickupSlots.Clear();

			moduleSlotsDictionary.Clear();
			moduleSlots.Clear();

			templates = new List<UIWeaponSlotGroup>(
				slotGroupContainer.GetComponentsInChildren<UIWeaponSlotGroup>());
			// Example: a container with 3 groups and 5 categories instantiates 2 more. Groups
			// beyond the fifth are disabled by the loop below.
			if (templates.Count < list.Count)
			{
				int toCreate = list.Count - templates.Count;
				
				for (int i = 0; i < toCreate; i++)
				{
					var obj = Instantiate(slotGroupTemplate.gameObject, slotGroupContainer.transform, false);
					templates.Add(obj.GetComponent<UIWeaponSlotGroup>());
				}
			}

			// The integer Random.Range excludes its maximum, so the index is 0 to 3.
			equipmentBackgrounImageIndex = UnityEngine.Random.Range(0, 4);

			for (int i = 0; i < templates.Count; i++)
			{
				if (i < list.Count)
				{
					templates[i].gameObject.SetActive(true);
					templates[i].Init(list[i]);
					
					playerSlots.Add(templates[i].PlayerSlot);
					// Unsubscribing first keeps a single handler per slot when Init runs again on
					// groups it already wired.
					templates[i].PlayerSlot.OnClick -= OnPlayerSlotButtonClick;
					templates[i].PlayerSlot.OnClick += OnPlayerSlotButtonClick;
					playerSlotsDictionary.Add(list[i], templates[i].PlayerSlot);

					pickupSlots.Add(templates[i].PickupSlot);
					templates[i].PickupSlot.OnClick -= OnPickupButtonClick;
					templates[i].PickupSlot.OnClick += OnPickupButtonClick;
					pickupSlotsDictionary.Add(list[i], templates[i].PickupSlot);

					moduleSlots.Add(templates[i].ModuleSlot);
					templates[i].ModuleSlot.OnClick -= OnModuleButtonClick;
					templates[i].ModuleSlot.OnClick += OnModuleButtonClick;
					moduleSlotsDictionary.Add(list[i], templates[i].ModuleSlot);
				}
				else
				{
					templates[i].gameObject.SetActive(false);
				}
			}

			UpdateLockedSlots();
			HideAllPickupSlots();
			SetAllEmpty();
		}

		private void OnPickupButtonClick(SlotType type)
		{
			clickedPickupSlot = type;
		}

		private void OnPlayerSlotButtonClick(SlotType type)
		{
			clickedPlayerSlot = type;
			// Only a player-slot click marks a weapon selection; a pickup click records just the
			// slot.
			selectWeapon = true;
		}

		private void OnModuleButtonClick(SlotType type)
		{

		}

		public void SetSlotsInactive()
		{
			foreach (var item in playerSlots)
			{
				item.SetInactive();
			}
		}

		public void OnReloadClick(UnityAction onReloadClick)
		{
			_ammoView.SetReloadAction(onReloadClick);
		}

		public void OnWeaponSelected(
			UISlot slot, 
			int clip, 
			int ammo)
		{
			_ammoView.gameObject.SetActive(true);
			UpdateCurrentWeaponAmmo(slot, clip, ammo);
		}

		/// <summary>
		/// A null slot still updates the shared ammo view.
		/// </summary>
		public void UpdateCurrentWeaponAmmo(UISlot slot, int clip, int ammo)
		{
			if (slot != null)
			{
				slot.SetAmmo(clip, ammo);
			}

			_ammoView.SetAmmo(clip, ammo);
		}

		public void SetAllEmpty()
		{
			for (int i = 0; i < playerSlots.Count; i++)
			{
				playerSlots[i].SetEmpty();
			}

			_ammoView.gameObject.SetActive(false);
		}

		public void UpdateLockedSlots()
		{
			for (int i = 0; i < playerSlots.Count; i++)
			{
				// Lock state is taken by list position, so slot i uses the profile's answer for
				// index i.
				playerSlots[i].SetLocked(Boot.Data.Profile.LackSlot(i));
			}
		}

		public void UpdateInput()
		{
			SelectedPlayerSlot = clickedPlayerSlot;
			SelectedPickupSlot = clickedPickupSlot;
			ClickedModule = clickedModule;
			SelectWeapon = selectWeapon;

			// Handlers read the Selected properties during this raise. The pending values are
			// cleared only afterward.
			UpdateInputEvent.SafeRaise(this, EventArgs.Empty);

			clickedPlayerSlot = SlotType.Unknown;
			clickedPickupSlot = SlotType.Unknown;
			clickedModule = SlotType.Unknown;
			selectWeapon = false;
		}

		public void HideAllPickupSlots()
		{
			for (int i = 0; i < pickupSlots.Count; i++)
			{
				pickupSlots[i].gameObject.SetActive(false);
			}

			HideModules();
		}

		public void HideModules()
		{
			for (int i = 0; i < moduleSlots.Count; i++)
			{
				moduleSlots[i].gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Like the getters, this throws for a type Init did not register.
		/// </summary>
		public void ShowPickupModule(SlotType type, WeaponModule module)
		{
			moduleSlotsDictionary[type].gameObject.SetActive(true);
			moduleSlotsDictionary[type].SetIcon(module);
		}

		public void ShowPickup(SlotType type, Sprite weapon)
		{
			pickupSlotsDictionary[type].gameObject.SetActive(true);
			pickupSlotsDictionary[type].SetWeaponIcon(weapon);
		}
	}
}
