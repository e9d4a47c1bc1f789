/*
 * Moves the object back and forth by m_Move along local y, or along x when m_IsRight is set. It
 * uses an endless HOTween yoyo whose legs last m_BlendingTime seconds, can start after
 * m_DelayTime, and is killed with the object.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSMoveEffect : MonoBehaviour 
{
	public float m_Move;
	public bool m_IsAutoPlay;
	public bool m_IsRight;
	public float m_DelayTime;
	public float m_BlendingTime = 0.45f;
	
	// Use this for initialization
	void Start () 
	{
		//启动对应的定时器
		if (m_IsAutoPlay)
		{
			Invoke("MoveStart", m_DelayTime);
		}
	}

	void OnDestroy()
	{
		MoveStop();
	}

	public void MoveStop()
	{
		HOTween.Kill(transform);
	}

	public void MoveStart()
	{
		TweenParms Parms = new TweenParms();
		Parms.AutoKill(true);

		if (m_IsRight == false)
		{
			// The target is taken from the current position, so starting mid-swing shifts the
			// range. For example, at y 5 with m_Move 10 the object swings between 5 and 15.
			Parms.Prop("localPosition", new Vector3(transform.localPosition.x, transform.localPosition.y + m_Move, transform.localPosition.z));
		}
		else
		{
			Parms.Prop("localPosition", new Vector3(transform.localPosition.x + m_Move, transform.localPosition.y, transform.localPosition.z));
		}

		Parms.Loops(-1, LoopType.YoyoInverse);

		HOTween.To(transform, m_BlendingTime, Parms);
	}
}
