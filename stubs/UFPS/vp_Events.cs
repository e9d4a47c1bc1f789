// Stand-in for UFPS events: values, activities and attempts hold the delegates the event handler binds.
public abstract class vp_Event
{
	public readonly string EventName;

	protected vp_Event(string name)
	{
		EventName = name;
	}
}

public class vp_Value<V> : vp_Event
{
	public delegate T Getter<T>();
	public delegate void Setter<T>(T o);

	public Getter<V> Get;
	public Setter<V> Set;

	public vp_Value(string name) : base(name)
	{
	}
}

public class vp_Attempt : vp_Event
{
	public delegate bool Tryer();

	public Tryer Try;

	public vp_Attempt(string name) : base(name)
	{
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
		if (TryStart(true))
		{
			return true;
		}
		Argument = previous;
		return false;
	}
}
