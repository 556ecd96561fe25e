/*
 * Scrolls a compass strip texture horizontally with the target's yaw. For example, a heading of 90
 * degrees gives a UV x offset of 90 / 360 = 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Battle_Royale.Scripts.UI.Battle
{
    public class Compass : MonoBehaviour
    {
        [SerializeField] private RawImage _compass;
        [HideInInspector]
        public Transform target;

        private void Update()
        {
            if (target != null)
            {
                _compass.uvRect = new Rect(target.eulerAngles.y / 360f, 0, 1, 1);
            }
        }
    }
}
