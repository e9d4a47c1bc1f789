/*
 * Wraps scene loading behind a lazily created singleton. LoadScene switches scenes at once, by
 * name or by build index. LoadeSceneAsync instead starts a coroutine that loads by name in the
 * background. m_AsyncLoadOP holds the running operation: it drives LoadingProgress and blocks a
 * second async load until the coroutine finishes, fires m_LoadingCompleteCB and clears it.
 */
using UnityEngine;
using System.Collections;

public class CSSceneControlScript : MonoBehaviour
{
    public delegate void AsyncLoadingComplete(string name, int index);
    protected static CSSceneControlScript s_Instance;

    public static CSSceneControlScript Instance
    {
        get
        {
            if (s_Instance == null)
            {
                // Created on first access and parented under CSCoreObjectScript.GO. Awake also
                // assigns s_Instance when AddComponent runs.
                GameObject rGameObject = new GameObject("CSSceneControlInstance");
                if (rGameObject == null)
                {
                    Debug.Log("Can not create a CSSceneControlInstance GameObject");
                }
                rGameObject.transform.parent = CSCoreObjectScript.GO.transform;
                s_Instance = rGameObject.AddComponent<CSSceneControlScript>();

                Debug.Log("New CSSceneControlScript");
            }
            return s_Instance;
        }
    }

    public float LoadingProgress
    {
        get
        {
            // Returns 0 while no async load is running; otherwise returns the operation's
            // progress, from 0 to 1.
            if (m_AsyncLoadOP == null)
            {
                return 0;
            }
            return m_AsyncLoadOP.progress;
        }
    }

    public event AsyncLoadingComplete m_LoadingCompleteCB;

    public void Awake()
    {
        s_Instance = this;
    }

    public void OnApplicationQuit()
    {
        s_Instance = null;
    }

    /// <summary>
    /// 載入傳入名稱的Level
    /// </summary>

    public void LoadScene(string name)
    {
        Debug.Log("Begin load level by name : " + name);
        Application.LoadLevel(name);
    }

    /// <summary>
    /// 載入傳入BuildIndex的Level
    /// </summary>
    public void LoadScene(int index)
    {
        Debug.Log("Begin load level by index : " + index);
        Application.LoadLevel(index);
    }

    protected UnityEngine.AsyncOperation m_AsyncLoadOP = null;

    protected IEnumerator StartLoadSceneByAsync(string name)
    {
        Debug.Log("Begin Loading : " + name);

        m_AsyncLoadOP = Application.LoadLevelAsync(name);
        yield return m_AsyncLoadOP;

        Debug.Log("Loading Complete : " + name);
        if (m_LoadingCompleteCB != null)
        {
            // Loads here are always by name, so the index argument is always -1.
            m_LoadingCompleteCB(name, -1);
        }
        m_AsyncLoadOP = null;
    }

    /// <summary>
    /// 非同步方式載入場景
    /// </summary>
    public void LoadeSceneAsync(string name)
    {
        // Only one async load can run at a time; later requests are dropped until m_AsyncLoadOP is
        // cleared.
        if (m_AsyncLoadOP != null)
        {
            Debug.Log("Already Loading Other Scene");
            return;
        }
        StartCoroutine(StartLoadSceneByAsync(name));
    }
}
