/*
 * Opens the purchase screen: first run loads the PurchasePanel prefab under the UI root, the load
 * callback stores it and starts a fade-out, and DoLastRun destroys it. Unlike the menu modules, it
 * leaves the shared menu panel as it is.
 */
using UnityEngine;

public class CSPurchaseModuleScript : CSModuleBaseScript {

    public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.PURCHASE_MODULE;    //模組類型
    GameObject m_Panel;

    /// <summary>
    /// Stores the module type constant as the integer m_ModuleID.
    /// </summary>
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
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("PurchasePanel", "UIPanels", true, LoadingCallBack, CSCoreObjectScript.Instance.UIRoot);

    }

    private void LoadingCallBack(GameObject _Panel)
    {
        m_Panel = _Panel;
        CSFadeSystemScript.Instance.FadeOut(LoadFadeOutToMenuFinish, CSCoreObjectScript.s_FadeTime);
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
