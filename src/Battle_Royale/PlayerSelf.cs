/*
 * Controller for the local player. It keeps the kill count shown in the match UI and switches
 * camera, character and skin between first and third person. It also moves the UI through wait,
 * chopper, drop and observer states as the character boards the helicopter, drops and dies. Each
 * frame with a character it polls battle and equipment input before the character's own frame
 * update, and the camera is updated in LateUpdate.
 */
using UnityEngine;

namespace Battle_Royale
{
    public class PlayerSelf : Player
    {
        public override bool IsSelf => true;
        private int kills;
        public int Kills => kills;
        public void ResetKills()
        {
            kills = 0;
        }

        bool firstPerson;
        public bool IsFirstPersonMode => firstPerson;
        protected override void OnSpawn()
        {
            ResetKills();
            Boot.UIRoot.Match.SetVictims(kills);
            firstPerson = false;
        }

        protected override void OnSetChar()
        {
            SetPersonController();
            if (Boot.Starter.quickTesting) Boot.UIRoot.SetBattle();
            else Boot.UIRoot.SetWait();
            _character.SendReady();

        }
        public void SetFirstPerson()
        {
            // The flag is set even without a character or skin. The chosen mode is then applied
            // later by SetPersonController, for example from OnSetChar.
            if (_character != null && _character.Skin != null)
            {
                Boot.CameraSetTarget(_character.transform, Boot.CameraFPConfig);
                _character.SetFirstPerson();
                _character.Skin.SetFP(true);
            }
            firstPerson = true;
        }
        public void SetThirdPerson()
        {
            if (_character != null && _character.Skin != null)
            {
                Boot.CameraSetTarget(_character.transform, Boot.CameraCharConfig);
                _character.SetThirdPerson();
                _character.Skin.SetFP(false);
            }
            firstPerson = false;
        }
        public void SetPerson(bool firstPerson)
        {
            if (firstPerson) SetFirstPerson();
            else SetThirdPerson();
        }
        /// <summary>
        /// Reapplies the stored mode. It is used after the camera was pointed elsewhere, such as at
        /// the helicopter.
        /// </summary>
        public void SetPersonController()
        {
            if (firstPerson) SetFirstPerson();
            else SetThirdPerson();
        }
        public void ChangePersonController()
        {
            if (firstPerson) SetThirdPerson();
            else SetFirstPerson();
        }
        public void EnterHeli(Transform heli, Transform seat)
        {
            _character.EnterHeli(seat);
            Boot.CameraSetTarget(heli, Boot.CameraHeliConfig);
            Boot.UIRoot.SetChopper();
        }
        public void HeliDrop(Transform drop)
        {
            _character.HeliDrop(drop);
            // Takes the camera back from the helicopter to the character. A Zombi character then
            // has all weapons locked and its melee slot set to the "Zombi" weapon at index 0.
            SetPersonController();
            if (Character.IsZombi)
            {
                Boot.UIRoot.SetDrop();
                Character.LockAllWeapon();
                Character.SetWeapon(SlotType.Melees, 0, "Zombi");
            }
        }
        protected override void OnDropChar()
        {
            Boot.CommonCamera.SetTarget(NullTransform.Transform);
        }
        protected override void OnDeinit()
        {
            // Deinit runs DropChar before OnDeinit, so _character is already null here.
            // SetThirdPerson then only clears the flag, and the next character starts in third
            // person.
            ResetKills();
            Boot.UIRoot.Match.SetVictims(kills);
            SetThirdPerson();
        }
        protected override void OnDeath(int killer)
        {
            // A negative killer id means no killing player, so the camera target is not changed
            // and only the observer UI is shown. Otherwise the camera follows the killer's
            // character.
            if (killer >= 0)
            {
                var char_killer = Boot.NetGame.Get(killer).Character;
                Boot.CommonCamera.SetTarget(char_killer.transform, Boot.CameraCharConfig);
            }
            Boot.UIRoot.SetObserver();

        }
        public void IncreaseKills()
        {   
            // The leaderboard gets +1 under "kills" on every call, while the UI shows the local
            // running total.
            Boot.LeaderboardManager.UpdatePlayerStatistics(1, "kills");
            kills++;
            Boot.UIRoot.Match.SetVictims(kills);
        }
        protected override void OnFrameUpdate()
        {
            Boot.UIRoot.Battle.UpdateInput();
            Boot.UIRoot.Equipment.UpdateInput();
            _character.FrameUpdateChar();
        }
        protected void LateUpdate()
        {
            // LateUpdate runs after every Update, so the camera follows positions already moved
            // this frame.
            if (Boot.CommonCamera != null)  Boot.CommonCamera.UpdateCam();
        }
    }
}
