/*
 * Runs a two-phase boss on top of the base zombie state machine. In phase one it walks in, swings
 * a single attack and flinches on each hit. The first hit that leaves health at or below 80% of
 * max but above zero switches it to phase two through FAKE_DIE. In phase two, hits go to
 * DamageBullEye instead of flinching, and each attack shows fresh bull's-eye marks and slows the
 * animation. Clearing all the marks sends it into HIT.
 */
using UnityEngine;

public class CSCuteZombieBossScript : CSZombieBossBaseScript {
	// 狀態是否為靶心
	protected bool m_IsBullEyeState;

	// 階段
	public PHASE_TYPE m_PhaseType;				

	//=========================================================
	// 初始化
	//=========================================================	
	// 註冊狀態進入離開方法
	protected override void RegisterEnterLeaveFunction()
	{
		// After the base registration, only FAKE_DIE gets handlers here; the other states use the
		// base table or the overrides below.
		base.RegisterEnterLeaveFunction();

		m_OnEnterStates[(int)ZOMBIE_STATE.FAKE_DIE] = OnEnterFakeDie;
		
		m_OnLeavetates[(int)ZOMBIE_STATE.FAKE_DIE] = OnLeaveFakeDie;
	}

	//=========================================================
	// 事件
	//=========================================================	
	// 執行延遲方法
	protected override void OnDoInvoke(string methodName, float time)
	{
		// 確認是否有這method，有的話就略過
		if (!IsInvoking(methodName))
		{
			// Skips scheduling when a call with this name is already pending, so repeats neither
			// stack nor restart the timer.
			Invoke(methodName, time);
		}		
	}

	// 執行取消延遲方法
	protected override void OnCancelInvoke(string methodName)
	{  
		// 確認是否有這method，有的話就取消
		if (IsInvoking(methodName))
		{
			CancelInvoke(methodName);
		}
	}	

	//=========================================================
	// 攻擊	
	//=========================================================	
	protected override void Update()
	{
		// 血條更新
		base.Update();
		
		// After the base update, the state that is current gets its per-frame tick.
		if (m_State == ZOMBIE_STATE.MOVE)
		{
			Move();
		}
		else if (m_State == ZOMBIE_STATE.ATTACK)
		{
			Attack();
		}
		else if (m_State == ZOMBIE_STATE.HIT)
		{
			Hit();
		}
		else if (m_State == ZOMBIE_STATE.FAKE_DIE)
		{
			FakeDie();
		}
		else if (m_State == ZOMBIE_STATE.DIE)
		{
			Die();
		}
	}

	/// <summary>
	/// 僵屍受到傷害的方法
	/// </summary>
	public override void Damage(float damage)
	{
		// 無敵模式
		if (CSGameManager.s_IsInvincibleZombie == true)
		{
			return;
		}

		// Hits are ignored during FAKE_DIE, so the phase change cannot be interrupted or repeated
		// by further damage.
		if (m_State == ZOMBIE_STATE.FAKE_DIE)
		{
			return;
		}

		// 這裡扣除防禦力
		damage -= m_Defense;
		
		// 這裡做傷害的動作
		DamageJob(damage);

		// 加入判斷是否為主武器，兩種射中武器都算主武器
		if (CSGameManager.Instance.m_NowWeaponPart == 0 || CSGameManager.Instance.m_NowWeaponPart == 1)
		{
			CSGameManager.Instance.AddShootZombieCount();
		}

		// 進入階段二就轉換至靶心狀態
		if (m_PhaseType == PHASE_TYPE.PHASE_1)
		{
			// With m_MaxHealth 1000, a hit leaving 790 sets phase two and FAKE_DIE, while one
			// leaving 850 only flinches. A hit leaving 0 or less also lands in HIT here, and the
			// death check below then replaces it with DIE.
			if ((m_CurrentHealth <= m_MaxHealth * 0.8f) &&
				(m_CurrentHealth > 0))
			{
				m_PhaseType = PHASE_TYPE.PHASE_2;
				ChangeState(ZOMBIE_STATE.FAKE_DIE);
			}
			else
			{
				ChangeState(ZOMBIE_STATE.HIT);
			}
		}
		else if (m_PhaseType == PHASE_TYPE.PHASE_2)
		{
            DamageBullEye();
		}

		if (m_CurrentHealth <= 0)
		{
			// 正在播放DIE動畫或準備回收就離開，不在做動作
			if (m_State == ZOMBIE_STATE.DIE ||
				m_State == ZOMBIE_STATE.FADEOOUT ||
				m_State == ZOMBIE_STATE.RECYCLE)
			{
				// Keeps the kill counters from being added again by hits that land while the boss
				// is already dying, fading out or being recycled.
				return;
			}

			CSGameManager.Instance.AddKillZombieCount();
			CSGameManager.Instance.AddKillZombieBossCount();

			ChangeState(ZOMBIE_STATE.DIE);
		}
	}

