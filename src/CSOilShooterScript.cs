using UnityEngine; 

/// <summary>
/// オイル銃の発射制御
/// </summary>
[RequireComponent(typeof(vp_FPWeapon))]
public class CSOilShooterScript : vp_Shooter 
{
	protected vp_FPWeapon m_FPSWeapon = null;
	protected vp_FPCamera m_FPSCamera = null;
	
	//前回の発射時間
	protected float m_LastFireTime = 0.0f;
	
	public float MotionRecoilDelay = 0;
	
	public AnimationClip AnimationFire;
	
	public AudioClip SoundDryFire;
	
	public float ProjectileTapFiringRate = 0.1f;
	
	public Vector3 MotionPositionRecoil = new Vector3(0.0f, 0.0f, -0.035f);	// max positional thrust per shot
	public Vector3 MotionRotationRecoil = new Vector3(-10.0f, 0.0f, 0.0f);	// max angular thrust per shot
	public float MotionRotationRecoilDeadZone = 0.5f;
	public float MotionPositionReset = 0.5f;		// how quickly the recoil force is canceled
	public float MotionRotationReset = 0.5f;
	public float MotionPositionPause = 1.0f;		// how long (seconds) positional control is paused for recoil cancel
	public float MotionRotationPause = 1.0f;	
	public float MotionDryFireRecoil = -0.1f;		// how much recoil to add proportionally from MotionPositionRecoil/MotionRotationRecoil when noammo
	
	private vp_FPPlayerEventHandler m_Player = null;
	/// <summary>
	/// The handler is cached once EventHandler is non-null. The cast expects a
	/// vp_FPPlayerEventHandler.
	/// </summary>
	private vp_FPPlayerEventHandler Player
	{
		get
		{
			if (m_Player == null)
			{
				if (EventHandler != null)
				{
					m_Player = (vp_FPPlayerEventHandler)EventHandler;
				}
			}
			
			return m_Player;
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		m_FPSCamera = transform.root.GetComponentInChildren<vp_FPCamera>();
		m_OperatorTransform = m_FPSCamera.transform;
		
		// The first shot is allowed immediately.
		m_NextAllowedFireTime = Time.time;
		
		// This runs before Start's fallback, so it uses the inspector rate. A rate of 1.0 caps the
		// spawn delay at 0.9.
		ProjectileSpawnDelay = Mathf.Min(ProjectileSpawnDelay, ProjectileFiringRate - 0.1f);
	}
	
	protected override void Start()
	{
		base.Start ();
		// A zero firing rate falls back to the fire clip's length.
		if (ProjectileFiringRate == 0.0f && AnimationFire != null)
		{
			ProjectileFiringRate = AnimationFire.length;
		}
		
		m_FPSWeapon = transform.GetComponent<vp_FPWeapon>();
		
		if (ProjectileFiringRate == 0.0f && AnimationFire != null)
		{
			ProjectileFiringRate = AnimationFire.length;
		}
	}
	
	//破棄時
	private void OnDestroy()
	{	
		m_FPSWeapon = null;
		m_FPSCamera = null;
	}
	
	protected override void Update()
	{
		base.Update();
		// TryFire is called every frame while attack is held. The checks inside it do the
		// throttling.
		if (Player.Attack.Active)
		{
			TryFire();
		}
	}
	
	public override void TryFire()
	{
		// Unity's == treats a destroyed object as null. Firing stays blocked until the last bomb
		// destroys itself, 2 s after impact.
		CSOillScript oilScript = m_FPSWeapon.WeaponModel.GetComponent<CSOillScript>();
		if(oilScript.GetInstantiateOilBullet() != null)
		{
			return ;
		}
		
		//リロード中なら発射不可
		if(m_FPSWeapon.WeaponModel.animation.isPlaying == true)
		{
			return ;
		}
		
		//時間が足りていないなら発射不可
		if (Time.time < m_NextAllowedFireTime)
		{
			return;
		}
	
		//武器を持っていないなら発射不可
		if (Player.SetWeapon.Active)
		{
			return;
		}
	
		if (!m_FPSWeapon.Wielded)
		{
			return;
		}
		
		//弾を消費するなら
		if (CSPlayerControllerScript.Instance.m_IsDepleteAmmo)
		{	
			//弾を1つ消費できないなら発射不可
			if (!Player.DepleteAmmo.Try())
			{
				return;				
			}
		}
		
		
		Fire();

	}
	
	protected override void Fire()
	{
		m_LastFireTime = Time.time; // cache this so we can always start from 'on'
		
		if (AnimationFire != null)
		{
			// play fire animation
			m_FPSWeapon.WeaponModel.animation[AnimationFire.name].time = 0.0f;
			m_FPSWeapon.WeaponModel.animation.Sample();
			m_FPSWeapon.WeaponModel.animation.Play(AnimationFire.name);
		}
		
		//次に発射するまでの時間
		m_NextAllowedFireTime = Time.time + (AnimationFire != null ? AnimationFire.length : ProjectileFiringRate);
	}
	
	
	protected virtual void ApplyRecoil()
	{
		// immediately cancel any recoil forces that are active
		m_FPSWeapon.ResetSprings(MotionPositionReset, MotionRotationReset, MotionPositionPause, MotionRotationPause);
		
		// toss in a slight random rotation recoil force in one direction or the other
		if (MotionRotationRecoil.z == 0.0f)
		{
			m_FPSWeapon.AddForce2(MotionPositionRecoil, MotionRotationRecoil);
		}
		else
		{
			// (1,1,0) clears z, then adds a roll of random sign. With z=10 and dead zone 0.5, the
			// roll is ±5 to ±10.
			m_FPSWeapon.AddForce2(MotionPositionRecoil, Vector3.Scale(MotionRotationRecoil, Vector3.one + Vector3.back) + ((Random.value < 0.5f) ? Vector3.forward : Vector3.back) * Random.Range(MotionRotationRecoil.z * MotionRotationRecoilDeadZone, MotionRotationRecoil.z));
		}
		
		
	}
	
	public virtual void DryFire()
	{
		m_LastFireTime = Time.time; // cache this so we can always start from 'on'
		
		// 'auto-roll' the rotation of the weapon when out of ammo
		m_FPSWeapon.AddForce2(MotionPositionRecoil * MotionDryFireRecoil, MotionRotationRecoil * MotionDryFireRecoil);
		
		// play audio
		if (Audio != null)
		{
			Audio.pitch = Time.timeScale;
			Audio.PlayOneShot(SoundDryFire);
			// prevent further shooting or it makes obnoxious ammo-less sounds!
			DisableFiring(10000000.0f);
		}		
	}
		
	protected virtual void OnStop_Attack()
	{
		// A rate of zero means single shot, so firing is re-enabled at once.
		if (ProjectileFiringRate == 0.0f)	//ProjectileFiringRateの設定でシングルを差別化してる
		{
			EnableFiring();
		}
		else
		{
			// This is the remaining tap time. For example, 0.1 − 0.04 s elapsed gives 0.06 s.
			DisableFiring(ProjectileTapFiringRate - (Time.time - m_LastFireTime));
		}		
	}
}
