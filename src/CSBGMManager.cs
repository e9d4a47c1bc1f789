/*
 * Plays background music through one AudioSource, picking clips from a serialized pool grouped by
 * BGMTYPE. The instance registers itself in Awake so callers reach it through Instance. ChangeBGM
 * finds a group, assigns a clip to m_BGM1 and starts it only when the player's music setting is
 * on. PlayBGM, StopBGM and SetBGMVolume act on m_BGM1 directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSBGMManager : MonoBehaviour {



	//背景音池
	public BGMSource[] m_BGMSource;
	//目前背景音類型
	public BGMTYPE m_NowBGMType;

	//淡入or淡出or無值
	private bool m_OnlyFadeIn = false;
	private bool m_OnlyFadeOut = false;
	private bool m_FadeInOut = false;

	public AudioSource m_BGM1;
	public AudioSource m_BGM2;
	private AudioSource m_CurrentBGMSource;



	/// <summary>
	/// Set by Awake; the last instance to wake replaces it.
	/// </summary>
	protected static CSBGMManager	s_Instance		= null;
	public static CSBGMManager Instance
	{
		get
		{
			return s_Instance;
		}
	}

	// ****************************************************************
	void Awake()
	{
		s_Instance = this;
	}

	// ****************************************************************
	void Update()
	{
	}

	// ****************************************************************
	public void PlayBGM()
	{
		m_BGM1.Play ();
	}


	// ****************************************************************
	protected void OnFadeInBGM()
	{
	}
	// ****************************************************************
	public void StopBGM () {
		m_BGM1.Pause ();
	}

	// ****************************************************************
	protected void OnFadeOutBGM()
	{
	}

	// ****************************************************************
	public void SetBGMVolume(float _Vol)
	{
		// Only values above 1 are clamped.
		if(_Vol > 1.0f)
			_Vol = 1.0f;
		m_BGM1.volume = _Vol;
	}

	// ****************************************************************
	public void ChangeBGM(int _BGMTypeNum,int _Clip,bool _IsFade)
	{
		for(int i=0;i<m_BGMSource.Length;i++)
		{
			// Asking for the group that is already playing does nothing, so the current track is
			// not restarted.
			if(((int)m_BGMSource[i].m_BGMType == _BGMTypeNum) && _BGMTypeNum != (int)m_NowBGMType)
			{
				if(m_BGMSource[i].m_BGMClip.Count > 0 && _IsFade == false)
				{
					// _Clip is 1-based: with 3 clips, _Clip 2 picks index 1 and _Clip 5 falls back
					// to index 0.
					if(_Clip > m_BGMSource[i].m_BGMClip.Count)
						m_BGM1.clip = m_BGMSource[i].m_BGMClip[0];
					else
						m_BGM1.clip = m_BGMSource[i].m_BGMClip[_Clip - 1];
				
					if (CSPlayerData.Instance.GetMusic ())
						PlayBGM();
					m_NowBGMType = m_BGMSource[i].m_BGMType;
				}
				break;
			}
		}

			
	}



	[Serializable]
	public class BGMSource
	{
		public BGMTYPE m_BGMType;
		public List<AudioClip> m_BGMClip = new List<AudioClip>();
	}
}

public enum BGMTYPE
{
}
