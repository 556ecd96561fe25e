/*
 * Serializable pairing of a body part type with a float damage multiplier, editable in the Unity
 * inspector.
 */
using System;
using Assets.Battle_Royale.Scripts.Player;

namespace Assets.Battle_Royale.Scripts.GameData
{
    [Serializable]
    public class BodyPartDamageCoefficient
    {
        public BodyPartType bodyPart;
        public float damageCoefficient;
    }
}
