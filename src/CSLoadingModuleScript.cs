/*
 * Without asset bundles, DoFirstRun jumps straight to login. With them, it shows the loading
 * panel, starts the loader, and leaves the rest to DoRun and the copy callback. Leaving the module
 * calls CSDataManager.Init on either path.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;

/// <summary>
/// The module after the logo, ID 15; with asset bundles it waits for the loader before bundles are copied
/// locally, then moves to login.
/// </summary>
public class CSLoadingModuleScript : CSModuleBaseScript
{
    public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.LOADING_MODULE;    //模組類型
    GameObject m_Panel;
    /// <summary>
    /// Guards DoRun so the bundle copy starts once, not on every call after the loader is ready.
    /// </summary>
    private bool m_Preload = false;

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
        if (CSCoreObjectScript.Instance.UseAssetBoundle)
        {
            CSLoadingPanel.Instance.ShowLoading();
            AssetLoader.instance.Initialize();
        }
        else
        {
            LoadingFinish();
        }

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

        CSDataManager.Instance.Init();
    }

    private void OnLoadBundlesToLocalFinished(int Result, float Progress)
    {
        // Progress is a fraction; 0.456 becomes "46%" because the "0" format rounds to a whole
        // number.
        CSLoadingPanel.Instance.SetLoadingText((Progress * 100).ToString("0") + "%");
        // Only the final callback, result 1 at full progress, hides the panel and moves on; the
        // others just update the text.
        if (Result == 1 && Progress >= 1f)
        {
            CSLoadingPanel.Instance.HideLoading();
            LoadingFinish();
        }
    }

    public override void DoRun()
    {
        if (!AssetLoader.instance.isReady)
        {
            return;
        }

        if (!m_Preload)
        {
            m_Preload = true;
            AssetLoader.instance.LoadAssetBundlesToLocal(OnLoadBundlesToLocalFinished);
        }
    }

    void LoadingFinish()
    {
        CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.LOGIN_MODULE);
    }

}
