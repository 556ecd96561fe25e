// Stand-in for the Unity engine's player: creates the start object (a GameObject holding the
// program's Boot script), runs frames, and passes on the user's touches and typing, read as
// commands from standard input:
//   click PATH        clicks the active button whose object path ends with PATH
//   type PATH TEXT    types TEXT into that input field and ends the edit
//   hold PATH SECONDS press and hold that button for that long, then lift
//   drag PATH DX DY SECONDS   touch that object, move the finger by DX, DY and hold it there
//                     for that long, then lift
//   wait SECONDS      runs frames for that long
//   show              prints the active objects under the canvas, with the text of each Text
//                     and input field
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityPlayer
{
	public static class Program
	{
		public const string StartScript = "Battle_Royale.Boot, BattleRoyale";

		public static int Main()
		{
			Start();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				Console.WriteLine("> " + line);
				try
				{
					Run(line);
				}
				catch (Exception e)
				{
					Console.WriteLine("! " + e.Message);
				}
			}
			return 0;
		}

		/// <summary>Creates the start object and runs its first frame.</summary>
		public static void Start()
		{
			new GameObject("Boot").AddComponent(Type.GetType(StartScript, true));
			EnginePlayer.RunFrame();
		}

		/// <summary>Runs one command, then a frame for a touch or typing to take effect.</summary>
		public static void Run(string line)
		{
			string[] parts = line.Split(new[] { ' ' }, 3);
			switch (parts[0])
			{
				case "click":
					Click(Find(parts[1], go => go.GetComponent<Button>() != null || go.GetComponent<IPointerClickHandler>() != null || go.GetComponent<Toggle>() != null));
					break;
				case "type":
					Find(parts[1], go => go.GetComponent<InputField>() != null).GetComponent<InputField>().Type(parts.Length > 2 ? parts[2] : string.Empty);
					break;
				case "hold":
					Hold(Find(parts[1], go => go.GetComponent<IPointerDownHandler>() != null), Seconds(parts[2]));
					return;
				case "drag":
					string[] move = parts[2].Split(' ');
					Drag(Find(parts[1], go => go.GetComponent<IDragHandler>() != null), new Vector2(Seconds(move[0]), Seconds(move[1])), Seconds(move[2]));
					return;
				case "wait":
					EnginePlayer.RunSeconds(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
					return;
				case "show":
					Console.Write(Show());
					return;
				default:
					throw new ArgumentException("unknown command " + parts[0] + " (click, type, wait, show)");
			}
			EnginePlayer.RunFrame();
		}

		private static GameObject Find(string path, Func<GameObject, bool> kind)
		{
			string suffix = "/" + path.Trim('/');
			GameObject found = EnginePlayer.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && PathOf(go).EndsWith(suffix) && kind(go));
			if (found == null)
			{
				throw new ArgumentException("no active object " + path);
			}
			return found;
		}

		private static float Seconds(string number)
		{
			return float.Parse(number, System.Globalization.CultureInfo.InvariantCulture);
		}

		private static void Hold(GameObject target, float seconds)
		{
			PointerEventData data = ExecuteEvents.BeginDrag(target, Vector2.zero);
			EnginePlayer.RunSeconds(seconds);
			ExecuteEvents.EndDrag(data);
			EnginePlayer.RunFrame();
		}

		private static void Drag(GameObject target, Vector2 by, float seconds)
		{
			Vector3 at = target.transform.position;
			Vector2 from = new Vector2(at.x, at.y);
			PointerEventData data = ExecuteEvents.BeginDrag(target, from);
			EnginePlayer.RunFrame();
			ExecuteEvents.DragTo(data, from + by);
			EnginePlayer.RunSeconds(seconds);
			ExecuteEvents.EndDrag(data);
			EnginePlayer.RunFrame();
		}

		private static void Click(GameObject target)
		{
			Button button = target.GetComponent<Button>();
			Toggle toggle = target.GetComponent<Toggle>();
			if (button != null)
			{
				button.Press();
			}
			else if (toggle != null)
			{
				toggle.Press();
			}
			else
			{
				ExecuteEvents.Click(target);
			}
		}

		/// <summary>The active objects under the canvas, one a line, indented, with their texts.</summary>
		public static string Show()
		{
			StringBuilder shown = new StringBuilder();
			foreach (GameObject root in EnginePlayer.SceneObjects().Where(go => go.activeInHierarchy && go.GetComponent<Canvas>() != null && (go.transform.parent == null || go.transform.parent.GetComponentInParent<Canvas>() == null)))
			{
				Show(root.transform, 0, shown);
			}
			return shown.ToString();
		}

		private static string PathOf(GameObject go)
		{
			return go.transform.parent == null ? "/" + go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		}

		private static void Show(Transform t, int depth, StringBuilder shown)
		{
			Text text = t.GetComponent<Text>();
			InputField input = t.GetComponent<InputField>();
			string label = text != null ? text.text : input != null ? input.text : string.Empty;
			shown.AppendLine(new string(' ', depth * 2) + t.name + (label.Length > 0 ? ": " + label : string.Empty));
			foreach (Transform child in t)
			{
				if (child.gameObject.activeSelf)
				{
					Show(child, depth + 1, shown);
				}
			}
		}
	}
}
