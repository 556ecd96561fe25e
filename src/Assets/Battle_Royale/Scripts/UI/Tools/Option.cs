using System;

namespace Assets.Battle_Royale.Scripts.UI.Tools
{
	/// <summary>One choice of a SelectOptionView: its id, the localization key of its name and what choosing it does.</summary>
	public class Option
	{
		public int id;
		public string localizationKey;
		public Action onSelected;
	}
}
