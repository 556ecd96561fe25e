/*
 * Implements ICharacterAutoAim with an UpdateAim that runs no code.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class CharacterAutoAim : ICharacterAutoAim
    {
        public void UpdateAim()
        {
        }
    }
}
