using System;
using Assets.Battle_Royale.Scripts.GameData;

namespace Battle_Royale
{
	/// <summary>
	/// An emote in the shop; its identifier's id is the emote the character's animator plays.
	/// </summary>
	[Serializable]
	public class EmodjiData : ShopItem
	{
	}
}
