/*
 * Tracks the world items the local player stands on and applies or offers their contents.
 * StepOnWorldItem takes what needs no choice, such as jackets, medkits, a weapon for an empty slot
 * or ammo for a carried weapon, then sends the item's remaining data over the network.
 * UpdatePickup, run when the equipment UI raises its input event, rebuilds the pickup slots from
 * the tracked items and swaps weapons once the player selects that slot. Each entry point returns
 * early until Init has run; OnDespawn undoes Init.
 */
using System;
using System.Collections.Generic;
using Battle_Royale.Weapon;

namespace Battle_Royale
{
    public class CharPickup : BaseObj
    {
        public override int PreSpawn { get { return 8; } }

        private bool inited;
        private Character character;

        private WeaponModule module;
        private IWorldItem selectedItem;

        SlotType moduleSlot;

        private List<IWorldItem> items = new List<IWorldItem>();
        private bool itemsChanged;
        private WeaponsData weapons;
        private UIEquipment uiEquipment;

        protected override void OnDespawn()
        {
            // Clears cached references and the init flag and unsubscribes; the items list is left
            // as is and cleared by the next Init.
            uiEquipment = null;
            weapons = null;
            character = null;
            itemsChanged = false;
            inited = false;
            Boot.Get<UIEquipment>().UpdateInputEvent -= OnUpdatePikcup;
        }

        /// <summary>
        /// Subscribes to the equipment UI input event on every Init; OnDespawn unsubscribes.
        /// </summary>
        public void Init(Character _character)
        {
            items.Clear();
            character = _character;
            weapons = Boot.Data.Weapons;
            uiEquipment = Boot.UIRoot.Equipment;
            itemsChanged = false;
            inited = true;
            Boot.Get<UIEquipment>().UpdateInputEvent += OnUpdatePikcup;
        }

