/*
 * Armoured vehicle built on BaseVehicle with a rotating turret and a gun. When this vehicle
 * carries the local player's character, the turret and vehicle forward follow the shared camera
 * every LateUpdate. Over Photon, the turret direction is appended after the base vehicle's stream
 * data. Firing plays the sound and muzzle particles locally, then sends an RPC so other clients
 * play the particles.
 */
namespace Battle_Royale
{
    using UnityEngine;
    using UnityEngine.UI;
    
    public class APC : BaseVehicle
    {
        [SerializeField] ParticleSystem _gunFire;
        [SerializeField] Transform _turret;
        [SerializeField] Transform _gun;
        [SerializeField] AudioClip _clip;
        [SerializeField] AudioSource _source;

        [SerializeField] float _speedCoeff = 1;
        public override bool IsShowReticle { get { return true; } }
        public override ICameraConfig GetConfig() { return Boot.CameraTankConfig; }
        public override Vector3 GunPosition { get { return _gun.position; } }
        public override Vector3 GunForward { get { return _gun.forward; } }
        public override bool CanShot { get { return true; } }
        public override Vector3 TurretForward { get { return _turret.forward; } }

        /// <summary>
        /// LateUpdate runs after Update, so it picks up this frame's camera direction. The checks
        /// limit steering to when this is the character's active vehicle and that character belongs
        /// to the local player.
        /// </summary>
        private void LateUpdate()
        {
            if (this.Character != null && this.Character.ActiveVehicle != null && this.Character.ActiveVehicle.ViewId == ViewId 
                && Boot.NetGame.SelfPlayer != null && Boot.NetGame.SelfPlayer.Character == this.Character)
            {
                _turret.forward = Boot.CommonCamera.Forward;
                Forward = Boot.CommonCamera.Forward;
            }            
        }

        /// <summary>
        /// Nothing is sent or read while Character is null. Otherwise the turret forward follows
        /// the base data, so the reading side must consume values in the same order the writing
        /// side sent them.
        /// </summary>
        public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            if (this.Character != null)
            {
                base.OnPhotonSerializeView(stream, info);
                if (stream.isWriting)
                {
                    stream.SendNext(_turret.forward);
                }
                else              
                {
                    _turret.forward = (Vector3) stream.ReceiveNext();
                }
            }            
        }

        public override void SetWeapon()
        {
            this.Character.Weapon.SetWeapon("APC");            
        }

        public override void DoFire()
        {
            _source.PlayOneShot(_clip);
            _gunFire.Play();
            // PhotonTargets.Others excludes this client, which already played the effects above,
            // so the flash is not doubled.
            photonView.RPC("DoFireRPC", PhotonTargets.Others);
        }

        [PunRPC]
        void DoFireRPC()
        {
            _gunFire.Play();
        }
    }
}
