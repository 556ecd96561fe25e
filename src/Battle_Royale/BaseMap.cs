/*
 * Gives maps a Load and Unload entry point around overridable hooks; Unload forces a garbage
 * collection before OnUnload runs.
 */
using System;
using UnityEngine;

namespace Battle_Royale {
    public class BaseMap : MonoBehaviour {
        [SerializeField]
        private Transform camSlot;
        public Transform CamSlot { get {return camSlot; }}

        public void Load () {
            this.OnLoad();
        }
        public void Unload () {
            GC.Collect();
            this.OnUnload();
        }

        protected virtual void OnLoad () {
        }
        protected virtual void OnUnload () {
        }
    }
}
