/*
 * Runs the slot screen, registered under SLOT_MODULE. It shows the menu's back bar titled
 * "Title_Slot", loads the LaBarPanel prefab asynchronously and fades once the panel is stored,
 * then destroys the panel on last run.
 */
using UnityEngine;

public class CSLaBarModuleScript : CSModuleBaseScript
{
    public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.SLOT_MODULE;    //模組類型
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
        CSMenuPanelManager.Instance.ShowBackUI("Title_Slot", ClickBack,string.Empty);
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("LaBarPanel", "UIPanels", true, LoadingCallBack, CSCoreObjectScript.Instance.UIRoot);

    }

    private void LoadingCallBack(GameObject _Panel)
    {
        m_Panel = _Panel;
        CSFadeSystemScript.Instance.FadeOut(FadeOutToLaBarFinish, CSCoreObjectScript.s_FadeTime);
    }

    /// <summary>
    /// Given to ShowBackUI as the back action, so pressing back asks the module controller for the
    /// main menu module.
    /// </summary>
    void ClickBack()
    {
        CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.MAIN_MENU_MODULE);
    }

    private void FadeOutToLaBarFinish()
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
