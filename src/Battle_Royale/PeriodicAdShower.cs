/*
 * Shows a non-skippable ad once every `period` counted calls to CheckShow, keeping the count in
 * the AdShows setting from Settings.Inst. Calls are ignored until the Boot.WaitTime(30) callback
 * started in OnSpawn sets isInited.
 */
using UnityEngine;

namespace Battle_Royale
{
    public class PeriodicAdShower : BaseObj
    {
        [SerializeField] int period = 1;
        [SerializeField] int customAdPeriod = 5;

        // общий счетчик для показа рекламы раз в n
        private SettingVar adShows;
        private SettingVar customAdShows;


        private bool isInited;
        protected override void OnSpawn()
        {
            Boot.WaitTime(30, ()=> { isInited = true; });
            adShows = Settings.Inst.AdShows;
            customAdShows = Settings.Inst.CustomAdShows;
        }

        public void CheckShow()
        {
            if (!isInited)
            {
                return;
            }
            adShows.SetInt(adShows.Int + 1);
            // The counter goes back to 0 only inside the ShowNoSkip callback, so calls made before
            // that callback fires keep raising it past period.
            if (adShows.Int >= period) {
               Boot.AdsManager.ShowNoSkip(()=> { adShows.SetInt(0);});
            } 
        }
    }
}
