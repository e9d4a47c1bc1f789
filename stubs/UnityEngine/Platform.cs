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
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			throw new NotImplementedException("Handheld.PlayFullScreenMovie");
		}

		public static void Vibrate()
		{
			throw new NotImplementedException("Handheld.Vibrate");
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

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			throw new NotImplementedException("AndroidJavaObject.GetStatic");
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			throw new NotImplementedException("AndroidJavaObject.CallStatic");
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			throw new NotImplementedException("AndroidJavaClass.AndroidJavaClass");
		}
	}
}