	// MOVE
	protected override void OnEnterMove()
	{
		base.OnEnterMove();
	}

	protected override void Move()
	{
		if (m_Speed < m_MoveSpeed)
		{
			m_Speed += Time.deltaTime;
		}
		else if (m_Speed > m_MoveSpeed)
		{
			m_Speed = m_MoveSpeed;
		}

		m_NavAgent.destination = m_Target.transform.position;

		NavMeshPath NavPath = new NavMeshPath();
		m_NavAgent.CalculatePath(m_Target.transform.position, NavPath);
		if ((NavPath.status == NavMeshPathStatus.PathInvalid) ||
			(NavPath.status == NavMeshPathStatus.PathPartial))
		{
			ChangeState(ZOMBIE_STATE.IDLE);
		}
		else if (m_Distance - m_Speed * Time.deltaTime <= m_NavAgent.stoppingDistance)
		{
			if (m_IsEatBait)
			{
				ChangeState(ZOMBIE_STATE.EAT);
			}
			else
			{
				// Phase one swings straight from MOVE with no wind-up state.
				ChangeState(ZOMBIE_STATE.ATTACK);
			}
		}
	}
	
	protected override void OnLeaveMove()
	{
		base.OnLeaveMove();
	}

	// ATTACK
	protected override void OnEnterAttack()
	{
		if (m_PhaseType == PHASE_TYPE.PHASE_1)
		{
			m_Animator.SetInteger("Attack", 1);
		}
		else if (m_PhaseType == PHASE_TYPE.PHASE_2)
		{
			// Phase two clears old marks and draws distinct inactive ones, which needs at least
			// m_BullEyeShowCount eyes. It picks swing 1 or 2, since the integer upper bound is
			// excluded, and slows the animator to a tenth to give time for clearing the marks.
			RemoveAllBullEye();
			m_Animator.SetInteger("Attack", Random.Range(1, 3));

			for (int i = 0; i < m_BullEyeShowCount; ++i)
			{
				int index = Random.Range(0, m_ZombieBullEye.Length);
				while (m_ZombieBullEye[index].m_IsActive == true)
				{
					index = Random.Range(0, m_ZombieBullEye.Length);
				}
				ShowBullEyeMark(index);
			}
			m_IsBullEyeState = true;
            m_Animator.speed = 0.1f;
		}
    }
	
	protected override void Attack()
	{
		// Slerps facing toward the target at ten times deltaTime per frame.
		transform.forward = Vector3.Slerp(transform.forward, m_Target.transform.position - transform.position, Time.deltaTime * 10f);

		// Marks are checked only during a phase-two attack; clearing them all sends the boss to
		// HIT instead of letting the swing finish.
		if (m_IsBullEyeState == true)
		{
			bool isClear = true;
			foreach (ZombieBullEye eye in m_ZombieBullEye)
			{
				if (eye.m_IsActive == true)
				{
					isClear = false;
				}
			}

			if (isClear == true)
			{
				m_Animator.SetInteger("Attack", 0);
				ChangeState(ZOMBIE_STATE.HIT);
            }
        }
	}
	
