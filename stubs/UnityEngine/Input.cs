// Stand-in for the Unity engine (UnityEngine): Input (keys, mouse, device sensors) and the immediate-mode GUI.
using System;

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

	public static class Input
	{
		public static Vector3 mousePosition
		{
			get { throw new NotImplementedException("Input.mousePosition"); }
		}

		public static DeviceOrientation deviceOrientation
		{
			get { throw new NotImplementedException("Input.deviceOrientation"); }
		}

		public static Gyroscope gyro
		{
			get { throw new NotImplementedException("Input.gyro"); }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			throw new NotImplementedException("Input.GetKeyDown");
		}
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUI
	{
		public static bool enabled { get; set; } = true;
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			throw new NotImplementedException("GUILayout.Button");
		}

		public static void Space(float pixels)
		{
			throw new NotImplementedException("GUILayout.Space");
		}
	}
}
