/*
 * Shows frames per second on a label, recomputed about every half second as frames counted divided
 * by elapsed real time, e.g. 30 frames over 0.5 s shows 60.
 */
using UnityEngine;

public class CSShowFpsScript : MonoBehaviour
{
	public UILabel m_Label;
	
	private float m_lastInterval;
 	private int m_frames;
 	private float m_fps;
  	private float m_updateInterval = 0.5f;
	
	void Start()
	{
		m_lastInterval = Time.realtimeSinceStartup;
		m_frames = 0;
	}
	
	void Update()
	{
		++m_frames;
		float timeNow = Time.realtimeSinceStartup;
		if ( timeNow > m_lastInterval + m_updateInterval )
		{
			m_fps = m_frames / (timeNow - m_lastInterval);
			m_frames = 0;
			m_lastInterval = timeNow;
		}
		
		m_Label.text = m_fps.ToString("f0");
	}
}
