/*
 * One skin tile in the weapon skin list. It listens to the parent UIWeaponSkins: any skin tap
 * deselects it, a purchase of its skin marks it bought, and a weapon change selects it when its
 * skin is the one equipped. Its own click tells the parent to deselect all tiles, load this skin's
 * data and refresh the buy controls.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIWeaponSkinButton : UIShopTabButton
    {
        private bool isBought;
        private int weaponSkinID;
        private bool _isSelected;

        [SerializeField] private GameObject boughtNonSelected;
        [SerializeField] private GameObject boughtIcon;

        protected override void Start()
        {
            base.Start();
            // Removing the handler before adding it keeps a single OnClick handler on this tile.
            OnClick -= OnClickAction;
            OnClick += OnClickAction;
            UIWeaponSkins weaponSkins = GetComponentInParent<UIWeaponSkins>();
            weaponSkins.OnWeaponSkinButtonTap += OnWeaponSkinButtonTap;
            weaponSkins.OnSkinBought += OnSkinBought;
            weaponSkins.OnWeaponChanged += OnWeaponChanged;
        }

        private void OnWeaponSkinButtonTap()
        {
            SetSelected(false);
        }

        private void OnClickAction(ButtonAdvanced button)
        {
            // The screen shows this skin's buy, select or in-use control; the other skin buttons
            // let go of their selection.
            UIWeaponSkins weaponSkins = GetComponentInParent<UIWeaponSkins>();
            weaponSkins.WeaponSkinButtonTapEvent();
            weaponSkins.SetWeaponSkinData(weaponSkinID);
            weaponSkins.UpdateBuyButtons();
        }

        private void OnSkinBought(int skinID)
        {
            if (skinID == weaponSkinID)
            {
                isBought = true;
                // Reapplies the overlays with the current selection, so the tile switches from its
                // unbought look to its bought look at once.
                SetSelected(_isSelected);
            }
        }

        private void OnWeaponChanged(int weaponID)
        {
            if (Boot.Data.Profile.GetWeaponSkin(weaponID) == weaponSkinID)
            {
                SetSelected(true);
            }
        }

        public void Init(WeaponSkinData weaponSkin)
        {
            weaponSkinID = weaponSkin.SkinID;
            isBought = Boot.Data.Profile.HasWeaponSkin(weaponSkin.weaponID, weaponSkin.SkinID);
            icon.sprite = weaponSkin.Icon;
            // Starts deselected; a later OnWeaponChanged from the parent selects the tile whose
            // skin is equipped.
            SetSelected(false);
        }

        /// <summary>
        /// Overlay table: selected hides all three; unselected and unbought shows nonSelected;
        /// unselected and bought shows boughtNonSelected and boughtIcon.
        /// </summary>
        public override void SetSelected(bool isSelected)
        {
            base.SetSelected(isSelected);
            _isSelected = isSelected;
            nonSelected.gameObject.SetActive(!isSelected && !isBought);
            boughtNonSelected.gameObject.SetActive(!isSelected && isBought);
            boughtIcon.gameObject.SetActive(!isSelected && isBought);
        }

    }
}
