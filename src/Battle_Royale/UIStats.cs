/*
 * Debug stats overlay whose four text panels start hidden and which measures frames per second.
 * Update counts frames, and after each fpsPeriod of real time it turns the count into a per-second
 * rate. UpdateFPS writes that rate to the top-right text once a second.
 */
namespace Battle_Royale
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class UIStats : BaseUI
    {
        [SerializeField] private Text textTopLeft;
        [SerializeField] private Text textTopRight;
        [SerializeField] private Text textBottomLeft;
        [SerializeField] private Text textBottomRight;
        [SerializeField] private float fpsPeriod = 0.5f;

        private StringFast str = new StringFast(32);
        private int frames;
        private float nextTime;
        private int fps;

        protected override void OnSpawn()
        {
            textTopLeft.transform.parent.gameObject.SetActive(false);
            textTopRight.transform.parent.gameObject.SetActive(false);
            textBottomLeft.transform.parent.gameObject.SetActive(false);
            textBottomRight.transform.parent.gameObject.SetActive(false);
            frames = 0;
            // Real time since startup is used, so pausing or scaling game time does not change the
            // rate.
            nextTime = Time.realtimeSinceStartup + fpsPeriod;
            fps = 0;
        }

        private void Update()
        {
            ++frames;
            if (Time.realtimeSinceStartup < nextTime)
            {
                return;
            }

            // Example: 30 frames over the default 0.5 s give 60 fps.
            fps = (int)(frames / fpsPeriod);
            frames = 0;
            // Moving on from the previous deadline rather than from now keeps the sampling windows
            // from drifting.
            nextTime += fpsPeriod;
        }

        private IEnumerator UpdateFPS() 
        {
            WaitForSeconds waitObj = new WaitForSeconds(1f);
            while (gameObject.activeSelf)
            {
                yield return waitObj;
                textTopRight.text = fps.ToString();
            }
        }
    }
}
