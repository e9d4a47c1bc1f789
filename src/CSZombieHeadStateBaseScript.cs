using UnityEngine;

//頭部
public class CSZombieHeadStateBaseScript : vp_DamageHandler
{
	public GameObject m_ZombieMainHandler;

	void Start() 
	{
	
	}

	//---------------------------------------------------------------------------
	public override void Damage(float damage)
	{
		//此部分實驗為 打那個都會死

		base.Damage(damage);
		// Any head hit zeroes the main body's health, and its state loop then runs the death.
		CSZombieStateBaseScript m_ZombieBase = m_ZombieMainHandler.GetComponent<CSZombieStateBaseScript>();
		m_ZombieBase.m_CurrentHealth = 0;
		// Every head hit adds 9900 points and one headshot, including hits after the zombie is
		// already dead.
		CSGameManager.Instance.AddScore(9900);
		CSGameManager.Instance.AddShootHeadCount();
	}
}
