/*
 * Draws a scrolling minimap, placing the player's icon and the battle ring icon in map space by
 * scaling world X and Z with per-axis factors. ActiveMap toggles drawing. It picks the self
 * player's vehicle transform when one is active, or the character's transform otherwise. It then
 * places both icons and scrolls Content so the player is in view. While the map is active, Update
 * keeps moving the player icon and resizes the ring from the stage's ZRadius.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIMiniMap : BaseUI
    {
        [SerializeField]
        private Image minimapImage;

        [SerializeField]
        private RectTransform personIcon;

        [SerializeField]
        private RectTransform battleRingIcon;

        [SerializeField]
        private RectTransform zeroCoord;

        [SerializeField]
        private RectTransform ViewPort;

        [SerializeField]
        private RectTransform Content;

        [SerializeField]
        private float ScalePersonIconModX;

        [SerializeField]
        private float ScalePersonIconModZ;

        [SerializeField]
        private float ScaleBattleRingModX;

        [SerializeField]
        private float ScaleBattleRingModZ;

        [SerializeField]
        private ButtonAdvanced _btnUnpause;

        public ButtonAdvanced BtnUnpause
        {
            get { return _btnUnpause; }
        }

        [Header("Localization")]

        [SerializeField]
        private Text PersonIconText;

        private Localization localization;

        private Vector2 PersonPosXZ;

        /// <summary>
        /// Changed only by ActiveMap. Update returns early while it is false, because _target and
        /// stageController are assigned only in ActiveMap.
        /// </summary>
        private bool active;

        private Transform _target;
        private StageController stageController;

        private void Update()
        {
            if (!active)
            {
                return;
            }
            personIcon.anchoredPosition = new Vector2(_target.transform.position.x * ScalePersonIconModX, _target.transform.position.z * ScalePersonIconModZ);
            battleRingIcon.sizeDelta = new Vector2(stageController.ZRadius * ScaleBattleRingModX, stageController.ZRadius * ScaleBattleRingModZ);
        }

        public void InitLocalization()
        {
            PersonIconText.text = localization.Get("you");
        }

        protected override void OnSpawn()
        {
            localization = Boot.Localization;
            localization.OnLanguageChanged += new Localization.LocalizationHandler(InitLocalization);
        }

        /// <summary>
        /// Each call flips active, so a second call turns the map off again; the target and
        /// positions are still recomputed on both calls.
        /// </summary>
        public void ActiveMap()
        {
            active = !active;
            stageController = Boot.Stager;
            if(Boot.NetGame.SelfPlayer.Character.ActiveVehicle != null)
            {
                _target = Boot.NetGame.SelfPlayer.Character.ActiveVehicle.Transform;
            }
            else
            {
                _target = Boot.NetGame.SelfPlayer.Character.transform;
            }
            // ZCenter.y is scaled by the Z factor, so the ring centre uses the same mapping as the
            // player icon.
            battleRingIcon.anchoredPosition = new Vector2(stageController.ZCenter.x * ScalePersonIconModX, stageController.ZCenter.y * ScalePersonIconModZ);
            personIcon.anchoredPosition = new Vector2(_target.transform.position.x * ScalePersonIconModX, _target.transform.position.z * ScalePersonIconModZ);
            // Moves zeroCoord onto the person icon's world position, so its anchoredPosition gives
            // the icon's offset for the scroll below.
            zeroCoord.transform.position = personIcon.transform.position;
            // Content is shifted by the negated offset plus half the viewport width, and minus
            // half its height. For example, an offset of (100, -50) in a 200 by 200 viewport gives
            // (0, -50).
            Content.anchoredPosition = new Vector2((-zeroCoord.anchoredPosition.x) + ViewPort.rect.size.x /2f, (-zeroCoord.anchoredPosition.y) - ViewPort.rect.size.y / 2f);
        }
    }
}
