/*
 * Keeps a player's progress: owned skins, emojis, slots, money, upgrades and achievements. ToJson
 * and ParseJson convert it to and from a JSON string. The flat fields pass through JsonUtility via
 * the ProfilePlayfabJsonUtilitySerializable mirror, because JsonUtility cannot handle
 * dictionaries. The three dictionaries are written and read separately as SimpleJSON objects keyed
 * by stringified ints. ToProfileData and ToProfile copy to and from ProfileData, which stores the
 * daily records as JSON strings. Ownership queries create missing collections and seed them with
 * defaults from Boot.Data, so even a read can change the profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat;
using CodeStage.AntiCheat.ObscuredTypes;



namespace Battle_Royale
{
    /// <summary>
    /// Mirrors Profile's JSON fields with plain int and bool in place of ObscuredInt and
    /// ObscuredBool, so JsonUtility writes their actual values.
    /// </summary>
    [Serializable]
    public class ProfilePlayfabJsonUtilitySerializable
    {
        public string nick;
        public int skin;
        public int emodji;
        public int money;
        public DailyData daily;
        public DailyData dailyChristmas;
        [SerializeField]
        public List<int> skins;
        public List<int> emodjis;
        public List<int> slots;
        public int radios;
        public Localization.PseudoLanguage lang;
        public List<int> slotsUpgrade;
        public List<int> slotsVehiclesUpgrade;
        public bool adsOff;
        public List<int> achievements;
    }

    /// <summary>
    /// JsonUtility cannot serialize a bare List, so the list is wrapped in an object with a single
    /// field named "List".
    /// </summary>
    [Serializable]
    public class JsonListContainer<T>
    {
        public List<T> List;

        public JsonListContainer(List<T> newList)
        {
            List = newList;
        }

        /// <summary>
        /// Converts each array element according to T. For int, float, double, bool and string it
        /// uses the SimpleJSON accessors; for any other T it parses the element's text with
        /// JsonUtility.
        /// </summary>
        public JsonListContainer(SimpleJSON.JSONNode jsonNode)
        {
            var list = new List<T>();
            foreach (var item in jsonNode.AsArray)
            {
                if (typeof(T) == typeof(Int32))
                    list.Add((T)Convert.ChangeType(item.Value.AsInt, typeof(T)));
                else if (typeof(T) == typeof(Single))
                    list.Add((T)Convert.ChangeType(item.Value.AsFloat, typeof(T)));
                else if (typeof(T) == typeof(Double))
                    list.Add((T)Convert.ChangeType(item.Value.AsDouble, typeof(T)));
                else if (typeof(T) == typeof(Boolean))
                    list.Add((T)Convert.ChangeType(item.Value.AsBool, typeof(T)));
                else if (typeof(T) == typeof(String))
                    list.Add((T)Convert.ChangeType(item.Value, typeof(T)));
                else
                    list.Add(JsonUtility.FromJson<T>(item.Value.ToString()));
            }
            List = list;
        }

        /// <summary>
        /// Serializes to {"List":[...]} and returns only the array node, so the stored form is a
        /// plain JSON array.
        /// </summary>
        public SimpleJSON.JSONNode ToClearJson()
        {
            return SimpleJSON.JSON.Parse(JsonUtility.ToJson(this))["List"];
        }
    }

    [Serializable]
    public class Profile : SaveController
    {
        public Guid guid;
        public string nick;
        public int skin;
        public int emodji;
        public ObscuredInt money;
        public DailyData daily;
        public DailyData dailyChristmas;
        [SerializeField]
        public List<int> skins;
        public List<int> emodjis;
        public List<int> slots;
        public ObscuredInt radios;
        public Localization.PseudoLanguage lang;
        public List<int> slotsUpgrade;
        public List<int> slotsVehiclesUpgrade;
        public ObscuredBool adsOff;
        public List<int> achievements;

        /// <summary>
        /// Maps weapon id to the skin id equipped on that weapon.
        /// </summary>
        public Dictionary<int, int> currentWeaponSkins = new Dictionary<int, int>();

        /// <summary>
        /// Maps weapon id to the skin ids the player owns. When the methods below create an entry,
        /// it starts with the weapon's default skin.
        /// </summary>
        public Dictionary<int, List<int>> weaponSkins = new Dictionary<int, List<int>>();

        /// <summary>
        /// Maps offer id to whether it may be shown. GetOfferAccess treats a missing id as allowed.
        /// </summary>
        public Dictionary<int, bool> offersShowAccess = new Dictionary<int, bool>();

        public string ToJson()
        {
            // ObscuredInt and ObscuredBool convert implicitly to plain values here. Only the
            // fields assigned in this initializer reach the JSON; guid and lang are not among
            // them.
            var json = SimpleJSON.JSON.Parse(JsonUtility.ToJson(new ProfilePlayfabJsonUtilitySerializable()
            {
                nick = nick,
                skin = skin,
                emodji = emodji,
                money = money,
                daily = daily,
                skins = skins,
                emodjis = emodjis,
                slots = slots,
                radios = radios,
                slotsUpgrade = slotsUpgrade,
                slotsVehiclesUpgrade = slotsVehiclesUpgrade,
                adsOff = adsOff,
                achievements = achievements,
                dailyChristmas = dailyChristmas
            }));

            // Each dictionary becomes a JSON object with string keys and string values. For
            // example, entry 5→12 is written as "currentWeaponSkins":{"5":"12"}, and ParseJson
            // reads it back with int.Parse and AsInt.
            json["currentWeaponSkins"] = SimpleJSON.JSON.Parse("{}");
            if(currentWeaponSkins != null)
                foreach (var skin in currentWeaponSkins)
                    json["currentWeaponSkins"].Add(skin.Key.ToString(), skin.Value.ToString());

            json["weaponSkins"] = SimpleJSON.JSON.Parse("{}");
            if (weaponSkins != null)
                foreach (var skin in weaponSkins)
                    json["weaponSkins"].Add(skin.Key.ToString(), new JsonListContainer<int>(skin.Value).ToClearJson());
            
            json["offersShowAccess"] = SimpleJSON.JSON.Parse("{}");
            if (offersShowAccess != null)
                foreach (var access in offersShowAccess)
                    json["offersShowAccess"].Add(access.Key.ToString(), access.Value.ToString());

            return json.ToString();
        }

        public void ParseJson(string jsonString)
        {
            // JsonUtility ignores the dictionary keys it has no fields for. The same string is
            // parsed again below with SimpleJSON to fill those dictionaries.
            ProfilePlayfabJsonUtilitySerializable profile = JsonUtility.FromJson<ProfilePlayfabJsonUtilitySerializable>(jsonString);
            nick = profile.nick;
            skin = profile.skin;
            emodji = profile.emodji;
            money = profile.money;
            daily = profile.daily;
            skins = profile.skins;
            emodjis = profile.emodjis;
            slots = profile.slots;
            radios = profile.radios;
            slotsUpgrade = profile.slotsUpgrade;
            slotsVehiclesUpgrade = profile.slotsVehiclesUpgrade;
            adsOff = profile.adsOff;
            achievements = profile.achievements;
            dailyChristmas = profile.dailyChristmas;

            var json = SimpleJSON.JSON.Parse(jsonString);
            // All three dictionaries are rebuilt from scratch, so any entries held before the call
            // are discarded. int.Parse throws on a non-numeric key.
            currentWeaponSkins = new Dictionary<int, int>();
            foreach (var skin in json["currentWeaponSkins"].Keys)
                currentWeaponSkins.Add(int.Parse(skin.Value), json["currentWeaponSkins"][skin.Value].AsInt);

            weaponSkins = new Dictionary<int, List<int>>();
            foreach (var skin in json["weaponSkins"].Keys)
                weaponSkins.Add(int.Parse(skin.Value), new JsonListContainer<int>(json["weaponSkins"][skin.Value]).List);

            offersShowAccess = new Dictionary<int, bool>();
            foreach (var access in json["offersShowAccess"].Keys)
                offersShowAccess.Add(access.AsInt, json["offersShowAccess"][access.Value].AsBool);
        }

        /// <summary>
        /// Picks a random skin from the configured skins that belong to one of the given groups and
        /// are not owned. If none remain, it returns a new SkinData() rather than null.
        /// </summary>
        public SkinData GetVacantSkin(List<SkinData.SkinGroupType> types)
        {
            var skinList = Boot.Data.Game.SkinsConfig.items.Where(s => types.Contains(s.groupType) && !skins.Contains(s.identifier.id)).ToList();
            if (skinList.Count != 0)
                return skinList[UnityEngine.Random.Range(0, skinList.Count)];

            return new SkinData();
        }

        /// <summary>
        /// Collects every weapon's skins, then drops skin id 0 and any skin already owned. Each
        /// HasWeaponSkin call may add a default entry to weaponSkins.
        /// </summary>
        public WeaponSkinData GetVacantWeaponSkin()
        {
            var weaponSkins = new List<WeaponSkinData>();
            foreach (var weapon in Boot.Data.Weapons.weapons)
                weaponSkins.AddRange(weapon.View.weaponSkins);

            var skinList = weaponSkins.Where(s => s.SkinID != 0 && !HasWeaponSkin(s.weaponID, s.SkinID)).ToList();
            if (skinList.Count != 0)
                return skinList[UnityEngine.Random.Range(0, skinList.Count)];

            return new WeaponSkinData();
        }

        /// <summary>
        /// Adds the id or overwrites its existing value.
        /// </summary>
        public void SetOfferAccess(int id, bool access)
        {
            if (!offersShowAccess.ContainsKey(id))
            {
                offersShowAccess.Add(id, access);
            }
            offersShowAccess[id] = access;
        }

        public bool GetOfferAccess(int id)
        {
            // Ids never set default to true.
            return !offersShowAccess.ContainsKey(id) || offersShowAccess[id];
        }

        public int GetUpgradeVehiclesLvl(int index)
        {
            // No default applies; an index outside slotsVehiclesUpgrade throws.
            return slotsVehiclesUpgrade[index];
        }

        /// <summary>
        /// Changes the equipped skin only if the weapon id exists and the config lists the skin for
        /// that weapon; ownership is not checked. An unknown weapon logs an error, and an unknown
        /// skin is ignored silently.
        /// </summary>
        public void SetWeaponSkin(int weaponID, int skinID)
        {
            if (!Boot.Data.Weapons.HasID(weaponID))
            {
                Debug.LogError("idNotFound");
                return;
            }
            if (currentWeaponSkins == null)
            {
                currentWeaponSkins = new Dictionary<int, int>();
            }
            if (!Boot.Data.Weapons.HasWeaponSkin(weaponID, skinID))
            {
                return;
            }
            if (!currentWeaponSkins.ContainsKey(weaponID))
            {
                currentWeaponSkins.Add(weaponID, Boot.Data.Weapons.GetWeaponById(weaponID).View.defaultSkinID);
            }
            currentWeaponSkins[weaponID] = skinID;
        }

        /// <summary>
        /// Returns -1 for an unknown weapon. The first query for a known weapon records its default
        /// skin as equipped and returns it.
        /// </summary>
        public int GetWeaponSkin(int weaponID)
        {
            if (!Boot.Data.Weapons.HasID(weaponID))
            {
                Debug.LogError("idNotFound");
                return -1;
            }
            if (currentWeaponSkins == null)
            {
                currentWeaponSkins = new Dictionary<int, int>();
            }
            if (!currentWeaponSkins.ContainsKey(weaponID))
            {
                currentWeaponSkins.Add(weaponID, Boot.Data.Weapons.GetWeaponById(weaponID).View.defaultSkinID);
            }
            return currentWeaponSkins[weaponID];
        }

        /// <summary>
        /// A null or empty list is reset to hold the default emoji before the add, so the default
        /// always counts as owned. A duplicate id is not added and only produces a log line.
        /// </summary>
        public void AddEmodji(int emodji)
        {
            if (emodjis == null || emodjis.Count == 0)
                emodjis = new List<int>() { Boot.Data.Game.EmodjiConfig.defaultEmodji };
            if (!emodjis.Contains(emodji))
            {
                emodjis.Add(emodji);
            }
            else
                Debug.Log("Not found" + emodjis.Count);
        }

        public void AddSkin(int skinId)
        {
            if (skins == null || skins.Count == 0)
                skins = new List<int>() { Boot.Data.Game.SkinsConfig.defaultSkin };

            if (!skins.Contains(skinId))
            {
                skins.Add(skinId);
            }
            else
                Debug.Log("Not found" + skins.Count);
        }

        /// <summary>
        /// Creates the weapon's entry with its default skin if missing, then appends skinID once.
        /// It does not check that skinID belongs to this weapon.
        /// </summary>
        public void AddWeaponSkin(int weaponID, int skinID)
        {
            if (!Boot.Data.Weapons.HasID(weaponID))
            {
                Debug.LogError("idNotFound");
                return;
            }
            if (weaponSkins == null)
                weaponSkins = new Dictionary<int, List<int>>();

            if (!weaponSkins.ContainsKey(weaponID))
            {
                weaponSkins.Add(weaponID, new List<int> { Boot.Data.Weapons.GetWeaponById(weaponID).View.defaultSkinID });
            }
            if (weaponSkins[weaponID].Contains(skinID))
            {
                return;
            }
            weaponSkins[weaponID].Add(skinID);
        }

        /// <summary>
        /// Although this is a query, it creates a missing weaponSkins entry seeded with the default
        /// skin.
        /// </summary>
        public bool HasWeaponSkin(int weaponID, int skinID)
        {
            if (!Boot.Data.Weapons.HasID(weaponID))
            {
                Debug.LogError("idNotFound");
                return false;
            }
            if (weaponSkins == null)
                weaponSkins = new Dictionary<int, List<int>>();

            if (!weaponSkins.ContainsKey(weaponID))
            {
                weaponSkins.Add(weaponID, new List<int> { Boot.Data.Weapons.GetWeaponById(weaponID).View.defaultSkinID });
            }
            return weaponSkins[weaponID].Contains(skinID);
        }

        /// <summary>
        /// Seeds the default skin into a null or empty list before testing, the same way AddSkin
        /// does.
        /// </summary>
        public bool HasSkin(int skinId)
        {
            if (skins == null || skins.Count == 0)
                skins = new List<int>() { Boot.Data.Game.SkinsConfig.defaultSkin };

            return skins != null && skins.Contains(skinId);
        }

        public bool HasEmodji(int id)
        {
            if (emodjis == null || emodjis.Count == 0)
                emodjis = new List<int>() { Boot.Data.Game.EmodjiConfig.defaultEmodji };

            return emodjis != null && emodjis.Contains(id);
        }

        /// <summary>
        /// Seeds the list from defaultSlots when it is null or empty, then appends the slot without
        /// a duplicate check.
        /// </summary>
        public void AddSlot(int slot)
        {
            if (slots == null || slots.Count == 0)
            {
                slots = new List<int>();
                slots.AddRange(Boot.Data.Game.defaultSlots);
            }
            slots.Add(slot);
        }

        public void SetAds(bool val)
        {
            adsOff = val;
        }

        /// <summary>
        /// The achievements list must already hold more than id entries, or this throws.
        /// </summary>
        public void SetAchivementProgress(int id, int val)
        {
            achievements[id] = val;
        }

        public bool HasSlot(int slot)
        {
            if (slots == null)
                slots = new List<int>();

            // Default slots count as owned even when absent from slots. Unlike AddSlot, an empty
            // list is not seeded here.
            return slots.Contains(slot) || Boot.Data.Game.defaultSlots.Contains(slot);
        }

        public bool LackSlot(int slot)
        {
            return !HasSlot(slot);
        }

        /// <summary>
        /// One ProfileData instance is reused. Each ToProfileData call overwrites and returns that
        /// same object, and its collections refer to this profile's own collections.
        /// </summary>
        private ProfileData data = new ProfileData();

        public ProfileData ToProfileData()
        {
            data.guid = guid;
            data.nick = nick;
            data.skin = skin;
            data.currentWeaponSkins = currentWeaponSkins;
            data.emodji = emodji;
            data.money = money;
            data.skins = skins;
            data.weaponSkins = weaponSkins;
            data.emodjis = emodjis;
            data.slots = slots;
            data.radios = radios;
            data.lang = lang;
            data.slotsUpgrade = slotsUpgrade;
            data.slotsVehiclesUpgrade = slotsVehiclesUpgrade;
            data.adsOff = adsOff;
            data.achievements = achievements;
            // Daily records are stored as JSON strings, and ToProfile parses them back with
            // JsonUtility.
            data.daily = JsonUtility.ToJson(daily);
            data.dailyChristmas = JsonUtility.ToJson(dailyChristmas);
            return data;
        }

        /// <summary>
        /// Overwrites this profile from data and returns this. The collections are taken by
        /// reference, so later changes to data's lists also appear here.
        /// </summary>
        public Profile ToProfile(ProfileData data)
        {
            guid = data.guid;
            nick = data.nick;
            skin = data.skin;
            currentWeaponSkins = data.currentWeaponSkins;
            emodji = data.emodji;
            money = data.money;
            skins = data.skins;
            weaponSkins = data.weaponSkins;
            emodjis = data.emodjis;
            slots = data.slots;
            radios = data.radios;
            lang = data.lang;
            slotsUpgrade = data.slotsUpgrade;
            slotsVehiclesUpgrade = data.slotsVehiclesUpgrade;
            adsOff = data.adsOff;
            achievements = data.achievements;
            daily = JsonUtility.FromJson<DailyData>(data.daily);
            dailyChristmas = JsonUtility.FromJson<DailyData>(data.dailyChristmas);
            return this;
        }

    }

    [Serializable]
    public class ProfileData
    {
        public Guid guid;
        public string nick;
        public int skin;
        public Dictionary<int, int> currentWeaponSkins;
        public int money;
        public string daily;
        public string dailyChristmas;
        public int emodji;
        public List<int> skins;
        public Dictionary<int, List<int>> weaponSkins;
        public List<int> emodjis;
        public List<int> slots;
        public int radios;
        public Localization.PseudoLanguage lang;
        public List<int> slotsUpgrade;
        public List<int> slotsVehiclesUpgrade;
        public bool adsOff;
        public List<int> achievements;
    }
}
