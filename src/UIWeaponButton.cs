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

        icon.sprite = Boot.Data.Weapons.GetWeaponById(weaponID).View.icon;
    }

    private void OnWeaponButtonTap ()
    {
        SetSelected(false);
    }

    private void OnClickAction(ButtonAdvanced button)
    {
        ((MapLobby)Boot.Map).SetWeapon(weaponID);
    }

    public void TriggerOnClick()
    {
        TriggerOnClickBase();
    }
}
