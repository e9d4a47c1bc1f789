/*
 * Shows the achievement screen: it puts up the menu's back bar titled "Title_Achievement", marks
 * the mission button, loads the MissionPanel prefab and fades once the panel is stored. Back
 * returns to the main menu, and DoLastRun destroys the panel.
 */
using UnityEngine;

public class CSMissionModuleScript : CSModuleBaseScript {
    public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.MISSION_MODULE;    //模組類型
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
        CSMenuPanelManager.Instance.ShowBackUI("Title_Achievement", ClickBack,string.Empty);
        CSMenuPanelManager.Instance.SetClickButton(CSGlobalEnum.MODULE_TYPE.MISSION_MODULE);
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("MissionPanel", "UIPanels", true, LoadingCallBack, CSCoreObjectScript.Instance.UIRoot);

    }

    private void LoadingCallBack(GameObject _Panel)
    {
        m_Panel = _Panel;
        CSFadeSystemScript.Instance.FadeOut(LoadFadeOutToMenuFinish, CSCoreObjectScript.s_FadeTime);
    }

    /// <summary>
    /// Given to ShowBackUI as the back action, so the back button requests the main menu module.
    /// </summary>
    void ClickBack()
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
            m_Panel = null;
        }
    }

    public override void DoRun()
    {
    }
}
