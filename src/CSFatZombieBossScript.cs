/*
 * Runs a boss that winds up, holds a slowed strike while bull's-eye marks are shown, then recovers
 * and leaps backward before walking in again. Clearing every mark during the strike sends it to
 * DIZZY, which also ends in the leap; otherwise AttackFinish deals damage and leads to ATTACK_END.
 * The leap is moved by a CharacterController under its own gravity. It ends by snapping to the
 * landing point, shaking the camera by distance and spawning a ground effect. In the tutorial, the
 * first strike that lands deals 90% of the player's max health and then pauses the game for a
 * tutorial step.
 */
using UnityEngine;

public class CSFatZombieBossScript : CSZombieBossBaseScript {
	// 控制器
	public CharacterController m_CharacterController;

	// 向後跳的目的位址
	protected Vector3 m_JumpDestination;
	// 向後跳的速度
	protected Vector3 m_JumpDirection;

	// 教學時是否已扣過血
	private bool m_IsTutorialHP;

	// 重力
	public float m_Gravity = 10f;
	// 重力倍增效果，用來下墜的
	public float m_GravityMultiplier = 10f;
	// 向後跳的垂直速度
	public float m_JumpVeritcalVelocity = 15f;
	// 落地晃動攝影機距離
	public float m_ShakeRadius = 10f;
	// 落地晃動攝影機的力量
	public float m_ShakePower = 0.5f;

    //=========================================================
    // 初始化
    //=========================================================	
    protected override void Awake()
    {
        base.Awake();
    }
	
