/*
 * Minimap variant with no added members; it behaves as UIMiniMap.
 */
using UnityEngine;

namespace Battle_Royale
{
    public class UIMiniMapPripyat : UIMiniMap
    {

    }
}
