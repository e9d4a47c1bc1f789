// Stand-in for Prime31's helpers: logObject writes an object to the log as JSON.
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(MiniJSON.jsonEncode(obj));
		}
	}
}