	// 註冊狀態進入離開方法
	protected override void RegisterEnterLeaveFunction()
	{
		// After the base registration, the four added states get handlers here.
		base.RegisterEnterLeaveFunction();
		
		m_OnEnterStates[(int)ZOMBIE_STATE.JUMP_BACKWARD] = OnEnterJumpBackward;
		m_OnEnterStates[(int)ZOMBIE_STATE.ATTACK_BEGIN] = OnEnterAttackBegin;	
		m_OnEnterStates[(int)ZOMBIE_STATE.ATTACK_END] = OnEnterAttackEnd;
		m_OnEnterStates[(int)ZOMBIE_STATE.DIZZY] = OnEnterDizzy;

		m_OnLeavetates[(int)ZOMBIE_STATE.JUMP_BACKWARD] = OnLeaveJumpBackward;
		m_OnLeavetates[(int)ZOMBIE_STATE.ATTACK_BEGIN] = OnLeaveAttackBegin;		
		m_OnLeavetates[(int)ZOMBIE_STATE.ATTACK_END] = OnLeaveAttackEnd;
		m_OnLeavetates[(int)ZOMBIE_STATE.DIZZY] = OnLeaveDizzy;
	}
    //=========================================================
    // 執行
    //=========================================================	
    protected override void Start()
	{
		base.Start ();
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
		
		// After the base update, only the four states added here get a tick from this override.
		if (m_State == ZOMBIE_STATE.JUMP_BACKWARD)
		{
			JumpBackward();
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

	//=========================================================
	// 狀態
	//=========================================================	
	//-----------------------------
	// 移動狀態
	//-----------------------------	
	protected override void OnEnterMove()
	{
		base.OnEnterMove();
	}
	
	protected override void Move()
	{
		// Ramps m_Speed up by one unit per second up to m_MoveSpeed; the arrival check below uses
		// it to predict this frame's step.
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
			// Reaching stopping distance starts ATTACK_BEGIN, or EAT when m_IsEatBait is set; an
			// unreachable target drops the boss to IDLE.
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
	
	//-----------------------------
	// 向後跳狀態
	//-----------------------------
	private void OnEnterJumpBackward()
	{
		vp_FPCamera FPCamera = m_MainCamera.GetComponent<vp_FPCamera>();
		
		m_NavAgent.enabled = true;
		
		// 距離3~4.5
		float distance = Random.Range(3f, 4.5f);
		// The landing point lies 3 to 4.5 units straight behind the current facing: 4 units back
		// from (0,0,0) facing +z gives (0,0,-4).
		m_JumpDestination = transform.position - transform.forward * distance;
		
		m_NavObstacle.enabled = false;
		m_NavAgent.enabled = false;
		m_CharacterController.enabled = true;
		
		// Launch speed upward; with the default gravity of 10 and velocity 15, the rise lasts 1.5
		// seconds.
		m_JumpDirection.y = m_JumpVeritcalVelocity;
		m_Timer = 0;
		m_Animator.SetBool("Jump", true);
	}
	
	private void JumpBackward()
	{
		m_Timer += Time.deltaTime;
		float velcocity = m_JumpDirection.y;
		// Horizontal velocity is the whole remaining offset, applied below with a factor of 2.5,
		// so it shrinks as the boss nears the landing point: 4 units away it moves at 10 units per
		// second.
		m_JumpDirection = m_JumpDestination - transform.position;
		m_JumpDirection.y = velcocity;
		
		// 向上
		if (m_JumpDirection.y >= 0f)
		{
			// Rising uses plain gravity; the animator is frozen if the boss is still rising after
			// 1.66 seconds.
			m_JumpDirection.y -= m_Gravity * Time.deltaTime;
			if (m_Timer >= 1.66f)
			{
				m_Animator.speed = 0f;
			}
		}
		
		// 向下
		else if (transform.position.y >= m_JumpDestination.y + 1f)
		{
			// Falling uses gravity times m_GravityMultiplier, 100 per second per second with the
			// defaults, until the boss is within 1 unit above the landing height; the animator
			// runs again.
			m_JumpDirection.y -= m_Gravity * m_GravityMultiplier * Time.deltaTime;
			m_Animator.speed = 1f;
		}
		
		// 落地
		else
		{
			// Landing snaps exactly onto the destination, removing the last gap of up to 1 unit
			// and any horizontal error.
			transform.position = m_JumpDestination;
			
			vp_FPCamera FPCamera = m_MainCamera.GetComponent<vp_FPCamera>();
			// Shake falls off linearly with camera distance: radius 10 and power 0.5 at 4 units
			// give percent 0.6 and power 0.3; at 10 units or more there is no shake.
			float percent = 1f - Vector3.Distance(transform.position, m_MainCamera.gameObject.transform.position) / m_ShakeRadius;
			float power = percent * m_ShakePower;
			if (percent > 0)
			{
				FPCamera.DoBomb(new Vector3(1, -10, 1) * power, 1f, 2f);
			}
			// The effect loads asynchronously, and LoadEffectFinish places it at the landing
			// point.
			CSLoadingGameObject.LoadPrefabAndInstanceByAsync("JumpOnGroundExplosionEffect", "Zombie", true, LoadEffectFinish, null);
			
			ChangeState(ZOMBIE_STATE.MOVE);
		}
		
		// For the first 0.36 seconds the boss only turns and does not move, though gravity already
		// slows the vertical speed, from 15 to 11.4 with the defaults. After that the stored
		// velocity is applied, scaled by 2.5.
		if (m_Timer >= 0.36f)
		{
			m_CharacterController.Move(m_JumpDirection * Time.deltaTime * 2.5f);
		}
		else
		{
			Vector3 rayDir = transform.position - m_JumpDestination;
			rayDir.Normalize();
			// Turns toward the direction from the landing point to the boss, which is its starting
			// facing, because the point lies straight behind.
			transform.forward = Vector3.Slerp(transform.forward, rayDir, 1f * Time.deltaTime);
		}
	}

	// 跳躍撞地產生的特效panel
	private void LoadEffectFinish(GameObject _Panel)
	{
		_Panel.transform.position = m_JumpDestination;
	}
	
	private void OnLeaveJumpBackward()
	{
		m_Timer = 0;
		m_Animator.SetBool("Jump", false);
	}
	
	//-----------------------------
	// 攻擊動作前狀態
	//-----------------------------
	private void OnEnterAttackBegin()
	{
		m_NavObstacle.enabled = true;
		m_NavAgent.enabled = false;
		// Wind-up lasts 0.6 seconds with the agent off and the obstacle on, while AttackBegin
		// brakes and turns toward the target.
		OnDoInvoke("AttackBeginFinish", 0.6f);

		m_Animator.SetInteger("Attack", 1);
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
		
		for (int i = 0; i < m_BullEyeShowCount; ++i)
		{
			// Rerolls until it draws an inactive eye, so each shown mark is distinct; this needs
			// at least m_BullEyeShowCount eyes.
			int index = Random.Range(0, m_ZombieBullEye.Length);
			while (m_ZombieBullEye[index].m_IsActive == true)
			{
				index = Random.Range(0, m_ZombieBullEye.Length);
			}
			ShowBullEyeMark(index);
		}
		
		// The strike window is 0.2 divided by the animator speed: 1 second in the tutorial at 0.2,
		// and 20 seconds otherwise at 0.01.
		if (CSTutorialManager.Instance.IsInTutorial() == true)
		{
			m_Animator.speed = 0.2f;
		}
		else
		{
			m_Animator.speed = 0.01f;
		}
		m_Animator.SetInteger("AttackStep", 2);
		
		OnDoInvoke("AttackFinish", 0.2f / m_Animator.speed);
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
		
		// Clearing every mark first sends the boss to DIZZY; OnLeaveAttack then cancels the
		// pending AttackFinish, so no damage is dealt.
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

	private void DoTutorial()
	{
		// From here on, strikes deal normal m_AttackDamage even in the tutorial.
		m_IsTutorialHP = true;

		// 關閉換武器按鈕
		CSGameUIManager.Instance.m_EasyTouch.gameObject.SetActive(false);
		// Pauses the game and makes the player invincible for the tutorial step, and passes
		// SetCanUseItem to the tutorial manager to enable the item button.
		CSGameManager.s_IsPause = true;
		CSPlayerControllerScript.Instance.m_Invincible = true;
		CSTutorialManager.Instance.Click();
		CSTutorialManager.Instance.DoTutorial(SetCanUseItem);
	}

	private void SetCanUseItem()
	{
		// 教學開始可以按選單上的道具鈕
		CSGameUIManager.Instance.m_IsTutorialCanUseItem = true;
	}
	
	protected override void AttackFinish()
	{
		if ((m_Distance <= m_NavAgent.stoppingDistance + 0.1f) && 
			(CSPlayerControllerScript.Instance != null))
		{
			// The first tutorial strike in reach deals 90% of the player's max health and starts
			// DoTutorial 2 seconds later. m_IsTutorialHP is set only when DoTutorial runs.
			if (CSTutorialManager.Instance.IsInTutorial() == true && m_IsTutorialHP == false)
			{
				vp_PlayerDamageHandler playerDamage = CSPlayerControllerScript.Instance.GetComponent<vp_PlayerDamageHandler>();
				CSPlayerControllerScript.Instance.OnPlayerDamage(playerDamage.MaxHealth * 0.9f);
				OnDoInvoke("DoTutorial", 2f);
			}
			else
			{
				CSPlayerControllerScript.Instance.OnPlayerDamage(m_AttackDamage);
			}
		}
		ChangeState(ZOMBIE_STATE.ATTACK_END);
	}
	
	private void OnEnterAttackEnd()
	{
		m_Animator.speed = 1f;
		m_Animator.SetInteger("AttackStep", 3);
		// Recovery lasts 0.43 seconds before the backward leap.
		OnDoInvoke("AttackEndFinish", 0.43f);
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
		// Every recovery ends in the backward leap, whatever the distance to the player.
		ChangeState(ZOMBIE_STATE.JUMP_BACKWARD);
	}

	// DIZZY
	private void OnEnterDizzy()
	{
		m_Animator.SetInteger("IsDizzy", 1);
		OnDoInvoke("DizzyFinish", 3f);
	}
	
	private void Dizzy()
	{
	}
	
	private void OnLeaveDizzy()
	{
		// Cancelling here keeps a pending DizzyFinish from firing after the boss has already left
		// DIZZY.
		OnCancelInvoke("DizzyFinish");
		m_Animator.SetInteger("IsDizzy", 0);
	}
	
	private void DizzyFinish()
	{
		// Dizziness also ends in the backward leap rather than a direct return to MOVE.
		ChangeState(ZOMBIE_STATE.JUMP_BACKWARD);
	}	
	
	private void OnDestroy()
	{
		RemoveAllBullEye();
	}
}
