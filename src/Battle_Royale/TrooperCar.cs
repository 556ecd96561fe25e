/*
 * Vehicle with a turret and gun aimed by the camera; it shows a reticle and can always fire. While
 * the owning client's character is seated, LateUpdate turns the turret toward the camera. Photon
 * serialization sends the turret direction after the base vehicle's state. Firing plays the sound
 * and muzzle particles locally and sends an RPC so other clients play the particles only.
 */
using UnityEngine;

namespace Battle_Royale
{
    public class TrooperCar : BaseVehicle
    {
        public override bool IsShowReticle
        {
            get { return true; }
        }

        [SerializeField] private Transform _turret;
        [SerializeField] private Transform _gun;
        [SerializeField] private ParticleSystem _gunFire;
        [SerializeField] private AudioClip _clip;
        [SerializeField] private AudioSource _source;

        public override ICameraConfig GetConfig()
        {
            return Boot.CameraTrooperCarConfig;
        }

        public override Vector3 GunPosition
        {
            get { return _gun.position; }
        }

        public override Vector3 GunForward
        {
            get { return _gun.forward; }
        }

        public override bool CanShot
        {
            get { return true; }
        }
        
        public override void SetWeapon()
        {
            Character.Weapon.SetWeapon("JeepMachineGun");
        }

        void LateUpdate()
        {
            if (Character != null && Character.IsMine)
            {
                // The turret follows the camera direction only while this client's own character
                // is seated; other clients take it from the stream.
                _turret.forward = Boot.CommonCamera.Forward;
                Forward = Boot.CommonCamera.Forward;
            }
        }

        public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            // With no character seated, nothing is written or read, neither the base data nor the
            // turret direction.
            if (Character != null)
            {
                base.OnPhotonSerializeView(stream, info);
            
                // The turret direction follows the base payload on both the write and read side;
                // the two sides must keep this order to read matching values.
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

        public override void DoFire()
        {
            // The sound plays only on the firing client, since the RPC handler replays just the
            // particles.
            _source.PlayOneShot(_clip);
            _gunFire.Play();
            photonView.RPC("DoFireRPC", PhotonTargets.Others);
        }

        [PunRPC]
        private void DoFireRPC()
        {
            _gunFire.Play();
        }
    }
}
