/*
 * Places a weapon model under its parent by applying the inspector-set local offset, scale and
 * Euler rotation when Setup is called.
 */
using UnityEngine;

namespace Battle_Royale
{
    public class WeaponPrefab : BaseObj
    {
        [SerializeField] private int weaponID;
        public ParticleSystem gunFlash;
        public Vector3 positionOffset;
        public Vector3 scale = Vector3.one;
        public Vector3 rotation;

        public virtual void Setup()
        {
            transform.localPosition = positionOffset;
            transform.localScale = scale;
            // Euler angles are given in degrees, matching the inspector values.
            transform.localRotation = Quaternion.Euler(rotation.x, rotation.y, rotation.z);
        }
    }
}
