// Stand-in for the Unity engine (UnityEngine): script messages (Awake, Update, ..., SendMessage) found by name on a script's class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		internal const SendMessageOptions RequireReceiver = 0;
		private const BindingFlags k_Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		// The engine's own classes declare no messages; a script's class and its bases up to them do.
		internal static bool IsEngineBase(Type t)
		{
			return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
		}

		// The most derived instance method of that name with that many parameters (-1: 0 or 1), public or not.
		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			MethodInfo found;
			if (s_Methods.TryGetValue((type, name, parameters), out found))
			{
				return found;
			}
			for (Type t = type; found == null && !IsEngineBase(t); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(k_Declared))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					int count = m.GetParameters().Length;
					if (count == parameters || (parameters < 0 && count <= 1))
					{
						found = m;
						break;
					}
				}
			}
			s_Methods[(type, name, parameters)] = found;
			return found;
		}

		// Calls a message; what it throws is logged and the caller goes on.
		internal static object Call(MonoBehaviour target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException != null ? e.InnerException.ToString() : e.ToString());
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
			}
			return null;
		}

		// A lifecycle message (Awake, Start, Update, ...); a Start that is a coroutine is started as one.
		internal static void Call(MonoBehaviour target, string name)
		{
			MethodInfo method = FindMethod(target.GetType(), name, 0);
			if (method == null)
			{
				return;
			}
			IEnumerator routine = Call(target, method, null) as IEnumerator;
			if (routine != null)
			{
				Scheduler.StartCoroutine(target, routine, null);
			}
		}

		// To every script of the object (and of its children when broadcasting); inactive objects get nothing,
		// disabled scripts do. A method without a parameter is called even when a value is passed.
		internal static void Send(GameObject go, string name, object value, SendMessageOptions options, bool broadcast)
		{
			bool received = Deliver(go, name, value, broadcast);
			if (!received && options == RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		private static bool Deliver(GameObject go, string name, object value, bool broadcast)
		{
			if (Object.IsNull(go) || !go.activeInHierarchy)
			{
				return false;
			}
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour target = c as MonoBehaviour;
				if (Object.IsNull(target))
				{
					continue;
				}
				MethodInfo method = Pick(target.GetType(), name, value);
				if (method == null)
				{
					continue;
				}
				received = true;
				object[] args = null;
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == 1)
				{
					object converted;
					if (!TryConvert(value, parameters[0].ParameterType, out converted))
					{
						Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": the value " + (value == null ? "null" : "'" + value + "'") + " does not fit " + parameters[0].ParameterType.Name);
						continue;
					}
					args = new object[] { converted };
				}
				IEnumerator routine = Call(target, method, args) as IEnumerator;
				if (routine != null && !Object.IsNull(target) && target.gameObject.activeInHierarchy)
				{
					Scheduler.StartCoroutine(target, routine, null);
				}
			}
			if (broadcast)
			{
				foreach (Transform child in go.transform)
				{
					received |= Deliver(child.gameObject, name, value, true);
				}
			}
			return received;
		}

		// Among the overloads of the most derived class that has the method: a parameter the value fits, else none.
		private static MethodInfo Pick(Type type, string name, object value)
		{
			MethodInfo any = FindMethod(type, name, -1);
			if (any == null)
			{
				return null;
			}
			MethodInfo none = null;
			MethodInfo convertible = null;
			foreach (MethodInfo m in any.DeclaringType.GetMethods(k_Declared))
			{
				if (m.Name != name || m.IsGenericMethodDefinition)
				{
					continue;
				}
				ParameterInfo[] parameters = m.GetParameters();
				if (parameters.Length == 0)
				{
					none = m;
				}
				else if (parameters.Length == 1)
				{
					Type p = parameters[0].ParameterType;
					if (value != null && p.IsInstanceOfType(value))
					{
						return m;
					}
					object ignored;
					if (convertible == null && TryConvert(value, p, out ignored))
					{
						convertible = m;
					}
				}
			}
			if (value == null)
			{
				return none ?? convertible ?? any;
			}
			return convertible ?? none ?? any;
		}

		// Plain conversions only: numbers and strings into each other, enum names and values.
		internal static bool TryConvert(object value, Type to, out object result)
		{
			result = null;
			if (value == null)
			{
				return !to.IsValueType;
			}
			if (to.IsInstanceOfType(value))
			{
				result = value;
				return true;
			}
			try
			{
				if (to.IsEnum)
				{
					string s = value as string;
					if (s != null)
					{
						result = Enum.Parse(to, s.Trim(), true);
						return true;
					}
					if (value is IConvertible && !(value is bool))
					{
						result = Enum.ToObject(to, Convert.ToInt64(value, CultureInfo.InvariantCulture));
						return true;
					}
					return false;
				}
				if (to == typeof(string))
				{
					if (value is IConvertible)
					{
						result = Convert.ToString(value, CultureInfo.InvariantCulture);
						return true;
					}
					return false;
				}
				if ((to.IsPrimitive || to == typeof(decimal)) && value is IConvertible)
				{
					string s = value as string;
					result = Convert.ChangeType(s != null ? s.Trim() : value, to, CultureInfo.InvariantCulture);
					return true;
				}
			}
			catch (Exception)
			{
				result = null;
			}
			return false;
		}
	}
}
