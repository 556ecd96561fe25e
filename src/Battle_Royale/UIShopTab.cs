/*
 * Tab bar of shop sections in which each button switches the root UI to its shop menu and three
 * labels follow the current language. Every click handler first raises the private OnButtonClicked
 * event and then calls the matching UIRoot menu method.
 */
namespace Battle_Royale
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class UIShopTab : BaseUI
    {
        [SerializeField] private ButtonAdvanced characterSkinsButton;
        [SerializeField] private ButtonAdvanced emojiButton;
        [SerializeField] private ButtonAdvanced cashSkinsButton;
        [SerializeField] private ButtonAdvanced weaponSkinsButton;
        [SerializeField] private ButtonAdvanced slotsButton;
        [Header("Localization")]
        [SerializeField] private Text skinsLabel;
        [SerializeField] private Text cashLabel;
        [SerializeField] private Text emojiLabel;
        private event Action OnButtonClicked;

        protected override void OnSpawn()
        {
            // An empty handler keeps the event non-null, so the Invoke below does not throw for
            // lack of subscribers.
            OnButtonClicked += () => { };
            OnButtonClicked.Invoke();
            base.OnSpawn();
            characterSkinsButton.OnClick += (ButtonAdvanced button) =>
            {
                OnButtonClicked?.Invoke();
                Boot.UIRoot.SetMenuSkins();
            };
            emojiButton.OnClick += (ButtonAdvanced button) =>
            {
                OnButtonClicked?.Invoke();
                Boot.UIRoot.SetMenuEmodji();
            };
            cashSkinsButton.OnClick += (ButtonAdvanced button) =>
            {
                OnButtonClicked?.Invoke();
                Boot.UIRoot.SetMenuCashShop();
            };
            weaponSkinsButton.OnClick += (ButtonAdvanced button) =>
            {
                OnButtonClicked?.Invoke();
                Boot.UIRoot.SetMenuWeaponSkins();
            };
            slotsButton.OnClick += (ButtonAdvanced button) =>
            {
                OnButtonClicked?.Invoke();
                Boot.UIRoot.SetMenuSlosts();
            };
            InitLocalization();
            Boot.Localization.OnLanguageChanged += InitLocalization;
        }

        /// <summary>
        /// Only these three labels are localized here; the weapon-skin and slot buttons get no text
        /// from this class.
        /// </summary>
        private void InitLocalization() 
        {
            skinsLabel.text = Boot.Localization.Get("characterSkinLabel");
            cashLabel.text = Boot.Localization.Get("cash");
            emojiLabel.text = Boot.Localization.Get("emodji");
        }
    }
}
