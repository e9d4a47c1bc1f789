/*
 * Shows one entry of m_GameObjectData at a time, every m_ShowTime seconds, through a
 * self-rescheduling Invoke. The new entry's UISprite alphas are set to 1 and the previous entry's
 * to 0. Entries that have a CSSoftEffect pulse while shown and stop when hidden.
 */
using UnityEngine;
using System.Collections;

public class CSNeonLight : MonoBehaviour 
{
	public  GameObject[]	m_GameObjectData;
	public float m_ShowTime;
	private GameObject m_NowGameObject;
	private CSSoftEffect m_NowSoftEffect;
	/// <summary>
	/// Starts at -1 so that the first Show lands on entry 0.
	/// </summary>
	private int m_Index = -1;
	private ArrayList m_SoftEffect = new ArrayList();
	public void Start()
	{
		foreach(GameObject Value in m_GameObjectData)
		{
			CSSoftEffect Soft = Value.gameObject.GetComponent<CSSoftEffect>();
			if (Soft != null)
			{
				m_SoftEffect.Add(Soft);
			}

			UISprite[] Pic = Value.gameObject.GetComponentsInChildren<UISprite>();
			foreach(UISprite SpritePic in Pic)
			{
				 SpritePic.alpha = 0;
			}
		}
			
		if (m_SoftEffect.Count == 0)
		{
			// Null marks that no entry has a CSSoftEffect, which lets Show skip the lookup.
			m_SoftEffect = null;
		}
		Show();

	}

	private void Show()
	{		
		if (m_NowGameObject != null)
		{
			UISprite[] Pic = m_NowGameObject.gameObject.GetComponentsInChildren<UISprite>();
			foreach(UISprite SpritePic in Pic)
			{
				SpritePic.alpha = 0;
			}

			if (m_NowSoftEffect != null)
			{
				m_NowSoftEffect.SoftStop();
			}
		}

		
		m_Index++;
		// Wraps to 0 after the last entry. With an empty array, index 0 is still read and throws.
		if (m_Index >= m_GameObjectData.Length)
		{
			m_Index = 0;
		}
		
		m_NowGameObject = m_GameObjectData[m_Index];
		UISprite[] NewPic= m_NowGameObject.gameObject.GetComponentsInChildren<UISprite>();
		foreach(UISprite SpritePic in NewPic)
		{
			SpritePic.alpha = 1;
		}

		if (m_SoftEffect != null)
		{
			// m_SoftEffect holds only the objects that have one, so it is not indexed by m_Index.
			m_NowSoftEffect = m_NowGameObject.GetComponent<CSSoftEffect>();
			if (m_NowSoftEffect != null)
			{
				m_NowSoftEffect.SoftStart();
			}
		}


		Invoke("Show", m_ShowTime);
	}
}
