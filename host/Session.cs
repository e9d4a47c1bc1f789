// The engine's part for one run of the game: opens the first scene, runs frames in simulated time,
// plays the UI input that the commands ask for, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Host
{
	public class Session
	{
		public const string FirstScene = "Main";
		const float SettleTime = 2f;
		const float MaxSettleTime = 60f;
		// A command's run ends sooner: a battle never stands still (the crosshair blinks over a zombie).
		const float MaxCommandTime = 5f;
		// A finger's tap stays down a few frames (a fire button fires once).
		const float TapTime = 0.08f;
		const float Step = 0.02f;

		public bool Quit { get { return Engine.QuitRequested; } }

		// Called with the screen every half second of a settling run while it changes.
		public Action<string> Shown;

		public string Start()
		{
			Engine.Reset();
			Engine.Open(FirstScene);
			Settle(MaxSettleTime);
			return Screen(null);
		}

		// Runs one command line and answers with the screen after it.
		public string Execute(string line)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return Screen(null);
			}
			string command = words[0].ToLowerInvariant();
			switch (command)
			{
				case "show":
					return Screen(words.Length > 1 ? words[1] : null);
				case "wait":
					Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					return Screen(null);
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					break;
				case "click":
					Touch(Find(words[1]), true);
					Engine.Run(TapTime);
					Touch(Find(words[1]), false);
					Find(words[1]).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
					break;
				case "press":
					Touch(Find(words[1]), true);
					break;
				case "release":
					Touch(Find(words[1]), false);
					break;
				case "type":
					Find(words[1]).GetComponent<UIInput>().Type(string.Join(" ", words, 2, words.Length - 2));
					break;
				case "drag":
					Drag(Find(words[1]), Parse(words[2]), Parse(words[3]));
					break;
				case "send":
					GameObject target = Find(words[1]);
					if (words.Length > 3)
					{
						target.SendMessage(words[2], string.Join(" ", words, 3, words.Length - 3), SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						target.SendMessage(words[2], SendMessageOptions.DontRequireReceiver);
					}
					break;
				default:
					throw new ArgumentException("unknown command: " + command);
			}
			Settle(MaxCommandTime);
			return Screen(null);
		}

		static float Parse(string word)
		{
			return float.Parse(word, CultureInfo.InvariantCulture);
		}

		static void Touch(GameObject target, bool pressed)
		{
			UICamera.currentTouchID = -1;
			UICamera.lastTouchPosition = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
			target.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
			Engine.Step();
		}

		// A drag: press, ten moves of a tenth of the distance a frame, release.
		static void Drag(GameObject target, float dx, float dy)
		{
			Touch(target, true);
			Vector2 step = new Vector2(dx / 10f, dy / 10f);
			for (int i = 0; i < 10; i++)
			{
				UICamera.lastTouchPosition = new Vector2(UICamera.lastTouchPosition.x + step.x, UICamera.lastTouchPosition.y + step.y);
				target.SendMessage("OnDrag", step, SendMessageOptions.DontRequireReceiver);
				Engine.Step();
			}
			target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		}

		// Runs frames until the screen has not changed for SettleTime (or the most time has passed).
		void Settle(float most)
		{
			string last = Screen(null);
			string shown = last;
			float still = 0f;
			int frame = 0;
			for (float t = 0f; t < most && still < SettleTime && !Quit; t += Step)
			{
				Engine.Step();
				string now = Screen(null);
				still = now == last ? still + Step : 0f;
				last = now;
				if (++frame % 25 == 0 && now != shown && Shown != null)
				{
					Shown(now);
					shown = now;
				}
			}
		}

		// The active object whose path is PATH or ends with "/PATH"; "PATH[N]" is the N-th of them (from 1), for
		// objects of the same name side by side.
		public GameObject Find(string path)
		{
			int skip = 0;
			int open = path.LastIndexOf('[');
			if (path.EndsWith("]") && open > 0 && int.TryParse(path.Substring(open + 1, path.Length - open - 2), out skip))
			{
				path = path.Substring(0, open);
				skip--;
			}
			foreach (GameObject root in Engine.Roots)
			{
				GameObject found = Find(root.transform, root.name, path, ref skip);
				if (found != null)
				{
					return found;
				}
			}
			throw new ArgumentException("no active object at " + path);
		}

		static GameObject Find(Transform node, string fullPath, string path, ref int skip)
		{
			if (!node.gameObject.activeInHierarchy)
			{
				return null;
			}
			if ((fullPath == path || fullPath.EndsWith("/" + path, StringComparison.Ordinal)) && skip-- <= 0)
			{
				return node.gameObject;
			}
			for (int i = 0; i < node.childCount; i++)
			{
				Transform child = node.GetChild(i);
				GameObject found = Find(child, fullPath + "/" + child.name, path, ref skip);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		// The active UI objects, indented by depth: panels with their alpha, labels with their text,
		// sprites and textures with their picture (and their alpha when below 1), and what takes a click.
		public string Screen(string path)
		{
			StringBuilder text = new StringBuilder();
			if (path != null)
			{
				Print(Find(path).transform, 0, text);
			}
			else
			{
				foreach (GameObject root in Engine.Roots)
				{
					Print(root.transform, 0, text);
				}
			}
			return text.ToString();
		}

		static bool Print(Transform node, int depth, StringBuilder text)
		{
			if (!node.gameObject.activeInHierarchy)
			{
				return false;
			}
			int at = text.Length;
			string shown = Describe(node.gameObject);
			StringBuilder children = new StringBuilder();
			for (int i = 0; i < node.childCount; i++)
			{
				Print(node.GetChild(i), depth + 1, children);
			}
			if (shown.Length == 0 && children.Length == 0)
			{
				return false;
			}
			text.Append(' ', depth * 2).Append(node.name).Append(shown).Append('\n').Append(children);
			return text.Length > at;
		}

		static string Describe(GameObject item)
		{
			StringBuilder text = new StringBuilder();
			foreach (Component component in item.GetComponents<Component>())
			{
				Behaviour behaviour = component as Behaviour;
				if (behaviour != null && !behaviour.enabled)
				{
					continue;
				}
				if (component is UIPanel)
				{
					text.Append(" [panel alpha ").Append(((UIPanel)component).alpha.ToString("0.##", CultureInfo.InvariantCulture)).Append(']');
				}
				else if (component is UILabel)
				{
					text.Append(" \"").Append(((UILabel)component).text.Replace("\n", "\\n")).Append('"');
				}
				else if (component is UISprite)
				{
					text.Append(" <").Append(((UISprite)component).spriteName).Append('>');
				}
				else if (component is UITexture)
				{
					Texture picture = ((UITexture)component).mainTexture;
					text.Append(" <texture ").Append(picture != null ? picture.name : "").Append('>');
				}
				else if (component != null && component.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null)
				{
					text.Append(" [button]");
				}
				if (component is UIWidget && ((UIWidget)component).alpha < 1f)
				{
					text.Append(" [alpha ").Append(((UIWidget)component).alpha.ToString("0.##", CultureInfo.InvariantCulture)).Append(']');
				}
			}
			return text.ToString();
		}
	}
}
