/*
 * MonoBehaviour that copies the direct children of a parent transform into a public list and logs
 * how many it cached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.MapUtils
{
    public class TransformsContainer : MonoBehaviour
    {
        [SerializeField] private Transform objectsParent;

        public List<Transform> cachedObjects;

        /// <summary>
        /// Clears the list before refilling it, so repeated calls never duplicate entries.
        /// Enumerating a Transform yields only its direct children, not deeper descendants.
        /// </summary>
        public void RecacheObjects()
        {
            cachedObjects.Clear();
            int counter = 0;
            foreach (Transform o in objectsParent.transform)
            {
                cachedObjects.Add(o);
                counter++;
            }
            Debug.Log("Cached " + cachedObjects.Count + " in " + objectsParent.name);
        }
    }
}
