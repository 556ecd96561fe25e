using System;
using Battle_Royale;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Battle_Royale.Scripts.UI.Tools
{
	/// <summary>
	/// A setting shown as the name of its chosen option, in the current language, between a
	/// previous and a next button; each button steps to the neighbouring option, round from the
	/// last to the first, and runs that option's onSelected.
	/// </summary>
	public class SelectOptionView : MonoBehaviour
	{
		[SerializeField]
		private ButtonAdvanced btnPrev;

		[SerializeField]
		private ButtonAdvanced btnNext;

		[SerializeField]
		private Text label;

		private Localization localization;

		private Option[] options;

		private Option current;

		public void Init(Localization localization, Option[] options, Option current)
		{
			this.localization = localization;
			this.options = options;
			localization.OnLanguageChanged += ShowCurrent;
			btnPrev.OnClick += button => Step(-1);
			btnNext.OnClick += button => Step(1);
			Setup(current);
		}

		/// <summary>Shows the option as the chosen one, without running it.</summary>
		public void Setup(Option option)
		{
			current = option;
			ShowCurrent();
		}

		private void Step(int step)
		{
			int index = Array.IndexOf(options, current);
			Setup(options[(index + step + options.Length) % options.Length]);
			current.onSelected();
		}

		private void ShowCurrent()
		{
			label.text = localization.Get(current.localizationKey);
		}
	}
}
