/*
 * Drives a boss zombie through a sidestep slide, wind-up, slowed strike, recovery and dizzy cycle
 * on top of the base zombie state machine. Enter and leave handlers are plugged into the base
 * tables, Update ticks the added states, and timed transitions run through Invoke by method name,
 * so each scheduled name must match a private method here. A typical loop is MOVE, ATTACK_BEGIN,
 * then ATTACK with bull's-eye marks shown and the animation slowed. From there it goes to DIZZY if
 * every mark is cleared, or to ATTACK_END when AttackFinish fires, and then back to MOVE_SLIDE or
 * MOVE.
 */
using UnityEngine;

public class CSButcherZombieBossScript : CSZombieBossBaseScript {
	// 控制器
	public CharacterController m_CharacterController;	

	public CSButcherZombieBossScript()
	{
	}

	protected override void Awake()
	{
		base.Awake();	
	}

	// 註冊狀態進入離開方法
	protected override void RegisterEnterLeaveFunction()
	{
		base.RegisterEnterLeaveFunction();

		m_OnEnterStates[(int)ZOMBIE_STATE.MOVE_SLIDE] = OnEnterMoveSlide;
		m_OnEnterStates[(int)ZOMBIE_STATE.ATTACK_BEGIN] = OnEnterAttackBegin;	
		m_OnEnterStates[(int)ZOMBIE_STATE.ATTACK_END] = OnEnterAttackEnd;
		m_OnEnterStates[(int)ZOMBIE_STATE.DIZZY] = OnEnterDizzy;		

		m_OnLeavetates[(int)ZOMBIE_STATE.MOVE_SLIDE] = OnLeaveMoveSlide;
		m_OnLeavetates[(int)ZOMBIE_STATE.ATTACK_BEGIN] = OnLeaveAttackBegin;		
		m_OnLeavetates[(int)ZOMBIE_STATE.ATTACK_END] = OnLeaveAttackEnd;
		m_OnLeavetates[(int)ZOMBIE_STATE.DIZZY] = OnLeaveDizzy;
	}

	// 執行延遲方法
	protected override void OnDoInvoke(string methodName, float time)
	{
		// 確認是否有這method，有的話就略過
		if (!IsInvoking(methodName))
		{
			// Skips scheduling when a call with this name is already pending, so a repeated
			// request neither stacks a second call nor restarts the timer.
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
		
	/// <summary>
	/// After the base update, only the four states added here get a tick from this override.
	/// </summary>
	protected override void Update()
	{
		// 血條更新
		base.Update();
		
		if (m_State == ZOMBIE_STATE.MOVE_SLIDE)
		{
			MoveSlide();
		}
		else if (m_State == ZOMBIE_STATE.ATTACK_BEGIN)
		{
			AttackBegin();
		}
		else if (m_State == ZOMBIE_STATE.ATTACK_END)
		{
			AttackEnd();
		}
		else if (m_State == ZOMBIE_STATE.DIZZY)
		{
			Dizzy();
		}
	}		
	
	// MOVE
	protected override void OnEnterMove()
	{
		base.OnEnterMove();
	}

	protected override void Move()
	{
		// Ramps m_Speed up by one unit per second until it reaches m_MoveSpeed; any overshoot is
		// clamped on the next frame.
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
		// An unreachable or only partly reachable target drops the boss to IDLE. Otherwise it
		// stops once the distance left after this frame's step is within stopping distance:
		// distance 2.1, speed 3 and deltaTime 0.05 give 1.95, which is within a stopping distance
		// of 2.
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
				ChangeState(ZOMBIE_STATE.ATTACK_BEGIN);
			}
		}
	}

	protected override void OnLeaveMove()
	{
		base.OnLeaveMove();
	}

	// MOVE_SLIDE
	private void OnEnterMoveSlide()
	{
		m_NavAgent.enabled = false;
		m_NavObstacle.enabled = false;

		// Integer Random.Range excludes its upper bound, so MoveSide is 1 or 2, which MoveSlide
		// reads as right or left.
		m_Animator.SetFloat("MoveSide", Random.Range(1, 3));
		m_Speed = 0.85f;
		m_Timer = 0;
		// The slide lasts a random 2 to 5 seconds, counted up in m_Timer by MoveSlide before
		// returning to MOVE.
		m_TimeOffset = Random.Range(2f, 5f);
	}

