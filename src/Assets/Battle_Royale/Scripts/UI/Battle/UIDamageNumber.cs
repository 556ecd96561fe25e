/*
 * A pooled floating damage label that declares a PreSpawn count of 12. It places itself at an
 * anchored position, colors and shows the number through its FadeMessage, and despawns itself when
 * the fade ends.
 */
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.UI.Battle
{
    public class UIDamageNumber : BaseObj
    {
        public override int PreSpawn
        {
            get { return 12; }
        }
        [SerializeField] private FadeMessage _fadeMessage;
        [SerializeField] private RectTransform _rectTransform;
        [SerializeField] private float _fadeTime = 1f;

        public void Show(Vector2 position, int damage, Color color)
        {
            _rectTransform.anchoredPosition = position;
            _fadeMessage.SetColor(color);
            // The fade begins after a fixed 0.2 second delay.
            _fadeMessage.Setup(damage.ToString(), _fadeTime, OnFade, 0.2f);
        }

        private void OnFade()
        {
            Despawn();
        }
    }
}
