/*
 * Fills a tutorial speech box with a role's picture, name, color and a localized line;
 * CSTutorial.ShowText calls SetData each time a step is shown.
 */
using UnityEngine;

public class CSTutorialText : MonoBehaviour 
{
	public CSTutorialTextType m_TextType;
	public UILabel m_NameLabel;
	public CSTexture m_RolePic;
	public UILocalize m_Label;
	public GameObject m_Next;

	public UISprite m_BackgroundPic;
	public UISprite m_BackgroundPic_1;
	public UISprite m_RoleGlowBG;

	private string m_RoleID = string.Empty;

	public void SetData (string RoleID, string Text, bool IsShowNextPic)
	{
		// Role visuals are reloaded only when the role ID differs from the cached m_RoleID; the
		// text and the next picture are set on every call.
		if (m_RoleID != RoleID) {
			m_RoleID = RoleID;
			CSRole Role = CSRoleManager.Instance.GetDataByID (RoleID);
			// The Icon type loads the picture name with a "_1" suffix.
			if (m_TextType == CSTutorialTextType.Icon) {
				m_RolePic.SetTexture(Role.m_PicName + "_1", "Texture");
			} else {
				m_RolePic.SetTexture(Role.m_PicName, "Texture");
			}

			m_NameLabel.text = Role.m_Name + ":";
			m_NameLabel.color = Role.m_Color;
			m_BackgroundPic.color = Role.m_Color;
			if (m_BackgroundPic_1 != null) {
				m_BackgroundPic_1.color = Role.m_Color ;
			}

			if ( m_RoleGlowBG != null ) 
			{
				m_RoleGlowBG.color = Role.m_Color;
			}
		}
		// Disabled and re-enabled around the key change so the new key is applied.
		m_Label.enabled = false;
		m_Label.key = Text;
		m_Label.enabled = true;
		m_Next.SetActive (IsShowNextPic);
	}
}

/// <summary>
/// 0 shows the role's full picture.
/// </summary>
public enum CSTutorialTextType
{
	Icon = 1,
}
