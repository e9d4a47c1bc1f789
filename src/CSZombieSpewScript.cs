/*
 * Homing projectile that turns toward m_Target every frame and moves at 3 units per second to a
 * point one unit above it. Any damage removes it, and touching a Player-tagged collider first
 * deals m_Damage to the player.
 */
using UnityEngine;

public class CSZombieSpewScript : vp_DamageHandler 
{
	public float m_Damage;
	public GameObject m_Target;
	
	//---------------------------------------------------------------------------
	public override void Damage(float damage)
	{
		this.gameObject.SetActive(false);
	}

	//---------------------------------------------------------------------------
	void Update () 
	{
		transform.forward = m_Target.transform.position - transform.position;
		transform.position = Vector3.MoveTowards(transform.position, m_Target.transform.position + Vector3.up, Time.deltaTime * 3.0f);
	}
	
	//---------------------------------------------------------------------------
	void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == "Player")
		{
			CSPlayerControllerScript.Instance.OnPlayerDamage(m_Damage);
			
			this.gameObject.SetActive(false);
		}
	}
}
