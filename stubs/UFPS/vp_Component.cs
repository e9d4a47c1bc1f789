// Stand-in for UFPS components: the shared base (registered with the player's event handler while enabled), the
// camera (yaw turns the player, pitch the camera, within the game's ranges; a blast shakes it), input (pause), the
// weapon handler, the weapons, their shooter and the melee attack, with the game's own additions.
using System;
using System.Collections.Generic;
using UnityEngine;

public class vp_Component : MonoBehaviour
{
	AudioSource m_Audio;
	vp_EventHandler m_EventHandler;

	public AudioSource Audio
	{
		get
		{
			if (m_Audio == null)
			{
				m_Audio = GetComponent<AudioSource>();
			}
			return m_Audio;
		}
	}

	public vp_EventHandler EventHandler
	{
		get
		{
			if (m_EventHandler == null)
			{
				m_EventHandler = transform.root.GetComponentInChildren<vp_EventHandler>();
			}
			return m_EventHandler;
		}
	}

	internal vp_FPPlayerEventHandler Player
	{
		get { return EventHandler as vp_FPPlayerEventHandler; }
	}

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	protected virtual void OnEnable()
	{
		if (EventHandler != null)
		{
			EventHandler.Register(this);
		}
	}

	protected virtual void OnDisable()
	{
		if (EventHandler != null)
		{
			EventHandler.Unregister(this);
		}
	}
}

public class vp_FPCamera : vp_Component
{
	public float ShakeSpeed;
	public float Pitch;
	public float Yaw;
	public float BaseYaw;
	public float m_YawRange;
	public float m_PitchRange;
	// Degrees the view turns for a pixel of a touch drag.
	internal float m_Sensitivity = 0.1f;

	// A blast's shake: the view is thrown by a hundredth of the force (its spring holds it) and rolled by a random
	// angle between the two, either way; both die away in about a second.
	Vector3 m_BombShift, m_BombShown;
	float m_BombRoll;

	public void DoBomb(Vector3 force, float minRoll, float maxRoll)
	{
		m_BombShift += force * 0.01f;
		m_BombRoll += UnityEngine.Random.Range(minRoll, maxRoll) * (UnityEngine.Random.value < 0.5f ? -1f : 1f);
	}

	// The yaw (kept within m_YawRange of BaseYaw) turns the player, the pitch (within m_PitchRange of level) the camera.
	protected virtual void LateUpdate()
	{
		Yaw = BaseYaw + Mathf.Clamp(Angle(Yaw - BaseYaw), -m_YawRange, m_YawRange);
		Pitch = Mathf.Clamp(Angle(Pitch), -m_PitchRange, m_PitchRange);
		if (transform.parent != null)
		{
			transform.parent.rotation = Quaternion.Euler(0f, Yaw, 0f);
		}
		transform.localRotation = Quaternion.Euler(Pitch, 0f, m_BombRoll);
		transform.localPosition = transform.localPosition - m_BombShown + m_BombShift;
		m_BombShown = m_BombShift;
		float fade = Math.Max(0f, 1f - Time.deltaTime * 5f);
		m_BombShift *= fade;
		m_BombRoll *= fade;
	}

	static float Angle(float degrees)
	{
		degrees %= 360f;
		return degrees > 180f ? degrees - 360f : degrees < -180f ? degrees + 360f : degrees;
	}

	// The game's touch look: a drag over the view turns it (right and up for a drag right and up).
	void OnDrag(Vector2 delta)
	{
		if (enabled)
		{
			Yaw += delta.x * m_Sensitivity;
			Pitch -= delta.y * m_Sensitivity;
		}
	}
}

public class vp_FPInput : vp_Component
{
	public bool ForceCursor;
	float m_TimeScale = 1f;

	// Pausing stops the game's time; going on gives back the time scale it had.
	protected virtual bool OnValue_Pause
	{
		get { return Time.timeScale == 0f; }
		set
		{
			if (value && Time.timeScale != 0f)
			{
				m_TimeScale = Time.timeScale;
				Time.timeScale = 0f;
			}
			else if (!value && Time.timeScale == 0f)
			{
				Time.timeScale = m_TimeScale;
			}
		}
	}
}

// The player's weapons are the vp_FPWeapon objects below the handler, in the order of their names: SetWeapon n puts
// the one in hand away and wields the n-th (0: none); the switch takes SetWeaponDuration. A weapon in hand attacks.
internal class vp_FPWeaponHandler : vp_Component
{
	internal float SetWeaponDuration = 0.1f;
	internal vp_FPWeapon m_Current;

	List<vp_FPWeapon> Weapons()
	{
		List<vp_FPWeapon> weapons = new List<vp_FPWeapon>();
		Collect(transform, weapons);
		weapons.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return weapons;
	}

	static void Collect(Transform node, List<vp_FPWeapon> weapons)
	{
		vp_FPWeapon weapon = node.gameObject.GetComponent<vp_FPWeapon>();
		if (weapon != null)
		{
			weapons.Add(weapon);
		}
		foreach (Transform child in node)
		{
			Collect(child, weapons);
		}
	}

	protected virtual bool CanStart_SetWeapon()
	{
		int n = (int)Player.SetWeapon.Argument;
		List<vp_FPWeapon> weapons = Weapons();
		return n >= 0 && n <= weapons.Count && (n == 0 ? m_Current != null : weapons[n - 1] != m_Current);
	}

	protected virtual void OnStart_SetWeapon()
	{
		int n = (int)Player.SetWeapon.Argument;
		if (m_Current != null)
		{
			m_Current.Wielded = false;
			m_Current.gameObject.SetActive(false);
		}
		m_Current = n == 0 ? null : Weapons()[n - 1];
		if (m_Current != null)
		{
			m_Current.gameObject.SetActive(true);
			m_Current.Wielded = true;
		}
		Invoke("SetWeaponDone", SetWeaponDuration);
	}

