/*
 * Copies the renderer's visibility into the zombie's m_IsZombieVisible flag whenever Unity reports
 * it becoming visible or invisible.
 */
using UnityEngine;

public class CSZombieRenderScript : MonoBehaviour 
{
	public CSZombieBaseScript m_ZombieBase;

	void OnBecameVisible() 
	{
		m_ZombieBase.m_IsZombieVisible = true;
	}
	
	//---------------------------------------------------------------------------
	void OnBecameInvisible() 
	{
		m_ZombieBase.m_IsZombieVisible = false;
	}
}
