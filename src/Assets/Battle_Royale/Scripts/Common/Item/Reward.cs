/*
 * Serializable pairing of an item identifier with the amount granted, used as the reward entries
 * of in-app products.
 */
using System;

namespace Assets.Battle_Royale.Scripts.Common.Item
{
    [Serializable]
    public class Reward
    {
        public ItemIdentifier itemId;
        public int amount;
    }
}