	void SetWeaponDone()
	{
		Player.SetWeapon.TryStop();
	}

	protected virtual bool CanStart_Attack()
	{
		return m_Current != null && !Player.Reload.Active;
	}
}

public class vp_Weapon : vp_Component
{
	public GameObject WeaponModel;
	public bool Wielded;

	public virtual void AddForce2(Vector3 positional, Vector3 angular)
	{
		throw new NotImplementedException("vp_Weapon.AddForce2");
	}

	public virtual void ResetSprings(float positionReset, float rotationReset, float positionPauseLength = 0, float rotationPauseLength = 0)
	{
		throw new NotImplementedException("vp_Weapon.ResetSprings");
	}
}

public class vp_FPWeapon : vp_Weapon
{
}

// The chainsaw's own attack: held while Attack is on, ended by Reset when fire is let go.
public class vp_FPWeaponMeleeAttack : vp_Component
{
	internal bool m_Swinging;

	protected virtual void OnStart_Attack()
	{
		m_Swinging = true;
	}

	// The game's addition: the hand weapon's damage (raised by the attack item) to the target; a kill counts as a
	// chainsaw kill.
	public void ChainsawApplyDamage(GameObject target)
	{
		vp_DamageHandler handler = target.GetComponent<vp_DamageHandler>();
		dynamic game = vp_Game.Instance("CSGameManager");
		if (handler == null || game == null)
		{
			return;
		}
		bool alive = handler.m_CurrentHealth > 0f;
		handler.Damage((float)game.GetWeaponDamage("Hand") * (float)vp_Game.Instance("CSPlayerControllerScript").GetAdditionPlayerAttackDamageBaseValue());
		if (alive && handler.m_CurrentHealth <= 0f)
		{
			game.AddChainsawZombieCount();
		}
	}

	public void Reset()
	{
		m_Swinging = false;
	}
}

public class vp_Shooter : vp_Component
{
	public float ProjectileFiringRate;
	public float ProjectileSpawnDelay;
	protected float m_NextAllowedFireTime;
	protected Transform m_OperatorTransform;

	public virtual void TryFire()
	{
		throw new NotImplementedException("vp_Shooter.TryFire");
	}

	protected virtual void Fire()
	{
		throw new NotImplementedException("vp_Shooter.Fire");
	}

	public void DisableFiring(float seconds = 10000000)
	{
		m_NextAllowedFireTime = Time.time + seconds;
	}

	public void EnableFiring()
	{
		m_NextAllowedFireTime = Time.time;
	}
}

// A weapon's shooter: while Attack is on, a shot every firing interval of the weapon (the inventory's, shortened by the
// speed item) when it is wielded, not switching or reloading, and a round is left (unless the game spares ammo). A
// shot plays the fire animation on the weapon model (a thrown weapon's events throw it); a gun (m_Range above 0) casts
// a ray from the camera, spread by the weapon's accuracy, and sends the weapon's damage (raised by the attack item) up
// from what it hits as DamageMethodName; the game's addition counts the bullet.
internal class vp_FPWeaponShooter : vp_Shooter
{
	public AnimationClip AnimationFire;
	internal float m_Range;
	internal string DamageMethodName = "Damage";
	internal int m_Mask = ~0;

	protected override void Update()
	{
		if (Player != null && Player.Attack.Active)
		{
			TryFire();
		}
	}

	public override void TryFire()
	{
		vp_FPWeapon weapon = GetComponent<vp_FPWeapon>();
		vp_SimpleInventory inventory = transform.root.GetComponent<vp_SimpleInventory>();
		if (Time.time < m_NextAllowedFireTime || Player.SetWeapon.Active || Player.Reload.Active || weapon == null || !weapon.Wielded || inventory == null)
		{
			return;
		}
		dynamic controller = vp_Game.Instance("CSPlayerControllerScript");
		if ((bool)controller.m_IsDepleteAmmo && !Player.DepleteAmmo.Try())
		{
			return;
		}
		ProjectileFiringRate = inventory.FiringRate(name) * (float)controller.GetAdditionPlayerAttackSpeedBaseValue();
		m_NextAllowedFireTime = Time.time + ProjectileFiringRate;
		Fire();
	}

	protected override void Fire()
	{
		vp_FPWeapon weapon = GetComponent<vp_FPWeapon>();
		if (AnimationFire != null && weapon.WeaponModel != null && weapon.WeaponModel.animation != null)
		{
			weapon.WeaponModel.animation.Play(AnimationFire.name);
		}
		if (m_Range <= 0f)
		{
			return;
		}
		dynamic game = vp_Game.Instance("CSGameManager");
		game.AddShootBulletCount();
		Transform eye = transform.root.GetComponentInChildren<vp_FPCamera>().transform;
		float spread = transform.root.GetComponent<vp_SimpleInventory>().Spread(name);
		Vector3 direction = Quaternion.Multiply(eye.rotation, Quaternion.Euler(UnityEngine.Random.Range(-spread, spread), UnityEngine.Random.Range(-spread, spread), 0f)) * Vector3.forward;
		RaycastHit hit;
		if (Physics.Raycast(new Ray(eye.position, direction), out hit, m_Range, m_Mask))
		{
			float damage = (float)game.GetWeaponDamage(name.Substring(name.IndexOf('_') + 2)) * (float)vp_Game.Instance("CSPlayerControllerScript").GetAdditionPlayerAttackDamageBaseValue();
			for (Transform t = hit.m_Collider.transform; t != null; t = t.parent)
			{
				t.gameObject.SendMessage(DamageMethodName, damage, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
