/*
 * Picks one of three serialized quality presets and applies it. The screen resolution becomes the
 * resolution read at spawn divided by the preset's divider, and the main camera's far clip plane
 * becomes its view distance. OnUpdateQuality is raised only when those values change.
 */
using System;
using UnityEngine;

namespace Battle_Royale
{

    public class QualityManager : BaseObj
    {
        public EventHandler OnUpdateQuality;

        private Resolution _sourceResolution;

        [SerializeField] private QualityParams LQ;
        [SerializeField] private QualityParams MQ;
        [SerializeField] private QualityParams HQ;
        public QualityParams currentQ;



        protected override void OnSpawn()
        {
            _sourceResolution = Screen.currentResolution;
            UpdateQuality();
        }

        public void UpdateQuality()
        {
            QualityParams newQualityParams;
            if (Boot.UIRoot.GetMainState == UIRoot.MainState.Game)
            {
                int quality = Settings.Inst.Quality.Int;
                // A setting of 2 picks HQ and 1 picks MQ; any other value picks LQ. Outside the
                // Game state, HQ is used.
                newQualityParams = quality == 2 ? HQ : (quality == 1 ? MQ : LQ);
            }
            else
            {
                newQualityParams = HQ;
            }
            if (newQualityParams.ViewDistance == currentQ.ViewDistance && newQualityParams.ResolutionDivider == currentQ.ResolutionDivider) return;
            currentQ = newQualityParams;
            // Dividing the stored source resolution instead of the current one keeps repeated
            // updates from compounding. For example, 1920x1080 with divider 2 gives 960x540 in
            // fullscreen.
            Screen.SetResolution(_sourceResolution.width / currentQ.ResolutionDivider, _sourceResolution.height / currentQ.ResolutionDivider, true);
            Boot.CamMain.Cam.farClipPlane = currentQ.ViewDistance;
            OnUpdateQuality.SafeRaise(this, EventArgs.Empty);
        }
    }
}
