/*
 * Moves a UIPanel's horizontal clip offset. Awake sets it to minus the width, and SetValue sets it
 * to width times Percent (a 200-wide panel at 0.5 gives 100).
 */
using UnityEngine;

public class CSSlider : MonoBehaviour 
{
	public  UIPanel			m_Panel;
	/// <summary>
	/// Starts at float.MaxValue so the first SetValue always applies.
	/// </summary>
	private float m_Percent = float.MaxValue;

	protected void Awake()
	{
		m_Panel.clipOffset = new Vector2(-m_Panel.width, 0);
	}

	public void SetValue(float Percent)
	{
		if (m_Percent == Percent)
		{
			return;
		}

		m_Percent = Percent;

		float Max =  m_Panel.width * Percent;
		
		m_Panel.clipOffset = new Vector2(Max, 0);
	}
}
