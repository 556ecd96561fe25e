namespace Battle_Royale
{
	/// <summary>
	/// A screen or a part of one. SetEnabled shows or hides it; OnShow runs each time it goes
	/// from hidden to shown.
	/// </summary>
	public class BaseUI : BaseObj
	{
		public bool IsEnabled
		{
			get { return gameObject.activeSelf; }
		}

		public void SetEnabled(bool value)
		{
			if (gameObject.activeSelf == value)
			{
				return;
			}
			gameObject.SetActive(value);
			if (value)
			{
				OnShow();
			}
		}

		protected virtual void OnShow()
		{
		}
	}
}
