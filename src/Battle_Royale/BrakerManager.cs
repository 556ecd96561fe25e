/*
 * Runs a vehicle hack attempt using fixed per-vehicle, per-level tables of success chance and
 * duration. Start reads the player's upgrade level for the vehicle type from the profile, looks up
 * that level's entry, and rolls the outcome at once. It then hands the result and duration to the
 * hack menu, whose callback hides the menu and, on success, puts the living, non-zombie local
 * player into the vehicle. The isProcess flag is shared by Start, the callback and ResetHack, and
 * CanStartHack exposes it so a second attempt is not begun while one is running.
 */
namespace Battle_Royale
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// One row of a hack table: time is the duration in seconds passed to the hack menu, and chance
    /// is a percent success compared against a roll of 1 to 100.
    /// </summary>
    public class BrakerData
    {
        public float time;
        public int chance;
        public int price;
        public int upgradeChance;
    }

    public class BrakerManager : IBrakerManager
    {
        /// <summary>
        /// Set by Start and cleared by either the menu callback or ResetHack; Start does not check
        /// it itself, so callers use CanStartHack first.
        /// </summary>
        private bool isProcess = false;

        /// <summary>
        /// Maps each vehicle type to its index in the profile's slotsVehiclesUpgrade array; a type
        /// missing here makes GetIndexByType and GetUpgradeVehiclesLvl throw KeyNotFoundException.
        /// </summary>
        public Dictionary<VehicleType, int> conformityTypeToIndex = new Dictionary<VehicleType, int>
         {
             {VehicleType.Baggy, 0},
             {VehicleType.Apc, 1},
             {VehicleType.Jeep, 2},
             {VehicleType.Tank, 3},
         };

        /// <summary>
        /// Keyed by vehicle type, then by upgrade level 0 to 5.
        /// </summary>
        private Dictionary<VehicleType, Dictionary<int, BrakerData>>
             _data = new Dictionary<VehicleType, Dictionary<int, BrakerData>>();

        public BrakerManager()
        {
            // Across all four tables, chance rises by 10 per level from 30 to 80 and time falls by
            // 0.5 from 4.5 to 2.0 seconds; only the price column differs between types. Level 5 is
            // the last key and the only one with upgradeChance 0.
            Dictionary<int, BrakerData> baggyData = new Dictionary<int, BrakerData>
            {
                {
                    0,
                    new BrakerData
                    {
                        chance = 30, time = 4.5f, price = 0, upgradeChance = 10
                    }
                },
                {
                    1,
                    new BrakerData
                    {
                        chance = 40, time = 4.0f, price = 800, upgradeChance = 10
                    }
                },
                {
                    2,
                    new BrakerData
                    {
                        chance = 50, time = 3.5f, price = 1200, upgradeChance = 10
                    }
                },
                {
                    3,
                    new BrakerData
                    {
                        chance = 60, time = 3.0f, price = 2000, upgradeChance = 10
                    }
                },
                {
                    4,
                    new BrakerData
                    {
                        chance = 70, time = 2.5f, price = 3200, upgradeChance = 10
                    }
                },
                {
                    5,
                    new BrakerData
                    {
                        chance = 80, time = 2.0f, price = 4800, upgradeChance = 0
                    }
                }
            };
            _data.Add(VehicleType.Baggy, baggyData);

            Dictionary<int, BrakerData> jeepData = new Dictionary<int, BrakerData>
            {
                {
                    0,
                    new BrakerData
                    {
                        chance = 30, time = 4.5f, price = 0, upgradeChance = 10
                    }
                },
                {
                    1,
                    new BrakerData
                    {
                        chance = 40, time = 4.0f, price = 1000, upgradeChance = 10
                    }
                },
                {
                    2,
                    new BrakerData
                    {
                        chance = 50, time = 3.5f, price = 1500, upgradeChance = 10
                    }
                },
                {
                    3,
                    new BrakerData
                    {
                        chance = 60, time = 3.0f, price = 2500, upgradeChance = 10
                    }
                },
                {
                    4,
                    new BrakerData
                    {
                        chance = 70, time = 2.5f, price = 4000, upgradeChance = 10
                    }
                },
                {
                    5,
                    new BrakerData
                    {
                        chance = 80, time = 2.0f, price = 6000, upgradeChance = 0
                    }
                }
            };
            _data.Add(VehicleType.Jeep, jeepData);

            Dictionary<int, BrakerData> apcData = new Dictionary<int, BrakerData>
            {
                {
                    0,
                    new BrakerData
                    {
                        chance = 30, time = 4.5f, price = 0, upgradeChance = 10
                    }
                },
                {
                    1,
                    new BrakerData
                    {
                        chance = 40, time = 4.0f, price = 2000, upgradeChance = 10
                    }
                },
                {
                    2,
                    new BrakerData
                    {
                        chance = 50, time = 3.5f, price = 3000, upgradeChance = 10
                    }
                },
                {
                    3,
                    new BrakerData
                    {
                        chance = 60, time = 3.0f, price = 5000, upgradeChance = 10
                    }
                },
                {
                    4,
                    new BrakerData
                    {
                        chance = 70, time = 2.5f, price = 8000, upgradeChance = 10
                    }
                },
                {
                    5,
                    new BrakerData
                    {
                        chance = 80, time = 2.0f, price = 12000, upgradeChance = 0
                    }
                }
            };
            _data.Add(VehicleType.Apc, apcData);

            Dictionary<int, BrakerData> tankData = new Dictionary<int, BrakerData>
            {
                {
                    0,
                    new BrakerData
                    {
                        chance = 30, time = 4.5f, price = 0, upgradeChance = 10
                    }
                },
                {
                    1,
                    new BrakerData
                    {
                        chance = 40, time = 4.0f, price = 4000, upgradeChance = 10
                    }
                },
                {
                    2,
                    new BrakerData
                    {
                        chance = 50, time = 3.5f, price = 6000, upgradeChance = 10
                    }
                },
                {
                    3,
                    new BrakerData
                    {
                        chance = 60, time = 3.0f, price = 10000, upgradeChance = 10
                    }
                },
                {
                    4,
                    new BrakerData
                    {
                        chance = 70, time = 2.5f, price = 16000, upgradeChance = 10
                    }
                },
                {
                    5,
                    new BrakerData
                    {
                        chance = 80, time = 2.0f, price = 24000, upgradeChance = 0
                    }
                }
            };
            _data.Add(VehicleType.Tank, tankData);
        }

        /// <summary>
        /// Stored in PlayerPrefs under the enum's name, defaulting to 0; Start takes its level from
        /// the profile instead, not from this value.
        /// </summary>
        public int GetSkillValue(VehicleType type)
        {
            return PlayerPrefs.GetInt(type.ToString(), 0);
        }

        public void SetSkillValue(VehicleType type, int val)
        {
            PlayerPrefs.SetInt(type.ToString(), val);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a type with no table or a level outside 0 to 5. Example:
        /// Jeep at level 2 gives chance 50 and time 3.5.
        /// </summary>
        public BrakerData GetBrakeData(VehicleType type, int lvl)
        {
            return _data[type][lvl];
        }

        public int GetIndexByType(VehicleType type)
        {
            return conformityTypeToIndex[type];
        }

        public int GetUpgradeVehiclesLvl(VehicleType type)
        {
            return Boot.Data.Profile.slotsVehiclesUpgrade[conformityTypeToIndex[type]];
        }

        public bool CanStartHack()
        {
            return !isProcess;
        }

        /// <summary>
        /// Returns the outcome as soon as it is rolled, before the menu's timer runs out; the
        /// vehicle is entered only later, in the callback. Example: an APC at upgrade level 3 has
        /// chance 60, so a roll of 42 succeeds and the menu runs for 3.0 seconds.
        /// </summary>
        public bool Start(IVehicle vehicle)
        {
            isProcess = true;
            Boot.UIRoot.MenuHack.gameObject.SetActive(true);
            int lvl = GetUpgradeVehiclesLvl(vehicle.VehicleType);
            BrakerData data = GetBrakeData(vehicle.VehicleType, lvl);
            int randomVal = UnityEngine.Random.Range(1, 101);
            // Range(1, 101) gives 1..100, so a chance of 30 succeeds on rolls 1..30: 30 of 100, the
            // table value.
            bool isSuccess = randomVal <= data.chance;

            // The callback captures isSuccess and vehicle, so the outcome shown and acted on is
            // the one rolled here.
            Boot.UIRoot.MenuHack.StartHack(isSuccess, data.time, () =>
            {
                Boot.UIRoot.MenuHack.gameObject.SetActive(false);

                if (isSuccess)
                {
                    // The local player can die or turn zombie during the hack, so these are
                    // checked at the callback's time, not when Start was called; failing any check
                    // skips entering the vehicle, but the flag is still cleared.
                    if (Boot.NetGame.SelfPlayer != null)
                        if (Boot.NetGame.SelfPlayer.Character != null)
                            if (!Boot.NetGame.SelfPlayer.Character.IsDead)
                                if (!Boot.NetGame.SelfPlayer.Character.IsZombi)
                                    Boot.NetGame.SelfPlayer.Character.InputGetIn(vehicle);
                }

                isProcess = false;
                return;
            });
            return isSuccess;
        }

        /// <summary>
        /// Expects the local player and its Character to exist. It exits any vehicle the player is
        /// in, resets and hides the menu, and clears the flag so a new hack can start.
        /// </summary>
        public void ResetHack()
        {
            if (Boot.NetGame.SelfPlayer.Character.ActiveVehicle != null)
            {
                Boot.NetGame.SelfPlayer.Character.ActiveVehicle.GetOut();
            }

            Boot.UIRoot.MenuHack.ResetHack();
            Boot.UIRoot.MenuHack.gameObject.SetActive(false);
            isProcess = false;
        }
    }
}
