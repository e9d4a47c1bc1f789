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

		public static void LoadLevel(string name)
		{
			throw new NotImplementedException("Application.LoadLevel");
		}

		public static void LoadLevel(int index)
		{
			throw new NotImplementedException("Application.LoadLevel");
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			throw new NotImplementedException("Application.LoadLevelAsync");
		}

		public static void Quit()
		{
			throw new NotImplementedException("Application.Quit");
		}
	}

	// Simulated time: the host advances it frame by frame.
	public static class Time
	{
		public static float time { get; set; }
		public static float deltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; set; }
		public static int frameCount { get; set; }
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
