// Stand-in for the Unity engine (UnityEngine): Input (keys, mouse, device sensors) and the immediate-mode GUI (its buttons).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public enum DeviceOrientation
	{
		Unknown = 0,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		FaceUp = 5,
		FaceDown = 6
	}

	public struct Touch
	{
	}

	public sealed class Gyroscope
	{
		public Vector3 rotationRateUnbiased { get; internal set; }
	}

	// The host feeds it: a key it presses is down during the next frame only.
	public static class Input
	{
		private static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		private static readonly Gyroscope s_Gyro = new Gyroscope();

		public static Vector3 mousePosition { get; internal set; }

		public static DeviceOrientation deviceOrientation { get; internal set; }

		public static Gyroscope gyro
		{
			get { return s_Gyro; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_Down.Contains(key);
		}

		internal static void PressKey(KeyCode key)
		{
			s_Pressed.Add(key);
		}

		internal static void BeginFrame()
		{
			s_Down.Clear();
			s_Down.UnionWith(s_Pressed);
			s_Pressed.Clear();
		}

		internal static void EndFrame()
		{
			s_Down.Clear();
		}

		internal static void Reset()
		{
			s_Pressed.Clear();
			s_Down.Clear();
			mousePosition = Vector3.zero;
			deviceOrientation = DeviceOrientation.Unknown;
			s_Gyro.rotationRateUnbiased = Vector3.zero;
		}
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUI
	{
		public static bool enabled { get; set; } = true;
	}

	// The buttons drawn in a frame's OnGUI, listed for the host; the host's click on one's text is taken by it next frame.
	public static class GUILayout
	{
		internal static List<KeyValuePair<string, bool>> s_Buttons = new List<KeyValuePair<string, bool>>();
		private static List<KeyValuePair<string, bool>> s_Drawing = new List<KeyValuePair<string, bool>>();
		internal static string s_Click;

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			s_Drawing.Add(new KeyValuePair<string, bool>(text, GUI.enabled));
			if (GUI.enabled && s_Click == text)
			{
				s_Click = null;
				return true;
			}
			return false;
		}

		public static void Space(float pixels)
		{
		}

		internal static void BeginFrame()
		{
			s_Drawing = new List<KeyValuePair<string, bool>>();
		}

		// A click that no button took is lost, as a click beside the buttons is.
		internal static void EndFrame()
		{
			s_Buttons = s_Drawing;
			s_Click = null;
		}

		internal static void Reset()
		{
			s_Buttons = new List<KeyValuePair<string, bool>>();
			s_Drawing = new List<KeyValuePair<string, bool>>();
			s_Click = null;
		}
	}
}
