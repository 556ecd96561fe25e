/*
 * A MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.AI;



namespace Battle_Royale
{
    public class PlayerSpawn : MonoBehaviour
    {
    }
}
