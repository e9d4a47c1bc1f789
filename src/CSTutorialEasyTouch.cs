/*
 * Resizes a square touch box to the screen width on Awake, then offsets its object and optional
 * background to one of two sides chosen by Type.
 */
using UnityEngine;

public class CSTutorialEasyTouch : MonoBehaviour 
{
	public int            Type;
	public GameObject     m_GO;
	public BoxCollider    m_Box;
	public GameObject	  m_BG;

	void Awake ()
	{
		// Scale is screen width over 1136: at width 2272 a box of x size 100 becomes 200 by 200,
		// and half of that, 100, sets the offsets.
		float Scale = CSFadeSystemScript.s_ScreenWidth / 1136.0f;
		float Size = m_Box.size.x * Scale;
		m_Box.size = new Vector3 (Size, Size, 0);
		
		Size *= 0.5f;

		// Type 0 moves the object up and right by half the size. Any other Type moves it up and
		// left, with the background twice as high and not rescaled.
		if (Type == 0) {
			m_GO.transform.localPosition = new Vector3 (Size, Size, 0);
			if (m_BG != null) {
				m_BG.transform.localPosition = new Vector3 (Size, Size, 0);
				m_BG.transform.localScale = new Vector3(Scale, Scale, Scale);
			}
		} else {
			m_GO.transform.localPosition = new Vector3 (-Size, Size, 0);
			if (m_BG != null) {
				m_BG.transform.localPosition = new Vector3 (-Size, Size * 2.0f, 0);
			}
		}
	}

}
