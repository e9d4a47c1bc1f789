/*
 * Drives a boss zombie through the base class's state machine and adds three states of its own:
 * retreat, summon and wait-for-minions. Update dispatches the per-frame bodies of those three
 * states. An ordinary attack shows bull's-eye markers and slows the animator, and clearing every
 * marker sends the boss into HIT; a spew attack launches a reused projectile instead. A surviving
 * boss then retreats to a reachable random point and either summons minions or spews. After a
 * summon it waits until the area's zombie list shrinks before moving again. m_Target is swapped to
 * a retreat helper object and restored on leaving RETREAT, and m_IsSpewAttack is set in Retreat,
 * read by OnEnterAttack and cleared by OnLeaveAttack.
 */
using UnityEngine;
using System.Collections.Generic;

//娜娜的Script
public class CSNanaZombieBossScript : CSZombieBossBaseScript
{
    #region 參數
    //帶走玩家的目標點
    protected GameObject m_RetreatPoint;
    
    //是否用噴射攻擊
    protected bool m_IsSpewAttack;

    //噴在玩家視角的靶
    protected bool m_IsBullEyeState;

    //噴吐物
    public GameObject m_Spew;

    //召喚的小喪屍
    public List<GameObject> m_Minions = new List<GameObject>();
     
    //預計生成小喪屍的數量
    protected int m_SpawnMinionNum = 5;
    #endregion

    #region 方法
    /// <summary>
    /// The base class fills its tables first, then the three boss-only states are added, so
    /// ChangeState can run their handlers on each transition.
    /// </summary>
    protected override void RegisterEnterLeaveFunction()
    {
        base.RegisterEnterLeaveFunction();
        m_OnEnterStates[(int)ZOMBIE_STATE.RETREAT] = OnEnterRetreat;
        m_OnEnterStates[(int)ZOMBIE_STATE.SUMMON] = OnEnterSummon;
        m_OnEnterStates[(int)ZOMBIE_STATE.WAIT_MINIONATK] = OnEnterWaitMinionAtk;

        m_OnLeavetates[(int)ZOMBIE_STATE.RETREAT] = OnLeaveRetreat;
        m_OnLeavetates[(int)ZOMBIE_STATE.SUMMON] = OnLeaveSummon;
        m_OnLeavetates[(int)ZOMBIE_STATE.WAIT_MINIONATK] = OnLeaveWaitMinionAtk;
    }

    protected override void Start()
    {
        base.Start();

        // The spew object loads asynchronously, and m_Spew stays null until LoadSpewComplete runs,
        // so OnSpew relies on the load having finished.
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("ZombieSpew", "Zombie", 
                                                    true, LoadSpewComplete, null);
    }

    /// <summary>
    /// The single loaded instance is kept hidden here and reused for every spew, with OnSpew
    /// repositioning and reactivating it.
    /// </summary>
    void LoadSpewComplete(GameObject Spew)
    {
        m_Spew = Spew;
        m_Spew.SetActive(false);
    }

    /// <summary>
    /// Scheduling is skipped when the method is already pending, so repeated calls never stack
    /// several invocations of the same method.
    /// </summary>
    protected override void OnDoInvoke(string methodName, float time)
    {
        if (!IsInvoking(methodName))
        {
            Invoke(methodName, time);
        }
    }

    protected override void OnCancelInvoke(string methodName)
    {
        if (IsInvoking(methodName))
        {
            CancelInvoke(methodName);
        }
    }

