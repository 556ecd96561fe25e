/*
 * Holds the sniper fire button and zooms the main camera: field of view 20 with optics, 40
 * otherwise, each over 0.5 seconds, or back to the default when zoom ends.
 */
namespace Battle_Royale
{
    using UnityEngine;

    public class UISniperAim : BaseUI
    {
        [SerializeField] private ButtonAdvanced _btnFire;
        public ButtonAdvanced ButtonFire => _btnFire;

        protected override void OnSpawn()
        {
            
        }

        public void InitLocalization()
        {
         
        }
        public void UpdateZoom(bool zoom, bool isOptic = true)
        {
            if(zoom)
            {
                if(isOptic)
                Boot.CamMain.SetFovSmoothly(20, 0.5f);
                else
                    Boot.CamMain.SetFovSmoothly(40, 0.5f);

            }
            else
            {
                Boot.CamMain.ResetFovSmoothly(0.5f);
            }
        }
    }
}
