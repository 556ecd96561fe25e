/*
 * One equipment slot widget. It shows a weapon icon, an optional shadow, a combined ammo count, a
 * lock and module icons, and plays animator triggers for the equipped and inactive states. Init
 * assigns the slot type and rewires the button so a click raises OnClick with that type. Selecting
 * a slot first makes every player slot in the equipment panel inactive, then triggers the equip
 * animation two frames later. SetEmpty turns off what SetWeaponIcon, SetWeaponShadow, SetAmmo and
 * SetModules turn on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UISlot : BaseUI
    {
        /// <summary>
        /// Starts with an empty delegate so raising it needs no null check. Init clears every
        /// subscriber, so handlers are added after Init.
        /// </summary>
        public event UISlotHandler OnClick = delegate { };

        [SerializeField]
        private SlotType type = SlotType.MaxType;
        public SlotType Type { get { return type; } }
        [SerializeField] private ButtonAdvanced btnSlot;
        [SerializeField] private Image iconWeapon;
        [SerializeField] private Image iconWeaponShadow;
        [SerializeField] private Image lockImage;
        [SerializeField] private Text textSlot;
        [SerializeField] private Image emptyImage;
        [SerializeField] private GameObject background;
        [SerializeField] private List<Image> backgroundImages;
        [SerializeField] private Image ammoImage;

        StringFast str = new StringFast(32);
        [SerializeField] Animator animator;

        [SerializeField] GameObject outline;

        [SerializeField] private GameObject modules;
        [SerializeField] private Image collimatorModuleIcon;
        [SerializeField] private Image opticModuleIcon;
        [SerializeField] private Image laserModuleIcon;
        [SerializeField] private Image silencerModuleIcon;

        public void Init(SlotType newType)
        {
            type = newType;
            OnClick = null;
            // Removing before adding leaves exactly one button handler across repeated Init calls.
            btnSlot.OnClick -= OnClickAction;
            btnSlot.OnClick += OnClickAction;
        }

        private void OnClickAction(ButtonAdvanced btn)
        {
            OnClick(type);
        }

        public void SetModules(List<WeaponModule> weaponModules)
        {
            // A null or empty list hides the whole modules row. Otherwise each of the four icons
            // shows only if its module is in the list.
            if (weaponModules == null || weaponModules.Count == 0)
            {
                modules.SetActive(false);
                return;
            }

            modules.SetActive(true);
            collimatorModuleIcon.gameObject.SetActive(weaponModules.Contains(WeaponModule.ColimatorAim));
            opticModuleIcon.gameObject.SetActive(weaponModules.Contains(WeaponModule.OpticAim));
            laserModuleIcon.gameObject.SetActive(weaponModules.Contains(WeaponModule.Lcu));
            silencerModuleIcon.gameObject.SetActive(weaponModules.Contains(WeaponModule.Silencer));
        }

        public void SetLocked(bool val)
        {
            lockImage.gameObject.SetActive(val);
        }

        /// <summary>
        /// The index must be within backgroundImages, or the list indexer throws. The method
        /// returns the index it was given.
        /// </summary>
        public int SetBackgroundImage(int index)
        {
            backgroundImages[index].gameObject.SetActive(true);
            return index;
        }        

        public void SetSelected(bool val)
        {
            if (val)
            {
                // Deactivating all slots first leaves this slot as the only one that receives the
                // equip trigger.
                Boot.UIRoot.Equipment.SetSlotsInactive();

                // The trigger is delayed two frames through Boot.WaitFrames; the animator is
                // enabled right after this is scheduled.
                Boot.WaitFrames(2, () => {
                    animator.SetTrigger("equipWeapon");
                });
                animator.enabled = true;
            }
            else
            {
                SetInactive();
            }
        }

        public void SetInactive() 
        {
            // Slots of type Empty get no inactive trigger.
            if (type != SlotType.Empty)
            {
                animator.SetTrigger("equipInactive");
            }
        } 

        public void SetWeaponIcon(Sprite sprite)
        {
            iconWeapon.enabled = true;
            emptyImage.enabled = false;
            background.SetActive(true);

            iconWeapon.sprite = sprite;
        }

        public void SetWeaponShadow(Sprite sprite)
        {
            if (iconWeaponShadow == null)
            {
                return;
            }

            // A null sprite disables the shadow image component but leaves its object active.
            if (sprite == null)
            {
                iconWeaponShadow.enabled = false;
                return;
            }

            iconWeaponShadow.sprite = sprite;
            iconWeaponShadow.gameObject.SetActive(true);
            iconWeaponShadow.enabled = true;
        }

        public void SetAmmo(int clip, int ammo)
        {
            // Zero clip and zero ammo hide the ammo image and text. Otherwise the text shows their
            // sum, e.g. clip 30 and ammo 90 show 120, built through the reused StringFast buffer.
            if (clip == 0 && ammo == 0)
            {
                ammoImage.enabled = false;
                textSlot.text = string.Empty;
                return;
            }

            ammoImage.enabled = true;
            textSlot.text = str.S(ammo + clip).ToString();
        }

        public void SetEmpty()
        {
            ammoImage.enabled = false;
            iconWeapon.enabled = false;
            background.SetActive(false);
            emptyImage.enabled = true;

            if (outline != null)
            {
                outline.SetActive(false);
            }

            if (iconWeaponShadow != null)
            {
                iconWeaponShadow.gameObject.SetActive(false);
            }

            if (modules != null)
            {
                modules.SetActive(false);
            }

            textSlot.text = "";
        }
    }
}
