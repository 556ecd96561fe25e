/*
 * Holds inspector-set weapon and vehicle upgrade slot data and exposes both read-only to other
 * upgrade UI code.
 */
namespace Battle_Royale
{
    using UnityEngine;

    public class UIUpgradeSector : MonoBehaviour
    {
        [SerializeField] private UIUpgradeWeapons.SlotUpgradeData _slotWeaponData;
        [SerializeField] private UIUpgradeWeapons.SlotUpgradeVehiclesData _slotVehicleData;

        public UIUpgradeWeapons.SlotUpgradeData SlotWeaponData => _slotWeaponData;
        
        public UIUpgradeWeapons.SlotUpgradeVehiclesData SlotVehiclesData => _slotVehicleData;
    }
}
