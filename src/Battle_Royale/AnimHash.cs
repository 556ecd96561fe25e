/*
 * Animator parameter ids computed once by Animator.StringToHash when the class is first used, so
 * callers set parameters by int instead of hashing the name on every call.
 */
namespace Battle_Royale
{
    using UnityEngine;

    public static class AnimHash
    {
        /// <summary>
        /// Each string must match an animator parameter name exactly. Some field names differ from
        /// their strings, for example Grounded hashes "isGround" and WeaponState hashes
        /// "UpperState".
        /// </summary>
        public static readonly int Vertical = Animator.StringToHash("Vertical");
        public static readonly int Horizontal = Animator.StringToHash("Horizontal");
        public static readonly int Grounded = Animator.StringToHash("isGround");
        public static readonly int WeaponState = Animator.StringToHash("UpperState");
        public static readonly int GunType = Animator.StringToHash("GunType");
        public static readonly int IsDeath = Animator.StringToHash("isDead");
        public static readonly int BodyHit = Animator.StringToHash("BodyHit");
        public static readonly int HorizontalAimAngle = Animator.StringToHash("HorAimAngle");
        public static readonly int VerticalAimAngle = Animator.StringToHash("VerAimAngle");
        public static readonly int HelicopterAction = Animator.StringToHash("HelicopterAction");
        public static readonly int TurnSpeed = Animator.StringToHash("TurnSpeed");
        public static readonly int ParachuteFalling = Animator.StringToHash("Parachute");
        public static readonly int LobbyIdle = Animator.StringToHash("LobbyIdle");
        public static readonly int WeaponType = Animator.StringToHash("WeaponType");
    }
}
