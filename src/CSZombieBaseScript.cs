/*
 * Runs one zombie in a wave shooter as a state machine driven by Update. State names index two
 * lists of enter and leave callbacks, and ChangeState runs the old state's leave callback, then
 * the new state's enter callback. Each frame, Update runs the matching per-state method, and those
 * methods call ChangeState to move on. Damage and DoBodyPartHit take hits from outside and send
 * the zombie to HIT, DIE or HEADSHOTDIE. Timed steps such as attack impacts, hit recovery and
 * death use Unity's name-based Invoke. SlowDownZombie and LowerZombieDamage change stats for a set
 * time, and Update restores them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Base class of Zombie in game
/// </summary>
public class CSZombieBaseScript : vp_DamageHandler
{
    public bool m_IsZombieVisible = true; //Is zombie visible in running script and in c# script
    /// <summary>
    /// Only the alpha is used. Fade-in raises it from 0 to 1 and fade-out lowers it from 1 to 0,
    /// and each frame it is copied onto every renderer in m_ZombieAppearance.
    /// </summary>
    protected Color m_ZombieFadeColor = Color.white; //Zombie Fadein color
    protected Camera m_MainCamera; //Main camera
    /// <summary>
    /// Navigation and attacks aim at this object. Start sets it to the object tagged "Player", and
    /// leaving EAT sets it back to that object.
    /// </summary>
    public GameObject m_Target; //Chase target
    public GameObject m_Bait; //Bait target
    /// <summary>
    /// When true, Idle and AttackWait go to CRAWL instead of MOVE.
    /// </summary>
    public bool m_IsCrawl; //Is crawl

    //floats:
    public float m_AttackDamage = 1; //Attack damage
    public float m_Defense = 1; //Defense
    public float m_MoveSpeed = 1.5f; //Move speed
    public float m_AttackAwaitTime = 2; //Attack await time
    /// <summary>
    /// Current speed, which Update copies into the agent and the animator's "Speed" parameter each
    /// frame. Move raises it toward m_MoveSpeed at one unit per second, so going from 0 to 1.5
    /// takes 1.5 seconds. Attack and Eat lower it toward 0.
    /// </summary>
    public float m_Speed; //Zombie speed
    /// <summary>
    /// Straight-line distance to m_Target. Update refreshes it once per frame while m_Target is
    /// set, and the attack and arrival checks read it.
    /// </summary>
    public float m_Distance; //The distance from zombie to target
    public int m_NormalScore = 1000; //Body hit get score
    public int m_HeadShotScore = 1500; //Head shot get score
    /// <summary>
    /// Kill score is score × distance / this value. At distance 15 the full base score is paid, and
    /// closer kills pay less.
    /// </summary>
    public float m_DistanceModifier = 15; //Distance Modifier

    public bool m_IsEatBait; //Is eating bait
    public GameObject m_HeadGraph; //Zombie head iamge
    public Renderer[] m_ZombieAppearance; //Zombie appearance, body, eyes etc..
    public Renderer m_ZombieShadow; //Zombie shadow
    protected Shader m_TransparentShader; //Transparent shader
    protected Shader m_OriginShader; //Origin shader
    /// <summary>
    /// Position seen on the previous movement frame, used to detect a zombie that has not moved.
    /// </summary>
    protected Vector3 m_LastPos;
    /// <summary>
    /// Stays false until EnableNav runs, one second after Awake. Until then Update returns at once,
    /// so no state logic, fade-in included, runs during that second.
    /// </summary>
    bool m_IsFirstEnableNav;

    /// <summary>
    /// Slow-effect state. The m_Origin values hold the stats from before the effect, and Update
    /// puts them back once m_SlowEffectTimer reaches m_SlowEffectDuration.
    /// </summary>
    protected bool m_IsSlowEffected;
    protected float m_SlowEffectDuration = 5;
    protected float m_SlowEffectTimer;
    protected float m_OriginMoveSpeed;
    protected float m_OriginAttackAwaitTime;

    /// <summary>
    /// Damage-reduction state. It works the same way as the slow effect and restores
    /// m_OriginDamage.
    /// </summary>
    protected bool m_IsLowerDamageEffected;
    protected float m_LowerDamageEffectDuration = 5;
    protected float m_LowerDamageEffectTimer;
    protected float m_OriginDamage;

    public GameObject m_ZombieHead; //Zombie head
    /// <summary>
    /// True while the game is paused. The two m_Origin status fields record whether the animator
    /// and agent were enabled when the pause began.
    /// </summary>
    protected bool m_IsPause;
    protected bool m_OriginNavAgentStatus;
    protected bool m_OriginAnimatorStatus;
    /// <summary>
    /// Shared timer that several states reuse. Each enter callback that needs it resets it, and
    /// m_TimeOffset holds the random threshold chosen by the current state.
    /// </summary>
    protected float m_Timer;
    protected float m_SecTimer;
    protected float m_TimeOffset;
    protected Animator m_Animator;
    protected NavMeshAgent m_NavAgent;
    protected NavMeshObstacle m_NavObstacle;
    protected CSZombieBodyPartDamageScript.BODY_PART m_HitBodyType;
    /// <summary>
    /// Set by DoBodyPartHit when a hit deals 3 or more damage. OnEnterHit uses it to pick the heavy
    /// variant of a limb reaction.
    /// </summary>
    protected bool m_IsHeavyHit;
    public ZOMBIE_STATE m_State;
    /// <summary>
    /// Enter and leave callbacks, indexed by the integer value of ZOMBIE_STATE. ChangeState indexes
    /// these lists directly, so they must hold one entry per state, in enum order. A null entry
    /// means that state has no callback.
    /// </summary>
    public List<Action> m_OnEnterStates = new List<Action>();
    public List<Action> m_OnLeavetates = new List<Action>();
    public ZOMBIE_TYPE m_ZombieType = ZOMBIE_TYPE.NORMAL;
    
    /// <summary>
    /// Get max health
    /// </summary>
    public float m_MaxHealth {
        // Passes straight through to the MaxHealth inherited from vp_DamageHandler.
        set { MaxHealth = value; }
        get { return MaxHealth; }
    }


    /// <summary>
    /// Get nav mesh agent
    /// </summary>
    public NavMeshAgent GetNavMeshAgent {
        get { return m_NavAgent; }
    }

    /// <summary>
    /// Get zombie health rate
    /// </summary>
    /// <returns></returns>
    public float GetZombieHealthRate()
    {
        // Fraction of health left. For example, 30 current out of 120 max gives 0.25.
        return m_CurrentHealth / m_MaxHealth;
    }

    /// <summary>
    /// Set zombie data
    /// </summary>
    /// <param name="_Blood">HP Value scale</param>
    /// <param name="_Attack">ATK Value scale</param>
    /// <param name="_Defence">DEF Value scale</param>
    /// <param name="_Speed">Move Speed Value scale</param>
    /// <param name="_AttackSpeed">Attack Speed Value scale</param>
    public void SetZombieData(float _Blood, float _Attack, float _Defence, float _Speed, float _AttackSpeed)
    {
        // Multiplies the values Awake loaded from the data table. HP, attack and move speed change
        // only for factors above 0. Defense and attack wait are always multiplied, so a factor of
        // 0 sets them to zero. For example, MaxHealth 100 with _Blood 1.5 becomes 150, and current
        // health is refilled to 150.
        if (_Blood > 0) { m_MaxHealth *= _Blood; }
        if (_Attack > 0) { m_AttackDamage *= _Attack; }
        if (_Speed > 0) { m_MoveSpeed *= _Speed; }
        m_Defense *= _Defence;
        m_AttackAwaitTime *= _AttackSpeed;
        m_CurrentHealth = m_MaxHealth;
    }

    /// <summary>
    /// Slow down zombie
    /// </summary>
    /// <param name="_Duration">Duration</param>
    /// <param name="_Rate">slow rate</param>
    public void SlowDownZombie(float _Duration, float _Rate)
    {
        // The pre-slow values are stored here and restored by Update when the timer reaches
        // _Duration. A slow that comes while one is active keeps the values stored before it.
        if (!m_IsSlowEffected)
        {
            m_OriginMoveSpeed = m_MoveSpeed;
            m_OriginAttackAwaitTime = m_AttackAwaitTime;
        }
        m_MoveSpeed *= _Rate;
        m_AttackAwaitTime = m_AttackAwaitTime / _Rate;

        m_SlowEffectDuration = _Duration;
        m_SlowEffectTimer = 0;
        m_IsSlowEffected = true;
    }

    /// <summary>
    /// Lower zombie damage value
    /// </summary>
    /// <param name="_Duration">Duration</param>
    /// <param name="_Rate">Lower rate</param>
    public void LowerZombieDamage(float _Duration, float _Rate)
    {
        // The pre-effect damage is stored here and restored by Update after _Duration seconds,
        // unless an effect is already active and holds it.
        if (!m_IsLowerDamageEffected)
        {
            m_OriginDamage = m_AttackDamage;
        }
        // A _Rate below 1 lowers the damage dealt by AttackFinish and by EatBaitFinish. A second
        // call during the effect stacks on the already reduced value.
        m_AttackDamage *= _Rate;

        m_LowerDamageEffectDuration = _Duration;
        m_LowerDamageEffectTimer = 0;
        m_IsLowerDamageEffected = true;
    }

    /// <summary>
    /// Set zombie head image
    /// </summary>
    /// <param name="Pic">Image</param>
    public void SetZombieHeadGraph(Texture2D Pic)
    {
        // Does nothing when no head object is assigned. Otherwise it swaps the texture on the
        // head's material and shows the head, which Awake hid.
        if(m_HeadGraph == null) {return;}
        m_HeadGraph.renderer.material.mainTexture = Pic;
        m_HeadGraph.SetActive(true);
    }

    /// <summary>
    /// Set zombie type
    /// </summary>
    /// <param name="Type">Zombie Type</param>
    public void SetZombieType(ZOMBIE_TYPE Type)
    {
        m_ZombieType = Type;
    }

    protected virtual void Awake()
    {
        // The data ID is the object's name up to the first '(', so "Walker(Clone)" looks up
        // "Walker". These values replace the field defaults, so SetZombieData scaling lasts only
        // when it runs after Awake.
        string[] _Name = gameObject.name.Split('(');
        CSZombie _Data = CSZombieDataManager.Instance.GetDataByID(_Name[0]);
        m_MaxHealth = _Data.m_HP;
        m_AttackDamage = _Data.m_ATK;
        m_Defense = _Data.m_DEF;
        m_MoveSpeed = _Data.m_Move;
        m_AttackAwaitTime = _Data.m_Speed;
        m_Animator = gameObject.GetComponent<Animator>();

        if (m_HeadGraph)
        {
            m_HeadGraph.SetActive(false);
        }

        // The agent and obstacle are switched on one second later by name. Until then m_NavAgent
        // is unassigned and Update does nothing.
        Invoke("EnableNav", 1);
        RegisterEnterLeaveFunction();
    }
    
    /// <summary>
    /// Enable Nav Mesh
    /// </summary>
    void EnableNav()
    {
        m_NavAgent = gameObject.GetComponent<NavMeshAgent>();
        m_NavObstacle = gameObject.GetComponent<NavMeshObstacle>();

        // The obstacle is turned off before the agent is turned on. From here on, the code keeps
        // only one of them enabled: the agent while moving, and the obstacle while standing to
        // attack or take a hit.
        m_NavObstacle.enabled = false;
        m_NavAgent.enabled = true;
        m_IsFirstEnableNav = true;
        // Every arrival and attack-range check compares distance against this 1.5. Leaving EAT
        // restores it to this value.
        m_NavAgent.stoppingDistance = 1.5f; //Set nav mesh agent stopping distance.
    }

    /// <summary>
    /// Register zombie state enter leave function
    /// </summary>
    protected virtual void RegisterEnterLeaveFunction()
    {
        //Register Enter Function
        m_OnEnterStates.Add(OnEnterFadeIn); //0
        m_OnEnterStates.Add(OnEnterIdle);            //1
        m_OnEnterStates.Add(OnEnterCrawl);           //2
        m_OnEnterStates.Add(OnEnterMove);            //3
        m_OnEnterStates.Add(null);                   //4
        m_OnEnterStates.Add(null);                   //5
        m_OnEnterStates.Add(null);                   //6
        m_OnEnterStates.Add(null);                   //7
        m_OnEnterStates.Add(null);                   //8
        m_OnEnterStates.Add(null);                   //9
        m_OnEnterStates.Add(OnEnterAttack);          //10
        m_OnEnterStates.Add(null);                   //11
        m_OnEnterStates.Add(OnEnterAttackAwait);     //12
        m_OnEnterStates.Add(null);                   //13 
        m_OnEnterStates.Add(OnEnterHit);             //14
        m_OnEnterStates.Add(OnEnterEat);             //15
        m_OnEnterStates.Add(OnEnterDie);             //16
        m_OnEnterStates.Add(null);                   //17
        m_OnEnterStates.Add(OnEnterHeadShotDie);     //18
        m_OnEnterStates.Add(OnEnterBodyFadeOut);     //19
        m_OnEnterStates.Add(OnEnterRecycle);         //20

        //Register leave function
        m_OnLeavetates.Add(OnLeaveFadeIn);            //0
        m_OnLeavetates.Add(OnLeaveIdle);              //1
        m_OnLeavetates.Add(OnLeaveCrawl);             //2
        m_OnLeavetates.Add(OnLeaveMove);              //3
        m_OnLeavetates.Add(null);                     //4
        m_OnLeavetates.Add(null);                     //5
        m_OnLeavetates.Add(null);                     //6
        m_OnLeavetates.Add(null);                     //7
        m_OnLeavetates.Add(null);                     //8
        m_OnLeavetates.Add(null);                     //9
        m_OnLeavetates.Add(OnLeaveAttack);            //10
        m_OnLeavetates.Add(null);                     //11
        m_OnLeavetates.Add(OnLeaveAttackAwait);       //12
        m_OnLeavetates.Add(null);                     //13
        m_OnLeavetates.Add(OnLeaveHit);               //14
        m_OnLeavetates.Add(OnLeaveEat);               //15
        m_OnLeavetates.Add(OnLeaveDie);               //16
        m_OnLeavetates.Add(null);                     //17
        m_OnLeavetates.Add(OnLeaveHeadShotDie);       //18
        m_OnLeavetates.Add(OnLeaveBodyFadeOut);       //19
        m_OnLeavetates.Add(OnLeaveRecycle);           //20
    }

    /// <summary>
    /// Start
    /// 
    /// Initialize
    /// 
    /// Get main camera
    /// 
    /// Set animator params
    /// 
    /// Get shader to create zombie appearance with transparent shader
    /// 
    /// To find player object and return handle
    /// 
    /// Change zombie state to Fade In
    /// 
    /// Setup zombie spawn audio
    /// 
    /// Setup zombie fade in color
    /// </summary>
    protected virtual void Start()
    {
        if (CSGameUIManager.Instance) {
            // The zombie is listed for the UI here and removed again in OnDestroy.
            CSGameUIManager.Instance.m_ZombieList.Add(this.gameObject);
        }
        m_MainCamera = CSPlayerControllerScript.Instance.m_FPCamera.camera;
        m_Animator.SetBool("AttackWait", false);
        m_Animator.SetBool("Movement", false);
        m_Animator.SetBool("IsHit", false);
        m_Animator.SetInteger("Attack", 0);
        m_Animator.SetInteger("Death", 0);
        m_Animator.applyRootMotion = false;

        // The transparent shader is used while fading. The renderers' own shader is saved so
        // OnLeaveFadeIn can put it back.
        m_TransparentShader = Shader.Find("Transparent/Diffuse");
        m_OriginShader = m_ZombieAppearance[0].material.shader;
        m_Target = GameObject.FindGameObjectWithTag("Player");

        // m_State starts at its default FADEIN, so this first ChangeState also runs OnLeaveFadeIn.
        // That callback applies m_OriginShader, so the shader must be saved above before this
        // call.
        ChangeState(ZOMBIE_STATE.FADEIN);
        
        //===========================================Setup Spawn Audio
        if (CSPlayerData.Instance.GetSound()) {
            AudioSource _AudioSource = GetComponent<AudioSource>();
            _AudioSource.pitch = 1;
            _AudioSource.volume = 0.2f;
            _AudioSource.clip = CSZombieAudioManager.Instance.GetZombieSpawnAudio();
            _AudioSource.Stop();
            _AudioSource.Play();        
        }
    }

    /// <summary>
    /// Before pause enable some components and flan, is First enable nav mesh, 
    /// when pause disable nav mesh and animator component, when continue enable animator component.
    /// Get zombie nav agent speed and zombie animator component
    /// Get zombie target transform and distance
    /// Handle zombie state FadeIn, Idle, Move, Attack, 
    /// AttackWait, Hit, Eat, Die , HeadShotDie, FadeOut, Recycle.
    /// </summary>
    protected virtual void Update()
    {
        // While paused, the animator and agent are disabled once and their earlier enabled flags
        // are kept. On resume those flags are restored. Effect timers do not advance during a
        // pause because of the early return.
        if (!m_IsFirstEnableNav) {return;}
        if (CSGameManager.s_IsPause) {
            if (!m_IsPause) {
                m_OriginAnimatorStatus = m_Animator.enabled;
                m_OriginNavAgentStatus = m_NavAgent.enabled;
                m_Animator.enabled = false;
                m_NavAgent.enabled = false;
                m_IsPause = true;
            }
            return;
        } else {
            if (m_IsPause) {
                m_Animator.enabled = m_OriginAnimatorStatus;
                m_NavAgent.enabled = m_OriginNavAgentStatus;
                m_IsPause = false;
            }
        }

        m_NavAgent.speed = m_Speed;
        m_Animator.SetFloat("Speed", m_Speed);
        if(m_Target != null) {
            m_Distance = Vector3.Distance(transform.position, m_Target.transform.position);
        }

        if (m_IsSlowEffected)
        {
            m_SlowEffectTimer += Time.deltaTime;
            if(m_SlowEffectTimer>=m_SlowEffectDuration)
            {
                m_AttackAwaitTime = m_OriginAttackAwaitTime;
                m_MoveSpeed = m_OriginMoveSpeed;
                m_SlowEffectTimer = 0;
                m_IsSlowEffected = false;
            }
        }

        if(m_IsLowerDamageEffected)
        {
            m_LowerDamageEffectTimer += Time.deltaTime;
            if(m_LowerDamageEffectTimer >= m_LowerDamageEffectDuration)
            {
                m_AttackDamage = m_OriginDamage;
                m_LowerDamageEffectTimer = 0;
                m_IsLowerDamageEffected = false;
            }
        }

        // FadeIn and Idle are chained with else-if, but the later checks are separate ifs. A
        // handler that switches to a state checked further down therefore has that handler run in
        // the same frame. For example, Idle switching to MOVE runs Move at once.
        if (m_State == ZOMBIE_STATE.FADEIN) { FadeIn(); } // If zombie state is FadeIn then run FadeIn() function
        else if (m_State == ZOMBIE_STATE.IDLE) { Idle();} // If zombie state is Idle then run Idle() function

        if (m_State == ZOMBIE_STATE.MOVE) { Move(); }  // If zombie state is Move then run Move() function
        if (m_State == ZOMBIE_STATE.ATTACK) { Attack(); } // If zombie state is Attack then run Attack() function
        if (m_State == ZOMBIE_STATE.ATTACK_AWAIT) { AttackWait(); } // If zombie state is AttackWait then run AttackWait() function
        if (m_State == ZOMBIE_STATE.HIT) { Hit(); } // If zombie state is Hit then run Hit() function
        if (m_State == ZOMBIE_STATE.EAT) { Eat(); } // If zombie state is Eat then run Eat() function
        if (m_State == ZOMBIE_STATE.DIE) { Die(); } // If zombie state is Die then run Die() function
        if (m_State == ZOMBIE_STATE.HEADSHOTDIE) { HeadShotDie(); } // If zombie state is HeadShotDie then run HeadShotDie() function
        if (m_State == ZOMBIE_STATE.FADEOOUT) { BodyFadeOut(); } // If zombie state is FadeOut then run BodyFadeOut() function
        if (m_State == ZOMBIE_STATE.RECYCLE) { Recycle(); } // If zombie state is Recycle then run Recycle() function

    }

    /// <summary>
    /// Leave current zombie state function and enter target zombie state function.
    /// </summary>
    /// <param name="TargetState">ZOMBIE_STATE</param> 
    /// 0.FadeIn
    /// 1.Idle
    /// 2.Crawl
    /// 3.Move
    /// 4.MoveSlide
    /// 5.JumpBackward
    /// 6.Retreat
    /// 7.Summon
    /// 8.WaitMinionAtk
    /// 9.AtkBegin
    /// 10.Atk
    /// 11.AtkEnd
    /// 12.AtkAwait
    /// 13.Dizzy
    /// 14.Hit
    /// 15.Eat
    /// 16.Die
    /// 17.FakeDie
    /// 18.HeadShotDie
    /// 19.FadeOut
    /// 20.Recycle
    /// 21.Max
    public void ChangeState(ZOMBIE_STATE TargetState)
    {
        // The leave callback runs while m_State still holds the old state, so it can read and undo
        // that state's setup. TargetState must be below MAX, or the list index is out of range.
        if (m_OnLeavetates[(int)m_State] != null)
        {
            m_OnLeavetates[(int)m_State]();
        }
        
        m_State = TargetState;

        if (m_OnEnterStates[(int)m_State] != null)
        {
            m_OnEnterStates[(int)m_State]();
        }
    }

    /// <summary>
    /// Unity's Invoke finds the method by its name string, so renaming a target method such as
    /// AttackFinish or HitFinish silently stops it from running. The IsInvoking check keeps a
    /// second call from stacking a duplicate while one is pending. Eat relies on this because it
    /// calls it every frame.
    /// </summary>
    protected virtual void OnDoInvoke(string methodName, float time)
    {
        if(!IsInvoking(methodName))
        {
            Invoke(methodName, time);
        }
    }

    protected virtual void OnCancelInvoke(string methodName)
    {
        if(IsInvoking(methodName))
        {
            CancelInvoke(methodName);
        }
    }

    /// <summary>
    /// Do body part hit 
    /// </summary>
    /// <param name="BodyPart">Body part</param>
    /// <param name="_Damage">Damage</param>
    public void DoBodyPartHit(CSZombieBodyPartDamageScript.BODY_PART BodyPart, float _Damage)
    {
        // Stores the hit body part and a heavy flag for damage of 3 or more. OnEnterHit reads
        // them, so they shape the hit reaction only when set before Damage switches to HIT.
        m_IsHeavyHit = false;
        m_HitBodyType = BodyPart;
        if (_Damage >= 3) { m_IsHeavyHit = true; }
    }

    /// <summary>
    /// When zombie get damage, do damage, if multiple body shot, do many times damage
    /// </summary>
    /// <param name="damage"></param>
    public override void Damage(float damage)
    {
        // Hits are ignored when the game has zombies set invincible, while the zombie is still
        // fading in, and once health has already reached 0.
        if (CSGameManager.s_IsInvincibleZombie) { return; }
        if (m_State == ZOMBIE_STATE.FADEIN) { return; }
        if (m_CurrentHealth <= 0) { return; }

        // Defense is subtracted as a flat amount. For example, 5 damage against defense 1 passes 4
        // to DamageJob. Below, damage + m_Defense gives back the incoming value before the
        // subtraction.
        damage -= m_Defense;

        DamageJob(damage);

        //Add shoot zombie count
        if (CSGameManager.Instance.m_NowWeaponPart == 0 || CSGameManager.Instance.m_NowWeaponPart == 1) {
            CSGameManager.Instance.AddShootZombieCount();
        }
        

        if (m_CurrentHealth <= 0) {
            // A zombie already in a death state or a later state earns no further score or kill
            // count.
            if (m_State == ZOMBIE_STATE.DIE || 
                m_State == ZOMBIE_STATE.HEADSHOTDIE || 
                m_State == ZOMBIE_STATE.FADEOOUT || 
                m_State == ZOMBIE_STATE.RECYCLE)
            { 
                return; 
            }
            
            // The incoming value decides the kind of death. Below 10000 it counts as a body kill;
            // at 10000 or more it counts as a head shot. For example, at distance 6 with modifier
            // 15, a body kill scores (int)(1000 × 6 / 15) = 400 and a head shot scores 600.
            if (damage + m_Defense < 10000) {
                float _ZombieDistance = Vector3.Distance(transform.position, GameObject.FindGameObjectWithTag("Player").transform.position);
                int _ScoreValue = (int)((m_NormalScore * _ZombieDistance) / m_DistanceModifier);

                CSGameManager.Instance.AddScore(_ScoreValue);
                CSGameManager.Instance.AddKillZombieCount();
                ChangeState(ZOMBIE_STATE.DIE);
            } else if (damage + m_Defense >= 10000) {
                float _ZombieDistance = Vector3.Distance(transform.position, GameObject.FindGameObjectWithTag("Player").transform.position);
                int _ScoreValue = (int)((m_HeadShotScore * _ZombieDistance) / m_DistanceModifier);

                CSGameManager.Instance.AddScore(_ScoreValue);
                CSGameManager.Instance.AddShootHeadCount();
                ChangeState(ZOMBIE_STATE.HEADSHOTDIE);
            }
            
            // The death sound always restarts. The hurt sound below plays only if nothing is
            // already playing, so rapid hits do not cut it off.
            if (CSPlayerData.Instance.GetSound()) {
                AudioSource _AudioSource = GetComponent<AudioSource>();
                _AudioSource.pitch = 1;
                _AudioSource.volume = 0.3f;
                _AudioSource.clip = CSZombieAudioManager.Instance.GetZombieDieAudio();
                _AudioSource.Stop();
                _AudioSource.Play();           
            }
        } else {
            if (CSPlayerData.Instance.GetSound()) {
                AudioSource _AudioSource = GetComponent<AudioSource>();
                if (!_AudioSource.isPlaying) {
                    _AudioSource.pitch = 1;
                    _AudioSource.volume = 1f;
                    _AudioSource.clip = CSZombieAudioManager.Instance.GetZombieHurtAudio();
                    _AudioSource.Stop();
                    _AudioSource.Play();                      
                }
            }
            // Leaving the current state first means a hit during ATTACK cancels the pending
            // AttackFinish, and a hit during EAT runs OnLeaveEat.
            ChangeState(ZOMBIE_STATE.HIT);
        }
    }

    private void OnEnterFadeIn() {
        for (int i = 0; i < m_ZombieAppearance.Length; ++i)
        {
            // The transparent shader with alpha 0 makes the body start invisible. FadeIn raises
            // alpha by 0.5 per second, so the fade lasts about two seconds.
            m_ZombieAppearance[i].material.color = new Color(1,1,1, 0);
            m_ZombieAppearance[i].material.shader = m_TransparentShader;
        }
        m_ZombieFadeColor = new Color(1, 1, 1, 0);
    }

    private void FadeIn()
    {
        if (m_ZombieFadeColor.a < 1) {
            m_ZombieFadeColor.a += Time.deltaTime * 0.5f;
            for (int i = 0; i < m_ZombieAppearance.Length; ++i)
            {
                m_ZombieAppearance[i].material.color = m_ZombieFadeColor;
            }
        } else {
            ChangeState(ZOMBIE_STATE.IDLE);
        }
    }

    private void OnLeaveFadeIn() {
        for (int i = 0; i < m_ZombieAppearance.Length; ++i)
        {
            // The renderers go back to opaque white with their original shader, so normal
            // rendering resumes once fade-in ends.
            m_ZombieAppearance[i].material.color = Color.white;
            m_ZombieAppearance[i].material.shader = m_OriginShader;
        }
    }

    protected virtual void OnEnterIdle() {
        m_Speed = 0;
        m_Timer = 0;
        // The zombie waits a random 1 to 3 seconds before it starts moving. It also waits for as
        // long as CSGameManager.s_IsMove is false.
        m_TimeOffset = UnityEngine.Random.Range(1f, 3f);
        m_Animator.SetBool("Movement", true);
    }

    protected virtual void Idle()
    {
        m_Timer += Time.deltaTime;
        if (m_Timer >= m_TimeOffset && CSGameManager.s_IsMove) {
            if (m_IsCrawl) {
                ChangeState(ZOMBIE_STATE.CRAWL);
            } else {
                ChangeState(ZOMBIE_STATE.MOVE);
            }
        }
    }

    protected virtual void OnLeaveIdle() {
        m_Animator.SetBool("Movement", false);
    }

    private void OnEnterCrawl() {
        m_Animator.SetBool("Movement", true);
    }

    private void Crawl()
    {
    }

    private void OnLeaveCrawl() {
        m_Animator.SetBool("Movement", false);
    }

    protected virtual void OnEnterMove() {
        // Above move speed 3.1, the animation plays faster in proportion. For example, a speed of
        // 4.5 plays it at 1.5×.
        if (m_MoveSpeed > 3.1f) {
            m_Animator.speed = m_MoveSpeed / 3;
        }

        m_Speed = 0;
        m_Animator.SetBool("Movement", true);
        // The agent is re-enabled here because ATTACK and HIT turn it off in favor of the
        // obstacle.
        m_NavObstacle.enabled = false; ;
        m_NavAgent.enabled = true;
        m_Timer = 0;
        m_SecTimer = 0;
        // For a FIRST_SPAWN zombie, this is how long it heads for m_TempTarget before it switches
        // to chasing the target.
        m_TimeOffset = UnityEngine.Random.Range(2f, 5f);

        if (m_ZombieType == ZOMBIE_TYPE.FIRST_SPAWN) 
        {
            vp_FPCamera _Cam = m_MainCamera.GetComponent<vp_FPCamera>();
            // The loop tries up to 51 random points 7 to 8.5 units away, on the zombie's own
            // height. The direction is the second invisible wall's forward vector, turned by the
            // camera's yaw range and then by a random yaw within ±range. The first point with a
            // complete path is kept. If none has one, the 51st attempt is kept anyway.
            for (int i = 0; i <= 50; i++) {
                float _TempYaw = UnityEngine.Random.Range(-_Cam.m_YawRange, _Cam.m_YawRange);
                Vector3 _TempCameraForward = Quaternion.Euler(0.0f, _Cam.m_YawRange, 0.0f) * CSPlayerControllerScript.Instance.m_InvisibleWall2.transform.forward;
                _TempCameraForward = Quaternion.Euler(0, _TempYaw, 0) * _TempCameraForward;

                float _OffsetDis = UnityEngine.Random.Range(7.0f, 8.5f);
                Vector3 _Target = _TempCameraForward * _OffsetDis;
                _Target += transform.position;
                _Target.y = transform.position.y;
                NavMeshPath _TempPath = new NavMeshPath();
                m_NavAgent.CalculatePath(_Target, _TempPath);
                if ((_TempPath.status != NavMeshPathStatus.PathInvalid && _TempPath.status != NavMeshPathStatus.PathPartial) || i == 50) {
                    m_TempTarget = _Target;
                    break;
                }
            }
        }
    }

    protected virtual void Move()
    {
        // Speed climbs by deltaTime per second. It is clamped down at once if m_MoveSpeed has
        // dropped, for example after a slow.
        if (m_Speed < m_MoveSpeed) { m_Speed += Time.deltaTime; } 
        else if (m_Speed > m_MoveSpeed) { m_Speed = m_MoveSpeed; }

        if (m_ZombieType == ZOMBIE_TYPE.FIRST_SPAWN) {
            FirstSpawnMovement();
        } else {
            NormalMovement();
        }
    }

    /// <summary>
    /// Normal movement
    /// </summary>
    private void NormalMovement()
    {
        // Stuck check. If the position has not changed for a full second while still 2.5 or more
        // from the target, the zombie is removed through ZombieDestroySelf.
        if (m_LastPos == transform.position) {
            m_Timer +=  Time.deltaTime;
            if (m_Timer >= 1 && m_Distance >= 2.5f) {
                CSGameManager.Instance.ZombieDestroySelf(gameObject);
                return;
            }
        } else {
            m_Timer = 0;
        }
        m_LastPos = transform.position;

        m_NavAgent.destination = m_Target.transform.position;
        NavMeshPath _NavPath = new NavMeshPath();
        m_NavAgent.CalculatePath(m_Target.transform.position, _NavPath);
        // When the path to the target is invalid or partial, m_Timer is advanced again and the
        // zombie is removed once it reaches 1 second.
        if (_NavPath.status == NavMeshPathStatus.PathInvalid || _NavPath.status == NavMeshPathStatus.PathPartial) {
            if (m_LastPos == transform.position) {
                m_Timer += Time.deltaTime;
                if (m_Timer >= 1) {
                    CSGameManager.Instance.ZombieDestroySelf(gameObject);
                    return;
                }
            } else {
                m_Timer = 0;
            }
            m_LastPos = transform.position;
        } else {
            // This predicts next frame's distance. For example, at distance 1.52, speed 1.5 and
            // deltaTime 0.02, the result is 1.49, which is within 1.5, so the zombie eats if
            // baited and attacks otherwise.
            if (m_Distance - m_Speed * Time.deltaTime <= m_NavAgent.stoppingDistance) {
                if (m_IsEatBait) {
                    ChangeState(ZOMBIE_STATE.EAT);
                } else {
                    ChangeState(ZOMBIE_STATE.ATTACK);
                }
            } else if (m_IsEatBait) {
                // While heading for bait, m_Target's position is kept on the bait, so both the
                // destination and m_Distance follow the bait.
                m_Target.transform.position = m_Bait.transform.position;
            }
        }
    }

    private void FirstSpawnMovement()
    {
        m_SecTimer += Time.deltaTime;
        // Once m_TimeOffset has run out, or once it is close to m_TempTarget (see below), the
        // zombie becomes NORMAL. Move then uses NormalMovement from the next frame.
        if (m_SecTimer >= m_TimeOffset) {
            m_ZombieType = ZOMBIE_TYPE.NORMAL;
            return;
        }

        m_NavAgent.destination = m_TempTarget;

        NavMeshPath _NavPath = new NavMeshPath();
        m_NavAgent.CalculatePath(m_Target.transform.position, _NavPath);
        if (_NavPath.status == NavMeshPathStatus.PathInvalid || _NavPath.status == NavMeshPathStatus.PathPartial) {
            if (m_LastPos == transform.position) {
                m_Timer += Time.deltaTime;
                if (m_Timer >= 1) {
                    CSGameManager.Instance.ZombieDestroySelf(gameObject);
                    return;
                }
            } else {
                m_Timer = 0;
            }
            m_LastPos = transform.position;
        } else {
            float _Dis = Vector3.Distance(m_TempTarget, transform.position);

            if (_Dis - m_Speed * Time.deltaTime <= m_NavAgent.stoppingDistance) {
                if (m_IsEatBait) {
                    ChangeState(ZOMBIE_STATE.EAT);
                } else {
                    m_ZombieType = ZOMBIE_TYPE.NORMAL;
                }
            } else if (m_IsEatBait) {
                m_Target.transform.position = m_Bait.transform.position;
            }
        }
    }

    protected virtual void OnLeaveMove()
    {
        m_Animator.SetBool("Movement", false);
        // Resets the animation speed that OnEnterMove may have raised, and clears the timers that
        // Move used.
        m_Animator.speed = 1;
        m_Timer = 0;
        m_SecTimer = 0;
    }

    protected virtual void OnEnterAttack()
    {
        // One of two attacks is picked at random. Attack 1 lands after 2 seconds and attack 2
        // after 3.5 seconds, through AttackFinish.
        int _RandomNum = UnityEngine.Random.Range(0, 2);
        if (_RandomNum == 1) {
            m_Animator.SetInteger("Attack", 1);
            OnDoInvoke("AttackFinish", 2f);
        } else {
            m_Animator.SetInteger("Attack", 2);
            OnDoInvoke("AttackFinish", 3.5f);
        }
        // The zombie stands as an obstacle while it attacks, so other agents path around it.
        m_NavObstacle.enabled = true;
        m_NavAgent.enabled = false;
        
        if (CSPlayerData.Instance.GetSound()) {

            AudioSource _AudioSource = GetComponent<AudioSource>();
            if (!_AudioSource.isPlaying) {
                _AudioSource.pitch = 0.3f;
                _AudioSource.volume = 0.6f;
                _AudioSource.clip = CSZombieAudioManager.Instance.GetZombieAttackAudio();
                _AudioSource.Stop();
                _AudioSource.Play();           
            }
        }

    }

    protected virtual void Attack()
    {
        // Speed falls by 2.5 per second toward 0, and the animator receives it through Update.
        if (m_Speed > 0) { m_Speed -= Time.deltaTime * 2.5f; }
        else {  m_Speed = 0; }

        Quaternion _Rot = Quaternion.LookRotation(m_Target.transform.position - transform.position);
        // The x and z parts of the current rotation are copied into the look rotation before
        // blending, to keep the turn level. The blend factor of deltaTime × 10 closes most of the
        // gap within a few frames.
        _Rot.x = transform.rotation.x;
        _Rot.z = transform.rotation.z;
        transform.rotation = Quaternion.Slerp(transform.rotation, _Rot, Time.deltaTime * 10f);
    }

    protected virtual void OnLeaveAttack()
    {
        m_Animator.SetInteger("Attack", 0);
        OnCancelInvoke("AttackFinish");
    }

    protected virtual void AttackFinish()
    {
        // The player takes damage only if still within 1.6, which is the stopping distance plus
        // 0.1, when the swing finishes. Otherwise the attack misses.
        if (m_Distance <= m_NavAgent.stoppingDistance + 0.1f && CSPlayerControllerScript.Instance) {
            CSPlayerControllerScript.Instance.OnPlayerDamage(m_AttackDamage);
        }
        ChangeState(ZOMBIE_STATE.ATTACK_AWAIT);
    }

    protected virtual void OnEnterAttackAwait()
    {
        m_Speed = 0;
        m_Timer = 0;
        // The pause between attacks is random, from the attack wait time up to one second more.
        // For example, a wait of 2 gives 2 to 3 seconds, and a slow stretches it.
        m_TimeOffset = UnityEngine.Random.Range(m_AttackAwaitTime, m_AttackAwaitTime + 1);
        m_Animator.SetBool("AttackWait", true);
    }

    protected virtual void AttackWait()
    {
        m_Timer += Time.deltaTime;

        if (m_Timer >= m_TimeOffset) {
            // m_Speed is 0 here, so the predicted distance uses m_MoveSpeed. The zombie attacks
            // again if in range, and otherwise it chases.
            if (m_Distance - m_MoveSpeed * Time.deltaTime <= m_NavAgent.stoppingDistance) {
                ChangeState(ZOMBIE_STATE.ATTACK);
            } else {
                if (m_IsCrawl) {
                    ChangeState(ZOMBIE_STATE.CRAWL);
                } else {
                    ChangeState(ZOMBIE_STATE.MOVE);
                }
            }
        }
    }

    protected virtual void OnLeaveAttackAwait()
    {
        m_Timer = 0;
        m_Animator.SetBool("AttackWait", false);
    }

    protected virtual void OnEnterHit()
    {
        m_Speed = 0;
        m_NavObstacle.enabled = true;
        m_NavAgent.enabled = false;

        // Head, body and any other part use reaction 9 and return to IDLE after 1.5 seconds. Limb
        // hits pick 1 to 8, the even value being the heavy variant, and the limb branches schedule
        // no HitFinish here.
        if (m_HitBodyType == CSZombieBodyPartDamageScript.BODY_PART.HEAD ||
            m_HitBodyType == CSZombieBodyPartDamageScript.BODY_PART.BODY)
        {
            m_Animator.SetInteger("BodyHitType", 9);
            OnDoInvoke("HitFinish", 1.5f);
        }
        else if (m_HitBodyType == CSZombieBodyPartDamageScript.BODY_PART.ARM_R)
        {
            if (m_IsHeavyHit) { m_Animator.SetInteger("BodyHitType", 2); }
            else { m_Animator.SetInteger("BodyHitType", 1); }
        }
        else if (m_HitBodyType == CSZombieBodyPartDamageScript.BODY_PART.ARM_L)
        {
            if (m_IsHeavyHit) { m_Animator.SetInteger("BodyHitType", 4); }
            else { m_Animator.SetInteger("BodyHitType", 3); }
        }
        else if (m_HitBodyType == CSZombieBodyPartDamageScript.BODY_PART.LEG_R)
        {
            if (m_IsHeavyHit) { m_Animator.SetInteger("BodyHitType", 6); }
            else { m_Animator.SetInteger("BodyHitType", 5); }
        }
        else if (m_HitBodyType == CSZombieBodyPartDamageScript.BODY_PART.LEG_L)
        {
            if (m_IsHeavyHit) { m_Animator.SetInteger("BodyHitType", 8); }
            else { m_Animator.SetInteger("BodyHitType", 7); }
        }
        else 
        {
            m_Animator.SetInteger("BodyHitType", 9);
            OnDoInvoke("HitFinish", 1.5f);
        }

        // If a 1.5 second HitFinish is already pending, this 1.0 second call is skipped, because
        // OnDoInvoke does not add a second call for the same method.
        if (m_IsEatBait) {
            OnDoInvoke("HitFinish", 1.0f);
        }

    }

    protected virtual void Hit()
    {
    }

    protected virtual void OnLeaveHit()
    {
        m_Animator.SetInteger("BodyHitType", 0);
        // Clears the stored body part, so an old part does not shape a later hit.
        m_HitBodyType = CSZombieBodyPartDamageScript.BODY_PART.NONE;
    }

    private void HitFinish()
    {
        Debug.Log("!!!!!!!!HitFinishEvent");
        ChangeState(ZOMBIE_STATE.IDLE);     
    }

    private void OnEnterEat()
    {
        m_Animator.SetBool("Eat", true);
    }

    private void Eat()
    {
        // Speed drops quickly, at 6 per second, toward 0 while the zombie eats.
        if (m_Speed > 0) { m_Speed -= Time.deltaTime * 6; }
        else { m_Speed = 0; }

        if (m_Bait != null) {
            // While the bait exists, EatBaitFinish is rescheduled every 3 seconds. Once it fires,
            // the next frame queues it again, so the zombie bites the bait repeatedly.
            OnDoInvoke("EatBaitFinish", 3.0f);
            Quaternion _Rot = Quaternion.LookRotation(m_Target.transform.position - transform.position);
            _Rot.x = transform.rotation.x;
            _Rot.z = transform.rotation.z;
            transform.rotation = Quaternion.Slerp(transform.rotation, _Rot, Time.deltaTime * 10f);
        } else {
            m_Target = GameObject.FindWithTag("Player");
            m_NavAgent.stoppingDistance = 1.5f;
            ChangeState(ZOMBIE_STATE.IDLE);
        }
    }

    private void OnLeaveEat()
    {
        // Whatever ends eating, the chase target, the stopping distance and the bait flag are
        // reset. A zombie that leaves EAT with health at 0 or below is also counted as killed
        // while eating.
        m_Target = GameObject.FindWithTag("Player");
        m_NavAgent.stoppingDistance = 1.5f;
        m_IsEatBait = false;
        m_Animator.SetBool("Eat", false);
        OnCancelInvoke("EatBaitFinish");

        if(m_CurrentHealth <= 0)
        {
            CSGameManager.Instance.AddKillEatingBaitZombieCount();
        }
    }

    private void EatBaitFinish()
    {
        if (m_Bait != null) {
            CSBaitBulletScript _Bait = m_Bait.GetComponent<CSBaitBulletScript>();
            if (_Bait != null) {
                // Damage is cut to a whole number for the bait. For example, 1.8 deals 1. Once the
                // bait's health is gone, the zombie goes back to IDLE.
                _Bait.BeHurt((int)m_AttackDamage);
                if (_Bait.m_BaitHealth <= 0) {
                    ChangeState(ZOMBIE_STATE.IDLE);
                }
            }
        } else {
            ChangeState(ZOMBIE_STATE.IDLE);
        }
    }

    protected virtual void OnEnterDie()
    {
        m_Animator.SetBool("IsHit", true);
        m_Animator.SetInteger("Death", 1);
        m_Animator.speed = 1;
        m_Speed = 0;

        // With the agent and collider off, the corpse no longer moves or takes hits. A pending hit
        // recovery is cancelled, so it cannot send the zombie back to IDLE.
        m_NavAgent.enabled = false ;
        collider.enabled = false;
        // The collider is off, so the body takes no further hits. Fade-out starts after 4.5
        // seconds, or after 4 seconds for a head shot. A pending hit recovery is dropped.
        OnCancelInvoke("HitFinish");
        OnDoInvoke("DieFinish", 4.5f);
    }

    protected virtual void Die()
    {
    }

    protected virtual void OnLeaveDie()
    {
        m_Animator.SetInteger("Death", 0);
    }

    private void DieFinish()
    {
        ChangeState(ZOMBIE_STATE.FADEOOUT);
    }

    private void OnEnterHeadShotDie()
    {
        m_Animator.SetBool("IsHit", true);
        m_Animator.SetInteger("Death", 2);
        m_Speed = 0;  
        m_NavAgent.enabled = false; ;
        collider.enabled = false;
        OnCancelInvoke("HitFinish");
        // A head-shot death reaches fade-out after 4 seconds, half a second sooner than a normal
        // death.
        OnDoInvoke("DieFinish", 4f);
    }

    private void HeadShotDie()
    {

    }

    private void OnLeaveHeadShotDie()
    {
        m_Animator.SetInteger("Death", 0);
    }

    private void HeadShotDieFinish()
    {
    }

    private void OnEnterBodyFadeOut()
    {
        // Both navigation components are turned off. The renderers switch to the transparent
        // shader at full opacity, so the fade starts from fully visible.
        m_NavAgent.enabled = false; ;
        m_NavObstacle.enabled = false;
        for (int i = 0; i < m_ZombieAppearance.Length; ++i)
        {
            m_ZombieAppearance[i].material.color = Color.white;
            m_ZombieAppearance[i].material.shader = m_TransparentShader;
        }

        m_ZombieFadeColor = Color.white;
    }

    private void BodyFadeOut()
    {
        if (m_ZombieFadeColor.a > 0.0f) {
            // Alpha falls by 1 per second, so the fade takes about one second. The shadow follows
            // only once alpha reaches 0.5, so it jumps to half transparency and then fades with
            // the body.
            m_ZombieFadeColor.a -= Time.deltaTime * 1f;
            for (int i = 0; i < m_ZombieAppearance.Length; ++i) {
                m_ZombieAppearance[i].material.color = m_ZombieFadeColor;
            }

            if (m_ZombieFadeColor.a <= 0.5f) {
                m_ZombieShadow.material.color = m_ZombieFadeColor;
            }
        } else {
            // OnEnterRecycle calls Destroy, but Unity destroys the object only at the end of the
            // frame, so the shadow can still be hidden on the next line.
            ChangeState(ZOMBIE_STATE.RECYCLE);
            m_ZombieShadow.gameObject.SetActive(false);
        }
    }

    private void OnLeaveBodyFadeOut()
    {

    }

    private void OnEnterRecycle()
    {
        Destroy(gameObject);
    }

    private void Recycle()
    {
    }

    private void OnLeaveRecycle()
    {
    }

    protected virtual void OnDestroy()
    {
        if (CSGameUIManager.Instance) {
            // Undoes the listing added in Start.
            CSGameUIManager.Instance.m_ZombieList.Remove(this.gameObject);
        }
    }

    public enum ZOMBIE_TYPE
    {
        /// <summary>
        /// A FIRST_SPAWN zombie first walks to a random point in front of the player's view, then
        /// switches itself to NORMAL.
        /// </summary>
        FIRST_SPAWN = 0,
        MINION,
        NORMAL,
        BOSS,
        MAX,
    }

    public enum ZOMBIE_STATE
    {
        /// <summary>
        /// Each value's integer is its index in the enter and leave lists. Adding, removing or
        /// reordering states means updating RegisterEnterLeaveFunction to match. MAX marks the
        /// count and has no callbacks.
        /// </summary>
        FADEIN = 0,
        IDLE,
        CRAWL,
        MOVE,
        MOVE_SLIDE,
        JUMP_BACKWARD,
        RETREAT,
        SUMMON,
        WAIT_MINIONATK,
        ATTACK_BEGIN,
        ATTACK,
        ATTACK_END,
        ATTACK_AWAIT,
        DIZZY,
        HIT,
        EAT,
        DIE,
        FAKE_DIE,
        HEADSHOTDIE,
        FADEOOUT,
        RECYCLE,
        MAX,
    }

    //Store Zombie Target
    public Vector3 m_TempTarget;
}