    /// <summary>
    /// The base update runs first, then the three boss-only states get their per-frame bodies here.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (m_State == ZOMBIE_STATE.RETREAT)
        {
            Retreat();
        }
        else if(m_State == ZOMBIE_STATE.SUMMON)
        {
            Summon();
        }
        else if (m_State == ZOMBIE_STATE.WAIT_MINIONATK)
        {
            WaitMinionAtk();
        }
    }
    #region 移動
    protected override void OnEnterMove()
    {
        base.OnEnterMove();
    }

    protected override void Move()
    {
        // Speed grows by one unit per second toward m_MoveSpeed and is clamped if it ends up above
        // it.
        if(m_Speed < m_MoveSpeed)
        {
            m_Speed += Time.deltaTime;
        }
        else if (m_Speed > m_MoveSpeed)
        {
            m_Speed = m_MoveSpeed;
        }

        m_NavAgent.destination = m_Target.transform.position;

        NavMeshPath nvPath = new NavMeshPath();
        m_NavAgent.CalculatePath(m_Target.transform.position, nvPath);
        // A missing or partial path drops the boss to IDLE. Otherwise it arrives when this frame's
        // step would reach stopping distance: with m_Distance 2.05, speed 3 and deltaTime 0.02,
        // 2.05 - 0.06 = 1.99, which is at most a stopping distance of 2, so it switches to EAT if
        // bait was taken or ATTACK if not.
        if (nvPath.status == NavMeshPathStatus.PathInvalid ||
            nvPath.status == NavMeshPathStatus.PathPartial)
        {
            ChangeState(ZOMBIE_STATE.IDLE);
        }
        else if (m_Distance - m_Speed * Time.deltaTime <= m_NavAgent.stoppingDistance)
        {
            if(m_IsEatBait)
            {
                ChangeState(ZOMBIE_STATE.EAT);
            }
            else
            {
                ChangeState(ZOMBIE_STATE.ATTACK);
            }
        }
    }

    protected override void OnLeaveMove()
    {
        base.OnLeaveMove();
    }
    #endregion

    #region 攻擊
    protected override void OnEnterAttack()
    {
        // Markers left from an earlier attack are cleared before new ones are chosen.
        RemoveAllBullEye();

        if(m_IsSpewAttack)
        {
            // The value 3 selects the spew animation; integer Random.Range excludes its upper
            // bound, so a normal attack gets 1 or 2.
            m_Animator.SetInteger("Attack", 3);
        }
        else
        {        
            m_Animator.SetInteger("Attack", Random.Range(1, 3));

            // Each of the m_BullEyeShowCount markers is picked by re-rolling a random index until
            // it lands on a marker that is not yet active, so no marker is shown twice.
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
            // While the markers are up, the attack animation runs at a tenth of normal speed.
            m_Animator.speed = 0.1f;
        }
    }

    protected override void Attack()
    {
        // Each frame the boss turns 10 × deltaTime of the way toward the target.
        transform.forward = Vector3.Slerp(transform.forward, 
                                        m_Target.transform.position - transform.position,Time.deltaTime * 10);

        // During the marker phase, once every marker is inactive the attack is cancelled and the
        // boss goes to HIT.
        if (m_IsBullEyeState)
        {
            bool mNoActive = true;
            foreach (ZombieBullEye mData in m_ZombieBullEye)
            {
                if (mData.m_IsActive == true)
                {
                    mNoActive = false;
                }
            }

            if(mNoActive)
            {
                m_Animator.SetInteger("Attack", 0);
                ChangeState(ZOMBIE_STATE.HIT);
            }
        }
    }

    protected override void OnLeaveAttack()
    {
        // All attack flags and the animator speed are reset, so the next attack is a normal one
        // unless Retreat sets m_IsSpewAttack again.
        m_IsSpewAttack = false;
        m_IsBullEyeState = false;
        m_Animator.SetInteger("Attack", 0);
        m_Animator.speed = 1.0f;
    }

    /// <summary>
    /// 鎖定結束時
    /// </summary>
    protected void OnBullEyeStateEnd()
    {
        // This is ignored outside ATTACK; otherwise it ends the marker phase and lets the attack
        // play at full speed with no markers left.
        if (m_State != ZOMBIE_STATE.ATTACK)
            return;

        m_IsBullEyeState = false;
        m_Animator.speed = 1.0f;
        RemoveAllBullEye();
    }

    /// <summary>
    /// 攻擊結束時
    /// </summary>
    protected void OnAttackFinish()
    {
        if (m_State != ZOMBIE_STATE.ATTACK)
            return;  

        // Melee damage lands only within stopping distance plus 0.1 and only for a non-spew
        // attack, because a spew's damage is carried by the spew object.
        if (m_Distance <= (m_NavAgent.stoppingDistance+0.1f) &&
            m_IsSpewAttack == false)
        {
            if(CSPlayerControllerScript.Instance)
                CSPlayerControllerScript.Instance.OnPlayerDamage(m_AttackDamage);
        }

        // Either way, the attack ends in ATTACK_AWAIT.
        ChangeState(ZOMBIE_STATE.ATTACK_AWAIT);
    }

	//噴射攻擊
	protected void OnSpew()
	{
        if (m_State != ZOMBIE_STATE.ATTACK)
            return;

        // Damage and target are copied into the spew component before it is placed at the head,
        // facing the boss's forward, and activated.
        CSZombieSpewScript mSpew = m_Spew.GetComponent<CSZombieSpewScript>();
        mSpew.m_Damage = m_AttackDamage;
        mSpew.m_Target = m_Target;

        m_Spew.transform.position = m_ZombieHead.transform.position;
        m_Spew.transform.forward = transform.forward;
        m_Spew.SetActive(true);
	}
    #endregion
    #region 攻擊之間的等待
    protected override void OnEnterAttackAwait()
    {
        base.OnEnterAttackAwait();
    }

    protected override void AttackWait()
    {
        base.AttackWait();
    }

    protected override void OnLeaveAttackAwait()
    {
        base.OnLeaveAttackAwait();
    }
    #endregion
    #region 受傷
    protected override void OnEnterHit()
    {
        // During the hit, root motion moves the body and navigation switches from agent to
        // obstacle; OnEnterRetreat switches the two back.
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
        // Only a boss with health left retreats; at zero health this leaves the state unchanged.
        if (m_CurrentHealth > 0)
        {
            ChangeState(ZOMBIE_STATE.RETREAT);
        }
    }
    #endregion

    #region 撤退
    void OnEnterRetreat()
    {
        vp_FPCamera FPCamScript = m_MainCamera.GetComponent<vp_FPCamera>();

        m_NavAgent.enabled = true;
        m_NavObstacle.enabled = false;
        // Up to 51 candidate points are tried. Each lies 7 to 8.5 units away at the boss's height,
        // in a direction turned m_YawRange from the invisible wall's forward and then by a random
        // angle within ±m_YawRange. The first candidate with a complete path is used, and the 51st
        // is used regardless.
        for (int i = 0; i <= 50; ++i)
        {
            float RandomDegree = Random.Range(-FPCamScript.m_YawRange , FPCamScript.m_YawRange);

            Vector3 RayDirection = Quaternion.Euler(0, FPCamScript.m_YawRange, 0) *
                                   CSPlayerControllerScript.Instance.m_InvisibleWall2.transform.forward;
            RayDirection = Quaternion.Euler(0, RandomDegree, 0) * RayDirection;


            float mDistance = Random.Range(7.0f, 8.5f);
            Vector3 mPoint = RayDirection * mDistance;
            mPoint += transform.position;
            mPoint.y = transform.position.y;

            NavMeshPath nvPath = new NavMeshPath();
            m_NavAgent.CalculatePath(mPoint, nvPath);
            if ((nvPath.status != NavMeshPathStatus.PathInvalid &&
                nvPath.status != NavMeshPathStatus.PathPartial) ||
                i == 50)
            {
                // Any earlier retreat point is destroyed, so only one helper object exists, and
                // m_Target points at it until OnLeaveRetreat restores the player.
                GameObject RTPoint = new GameObject();
                if (m_RetreatPoint != null)
                {
                    Destroy(m_RetreatPoint);
                }

                m_RetreatPoint = RTPoint;
                m_RetreatPoint.transform.position = mPoint;
                m_RetreatPoint.name = "_NewPoint";
                m_Target = m_RetreatPoint;

                m_NavAgent.destination = m_Target.transform.position;
                // m_Distance is set now, so Retreat's arrival check has a value for this target.
                m_Distance = Vector3.Distance(transform.position, m_Target.transform.position);
                break;
            }
        }

        
        m_Animator.SetBool("IsRetreat", true);
    }

    void Retreat()
    {
        // This uses the same acceleration as Move, but speed is capped at a fixed 5.
        if(m_Speed < 5)
        {
            m_Speed += Time.deltaTime;
        }
        else if (m_Speed > 5)
        {
            // An overshoot past 5 is clamped back to 5.
            m_Speed = 5;
        }

        m_NavAgent.destination = m_Target.transform.position;

        NavMeshPath nvPath = new NavMeshPath();
        m_NavAgent.CalculatePath(m_Target.transform.position, nvPath);
        // An unreachable point falls back to MOVE, and leaving RETREAT switches m_Target back to
        // the player.
        if (nvPath.status == NavMeshPathStatus.PathInvalid ||
            nvPath.status == NavMeshPathStatus.PathPartial)
        {
            ChangeState(ZOMBIE_STATE.MOVE);
        }
        else if (m_Distance - m_Speed * Time.deltaTime <= m_NavAgent.stoppingDistance)
        {
          
            // On arrival there are even odds of a summon or a spew attack. m_IsSpewAttack must be
            // set before ChangeState, because OnEnterAttack reads it.
            if (Random.Range(0, 2) == 0)
            {
                ChangeState(ZOMBIE_STATE.SUMMON);
            }
            else
            {
                m_IsSpewAttack = true;
                ChangeState(ZOMBIE_STATE.ATTACK);
            }
        }
       
    }

    void OnLeaveRetreat()
    {
        // The target is found again by the Player tag, which undoes the swap to the retreat point.
        m_Target = GameObject.FindGameObjectWithTag("Player");
        m_NavAgent.destination = m_Target.transform.position;
        m_Animator.SetBool("IsRetreat", false);
    }
    #endregion
    #region 召喚
    void OnEnterSummon()
    {
        m_Speed = 0;
        m_Timer = 0;
        // The summon animation gets 1.5 seconds before the minions spawn.
        m_TimeOffset = 1.5f;
        m_Minions.Clear();
        //先播動畫再生成小喪屍
        m_Animator.SetBool("IsSummon", true);               
    }
    void Summon()
    {
        transform.forward = (m_Target.transform.position - transform.position).normalized;

        // The summon animation plays for m_TimeOffset seconds before the minions come.
        m_Timer += Time.deltaTime;
        if (m_Timer < m_TimeOffset)
        {
            return;
        }

        List<CSSpawnZombieData> SpawnZombieList = new List<CSSpawnZombieData>();
        // The minions stand in a row 2 units ahead of the boss. With the default 5, i = 0..4 gives
        // right offsets 2, 1, 0, -1 and -2, and each kind is Zombie1 to Zombie3.
        for (int i = 0; i < m_SpawnMinionNum; ++i)
        {
            CSSpawnZombieData mData = new CSSpawnZombieData();

            mData.m_ZombieKind = "Zombie" + Random.Range(1, 4).ToString();
            mData.m_EffectKind = "SpawnMinionFX";
            Vector3 mPos = transform.position;
            mPos += transform.forward * 2;
            mPos += transform.right * 2;
            mPos -= transform.right* i ;
            mData.m_ZombiePos = mPos;
            mData.m_EffectPos = mPos;

            SpawnZombieList.Add(mData);
        }

        CSGameManager.Instance.SpawnZombie(SpawnZombieList);

        // Spawning happens in one frame once the timer is up, then the boss moves straight on
        // to waiting.
        ChangeState(ZOMBIE_STATE.WAIT_MINIONATK);
    }
    void OnLeaveSummon()
    {
        // The timer is reset here as well, so a summon cut short does not carry its time into the
        // next one.
        m_Timer = 0;
        m_Animator.SetBool("IsSummon", false);
    }
    #region 等待小喪屍攻擊
    void OnEnterWaitMinionAtk()
    {
        m_Animator.SetBool("IsWaitMinion", true);
    }
    void WaitMinionAtk()
    {
        // Each play mode reads the zombie list from its own manager, and the boss moves again once
        // that list has at most one entry. Any other mode string leaves the boss waiting.
        if (CSPlayerControllerScript.Instance.m_NowPlayMode == "Normal")
        {
            if (CSStageManager.Instance.GetNowFloorObj().
                GetComponent<CSFloorSystemScript>().GetZombieArray().Count <= 1)
            {
                ChangeState(ZOMBIE_STATE.MOVE);
            }
        }

        else if(CSPlayerControllerScript.Instance.m_NowPlayMode == "Death")
        {
            if (CSDeathModeStageManger.Instance.GetNowModuleObj().
                GetComponent<CSDeathModeSpawnZombieManager>().GetZombieArray().Count <= 1)
            {
                ChangeState(ZOMBIE_STATE.MOVE);
            }
        }

        else if (CSPlayerControllerScript.Instance.m_NowPlayMode == "PvP")
        {
            if (CSPvPStageManager.Instance.GetNowFloorObj().
                GetComponent<CSPVPFloorSystemScript>().GetZombieArray().Count <= 1)
            {
                ChangeState(ZOMBIE_STATE.MOVE);
            }
        }        
    }

    void OnLeaveWaitMinionAtk()
    {
        m_Animator.SetBool("IsWaitMinion", false);
    }
    #endregion
    #endregion
    #region 死亡
    protected override void OnEnterDie()
    {
        // Death animation 1 or 2 is picked at random.
        if (Random.Range(1, 3) == 1)
        {
            m_Animator.SetFloat("Death", 1);
        }
        else
        {
            m_Animator.SetFloat("Death", 2);
        }

        // Animator speed is restored in case death came during the slowed marker phase, and after
        // 4.5 seconds DieFinish moves the boss to FADEOOUT.
        m_Animator.speed = 1.0f;
        m_Speed = 0;
        m_NavAgent.enabled = false;
        this.gameObject.collider.enabled = false;

        OnDoInvoke("DieFinish", 4.5f);
    }

    protected override void Die()
    {
    }

    protected override void OnLeaveDie()
    {
        m_Animator.SetFloat("Death", 0);
    }

    void DieFinish()
    {
        ChangeState(ZOMBIE_STATE.FADEOOUT);
    }
    #endregion

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The markers and the retreat helper object are removed as well; the helper was created
        // unparented, so it would outlive the boss.
        RemoveAllBullEye();

        if(m_RetreatPoint != null)
            Destroy(m_RetreatPoint);

    }
    #endregion
}
