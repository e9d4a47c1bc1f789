/*
 * Shows the item screen: on first run it turns on the shared menu background and panel, marks the
 * item button, loads the ItemPanel prefab under the UI root and fades once the panel arrives.
 * DoLastRun destroys that panel.
 */
using UnityEngine;

public class CSItemModuleScript : CSModuleBaseScript {
    public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.ITEM_MODULE;    //模組類型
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
        CSMenuPanelManager.Instance.SetBackgroundActive(true);
        CSMenuPanelManager.Instance.SetVisible(true);
        CSMenuPanelManager.Instance.SetClickButton(CSGlobalEnum.MODULE_TYPE.ITEM_MODULE);
        // The panel arrives later through LoadingCallBack, so m_Panel stays null until then and
        // DoLastRun skips it.
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("ItemPanel", "UIPanels", true, LoadingCallBack, CSCoreObjectScript.Instance.UIRoot);
    }

    private void LoadingCallBack(GameObject _Panel)
    {
        m_Panel = _Panel;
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
