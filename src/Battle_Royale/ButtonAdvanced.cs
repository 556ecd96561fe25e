using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Battle_Royale
{
	public delegate void ButtonHandler(ButtonAdvanced button);

	/// <summary>
	/// A touch button: OnDown when pressed, OnUp when released, OnClick on a full click, beside
	/// the button's onClick. While it is disabled or not interactable it takes no touches.
	/// </summary>
	public class ButtonAdvanced : Button, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		public event ButtonHandler OnClick;

		public event ButtonHandler OnDown;

		public event ButtonHandler OnUp;

		public bool IsDown { get; private set; }

		public void OnPointerDown(PointerEventData eventData)
		{
			if (!interactable)
			{
				return;
			}
			IsDown = true;
			OnDown?.Invoke(this);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if (!IsDown)
			{
				return;
			}
			IsDown = false;
			OnUp?.Invoke(this);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (interactable)
			{
				OnClick?.Invoke(this);
			}
		}

		private void OnDisable()
		{
			IsDown = false;
		}
	}
}
