/*
 * Runs the character screen as a module. DoFirstRun shows the back button and loads the RolePanel
 * prefab in the background, and LoadingCallBack keeps the panel only if this module is still
 * current, then fades out. DoLastRun saves the role on show, then destroys the panel.
 */
using UnityEngine;

public class CSRoleModuleScript : CSModuleBaseScript
{
	public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.ROLE_MODULE;

	GameObject m_Panel = null;

	private void Awake()
	{
		m_ModuleID = (int)m_ModuleType;
	}

	public override void Initial()
	{
		
	}

	public override void Destroy()
	{

	}

	public override void DoFirstRun()
	{
		// Unlike the rank module, this one leaves the menu background as it is.
		CSMenuPanelManager.Instance.ShowBackUI("Title_Character", ClickBack, string.Empty);
		CSMenuPanelManager.Instance.SetClickButton(CSGlobalEnum.MODULE_TYPE.ROLE_MODULE);
		
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("RolePanel", "UIPanels", true, LoadingCallBack, CSCoreObjectScript.Instance.UIRoot);
    }

	private void ClickBack()
	{
		CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.MAIN_MENU_MODULE);
	}

	private void LoadingCallBack(GameObject _Panel)
	{
		// A panel that comes after the module was left is destroyed, as DoLastRun would have.
		if (CSModuleControlScript.Instance.CurrentModule() != this)
		{
			GameObject.Destroy(_Panel);
			return;
		}
		m_Panel = _Panel;

		CSFadeSystemScript.Instance.FadeOut(FadeOutToLaBarFinish, CSCoreObjectScript.s_FadeTime);
	}

	private void FadeOutToLaBarFinish()
	{

	}

	public override void DoLastRun()
	{
        if (m_Panel != null)
        {
			CSRolePanel _RolePanel = m_Panel.GetComponentInChildren<CSRolePanel>();
			// The role the panel shows at exit becomes the player's selected role, which is sent
			// to the server when connected. This must happen while the panel still exists.
			_RolePanel.SetSelectCharacter();

            GameObject.Destroy(m_Panel);
            m_Panel = null;
        }
	}

	public override void DoRun()
	{

	}
}
