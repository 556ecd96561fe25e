/*
 * A fading kill notification: it sets its text and sprite, activates its game object, and starts
 * the inherited default fade. It calls the given action once the fade completes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Battle_Royale.Scripts.UI.Battle
{
    public class FadeKillIcon : FadeCanvas
    {
        [SerializeField] private Text _message;
        [SerializeField] private Image _icon;
        
        public void Setup(string msg, Sprite icon, Action onFade)
        {
            _message.text = msg;
            _icon.sprite = icon;
            gameObject.SetActive(true);
            StartFade(() =>
            {
                onFade();
            });
        }
    }
}
