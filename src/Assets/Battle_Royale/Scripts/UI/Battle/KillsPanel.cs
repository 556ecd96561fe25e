/*
 * A kill feed that spawns a pooled fading message for each death, with the newest on top and a
 * configurable cap on the count. Each message removes and despawns itself when its fade finishes.
 * If the cap is already reached when a kill arrives, the oldest message by appear time is removed
 * first. Kills by the local player's character also feed the killing-spree display, and Reset
 * despawns every live message and resets the spree.
 */
using System.Collections.Generic;
using System.Linq;
using Battle_Royale;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.UI.Battle
{
    public class KillsPanel : MonoBehaviour
    {
        [SerializeField] private int _messagesMaxAmount = 5;
        [SerializeField] private float _messagesFadeTime = 5;
        [SerializeField] private float _messagesFadeDelay = 5;

        [SerializeField] private Transform _contaner;
        [SerializeField] private UIKillingSpree _uiKillingSpree;
        private List<FadeMessage> _messages;

        public void AddKillMessage(global::Battle_Royale.Player killer, global::Battle_Royale.Player victim, bool isHeadShot)
        {
            if (victim == null)
            {
                return;
            }
            if (_messages.Count >= _messagesMaxAmount)
            {
                RemoveMostOldMessage();
            }
            var newMessage = Boot.Spawn<FadeMessage>(_contaner);
            // Making it the first sibling puts the newest entry at the top of the container's
            // layout.
            newMessage.transform.SetAsFirstSibling();
            var message = new System.Text.StringBuilder();
            var victimName = victim.PlayerName;
            if (killer == null)
            {
                // A null killer produces the form "victim died" instead of "killer killed victim".
                message.Append("<color=red>").Append(victimName).Append("</color> died");
            }
            else
            {
                if (killer.Character.IsMine)
                {
                    _uiKillingSpree.OnKill(isHeadShot);
                }
                var killerName = killer.PlayerName;
                message.Append(killerName).Append(" killed  ").Append("<color=red>").Append(victimName).Append("</color>");
            }
            newMessage.Setup(message.ToString(), _messagesFadeTime, delegate
            {
                OnMessageDissapeared(newMessage);
            }, _messagesFadeDelay);
            _messages.Add(newMessage);
        }

        private void RemoveMostOldMessage()
        {
            // Sorting by appearTime, which is set when each fade starts, puts the earliest shown
            // message at index 0. For example, with the default cap of 5 reached, the sixth kill
            // removes the first message.
            _messages = _messages.OrderBy(a => a.appearTime).ToList();
            var message = _messages[0];
            _messages.Remove(message);
            message.Despawn();
        }

        private void OnMessageDissapeared(FadeMessage fadeMessage)
        {
            _messages.Remove(fadeMessage);
            fadeMessage.Despawn();
        }

        private void Awake()
        {
            // The list exists only after Awake runs, so AddKillMessage and Reset depend on Awake
            // having run first.
            _messages = new List<FadeMessage>();
        }

        public void Reset()
        {
            foreach (var message in _messages)
            {
                message.Despawn();
            }
            _messages.Clear();
            _uiKillingSpree.Reset();
        }
    }
}
