// Stand-in for the Unity engine (UnityEngine): Application, simulated Time, Debug (to the console) and Screen.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		Japanese = 22,
		Unknown = 42
	}

	public static class Application
	{
		// UNITY_PERSISTENT_DATA_PATH if set, else a folder beside the program; made if missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// The language of this machine's user interface.
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "zh": return SystemLanguage.Chinese;
					case "ja": return SystemLanguage.Japanese;
					case "en": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		// Applied at the end of the frame.
		public static void LoadLevel(string name)
		{
			Player.LoadLevel(name, null);
		}

		// The index is the order in which the scenes were first opened (the first scene is 0).
		public static void LoadLevel(int index)
		{
			Player.LoadLevel(index);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation operation = new AsyncOperation();
			Player.LoadLevel(levelName, operation);
			return operation;
		}

		// The host reads the request; the preferences are written as the engine does when it quits.
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			PlayerPrefs.SaveIfLoaded();
			Player.s_Quit = true;
		}
	}

	// Simulated time: a fixed step of 0.02 s a frame, scaled by timeScale.
	public static class Time
	{
		internal const double k_Step = 0.02;
		internal static double s_Time;
		internal static double s_Realtime;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get; internal set; } = (float)k_Step;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
		public static int frameCount { get; internal set; }

		internal static void BeginFrame()
		{
			double delta = k_Step * timeScale;
			deltaTime = (float)delta;
			s_Time += delta;
			s_Realtime += k_Step;
			frameCount++;
		}

		internal static void Reset()
		{
			s_Time = 0;
			s_Realtime = 0;
			timeScale = 1f;
			deltaTime = (float)k_Step;
			frameCount = 0;
		}
	}

	public static class Debug
	{
		// A build whose entry program was compiled without optimisation counts as a debug build.
		public static bool isDebugBuild
		{
			get
			{
				Assembly entry = Assembly.GetEntryAssembly();
				System.Diagnostics.DebuggableAttribute debuggable = entry == null ? null : entry.GetCustomAttribute<System.Diagnostics.DebuggableAttribute>();
				return debuggable != null && debuggable.IsJITOptimizerDisabled;
			}
		}

		public static void Log(object message)
		{
			Console.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 640;
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		internal const int SystemSetting = -2;
	}
}
