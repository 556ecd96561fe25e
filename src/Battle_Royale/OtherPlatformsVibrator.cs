/*
 * IVibrator implementation whose Vibrate makes no platform call.
 */
namespace Battle_Royale
{
    public class OtherPlatformsVibrator : IVibrator
    {
        public void Vibrate(long milliseconds)
        {
        }
    }
}
