// Stand-in for the Unity engine: UI widgets, Canvas, CanvasGroup and RectTransform (state only; nothing is drawn).
using System;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	/// <summary>A Transform with a size. Its anchors sit together at the parent's pivot, so the
	/// anchored position is the local position and the rect is the size around the pivot.</summary>
	public sealed class RectTransform : Transform
	{
		[SerializeField]
		private Vector2 m_SizeDelta = new Vector2(100f, 100f);

		[SerializeField]
		private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		public Rect rect
		{
			get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
		}
	}

	/// <summary>A screen-space canvas: a root canvas (none above it) is the size of the screen.</summary>
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		internal override void OnEngineEnable()
		{
			FitScreen();
		}

		internal override void EngineFrame()
		{
			FitScreen();
		}

		private void FitScreen()
		{
			RectTransform rectTransform = transform as RectTransform;
			if (rectTransform == null || (transform.parent != null && transform.parent.GetComponentInParent<Canvas>() != null))
			{
				return;
			}
			rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField]
		private float m_Alpha = 1f;

		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = value; }
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField]
		private Color m_Color = Color.white;

		/// <summary>The alpha CrossFadeAlpha fades (the engine's canvas renderer alpha), apart from color.</summary>
		[NonSerialized]
		internal float fadedAlpha = 1f;

		private Coroutine fade;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		/// <summary>Fades the alpha to a value over duration seconds of frames; at once when the object is inactive.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			if (fade != null)
			{
				StopCoroutine(fade);
				fade = null;
			}
			if (fadedAlpha == alpha)
			{
				return;
			}
			if (duration <= 0f || !gameObject.Live)
			{
				fadedAlpha = alpha;
				return;
			}
			fade = StartCoroutine(Fade(fadedAlpha, alpha, duration, ignoreTimeScale));
		}

		private IEnumerator Fade(float from, float to, float duration, bool ignoreTimeScale)
		{
			float elapsed = 0f;
			while (elapsed < duration)
			{
				elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
				fadedAlpha = from + (to - from) * Math.Min(1f, elapsed / duration);
				yield return null;
			}
			fadedAlpha = to;
			fade = null;
		}
	}

	public class Text : Graphic
	{
		[SerializeField]
		private string m_Text = string.Empty;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}
	}

	public class Image : Graphic
	{
		[SerializeField]
		private Sprite m_Sprite;

		[SerializeField]
		private float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		/// <summary>Kept between 0 and 1.</summary>
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Math.Max(0f, Math.Min(1f, value)); }
		}
	}

	public class RawImage : Graphic
	{
		[SerializeField]
		private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

		public Rect uvRect
		{
			get { return m_UVRect; }
			set { m_UVRect = value; }
		}
	}

	/// <summary>A widget the user touches. It takes presses and clicks from ExecuteEvents.</summary>
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : MonoBehaviour
	{
		[SerializeField]
		private bool m_Interactable = true;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		/// <summary>True when a touch can work it: interactable, and active and enabled.</summary>
		internal bool Usable
		{
			get { return m_Interactable && isActiveAndEnabled; }
		}

		/// <summary>What a click on the widget does (a Button raises onClick, a Toggle flips).</summary>
		internal virtual void EngineClick()
		{
		}
	}

	public class Button : Selectable
	{
		[SerializeField]
		private UnityEvent m_OnClick = new UnityEvent();

		public UnityEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		/// <summary>The user taps the button: nothing unless it is interactable, active and enabled;
		/// then pointer down, up and click go to the object's handlers, and the click raises onClick.</summary>
		public void Press()
		{
			if (Usable)
			{
				ExecuteEvents.Click(gameObject);
			}
		}

		internal override void EngineClick()
		{
			if (Usable)
			{
				m_OnClick.Invoke();
			}
		}
	}

	public class Toggle : Selectable
	{
		[SerializeField]
		private bool m_IsOn;

		[SerializeField]
		private UnityEvent<bool> m_OnValueChanged = new UnityEvent<bool>();

		public UnityEvent<bool> onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		/// <summary>Setting a different value raises onValueChanged.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
				{
					return;
				}
				m_IsOn = value;
				m_OnValueChanged.Invoke(value);
			}
		}

		/// <summary>The user taps the toggle: it flips when interactable, active and enabled.</summary>
		public void Press()
		{
			if (Usable)
			{
				ExecuteEvents.Click(gameObject);
			}
		}

		internal override void EngineClick()
		{
			if (Usable)
			{
				isOn = !isOn;
			}
		}
	}

	public class Slider : Selectable
	{
		[SerializeField]
		private float m_MinValue;

		[SerializeField]
		private float m_MaxValue = 1f;

		[SerializeField]
		private float m_Value;

		[SerializeField]
		private UnityEvent<float> m_OnValueChanged = new UnityEvent<float>();

		public UnityEvent<float> onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		/// <summary>Kept between the slider's min and max; setting a different value raises onValueChanged.</summary>
		public float value
		{
			get { return m_Value; }
			set
			{
				float clamped = Math.Max(m_MinValue, Math.Min(m_MaxValue, value));
				if (m_Value == clamped)
				{
					return;
				}
				m_Value = clamped;
				m_OnValueChanged.Invoke(clamped);
			}
		}
	}

	public class InputField : Selectable
	{
		[SerializeField]
		private string m_Text = string.Empty;

		[SerializeField]
		private UnityEvent<string> m_OnValueChanged = new UnityEvent<string>();

		[SerializeField]
		private UnityEvent<string> m_OnEndEdit = new UnityEvent<string>();

		public UnityEvent<string> onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public UnityEvent<string> onEndEdit
		{
			get { return m_OnEndEdit; }
			set { m_OnEndEdit = value; }
		}

		/// <summary>A single line: null is empty, line breaks and tabs are dropped. A different text raises onValueChanged.</summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				string line = (value ?? string.Empty).Replace("\0", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty).Replace("\t", string.Empty);
				if (m_Text == line)
				{
					return;
				}
				m_Text = line;
				m_OnValueChanged.Invoke(line);
			}
		}

		/// <summary>The user taps the field, types a text in place of what it held, and ends the edit:
		/// onValueChanged, then onEndEdit. Nothing unless the field is interactable, active and enabled.</summary>
		public void Type(string typed)
		{
			if (!Usable)
			{
				return;
			}
			ExecuteEvents.Click(gameObject);
			ExecuteEvents.Run(() =>
			{
				text = typed;
				m_OnEndEdit.Invoke(m_Text);
			});
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : MonoBehaviour
	{
		/// <summary>Where the content is scrolled to, 0 to 1 on each axis; (0, 1) is the top left.</summary>
		[SerializeField]
		private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

		public Vector2 normalizedPosition
		{
			get { return m_NormalizedPosition; }
			set { m_NormalizedPosition = value; }
		}
	}

	/// <summary>Lays out its children in a column in the engine; here it only keeps its enabled state.</summary>
	[RequireComponent(typeof(RectTransform))]
	public class VerticalLayoutGroup : MonoBehaviour
	{
	}
}
