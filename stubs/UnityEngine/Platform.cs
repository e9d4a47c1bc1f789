// Stand-in for the Unity engine (UnityEngine): the device and platform side (system info, handheld, network reachability, caching, Android bridge).
using System;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public static class SystemInfo
	{
		// This machine has no gyroscope.
		public static bool supportsGyroscope { get { return false; } }
	}

	public enum FullScreenMovieControlMode
	{
		CancelOnInput = 2
	}

	public static class Handheld
	{
		// No screen to play on: the movie is logged as played.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie: " + path);
			return true;
		}

		public static void Vibrate()
		{
			Debug.Log("Handheld.Vibrate");
		}
	}

	public enum iPhoneNetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaWiFiNetwork = 2
	}

	public static class iPhoneSettings
	{
		// Any network interface of this machine that is up (the loopback included) counts as Wi-Fi.
		public static iPhoneNetworkReachability internetReachability
		{
			get
			{
				foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
				{
					if (ni.OperationalStatus == OperationalStatus.Up || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
					{
						return iPhoneNetworkReachability.ReachableViaWiFiNetwork;
					}
				}
				return iPhoneNetworkReachability.NotReachable;
			}
		}
	}

	public static class Caching
	{
		public static bool enabled { get; set; } = true;
		public static bool ready { get { return true; } }
	}

	public class AndroidJavaObject : IDisposable
	{
		internal AndroidJavaObject()
		{
		}

		// The device's objects (the current activity) are plain handles here.
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return (FieldType)(object)new AndroidJavaObject();
		}

		// The game's Android helper answers the device locale as Java writes it ("en_US").
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			if (methodName != "getCurrentLanguage")
			{
				throw new NotImplementedException("AndroidJavaObject.CallStatic " + methodName);
			}
			return (ReturnType)(object)System.Globalization.CultureInfo.CurrentUICulture.Name.Replace('-', '_');
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
