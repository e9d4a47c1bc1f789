/*
 * Turns another object on or off as this object's renderer enters or leaves every camera's view.
 */
using LitJson;
using UnityEngine;

public class CSGameObjectVisible : MonoBehaviour {
    public GameObject m_HideObject;

    private void OnBecameVisible() {
        m_HideObject.SetActive(true);
    }

    private void OnBecameInvisible() {
        m_HideObject.SetActive(false);
    }
}
