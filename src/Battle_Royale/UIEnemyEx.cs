using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
	/// <summary>
	/// The bar over another character or a vehicle: its name, its health and jacket as fills, the
	/// health bar coloured by side (blue for an ally, red for an enemy).
	/// </summary>
	public class UIEnemyEx : BaseObj
	{
		[SerializeField] private Text textName;
		[SerializeField] private Image imageHealth;
		[SerializeField] private Image imageJacket;

		public void SetName(string value)
		{
			textName.text = value;
		}

		public void SetHealth(float value)
		{
			imageHealth.fillAmount = Mathf.Clamp01(value);
		}

		public void SetJacketHealth(float value)
		{
			imageJacket.fillAmount = Mathf.Clamp01(value);
		}

		public void SetProgressColor(Color color)
		{
			imageHealth.color = color;
		}
	}
}
