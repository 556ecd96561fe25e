/*
 * The class declares no fields or methods, so it holds no state and no behaviour.
 */
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.UI.Battle
{
    public class FadeIcon
    {
    }
}
