using System;
using Battle_Royale;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.Components
{
	/// <summary>
	/// A weapon group's tab on the weapon skins screen (pistols, assault rifles...): a tap tells
	/// the listeners, then opens the group's weapon buttons, or closes them when already open,
	/// and has the screen lay the groups out again.
	/// </summary>
	[RequireComponent(typeof(ButtonAdvanced))]
	public class UIWeaponGroupTab : MonoBehaviour
	{
		[SerializeField] private GameObject weapons;
		[SerializeField] private GameObject selected;

		public event Action<UIWeaponGroupTab> OnClick;

		public bool IsSelected { get; private set; }

		private void Awake()
		{
			GetComponent<ButtonAdvanced>().OnClick += button =>
			{
				bool open = !IsSelected;
				OnClick?.Invoke(this);
				SetSelected(open);
				UIWeaponSkins skins = GetComponentInParent<UIWeaponSkins>();
				if (skins != null)
				{
					skins.ResizeWeaponGroup();
				}
			};
		}

		public void SetSelected(bool value)
		{
			IsSelected = value;
			weapons.SetActive(value);
			selected.SetActive(value);
		}
	}
}
