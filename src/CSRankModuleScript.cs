/*
 * Runs the rank screen as a module. DoFirstRun turns on the menu background, shows the back button
 * and loads the RankPanel prefab under the UI root in the background. LoadingCallBack keeps the
 * panel and fades the screen out, and DoLastRun destroys the panel when the module is left.
 */
using UnityEngine;

public class CSRankModuleScript : CSModuleBaseScript
{
	public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.RANK_MODULE;

	GameObject m_Panel = null;

	private void Awake()
	{
		// The module ID is this module's enum value as an int.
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
		CSMenuPanelManager.Instance.SetBackgroundActive(true);
		// The back button leads to the main menu through ClickBack.
		CSMenuPanelManager.Instance.ShowBackUI("Title_Rank", ClickBack, string.Empty);
		CSMenuPanelManager.Instance.SetClickButton(CSGlobalEnum.MODULE_TYPE.RANK_MODULE);

		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("RankPanel", "UIPanels", true, LoadingCallBack, CSCoreObjectScript.Instance.UIRoot);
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

		CSFadeSystemScript.Instance.FadeOut(LoadFadeOutToMenuFinish, CSCoreObjectScript.s_FadeTime);
	}

	private void ClickBack()
	{
		CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.MAIN_MENU_MODULE);
	}

	private void LoadFadeOutToMenuFinish()
	{
	}

	public override void DoLastRun()
	{
        if (m_Panel != null)
        {
            GameObject.Destroy(m_Panel);
            // Cleared so that a second DoLastRun does nothing.
            m_Panel = null;
        }
    }

	public override void DoRun()
	{

	}
}
