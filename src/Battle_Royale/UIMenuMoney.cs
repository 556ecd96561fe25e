/*
 * Shows the profile's money in the menu, refreshing on spawn, on show, and whenever Boot.Data
 * raises OnMoneyChanged. The ad button asks Boot.AdsManager for a rewarded ad. On success it shows
 * the free-cash message with adRewardMoney, and when that message's callback fires, RewardRoutine
 * credits the money and counts the label up to it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Battle_Royale
{
	public class UIMenuMoney : BaseUI
    {
        [SerializeField] private Text textMoney;
        [SerializeField] ButtonAdvanced adsButton;
        [SerializeField] private ButtonAdvanced adsOff;        
        [SerializeField] private ButtonAdvanced _buttonOpenShop;
        [SerializeField] private ButtonAdvanced _btnShop;

        [Header("Localization")]
        [SerializeField] private Text FreeCashText;

        private Localization localization;

        public ButtonAdvanced ButtonOpenShop => _buttonOpenShop;
        public ButtonAdvanced ButtonShop => _btnShop;

        protected override void OnSpawn()
        {
            UpdateMoney();
            Boot.Data.OnMoneyChanged += UpdateMoney;
            adsButton.OnClick += OnRewardedAdButtonClick;

            localization = Boot.Localization;
            localization.OnLanguageChanged += InitLocalization;

            PlayerPrefs.HasKey("OPEN_RACE");
        }

        protected override void OnShow()
        {
            UpdateMoney();
        }

        public void InitLocalization()
        {
            FreeCashText.text = localization.Get("freeCash");
        }

        public void DisableAdsOff()
        {
            adsOff.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reused formatter with capacity 32 for the money label.
        /// </summary>
        StringFast str = new StringFast(32);

        void UpdateMoney()
        {
            textMoney.text = str.S((int)Boot.Data.Profile.money).ToString();
        }

        private void OnRewardedAdButtonClick(ButtonAdvanced btn)
        {
            Boot.AdsManager.ShowRewarded(()=> 
            {
                // Read inside the success callback, so the current game setting is used at the
                // moment the ad completes.
                int reward = Boot.Data.Game.adRewardMoney;
                Boot.UIRoot.MessageFreeCash.ShowMessage(reward, () => {
                    StartCoroutine(RewardRoutine(reward, 1, 0.08f));
                });
            },()=> {
            });
        }

        /// <summary>
        /// Starts from the balance before the reward and adds step each timeStep. With reward 100,
        /// step 1 and timeStep 0.08 that is 100 ticks, about 8 seconds. UpdateMoney then shows the
        /// stored value.
        /// </summary>
        private IEnumerator RewardRoutine(int reward, int step, float timeStep)
        {
            int temp = 0;
            int money = (int)Boot.Data.Profile.money;
            // Money is added before the count, so it is kept even if the object is disabled and
            // the coroutine stops first.
            Boot.Data.AddMoney(reward);
            while (temp < reward)
            {
                temp += step;
                textMoney.text = str.S(money + temp).ToString();
                yield return new WaitForSeconds(timeStep);
            }

            UpdateMoney();
        }
    }
}
