/*
 * Makes one collider piece of a character's body into a damage target. After Init binds it to its
 * Character, it forwards hit checks and damage to that character. It also reports whether a world
 * point lies within its aim radius of the collider's bounds center.
 */
using Battle_Royale;
using UnityEngine;
using Assets.Battle_Royale.Scripts.Weapon;

namespace Assets.Battle_Royale.Scripts.Player
{
    [RequireComponent(typeof(Collider))]
    public class BodyPart : MonoBehaviour, IDamageable
    {
        [SerializeField] private BodyPartType _type;
        [SerializeField] private float _aimRadius = 0.2f;

        private Character _character;
        private Collider _collider;
        public int ViewId { get { return _character.ViewId; } }

        public void Init(Character character)
        {
            this._character = character;
        }

        public bool CanBeDamaged(IAttacker attacker)
        {
            if (_character == null)
            {
                Debug.LogError("_character == null on " + name + " " + _type);
                // If no character is bound, the part logs an error and refuses damage rather than
                // throwing.
                return false;
            }
            return !_character.IsDead && _character.CanBeAttacked(attacker);
        }

        public void TakeDamage(IAttacker attacker, int damage)
        {
            // Damage is multiplied by the game-data coefficient for this part's type before it
            // reaches the character, and only a Head part marks the hit as a headshot.
            var coefficient = Boot.Data.Game.GetDamageCoefficient(_type);
            _character.NetTakeDamage(attacker, damage * coefficient, _type == BodyPartType.Head);
        }

        public bool CanBeAimOn(Vector3 hitPoint)
        {
            return Vector3.Distance(hitPoint, AimPoint) < _aimRadius;
        }

        public Vector3 AimPoint
        {
            get
            {
                if (_collider == null)
                {
                    return transform.position;
                }
                return _collider.bounds.center;
            }
        }

        private void Awake()
        {
            _collider = GetComponent<Collider>();
        }
    }
}
