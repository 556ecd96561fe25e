/*
 * Asset-menu config that holds EmodjiData shop items through the generic shop item config and adds
 * an int field named defaultEmodji.
 */
using Battle_Royale;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.GameData
{
    [CreateAssetMenu(fileName = "EmodjiConfig", menuName = "Battle Royale Settings/Emodji Config", order = 4)]
    public class EmodjiConfig : ShopItemConfig<EmodjiData>
    {
     
        public int defaultEmodji;
    }
}
