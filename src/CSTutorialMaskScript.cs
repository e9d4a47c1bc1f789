/*
 * Darkens the screen during tutorials with either one full mask or four pieces framing a target
 * button, which leaves the button uncovered. CSTutorialScript picks between them for each step,
 * sets their alpha and turns the whole object on or off for collision.
 */
using UnityEngine;

public class CSTutorialMaskScript : MonoBehaviour 
{
	public UISprite	m_MaskFull;
	public UISprite	m_MaskTop;
	public UISprite	m_MaskBottom;
	public UISprite	m_MaskLeft;
	public UISprite	m_MaskRight;

	public void Hide()
	{
		ShowOrHide (false);
		SetFullMask (false);
	}

	public void SetFullMask(bool isshow)
	{
		m_MaskFull.gameObject.SetActive (isshow);
	}
	
	public void ShowOrHide(bool isshow)
	{
		m_MaskTop.gameObject.SetActive (isshow);
		m_MaskBottom.gameObject.SetActive (isshow);
		m_MaskLeft.gameObject.SetActive (isshow);
		m_MaskRight.gameObject.SetActive (isshow);
	}

	/// <summary>
	/// This toggles the whole object, so turning collision off also hides every mask piece.
	/// </summary>
	public void SetCollisionActive(bool Active)
	{
		gameObject.SetActive (Active);
	}

	public void SetMaskAlpha(float Alpha)
	{
		m_MaskFull.alpha = Alpha;
		m_MaskTop.alpha = Alpha;
		m_MaskBottom.alpha = Alpha;
		m_MaskLeft.alpha = Alpha;
		m_MaskRight.alpha = Alpha;
	}
	
	public void ShowFullMask()
	{
		SetFullMask (true);
		ShowOrHide (false);
	}

	public void ShowButtonMask(BoxCollider Box, UIAnchor Anchor)
	{
		SetFullMask (false);
		ShowOrHide (true);

		// Box and anchor offsets are added: a 200 by 80 box at (100, 50) with the anchor at zero
		// puts top at (100, 90), bottom at (100, 10), left at x 0 and right at x 200. Left and
		// right stay at y 0, and only top and bottom are resized.
		Vector3 Position = Box.gameObject.transform.localPosition + Anchor.transform.localPosition;

		m_MaskTop.width = (int)Box.size.x;
		m_MaskBottom.width = (int)Box.size.x;

		float Width = Box.size.x * 0.5f;
		float Height = Box.size.y * 0.5f;
		
		m_MaskTop.transform.localPosition = Position + new Vector3 (0, Height, 0);
		m_MaskBottom.transform.localPosition = Position + new Vector3 (0, -Height, 0);
		m_MaskLeft.transform.localPosition = new Vector3 (Position.x - Width, 0, 0);
		m_MaskRight.transform.localPosition = new Vector3 (Position.x + Width, 0, 0);
	}
}
