/*
 * Shows a target mark over a boss. On Start the four corner frames are pushed outward to
 * m_OffsetLength along their own direction and made transparent, then tweened back to their placed
 * positions while fading in. When that sequence ends, MarkComplete shows the health label and puts
 * Update's cycle into its shaking phase. The cycle alternates m_ShakeDuration seconds of random
 * jitter around m_OriginPos with m_ShakeDuration seconds resting at it, and every frame the label
 * is refreshed from m_Health.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSBullEyeMarkScript : MonoBehaviour {

    public CSButcherZombieBossScript m_ButcherZombieBoss;
    public CSFatZombieBossScript m_FatZombieBoss;

    public int m_MaxHealth = 3;
    protected int m_Health = 3;

    public UISprite[] m_MarkFrame;
    public UILabel m_HealthLabel;

    public float m_ShakeDuration = 2.0f;
    public float m_OffsetLength = 200.0f;

    public float m_Timer = 0.0f;
    public bool m_CanShake = false;
    public float m_ShakeAmount = 5.0f;
    public Vector3 m_OriginPos;

    public ParticleSystem m_Effect;

    void Start()
    {
        m_Health = m_MaxHealth;
        m_HealthLabel.enabled = false;
        m_HealthLabel.text = m_Health.ToString();

        // The placed positions are captured before the frames are moved, because the tween below
        // sends each frame back to them.
        Vector3 _LocalPos0 = m_MarkFrame[0].transform.localPosition;
        Vector3 _LocalPos1 = m_MarkFrame[1].transform.localPosition;
        Vector3 _LocalPos2 = m_MarkFrame[2].transform.localPosition;
        Vector3 _LocalPos3 = m_MarkFrame[3].transform.localPosition;

        // Needs at least four entries in m_MarkFrame. Example: a frame placed at (30, 40, 0)
        // starts at (120, 160, 0) with the default offset of 200, so the marks fly inward.
        m_MarkFrame[0].transform.localPosition = _LocalPos0.normalized * m_OffsetLength;
        m_MarkFrame[1].transform.localPosition = _LocalPos1.normalized * m_OffsetLength;
        m_MarkFrame[2].transform.localPosition = _LocalPos2.normalized * m_OffsetLength;
        m_MarkFrame[3].transform.localPosition = _LocalPos3.normalized * m_OffsetLength;

        for (int i = 0; i < m_MarkFrame.Length; i++)
        {
            m_MarkFrame[i].alpha = 0.0f;
        }

        m_OriginPos = transform.localPosition;

        // 動畫

        Sequence _Sequence;
        // Plays once. MarkComplete fires when the last frame arrives, at 0.15 seconds.
        _Sequence = new Sequence(new SequenceParms().Loops(1, LoopType.Yoyo).OnComplete(MarkComplete));

        _Sequence.Append(HOTween.To(m_MarkFrame[0], 0.1f, new TweenParms().Prop("alpha", 1.0f)));
        _Sequence.Insert(0.0f, HOTween.To(m_MarkFrame[0].transform, 0.1f, new TweenParms().Prop("localPosition", _LocalPos0)));

        _Sequence.Insert(0.0f, HOTween.To(m_MarkFrame[1], 0.1f, new TweenParms().Prop("alpha", 1.0f)));
        _Sequence.Insert(0.0f, HOTween.To(m_MarkFrame[1].transform, 0.1f, new TweenParms().Prop("localPosition", _LocalPos1)));

        // Frames 0 and 1 start together at time zero, and frames 2 and 3 start 0.05 seconds later.
        _Sequence.Insert(0.05f, HOTween.To(m_MarkFrame[2], 0.1f, new TweenParms().Prop("alpha", 1.0f)));
        _Sequence.Insert(0.05f, HOTween.To(m_MarkFrame[2].transform, 0.1f, new TweenParms().Prop("localPosition", _LocalPos2)));

        _Sequence.Insert(0.05f, HOTween.To(m_MarkFrame[3], 0.1f, new TweenParms().Prop("alpha", 1.0f)));
        _Sequence.Insert(0.05f, HOTween.To(m_MarkFrame[3].transform, 0.1f, new TweenParms().Prop("localPosition", _LocalPos3)));

        _Sequence.Play();
    }

    void MarkComplete()
    {
        m_HealthLabel.enabled = true;
        m_CanShake = true;
        m_Timer = 0.0f;
    }

    void Update()
    {
        m_HealthLabel.text = m_Health.ToString();

        // Shaking phase: each frame picks a fresh offset of up to m_ShakeAmount on x and y and
        // keeps z.
        if(m_CanShake)
        {
            Vector3 _LocalPos = new Vector3(m_OriginPos.x + Random.Range(-m_ShakeAmount, m_ShakeAmount),
                                                    m_OriginPos.y + Random.Range(-m_ShakeAmount, m_ShakeAmount),
                                                    m_OriginPos.z);

            transform.localPosition = _LocalPos;

            if (m_Timer >= m_ShakeDuration)
            {
                m_CanShake = false;
                m_Timer = 0.0f;
            }
        }
        else
        {
            transform.localPosition = m_OriginPos;

            if (m_Timer >= m_ShakeDuration)
            {
                m_CanShake = true;
                m_Timer = 0.0f;
            }
        }

        // The timer grows after the checks, so after a phase switch resets it, this frame's time
        // still counts toward the next phase.
        m_Timer += Time.deltaTime;
    }

    public void OnDamage()
    {

    }

}
