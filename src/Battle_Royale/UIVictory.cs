/*
 * Victory screen that shows a match's reward, kills and rating points, and lets the player leave
 * or watch a rewarded ad for a larger payout. OnSpawn wires the three buttons and hides the panel.
 * Show fills the texts and starts a three-second freeze during which the under button is ignored,
 * though the leave button still works. The double button appears only when an ad is ready; after
 * the ad's success callback it grants the extra money and hides itself. Both close paths call
 * Boot.UIRoot.LeaveGame only while the main state is Game.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIVictory : BaseUI
    {
        [SerializeField] private Transform container;
        [SerializeField] private Text textReward;
        [SerializeField] private Text textMulti;
        [SerializeField] private ButtonAdvanced btnUnder;
        [SerializeField] private ButtonAdvanced btnDouble;
        [SerializeField] private ButtonAdvanced btnLeave;

        [SerializeField] private Text ratingPoints;
        [SerializeField] private Text killsCounts;

        [Header("Localization")] 
        [SerializeField] private Text TextTitle;
        [SerializeField] private Text addRatingTxt;
        [SerializeField] private Text killRatingTxt;

        private Localization localization;
        /// <summary>
        /// Base reward from the last Show, used by the ad callback to compute the multiplied total.
        /// </summary>
        private int currentReward;
        /// <summary>
        /// Gate for the under button; false from each Show until CountCloseFreeze finishes three
        /// seconds later.
        /// </summary>
        private bool canClose = false;

        protected override void OnSpawn()
        {
            localization = Boot.Localization;
            // Texts refresh whenever the language changes after spawn.
            localization.OnLanguageChanged += InitLocalization;
            container.gameObject.SetActive(false);

            btnUnder.OnClick += BtnUnder_OnClick;
            btnDouble.OnClick += BtnDouble_OnClick;
            btnLeave.OnClick += BtnLeave_OnClick;
            
            gameObject.SetActive(false);
        }

        public void InitLocalization()
        {
            TextTitle.text = localization.Get("youWin");
            addRatingTxt.text = localization.Get("youGetPoints");
            killRatingTxt.text = localization.Get("youKilled");
        }
        
        private void BtnUnder_OnClick(ButtonAdvanced button)
        {
            // Ignored until canClose turns true. This hides only the container and leaves this
            // object active, unlike BtnLeave_OnClick.
            if (!canClose)
                return;
            
            container.gameObject.SetActive(false);
            
            Debug.Log(Boot.UIRoot.GetMainState + " BtnUnder_OnClick");

            if (Boot.UIRoot.GetMainState == UIRoot.MainState.Game)
            {
                Boot.UIRoot.LeaveGame();
            }
        }
        
        /// <summary>
        /// Works at once without checking canClose, and deactivates the whole object as well as the
        /// container.
        /// </summary>
        private void BtnLeave_OnClick(ButtonAdvanced button)
        {
            gameObject.SetActive(false);
            container.gameObject.SetActive(false);

            Debug.Log(Boot.UIRoot.GetMainState);
            if (Boot.UIRoot.GetMainState == UIRoot.MainState.Game)
            {
                Boot.UIRoot.LeaveGame();
            }
        }
        
        public void Show(int reward, int kills, int points)
        {
            // The object must be active before the StartCoroutine call below, because Unity cannot
            // start a coroutine on an inactive GameObject.
            gameObject.SetActive(true);
            container.gameObject.SetActive(true);
            currentReward = reward;

            textReward.text = currentReward.ToString();
            textMulti.text = "x" + Boot.Data.Game.adRewardMultiplier;
            killsCounts.text = kills.ToString();
            ratingPoints.text = "+" + points.ToString();
            
            // Offered only if an ad is ready at the moment Show runs; readiness is not checked
            // again later.
            btnDouble.gameObject.SetActive(Boot.AdsManager.IsReady());
            btnLeave.gameObject.SetActive(true);
            StartCoroutine(CountCloseFreeze());
        }

        private void BtnDouble_OnClick(ButtonAdvanced button)
        {
            Boot.AdsManager.ShowRewarded(() =>
            {
                // Example: reward 100 with multiplier 2 gives 200. Only the extra 100 is added to
                // money, and the label then shows 200.
                var reward = currentReward * Boot.Data.Game.adRewardMultiplier;
                Boot.Data.AddMoney(reward - currentReward);

                textReward.text = reward.ToString();
                
                // Hiding the button stops the bonus from being claimed a second time until the
                // next Show.
                btnDouble.gameObject.SetActive(false);
                btnLeave.gameObject.SetActive(true);
            }, () =>
            {
            });
        }
        
        private IEnumerator CountCloseFreeze()
        {
            // Reset here as well, so each new Show restarts the full three-second wait.
            canClose = false;
            yield return new WaitForSeconds(3);
            canClose = true;
        }
        
    }
}
