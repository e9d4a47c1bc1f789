// Stand-in for UFPS events: values, activities and attempts hold the delegates the event handler binds. A component
// registered with the handler gives an event of name N its members OnValue_N, OnAttempt_N, CanStart_N, CanStop_N,
// OnStart_N and OnStop_N.
using System;
using System.Collections.Generic;
using System.Reflection;

public abstract class vp_Event
{
	public readonly string EventName;

	protected vp_Event(string name)
	{
		EventName = name;
	}

	// Binds the target's members for the event of that name; undo gets what unbinds them.
	internal abstract void Bind(object target, string name, List<Action> undo);

	internal static T Method<T>(object target, string name) where T : class
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				return Delegate.CreateDelegate(typeof(T), target, method, false) as T;
			}
		}
		return null;
	}
}

public class vp_Value<V> : vp_Event
{
	public delegate T Getter<T>();
	public delegate void Setter<T>(T o);

	// Unbound, Get gives the default value and Set does nothing.
	public Getter<V> Get = Nothing;
	public Setter<V> Set = Ignore;

	static V Nothing()
	{
		return default(V);
	}

	static void Ignore(V value)
	{
	}

	public vp_Value(string name) : base(name)
	{
	}

	internal override void Bind(object target, string name, List<Action> undo)
	{
		Getter<V> get = Method<Getter<V>>(target, "get_OnValue_" + name);
		Setter<V> set = Method<Setter<V>>(target, "set_OnValue_" + name);
		if (get != null)
		{
			Get = get;
			undo.Add(() => { if (Get == get) { Get = Nothing; } });
		}
		if (set != null)
		{
			Set = set;
			undo.Add(() => { if (Set == set) { Set = Ignore; } });
		}
	}
}

public class vp_Attempt : vp_Event
{
	public delegate bool Tryer();

	public Tryer Try;

	public vp_Attempt(string name) : base(name)
	{
	}

	internal override void Bind(object target, string name, List<Action> undo)
	{
		Tryer attempt = Method<Tryer>(target, "OnAttempt_" + name);
		if (attempt != null)
		{
			Try = attempt;
			undo.Add(() => { if (Try == attempt) { Try = null; } });
		}
	}
}

public class vp_Activity : vp_Event
{
	public delegate bool Condition();
	public delegate void Callback();

	public Condition StartConditions;
	public Condition StopConditions;
	public Callback StartCallbacks;
	public Callback StopCallbacks;
	public bool Active;

	public vp_Activity(string name) : base(name)
	{
	}

	internal override void Bind(object target, string name, List<Action> undo)
	{
		Condition canStart = Method<Condition>(target, "CanStart_" + name);
		Condition canStop = Method<Condition>(target, "CanStop_" + name);
		Callback onStart = Method<Callback>(target, "OnStart_" + name);
		Callback onStop = Method<Callback>(target, "OnStop_" + name);
		StartConditions += canStart;
		StopConditions += canStop;
		StartCallbacks += onStart;
		StopCallbacks += onStop;
		undo.Add(() => { StartConditions -= canStart; StopConditions -= canStop; StartCallbacks -= onStart; StopCallbacks -= onStop; });
	}

	static bool Allowed(Condition conditions)
	{
		if (conditions == null)
		{
			return true;
		}
		foreach (Condition condition in conditions.GetInvocationList())
		{
			if (!condition())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// UFPS activities also keep a minimum pause, a minimum duration and an automatic duration, and
	/// refuse a start until the minimum pause since the last stop has passed; this stub has none of
	/// these, so a start is refused only while the activity is active or when a start condition
	/// fails.
	/// </summary>
	public bool TryStart(bool startIfAllowed = true)
	{
		if (Active || !Allowed(StartConditions))
		{
			return false;
		}
		if (startIfAllowed)
		{
			Active = true;
			if (StartCallbacks != null)
			{
				StartCallbacks();
			}
		}
		return true;
	}

	public bool TryStop(bool stopIfAllowed = true)
	{
		if (!Active || !Allowed(StopConditions))
		{
			return false;
		}
		if (stopIfAllowed)
		{
			Active = false;
			if (StopCallbacks != null)
			{
				StopCallbacks();
			}
		}
		return true;
	}
}

public class vp_Activity<V> : vp_Activity
{
	public object Argument;

	public vp_Activity(string name) : base(name)
	{
	}

	public bool TryStart<T>(T argument)
	{
		object previous = Argument;
		Argument = argument;
		if (base.TryStart(true))
		{
			return true;
		}
		Argument = previous;
		return false;
	}
}
