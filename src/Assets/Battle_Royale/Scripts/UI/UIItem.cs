using UnityEngine;
using UnityEngine.UI;

namespace Assets.Battle_Royale.Scripts.UI
{
	/// <summary>
	/// One entry of an item list: the item's icon and a line of text, such as its amount.
	/// </summary>
	public class UIItem : MonoBehaviour
	{
		[SerializeField] private Image icon;
		[SerializeField] private Text text;

		public void Setup(Sprite sprite, string value)
		{
			icon.sprite = sprite;
			text.text = value;
		}
	}
}
