// Stand-in for UFPS damage handling, the crosshair and the inventory: health is kept and damage subtracted, and what
// has no health left dies; the player's inventory holds the ammunition of the game's weapons.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class vp_DamageHandler : MonoBehaviour
{
	public float MaxHealth = 1.0f;
	public float m_CurrentHealth;

	protected virtual void Awake()
	{
		m_CurrentHealth = MaxHealth;
	}

	protected void DamageJob(float damage)
	{
		m_CurrentHealth -= damage;
	}

	public virtual void Damage(float damage)
	{
		if (m_CurrentHealth <= 0.0f)
		{
			return;
		}
		DamageJob(damage);
		if (m_CurrentHealth <= 0.0f)
		{
			Die();
		}
	}

	// The object is taken out of the game.
	public virtual void Die()
	{
		gameObject.SetActive(false);
	}
}

// The player's health as the Health event; with the game's additions the HUD shows it after each hit and the
// player's controller plays the death.
public class vp_PlayerDamageHandler : vp_DamageHandler
{
	protected virtual float OnValue_Health
	{
		get { return m_CurrentHealth; }
		set { m_CurrentHealth = Mathf.Min(value, MaxHealth); }
	}

	protected virtual void OnEnable()
	{
		vp_EventHandler handler = GetComponent<vp_EventHandler>();
		if (handler != null)
		{
			handler.Register(this);
		}
	}

	public override void Damage(float damage)
	{
		if (m_CurrentHealth <= 0.0f)
		{
			return;
		}
		DamageJob(damage);
		dynamic hud = vp_Game.Instance("CSGameUIManager");
		if (hud != null)
		{
			hud.ChangeHealthIcon(m_CurrentHealth);
		}
		if (m_CurrentHealth <= 0.0f)
		{
			Die();
		}
	}

	public override void Die()
	{
		vp_Game.Instance("CSPlayerControllerScript").Die();
	}
}

public class vp_SimpleCrosshair : MonoBehaviour
{
}

// The rounds of the game's weapons, by model name: those in the weapon and all the player holds for it (those in it
// included). The weapon in hand is the weapon handler's; its ammo and spare rounds are the ammo and clip counts,
// firing spends a round, reloading refills it from the spare rounds after m_ReloadDuration.
public class vp_SimpleInventory : MonoBehaviour
{
	internal class Weapon
	{
		internal int m_Part;
		internal int m_Clip;
		internal int m_Loaded;
		internal int m_Total;
		internal float m_FiringRate;
		internal float m_Spread;
		internal bool m_Melee;
	}

	readonly Dictionary<string, Weapon> m_Weapons = new Dictionary<string, Weapon>();
	internal float m_ReloadDuration = 1f;
	Weapon m_Reloading;

	protected virtual void OnEnable()
	{
		vp_EventHandler handler = GetComponent<vp_EventHandler>();
		if (handler != null)
		{
			handler.Register(this);
		}
	}

	Weapon Now
	{
		get
		{
			vp_FPWeaponHandler handler = GetComponent<vp_FPWeaponHandler>();
			Weapon weapon;
			return handler != null && handler.m_Current != null && m_Weapons.TryGetValue(handler.m_Current.name, out weapon) ? weapon : null;
		}
	}

	// The game's addition: the weapons of its four parts from the game manager's m_WeaponInformation, every gun
	// loaded from the rounds held ("first" when the battle starts, "reload" when the rounds were counted again).
	public void InitialWeaponInformation(string mode)
	{
		m_Weapons.Clear();
		dynamic information = vp_Game.Instance("CSGameManager").m_WeaponInformation;
		for (int i = 0; i < information.Length; i++)
		{
			dynamic info = information[i];
			if (info == null)
			{
				continue;
			}
			Weapon weapon = new Weapon();
			weapon.m_Part = i;
			weapon.m_Total = info.m_AllBullet;
			Read(weapon, info);
			weapon.m_Loaded = Math.Min(weapon.m_Clip, weapon.m_Total);
			m_Weapons[(string)info.m_ModelName] = weapon;
		}
	}

	static void Read(Weapon weapon, dynamic info)
	{
		weapon.m_Clip = info.m_ClipBulletCount;
		weapon.m_FiringRate = info.m_ShootSpeed;
		weapon.m_Spread = info.m_Accuracy;
		weapon.m_Melee = info.m_WeponBulletID == null;
	}

	// The weapon in hand takes the game's data for its part again (clip, rate, accuracy); its rounds stay.
	public void ResetNowUseWeaponInformation()
	{
		Weapon weapon = Now;
		if (weapon != null)
		{
			Read(weapon, vp_Game.Instance("CSGameManager").m_WeaponInformation[weapon.m_Part]);
			weapon.m_Loaded = Math.Min(weapon.m_Loaded, weapon.m_Clip);
		}
	}

	// The rounds held for the pistol, the rifle and the pelt.
	public Hashtable GetNowWeaponInformation()
	{
		Hashtable information = new Hashtable();
		foreach (Weapon weapon in m_Weapons.Values)
		{
			string key = weapon.m_Part == 0 ? "PistolBulletCount" : weapon.m_Part == 1 ? "RifleBulletCount" : weapon.m_Part == 3 ? "PeltBulletCount" : null;
			if (key != null)
			{
				information[key] = weapon.m_Total;
			}
		}
		return information;
	}

	internal float FiringRate(string model)
	{
		Weapon weapon;
		return m_Weapons.TryGetValue(model, out weapon) ? weapon.m_FiringRate : 0f;
	}

	internal float Spread(string model)
	{
		Weapon weapon;
		return m_Weapons.TryGetValue(model, out weapon) ? weapon.m_Spread : 0f;
	}

	protected virtual int OnValue_CurrentWeaponAmmoCount
	{
		get { return Now == null ? 0 : Now.m_Loaded; }
	}

	protected virtual int OnValue_CurrentWeaponClipCount
	{
		get { return Now == null ? 0 : Now.m_Total - Now.m_Loaded; }
	}

	protected virtual bool OnAttempt_DepleteAmmo()
	{
		Weapon weapon = Now;
		if (weapon == null || (!weapon.m_Melee && weapon.m_Loaded <= 0))
		{
			return false;
		}
		if (!weapon.m_Melee)
		{
			weapon.m_Loaded--;
			weapon.m_Total--;
		}
		return true;
	}

	protected virtual bool CanStart_Reload()
	{
		Weapon weapon = Now;
		return weapon != null && !weapon.m_Melee && weapon.m_Loaded < weapon.m_Clip && weapon.m_Total > weapon.m_Loaded;
	}

	protected virtual void OnStart_Reload()
	{
		m_Reloading = Now;
		Invoke("Refill", m_ReloadDuration);
	}

	void Refill()
	{
		m_Reloading.m_Loaded = Math.Min(m_Reloading.m_Clip, m_Reloading.m_Total);
		vp_FPPlayerEventHandler player = GetComponent<vp_FPPlayerEventHandler>();
		if (player != null)
		{
			player.Reload.TryStop();
		}
	}
}
