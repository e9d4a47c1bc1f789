// Stand-in for UFPS components: the shared base, the camera, input, weapons and shooter keep their state; their motion comes later.
using System;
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

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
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

	public void DoBomb(Vector3 force, float a, float b)
	{
		throw new NotImplementedException("vp_FPCamera.DoBomb");
	}
}

public class vp_FPInput : vp_Component
{
	public bool ForceCursor;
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

public class vp_FPWeaponMeleeAttack : vp_Component
{
	public void ChainsawApplyDamage(GameObject target)
	{
		throw new NotImplementedException("vp_FPWeaponMeleeAttack.ChainsawApplyDamage");
	}

	public void Reset()
	{
		throw new NotImplementedException("vp_FPWeaponMeleeAttack.Reset");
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
