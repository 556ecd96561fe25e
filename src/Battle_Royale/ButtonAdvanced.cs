using UnityEngine;
using UnityEngine.EventSystems;

namespace Battle_Royale
{
	public delegate void ButtonHandler(ButtonAdvanced button);

	/// <summary>
	/// A touch button: OnDown when pressed, OnUp when released, OnClick on a full click. While the
	/// component is disabled it takes no touches.
	/// </summary>
	public class ButtonAdvanced : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		public event ButtonHandler OnClick;

		public event ButtonHandler OnDown;

		public event ButtonHandler OnUp;

		public bool IsDown { get; private set; }

		public void OnPointerDown(PointerEventData eventData)
		{
			if (!enabled)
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
			if (enabled)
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
