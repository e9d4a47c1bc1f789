/*
 * Builds the level map. It first widens the panel's clip to the screen width. It then places an
 * item prefab under each scene object named after a normal-play level ID, one per frame, and hands
 * the level to that item's CSMapItem. Clicked levels are passed on to the go-game panel.
 */
using UnityEngine;
using System.Collections;

public class CSMapPanel : MonoBehaviour
{
	//Setup 
	public CSGoGamePanel m_GoGamePanel;
    public GameObject m_ItemPrefab;
	public UIScrollView m_ItemScrollView;
    public UIPanel m_Panel;
    public GameObject m_LineObject;
    ArrayList m_ItemArray = new ArrayList();

	//Use
	#region Function

	void Start ()
    {
        Vector4 _Clip = m_Panel.baseClipRegion;
        m_Panel.baseClipRegion = new Vector4(_Clip.x, _Clip.y, CSFadeSystemScript.s_ScreenWidth, _Clip.w);
        // Scrolling is off while the tutorial runs.
        m_ItemScrollView.enabled = !CSTutorialManager.Instance.IsInTutorial();
        StartCoroutine(ShowAsync());       
	}

    IEnumerator ShowAsync()
    {
        m_ItemScrollView.ResetPosition();
        ArrayList _LevelData = CSLevelManager.Instance.GetBaseDataByPlayType(CSLevelPlayType.Normal, int.MaxValue);
        foreach (CSLevel _Level in _LevelData)
        {
            // Looks up the scene object by level ID. Levels with no matching object are logged and
            // skipped without waiting a frame.
            GameObject _Pos = GameObject.Find(_Level.m_ID);
            if (_Pos != null)
            {
                GameObject _Clone = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                _Clone.transform.parent = _Pos.gameObject.transform;
                _Clone.transform.localScale = Vector3.one;
                _Clone.transform.localPosition = Vector3.zero;
                m_ItemArray.Add(_Clone);

                CSMapItem _Script = _Clone.gameObject.GetComponentInChildren<CSMapItem>();
                _Script.SetData(this, _Level);

                // Waits one frame after each placed item.
                yield return null;    
            }

            else
            {
                CSLog.Instance.ShowLog(@"Map pos not found " + _Level.m_ID);
            }
        }

        yield return null;
    }

    public void ClickLevel(CSLevel Level)
    {
        m_GoGamePanel.ShowLevel(Level);
    }

	#endregion
}
