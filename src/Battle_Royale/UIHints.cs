/*
 * Panel type that adds no members to BaseUI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIHints : BaseUI
    {

    }
}
