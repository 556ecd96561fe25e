/*
 * Forwards Unity's trigger enter and exit callbacks for this object as C# events, wrapping the
 * other collider in a generic event-args object. EventArgsGeneric holds a single value set at
 * construction.
 */
using System;
using UnityEngine;

namespace Battle_Royale {
    public class EventArgsGeneric<T> : EventArgs {
        private T _someObj;
        public EventArgsGeneric(T obj) {
            _someObj = obj;
        }
        public T SomeObject { get { return _someObj; }}
    }

    public class ColliderTrigger : MonoBehaviour {
        public event EventHandler<EventArgsGeneric<Collider>> TriggerEnter;
        public event EventHandler<EventArgsGeneric<Collider>> TriggerExit;
        private void OnTriggerEnter(Collider other) {
            // With no subscribers, the callback does nothing.
            if(TriggerEnter != null) { TriggerEnter.Invoke(this, new EventArgsGeneric<Collider>(other)); }
        }
        private void OnTriggerExit(Collider other) {
            if(TriggerExit != null) { TriggerExit.Invoke(this, new EventArgsGeneric<Collider>(other)); }
        }
    }
}
