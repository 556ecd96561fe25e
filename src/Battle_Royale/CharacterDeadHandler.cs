/*
 * Implements ICharacterDeadHandler, keeping the INetGame passed to its constructor; OnCharDeath
 * receives the dead character and an int killer but runs no code.
 */
using Assets.Battle_Royale.Scripts.Player;
using Battle_Royale;
using Battle_Royale.Weapon;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Battle_Royale
{
    public class CharacterDeadHandler : ICharacterDeadHandler
    {
        private readonly INetGame _netGame;
        
        public CharacterDeadHandler(INetGame netGame)
        {
            _netGame = netGame;
        }

        public void OnCharDeath(Character character, int killer)
        {
            
        }
    }
}
