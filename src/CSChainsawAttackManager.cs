/*
 * Deals chainsaw damage to layer-10 colliders that stand inside a box trigger added in Awake, and
 * drives the chainsaw Animator from the fire button. OnTriggerEnter and OnTriggerExit keep a list
 * of the colliders inside. While fire is held, the stay handler damages each listed zombie whose
 * collider is still enabled, at most once per 0.2 s interval, and spawns blood at a fixed point
 * for each hit. Enabling or disabling the component clears the list and switches the trigger on or
 * off.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSChainsawAttackManager : MonoBehaviour {
	List<GameObject> m_InTriggerZombie = new List<GameObject>();
	float m_TimerInterval = 0.2f;
	float m_Timer = 0;
	float m_StayTime = -1;
	GameObject m_AttackTrigger;

	public GameObject m_BloodParticalSpawnPointObj;
	public GameObject m_ChainsawObj;

	void Awake ()
	{
		BoxCollider bc = transform.gameObject.AddComponent<BoxCollider>();
		// The trigger starts off. OnEnable and OnDisable switch it together with the component.
		bc.enabled = false;
		bc.isTrigger = true;
		bc.center = new Vector3 (0.0f , 0.45f, 0.8f);
		bc.size = new Vector3 (0.28f ,0.96f , 0.33f);
	}

	void Update ()
	{
		Animator anim = m_ChainsawObj.GetComponent<Animator>();

		// Holding fire plays the attack animation at double speed.
		anim.SetBool ("Attack" , CSGameManager.Instance.IsFireBtnClick);

		if(CSGameManager.Instance.IsFireBtnClick)
		{
			anim.speed = 2f;
		}
		else
		{
			anim.speed = 1f;
		}
	}

	void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject.layer == 10)
		{
			bool IsContain = m_InTriggerZombie.Contains(other.transform.gameObject);
			if(!IsContain)
			m_InTriggerZombie.Add(other.transform.gameObject);
		} 
	}

	void OnTriggerStay (Collider other) 
	{
		// The timer gains time once a physics step, however many zombies stand in the trigger.
		if(other.gameObject.layer == 10 && m_StayTime != Time.time)
		{
			m_StayTime = Time.time;
			m_Timer = m_Timer + Time.deltaTime;

				 if(m_Timer > m_TimerInterval && CSGameManager.Instance.IsFireBtnClick)
				{
					m_Timer = 0;

					Transform parent = gameObject.transform.parent;
				
					vp_FPWeaponMeleeAttack meleeAttack = parent.GetComponent<vp_FPWeaponMeleeAttack>();

					if(meleeAttack != null)
					{
						for(int i = 0 ; i < m_InTriggerZombie.Count ; i++)
						{
							if(m_InTriggerZombie[i] != null)
							{

								if(!m_InTriggerZombie[i].collider.enabled)
								{
									// A zombie whose collider was switched off is nulled here. On
									// a later damage pass the else branch removes it and steps i
									// back, so the entry that shifts down is not skipped.
									m_InTriggerZombie[i] = null;
								}
								else
								{
									meleeAttack.ChainsawApplyDamage(m_InTriggerZombie[i]);	

									GameObject BloodPrefab = CSBloodManager.Instance.GetDustBloodPrefab();

									if(BloodPrefab != null)
									{
										Instantiate( BloodPrefab, m_BloodParticalSpawnPointObj.transform.position , m_BloodParticalSpawnPointObj.transform.rotation);
									}
								}
							}
							else
							{
								m_InTriggerZombie.RemoveAt(i);
								i--;
							}
						}
					}
				}
		}
	}

	void OnTriggerExit(Collider other) 
	{
		if(other.gameObject.layer == 10)
		{
			bool IsContain = m_InTriggerZombie.Contains(other.transform.gameObject);

			if(IsContain)
			{
				for(int i = 0 ; i < m_InTriggerZombie.Count ; i++)
				{
					if(m_InTriggerZombie[i] != null)
					{
						if(m_InTriggerZombie[i].Equals(other.transform.gameObject))
						{
							m_InTriggerZombie.RemoveAt(i);
						}
					}
				} 
			}
		}
	}

	void OnEnable()
	{
		m_InTriggerZombie.Clear();
		BoxCollider bc = transform.gameObject.GetComponent<BoxCollider>();
		bc.enabled = true;

	}

	void OnDisable()
	{
		m_InTriggerZombie.Clear();
		BoxCollider bc = transform.gameObject.GetComponent<BoxCollider>();
		bc.enabled = false;
	}
}
