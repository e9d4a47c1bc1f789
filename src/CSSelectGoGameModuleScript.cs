/*
 * Enters the pre-game screen by loading the BigMap scene and then its GoGamePanel prefab. With
 * asset bundles, the scene comes through AssetLoader and WaitToLoadScene; otherwise the LoadScene
 * coroutine uses Application.LoadLevelAsync. Both paths end in LoadSceneFinish. LoadingCallBack
 * sets the menu state, keeps the panel and fades out. DoLastRun leaves by loading NullScene,
 * destroys the panel and turns the menu BG back on.
 */
using UnityEngine;
using System.Collections;

public class CSSelectGoGameModuleScript : CSModuleBaseScript
{
	public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE;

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
        if (CSCoreObjectScript.Instance.UseAssetBoundle)
        {
            AssetLoader.instance.AsyncLoadScene("BigMap", WaitToLoadScene);
        }
        else
        {
             // The coroutine is started by name, so this string must match its method name.
             StartCoroutine("LoadScene");
        }
	}

    void WaitToLoadScene(int result, float progress)
    {
        // Reports are ignored until the loader gives result 1 with progress of 1 or more.
        if(result == 1 && progress >= 1)
        {
            LoadSceneFinish();
        }
    }

	IEnumerator LoadScene()
	{
        AsyncOperation async = Application.LoadLevelAsync("BigMap");
        // Yielding the operation resumes only once the scene has loaded.
        yield return async;		

		LoadSceneFinish();
	}

	private void LoadSceneFinish()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("GoGamePanel", "UIPanels", true, LoadingCallBack, CSCoreObjectScript.Instance.UIRoot);
	}

	private void LoadingCallBack(GameObject _Panel)
	{
		CSMenuPanelManager.Instance.SetBackgroundActive(true);
        CSMenuPanelManager.Instance.SetBGActive(false);
		CSMenuPanelManager.Instance.SetVisible(true);
        CSMenuPanelManager.Instance.SetClickButton(CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE);
        m_Panel = _Panel;

		CSFadeSystemScript.Instance.FadeOut(MenuFadeOutToEquipmentFinish, CSCoreObjectScript.s_FadeTime);
	}

	private void ClickBack()
	{
		CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.MAIN_MENU_MODULE);
	}

	private void MenuFadeOutToEquipmentFinish()
	{
	}

	public override void DoLastRun()
	{
        // LoadLevel replaces the current scene, so BigMap is unloaded.
        Application.LoadLevel("NullScene");

		if (m_Panel != null)
		{
			GameObject.Destroy(m_Panel);
			m_Panel = null;
		}
        // Undoes the SetBGActive(false) made in LoadingCallBack.
        CSMenuPanelManager.Instance.SetBGActive(true);
    }

	public override void DoRun()
	{

	}
}
