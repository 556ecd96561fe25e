/*
 * Asset-menu config that holds SkinData shop items through the generic shop item config and adds
 * an int field named defaultSkin.
 */
using Battle_Royale;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.GameData
{
    [CreateAssetMenu(fileName = "SkinsConfig", menuName = "Battle Royale Settings/Skins Config", order = 3)]
    public class SkinsConfig : ShopItemConfig<SkinData>
    {
        public int defaultSkin;
    }
}
