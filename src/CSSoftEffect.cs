/*
 * Pulses the object's x and y scale between its Awake scale and that scale times m_SoftMeter,
 * using an endless HOTween yoyo. The pulse starts automatically or through SoftStart, and ends
 * through SoftStop or destruction.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSSoftEffect : MonoBehaviour 
{
	public 	bool 	m_IsAutoPlay;
	public  Vector3 m_SoftMeter = new Vector3(1.02f, 1.02f, 1.1f);
	public  float	m_BlendingTime = 0.45f;
	protected Vector3	m_InitialScale;
	protected Vector3	m_TargetScale;
	private bool m_IsPlay;
	protected void Awake()
	{
		m_InitialScale = transform.localScale;
		
		// For example, scale (2, 2, 1) with meter (1.02, 1.02, 1.1) gives target (2.04, 2.04, 1);
		// the meter's z is not applied.
		m_TargetScale = new Vector3(m_InitialScale.x * m_SoftMeter.x, m_InitialScale.y * m_SoftMeter.y, 1);
	}
	protected void Start()
	{
		if (m_IsAutoPlay)
		{
			SoftStart();
		}
	}
	
	protected void OnDestroy()
	{
		SoftStop();
	}
	
	
	
	public void SoftStop()
	{
		m_IsPlay = false;
		// Kills every HOTween tween on this transform, including tweens started by other
		// components.
		HOTween.Kill(transform);
	}
	public void SoftStart()
	{
		if (m_IsPlay)
			return;
		
		m_IsPlay = true;
		transform.localScale = m_InitialScale;
		transform.localScale = new Vector3(m_InitialScale.x, m_InitialScale.y, 1);
		
		TweenParms Parms = new TweenParms();
		Parms.AutoKill(true);
		Parms.Prop("localScale", new Vector3(m_TargetScale.x, m_TargetScale.y, 1));
		
		Parms.Ease(EaseType.EaseOutQuad);		
		Parms.Loops(-1, LoopType.YoyoInverse);
		
		HOTween.To(transform, m_BlendingTime, Parms);
		
	}
}
