/*
 * Shows one of two images as an off or on state: each switch call activates one image's object and
 * deactivates the other, so only one is visible afterwards.
 */
using Battle_Royale;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class StartComponent : MonoBehaviour
    {
        [SerializeField] Image off;
        [SerializeField] Image on;

        [SerializeField] public int ID;
        public void SwitchOff()
        {
            off.gameObject.SetActive(true);
            on.gameObject.SetActive(false);
        }
        public void SwitchOn()
        {
            off.gameObject.SetActive(false);
            on.gameObject.SetActive(true);
        }
    }
}
