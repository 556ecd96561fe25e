/*
 * Battle HUD for the local player: health and armour bars with number labels, a medkit button with
 * a count and cooldown timer, a record flash and a compass. Init resets the medkit state, health
 * bar and compass target for a new character. Outside code calls the setters to update the bars
 * and counts. A medkit press asks the self player's character to heal when it is not in a vehicle.
 * The heal callback then starts the TimeProc cooldown, which disables the button and counts down
 * once per second.
 */
using ExitGames.Client.Photon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIPlayer : BaseUI
    {
        [SerializeField]
        private Image _imageJacketHealth;

        [SerializeField]
        private Image imageHealth;

        [SerializeField]
        private Image medKitDisabled;

        [SerializeField]
        private ButtonAdvanced btnMedkit;

        [SerializeField]
        private Flush _flush;

        [SerializeField]
        private Text textMedkits;

        [SerializeField]
        private Text textTimeCDMedkits;

        [SerializeField]
        private Text currentHealthText;

        [SerializeField]
        private Text fullHealthText;

        [SerializeField]
        private Text currentArmor;

        [SerializeField]
        private Text fullArmor;

        [SerializeField]
        private int timeCDMedkits;

        [SerializeField]
        private Assets.Battle_Royale.Scripts.UI.Battle.Compass _compass;

        /// <summary>
        /// True while TimeProc is counting. It is the coroutine's loop condition, so setting it
        /// false ends the countdown at the next tick.
        /// </summary>
        private bool cdMedkits = false;

        private bool _isRecord = false;
        /// <summary>
        /// Shared by SetMedkits and TimeProc to build the number labels.
        /// </summary>
        StringFast str = new StringFast(32);

        public ButtonAdvanced BtnMedkit
        {
            get { return btnMedkit; }
        }

        protected override void OnSpawn()
        {
            SetMedkits(0);

            btnMedkit.OnDown += new ButtonHandler((b) =>
            {
                UseMedKit();
            });
        }

        /// <summary>
        /// Disabling the HUD turns recording off and hides the compass by clearing its target.
        /// </summary>
        private void OnDisable()
        {
            _isRecord = false;
            SetCompassTarget(null);
        }

        void OnPreview()
        {
        }

        void OnDiscard()
        {
        }

        /// <summary>
        /// Flips recording and shows the flush object only while recording is on.
        /// </summary>
        void OnRecord()
        {
            _isRecord = !_isRecord;
            _flush.gameObject.SetActive(_isRecord);
        }

        public void Init(Character player)
        {
            // Stopping by name works because UseMedKit starts TimeProc with the same string.
            StopCoroutine("TimeProc");
            cdMedkits = false;
            textTimeCDMedkits.gameObject.SetActive(false);
            btnMedkit.enabled = true;
            SetMedkits(0);
            SetMaxHealth(player.MaxHealth);
            SetCompassTarget(Boot.CommonCamera.transform);
        }

        public void SetZombiMode()
        {
            btnMedkit.enabled = false;
            SetMedkits(0);
        }

        /// <summary>
        /// A count of zero hides the button and shows the disabled icon instead; a count of 3 shows
        /// the button with the label 3.
        /// </summary>
        public void SetMedkits(int val)
        {
            textMedkits.text = str.S(val).ToString();
            btnMedkit.gameObject.SetActive(val != 0);
            medKitDisabled.gameObject.SetActive(val == 0);
        }

        public void SetJaket(int current, int max)
        {
            // Multiplying by 1f forces float division, so 30 of 120 fills a quarter.
            _imageJacketHealth.fillAmount = current * 1f / max;
            currentArmor.text = current.ToString();
            fullArmor.text = max.ToString();
        }

        public void SetMaxHealth(int maxHealth)
        {
            fullHealthText.text = maxHealth.ToString();
            imageHealth.fillAmount = 1f;
        }

        public void SetHealth(int health, int maxHealth)
        {
            // Clamped so overheal or negative health keeps the fill between 0 and 1; 150 of 100
            // fills fully.
            imageHealth.fillAmount = Mathf.Clamp01(health * 1f / maxHealth);
            currentHealthText.text = health.ToString();
        }

        private void UseMedKit()
        {
            // Healing is requested only on foot; while in a vehicle the press does nothing.
            if (Boot.NetGame.SelfPlayer.Character.ActiveVehicle == null)
            {
                Boot.NetGame.SelfPlayer.Character.Heal(() =>
                {
                    StartCoroutine("TimeProc");
                });
            }
        }

        /// <summary>
        /// Counts timeCDMedkits seconds down, reusing one WaitForSeconds. With 3, the label shows
        /// 3, 2, 1. At 0 it hides the label, re-enables the button and ends the loop.
        /// </summary>
        private IEnumerator TimeProc()
        {
            int time = timeCDMedkits;

            textTimeCDMedkits.text = str.S(time).ToString();
            textTimeCDMedkits.gameObject.SetActive(true);
            cdMedkits = true;
            btnMedkit.enabled = false;

            var tmp = new WaitForSeconds(1);

            while (cdMedkits)
            {
                yield return tmp;
                time -= 1;

                if (time <= 0)
                {
                    cdMedkits = false;
                    textTimeCDMedkits.gameObject.SetActive(false);
                    btnMedkit.enabled = true;
                }

                textTimeCDMedkits.text = time.ToString();
            }
        }

        public void UpdateJacketIco(bool enable)
        {

        }

        /// <summary>
        /// A null target hides the compass; any other target shows it.
        /// </summary>
        public void SetCompassTarget(Transform target)
        {
            _compass.target = target;
            _compass.gameObject.SetActive(target != null);
        }
    }
}
