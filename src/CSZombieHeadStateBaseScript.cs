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
		CSZombieStateBaseScript zombie = m_ZombieMainHandler.GetComponent<CSZombieStateBaseScript>();
		// A zombie already dead gives no further score or headshot.
		if (zombie.m_CurrentHealth <= 0)
		{
			return;
		}
		zombie.m_CurrentHealth = 0;
		// Each head hit on a living zombie adds 9900 points and one headshot.
		CSGameManager.Instance.AddScore(9900);
		CSGameManager.Instance.AddShootHeadCount();
	}
}
