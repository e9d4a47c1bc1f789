// Stand-in for UFPS event handlers: the player's events as fields, and the game's static Instance.
using UnityEngine;

public abstract class vp_EventHandler : MonoBehaviour
{
	protected virtual void Awake()
	{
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
