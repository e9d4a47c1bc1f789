/*
 * Loads the scene of the current game level and then hands over to the game module. DoFirstRun
 * hides the menu and looks up the level's scene name. It then loads the scene either through the
 * asset loader, whose progress callback fires repeatedly, or through a coroutine using Unity's
 * async level load. Both paths end in LoadSceneFinish, which requests the game module and starts a
 * fade-out whose callback requests it again.
 */
using System.Collections;
using UnityEngine;

public class CSLoadGameModuleScript : CSModuleBaseScript
{
    public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.LOADGAME_MODULE;    //模組類型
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
        CSMenuPanelManager.Instance.SetVisible(false);

        CSLevel _Level = CSLevelManager.Instance.GetDataByID(CSGameData.m_GameLevel);
        // The scene name is the part after the first "_" of m_SceneName; a name without "_" makes
        // _SceneNameParts[1] throw.
        string[] _SceneNameParts = _Level.m_SceneName.Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
        

        if (CSCoreObjectScript.Instance.UseAssetBoundle)
        {
            AssetLoader.instance.AsyncLoadScene(_SceneNameParts[1], WaitToLoadScene);
        }
        else
        {
            StartCoroutine("LoadScene");
        }
    }

    /// <summary>
    /// Only a call reporting result 1 with progress at or past 1 finishes; earlier progress reports
    /// are ignored.
    /// </summary>
    private void WaitToLoadScene(int result, float progress)
    {
        if (result == 1 && progress >= 1f)
        {
            LoadSceneFinish();
        }
    }

    private IEnumerator LoadScene()
    {
        // Repeats DoFirstRun's lookup, since the coroutine is started by name with no argument.
        CSLevel _Level = CSLevelManager.Instance.GetDataByID(CSGameData.m_GameLevel);
        string[] _SceneNameParts = _Level.m_SceneName.Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);

        // Yielding the AsyncOperation suspends the coroutine until the scene has finished loading.
        AsyncOperation async = Application.LoadLevelAsync(_SceneNameParts[1]);
        yield return async;

        LoadSceneFinish();
    }

    private void LoadSceneFinish()
    {
        CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.GAME_MODULE);
        CSFadeSystemScript.Instance.FadeOut(FadeOutFinish, CSCoreObjectScript.s_FadeTime);
    }

    private void FadeInFinish()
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

    private void FadeOutFinish()
    {
       
        CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.GAME_MODULE);

    }
}
