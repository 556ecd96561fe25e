/*
 * Slot button that shows a weapon module icon and reports its slot type to whoever set OnClick.
 */
using Battle_Royale;
using UnityEngine;
using UnityEngine.UI;

public class UIModule : BaseUI
{
    [SerializeField] private Image icon;

    public void SetIcon(WeaponModule type)
    {
        icon.sprite = Boot.Data.Weapons.GetWeaponModuleData(type).icon;
    }

    [SerializeField] private SlotType _type;
    public SlotType Type
    {
        get { return _type; }
    }
    [SerializeField] private ButtonAdvanced button;
    public UISlotHandler OnClick;

    public void Init(SlotType type)
    {
        _type = type;

        SetEnabled(false);

        // Init drops any earlier handler, so callers assign OnClick after Init.
        OnClick = null;
        button.OnClick -= OnClickAction;
        button.OnClick += OnClickAction;
    }

    private void OnClickAction(ButtonAdvanced btn)
    {
        OnClick(_type);
    }
}
