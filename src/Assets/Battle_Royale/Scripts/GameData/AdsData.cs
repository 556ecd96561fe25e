using System;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.GameData
{
	/// <summary>
	/// The promo link of a shop item sold by visiting it, and the icon of its button.
	/// </summary>
	[Serializable]
	public class AdsData
	{
		public string url;
		public Sprite buttonIcon;
	}
}