        public void StepOnWorldItem(IWorldItem item)
        {
            if (!inited)
            {
                return;
            }
            // Only a character whose IsMine is true applies pickups, and CanPickUp can still
            // refuse.
            if (!character.IsMine)
            {
                return;
            }
            if (!character.CanPickUp())
            {
                return;
            }
            moduleSlot = SlotType.Unknown;
            // An item already in the list is not processed again until it leaves the list.
            if (items.Contains(item))
            {
                return;
            }
            items.Add(item);
            itemsChanged = true;
            bool take = false;
            int i = 0;
            int guard = 1000;
            // Reverse flips the item's own list in place, so each call that reaches here inverts
            // the order left by the previous one.
            item.Data.Reverse();
            // i advances only when an entry stays; RemoveAt shifts the next entry into slot i. The
            // guard caps the loop at 999 passes.
            while (i < item.Data.Count && --guard > 0)
            {
                var data = item.Data[i];
                
                switch (data.type)
                {
                    case ItemType.Jacket:
                        // A jacket entry is kept when it is empty or the character is already at
                        // MaxJacket.
                        if (data.amount > 0 && character.Jacket < character.MaxJacket)
                        {
                            character.AddJacket(data.amount);
                            take = true;
                            item.Data.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                        break;
                    
                    case ItemType.Medkit:
                        // Medkit entries are always removed, but only a positive amount counts as
                        // taken.
                        if (data.amount > 0)
                            {
                            character.AddMedKits(data.amount);
                            take = true;
                            }
                        item.Data.RemoveAt(i);
                        break;
                        
                    case ItemType.Weapon:
                        var weaponData = weapons.GetWeapon(data.weapon);
                        var slot = character.Data.slots[(int) weaponData.slot];
                        if (slot.Locked)
                        {
                            i++;
                        }
                        else if (slot.LackWeapon)
                        {
                            take = true;
                            character.Weapon.PickupWeapon(weaponData, data.amount);
                            item.Data.RemoveAt(i);
                        }
                        else if (slot.weapon == data.weapon && data.amount > 0)
                        {
                            take = true;
                            // AddAmmo's return is treated as what did not fit: when positive it is
                            // written to data.amount and the entry stays, e.g. 30 offered with
                            // room for 20 leaves 10; otherwise the entry is removed.
                            int add = character.Weapon.AddAmmo(weaponData.slot, data.amount);
                            if (add > 0)
                            {
                                data.amount = add;
                                i++;
                            }
                            else
                            {
                                item.Data.RemoveAt(i);
                            }
                        }
                        else
                        {
                            i++;
                        }
                        break;

                    case ItemType.WeaponModule:
                        // Modules are never applied on step; UpdatePickup offers them instead.
                        i++;
                        break;
                    default:
                        throw new Exception("Unsupported Item Type " + data.type);
                }
            }

            if (take)
            {
                // Once something was taken the item leaves the list, so UpdatePickup no longer
                // offers it, and its remaining Data, possibly empty, is sent with its ViewId.
                items.Remove(item);
                character.NetUpdateWorldItem(item.ViewId, item.Data);
            }
        }

        public void StepOutWorldItem(IWorldItem item)
        {
            if (!inited)
            {
                return;
            }
            if (!character.IsMine)
            {
                return;
            }
            // Removing a tracked item marks the pickup UI for a rebuild.
            if (items.Contains(item))
            {
                items.Remove(item);
                itemsChanged = true;
            }
        }

        private void OnUpdatePikcup(object sender, EventArgs e)
        {
            UpdatePickup();
        }
        
        public void UpdatePickup()
        {
            if (!inited)
            {
                return;
            }
            if (!character.IsMine)
            {
                return;
            }
            // Without a list change or a pending UI choice of pickup slot, module or weapon, the
            // visible slots stay as they are.
            if (!itemsChanged && 
                uiEquipment.SelectedPickupSlot == SlotType.Unknown && 
                uiEquipment.ClickedModule == SlotType.Unknown && 
                !uiEquipment.SelectWeapon)
            {
                return;
            }
            itemsChanged = false;
            uiEquipment.HideAllPickupSlots();
            if (items.Count == 0)
            {
                return;
            }
            int i = 0;
            int itemsGuard = 1000;
            while (i < items.Count && --itemsGuard > 0)
            {
                var item = items[i];
                // i is advanced before the item is processed, so the i-- after a removal brings it
                // back to the entry that shifted into the removed one's place.
                i++;

                int j = 0;
                int dataGuard = 1000;
                item.Data.Reverse();
                while (j < item.Data.Count && --dataGuard > 0)
                {
                    var data = item.Data[j];
                    switch (data.type)
                    {
                        case ItemType.Weapon:
                            // A weapon entry with a null name ends the whole update, leaving later
                            // items unshown.
                            if (data.weapon == null)
                            {
                                return;
                            }
                            var weaponData = weapons.GetWeapon(data.weapon);
                            var amount = data.amount;
                            var _slot = character.Data.slots[(int) weaponData.slot];
                            // A locked slot, or one already holding this weapon, offers nothing.
                            if (_slot.Locked)
                            {
                                j++;
                            }
                            else if (_slot.weapon == data.weapon)
                            {
                                j++;
                            }
                            else
                            {
                                // Until the player selects this weapon's slot in the UI, the
                                // weapon is only shown with its modules.
                                if (uiEquipment.SelectedPickupSlot != weaponData.slot)
                                {
                                    uiEquipment.ShowPickup(weaponData.slot, weaponData.View.icon);
                                    uiEquipment.GetPickupSlot(weaponData.slot).SetModules(data.modules);
                                    j++;
                                }
                                else
                                {
                                    // The chosen entry leaves the world item and the shortened
                                    // list is sent first; j stays put because the next entry
                                    // shifts into it.
                                    item.Data.RemoveAt(j);
                                    var newModules = data.modules;
                                    character.NetUpdateWorldItem(item.ViewId, item.Data);
                                    // The dropped item is built from the slot's current weapon,
                                    // ammo plus clip, and modules before the lines below overwrite
                                    // them; e.g. 20 ammo and 10 in the clip drop as amount 30.
                                    character.NetPlayerDrop(new List<ItemData>()
                                    {
                                        new ItemData()
                                        {
                                            type = data.type,
                                            amount = _slot.Ammo + _slot.Clip,
                                            weapon = _slot.weapon,
                                            name = _slot.weapon,
                                            modules = character.Data.slots[(int)weaponData.slot].modules,
                                        }
                                    });
                                    // The new weapon's modules go to the slot and its UI, then the
                                    // slot's weapon name is cleared before PickupWeapon is called
                                    // with the entry's weapon data and amount.
                                    character.Data.slots[(int)weaponData.slot].modules = newModules;
                                    uiEquipment.GetPlayerSlot(_slot.type).SetModules(newModules);
                                    _slot.weapon = string.Empty;
                                    character.Weapon.PickupWeapon(weaponData, amount);
                                }
                            }
                            break;

                        case ItemType.WeaponModule:
                            j++;
                            // Only the first module of the entry is considered; it and its item
                            // are kept in module and selectedItem.
                            module = data.modules[0];
                            selectedItem = item;
                            List<PlayerSlot> slots = character.Data.GetEquipmentSlots();
                            foreach (var slot in slots)
                            {
                                if (string.IsNullOrEmpty(slot.weapon))
                                {
                                    continue;
                                }
                                var slotWeaponData = weapons.GetWeapon(slot.weapon);
                                // The module is offered on each equipped slot whose weapon lists
                                // it as available and does not already carry it.
                                if (slotWeaponData.View.availableModules.Contains(module) && !slot.modules.Contains(module))
                                {
                                    uiEquipment.ShowPickupModule(slot.type, module);
                                }
                            }
                            break;
                        case ItemType.Medkit:
                            j++;
                            break;
                        case ItemType.Jacket:
                            j++;
                            break;
                        default:
                            throw new Exception("Unsupported Item Type " + data.type);
                    }
                }
                    
                // An emptied item leaves the list; otherwise BaseDrop.NetWorldItemDataBase decides
                // through its out argument from the raw item data.
                var delete = true;
                if (item.Data.Count != 0)
                {
                    BaseDrop.NetWorldItemDataBase(DataUtils.ItemsDataToRaw(item.Data), out delete);
                }
                if (delete)
                {
                    items.Remove(item);
                    i--;
                }
            }
        }
    }
}
