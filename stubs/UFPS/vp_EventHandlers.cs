// Stand-in for UFPS event handlers: the player's events as fields, and the game's static Instance. Components of the
// player register while enabled; their conventional members are bound to the events (see vp_Events.cs).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public abstract class vp_EventHandler : MonoBehaviour
{
	private readonly Dictionary<object, List<Action>> m_Bound = new Dictionary<object, List<Action>>();

	protected virtual void Awake()
	{
	}

	internal void Register(object target)
	{
		if (m_Bound.ContainsKey(target))
		{
			return;
		}
		List<Action> undo = new List<Action>();
		foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			vp_Event e = field.GetValue(this) as vp_Event;
			if (e != null)
			{
				e.Bind(target, field.Name, undo);
			}
		}
		m_Bound[target] = undo;
	}

	internal void Unregister(object target)
	{
		List<Action> undo;
		if (m_Bound.TryGetValue(target, out undo))
		{
			undo.ForEach(a => a());
			m_Bound.Remove(target);
		}
	}
}

public abstract class vp_StateEventHandler : vp_EventHandler
{
}

public class vp_PlayerEventHandler : vp_StateEventHandler
{
	public vp_Activity Attack = new vp_Activity("Attack");
	public vp_Activity Reload = new vp_Activity("Reload");
	public vp_Activity<int> SetWeapon = new vp_Activity<int>("SetWeapon");
	public vp_Attempt DepleteAmmo = new vp_Attempt("DepleteAmmo");
	public vp_Value<bool> Pause = new vp_Value<bool>("Pause");
	public vp_Value<float> Health = new vp_Value<float>("Health");
	public vp_Value<int> CurrentWeaponAmmoCount = new vp_Value<int>("CurrentWeaponAmmoCount");
	public vp_Value<int> CurrentWeaponClipCount = new vp_Value<int>("CurrentWeaponClipCount");
}

public class vp_FPPlayerEventHandler : vp_PlayerEventHandler
{
	public static vp_FPPlayerEventHandler Instance;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}
}

// The game's own additions to UFPS call the game's scripts, which are built after this library: through their
// singletons, found by class name.
internal static class vp_Game
{
	internal static dynamic Instance(string className)
	{
		Type type = GameObject.FindComponentType(className);
		PropertyInfo instance = type == null ? null : type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
		return instance == null ? null : instance.GetValue(null);
	}
}
