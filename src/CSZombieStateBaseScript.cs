/*
 * Zombie that chases the Player-tagged object on the nav mesh and switches between walking,
 * idling, attacking, eating and dying. Update calls the loop method for the current state, and
 * each OnEnter method sets the animator flags and the new state. Every transition first sets the
 * state to NONE, which Update ignores. DieOnEnter sets no state, so death leaves the zombie in
 * NONE and the death step runs once. Damage lowers health and plays a hit reaction on top of the
 * current state; the loop methods see health at zero and start dying.
 */
using UnityEngine;

public class CSZombieStateBaseScript : vp_DamageHandler
{
	public enum ZOMBIE_STATE
	{
		NONE = 0,
		WALK,
		RUN,
		ATTACK,
		IDLE,
		DIE,
		EAT,
	};

	public ZOMBIE_STATE m_State;

	/// <summary>
	/// True from HitOnEnter until HitOnLeave, so hits during the reaction do not restart it.
	/// </summary>
	private bool m_IsHitting;  //現在是否正在擊中
	/// <summary>
	/// Makes the zombie eat instead of attack on arrival, and lengthens the delay before removal
	/// after death.
	/// </summary>
	public bool m_IsCollisionEatObject;  //是否已經撞到要拿來吃的物件
	public int m_ZombieDamage = 1;

	public GameObject target;

	private Animator m_anim;
	private UnityEngine.NavMeshAgent m_navMeshAgent = new UnityEngine.NavMeshAgent();	

	//血滴特效的設定值
	public GameObject[] m_ExplosionBloodParticalEffect;

	//---------------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();

		m_navMeshAgent = GetComponent<UnityEngine.NavMeshAgent>();
		m_anim = GetComponent<Animator>();
		// The scene needs an object tagged Player, since WalkOnEnter reads its position right
		// away.
		target = GameObject.FindGameObjectWithTag("Player");

