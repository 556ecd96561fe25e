/*
 * Holds a player's in-match state and two persistent settings. Health, med kits and jacket are
 * stored as ObscuredInt and exposed as plain int properties with separate setters. The slots list
 * is indexed by SlotType, and each PlayerSlot tracks its weapon id, ammo capped at ammoMax, clip,
 * active flag and attached modules. AddModule removes a sight that conflicts with the one being
 * added. The play count and the rate-us flag are read and written directly through PlayerPrefs,
 * with a save after every write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Battle_Royale
{
    [System.Serializable]
    public class PlayerData
    {
        public int maxHealth;

        public int Health => health;
        /// <summary>
        /// Health converts this ObscuredInt to int implicitly on each read, and SetHealth converts
        /// the int back on write.
        /// </summary>
        private ObscuredInt health;

        public void SetHealth(int val)
        {
            health = val;
        }

        public int MedKits => medKits;
        private ObscuredInt medKits;

        public void SetMedKits(int val)
        {
            medKits = val;
        }

        public int Jacket => _jacket;
        private ObscuredInt _jacket;

        public void SetJaket(int val)
        {
            _jacket = val;
        }

        /// <summary>
        /// SetModule indexes this list by the numeric value of SlotType, so the element at index
        /// (int)slotType must be that type's slot.
        /// </summary>
        public List<PlayerSlot> slots;

        public WeaponModule SetModule(SlotType slotType, WeaponModule module)
        {
            // Returns the module that AddModule displaced, or WeaponModule.Unknown if none was
            // removed.
            return slots[(int)slotType].AddModule(module);
        }

        public List<PlayerSlot> GetEquipmentSlots()
        {
            // Keeps only the five weapon slot types, in list order; slots of any other type are
            // excluded.
            return slots.Where(s => s.type == SlotType.Pistols || s.type == SlotType.Shotguns || s.type == SlotType.Automatics || s.type == SlotType.Rifles || s.type == SlotType.Heavy).ToList();
        }

        public int CountPlay
        {
            get
            {
                // Returns 0 when the key has never been written.
                return PlayerPrefs.GetInt("COUNT_PLAY", 0);
            }
            set
            {
                PlayerPrefs.SetInt("COUNT_PLAY", value);
                // Save writes the preference to disk right away instead of waiting for a normal
                // application exit.
                PlayerPrefs.Save();
            }
        }

        public bool IsShowRateUs
        {
            get
            {
                // Defaults to 1 (true), so the prompt counts as enabled until it is set to false.
                return PlayerPrefs.GetInt("IS_SHOW_RATEUS", 1) == 1;
            }
            set
            {
                PlayerPrefs.SetInt("IS_SHOW_RATEUS", value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }

    [System.Serializable]
    public class PlayerSlot
    {
        public string name;

        public bool Locked => locked;
        /// <summary>
        /// A public field backs Locked so that Unity serializes it.
        /// </summary>
        public bool locked;

        public bool Unlocked => !locked;

        public SlotType type;

        public string weapon;

        /// <summary>
        /// A null or empty weapon string means the slot is empty.
        /// </summary>
        public bool LackWeapon => string.IsNullOrEmpty(weapon);

        public bool HasWeapon => !LackWeapon;

        public int Ammo => ammo;
        public int ammo;

		public int ammoMax = 999;
        public void SetAmmo(int val)
        {
            ammo = val;
        }

        /// <summary>
        /// Adds val and clamps the total to ammoMax, returning the surplus. Example: ammo 990,
        /// ammoMax 999, val 20 gives 1010, so ammo becomes 999 and 11 is returned. A negative val
        /// is not clamped at zero.
        /// </summary>
        public int AddAmmo(int val)
        {
            ammo += val;
            int retVal;

            if (ammo > (ammoMax))
            {
                retVal = ammo - (ammoMax);
                ammo = (ammoMax);
            }
            else
                retVal = 0;

            return retVal;
        }

        public List<WeaponModule> modules;

        /// <summary>
        /// The map pairs mutually exclusive modules, and only the collimator and optic sights are
        /// paired. Adding either one removes the other if present and returns it; otherwise Unknown
        /// is returned. The new module is added only if it is not already in the list.
        /// </summary>
        public WeaponModule AddModule(WeaponModule module)
        {
            WeaponModule retVal = WeaponModule.Unknown;
            Dictionary<WeaponModule, WeaponModule> concurrentModules = new Dictionary<WeaponModule, WeaponModule>();
            concurrentModules.Add(WeaponModule.ColimatorAim, WeaponModule.OpticAim);
            foreach (var concurrentModule in concurrentModules)
            {
                if (module == concurrentModule.Key)
                {
                    if (modules.Contains(concurrentModule.Value))
                    {
                        modules.Remove(concurrentModule.Value);
                        retVal = concurrentModule.Value;
                    }
                }
                if (module == concurrentModule.Value)
                {
                    if (modules.Contains(concurrentModule.Key))
                    {
                        modules.Remove(concurrentModule.Key);
                        retVal = concurrentModule.Key;
                    }
                }
            }

            if (!modules.Contains(module))
            {
                modules.Add(module);
            }

            return retVal;
        }

        public bool ContainsModule(WeaponModule module)
        {
            return modules.Contains(module);
        }


        public int Clip => clip;
        public void SetClip(int val)
        {
            clip = val;
        }

        public bool Active => active;
        public void SetActive(bool val)
        {
            active = val;
        }
        /// <summary>
        /// These two fields are private and lack SerializeField, so Unity serialization does not
        /// keep them and they reset to 0 and false.
        /// </summary>
        private int clip;
        private bool active;
    }
}
