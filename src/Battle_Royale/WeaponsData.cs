/*
 * Holds all weapon configuration: inspector lists of views and modules, plus weapon stats
 * deserialized from a JSON text asset. Init must run before any lookup. It validates the global
 * timings, then indexes enabled views by name and pre-spawns their prefabs. Next it deserializes
 * the weapons, validates each one, binds it to the view of the same name, and fills the name map,
 * the name list, the IAP skin map and the module map. Any invalid entry throws, so a successful
 * Init leaves every weapon with a view. Name lookups use dictionaries, id lookups scan weaponMap,
 * and skin queries read the bound view's skin list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Battle_Royale
{
    public class WeaponsData : BaseObj
    {
        /// <summary>
        /// Init requires switchTime &gt; 0, 0 &lt; switchDelay &lt; switchTime, and positive
        /// dispersionDistance and dispersionRadius.
        /// </summary>
        public float switchTime;
        public float switchDelay;
        public float dispersionDistance;
        public float dispersionRadius;

        /// <summary>
        /// Disabled views are skipped by Init. Every other view needs a unique non-empty name and a
        /// prefab.
        /// </summary>
        public List<WeaponView> views;
        public List<WeaponModuleData> modules;
        /// <summary>
        /// Holds a JSON array of WeaponData objects; slot and mode are written as enum names.
        /// </summary>
        public TextAsset weaponsJsonAsset;

        /// <summary>
        /// Filled by Init from the JSON, in file order; GetWeapon(int) and GetWeaponSkinsSet walk
        /// this list.
        /// </summary>
        [HideInInspector]
        public List<WeaponData> weapons;
        
        // for every weapon
        public List<string> weaponNames = new List<string>();

        /// <summary>
        /// Only enabled views, keyed by name. A second Init call throws "Duplicate Weapon View
        /// Name" at the first enabled view, because this map is never cleared.
        /// </summary>
        private Dictionary<string, WeaponView> viewMap = new Dictionary<string, WeaponView>();
        /// <summary>
        /// Keyed by weapon name. Lookups by weaponID scan its values one by one.
        /// </summary>
        private Dictionary<string, WeaponData> weaponMap = new Dictionary<string, WeaponData>();
        /// <summary>
        /// IAP skins keyed by PurchaserID. Skins with an empty id are left out, and a repeated id
        /// makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private Dictionary<string, WeaponSkinPurchaserData> weaponSkinsPurchaser = new Dictionary<string, WeaponSkinPurchaserData>();
        /// <summary>
        /// One entry per WeaponModule type. A repeated type in modules makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        private Dictionary<WeaponModule, WeaponModuleData> weaponModulesData = new Dictionary<WeaponModule, WeaponModuleData>();
        /// <summary>
        /// Set true only after Init completes without throwing.
        /// </summary>
        private bool inited;

        /// <summary>
        /// Unlike HasID, a missing weapon or skin is logged as an error before false is returned.
        /// </summary>
        public bool HasWeaponSkin(int weaponID, int skinID)
        {
            // On a dictionary, FirstOrDefault with no match yields a default KeyValuePair whose
            // Value is null, which is why Value is tested.
            var weaponData = weaponMap.FirstOrDefault(w => w.Value.weaponID == weaponID);
            if (weaponData.Value == null)
            {
                Debug.LogError("Weapon with id:" + weaponID + " not found");
                return false;
            }

            var skinData = weaponData.Value.View.weaponSkins.FirstOrDefault(s => s.SkinID == skinID);
            if (skinData == null)
            {
                Debug.LogError("Skin with id: " + skinID + " not found for weapon with id: " + weaponID +
                               " (" + weaponData.Value.name + ")");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true if the profile lacks at least one skin of the set. Example: a set of three
        /// skins with two owned returns true; an empty set returns false.
        /// </summary>
        public bool CheckActualWeaponSkinsSetOffer(WeaponSkinData.WeaponOfferSet offerSet)
        {
            var skins = Boot.Data.Weapons.GetWeaponSkinsSet(offerSet);
            bool hasNewSkin = false;
            foreach (var skin in skins)
            {
                // Ownership is checked with the skin's own weaponID field, not the weapon whose
                // list held it.
                if (!Boot.Data.Profile.HasWeaponSkin(skin.weaponID, skin.SkinID))
                {
                    hasNewSkin = true;
                }
            }

            return hasNewSkin;
        }
        
        /// <summary>
        /// Same two-step lookup as HasWeaponSkin, but returns the skin itself, or null after
        /// logging.
        /// </summary>
        public WeaponSkinData GetWeaponSkinData(int weaponID, int skinID)
        {
            var weaponData = weaponMap.FirstOrDefault(w => w.Value.weaponID == weaponID);
            if (weaponData.Value == null)
            {
                Debug.LogError("Weapon with id:" + weaponID + " not found");
                return null;
            }

            var skinData = weaponData.Value.View.weaponSkins.FirstOrDefault(s => s.SkinID == skinID);
            if (skinData == null)
            {
                Debug.LogError("Skin with id: " + skinID + " not found for weapon with id: " + weaponID +
                               " (" + weaponData.Value.name + ")");
                return null;
            }

            return skinData;
        }
        
        /// <summary>
        /// Returns the view's own list rather than a copy, so changes made by the caller affect the
        /// view.
        /// </summary>
        public List<WeaponSkinData> GetWeaponSkins(int weaponID)
        {
            var weaponData = weaponMap.FirstOrDefault(w => w.Value.weaponID == weaponID);
            if (weaponData.Value == null)
            {
                Debug.LogError("Weapon with id:" + weaponID + " not found");
                return null;
            }

            return weaponData.Value.View.weaponSkins;
        }

        /// <summary>
        /// Silent check with no logging, unlike the skin lookups.
        /// </summary>
        public bool HasID(int weaponID)
        {
            return weaponMap.FirstOrDefault(w => w.Value.weaponID == weaponID).Value != null;
        }

        public bool HasWeaponSkinPurchaserData(string purchaser_code)
        {
            return weaponSkinsPurchaser.ContainsKey(purchaser_code);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an unknown code, so check with
        /// HasWeaponSkinPurchaserData first.
        /// </summary>
        public WeaponSkinPurchaserData GetWeaponSkinPurchaserData(string purchaser_code)
        {
            return weaponSkinsPurchaser[purchaser_code];
        }
        
        public bool HasView(string name)
        {
            return viewMap.ContainsKey(name);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name missing or disabled; use HasView first.
        /// </summary>
        public WeaponView GetView(string name)
        {
            return viewMap[name];
        }

        public bool HasWeapon(string name)
        {
            return weaponMap.ContainsKey(name);
        }

        /// <summary>
        /// Returns null instead of throwing for an unknown name.
        /// </summary>
        public WeaponData GetWeapon(string name)
        {
            return weaponMap.ContainsKey(name) ? weaponMap[name] : null;
        }

        /// <summary>
        /// Returns null, without logging, when no weapon has this id.
        /// </summary>
        public WeaponData GetWeaponById(int id)
        {
            var weaponData = weaponMap.FirstOrDefault(w => w.Value.weaponID == id);
            return weaponData.Value;
        }
        
        /// <summary>
        /// Throws KeyNotFoundException for a module type missing from modules.
        /// </summary>
        public WeaponModuleData GetWeaponModuleData(WeaponModule module)
        {
            return weaponModulesData[module];
        }

        /// <summary>
        /// Collects matching skins in weapon order, then skin order. Passing Nonset returns every
        /// skin whose offer set was left at the default 0.
        /// </summary>
        public List<WeaponSkinData> GetWeaponSkinsSet(WeaponSkinData.WeaponOfferSet offerSet)
        {
            var skinsList = new List<WeaponSkinData>();
            foreach (var weapon in weapons)
            {
                skinsList.AddRange(weapon.View.weaponSkins.FindAll(s => s.OfferSet == offerSet));
            }

            return skinsList;
        }
        
        /// <summary>
        /// The index follows JSON order; out of range throws ArgumentOutOfRangeException.
        /// </summary>
        public WeaponData GetWeapon(int index)
        {
            return weapons[index];
        }

        /// <summary>
        /// Returns -1 for an unknown name.
        /// </summary>
        public int WeaponIndex(string name)
        {
            return weaponNames.IndexOf(name);
        }

        public void Init()
        {
            // Mathf.Approximately also rejects tiny positive values, so the time must be clearly
            // above zero.
            if (switchTime < 0f || Mathf.Approximately(switchTime, 0f))
            {
                throw new UnityException(string.Format("Invalid Weapons Switch Time \"{0}\"", switchTime));
            }

            // Example: switchTime 0.5 with switchDelay 0.2 passes; a delay of 0.5 fails because it
            // must be strictly less than the time.
            if (switchDelay < 0f || Mathf.Approximately(switchDelay, 0f) || switchDelay >= switchTime)
            {
                throw new UnityException(string.Format("Invalid Weapons Switch Delay \"{0}\" For Switch Time \"{1}\"",
                    switchDelay, switchTime));
            }

            if (dispersionDistance < 0f || Mathf.Approximately(dispersionDistance, 0f))
            {
                throw new UnityException(string.Format("Invalid Weapons Dispersion Distance \"{0}\"",
                    dispersionDistance));
            }

            if (dispersionRadius < 0f || Mathf.Approximately(dispersionRadius, 0f))
            {
                throw new UnityException(string.Format("Invalid Weapons Dispersion Radius \"{0}\"", dispersionRadius));
            }

            // Views are indexed before the JSON is read, because each weapon is matched to a view
            // by name below.
            foreach (var view in views)
            {
                if (view.disabled)
                {
                    continue;
                }

                if (string.IsNullOrEmpty(view.name))
                {
                    throw new UnityException(string.Format("Weapon View Name Is Empty"));
                }

                if (viewMap.ContainsKey(view.name))
                {
                    throw new UnityException(string.Format("Duplicate Weapon View Name \"{0}\"", view.name));
                }

                if (view.prefab == null)
                {
                    throw new UnityException(string.Format("Invalid Weapon View Prefab \"{0}\"", view.name));
                }

                viewMap.Add(view.name, view);
                // Only enabled views reach Boot.PreSpawn; the first-person prefab is optional.
                Boot.PreSpawn(view.prefab);
                if (view.fpPrefab != null)
                {
                    Boot.PreSpawn(view.fpPrefab);
                }
            }

            // Deferred one frame, so the category is cleared after Init has returned.
            Boot.WaitFrames(1, () => { Boot.ResourcesManager.ClearCategory(ResourceCategory.WeaponSkinMaterial); });

            if (weaponsJsonAsset == null || string.IsNullOrEmpty(weaponsJsonAsset.text))
            {
                throw new UnityException(string.Format("Invalid Weapons Json Asset"));
            }

            try
            {
                // Enum fields are read by name through StringEnumConverter, and View is skipped by
                // JsonIgnore.
                weapons = JsonConvert.DeserializeObject<List<WeaponData>>(weaponsJsonAsset.text);
            }
            catch (Exception e)
            {
                // Parse errors are rewrapped as UnityException, with the original exception text
                // included in the message.
                throw new UnityException("Weapons Json Deserialize Error: " + e);
            }

            // Weapon ids must be unique across the whole JSON; this is checked before the name.
            var idList = new List<int>();

            foreach (var weapon in weapons)
            {
                if (idList.Contains(weapon.weaponID))
                {
                    throw new UnityException(string.Format("Duplicate WeaponID: " + weapon.weaponID));
                }

                idList.Add(weapon.weaponID);

                if (string.IsNullOrEmpty(weapon.name))
                {
                    throw new UnityException(string.Format("Weapon Name Is Empty"));
                }

                if (weaponMap.ContainsKey(weapon.name))
                {
                    throw new UnityException(string.Format("Duplicate Weapon Name \"{0}\"", weapon.name));
                }

                if (!HasView(weapon.name))
                {
                    throw new UnityException(string.Format("Weapon View \"{0}\" Not Found", weapon.name));
                }

                // Binding comes before the mode checks because the melee check reads
                // View.meleeAnimation.
                weapon.SetView(GetView(weapon.name));

                // Unknown and MaxType mark the ends of the enum and are rejected as real slots;
                // the same holds for the mode values below.
                if (weapon.slot == SlotType.Unknown || weapon.slot == SlotType.MaxType)
                {
                    throw new UnityException(string.Format("Invalid Weapon Slot \"{0}\"", weapon.name));
                }

                if (weapon.mode == WeaponMode.Unknown || weapon.mode == WeaponMode.MaxMode)
                {
                    throw new UnityException(string.Format("Invalid Weapon Mode \"{0}\"", weapon.name));
                }

                if (weapon.damage < 0f || Mathf.Approximately(weapon.damage, 0f))
                {
                    throw new UnityException(string.Format("Invalid Weapon \"{0}\" Damage \"{1}\"", weapon.name,
                        weapon.damage));
                }

                if (weapon.shotTime < 0f || Mathf.Approximately(weapon.shotTime, 0f))
                {
                    throw new UnityException(string.Format("Invalid Weapon \"{0}\" Shot Time \"{1}\"", weapon.name,
                        weapon.shotTime));
                }

                // Unlike switchDelay, a shot delay may be zero or equal to shotTime. Example:
                // shotTime 0.1 with shotDelay 0.1 passes.
                if (weapon.shotDelay < 0f || weapon.shotDelay > weapon.shotTime)
                {
                    throw new UnityException(string.Format("Invalid Weapon \"{0}\" Shot Delay \"{1}\" For Shot Time \"{2}\"", 
                        weapon.name, weapon.shotDelay, weapon.shotTime));
                }

                // Melee weapons need a view melee animation and a positive swing angle; the ammo
                // fields are not checked for them.
                if (weapon.mode == WeaponMode.Melee)
                {
                    if (weapon.View.meleeAnimation == AnimMelee.Unknown)
                    {
                        throw new UnityException(string.Format("Invalid Weapon View Melee Animation \"{0}\"",
                            weapon.View.name));
                    }

                    if (weapon.meleeAngle < 0f || Mathf.Approximately(weapon.meleeAngle, 0f))
                    {
                        throw new UnityException(string.Format("Invalid Weapon \"{0}\" Melee Angle \"{1}\"",
                            weapon.name, weapon.meleeAngle));
                    }
                }
                else if (weapon.mode == WeaponMode.Firearm)
                {
                    // Requires maxAmmo > 0 and 0 < clip <= maxAmmo. Example: maxAmmo 90 with clip
                    // 30 passes, but clip 100 fails.
                    if (weapon.maxAmmo <= 0)
                    {
                        throw new UnityException(string.Format("Invalid Weapon \"{0}\" Max Ammo \"{1}\"", weapon.name,
                            weapon.maxAmmo));
                    }

                    if (weapon.clip <= 0 || weapon.clip > weapon.maxAmmo)
                    {
                        throw new UnityException(string.Format("Invalid Weapon \"{0}\" Clip \"{1}\" For Max Ammo \"{2}\"",
                            weapon.name, weapon.clip, weapon.maxAmmo));
                    }

                    if (weapon.reloadTime < 0f || Mathf.Approximately(weapon.reloadTime, 0f))
                    {
                        throw new UnityException(string.Format("Invalid Weapon \"{0}\" Reload Time \"{1}\"", weapon.name,
                            weapon.reloadTime));
                    }

                    // A missing or non-positive shot count is set to 1 rather than rejected.
                    if (weapon.shotNum <= 0)
                    {
                        weapon.shotNum = 1;
                    }

                    // Zero dispersion is allowed; only negative values fail.
                    if (weapon.dispersion < 0f)
                    {
                        throw new UnityException(string.Format("Invalid Weapon \"{0}\" Dispersion \"{1}\"", weapon.name,
                            weapon.dispersion));
                    }
                }
                else if (weapon.mode != WeaponMode.Tank && weapon.mode != WeaponMode.JeepMachineGun &&
                         weapon.mode != WeaponMode.APC)
                {
                    throw new UnityException(string.Format("Unsupported Weapon \"{0}\" Mode \"{1}\"", weapon.name,
                        weapon.mode));
                }

                // Requires 0 < effectiveRange <= maxRange. Example: maxRange 100 with
                // effectiveRange 120 fails.
                if (weapon.maxRange < 0f || Mathf.Approximately(weapon.maxRange, 0f))
                {
                    throw new UnityException(string.Format("Invalid Weapon \"{0}\" Max Range \"{1}\"", weapon.name,
                        weapon.maxRange));
                }

                if (weapon.effectiveRange < 0f || Mathf.Approximately(weapon.effectiveRange, 0f) ||
                    weapon.effectiveRange > weapon.maxRange)
                {
                    throw new UnityException(string.Format("Invalid Weapon \"{0}\" Effective Range \"{1}\"",
                        weapon.name, weapon.effectiveRange));
                }

                // A weapon is registered only after every check has passed.
                weaponMap.Add(weapon.name, weapon);
                weaponNames.Add(weapon.name);

                foreach (var ws in weapon.View.weaponSkins)
                {
                    // Only IAP skins that have a PurchaserID are indexed for purchase lookups.
                    if (ws.PurchaseType == PurchaseType.IAP)
                    {
                        var skinData = new WeaponSkinPurchaserData();
                        skinData.skin = ws;
                        skinData.weapon = weapon;

                        if (!string.IsNullOrEmpty(ws.PurchaserID))
                        {
                            weaponSkinsPurchaser.Add(ws.PurchaserID, skinData);
                        }
                    }
                }
            }

            foreach (var module in modules)
            {
                // Modules come from the inspector list, not the JSON.
                weaponModulesData.Add(module.type, module);
            }

            inited = true;
        }
    }

    [Serializable]
    public class WeaponModuleData
    {
        [SerializeField] private string name;
        public WeaponModule type;
        public Sprite icon;
    }

    [Serializable]
    public class WeaponSkinPurchaserData
    {
        public WeaponData weapon;
        public WeaponSkinData skin;
    }
    
    [Serializable]
    public class WeaponView
    {
        public string name;
        public bool disabled;

        public Sprite icon;
        public Sprite shadowIcon;
        public bool hasSniperAim;
        /// <summary>
        /// New views start with these four modules allowed.
        /// </summary>
        public List<WeaponModule> availableModules = new List<WeaponModule>()
            {WeaponModule.ColimatorAim, WeaponModule.Lcu, WeaponModule.OpticAim, WeaponModule.Silencer};

        public GameObject prefab;
        public GameObject fpPrefab;
        public GameObject projectile;

        public AnimWeapon animation;
        public AnimMelee meleeAnimation;

        public Vector3 offset;
        public Vector3 rotation;

        public AudioClip switchSound;
        public AudioClip shotSound;
        public AudioClip shotSilencerSound;
        public AudioClip noAmmoSound;
        public AudioClip reloadSound;

        public int defaultSkinID;
        /// <summary>
        /// Searched by SkinID in the skin lookups and by OfferSet in GetWeaponSkinsSet.
        /// </summary>
        public List<WeaponSkinData> weaponSkins;
    }

    [Serializable]
    public class WeaponSkinData : IPurchaserItem
    {

        /// <summary>
        /// Nonset is 0 and Azimov 1; each later member adds one, so FireWolf is 7.
        /// </summary>
        public enum WeaponOfferSet : int
        {
            Nonset = 0,
            Azimov = 1,
            Danger,
            Camouflage,
            Hohloma,
            Celt,
            RedDragon,
            FireWolf
        }

        [SerializeField] private string name = "Default";
        public string Name => name;
        
        [SerializeField] private int skinID;
        public int SkinID => skinID;

        [SerializeField] private string assetObjectPath;
        [SerializeField] private Sprite icon;
        public Sprite Icon => icon;
        [SerializeField]
        private PurchaseType purchaseType;

        public PurchaseType PurchaseType
        {
            get { return purchaseType; }
            set { purchaseType = value; }
        }

        [SerializeField]
        private string purchaserID;
        
        public string PurchaserID
        {
            get { return purchaserID; }
            set { purchaserID = value; }
        }


        [SerializeField]
        private int price;

        public int Price
        {
            get { return price; }
            set { price = value; }
        }
        
        /// <summary>
        /// The skin's own weapon id, used with SkinID in the profile ownership check.
        /// </summary>
        public int weaponID;

        [SerializeField]
        private WeaponOfferSet offerSet;

        public WeaponOfferSet OfferSet
        {
            get { return offerSet; }
            set { offerSet = value; }
        }

        public string Path
        {
            // Computed on each read from assetObjectPath through Utils.FullPathToResourcePath.
            get { return Utils.FullPathToResourcePath(assetObjectPath, "Resources"); }
        }

        /// <summary>
        /// Explicit interface method, reachable only through IPurchaserItem; it returns the same
        /// value as the PurchaserID property.
        /// </summary>
        string IPurchaserItem.PurchaserID()
        {
            return purchaserID;
        }
    }

    [Serializable]
    public class WeaponData
    {
        public string name;

        /// <summary>
        /// Private and covered by the JsonIgnore View property, so it is never read from JSON; only
        /// SetView fills it.
        /// </summary>
        private WeaponView view;

        [JsonConverter(typeof(StringEnumConverter))]
        public SlotType slot;

        [JsonConverter(typeof(StringEnumConverter))]
        public WeaponMode mode;
        
        public float meleeAngle;
        public float damage;

        public int maxAmmo;
        public int clip;
        public float reloadTime;

        public float shotTime;
        public float shotDelay;
        public int shotNum;
        
        public float dispersion;

        public float effectiveRange;
        public float maxRange;

        public bool isExplosion;

        [JsonIgnore]
        public WeaponView View
        {
            get { return view; }
        }

        public void SetView(WeaponView _view)
        {
            this.view = _view;
        }

        /// <summary>
        /// Stays true when the JSON omits the key, since the initializer runs before the fields are
        /// filled.
        /// </summary>
        public bool hasFlush = true;

        /// <summary>
        /// Must be unique across the JSON; Init checks this, and all id lookups rely on it.
        /// </summary>
        public int weaponID;
    }
}
