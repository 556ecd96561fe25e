/*
 * Damage direction indicator. Each hit restarts its animation from the beginning and rotates the
 * pivot around Z by the given angle in degrees. The image is reset to fully transparent whenever
 * the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Battle_Royale
{
    public class UIDamageDirection : BaseUI
    {
        [SerializeField]
        Transform pivot;
        [SerializeField]
        Image image;
        Animation anim;

        private void Awake()
        {
            anim = GetComponent<Animation>();
        }

        private void OnEnable()
        {
            image.color = new Color(255, 255, 255, 0);
        }

        public void Damage(float angle)
        {
            anim.Stop();
            anim.Play();
            pivot.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        }
    }
}
