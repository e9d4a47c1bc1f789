using UnityEngine;

public class CSLoginModuleScript : CSModuleBaseScript {
    public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.LOGIN_MODULE;    //模組類型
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
		#if UNITY_IPHONE || UNITY_ANDROID
		NotificationServices.CancelAllLocalNotifications();
		#endif
        CSAudioManager.ChangeMusic((int)AUDIO_MUSIC.OPENING_MUSIC, true);
        if (CSMenuPanelManager.Instance != null)
        {
            CSMenuPanelManager.Instance.SetVisible(false);
            CSMenuPanelManager.Instance.SetBackgroundActive(false);
        }
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("LoginPanel", "UIPanels", true, LoadingCallBack, CSCoreObjectScript.Instance.UIRoot);
    }

    private void LoadingCallBack(GameObject _Panel)
    {
        m_Panel = _Panel;

        CSFadeSystemScript.Instance.FadeOut(LoadFadeOutToMenuFinish, 1.0f);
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
