/*
 * Holds the settings of one tutorial step: which text box and talk line to show, which click box
 * to leave uncovered, the module it belongs to, and whether mask and collision are on.
 * CSTutorialScript activates and hides steps and reads these fields when showing one.
 */
using UnityEngine;

public class CSTutorial : MonoBehaviour 
{
	public GameObject    m_TutorialText;
	public CSTutorialTextType m_TextType;
	public UIAnchor      m_Anchor;
	public BoxCollider   m_ClickBox;
	public string		 m_RoleID = "900002";
	public bool			 m_IsShowTopText = false;
	public CSGlobalEnum.MODULE_TYPE  m_ModuleType;
	public bool			 m_IsShowMask = true;
	public bool			 m_IsCollision = true;
	public CSTutorial	m_StartTutorial;
	/// <summary>
	/// CSTutorialScript sets this to the step's position in the stage array, so a step reached
	/// through m_StartTutorial can continue the sequence from there.
	/// </summary>
	private int 		m_Index;
	public int Index
	{
		get{
			return m_Index;			}
		set{
			m_Index = value;		}
	}
	public string 		m_TalkLocalizeKey;
	public void Hide()
	{
		gameObject.SetActive (false);
	}

	public void DoTutorial()
	{
		gameObject.SetActive (true);
	}

	/// <summary>
	/// m_TutorialText only marks a position. When it is absent, the shared text box is hidden.
	/// Otherwise the box shows the player's role with this step's key and moves to that position.
	/// </summary>
	public void ShowText(GameObject TutorialTextObject, CSTutorialText TutorialText, bool IsShowNextPic)
	{
		if (m_TutorialText != null) {
			TutorialTextObject.gameObject.SetActive(true);
			m_RoleID = CSPlayerData.Instance.GetRoleData().m_ID;
			TutorialText.SetData(m_RoleID, m_TalkLocalizeKey, IsShowNextPic);
			TutorialTextObject.transform.localPosition = m_TutorialText.transform.localPosition;
		} else {
			TutorialTextObject.gameObject.SetActive(false);
		}
	}
}
