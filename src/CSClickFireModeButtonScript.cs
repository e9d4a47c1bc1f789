/*
 * Sends FireBtnDown to the game UI manager once per press and FireBtnUp on release. Update sends
 * the down call on the first held frame, or in LATE mode once the held time reaches 1.25 times the
 * frame's deltaTime.
 */
using UnityEngine;

public class CSClickFireModeButtonScript : MonoBehaviour
{
    public enum JUDGE_FIRE_TYPE
    {
        IMMEDIATELY = 0,
        LATE        = 1,
    }

    public bool m_IsPress;
    public bool m_IsSend;
    public float m_Timer;

    public JUDGE_FIRE_TYPE m_JudgeType = JUDGE_FIRE_TYPE.IMMEDIATELY;


	void OnPress (bool IsPress)
    {
        if(IsPress)
        {
            m_IsPress = IsPress;
        }
        else
        {
            m_IsPress = IsPress;
            m_IsSend = false;
            m_Timer = 0.0f;

            CSGameUIManager.Instance.FireBtnUp();
        }
    }

    void Update()
    {
        if(m_IsPress && !m_IsSend)
        {
            if(m_JudgeType == JUDGE_FIRE_TYPE.IMMEDIATELY)
            {
                if (CSGameUIManager.Instance != null)
                {
                    CSGameUIManager.Instance.FireBtnDown();
                    m_IsSend = true;
                }
            }
            else if(m_JudgeType == JUDGE_FIRE_TYPE.LATE)
            {
                m_Timer += Time.deltaTime;

                // Compared against this frame's deltaTime, so at a steady rate the down call goes
                // out on the second held frame: 2/60 s is at least 1.25/60 s.
                if(m_Timer >= Time.deltaTime*1.25f)
                {
                    if (CSGameUIManager.Instance != null)
                    {
                        CSGameUIManager.Instance.FireBtnDown();
                        m_IsSend = true;
                    }
                }
            }
        }
    }

}
