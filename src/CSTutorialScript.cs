/*
 * Plays one stage's tutorial steps in order. SetStartStage takes the step array, numbers and hides
 * every step and picks the first. DoTutorial activates the current step, and Update applies its
 * mask, text box and top text a few frames later. Click hides the current step and moves to the
 * next, or ends the tutorial through CSTutorialManager after the last. The next step appears only
 * when DoTutorial is called again, as FullScreenClick and ClickAndDoTutorial do.
 */
using UnityEngine;

public class CSTutorialScript : MonoBehaviour 
{
	public CSTutorialText[]	   m_TutorialText;
	public CSTutorialMaskScript m_TutorialMaskScript;
	
	/// <summary>
	/// About 0.39, the alpha used for steps with m_IsShowMask set.
	/// </summary>
	public float m_MaskAlpha = 100.0f / 255.0f;
	public GameObject m_TopObject;
	public UILocalize m_TopText;
	public UILabel m_TopTextValue;
	public UISprite m_TopBackground;
	
	
	public CSTutorial[] m_AllTutorial;
	
	private int m_StageIndex = 0;
	private CSTutorial m_NowTutorial = null;
	private CSTutorial m_PreTutorial = null;
	private bool m_IsCanClick = false;
	private System.Action m_ChangeModuleCallback;
	private System.Action m_ClickCallback;

	void Awake ()
	{
		foreach (CSTutorialText Text in m_TutorialText) {
			Text.gameObject.SetActive(false);
		}
		m_TutorialMaskScript.SetFullMask (true);
		m_TopObject.gameObject.SetActive (false);
	}
	
	void HideAll ()
	{
		for (int i = 0; i < m_AllTutorial.Length; ++i) {
			CSTutorial Tutorial = m_AllTutorial[i];
			if (Tutorial != null) {
				Tutorial.Index = i;
				Tutorial.Hide();
			}
		}
	}

	public void SetStartStage(int Index, CSTutorial[] AllTutorial)
	{
		m_StageIndex = Index;
		m_AllTutorial = AllTutorial;
		// HideAll must run before the redirect below, because it assigns the Index the redirect
		// reads.
		HideAll();

		if (m_StageIndex >= m_AllTutorial.Length) {
			TutorialEnd();
			return;
		}

		m_NowTutorial = m_AllTutorial[m_StageIndex];
		// A step may redirect to another start step; the sequence then continues from that step's
		// index.
		if (m_NowTutorial.m_StartTutorial != null) {
			m_NowTutorial = m_NowTutorial.m_StartTutorial;
			m_StageIndex = m_NowTutorial.Index;
		}

		// Switches modules when the first step belongs to a different one.
		if (CSModuleControlScript.Instance.CurrentModule().ModuleID != (int)(m_NowTutorial.m_ModuleType)) {
			CSModuleControlScript.Instance.ChangeModule((int)(m_NowTutorial.m_ModuleType));
		}
	}

	void TutorialEnd()
	{
		CSTutorialManager.Instance.TutorialEnd ();
	}
	
	public void DoTutorial(System.Action ClickCallback = null)
	{
		m_ClickCallback = ClickCallback;
		m_NowTutorial.DoTutorial ();
		m_IsShow = true;
		m_AccCount = 0;
	}

	private bool m_IsShow = false;
	private int  m_AccCount = 0;
	/// <summary>
	/// Waits until m_AccCount has counted three Updates, so the step is laid out on the fourth
	/// Update after DoTutorial.
	/// </summary>
	void Update ()
	{
		if (!m_IsShow) {
			return ;
		}

		if (m_AccCount < 3) {
			++m_AccCount;
			return;
		}
		m_IsShow = false;
		
		m_TutorialMaskScript.SetCollisionActive (m_NowTutorial.m_IsCollision);
		// A step without a click box accepts a click anywhere and uses the full mask. Otherwise
		// the mask frames the box and full-screen clicks are ignored.
		if (m_NowTutorial.m_ClickBox == null) {
			m_IsCanClick = true;
			m_TutorialMaskScript.ShowFullMask ();
		} else {
			m_IsCanClick = false;
			m_TutorialMaskScript.ShowButtonMask (m_NowTutorial.m_ClickBox, m_NowTutorial.m_Anchor);
		}

		// The step's text type indexes m_TutorialText, and the next picture is shown only when a
		// full-screen click can advance.
		m_NowTutorial.ShowText (m_TutorialText [(int)(m_NowTutorial.m_TextType)].gameObject, m_TutorialText [(int)(m_NowTutorial.m_TextType)], m_IsCanClick);

		if (m_NowTutorial.m_IsShowTopText) {
			m_TopObject.gameObject.SetActive (true);
			m_TopText.key = m_NowTutorial.m_TalkLocalizeKey;
			// Turned off and on so the new key is applied; the background is then made 100 wider
			// than the label.
			m_TopText.gameObject.SetActive (false);
			m_TopText.gameObject.SetActive (true);
			m_TopBackground.width = m_TopTextValue.width + 100;
		} else {
			m_TopObject.gameObject.SetActive (false);
		}
	}


	public void Click()
	{
		// The click callback and the module callback each fire at most once before being cleared.
		if (m_ClickCallback != null) {
			m_ClickCallback();
			m_ClickCallback = null;
		}
		if (m_NowTutorial != null) {
			m_NowTutorial.Hide ();
		}
		foreach (CSTutorialText Text in m_TutorialText) {
			Text.gameObject.SetActive(false);
		}
		m_TopObject.gameObject.SetActive (false);

		++m_StageIndex;
		bool IsRefreshModule = false;
		// Between steps the full mask covers everything until the next DoTutorial lays out the new
		// step.
		if (m_StageIndex < m_AllTutorial.Length) {
			m_IsCanClick = false;
			m_TutorialMaskScript.ShowOrHide (false);
			m_TutorialMaskScript.SetFullMask (true);

			m_PreTutorial = m_NowTutorial;
			m_NowTutorial = m_AllTutorial[m_StageIndex];
			// Moving into a step of another module, or ending the tutorial, triggers the module
			// callback.
			if ( m_PreTutorial.m_ModuleType != m_NowTutorial.m_ModuleType )
			{
				IsRefreshModule = true;
			}


			SetCollisionActive(m_NowTutorial.m_IsCollision);
			if (m_NowTutorial.m_IsShowMask) {
				SetMaskAlpha(m_MaskAlpha);
			} else {
				SetMaskAlpha(0.0f);
			}
		} else {
			m_TutorialMaskScript.Hide ();
			TutorialEnd ();
			IsRefreshModule = true;
		}
		if (IsRefreshModule && m_ChangeModuleCallback != null) {
			m_ChangeModuleCallback ();
			m_ChangeModuleCallback = null;
		}
	}

	void FullScreenClick()
	{
		// Ignored while the current step waits for its click box.
		if (!m_IsCanClick) {
			return ;
		}

		Click ();
		DoTutorial ();
	}

	void ClickAndDoTutorial()
	{
		Click ();
		DoTutorial ();
	}
	
	public void SetChangeModuleCallback(System.Action Callback)
	{
		m_ChangeModuleCallback = Callback;
	}

	public void SetMaskAlpha(float Alpha)
	{
		m_TutorialMaskScript.SetMaskAlpha (Alpha);
	}

	public void SetCollisionActive(bool Active)
	{
		m_TutorialMaskScript.SetCollisionActive (Active);
	}

	public bool IsCanClick()
	{
		return !m_IsCanClick;
	}
}
