/*
 * Plays every child particle system and audio source of a pooled effect when it spawns and stops
 * them when it despawns. When lifeTime is positive, a timer on Boot despawns the effect after that
 * many seconds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Battle_Royale {
    public class BaseEffect : BaseObj {
        [SerializeField]
        private float lifeTime = 5f;

        private List<ParticleSystem> particles = new List<ParticleSystem>();
        private List<AudioSource> audios = new List<AudioSource>();
        private bool inited;
        private Coroutine lifeTimer;
        public override int PreSpawn => 8;

        protected override void OnSpawn() {
            // Child components are looked up only on the first spawn and cached, so later spawns
            // of a pooled instance reuse the same lists.
            if(!inited) {
                this.GetComponentsInChildren<ParticleSystem>(particles);
                this.GetComponentsInChildren<AudioSource>(audios);
                inited = true;
            }
            for(int i = 0; i < particles.Count; i++) {
                particles[i].Play(true);
            }
            for(int i = 0; i < audios.Count; i++) {
                audios[i].Play();
            }
            // A lifeTime of zero or less starts no timer, so the effect stays until something else
            // despawns it.
            if(lifeTime > 0f) {
                lifeTimer = Boot.WaitTime(lifeTime, () => {
                    Despawn();
                });
            }
        }

        protected override void OnDespawn() {
            // A despawn before lifeTime is up stops the timer, so it cannot cut a later spawn short.
            if(lifeTimer != null) {
                Boot.Instance.StopCoroutine(lifeTimer);
            }
            for(int i = 0; i < particles.Count; i++) {
                particles[i].Stop(true);
            }
            for(int i = 0; i < audios.Count; i++) {
                audios[i].Stop();
            }
        }
    }
}
