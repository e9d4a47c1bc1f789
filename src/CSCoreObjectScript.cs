/*
 * Keeps one core object alive across scene loads and exposes it, plus a camera found by name,
 * through static accessors. A duplicate copy removes itself on Awake. Escape opens an exit-game
 * confirmation through CSMessage, and a flag stops it from opening again until the player cancels.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using LitJson;
using UnityEngine;


public class CSCoreObjectScript : MonoBehaviour
{
    public static float s_FadeTime;
    public GameObject UIRoot;
    protected static CSCoreObjectScript s_Instance = null;
    protected static GameObject s_CoreObject = null;
    public static GameObject s_UICamera = null;
    /// <summary>
    /// Logs an error but still returns null when no instance has awoken yet.
    /// </summary>
    public static CSCoreObjectScript Instance {
        get {
            if (s_Instance == null) {
                Debug.LogError("You Must Add This Script To GameObject");
            }
            return s_Instance;
        }
    }

    public static GameObject GO {
        get {
            if (s_CoreObject == null) {
                Debug.LogError("You Must Add This Script To GameObject");
            }
            return s_CoreObject;
        }
    }

    public bool IsConnectToServer;
    public bool NewPlayerData;
    public bool ShowTutorial;
    public bool UseAssetBoundle;
    public bool IsUseExternalGun;

    private bool m_IsShowExitGame = false;

    public void Awake() {
        if (s_Instance != null) {
            // Returning here leaves the statics pointing at the first instance.
            Destroy(this.gameObject);
            return;
        }
        s_Instance = this;
        s_CoreObject = this.gameObject;

        // GameObject.Find returns null if no active object is named "UICamera".
        s_UICamera = GameObject.Find("UICamera");


        DontDestroyOnLoad(this.gameObject);
        
        // Stops the device screen from dimming or sleeping while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !m_IsShowExitGame)
        {
            m_IsShowExitGame = true;
            CSMessage.Instance.ShowChooseButtonDataKey("ExitGame", ClickExitGame, Cancel);
        }
    }

    void Cancel()
    {
        // Clearing the flag lets Escape open the dialog again.
        m_IsShowExitGame = false;
    }

    void ClickExitGame()
    {
        Application.Quit();
    }
}