	private void MoveSlide()
	{
		transform.LookAt(m_Target.transform.position);

		// The exact float comparisons hold because MoveSide is only ever set to whole numbers; the
		// 0 set on leaving moves nothing.
		if (m_Animator.GetFloat("MoveSide") == 1f)
		{
			m_CharacterController.Move(transform.right * m_Speed * Time.deltaTime);
		}
		else if (m_Animator.GetFloat("MoveSide") == 2f)
		{
			m_CharacterController.Move(-transform.right * m_Speed * Time.deltaTime);
		}

		m_Timer += Time.deltaTime;
		if (m_Timer >= m_TimeOffset)
		{
			ChangeState(ZOMBIE_STATE.MOVE);
		}
	}
	
	private void OnLeaveMoveSlide()
	{
		m_Timer = 0;
		m_Animator.SetFloat("MoveSide", 0);
	}

	// ATTACK
	private void OnEnterAttackBegin()
	{
		m_NavObstacle.enabled = true;
		m_NavAgent.enabled = false;

		// Picks attack 1, 2 or 3, which waits 0.95, 0.35 or 0.5 seconds before ATTACK; the Attack
		// parameter keeps the choice for the strike and recovery timings.
		int attackCase = Random.Range(1, 4);
		if (attackCase == 1)
		{
			OnDoInvoke("AttackBeginFinish", 0.95f);
		}
		else if (attackCase == 2)
		{
			OnDoInvoke("AttackBeginFinish", 0.35f);
		}
		else if (attackCase == 3)
		{
			OnDoInvoke("AttackBeginFinish", 0.5f);
		}

		m_Animator.SetInteger("Attack", attackCase);
		m_Animator.SetInteger("AttackStep", 1);
	}

	private void AttackBegin()
	{
		if (m_Speed > 0)
		{
			// Brakes at 2.5 units per second per second, flooring at zero on the frame after it
			// drops below.
			m_Speed -= Time.deltaTime * 2.5f;
		}
		else
		{
			m_Speed = 0;
		}
			
		Quaternion rotate = Quaternion.LookRotation(m_Target.transform.position - transform.position);
		rotate.x = transform.rotation.x;
		rotate.z = transform.rotation.z;
		transform.rotation = Quaternion.Slerp(transform.rotation, rotate, Time.deltaTime * 10f);
	}

	private void OnLeaveAttackBegin()
	{
		// Cancels the pending AttackBeginFinish so a boss that left this state some other way is
		// not later pulled into ATTACK.
		OnCancelInvoke("AttackBeginFinish");
		m_Animator.SetInteger("AttackStep", 0);
	}

	private void AttackBeginFinish()
	{
		ChangeState(ZOMBIE_STATE.ATTACK);
	}

	protected override void OnEnterAttack()
	{
		RemoveAllBullEye();

		// Rerolls until it draws an inactive eye, so each shown mark is distinct; this needs at
		// least m_BullEyeShowCount eyes.
		for (int i = 0; i < m_BullEyeShowCount; ++i)
		{
			int index = Random.Range(0, m_ZombieBullEye.Length);
			while (m_ZombieBullEye[index].m_IsActive == true)
			{
				index = Random.Range(0, m_ZombieBullEye.Length);
			}
			ShowBullEyeMark(index);
		}

		// At animator speed 0.05 the delays stretch twenty-fold: attacks 1 and 2 strike after 0.6
		// / 0.05 = 12 seconds and attack 3 after 0.2 / 0.05 = 4 seconds, which is the window for
		// clearing the marks.
		m_Animator.speed = 0.05f;
		m_Animator.SetInteger("AttackStep", 2);

		if (m_Animator.GetInteger("Attack") == 1)
		{
			OnDoInvoke("AttackFinish", 0.6f / m_Animator.speed);
		}
		else if (m_Animator.GetInteger("Attack") == 2)
		{
			OnDoInvoke("AttackFinish", 0.6f / m_Animator.speed);
		}
		else if (m_Animator.GetInteger("Attack") == 3)
		{
			OnDoInvoke("AttackFinish", 0.2f / m_Animator.speed);
		}
	}

