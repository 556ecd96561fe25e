/*
 * A fading text label that sets its message and color and starts the inherited fade. It uses the
 * serialized fade time and delay unless explicit values are passed, and its Reset also clears the
 * text before the base reset.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Battle_Royale.Scripts.UI.Battle
{
    public class FadeMessage : FadeCanvas
    {
        [SerializeField] private Text _message;

        public void SetColor(Color color)
        {
            _message.color = color;
        }

        public void Setup(string msg, TweenCallback onFade)
        {
            Setup(msg, _fadeTime, onFade, _fadeDelay);
        }

        public void Setup(string msg, float fadeTime, TweenCallback onFade, float fadeDelay = 0)
        {
            _message.text = msg;
            StartFade(fadeTime, fadeDelay, onFade);
        }

        public override void Reset()
        {
            _message.text = string.Empty;
            base.Reset();
        }
    }
}
