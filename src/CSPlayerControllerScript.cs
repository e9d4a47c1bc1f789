/*
 * Drives the first-person player across play modes. Awake sizes health from the chosen role,
 * creates a hidden cube tagged Player as a look-ahead helper and publishes the static instance.
 * Update advances the player along a spline while a floor or wave transition flag is set, turns
 * toward a requested target, and ends timed shield and attack buffs. Trigger contacts report stop
 * points to the current mode's stage manager, and death runs Die, DieStep2, EnableDieSlot,
 * DieStep3 and ReSpawn, dropping the camera as a physics body and later tweening it back.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using System;

public class CSPlayerControllerScript : MonoBehaviour
{
	#region static instance
		
		/// <summary>
		/// Assigned in Awake, so it is null before any player has woken and holds the most recently
		/// woken player after that.
		/// </summary>
		protected static CSPlayerControllerScript s_Instance;
		
		public static CSPlayerControllerScript Instance
		{
				get
				{
						return s_Instance;
				}
		}
		
	#endregion
	
	/// <summary>
	/// UniSplineMove reads MOVE as 5 units per second and RUN as 10; every other state stands
	/// still.
	/// </summary>
	public enum PLAYER_STATE {NONE=0, IDLE, MOVE, RUN, ATTACK, MAX}

	/// <summary>
	/// Only a tween target: ReSpawn tweens it to 5 over 3 seconds purely to time
	/// CancelInvincibleState.
	/// </summary>
	public int tWeenUse;
    public bool m_Invincible;

	public bool m_IsDepleteAmmo = true;
	/// <summary>
	/// 1 means no boost; AdditionPlayerAttackDamage stores its coefficient here and Update restores
	/// 1 when the time limit passes. The speed value below follows the same rule.
	/// </summary>
	private float m_AdditionPlayerAttackDamageBaseValue = 1f;
	private float m_AdditionPlayerAttackSpeedBaseValue = 1f;

	public float GetAdditionPlayerAttackDamageBaseValue()
	{
		return m_AdditionPlayerAttackDamageBaseValue;
	}
	public float GetAdditionPlayerAttackSpeedBaseValue()
	{
		return m_AdditionPlayerAttackSpeedBaseValue;
	}

	/// <summary>
	/// Compared with "Normal", "Death", "PvP" and "Tutorial" to choose which stage manager gets the
	/// spline end and which zombie list WeakenZombie uses.
	/// </summary>
	public string m_NowPlayMode;
	public GameObject [] m_WeaponArray = null;

	/// <summary>
	/// Set by Die and cleared only by CancelInvincibleState after the respawn tweens, so damage and
	/// stop-point triggers are ignored for that whole span.
	/// </summary>
	public bool IsDead =false;
	public bool IsCanUseItem = true;
	/// <summary>
	/// The camera's local pose captured in Die before it falls, so ReSpawn can tween it back.
	/// </summary>
	private Quaternion WhenPlayerDieRotate;
	private Vector3 WhenPlayerDiePos;
	public GameObject m_InvisibleWall1;
	public GameObject m_InvisibleWall2;

	/// <summary>
	/// Shield flag and its end time in Time.time seconds; while set, OnPlayerDamage returns at
	/// once.
	/// </summary>
	private bool m_IsShield = false;
	private float m_ShieldTimeLimit;
	public vp_FPCamera m_FPCamera;
	public Camera m_WeaponCamera;

	private float m_AdditionPlayerAttackDamageTimeLimit;
	private float m_AdditionPlayerAttackSpeedTimeLimit;
	private bool m_IsAdditionPlayerAttackDamage = false;
	private bool m_IsAdditionPlayerAttackSpeed = false;

	/// <summary>
	/// Taken from children in Awake; may be null, which SetAudioListenerActive tolerates.
	/// </summary>
	private AudioListener m_AudioListener;

	public PLAYER_STATE m_PlayerState;

	public UniSplineComponent m_spline;
	public float m_curspeed;
	/// <summary>
	/// Distances along the spline; the target moves 1.1 times as fast so the look-ahead point stays
	/// in front, and both return to 0 at the spline's end.
	/// </summary>
	public float m_position;
	public float m_TargetPos;
	public Ease.Easing m_easing;
	
	/// <summary>
	/// m_iter places the player; m_Targetiter places the hidden look-ahead cube.
	/// </summary>
	public BaseSpline.SplineIterator m_iter;
	public BaseSpline.SplineIterator m_Targetiter;
	public float m_speed =1f;
	public Vector3 m_up = Vector3.up;
	/// <summary>
	/// Either flag makes Update move along the spline and IsCanAttack return false; CloseMove
	/// clears both.
	/// </summary>
	public bool m_BeginGoToNextFloor = false;
	public bool m_BeginGoToNextWave = false;
	public GameObject m_PlayerObject;

	/// <summary>
	/// The CSPlayerData and CSRoleManager instances must already exist here.
	/// </summary>
	void Awake()
	{
		string Role = CSPlayerData.Instance.Role;
		CSRole roleData = CSRoleManager.Instance.GetDataByID(Role);
		
		// Maximum and current health both start at base vitality plus battle vitality.
		float HP = roleData.m_VIT_Base + roleData.GetBattleVIT();
		
		vp_PlayerDamageHandler damageHandler = GetComponent<vp_PlayerDamageHandler>();
		damageHandler.MaxHealth = HP;
		damageHandler.m_CurrentHealth = HP;
		
		// Only the cube's renderer is turned off, so it stays invisible while keeping its
		// collider, the Player tag and its name.
		m_NullGameObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
		m_NullGameObject.tag = "Player";
		m_NullGameObject.name = "PlayerTarget";

		MeshRenderer mesh = m_NullGameObject.GetComponent<MeshRenderer>();
		mesh.enabled = false;
		s_Instance = this;
		m_PlayerObject = this.gameObject;
		m_AudioListener = this.gameObject.GetComponentInChildren<AudioListener>();

	}
	/// <summary>
	/// Spline movement runs before the camera turn and buff expiry each frame.
	/// </summary>
	void Update()
	{
		if(m_BeginGoToNextFloor || m_BeginGoToNextWave)
		{
			UniSplineMove();
		}
		if(m_IsTweenCamToTarget == true)
		{
			TweenFPSCam_To_SomeTarget();
		}
		// Each expiry calls the same setter with false and a zero time; the attack setters also
		// pass 1 to restore the base value.
		if(m_IsShield && Time.time > m_ShieldTimeLimit)
		{
			Shield(false,0);
		}
		if(m_IsAdditionPlayerAttackDamage && Time.time > m_AdditionPlayerAttackDamageTimeLimit)
		{
			AdditionPlayerAttackDamage(false,0,1f);
		}
		if(m_IsAdditionPlayerAttackSpeed && Time.time > m_AdditionPlayerAttackSpeedTimeLimit)
		{
			AdditionPlayerAttackSpeed(false,0,1f);
		}
	}
	
	/// <summary>
	/// Each mode tag is ignored while IsDead is true; a stop point the mode's manager accepts ends
	/// wave movement by clearing m_BeginGoToNextWave, leaving m_BeginGoToNextFloor untouched.
	/// </summary>
	void OnTriggerEnter(Collider _Other)
	{
		if(_Other.tag == "DeathModePointTrigger")
		{
			if(IsDead == false)
			{
				if(CSDeathModeStageManger.Instance.CheckPlayerTouchtopPointIsRight(_Other.gameObject) == true)
				{
					Debug.Log("CHeck is right stoppoint :" + CSDeathModeStageManger.Instance.CheckPlayerTouchtopPointIsRight(_Other.gameObject));
                    Debug.Log("Arrive Next Wave Death");

                    CSDeathModeStageManger.Instance.ArriveNextWaveStep1();
                    m_BeginGoToNextWave = false;
				}
			}
            
		}
		
		if(_Other.tag == "NormalModePointTrigger")
		{
			if(IsDead == false)
			{
				if(CSStageManager.Instance.CheckPlayerTouchtopPointIsRight(_Other.gameObject) == true)
                {
					Debug.Log("CHeck is right stoppoint :" + CSStageManager.Instance.CheckPlayerTouchtopPointIsRight(_Other.gameObject));
                    Debug.Log("Arrive Next Wave Death");
                    Debug.Log("Arrive Next Wave Normal");
                    CSStageManager.Instance.ChangeWaveStep3();
                    m_BeginGoToNextWave = false;
				}
			}
		}
		if(_Other.tag == "PvPModePointTrigger")
		{
			if(IsDead == false)
			{
				if(CSPvPStageManager.Instance.CheckPlayerTouchtopPointIsRight(_Other.gameObject) == true)
				{
					Debug.Log("CHeck is right stoppoint :" + CSPvPStageManager.Instance.CheckPlayerTouchtopPointIsRight(_Other.gameObject));
                    CSPvPStageManager.Instance.ChangeWaveStep3();
                    m_BeginGoToNextWave = false;
				}
			}
		}

		if(_Other.tag == "TutorialModePointTrigger")
		{
			if(IsDead == false)
			{
				// Only the Tutorial1 block starts anything here.
				if(_Other.GetComponent<CSTutorialPointScript>().m_TutorialBlock == CSTutorialPointScript.TutorialBlock.Tutorial1)
				{
					CSTutorialStageManager.Instance.Tutorial_One_Start();
				}
			}
		}
	}

	/// <summary>
	/// Guards run in order: invincible, dead (including the post-respawn span), shield; any of them
	/// drops the damage with no shake or vibration.
	/// </summary>
	public void OnPlayerDamage(float damage)
	{
        if (m_Invincible)
        {
			return;
		}

		if(IsDead == true)
			return;

		if(m_IsShield == true)
			return;
		
		// Shake and vibration come first, then the health handler takes the damage and the game
		// manager is told the player was hit.
		OnPlayerShake(1f, 0.6f);
		Handheld.Vibrate();
		vp_PlayerDamageHandler damageHandler = m_PlayerObject.GetComponent<vp_PlayerDamageHandler>();
		damageHandler.Damage(damage);
		CSGameManager.Instance.SetHaveUnderAttack();
	}

	/// <summary>
	/// Splits _time in two halves: shake speed rises to _intensity, then falls to 0. With _time 1
	/// and _intensity 0.6 each half lasts 0.5 seconds.
	/// </summary>
	public void OnPlayerShake(float _time, float _intensity)
	{
		vp_FPCamera fpCamera = m_FPCamera.GetComponent<vp_FPCamera>();
		Sequence sequence = new Sequence(new SequenceParms().Loops(1, LoopType.Yoyo));
		
		sequence.Append(HOTween.To(fpCamera, _time/2.0f, new TweenParms().Prop("ShakeSpeed", _intensity)));
		sequence.Append(HOTween.To(fpCamera, _time/2.0f, new TweenParms().Prop("ShakeSpeed", 0f)));
		sequence.Play();
	}
	
	/// <summary>
	/// Snaps a pitch near level to exactly 0 or 360, then tweens localEulerAngles to (Angle, 0, 0)
	/// over one second; with m_PitchRange 30, 340 becomes 360 and 20 becomes 0, while 300 stays
	/// 300. y and z always go to 0.
	/// </summary>
	public void TweenFPSCam_X_AxisToZero()
	{
		float Angle = m_FPCamera.transform.localEulerAngles.x;
		vp_FPCamera fpCamera = m_FPCamera.GetComponent<vp_FPCamera>();
		if(Angle > 360.0f - fpCamera.m_PitchRange - 5.0f && Angle < 360.0f)
		{
			Angle = 360.0f;
		}
		else if(Angle < fpCamera.m_PitchRange + 5.0f && Angle > 0.0f)
		{
			Angle = 0.0f;
		}
		Sequence sequence = new Sequence(new SequenceParms().Loops(1, LoopType.Yoyo));
		
		sequence.Append(HOTween.To(m_FPCamera.transform, 1f, new TweenParms().Prop("localEulerAngles", new Vector3(Angle,0f,0f))));
		
		sequence.Play();
	}

	/// <summary>
	/// Only records the request; the hidden cube, placed at the player and aimed at the target,
	/// holds the goal yaw, and Update does the turning.
	/// </summary>
	public void TweenFPSCam_To_SomeTarget(GameObject _Target, System.Action _CallBack)
	{
		m_NullGameObject.transform.position = this.transform.position;
		m_NullGameObject.transform.LookAt(_Target.transform.position);
		m_TweenFPSCam_To_SomeTargetCallback = _CallBack;
		m_TweenCamTarget = _Target;
		m_IsTweenCamToTarget = true;
	}
	
	protected void TweenFPSCam_To_SomeTarget()
	{
		// A destroyed target drops the request without calling back.
		if(m_TweenCamTarget == null)
		{
			m_IsTweenCamToTarget = false;
			m_TweenFPSCam_To_SomeTargetCallback = null;
			return;
		}
		// Within 9 degrees either side of the goal yaw, the turn stops and the callback runs once.
		if((this.transform.eulerAngles.y - m_NullGameObject.transform.eulerAngles.y) < 9f)
		{
			if((this.transform.eulerAngles.y - m_NullGameObject.transform.eulerAngles.y) > -9f)
			{
				m_IsTweenCamToTarget = false;
				if(m_TweenFPSCam_To_SomeTargetCallback != null)
				{
					m_TweenFPSCam_To_SomeTargetCallback();
					m_TweenFPSCam_To_SomeTargetCallback = null;
				}
				return;
			}
		}
		// Aims at the target's current position, keeps the present x and z quaternion components,
		// and eases by Time.deltaTime * 3 per frame.
		Quaternion TargetQ = Quaternion.LookRotation(m_TweenCamTarget.transform.position - transform.position);
		TargetQ.x = transform.rotation.x;
		TargetQ.z = transform.rotation.z;
		transform.rotation = Quaternion.Slerp(transform.rotation, TargetQ, Time.deltaTime * 3f);
	}

	/// <summary>
	/// Attacks are blocked only while a floor or wave transition is moving the player.
	/// </summary>
	public bool IsCanAttack()
	{
		bool canAttack = true;

		if(m_BeginGoToNextFloor || m_BeginGoToNextWave)
		{
			canAttack = false;
		}

		return canAttack;
	}

	/// <summary>
	/// Marks death, switches to weapon slot 0, freezes camera control and lets the camera fall with
	/// a Rigidbody and capsule collider.
	/// </summary>
	public void Die()
	{
		IsDead = true;
		IsCanUseItem = false;
		// Change weapon

		vp_FPPlayerEventHandler.Instance.SetWeapon.TryStart(0);
		vp_FPCamera fpCamera = m_FPCamera.GetComponent<vp_FPCamera>();
		fpCamera.enabled = false;
		WhenPlayerDieRotate = m_FPCamera.transform.localRotation;
		WhenPlayerDiePos = m_FPCamera.transform.localPosition;
		m_FPCamera.gameObject.AddComponent<Rigidbody>();
		Rigidbody body = m_FPCamera.GetComponent<Rigidbody>();
		body.useGravity = true;
		
		m_FPCamera.gameObject.AddComponent<CapsuleCollider>();
		CapsuleCollider capsule = m_FPCamera.GetComponent<CapsuleCollider>();
		capsule.radius = 0.4f;
		capsule.height = 2;
		capsule.enabled = true;

		
		
		// Online, DieStep2 runs as the callback after bullet counts are synced; offline it runs at
		// once.
		if(CSCoreObjectScript.Instance.IsConnectToServer)
		{
			if(CSSocketClient.Instance.Connected())
			{
				CSGameManager.Instance.UpdateWeaponBulletCountToClientAndServer(DieStep2);
			}
		}
		else
		{
			DieStep2();
		}
	}
	public void DieStep2()
	{
		// Invoke finds EnableDieSlot by its name string, so the two must stay in step; the die
		// panel appears 2 seconds later.
		Invoke("EnableDieSlot",2f);
	}
	
	public void EnableDieSlot()
	{
		// The die panel calls DieStep3 with the health to respawn with.
		CSGameManager.Instance.GetUI().ShowDieSlot(DieStep3);
	}
	
	public void DieStep3(float _Health)
	{
		CSGameManager.Instance.ReloadGammingWeaponBullet();
		ReSpawn(_Health);
	}

	/// <summary>
	/// Restores the weapon, removes the physics parts added by Die and applies the given health.
	/// </summary>
	public void ReSpawn(float _Health)
	{
		CSGameManager.Instance.SetWeapon(CSGameManager.Instance.m_NowWeaponPart);
		CSPlayerControllerScript.Destroy(m_FPCamera.GetComponent<Rigidbody>());
		CSPlayerControllerScript.Destroy(m_FPCamera.GetComponent<CapsuleCollider>());

		vp_PlayerDamageHandler damageHandler = GetComponent<vp_PlayerDamageHandler>();
		damageHandler.m_CurrentHealth = _Health;
		CSGameManager.Instance.GetUI().ChangeHealthIcon(_Health);

		Sequence sequence = new Sequence(new SequenceParms().Loops(1, LoopType.Yoyo));
		sequence.Append(HOTween.To(m_FPCamera.transform, 1f, new TweenParms().Prop("localRotation", WhenPlayerDieRotate)));
		// Position and rotation tween together over one second (Insert at 0); camera control
		// returns when the position tween completes a step.
		sequence.Insert(0f,HOTween.To(m_FPCamera.transform, 1f, new TweenParms().Prop("localPosition", WhenPlayerDiePos).OnStepComplete(OpenCameraControl)));
		// Appended after that second, this 3-second tween exists only to call
		// CancelInvincibleState, so the player stays immune about 3 more seconds.
		sequence.Append(HOTween.To(this,3f, new TweenParms().Prop("tWeenUse",5).OnComplete(CancelInvincibleState)));
		sequence.Play();

		// Items are usable again at once, before the tweens end.
		IsCanUseItem = true;

	}
	
	public void OpenCameraControl()
	{
		Debug.Log("OpenCameraControl");
		vp_FPCamera fpCamera = m_FPCamera.GetComponent<vp_FPCamera>();
		fpCamera.enabled = true;
	}
	
	public void CancelInvincibleState()
	{
		Debug.Log("CancelInvincibleState");
		IsDead = false;
	}


	private void UniSplineMove()
	{
		if(m_PlayerState == PLAYER_STATE.MOVE)
		{
			m_speed =5f;
		}
		else if(m_PlayerState == PLAYER_STATE.RUN)
		{
			m_speed =10f;
		}
		else
		{
			m_speed =0f;
		}

		m_position  +=m_speed*Time.deltaTime;
		// Both start at 0, so the target stays at 1.1 times the player's distance; running at 10
		// with a 0.02 second frame adds 0.2 and 0.22.
		m_TargetPos += m_speed * Time.deltaTime * 1.1f;

		

		// Each distance becomes an eased fraction of the length before being turned into a spline
		// offset.
		m_Targetiter.SetOffset(Ease.EaseByType(m_easing, 0.0f, m_spline.Spline.Length, (m_TargetPos / m_spline.Spline.Length)));
		m_NullGameObject.transform.position = m_Targetiter.GetPosition();


		m_iter.SetOffset(Ease.EaseByType(m_easing, 0.0f, m_spline.Spline.Length, (m_position / m_spline.Spline.Length)));
		transform.position = m_iter.GetPosition();
		Vector3 dir = m_NullGameObject.transform.position - this.transform.position;
		Quaternion _lookRotation = Quaternion.LookRotation(dir);
		// Faces the look-ahead cube, easing by Time.deltaTime * 4 per frame.
		transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, Time.deltaTime * 4f);



		UniSplineComponent uniSpline = m_spline.GetComponent<UniSplineComponent>();
		float length = uniSpline.Spline.Length;

		// Reaching the end resets all progress, then hands off by mode; in Tutorial mode the flags
		// stay set, so the next Update starts again from 0.
		if(m_position >= length)
		{
			m_curspeed =0;
			m_position=0;
			m_TargetPos=0;


            // CloseMove clears both flags, so once the wave flag is handled the floor check that
            // follows no longer fires.
            if (m_NowPlayMode == "Normal")
            {
                if (m_BeginGoToNextWave)
                {
                    CloseMove();
                    CSStageManager.Instance.ChangeWaveStep2();
                }
                if (m_BeginGoToNextFloor)
                {
                    CloseMove();
                    CSStageManager.Instance.ChangeFloorFinishStep1();
                }
            }
            else if(m_NowPlayMode == "Death")
            {
                
                // Death mode hands off on every spline end, whichever flag was set.
                CloseMove();
                CSDeathModeStageManger.Instance.ChangeSpline();
            }
			else if(m_NowPlayMode == "PvP")
			{
                if (m_BeginGoToNextWave)
                {
                    CloseMove();
                    CSPvPStageManager.Instance.ChangeWaveStep3();
                }
                if (m_BeginGoToNextFloor)
                {
                    CloseMove();
                    CSPvPStageManager.Instance.ChangeFloorFinishStep1();
                }
			}
			else if(m_NowPlayMode == "Tutorial")
			{
				
			}
		}
	}

	/// <summary>
	/// Ends spline movement; Update stops calling UniSplineMove.
	/// </summary>
	void CloseMove()
	{
		m_BeginGoToNextFloor = false;
        m_BeginGoToNextWave = false;
	}

	/// <summary>
	/// Hidden cube from Awake, shared by the spline look-ahead and the camera-turn request as the
	/// goal holder.
	/// </summary>
	GameObject m_NullGameObject;

	System.Action m_TweenFPSCam_To_SomeTargetCallback;
	GameObject m_TweenCamTarget;
	bool m_IsTweenCamToTarget = false;
	/// <summary>
	/// Read when each wall finishes loading, so the value at that moment applies.
	/// </summary>
	bool m_IsEnableObstacle = false;

	/// <summary>
	/// Loads the same prefab twice; the first callback makes the right wall, the second the left.
	/// </summary>
	public void SpawnInvisibleWall(bool _IsEnableObstacle)
	{
		m_IsEnableObstacle = _IsEnableObstacle;
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InvisibleWall", "UIPanels", true, LoadingWallCallBack1);
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InvisibleWall", "UIPanels", true, LoadingWallCallBack2);
	}

	void LoadingWallCallBack1(GameObject _Panel)
    {
        m_InvisibleWall1 = _Panel;
        SetWall(m_InvisibleWall1, true);
    }
    void LoadingWallCallBack2(GameObject _Panel)
    {
        m_InvisibleWall2 = _Panel;
        SetWall(m_InvisibleWall2, false);
    }
	void SetWall(GameObject Panel,bool IsRight)
	{
		// One unit behind the player, yawed to the edge of the camera's yaw range; with BaseYaw 90
		// and m_YawRange 60, right is 150 and left 30.
		Panel.transform.position = this.transform.position -this.transform.forward;
		vp_FPCamera FpsCamera = m_FPCamera.GetComponent<vp_FPCamera>();
		if(IsRight)
		{
			Panel.transform.FindChild("PlayerInvisibleWall").gameObject.name = "PlayerInvisibleWall_R";
			Panel.transform.localEulerAngles = new Vector3(0f,FpsCamera.BaseYaw + FpsCamera.m_YawRange,0f);
		}
		else
		{
			Panel.transform.FindChild("PlayerInvisibleWall").gameObject.name = "PlayerInvisibleWall_L";
			Panel.transform.localEulerAngles = new Vector3(0f,FpsCamera.BaseYaw - FpsCamera.m_YawRange,0f);
		}
		// With obstacles off the walls still exist but are inactive, so DestroyInvisibleWall can
		// still remove them.
		if(m_IsEnableObstacle == false)
		{
			Panel.SetActive(false);
		}
		
	}

	public void DestroyInvisibleWall()
	{
		GameObject.DestroyObject(m_InvisibleWall1);
		GameObject.DestroyObject(m_InvisibleWall2);
	}
	public void SetAudioListenerActive(bool Active)
	{
		if(m_AudioListener != null)
		{
			m_AudioListener.enabled = Active;
		}
	}
	/// <summary>
	/// Heals by _HP, capped at MaxHealth, and refreshes the health icon.
	/// </summary>
	public void AddPlayerHP(float _HP)
	{
        // Example: MaxHealth 100, current 90, adding 20 gives 100.
        Debug.Log("AddPlayerHP    HP : " + _HP);

		vp_PlayerDamageHandler damageHandler = GetComponent<vp_PlayerDamageHandler>();
		float maxHP = damageHandler.MaxHealth;
		
		damageHandler.m_CurrentHealth += _HP;
		if(damageHandler.m_CurrentHealth > maxHP)
		{
			damageHandler.m_CurrentHealth = maxHP;
		}
		
		CSGameManager.Instance.GetUI().ChangeHealthIcon(damageHandler.m_CurrentHealth);
	}
	public void FillPlayerHP()
	{
		Debug.Log("FillPlayerHP  ");
		vp_PlayerDamageHandler damageHandler = GetComponent<vp_PlayerDamageHandler>();
		
		damageHandler.m_CurrentHealth = damageHandler.MaxHealth;
		
		CSGameManager.Instance.GetUI().ChangeHealthIcon(damageHandler.m_CurrentHealth);
	}
	/// <summary>
	/// The end time is measured from now; Update calls Shield(false, 0) once it passes.
	/// </summary>
	public void Shield(bool _Enable, float _ShieldTime)
	{
        Debug.Log("Shield    time : " + _ShieldTime);
		m_ShieldTimeLimit = _ShieldTime + Time.time;
		m_IsShield = _Enable;
	}
	
	/// <summary>
	/// Slows every zombie on the current Normal floor or Death module; other modes do nothing. Null
	/// entries and zombies lacking the script are skipped.
	/// </summary>
	public void WeakenZombie(float _Time, float _Coefficient)
	{
        Debug.Log("WeakenZombie    time : " + _Time + "  Coefficient : " + _Coefficient);
		if(this.m_NowPlayMode == "Normal")
		{
			CSFloorSystemScript fSystem = CSStageManager.Instance.GetNowFloorObj().GetComponent<CSFloorSystemScript>();
			List<GameObject> zombieList = fSystem.GetZombieArray();
			if(zombieList.Count == 0)
			{
				return;
			}

			for(int i=0; i<zombieList.Count; i++)
			{
				GameObject Zombie = zombieList[i];
				if(Zombie != null)
				{
					CSZombieBaseScript zombieScript = Zombie.GetComponent<CSZombieBaseScript>();
					if(zombieScript != null)
					{
						zombieScript.SlowDownZombie(_Time, _Coefficient);
					}
				}
			}
		}
		if(this.m_NowPlayMode == "Death")
		{
			CSDeathModeSpawnZombieManager DeathFSystem = CSDeathModeStageManger.Instance.GetNowModuleObj().GetComponent<CSDeathModeSpawnZombieManager>();
			List<GameObject> zombieList = DeathFSystem.GetZombieArray();
			if(zombieList.Count == 0)
			{
				return;
			}
			
			for(int i=0; i<zombieList.Count; i++)
			{
				GameObject Zombie = zombieList[i];
				if(Zombie != null)
				{
					CSZombieBaseScript zombieScript = Zombie.GetComponent<CSZombieBaseScript>();
					if(zombieScript != null)
					{
						zombieScript.SlowDownZombie(_Time, _Coefficient);
					}
				}
			}
			
		}
	}


	/// <summary>
	/// _Mode chooses "SlowDown" or "LowDownDamage"; any other string leaves zombies alone.
	/// </summary>
	public void WeakenZombie(float _Time, float _Coefficient, string _Mode)
	{
        Debug.Log("WeakenZombie    time : " + _Time + "  Coefficient : " + _Coefficient);
		if(m_NowPlayMode == "Normal")
		{
			CSFloorSystemScript fSystem = CSStageManager.Instance.GetNowFloorObj().GetComponent<CSFloorSystemScript>();
			List<GameObject> zombieList = fSystem.GetZombieArray();
			if(zombieList.Count == 0)
			{
				return;
			}
			
			for(int i=0; i<zombieList.Count; i++)
			{
				GameObject Zombie = zombieList[i];
				if(Zombie != null)
				{
					CSZombieBaseScript zombieScript = Zombie.GetComponent<CSZombieBaseScript>();
					if(zombieScript != null)
					{
						if(_Mode == "SlowDown")
						{
							zombieScript.SlowDownZombie(_Time, _Coefficient);
						}
						else if(_Mode == "LowDownDamage")
						{
							zombieScript.LowerZombieDamage(_Time, _Coefficient);
						}
					}
				}
			}
		}
		if(m_NowPlayMode == "Death")
		{
			CSDeathModeSpawnZombieManager DeathFSystem = CSDeathModeStageManger.Instance.GetNowModuleObj().GetComponent<CSDeathModeSpawnZombieManager>();
			List<GameObject> zombieList = DeathFSystem.GetZombieArray();
			if(zombieList.Count == 0)
			{
				return;
			}
			
			for(int i=0; i<zombieList.Count; i++)
			{
				GameObject Zombie = zombieList[i];
				if(Zombie != null)
				{
					CSZombieBaseScript zombieScript = Zombie.GetComponent<CSZombieBaseScript>();
					if(zombieScript != null)
					{
						if(_Mode == "SlowDown")
						{
							zombieScript.SlowDownZombie(_Time, _Coefficient);
						}
						else if(_Mode == "LowDownDamage")
						{
							zombieScript.LowerZombieDamage(_Time, _Coefficient);
						}
					}
				}
			}
			
		}
	}


	/// <summary>
	/// With coefficient 1.5 for 10 seconds, GetAdditionPlayerAttackDamageBaseValue returns 1.5
	/// until Time.time passes now + 10, then Update sets it back to 1.
	/// </summary>
	public void AdditionPlayerAttackDamage(bool _Enable, float _Time, float _Coefficient)
	{
        Debug.Log("AdditionPlayerAttackDamage  " + _Enable +"  time : " + _Time + "  Coefficient : " + _Coefficient);
		m_AdditionPlayerAttackDamageTimeLimit = _Time + Time.time;
		m_AdditionPlayerAttackDamageBaseValue = _Coefficient;
		m_IsAdditionPlayerAttackDamage = _Enable;
	}
	public void AdditionPlayerAttackSpeed(bool _Enable, float _Time, float _Coefficient)
	{
		Debug.Log("AdditionPlayerAttackSpeed  " + _Enable +"  time : " + _Time + "  Coefficient : " + _Coefficient);
		m_AdditionPlayerAttackSpeedTimeLimit = _Time + Time.time;
		m_AdditionPlayerAttackSpeedBaseValue = _Coefficient;
		m_IsAdditionPlayerAttackSpeed = _Enable;
	}

}
