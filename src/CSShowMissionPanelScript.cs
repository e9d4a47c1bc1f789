/*
 * Plays one mission-unlock banner. CSMissionManager sets m_ID and calls StartShowMission, which
 * fills the texts, slides the banner down, holds it and fades it out. When the banner ends, it
 * removes its ID from the manager's queue so the next banner can start, then destroys itself.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class CSShowMissionPanelScript : MonoBehaviour {

    public int m_ID;
    public GameObject m_Root;
    public UIPanel m_Panel;
    public UILabel m_Title;
    public UILabel m_Description;
    public UISprite m_Background;
    //Tween 1.0 使用變數 m_NoUse 製造延遲
    public float m_NoUse;

    private void Start () {
	
	}
	
    public void StartShowMission()
    {
        // An ID missing from the manager returns null, and the next lines then throw.
        CSMissionData _Data = CSMissionManager.Instance.GetDataByID(m_ID);
        m_Panel = gameObject.GetComponent<UIPanel>();
        m_Title.text = _Data.m_Name;
        m_Description.text = _Data.m_Description;
        m_Panel.transform.localPosition = Vector3.one;
        m_Panel.transform.localScale = Vector3.one;
        // For a screen height of 640, the banner starts at y 370 and slides to 260, 110 units
        // down.
        m_Root.transform.localPosition = new Vector3(0, CSFadeSystemScript.s_ScreenHeight / 2.0f + 50, 0);
        // The background is 100 wider than the wider label: a title of 300 and a description of
        // 420 give 520.
        if (m_Description.width > m_Title.width)
        {
            m_Background.width = m_Description.width + 100;
        }
        else
        {
            m_Background.width = m_Title.width + 100;
        }

        // With one loop the sequence runs once: a 0.5 s slide, a 2 s hold, then a 0.75 s fade.
        Sequence _Sequence = new Sequence(new SequenceParms()
            .Loops(1, LoopType.Yoyo)
            .OnComplete(ShowComplete)
            );
        _Sequence.Append(HOTween.To(m_Root.transform, 0.5f, new TweenParms()
                                    .Prop("localPosition", new Vector3(0, CSFadeSystemScript.s_ScreenHeight / 2.0f - 60, 0))
                                    .Ease(EaseType.EaseOutCubic)));
        _Sequence.Append(HOTween.To(this, 2, new TweenParms().Prop("m_NoUse", 1.0f)));
        _Sequence.Append(HOTween.To(m_Panel, 0.75f, new TweenParms().Prop("alpha", 0)));
        _Sequence.Play();
    }

    private void ShowComplete()
    {
        CSMissionManager.Instance.RemoveShowMissionFromList(m_ID);
        Destroy(gameObject);
    }

}
