using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Battle_Royale.Scripts.UI.Upgrade
{
	/// <summary>
	/// An upgrade row's progress: one mark per level above 0, made from the hidden template mark,
	/// drawn in the reached colour up to the current level and in the empty colour above it.
	/// </summary>
	public class UpgradeProgressController : MonoBehaviour
	{
		[SerializeField] private Image levelTemplate;
		[SerializeField] private Color reachedColor = Color.white;
		[SerializeField] private Color emptyColor = new Color(1f, 1f, 1f, 0.25f);

		private readonly List<Image> levels = new List<Image>();

		/// <summary>Makes maxLevel marks and shows level; called again, it makes them anew.</summary>
		public void Init(int maxLevel, int level)
		{
			foreach (Image mark in levels)
			{
				Destroy(mark.gameObject);
			}
			levels.Clear();
			levelTemplate.gameObject.SetActive(false);
			for (int i = 0; i < maxLevel; i++)
			{
				Image mark = Instantiate(levelTemplate, levelTemplate.transform.parent, false);
				mark.name = "level" + (i + 1);
				mark.gameObject.SetActive(true);
				levels.Add(mark);
			}
			UpdateLevels(level);
		}

		public void UpdateLevels(int level)
		{
			for (int i = 0; i < levels.Count; i++)
			{
				levels[i].color = i < level ? reachedColor : emptyColor;
			}
		}
	}
}
