/*
 * Shows the main menu: first run makes the shared menu panel visible and starts a fade-out. Unlike
 * the other modules it loads no prefab, so m_Panel is never set and DoLastRun destroys nothing.
 */
using UnityEngine;

public class CSMainMenuModuleScript : CSModuleBaseScript {
    public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.MAIN_MENU_MODULE;    //模組類型
    GameObject m_Panel;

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
        CSMenuPanelManager.Instance.SetVisible(true);

        CSFadeSystemScript.Instance.FadeOut(FadeOutToMenuFinish, CSCoreObjectScript.s_FadeTime);

    }

    private void FadeOutToMenuFinish()
    {
    }

    public override void DoLastRun()
    {
        if (m_Panel != null)
        {
            GameObject.Destroy(m_Panel);
            m_Panel = null;
        }
    }

    public override void DoRun()
    {
    }

}
