/*
 * Damage handler on the boss head; its Damage override is empty, so hits on it have no effect.
 */
using UnityEngine;

//---------------------------------------------------------------------------
//此物件要掛在魔王的頭上
public class CSZombieBossHeadScript : vp_DamageHandler 
{
	//主物件
	public CSZombieBossBaseScript m_Boss;

	//---------------------------------------------------------------------------
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	public override void Damage(float damage)
	{
	}

	
}