		// Every zombie starts out walking toward the player.
		WalkOnEnter();
	}
	
	//---------------------------------------------------------------------------
	void OnDestroy()
	{
		m_navMeshAgent = null;
		m_anim = null;
		target = null;
	}

	//---------------------------------------------------------------------------
	void Update()
	{
		if (m_State == ZOMBIE_STATE.WALK)
		{
			WalkOnLoop();
		}
		if (m_State == ZOMBIE_STATE.ATTACK)
		{
			AttackOnLoop();
		}
		if (m_State == ZOMBIE_STATE.IDLE)
		{
			IdleOnLoop();
		}
		if (m_State == ZOMBIE_STATE.EAT)
			EatOnLoop();
	}

	//---------------------------------------------------------------------------
	void IdleOnEnter()
	{
		m_navMeshAgent.enabled = true;
		// Setting the destination to its own position stops movement, while the agent stays
		// enabled for the path checks in IdleOnLoop.
		m_navMeshAgent.destination = transform.position;			//等於自己的Position 停止位移
		m_anim.applyRootMotion = true;
		m_anim.SetBool("Run", false);
		m_anim.SetBool("Idle", true);
		m_anim.SetBool("Attack", false);
		m_State = ZOMBIE_STATE.IDLE;
	}

	//---------------------------------------------------------------------------
	void IdleOnLoop()
	{
		if (m_CurrentHealth <= 0.0f)
		{
			m_State = ZOMBIE_STATE.NONE;
			DieOnEnter();
		}
		else
		{
			if (m_navMeshAgent.enabled == true)
			{
				// Idling ends once a complete path to the target exists.
				NavMeshPath navMeshPath = new NavMeshPath();
				m_navMeshAgent.CalculatePath(target.transform.position, navMeshPath);
				if (navMeshPath.status == NavMeshPathStatus.PathComplete)	// target is reachable
				{
					m_State = ZOMBIE_STATE.NONE;
					WalkOnEnter();
				}
			}
		}
	}

	//---------------------------------------------------------------------------
	void WalkOnEnter()
	{
		m_navMeshAgent.enabled = true;
		m_navMeshAgent.destination = target.transform.position;
		m_anim.applyRootMotion = true;
		m_anim.SetBool("Run", true);
		m_anim.SetBool("Idle", false);
		m_anim.SetBool("Attack", false);
		m_anim.SetBool("Eat", false);
		m_State = ZOMBIE_STATE.WALK;
	}

	//---------------------------------------------------------------------------
	void WalkOnLoop()
	{
		if (m_CurrentHealth <= 0.0f)
		{
			m_State = ZOMBIE_STATE.NONE;
			DieOnEnter();
		}
		else
		{
			//玩家死掉 殭屍不要做任何事
			if (!CSPlayerControllerScript.Instance.IsDead)
			{
				// Nothing changes while the player is dead.
				float distance = Vector3.Distance(transform.position, target.transform.position);

				if (m_navMeshAgent.enabled == true)
				{
					NavMeshPath navMeshPath = new UnityEngine.NavMeshPath();
					m_navMeshAgent.CalculatePath(target.transform.position, navMeshPath);
					// The destination is refreshed every frame, so the zombie follows a moving
					// target.
					m_navMeshAgent.destination = target.transform.position;

					if (navMeshPath.status == NavMeshPathStatus.PathInvalid || 
						navMeshPath.status == NavMeshPathStatus.PathPartial)		// target is unreachable
					{

						m_State = ZOMBIE_STATE.NONE;
						IdleOnEnter();
					}
					else if (distance <= m_navMeshAgent.stoppingDistance + 0.2f)	// target is reachable and trying to attack
					{
                        // Within stoppingDistance + 0.2 the zombie stops walking; with a stopping
                        // distance of 1.5 it attacks or eats at 1.7 or closer.
                        if (m_IsCollisionEatObject == true)
                        {
                            m_State = ZOMBIE_STATE.NONE;
                            EatOnEnter();
                        }
                        else
                        {
                            m_State = ZOMBIE_STATE.NONE;
                            AttackOnEnter();
                        }
					}
				}
			}
		}
	}

	//---------------------------------------------------------------------------
	void AttackOnEnter()
	{
		m_anim.SetBool("Run", false);
		m_anim.SetBool("Idle", false);
		m_anim.SetBool("Attack", true);
		m_anim.applyRootMotion = true;
		m_State = ZOMBIE_STATE.ATTACK;
	}

	//---------------------------------------------------------------------------
	void AttackOnLoop()
	{
		// Turns smoothly toward the target at a rate of 10 times the frame time, copying the x
		// component of the current rotation into the new one.
		Quaternion rot = Quaternion.LookRotation(target.transform.position - transform.position);
		rot.x = transform.rotation.x;
		transform.rotation = Quaternion.Slerp (transform.rotation, rot, Time.deltaTime * 10);
		
		if (m_CurrentHealth <= 0.0f)
		{
			m_State = ZOMBIE_STATE.NONE;
			DieOnEnter();
		}
		else
		{
			//玩家死掉 殭屍不要做任何事
			if (!CSPlayerControllerScript.Instance.IsDead)
			{
				float distance = Vector3.Distance(transform.position, target.transform.position);

				// Uses the same 0.2 margin as WalkOnLoop, so the zombie walks again once the
				// target moves out of reach.
				if (distance > m_navMeshAgent.stoppingDistance + 0.2f)
				{
					m_State = ZOMBIE_STATE.NONE;
					WalkOnEnter();
				}
			}
		}
	}

	//---------------------------------------------------------------------------
	void DieOnEnter()
	{
		m_navMeshAgent.enabled = false;
		m_anim.applyRootMotion = false;
		m_anim.SetBool("Attack", false);
		m_anim.SetBool("Run", false);
		m_anim.SetBool("Idle", false);
		m_anim.SetBool("Hit", false);
		m_anim.SetBool("Eat", false);

		// The int overload gives 0..9: values 6..9 play "Death" and 0..5 play "Death2".
		float DieTypeRandomValue = UnityEngine.Random.Range(0, 10);

		if (DieTypeRandomValue > 5.0f)
		{
			m_anim.SetBool("Death", true);
		}
		else
		{
			m_anim.SetBool("Death2", true);
		}

		//播完才移除, 避免有時殭屍跑太快看不到死掉動作
        if (m_IsCollisionEatObject == true)
        {
            // Removal waits for the death animation: 8 seconds after eating, otherwise 3.4
            // seconds.
            Invoke("FadeOut", 8.0f);
        }
        else
        {
		    Invoke("FadeOut", 3.4f);
        }

		// Each death adds 100 points and one kill.
		CSGameManager.Instance.AddScore(100);
		CSGameManager.Instance.AddKillZombieCount();
	}

	//---------------------------------------------------------------------------
	void FadeOut()
	{
		Destroy(this.gameObject);
	}

	//---------------------------------------------------------------------------
	public override void Damage(float damage)
	{
		base.Damage(damage);
		// After the base handler runs, health is lowered by the damage and capped at MaxHealth.
		m_CurrentHealth = Mathf.Min(m_CurrentHealth - damage, MaxHealth);
		HitOnEnter();
	}

	//---------------------------------------------------------------------------
	public void HitOnEnter()
	{
		if (m_IsHitting == false)
		{
			m_IsHitting = true;
			// The agent is disabled, so the zombie stands still during the hit reaction.
			m_navMeshAgent.enabled = false;

			//無奈原因, 只好多做判斷...
			var stateInfo = m_anim.GetCurrentAnimatorStateInfo(0);  //ref animacontoller
			// A hit while the layer-0 animator state is "Zombie_Laye.Eat" recovers after 1.2
			// seconds; otherwise it recovers after 1.5.
			if (stateInfo.nameHash == Animator.StringToHash("Zombie_Laye.Eat"))
			{
				//撥放一個受傷動畫
				m_anim.SetBool("Hit", true);
				Invoke("HitOnLeave", 1.2f);
			}
			else
			{
				m_anim.SetBool("Hit", true);
				Invoke("HitOnLeave", 1.5f);
			}
		}
	}
	
	//---------------------------------------------------------------------------
	void HitOnLeave()
	{
		// A dead zombie keeps the agent off and m_IsHitting true, so later hits start no new
		// reaction.
		if(m_anim.GetBool("Death") == false && m_CurrentHealth > 0)
		{
			m_navMeshAgent.enabled = true;
			m_navMeshAgent.destination = target.transform.position;
			m_anim.SetBool("Hit", false);
			m_IsHitting = false;
		}
	}

	//---------------------------------------------------------------------------
	public void EatOnEnter()
	{
		m_anim.applyRootMotion = false;
		m_anim.SetBool("Run", false);
		m_anim.SetBool("Idle", false);
		m_anim.SetBool("Eat", true);
		m_State = ZOMBIE_STATE.EAT;
	}

	//---------------------------------------------------------------------------
	public void EatOnLoop()
	{
		// Health at zero starts dying, but the rest of this pass still runs.
		if (m_CurrentHealth <= 0.0f)
		{
			m_State = ZOMBIE_STATE.NONE;
			DieOnEnter();
		}

		if(target != null)
		{
			Quaternion rot = Quaternion.LookRotation(target.transform.position - transform.position);
			rot.x = transform.rotation.x;
			rot.z = transform.rotation.z;
			transform.rotation = Quaternion.Slerp (transform.rotation, rot, Time.deltaTime * 10);
		}
        
        if (target != null)
		{
			// Schedules WhenZombieEatBait only when none is pending, so a bite lands every 2
			// seconds while eating.
			if (!IsInvoking("WhenZombieEatBait"))
			{
				Invoke("WhenZombieEatBait", 2.0f);
			}
		}
        else
		{
			if (!IsInvoking("WhenZombieEatBait"))
			{
				CancelInvoke("WhenZombieEatBait");
			}

			// Once the target is gone, the zombie targets the player again, drops the eating flag
			// and walks.
			target = GameObject.FindGameObjectWithTag("Player");
            m_IsCollisionEatObject = false;
            m_State = ZOMBIE_STATE.NONE;
			WalkOnEnter();
		}
        
	}

	//---------------------------------------------------------------------------
	public void WhenZombieEatBait()
	{
		if (target != null)
		{
			// Only a target tagged Food takes bite damage, and it must carry CSBaitBulletScript.
			if(target.tag == "Food")
			{
				CSBaitBulletScript baitObj = target.GetComponent<CSBaitBulletScript>();
				baitObj.BeHurt(m_ZombieDamage);
			}
		}
	}

	//---------------------------------------------------------------------------
	public void CreateBlood(Vector3 _vPos, string _Weapon)
	{
		//生成血滴
		if (_Weapon == "Grenade")
		{
			// Grenade blood ignores the passed position and spawns one unit above the zombie's
			// origin; other weapons spawn nothing here.
			_vPos = transform.position;
			_vPos.y = _vPos.y + 1;
			
			// Picks a random effect index from 0 to Length - 1; with 3 effects, Range(0, 2.9)
			// floors to 0, 1 or 2. The effect is parented to the zombie so it follows it.
			GameObject tmpBloodEffectExp = Instantiate(m_ExplosionBloodParticalEffect[Mathf.FloorToInt(Random.Range(0.0f, m_ExplosionBloodParticalEffect.Length - 0.1f))] , _vPos, transform.rotation) as GameObject;
			tmpBloodEffectExp.transform.parent = transform;
		}
	}


}
