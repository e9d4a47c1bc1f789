/*
 * Exposes a switch for the Glow11 component on the same object and turns the glow off at start.
 * ExecuteInEditMode makes these callbacks run in the editor too.
 */
using LitJson;
using UnityEngine;
using Glow11;

[ExecuteInEditMode]
public class CSGlow11Camera : MonoBehaviour {
    private static CSGlow11Camera s_Instance;

    private Glow11.Glow11 glow11;

    public static CSGlow11Camera Instance {
        get {
            return s_Instance;
        }
    }
    private void Awake() {
        s_Instance = this;
    }

    void Start() {
        glow11 = gameObject.GetComponent<Glow11.Glow11>();
        SetEanble(false);
    }

    /// <summary>
    /// Calling this before Start has run finds glow11 still unset.
    /// </summary>
    public void SetEanble(bool Eanble) {
        glow11.enabled = Eanble;
    }
}
