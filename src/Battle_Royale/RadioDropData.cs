/*
 * Serializable pair of an icon sprite with the item data it represents.
 */
using UnityEngine;

namespace Battle_Royale
{
    [System.Serializable]
    public class RadioDropData
    {
        public Sprite icon;
        public ItemData itemData;
    }
}
