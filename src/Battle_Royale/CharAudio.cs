/*
 * Holds a character's sound clips and plays them as one-shots on request. Clips arrive through the
 * setters, grouped by Init for movement sounds and InitWeapon for weapon sounds, and stay null
 * until set. Awake takes the AudioSource on the same GameObject and sets its volume to 0.6;
 * footsteps play through it, while shot, silenced shot, reload, empty-magazine, weapon-switch,
 * jump and landing clips play through the inspector-assigned weapon source.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Random = UnityEngine.Random;

namespace Battle_Royale
{
    public class CharAudio : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the inspector; every Play method except the footstep one plays through it.
        /// </summary>
        [SerializeField] private AudioSource weaponAudioSource;
        private AudioSource audioSource;
        private List<AudioClip> stepSounds;
        private AudioClip jumpSound;
        private AudioClip groundSound;
        private AudioClip shotSound;
        private AudioClip shotSilencerSound;
        private AudioClip reloadSound;
        private AudioClip switchSound;
        private AudioClip noAmmoSound;

        public void SetStepSounds(List<AudioClip> val) { stepSounds = val; }
        public void SetJumpSound(AudioClip val) { jumpSound = val; }
        public void SetGroundSound(AudioClip val) { groundSound = val; }
        public void SetShotSound(AudioClip val) { shotSound = val; }
        public void SetShotSilencerSound(AudioClip val) { shotSilencerSound = val; }
        public void SetReloadSound(AudioClip val) { reloadSound = val; }
        public void SetSwitchSound(AudioClip val) { switchSound = val; }
        public void SetNoAmmoSound(AudioClip val) { noAmmoSound = val; }

        private void Awake()
        {
            // Requires an AudioSource on the same GameObject; only footsteps play through this
            // one.
            audioSource = GetComponent<AudioSource>();
            audioSource.volume = 0.6f;
        }

        public void Init(List<AudioClip> charStepSound, AudioClip charJumpSound, AudioClip charGroundSound)
        {
            SetStepSounds(charStepSound);
            SetJumpSound(charJumpSound);
            SetGroundSound(charGroundSound);
        }

        public void InitWeapon(AudioClip charShotSound, AudioClip charReloadSound, AudioClip charSwitchSound, AudioClip charNoAmmoSound, AudioClip charShotSilencerSound)
        {
            SetShotSound(charShotSound);
            SetReloadSound(charReloadSound);
            SetSwitchSound(charSwitchSound);
            SetNoAmmoSound(charNoAmmoSound);
            SetShotSilencerSound(charShotSilencerSound);
        }

        public void PlayFootStepAudio()
        {
            // With no step list set, footsteps are silent instead of failing.
            if (stepSounds == null)
            {
                return;
            }
            // The int overload of Random.Range excludes its upper bound, so n runs from 1 to Count
            // - 1; with four clips, n is 1, 2 or 3.
            int n = Random.Range(1, stepSounds.Count);
            audioSource.clip = stepSounds[n];
            // PlayOneShot lets overlapping steps layer instead of cutting each other off;
            // assigning clip first leaves the last step recorded on the source.
            audioSource.PlayOneShot(audioSource.clip);
        }

        public void PlayShotAudio()
        {
            weaponAudioSource.clip = shotSound;
            weaponAudioSource.PlayOneShot(weaponAudioSource.clip);
        }

        public void PlayShotSilencerAudio()
        {
            weaponAudioSource.clip = shotSilencerSound;
            weaponAudioSource.PlayOneShot(weaponAudioSource.clip);
        }

        public void PlayReloadAudio()
        {
            weaponAudioSource.clip = reloadSound;
            weaponAudioSource.PlayOneShot(weaponAudioSource.clip);
        }

        public void PlayNoAmmoAudio()
        {
            weaponAudioSource.clip = noAmmoSound;
            weaponAudioSource.PlayOneShot(weaponAudioSource.clip);
        }

        public void PlaySwicthWeaponAudio()
        {
            weaponAudioSource.clip = switchSound;
            weaponAudioSource.PlayOneShot(weaponAudioSource.clip);
        }

        public void PlayJumpAudio()
        {
            // Jump and landing clips share the weapon source with the weapon sounds.
            weaponAudioSource.clip = jumpSound;
            weaponAudioSource.PlayOneShot(weaponAudioSource.clip);
        }

        public void PlayGroundAudio()
        {
            weaponAudioSource.clip = groundSound;
            weaponAudioSource.PlayOneShot(weaponAudioSource.clip);
        }
    }
}
