// Stand-in for UFPS damage handling: health is kept and damage subtracted; dying comes later.
using System;
using System.Collections;
using UnityEngine;

public class vp_DamageHandler : MonoBehaviour
{
	public float MaxHealth = 1.0f;
	public float m_CurrentHealth;

	protected virtual void Awake()
	{
		m_CurrentHealth = MaxHealth;
	}

	protected void DamageJob(float damage)
	{
		m_CurrentHealth -= damage;
	}

	public virtual void Damage(float damage)
	{
		if (m_CurrentHealth <= 0.0f)
		{
			return;
		}
		DamageJob(damage);
		if (m_CurrentHealth <= 0.0f)
		{
			Die();
		}
	}

	public virtual void Die()
	{
		throw new NotImplementedException("vp_DamageHandler.Die");
	}
}

public class vp_PlayerDamageHandler : vp_DamageHandler
{
}

public class vp_SimpleCrosshair : MonoBehaviour
{
}

public class vp_SimpleInventory : MonoBehaviour
{
	public void InitialWeaponInformation(string mode)
	{
		throw new NotImplementedException("vp_SimpleInventory.InitialWeaponInformation");
	}

	public void ResetNowUseWeaponInformation()
	{
		throw new NotImplementedException("vp_SimpleInventory.ResetNowUseWeaponInformation");
	}

	public Hashtable GetNowWeaponInformation()
	{
		throw new NotImplementedException("vp_SimpleInventory.GetNowWeaponInformation");
	}
}
