/*
 * Shop tab button for one skin. Clicking asks the skins screen to apply this skin. Every skin
 * change checks whether this button's skin is now current and updates its selected look.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UISkinButton : UIShopTabButton
    {

        private bool isBought;
        private int skinId;
        private bool _isSelected;
        [SerializeField] 
        private GameObject boughtNonSelected;
        [SerializeField]
        private GameObject boughtIcon;


        protected override void Start()
        {
            base.Start();
            Boot.UIRoot.Skins.OnSkinChanged += newSkinId =>
            {
                if (Boot.UIRoot.Skins.IsCurrentSkin(skinId))
                {
                    SetSelected(true);
                }
                else
                {
                    SetSelected(false);
                }
            };

            OnClick += button =>
            {
                Boot.UIRoot.Skins.SetSkin(skinId);
            };
        }

        /// <summary>
        /// Sets skinId and the bought flag that SetSelected and the click handler read.
        /// </summary>
        public void Init(SkinData skinData)
        {
            skinId = skinData.identifier.id;
            icon.sprite = skinData.icon;
            isBought = Boot.Data.Profile.HasSkin(skinId);
            SetSelected(false);
        }

        public override void SetSelected(bool isSelected)
        {
            base.SetSelected(isSelected);
            _isSelected = isSelected;
            // When not selected, the plain overlay shows for an unbought skin and the bought pair
            // shows otherwise. When selected, all three are hidden.
            nonSelected.gameObject.SetActive(!isSelected && !isBought);
            boughtNonSelected.gameObject.SetActive(!isSelected && isBought);
            boughtIcon.gameObject.SetActive(!isSelected && isBought);
        }
    }
}
