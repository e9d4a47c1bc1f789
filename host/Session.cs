// The engine's part for one run of the game: opens the first scene, runs frames in simulated time,
// plays the UI input that the commands ask for, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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
		// Real time a settled screen waits for a reply on the game's socket (microseconds), for the
		// game's requests out, and a frame's real time (milliseconds).
		const int ReplyWait = 500000;
		const int OutsideWait = 30000;
		const int RealFrame = 20;

		public bool Quit { get { return Engine.QuitRequested; } }

		readonly string m_Scene = FirstScene;
		readonly List<string> m_Settings = new List<string>();

		// The first scene's settings that a word switches on: the game server, asset bundles from it,
		// the intro movie's download.
		static readonly Dictionary<string, string> s_Words = new Dictionary<string, string>
		{
			{ "online", "IsConnectToServer=true" }, { "bundles", "UseAssetBoundle=true" }, { "movie", "download=true" }
		};

		// The start's arguments: online, bundles, movie (above); a scene's name opens that scene instead of
		// the first one; NAME=VALUE sets the field NAME of the scene's components (e.g.
		// IsUseExternalGun=true) before they wake.
		public Session(params string[] args)
		{
			foreach (string word in args)
			{
				string arg = s_Words.ContainsKey(word) ? s_Words[word] : word;
				if (arg.Contains('='))
				{
					m_Settings.Add(arg);
				}
				else
				{
					m_Scene = arg;
				}
			}
		}

		// Called with the screen every half second of a settling run while it changes.
		public Action<string> Shown;

		public string Start()
		{
			Engine.Reset();
			// A start is a new run of the game: it has not heard from the game server yet.
			CSSocketClientManager.s_IsConnect = false;
			Engine.Open(m_Scene, Set);
			Settle(MaxSettleTime);
			return Screen(null);
		}

		void Set(IList<GameObject> roots)
		{
			foreach (string setting in m_Settings)
			{
				string[] parts = setting.Split('=', 2);
				bool found = false;
				foreach (GameObject root in roots)
				{
					foreach (Component component in root.GetComponentsInChildren<Component>())
					{
						System.Reflection.FieldInfo field = component.GetType().GetField(parts[0]);
						if (field != null)
						{
							field.SetValue(component, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, parts[1]) : Convert.ChangeType(parts[1], field.FieldType, CultureInfo.InvariantCulture));
							found = true;
						}
					}
				}
				if (!found)
				{
					throw new ArgumentException("no field " + parts[0] + " in the scene " + m_Scene);
				}
			}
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
					string path = string.Join(" ", words, 1, words.Length - 1);
					if (GUILayout.s_Buttons.Exists(button => button.Key == path) && !Exists(path))
					{
						GUILayout.s_Click = path;
						Engine.Step();
						break;
					}
					Touch(Find(path), true);
					Engine.Run(TapTime);
					Touch(Find(path), false);
					Find(path).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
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
				case "level":
					// The map lists the normal levels only: a live or PvP level is shown on the map's level
					// panel as a map item's click shows its level.
					Find("GoGamePanel(Clone)/Control").GetComponent<CSGoGamePanel>().ShowLevel(CSLevelManager.Instance.GetDataByID(words[1]));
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

		static bool Connecting()
		{
			CSSocketClient socket = CSSocketClient.Instance;
			return socket != null && socket.m_Client != null && !socket.m_Client.Connected;
		}

		// Waits, with the frames stopped, for the game's requests out (OutsideWait at most), then for
		// a reply on its socket (ReplyWait at most; a closed one brings nothing). Whether something
		// came for the game.
		static bool AwaitOutside()
		{
			Stopwatch wait = Stopwatch.StartNew();
			bool waited = false;
			while (WWW.InFlight > 0)
			{
				if (wait.ElapsedMilliseconds > OutsideWait)
				{
					return false;
				}
				Thread.Sleep(1);
				waited = true;
			}
			CSSocketClient socket = CSSocketClient.Instance;
			return waited || (socket != null && socket.m_Client != null && socket.m_Client.Client.Poll(ReplyWait, SelectMode.SelectRead) && socket.m_Client.Available > 0);
		}

		// Runs frames until the screen has not changed for SettleTime and nothing more comes from
		// outside (or MaxSettleTime has passed since the last that came). Outside requests are
		// answered in real time, not in frames: while one is out (or the game's socket connects) a
		// frame lasts its real time, and a settled screen waits for them (AwaitOutside); what comes
		// is watched for SettleTime again. A run lasts most (a battle never stands still).
		void Settle(float most)
		{
			string last = Screen(null);
			string shown = last;
			float still = 0f;
			int frame = 0;
			for (float t = 0f; t < most && !Quit; t += Step)
			{
				bool connecting = Connecting();
				if (still >= SettleTime && !connecting)
				{
					if (!AwaitOutside())
					{
						break;
					}
					still = 0f;
					t = 0f;
				}
				else if (connecting || WWW.InFlight > 0)
				{
					Thread.Sleep(RealFrame);
				}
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

		bool Exists(string path)
		{
			try
			{
				return Find(path) != null;
			}
			catch (ArgumentException)
			{
				return false;
			}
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
		// sprites and textures with their picture (how far a turned one is turned, their alpha when below
		// 1), and what takes a click; then the buttons the immediate-mode GUI drew ([off] when disabled).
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
				if (GUILayout.s_Buttons.Count > 0)
				{
					text.Append("GUI\n");
					foreach (KeyValuePair<string, bool> button in GUILayout.s_Buttons)
					{
						text.Append("  \"").Append(button.Key).Append(button.Value ? "\" [button]\n" : "\" [off]\n");
					}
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
					float turned = item.transform.localEulerAngles.z;
					if (Math.Round(turned) % 360 != 0)
					{
						text.Append(" turned ").Append(Math.Round(turned).ToString(CultureInfo.InvariantCulture)).Append('°');
					}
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
