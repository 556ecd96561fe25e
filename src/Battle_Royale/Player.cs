/*
 * Base for objects that drive a Character. SetChar parents this object under the character,
 * subscribes to its OnDeath and calls Init, and DropChar and Deinit undo that. Update forwards to
 * OnFrameUpdate only while a character is held, and subclasses react through the empty virtual
 * hooks. OnDespawn runs Deinit, so a pooled player lets go of its character when it is despawned.
 */
using Assets.Battle_Royale.Scripts.GameData;
using SimpleJSON;
using UnityEngine;
using UnityEngine.AI;

namespace Battle_Royale
{
    public class Player : BaseObj
    {
        [SerializeField] protected Character _character;
        protected bool hasChar;
        public virtual bool IsSelf => false;
        public Character Character => _character;
        private int ownerId;
        public int OwnerId => ownerId;
        public bool HasCharacter => hasChar;
        public virtual BotState BotState => BotState.Disabled;
        public virtual void SetChar(Character character)
        {
            // hasChar is set only after Init, so Update does not forward frames during setup.
            // OnSetChar runs last, when Character and OwnerId are already filled in.
            _character = character;
            ownerId = _character.OwnerId;
            transform.SetParent(_character.transform, false);
            _character.OnDeath += Character_OnDeath;
            _character.Init(this);
            hasChar = true;
            OnSetChar();
        }

        private string _guidSeparationString = "##";
        public virtual string PlayerName {
            get
            {
                if (_character == null || _character.Nickname == null) return string.Empty;
            
                // Text before the first "##" is the shown name, so "Ann##x1" gives "Ann". A
                // nickname without the separator is returned whole, and a missing character or
                // nickname gives an empty string.
                if (_character.Nickname.Contains(_guidSeparationString))
                {
                    return _character.Nickname.Split(new string[]{_guidSeparationString}, System.StringSplitOptions.None)[0];
                }
                else
                {
                    return _character.Nickname;
                }             
            }
        }
        public void DropChar()
        {
            // A second call returns here. Unsubscribing keeps a later death of the dropped
            // character from reaching this player, and ownerId -1 marks that no owner is held.
            if (!hasChar) return;
            OnDropChar();
            _character.OnDeath -= Character_OnDeath;
            if (this is BotPlayer) ((BotPlayer)this).SetState(BotState.Disabled);
            _character = null;
            ownerId = -1;
            hasChar = false;
        }
        public void Deinit()
        {
            // Runs before DropChar, which nulls _character, so the cars and the pseudo fog can
            // still be reached through it.
            if (_character != null)
            {
                _character.ClearCars();
                if (_character.IsMine) Boot.CommonCamera.DeactivatePseudoFog();
            }
            DropChar();
            OnDeinit();
        }

        protected override void OnDespawn()
        {
            Deinit();
        }
        private void Character_OnDeath(Character character, int killer) => OnDeath(killer);

        private void Update()
        {
            if (!hasChar) return;
            OnFrameUpdate();
        }

        protected virtual void OnSetChar() { }
        protected virtual void OnDropChar() { }
        protected virtual void OnDeinit()
        {
        }
        protected virtual void OnDeath(int killer)
        {
        }
        protected virtual void OnFrameUpdate()
        {
        }
        public virtual void OnLanded(RaycastHit hitInfo)
        {
        }
        public virtual void OnHeliLaunched()
        {


        }
        public virtual void OnTakeDamage(IAttacker attacker)
        {
        }
    }
}
