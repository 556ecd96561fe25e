// Stand-in for the Unity engine: the event system's pointer handlers and PointerEventData, and
// ExecuteEvents, which delivers the program's touches (a tap, a drag) to an object's handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	/// <summary>One touch: where it is, where it went down, and how far it moved since the last event.</summary>
	public class PointerEventData
	{
		public Vector2 position { get; set; }

		public Vector2 pressPosition { get; set; }

		public Vector2 delta { get; set; }

		/// <summary>The object that took the press (gets the release), and the one that takes the drag.</summary>
		internal GameObject pointerPress;

		internal GameObject pointerDrag;
	}

	/// <summary>
	/// Touches on an object, as the event system delivers them: each event goes to the nearest object,
	/// from the touched one up through its parents, that has an active and enabled handler for it,
	/// and there to every such handler. A UI widget (Selectable) takes presses and clicks itself:
	/// a Button raises onClick, a Toggle flips. A handler's exception is logged.
	/// </summary>
	public static class ExecuteEvents
	{
		/// <summary>A tap: pointer down, up, then click when the same object takes both.</summary>
		public static void Click(GameObject target)
		{
			Vector3 at = target.transform.position;
			PointerEventData data = new PointerEventData();
			data.position = new Vector2(at.x, at.y);
			data.pressPosition = data.position;
			GameObject pressed = Press(target, data);
			if (pressed == null)
			{
				return;
			}
			Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
			if (Handler(target, IsClickHandler) == pressed)
			{
				foreach (Component c in Receivers(pressed, IsClickHandler))
				{
					Run(() => (c as Selectable)?.EngineClick());
					Run(() => (c as IPointerClickHandler)?.OnPointerClick(data));
				}
			}
		}

		/// <summary>A touch that goes down at from, moves to to, and lifts.</summary>
		public static void Drag(GameObject target, Vector2 from, Vector2 to)
		{
			PointerEventData data = BeginDrag(target, from);
			DragTo(data, to);
			EndDrag(data);
		}

		/// <summary>A finger down at a point that starts dragging; frames may run before it moves or lifts.</summary>
		public static PointerEventData BeginDrag(GameObject target, Vector2 from)
		{
			PointerEventData data = new PointerEventData();
			data.position = from;
			data.pressPosition = from;
			data.pointerPress = Press(target, data);
			data.pointerDrag = Handler(target, c => c is IDragHandler);
			if (data.pointerDrag != null)
			{
				Send<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
				if (data.pointerPress != null && data.pointerPress != data.pointerDrag)
				{
					// A drag taken by another object cancels the press, as the event system does.
					Send<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
					data.pointerPress = null;
				}
			}
			return data;
		}

		/// <summary>The dragging finger moves to a point.</summary>
		public static void DragTo(PointerEventData data, Vector2 to)
		{
			data.delta = to - data.position;
			data.position = to;
			if (data.pointerDrag != null)
			{
				Send<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
			}
		}

		/// <summary>The dragging finger lifts: pointer up, then end of the drag; a drag is no click.</summary>
		public static void EndDrag(PointerEventData data)
		{
			data.delta = Vector2.zero;
			if (data.pointerPress != null)
			{
				Send<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
				data.pointerPress = null;
			}
			if (data.pointerDrag != null)
			{
				Send<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
				data.pointerDrag = null;
			}
		}

		/// <summary>Pointer down to the nearest object that takes it (or, failing one, a click); that object is returned.</summary>
		private static GameObject Press(GameObject target, PointerEventData data)
		{
			GameObject pressed = Handler(target, c => c is IPointerDownHandler || c is Selectable);
			if (pressed != null)
			{
				Send<IPointerDownHandler>(pressed, h => h.OnPointerDown(data));
				return pressed;
			}
			return Handler(target, IsClickHandler);
		}

		private static bool IsClickHandler(Component c)
		{
			return c is IPointerClickHandler || c is Selectable;
		}

		private static bool Receives(Component c)
		{
			return !(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled;
		}

		private static List<Component> Receivers(GameObject go, Func<Component, bool> handles)
		{
			return go.GetComponents<Component>().Where(c => handles(c) && Receives(c)).ToList();
		}

		private static GameObject Handler(GameObject target, Func<Component, bool> handles)
		{
			for (Transform t = target.transform; t != null; t = t.parent)
			{
				if (Receivers(t.gameObject, handles).Count > 0)
				{
					return t.gameObject;
				}
			}
			return null;
		}

		private static void Send<T>(GameObject go, Action<T> call) where T : class
		{
			foreach (Component c in Receivers(go, c => c is T))
			{
				Run(() => call(c as T));
			}
		}

		internal static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