	protected override void OnLeaveAttack()
	{
		// Resets the flag and animator speed whatever the phase, so the 0.1 slowdown never
		// outlives the attack.
		m_Animator.SetInteger("Attack", 0);
		m_IsBullEyeState = false;
		m_Animator.speed = 1f;
	}

	protected void OnBullEyeStateEnd()
	{
		// Does nothing outside ATTACK. With the flag cleared before the marks are removed, Attack
		// stops checking them, so the boss stays in ATTACK until OnAttackFinish.
		if (m_State != ZOMBIE_STATE.ATTACK)
		{
			return;
		}

		m_IsBullEyeState = false;
		m_Animator.speed = 1f;
		RemoveAllBullEye();
	}

	protected void OnAttackFinish()
	{
		// Ignored outside ATTACK. Damage needs the player within stopping distance plus 0.1, and
		// the boss goes to ATTACK_AWAIT either way.
		if (m_State != ZOMBIE_STATE.ATTACK)
		{
			return;
		}

		if ((m_Distance <= m_NavAgent.stoppingDistance + 0.1f) && 
			(CSPlayerControllerScript.Instance != null))
		{
			CSPlayerControllerScript.Instance.OnPlayerDamage(m_AttackDamage);
		}
		ChangeState(ZOMBIE_STATE.ATTACK_AWAIT);
	}	

	protected override void OnEnterHit()
	{
		// Root motion moves the flinch while the agent is off and the obstacle on; OnLeaveHit
		// turns root motion back off.
		m_Animator.applyRootMotion = true;
		m_Speed = 0;
		m_NavObstacle.enabled = true;
		m_NavAgent.enabled = false;

		m_Animator.SetBool("IsHit", true);
	}
	
	protected override void Hit()
	{
	}
	
	protected override void OnLeaveHit()
	{
		m_Animator.applyRootMotion = false;
		m_Animator.SetBool("IsHit", false);
	}
	
	protected void OnHitFinish()
	{
		// Phase one resumes the chase, while phase two waits in ATTACK_AWAIT.
		if (m_PhaseType == PHASE_TYPE.PHASE_1)
		{
			ChangeState(ZOMBIE_STATE.MOVE);
		}
		else if (m_PhaseType == PHASE_TYPE.PHASE_2)
		{
			ChangeState(ZOMBIE_STATE.ATTACK_AWAIT);
		}
	}
	
	private void OnEnterFakeDie()
	{
		m_Animator.SetBool("FakeDeath", true);
	}
	
	private void FakeDie()
	{
	}
	
	private void OnLeaveFakeDie()
	{
		m_Animator.SetBool("FakeDeath", false);
	}

	protected void OnChangePhaseFinish()
	{
		// Leaves FAKE_DIE for MOVE; Damage has already set phase two.
		ChangeState(ZOMBIE_STATE.MOVE);
	}

	// DIE
	protected override void OnEnterDie()
	{
		m_Animator.SetBool("Death", true);
		m_Animator.speed = 1f;
		m_Speed = 0;
		m_NavAgent.enabled = false;
		gameObject.collider.enabled = false;
		
		// After 4.5 seconds DieFinish moves the boss on to FADEOOUT.
		OnDoInvoke("DieFinish", 4.5f);
	}
	
	protected override void Die()
	{
	}
	
	protected override void OnLeaveDie()
	{
		m_Animator.SetBool("Death", false);
	}
	
	private void DieFinish()
	{
		ChangeState(ZOMBIE_STATE.FADEOOUT);
	}
	
	private void OnDestroy()
	{
		RemoveAllBullEye();
    }

	//=========================================================
	// 類別成員	
	//=========================================================	
	// 階段
	public enum PHASE_TYPE
	{
		PHASE_1,
		PHASE_2,
    }
}