	protected override void Attack()
	{
		Quaternion rotate = Quaternion.LookRotation(m_Target.transform.position - transform.position);
		rotate.x = transform.rotation.x;
		rotate.z = transform.rotation.z;
		transform.rotation = Quaternion.Slerp(transform.rotation, rotate, Time.deltaTime * 10f);

		bool isClear = true;
		foreach (ZombieBullEye eye in m_ZombieBullEye)
		{
			if (eye.m_IsActive == true)
			{
				isClear = false;
			}
		}

		// Clearing every mark before AttackFinish fires sends the boss to DIZZY; OnLeaveAttack
		// then cancels the pending AttackFinish, so no damage is dealt.
		if (isClear == true)
		{
			m_Animator.SetInteger("Attack", 0);
			ChangeState(ZOMBIE_STATE.DIZZY);
		}
	}

	protected override void OnLeaveAttack()
	{
		RemoveAllBullEye();
		OnCancelInvoke("AttackFinish");
		m_Animator.speed = 1f;
		m_Animator.SetInteger("AttackStep", 0);
	}

	protected override void AttackFinish()
	{
		// Damage lands only while the player is within stopping distance plus a 0.1 margin; the
		// boss moves to ATTACK_END either way.
		if ((m_Distance <= m_NavAgent.stoppingDistance + 0.1f) &&
			(CSPlayerControllerScript.Instance != null))
		{
			CSPlayerControllerScript.Instance.OnPlayerDamage(m_AttackDamage);
		}
		ChangeState(ZOMBIE_STATE.ATTACK_END);
	}

	private void OnEnterAttackEnd()
	{
		m_Animator.speed = 1f;
		m_Animator.SetInteger("AttackStep", 3);
		// Recovery takes 1 second for attacks 1 and 2 and 1.6 seconds for attack 3, read back from
		// the Attack parameter set at wind-up.
		if (m_Animator.GetInteger("Attack") == 1)
		{
			OnDoInvoke("AttackEndFinish", 1f);
		}
		else if (m_Animator.GetInteger("Attack") == 2)
		{
			OnDoInvoke("AttackEndFinish", 1f);
		}
		else if (m_Animator.GetInteger("Attack") == 3)
		{
			OnDoInvoke("AttackEndFinish", 1.6f);
		}
	}

	private void AttackEnd()
	{
		Quaternion rotate = Quaternion.LookRotation(m_Target.transform.position - transform.position);
		rotate.x = transform.rotation.x;
		rotate.z = transform.rotation.z;
		transform.rotation = Quaternion.Slerp(transform.rotation, rotate, Time.deltaTime * 10f);
	}

	private void OnLeaveAttackEnd()
	{
		m_Animator.SetInteger("Attack", 0);
		m_Animator.SetInteger("AttackStep", 0);
		OnCancelInvoke("AttackEndFinish");
	}

	private void AttackEndFinish()
	{
		// A player still in reach gets a sidestep slide; otherwise the boss walks back in.
		if (m_Distance <= m_NavAgent.stoppingDistance + 0.1f)
		{
			ChangeState(ZOMBIE_STATE.MOVE_SLIDE);
		}
		else
		{
			ChangeState(ZOMBIE_STATE.MOVE);
		}
	}

	// DIZZY
	private void OnEnterDizzy()
	{
		m_Animator.SetInteger("IsDizzy", 1);

		// After 3.1 seconds DizzyFinish sends the boss into MOVE_SLIDE.
		OnDoInvoke("DizzyFinish", 3.1f);
	}

	private void Dizzy()
	{
	}

	private void OnLeaveDizzy()
	{
		m_Animator.SetInteger("IsDizzy", 0);
	}

	private void DizzyFinish()
	{
		ChangeState(ZOMBIE_STATE.MOVE_SLIDE);
	}

	// 側移時碰到玩家隱形牆就改變側移方向
	private void OnTriggerEnter(Collider other)
	{
		// Only during a slide: touching an object whose name contains PlayerInvisibleWall_R forces
		// MoveSide 1 (along transform.right), and one containing PlayerInvisibleWall_L forces 2
		// (along -transform.right).
		if (m_State == ZOMBIE_STATE.MOVE_SLIDE)
		{
			if (other.gameObject.name.Contains("PlayerInvisibleWall_R"))
			{
				m_Animator.SetFloat("MoveSide", 1);
			}
			else if (other.gameObject.name.Contains("PlayerInvisibleWall_L"))
			{
				m_Animator.SetFloat("MoveSide", 2);
			}
		}
	}
	
	private void OnDestroy()
	{
		// Removes any marks still shown when the boss object is destroyed.
		RemoveAllBullEye();
	}
}
