/*
 * Holds a model's parachute object and its body parts, and binds every listed body part to the
 * given character so hits on them reach that character.
 */
using Battle_Royale;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.Player
{
    public class ModelController : MonoBehaviour
    {
        public GameObject parachute;
        public BodyPart[] bodyParts;

        public void Init(Character character)
        {
            foreach (var part in bodyParts)
            {
                part.Init(character);
            }
        }
    }
}
