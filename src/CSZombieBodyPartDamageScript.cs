using UnityEngine;

/// <summary>
/// Passes a hit on one zombie collider to the CSZombieBaseScript on this object or its nearest
/// ancestor. The part is first reported with DoBodyPartHit. A head hit then deals 10000 damage and
/// disables its collider, while any other or unset part passes the damage through unchanged. Once
/// the zombie's health is at or below zero, this collider is switched off so the body takes no
/// further hits.
/// </summary>
public class CSZombieBodyPartDamageScript : MonoBehaviour 
{
	public enum BODY_PART
	{
		NONE = 0,
		HEAD, 
		BODY, 
		ARM_R, 
		ARM_L, 
		LEG_R, 
		LEG_L, 
	}

	public BODY_PART m_BodyPart;
	public CSZombieBaseScript m_ZombieBase;

	//---------------------------------------------------------------------------
	void Start () 
	{
		if (m_ZombieBase == null)
		{
			GetZombieBase(this.gameObject);
		}
	}
	
	/// <summary>
	/// Walks up through the parents until a CSZombieBaseScript is found; some ancestor must carry
	/// one, since the walk has no stop at the root.
	/// </summary>
	void GetZombieBase(GameObject Target)
	{
		m_ZombieBase = Target.GetComponent<CSZombieBaseScript>();
		
		if (m_ZombieBase == null)
		{
			GetZombieBase(Target.transform.parent.gameObject);
		}
	}

	//---------------------------------------------------------------------------
	public void DoDamage(float Damage)
	{
		if(m_ZombieBase == null)
		{
			return;
		}
		
		m_ZombieBase.DoBodyPartHit(m_BodyPart, Damage);
		if (m_BodyPart == BODY_PART.HEAD)
		{
			Debug.Log("DoDamage on : " + m_BodyPart.ToString());
			this.gameObject.collider.enabled = false;
			m_ZombieBase.Damage(10000); //爆頭直接死
		}
		else if (m_BodyPart == BODY_PART.BODY)
		{
			Debug.Log("DoDamage on : " + m_BodyPart.ToString());
			m_ZombieBase.Damage(Damage);
		}
		else if (m_BodyPart == BODY_PART.ARM_R)
		{
			Debug.Log("DoDamage on : " + m_BodyPart.ToString());
			m_ZombieBase.Damage(Damage);
		}
		else if (m_BodyPart == BODY_PART.ARM_L)
		{
			Debug.Log("DoDamage on : " + m_BodyPart.ToString());
			m_ZombieBase.Damage(Damage);
		}
		else if (m_BodyPart == BODY_PART.LEG_R)
		{
			Debug.Log("DoDamage on : " + m_BodyPart.ToString());
			m_ZombieBase.Damage(Damage);
		}
		else if (m_BodyPart == BODY_PART.LEG_L)
		{
			Debug.Log("DoDamage on : " + m_BodyPart.ToString());
			m_ZombieBase.Damage(Damage);
		}
		else
		{
			Debug.Log("Damage body part not set, Do dmamage directly");
			m_ZombieBase.Damage(Damage);
		}
		
		//如果死了的話, 不能再有攻擊面
		if (m_ZombieBase.m_CurrentHealth <= 0)
		{
			this.gameObject.collider.enabled = false;
		}
	}
}
