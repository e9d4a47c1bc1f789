/*
 * Scrolls a credits panel upward at m_MoveSpeed units per second until it passes m_MaxHeight.
 * Auto-scroll pauses while m_Touch is set. Closing the panel fades it out and then destroys it.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSCreditList_Ation : MonoBehaviour {

	public UIPanel m_CreditList;
	private float m_ListMove = 0f;
	public float m_MaxHeight = 1485;
	public float m_MoveSpeed = 100;
	public bool m_Touch = false;

	// Use this for initialization
	void Start () {
		m_ListMove = m_CreditList.transform.localPosition.y;
	}
	
	// Update is called once per frame
	void Update () {

		if (!m_Touch)
		{
			if(m_ListMove > m_MaxHeight)
				return;

			m_ListMove += m_MoveSpeed * Time.deltaTime;
			m_CreditList.transform.localPosition = new Vector3 (0, m_ListMove, -2);

			// Offsetting the clip centre by the panel's own y keeps the visible window fixed while
			// the content moves; at y 200 the centre is -150.
			m_CreditList.clipRange = new Vector4 (0,-m_CreditList.transform.localPosition.y + 50,780,470);

		}
		else
		{
			// Resyncing here lets auto-scroll resume from wherever the list was dragged.
			m_ListMove = m_CreditList.transform.localPosition.y;

			m_CreditList.clipRange = new Vector4 (0,-m_CreditList.transform.localPosition.y + 50,780,470);
		}
	}

	void CloseCreditPanel()
	{
		UIPanel l_UIPanel = this.gameObject.GetComponent<UIPanel> ();
		UIPanel l_CreditListUIPanel  = m_CreditList.GetComponent<UIPanel> ();

		CSCommonFunctionScript.BlendingToZero (l_UIPanel, "alpha", 0.5f, EaseType.Linear, CloseCreditPanelComplete, 0.5f);
		CSCommonFunctionScript.BlendingToZero (l_CreditListUIPanel, "alpha", 0.5f, EaseType.Linear, null, 0.5f);

	}

	void CloseCreditPanelComplete()
	{
		GameObject.Destroy (this.gameObject);
	}
}
