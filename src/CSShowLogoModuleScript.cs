/*
 * Plays the start-up logo sequence, then hands over to the loading module. Once CSMessage finishes
 * initialising, two logo panels are shown in turn. Each panel is loaded, set to alpha 0, faded in
 * over m_FadeTime, faded out, and destroyed before the next step. End hides the loading
 * background, starts the movie and switches module one second later. Each step starts only from
 * the previous step's callback, so m_Panel holds one panel at a time.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;

public class CSShowLogoModuleScript : CSModuleBaseScript
{
	public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.SHOW_LOGO_MODULE;
	GameObject m_Panel = null;
	/// <summary>
	/// Seconds for each fade in and each fade out, so each logo takes two seconds of fading.
	/// </summary>
	private float m_FadeTime = 1f;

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
        // The menu is hidden only when a menu manager instance exists.
        if (CSMenuPanelManager.Instance != null)
        {
            CSMenuPanelManager.Instance.SetVisible(false);
        }

        CSLoadingPanel.Instance.SetBackgroundVisible(true);

        CSMessage.Instance.Init(InitMessageFinish);
	}

	private void InitMessageFinish()
	{
		FadeIn_1();
	}

	private void FadeIn_1()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("LogoPanel_1", "NotAsserBoundlePanels", false, LogoPanelCallBack_1, CSCoreObjectScript.Instance.UIRoot);
	}

	private void LogoPanelCallBack_1(GameObject _Panel)
	{
		m_Panel = _Panel;

		UIPanel _UIPanel = m_Panel.gameObject.GetComponent<UIPanel>();
		// Starting at alpha 0 makes the panel fade in from invisible.
		_UIPanel.alpha = 0f;

		CSCommonFunctionScript.AlphaBlending(_UIPanel, m_FadeTime, 1f, Wait_1);
	}

	private void Wait_1()
	{
		UIPanel _UIPanel = m_Panel.gameObject.GetComponent<UIPanel>();
		CSCommonFunctionScript.AlphaBlending(_UIPanel, m_FadeTime, 0f, FadeIn_2);
	}

	private void FadeIn_2()
	{
        if (m_Panel != null)
        {
            GameObject.Destroy(m_Panel);
            m_Panel = null;
        }

		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("LogoPanel", "NotAsserBoundlePanels", false, LogoPanelCallBack_2, CSCoreObjectScript.Instance.UIRoot);
	}

	private void LogoPanelCallBack_2(GameObject _Panel)
	{
		m_Panel = _Panel;

		UIPanel _UIPanel = m_Panel.gameObject.GetComponent<UIPanel>();
		_UIPanel.alpha = 0f;

		CSCommonFunctionScript.AlphaBlending(_UIPanel, m_FadeTime, 1f, Wait_2);
	}

	private void Wait_2()
	{
		UIPanel _UIPanel = m_Panel.gameObject.GetComponent<UIPanel>();
		CSCommonFunctionScript.AlphaBlending(_UIPanel, m_FadeTime, 0f, End);
	}

	private void End()
	{
        if (m_Panel != null)
        {
            GameObject.Destroy(m_Panel);
            m_Panel = null;
        }

        CSLoadingPanel.Instance.SetBackgroundVisible(false);

        CSMovie.Instance.Play();
        // Invoke calls EndFinish by name one second after the movie starts.
        Invoke("EndFinish", 1);
    }

    private void EndFinish()
    {
        CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.LOADING_MODULE);
    }

    public override void DoLastRun()
	{
	}

	public override void DoRun()
	{

	}
}
