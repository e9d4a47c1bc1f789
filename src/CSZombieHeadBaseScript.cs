/*
 * Registers its object as the zombie's head; any hit disables its own collider and deals 10000
 * damage to the zombie, whatever the amount.
 */
using UnityEngine;

//頭部
public class CSZombieHeadBaseScript : vp_DamageHandler
{
	public CSZombieBaseScript m_ZombieBase;

	//---------------------------------------------------------------------------
	void Start () 
	{
		m_ZombieBase.m_ZombieHead = this.gameObject;
	}
	
	void Update () 
	{
	
	}

	//---------------------------------------------------------------------------
	public override void Damage(float damage)
	{
		this.gameObject.collider.enabled = false; //不能再碰了
		m_ZombieBase.Damage( 10000 ); //直接斬殺
	}
}
