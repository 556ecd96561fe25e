/*
 * Shop tab for one weapon. A click selects that weapon in the lobby map and fills the skins panel
 * for it. Every weapon button under the same UIWeaponSkins deselects whenever any of them is
 * tapped.
 */
using Battle_Royale;
using UnityEngine;
using UnityEngine.UI;

public class UIWeaponButton : UIShopTabButton
{
    [SerializeField] private int weaponID;

    protected override void Start()
    {
        base.Start();

        OnClick -= OnClickAction;
        OnClick += OnClickAction;
        // Each button under the parent listens for the shared tap event, so one tap deselects them
        // all.
        GetComponentInParent<UIWeaponSkins>().OnWeaponButtonTap += OnWeaponButtonTap;

        icon.sprite = Boot.Data.Weapons.GetWeaponById(weaponID).View.icon;
    }

    private void OnWeaponButtonTap ()
    {
        SetSelected(false);
    }

    private void OnClickAction(ButtonAdvanced button)
    {
        ((MapLobby)Boot.Map).SetWeapon(weaponID);
        // The screen lists this weapon's skins; the other weapon buttons let go of their selection.
        UIWeaponSkins weaponSkins = GetComponentInParent<UIWeaponSkins>();
        weaponSkins.WeaponButtonTapEvent();
        weaponSkins.currentWeaponID = weaponID;
        weaponSkins.UpdateWeaponSkinsPanel(weaponID);
    }

    /// <summary>
    /// Exposes the base click trigger so other code can act as if this button were tapped.
    /// </summary>
    public void TriggerOnClick()
    {
        TriggerOnClickBase();
    }
}
