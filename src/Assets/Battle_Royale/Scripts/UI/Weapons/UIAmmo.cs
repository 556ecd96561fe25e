using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Battle_Royale.Scripts.UI.Weapons
{
	/// <summary>The ammo of the weapon in hand, rounds in the clip over rounds in reserve, with the
	/// reload button.</summary>
	public class UIAmmo : MonoBehaviour
	{
		[SerializeField] private Text textClip;
		[SerializeField] private Text textAmmo;
		[SerializeField] private Button btnReload;

		public void SetReloadAction(UnityAction onReload)
		{
			btnReload.onClick.AddListener(onReload);
		}

		public void SetAmmo(int clip, int ammo)
		{
			textClip.text = clip.ToString();
			textAmmo.text = ammo.ToString();
		}
	}
}
