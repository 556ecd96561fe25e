/*
 * On Start, instantiates the third-person weapon prefab under the view switcher's gun holder and
 * runs its setup. It then points the IK left hand at the weapon's left-hand position.
 */
using System.Collections;
using UnityEngine;
using Assets.Battle_Royale.Scripts.Weapon;

namespace Assets.Battle_Royale.Scripts.Player
{
    public class SpawnWeapon : MonoBehaviour
    {
        public ThirdPersonWeapon weaponPrefab;
        public SwitchPersonView switchPerson;
        public IKControl ikControl;

        private IEnumerator Start()
        {
            var weapon = Instantiate(weaponPrefab, switchPerson.GunHolder);
            if (weapon == null) yield break;
            weapon.Setup();
            ikControl.SetLeftHandTransform(weapon.leftHandPosition);
        }
    }
}
