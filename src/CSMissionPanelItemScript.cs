/*
 * Shows one mission row in the mission list and lets the player claim its reward. The list sets
 * m_Data and then calls Initial. Claiming slides the row off to the right and sends the claim
 * through the panel; when the slide ends, the row asks the panel to rebuild the list and destroys
 * itself.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class CSMissionPanelItemScript : MonoBehaviour
{
    public UILabel m_NameLabel;
    public UILabel m_DescriptionLabel;
    public UILabel m_RewardAmountLabel;
    public UISprite m_MedalSprite;
    public CSItemPic m_RewardSprite;
    public GameObject m_RewardRoot;

    protected Collider m_ReceiveCollider;
    public CSMissionData m_Data;
    public Tweener m_UnLockMedalTweener;

    private void Awake()
    {
        m_ReceiveCollider = gameObject.GetComponent<Collider>();
    }

    /// <summary>
    /// m_Data must be set before this runs. The medal shows once a mission is UNLOCK or RECEIVED,
    /// and the reward stays visible until the mission is RECEIVED.
    /// </summary>
    public void Initial()  
    {
        m_NameLabel.text = m_Data.m_Name;
        m_DescriptionLabel.text = m_Data.m_Description;
        m_RewardAmountLabel.text = "x " + m_Data.m_RewardAmount.ToString();

        CSItem _Item = CSItemManager.Instance.GetDataByID(m_Data.m_RewardID.ToString());
        m_RewardSprite.SetSprite(_Item.m_PicName);

        if (m_Data.m_State == MISSION_STATE.LOCK)
        {
            m_MedalSprite.gameObject.SetActive(false);
            m_RewardRoot.SetActive(true);
        }
        else if (m_Data.m_State == MISSION_STATE.UNLOCK)
        {
            m_MedalSprite.gameObject.SetActive(true);
            m_RewardRoot.SetActive(true);
        }        
        else
        {
            m_MedalSprite.gameObject.SetActive(true);
            m_RewardRoot.SetActive(false);
        }
    }

    public void OnReceiveReward()
    {
        // Claims only an UNLOCK mission, and only while the panel's m_click is true. m_click is
        // cleared here and set again when the server reply arrives, so one claim is in flight at a
        // time.
        if (m_Data.m_State != MISSION_STATE.UNLOCK || !CSMissionPanelScript.Instance.m_click)
            return;

        Vector3 _NewPos = gameObject.transform.localPosition;
        _NewPos.x = 700;
        HOTween.To(gameObject.transform, 0.25f, new TweenParms()
            .Prop("localPosition", _NewPos)
            .Ease(EaseType.EaseOutCubic)
            .OnComplete(TweenComplete)
            );

        CSMissionPanelScript.Instance.m_click = false;
        CSMissionPanelScript.Instance.OnGetReward(m_Data.m_ID);
    }

    private void TweenComplete()
    {
        CSMissionPanelScript.Instance.ReSortMissionList();
        Destroy(gameObject);

    }

}
