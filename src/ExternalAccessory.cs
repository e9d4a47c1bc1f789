/*
 * Turns accessory callbacks that arrive as strings into static C# events. Each public method
 * parses its status string as an unsigned integer, casts it to ACCESSORY_KEY_STATUS, and raises
 * the matching event only if it has subscribers. While enabled, the component subscribes its own
 * handlers to every event, and these only log. The static m_isConnected flag is set by the connect
 * and disconnect handlers and cleared on enable and disable. Awake keeps the object across scene
 * loads and leaves it active only when CSCoreObjectScript.Instance.IsUseExternalGun is true.
 */
using UnityEngine;
using System;

public class ExternalAccessory : MonoBehaviour {
    public static bool m_isConnected = false;
    public static event Action s_onAccessoryConnected;
    public static event Action s_onAccessoryDisconnected;
    public static event Action<ACCESSORY_KEY_STATUS> s_onFireCommand;
    public static event Action<ACCESSORY_KEY_STATUS> s_onHomeGyro;
    public static event Action<ACCESSORY_KEY_STATUS> s_onReload;
    public static event Action<ACCESSORY_KEY_STATUS> s_onA1;
    public static event Action<ACCESSORY_KEY_STATUS> s_onA2;
    public static event Action<ACCESSORY_KEY_STATUS> s_onB1;
    public static event Action<ACCESSORY_KEY_STATUS> s_onB2;
    public static event Action<ACCESSORY_KEY_STATUS> s_onC1;
    public static event Action<ACCESSORY_KEY_STATUS> s_onC2;

    void Awake() {
        // The object is renamed to the class name, ExternalAccessory, whatever it was called in
        // the scene.
        gameObject.name = GetType().ToString();
        DontDestroyOnLoad(this);
        // Deactivating here, in Awake, stops OnEnable and Start from running, so the handlers are
        // never subscribed and EnableExternalAccessory is not called from Start.
        if (CSCoreObjectScript.Instance.IsUseExternalGun) {                    
            gameObject.SetActive(true);
        }
        else {            
            gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start() {
        EnableExternalAccessory();
    }

    void OnEnable() {
        // Every += here has a matching -= in OnDisable, so toggling the object does not stack
        // duplicate handlers on the static events.
        s_onAccessoryConnected += onAccessoryConnected;
        s_onAccessoryDisconnected += onAccessoryDisconnected;
        s_onFireCommand += onFireCommand;
        s_onHomeGyro += onHomeGyro;
        s_onReload += onReload;
        s_onA1 += onA1;
        s_onA2 += onA2;
        s_onB1 += onB1;
        s_onB2 += onB2;
        s_onC1 += onC1;
        s_onC2 += onC2;

        // Clears the flag so it is not reported as connected until a new connect event arrives.
        m_isConnected = false;
    }

    void OnDisable() {
        s_onAccessoryConnected -= onAccessoryConnected;
        s_onAccessoryDisconnected -= onAccessoryDisconnected;
        s_onFireCommand -= onFireCommand;
        s_onHomeGyro -= onHomeGyro;
        s_onReload -= onReload;
        s_onA1 -= onA1;
        s_onA2 -= onA2;
        s_onB1 -= onB1;
        s_onB2 -= onB2;
        s_onC1 -= onC1;
        s_onC2 -= onC2;

        // The flag is static, so other code reading it sees false once this component is disabled.
        m_isConnected = false;
    }

    void onAccessoryConnected() {
        Debug.Log("Accessory Connected!");
        // This is the only place the flag becomes true; it stays true until a disconnect, disable
        // or re-enable.
        m_isConnected = true;
    }

    void onAccessoryDisconnected() {
        Debug.Log("Accessory Disconnected!");
        m_isConnected = false;
    }

    /// <summary>
    /// The key handlers only write to the log; other code must subscribe to the static events to
    /// act on input.
    /// </summary>
    void onFireCommand(ACCESSORY_KEY_STATUS status) {
        Debug.Log("Press Fire command : " + status + " !");
    }

    void onHomeGyro(ACCESSORY_KEY_STATUS status) {
        Debug.Log("Press Home Gyro : " + status + " !");
    }

    void onReload(ACCESSORY_KEY_STATUS status) {
        Debug.Log("Press Reload : " + status + " !");
    }

    void onA1(ACCESSORY_KEY_STATUS status) {
        Debug.Log("Press A1 : " + status + " !");
    }

    void onA2(ACCESSORY_KEY_STATUS status) {
        Debug.Log("Press A2 : " + status + " !");
    }

    void onB1(ACCESSORY_KEY_STATUS status) {
        Debug.Log("Press B1 : " + status + " !");
    }

    void onB2(ACCESSORY_KEY_STATUS status) {
        Debug.Log("Press B2 : " + status + " !");
    }

    void onC1(ACCESSORY_KEY_STATUS status) {
        Debug.Log("Press C1 : " + status + " !");
    }

    void onC2(ACCESSORY_KEY_STATUS status) {
        Debug.Log("Press C2 : " + status + " !");
    }

    public void AccessoryConnected(String key) {
        // With no subscribers nothing is raised, and for the key methods the string is not parsed
        // at all.
        if (s_onAccessoryConnected != null) {
            s_onAccessoryConnected();
        }
    }

    public void AccessoryDisconnected(String key) {
        if (s_onAccessoryDisconnected != null) {
            s_onAccessoryDisconnected();
        }
    }

    public void FireCommand(String status) {
        if (s_onFireCommand != null) {
            // For example, "1" parses to 1 and becomes (ACCESSORY_KEY_STATUS)1. UInt32.Parse
            // throws on null, non-numeric text, negative values or values above uint.MaxValue, and
            // the event is not raised.
            s_onFireCommand((ACCESSORY_KEY_STATUS)UInt32.Parse(status));
        }
    }

    public void HomeGyro(String status) {
        if (s_onHomeGyro != null) {
            s_onHomeGyro((ACCESSORY_KEY_STATUS)UInt32.Parse(status));
        }
    }

    public void Reload(String status) {
        if (s_onReload != null) {
            s_onReload((ACCESSORY_KEY_STATUS)UInt32.Parse(status));
        }
    }

    /// <summary>
    /// A1 through C2 follow the same parse, cast and raise steps as FireCommand, each for its own
    /// event.
    /// </summary>
    public void A1(String status) {
        if (s_onA1 != null) {
            s_onA1((ACCESSORY_KEY_STATUS)UInt32.Parse(status));
        }
    }

    public void A2(String status) {
        if (s_onA2 != null) {
            s_onA2((ACCESSORY_KEY_STATUS)UInt32.Parse(status));
        }
    }

    public void B1(String status) {
        if (s_onB1 != null) {
            s_onB1((ACCESSORY_KEY_STATUS)UInt32.Parse(status));
        }
    }

    public void B2(String status) {
        if (s_onB2 != null) {
            s_onB2((ACCESSORY_KEY_STATUS)UInt32.Parse(status));
        }
    }

    public void C1(String status) {
        if (s_onC1 != null) {
            s_onC1((ACCESSORY_KEY_STATUS)UInt32.Parse(status));
        }
    }

    public void C2(String status) {
        if (s_onC2 != null) {
            s_onC2((ACCESSORY_KEY_STATUS)UInt32.Parse(status));
        }
    }

    public static void EnableExternalAccessory() {
    }
}
