/*
 * IVibrator implementation whose Vibrate makes no platform call.
 */
namespace Battle_Royale
{
    public class IOSVibrator : IVibrator
    {
        public void Vibrate(long milliseconds)
        {
        }
    }
}
