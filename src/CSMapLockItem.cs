/*
 * Holds the effect, background and key sprites of a map lock, with no behaviour.
 */
using UnityEngine;

public class CSMapLockItem : MonoBehaviour {

    public UISprite m_Effect;
    public UISprite m_BG;
    public UISprite[] m_Key;
}
