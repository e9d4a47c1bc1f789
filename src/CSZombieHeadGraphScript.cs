/*
 * Head mesh that breaks apart after a set number of hits. Each hit removes one health point, and
 * at zero the MeshExploder makes an exploded copy on layer 10 and the head is hidden.
 */
using UnityEngine;

//---------------------------------------------------------------------------
//頭部接受傷害
public class CSZombieHeadGraphScript : vp_DamageHandler
{
	public MeshExploder m_Exploder;	

	//---------------------------------------------------------------------------
	protected override void Awake()
	{
		m_Exploder = this.gameObject.GetComponent<MeshExploder>();
		base.Awake();
	}

	//---------------------------------------------------------------------------
	public override void Damage( float damage )
	{
		// The damage argument is ignored; for example, a head with 3 health breaks on the third
		// hit.
		m_CurrentHealth = Mathf.Min(m_CurrentHealth - 1, MaxHealth);
		
		if (m_CurrentHealth <= 0.0f)
		{
			Die();
		}
	}
	
	//---------------------------------------------------------------------------
	public override void Die()
	{
		// Without a MeshExploder the head stays visible.
		if(m_Exploder)
		{
			GameObject exploded = m_Exploder.Explode();
			// Layer 10 is the ragdoll layer.
			exploded.layer = 10; //這裏指得是 ragdoll
			this.gameObject.SetActive(false);			
		}
	}

}
