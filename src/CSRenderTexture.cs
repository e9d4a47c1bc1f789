/*
 * Holds a scene-wide reference to one UITexture and shows or hides its GameObject. Awake registers
 * the most recently awakened instance as Instance and starts with the texture hidden.
 */
using UnityEngine;

public class CSRenderTexture : MonoBehaviour
{
    protected static CSRenderTexture s_Instance;
    public UITexture m_Texture;

    public static CSRenderTexture Instance
    {
        get
        {
            return s_Instance;
        }
    }

    void Awake()
    {
        s_Instance = this;
        Hide();
    }

    public void Show()
    {
        m_Texture.gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (m_Texture != null)
        {
            m_Texture.gameObject.SetActive(false);
        }
    }

}
