// Stand-in for the Unity engine's player: creates the start object (a GameObject holding the
// program's Boot script), runs frames, and passes on the user's touches and typing, read as
// commands from standard input:
//   click PATH        clicks the active button whose object path ends with PATH
//   type PATH TEXT    types TEXT into that input field and ends the edit
//   wait SECONDS      runs frames for that long
//   show              prints the active objects under the canvas, with the text of each Text
//                     and input field
using System;
using System.Linq;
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
			new GameObject("Boot").AddComponent(Type.GetType(StartScript, true));
			EnginePlayer.RunFrame();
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

		private static void Run(string line)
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
				case "wait":
					EnginePlayer.RunSeconds(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
					return;
				case "show":
					foreach (GameObject root in EnginePlayer.SceneObjects().Where(go => go.activeInHierarchy && go.GetComponent<Canvas>() != null && (go.transform.parent == null || go.transform.parent.GetComponentInParent<Canvas>() == null)))
					{
						Show(root.transform, 0);
					}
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

		private static string PathOf(GameObject go)
		{
			return go.transform.parent == null ? "/" + go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
		}

		private static void Show(Transform t, int depth)
		{
			Text text = t.GetComponent<Text>();
			InputField input = t.GetComponent<InputField>();
			string shown = text != null ? text.text : input != null ? input.text : string.Empty;
			Console.WriteLine(new string(' ', depth * 2) + t.name + (shown.Length > 0 ? ": " + shown : string.Empty));
			foreach (Transform child in t)
			{
				if (child.gameObject.activeSelf)
				{
					Show(child, depth + 1);
				}
			}
		}
	}
}
