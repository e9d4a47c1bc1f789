/*
 * Gives this object an item frame whose UISprite is exposed through Pic and SetSprite. The first
 * CSItemPic loads the "ItemPic" prefab; later ones clone that first instance.
 */
using UnityEngine;
using System;

public class CSItemPic : MonoBehaviour 
{
	public int m_Depth;
	public bool m_IsAutoNew = true;
	private UISprite m_Pic;
	public  System.Action m_NewCallback;

	/// <summary>
	/// Holds the first frame instance loaded. If its object is destroyed, Unity's null comparison
	/// makes NewPic load the prefab again.
	/// </summary>
	public static GameObject s_ItemPic;

	public  UISprite  Pic
	{
		get
		{
			return m_Pic;
		}
	}
	
	void Awake()
	{
		//加载自身的外框
		if (m_IsAutoNew)
		{
			NewPic(null);
		}

	}
	public void  NewPic(Action NewCallback)
	{
		m_NewCallback = NewCallback;

		if (s_ItemPic == null)
		{
			CSLoadingGameObject.LoadPrefabAndInstanceByAsync("ItemPic", "UIPanels", true, LoadingCallBack, gameObject);
		}
		else
		{
			LoadingCallBack(null);
		}
	}

	void LoadingCallBack(GameObject _Panel)
	{
		if (_Panel == null)
		{
			// A null argument means the cache path, so the cached frame is cloned and centred
			// under this object at unit scale.
			_Panel = Instantiate(s_ItemPic, Vector3.zero, Quaternion.identity) as GameObject;
			_Panel.transform.parent = gameObject.transform;
			_Panel.transform.localPosition = Vector3.zero;
			_Panel.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		else
		{
			s_ItemPic = _Panel;
		}

		m_Pic = _Panel.gameObject.GetComponentInChildren<UISprite>();
		m_Pic.depth = m_Depth;


		if (m_NewCallback != null)
		{
			m_NewCallback();
		}
	}


	public void SetSprite(string Name)
	{
		// Until LoadingCallBack sets m_Pic, this call has no effect.
		if (m_Pic == null)
		{
			return;
		}

		m_Pic.spriteName = Name;


		// Resizes the sprite to its atlas size; an unknown name leaves the old size unchanged.
		if (m_Pic.GetAtlasSprite() != null)
		{
			m_Pic.width = m_Pic.GetAtlasSprite().width;
			m_Pic.height = m_Pic.GetAtlasSprite().height;
		}
	}
}
