/*
 * Plays a frame animation on an NGUI UISprite. It steps through the sorted names of every sprite
 * in the atlas, or through m_StartIndex to m_EndIndex, a range that may run backwards. Play or
 * Play_Custom starts it, and Stop rewinds it and disables the component. Update advances one frame
 * whenever the gathered time passes 1/fps, handles the wait between loops and keeps the sprite at
 * its Awake size.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSSpriteAnimator : MonoBehaviour
{
    /// <summary>
    /// 播放帧率
    /// </summary>
    public int m_DefaultFPS = 30;
    /// <summary>
    /// 预设是否循环播
    /// </summary>
    public bool m_DefaultIsLoop = true;
    /// <summary>
    /// 设置动画每次循环播时，循环间的等待时间
    /// </summary>
    public float m_WaitLoopTime = -1;
    /// <summary>
    /// 散图起始节点
    /// </summary>
    public int m_StartIndex = -1;//由第几张到第几张轉場如果没填就是全部
    /// <summary>
    /// 散图结束节点
    /// </summary>
    public int m_EndIndex = -1;
    /// <summary>
    /// 是否开启PixelPerfect
    /// </summary>
    public bool m_IsMakePixelPerfect = true;

    public bool m_AutoPlay;
    /// <summary>
    /// 开始等待时间
    /// </summary>
    public float m_StartWaitTime;
    /// <summary>
    /// 是否需要轉場時間最小值
    /// </summary>
    public bool InWaitEnable = false;
    /// <summary>
    /// 轉場時間
    /// </summary>
    float m_ClacLoopMidTime = 0f;
    /// <summary>
    /// 在循環等待中
    /// </summary>
    bool m_InWaitLoop = false;

    /// <summary>
    /// Captured in Awake; Update forces the sprite back to this size every frame, overriding
    /// MakePixelPerfect.
    /// </summary>
    Vector2 m_StartSize;

    UISprite m_Sprite;

    bool m_Active = false;

    private float m_DeltaTime = 0f;

    private int m_Index = 0;

    private float m_FPS = 0;

    private bool m_Loop = true;

    private List<string> m_SpriteNames;
    /// <summary>
    /// 播放完畢呼叫
    /// </summary>
    public System.Action m_PlayEndCallback;

    /// <summary>
    /// True from a Reset until a frame is shown or Play runs. While true, Reset returns at once, so
    /// the Reset that Update calls on every frame while stopped does not rewind again.
    /// </summary>
    bool m_IsInit = true;

    

    void Awake()
    {
        m_Sprite = GetComponent<UISprite>();

        m_SpriteNames = new List<string>();

        RebuildSpriteList();
        m_StartSize = m_Sprite.localSize;
    }
    void OnDestroy()
    {
        m_Sprite = null;
        m_SpriteNames = null;
    }
    void Start()
    {
        // With auto play, Play runs after m_StartWaitTime seconds; otherwise the component
        // disables itself.
        if (m_AutoPlay)
        {
            //如果開始前要停頓需求
            Invoke("Play", m_StartWaitTime);
        }
        else
        {
            Stop();
        }
    }

    void Update()
    {
        //用循環的方式就不用片頭用Update嗎是Midtime轉場用
        if (!m_InWaitLoop && m_Active && m_SpriteNames.Count > 1 && m_FPS > 0f)
        {
            m_DeltaTime += Time.deltaTime;
            float delta = 1f / m_FPS;
            if (delta < m_DeltaTime)
            {
                // Only one frame's time is taken off, so at most one frame advances per Update
                // even after a long pause.
                m_DeltaTime = (delta > 0f) ? (m_DeltaTime - delta) : 0f;

                int iEndFrameIndex = 0;
                bool isPlus = true;//正向
                bool isEnd = false;

                if (m_StartIndex >= 0 && m_EndIndex >= 0)
                {
                    // Forward, start 2 and end 5 show 3, 4 and 5, then step 6 ends and goes back
                    // to 2. Backward, from 5 to 2 shows 4 and 3, then reaching 2 ends and goes
                    // back to 5.
                    if (m_EndIndex > m_StartIndex)
                    {
                        //正向
                        ++m_Index;
                        iEndFrameIndex = m_EndIndex;
                    }
                    else if (m_EndIndex < m_StartIndex)
                    {
                        //反向
                        --m_Index;
                        iEndFrameIndex = m_EndIndex;
                        isPlus = false;
                    }

                    if (isPlus)
                    {
                        if (m_Index > iEndFrameIndex)
                        {
                            isEnd = true;
                        }
                    }
                    else
                    {
                        if (m_Index <= iEndFrameIndex)
                        {
                            isEnd = true;
                        }
                    }
                }
                else
                {
                    // With five names the index runs 1 to 4 and wraps, and reaching 4 counts as
                    // the end.
                    m_Index = (m_Index + 1) % m_SpriteNames.Count;
                    iEndFrameIndex = m_SpriteNames.Count - 1;

                    if (m_Index >= iEndFrameIndex)
                    {
                        isEnd = true;
                    }
                }

                if (isEnd)
                {//銜接的設置
                    if (m_StartIndex >= 0)
                    {
                        // Without a start index m_Index is not reset here: a loop wraps it at the
                        // next step, and a non-loop end goes back through Reset, which runs
                        // because m_Active is left false.
                        m_Index = m_StartIndex;
                    }

                    // With a loop wait, the current frame is still drawn and stepping pauses until
                    // the wait block below ends.
                    if (m_WaitLoopTime > 0)
                    {
                        m_ClacLoopMidTime = 0; 
                        m_InWaitLoop = true;
                    }
                    else
                    {
                        // Without a wait, a non-looping animation goes inactive here and skips
                        // drawing this frame. The Reset below then rewinds it, so in full-list
                        // mode it ends on frame 0.
                        m_Active = m_Loop;
                    }
                }

                if (m_Active)
                {
                    if (m_SpriteNames[m_Index] != null)
                    {
                        m_Sprite.spriteName = m_SpriteNames[m_Index];
                    }
                    

                    if (m_IsMakePixelPerfect)
                    {
                        m_Sprite.MakePixelPerfect();
                    }
                    m_IsInit = false;

                    // Checked only when a frame is set, so the end frame calls back once, not on every
                    // Update that it stays.
                    if (m_Index == m_EndIndex && m_PlayEndCallback != null)//播完呼叫一次
                    {
                        // With m_EndIndex left at -1 this never fires.
                        m_PlayEndCallback();
                    }
                }
            }
        }
        if (!m_Active)
        {
            Reset();
        }

        if (m_InWaitLoop)
        {
            m_ClacLoopMidTime += Time.deltaTime;

            // Once the wait is over the sprite is rewound to its first frame; only a looping
            // animation then keeps stepping.
            if (m_ClacLoopMidTime >= m_WaitLoopTime)
            {
                m_InWaitLoop = false;
                m_Active = m_Loop;
                Reset();//初始重置一下
            }
        }
        //圖片固定死所以可設定
        m_Sprite.width = (int)m_StartSize.x;
        m_Sprite.height = (int)m_StartSize.y;
    }
    /// <summary>
    /// 播放動畫
    /// </summary>
    public void Play()
    {
        // m_IsInit is cleared first so the following Reset really rewinds.
        m_IsInit = false;
        Reset();
        // Play uses the inspector defaults, while Play_Custom takes them as arguments.
        m_FPS = m_DefaultFPS;
        m_Loop = m_DefaultIsLoop;
        m_Active = true;
        enabled = true;
    }

    /// <summary>
    /// 播放動畫
    /// </summary>
    public void Play_Custom(int fps, bool isloop)
    {
        m_IsInit = false;
        Reset();

        m_FPS = fps;
        m_Loop = isloop;
        m_Active = true;

        enabled = true;
    }
    /// <summary>
    /// 播放狀態
    /// </summary>
    /// <returns></returns>
    public bool IsPlaying()
    {
        return m_Active;
    }
    /// <summary>
    /// 停止播放
    /// </summary>
    public void Stop()
    {
        Reset();
        m_Active = false;
        // Disabling the component stops Update until Play enables it again.
        enabled = false;
    }
    /// <summary>
    /// 重置目前播放位置
    /// </summary>
    public void Reset()
    {
        if (m_IsInit)
        {
            return;
        }
        m_IsInit = true;

        if (m_StartIndex >= 0)
        {
            m_Index = m_StartIndex;
        }
        else
        {
            m_Index = 0;
        }

        // An empty list is rebuilt here, for a sprite whose atlas was not ready at Awake.
        if (m_SpriteNames.Count == 0)
        {
            RebuildSpriteList();
        }

        if (m_Sprite != null && m_SpriteNames.Count > 0)
        {
            m_Sprite.spriteName = m_SpriteNames[m_Index];

            if (m_IsMakePixelPerfect)
            {
                m_Sprite.MakePixelPerfect();
            }
        }



    }
    private void RebuildSpriteList()
    {
        if (m_Sprite == null)
        {
            m_Sprite = GetComponent<UISprite>();
        }
        m_SpriteNames.Clear();
        if ((m_Sprite != null) && (m_Sprite.atlas != null))
        {
            List<UISpriteData> sprites = m_Sprite.atlas.spriteList;

            for (int i = 0, imax = sprites.Count; i < imax; ++i)
            {
                UISpriteData sprite = sprites[i];
                // With the prefix empty, every sprite name in the atlas is taken.
                string prefix = "";
                if (string.IsNullOrEmpty(prefix) || sprite.name.StartsWith(prefix))
                {
                    m_SpriteNames.Add(sprite.name);
                }
            }
            // Frames play in default string order, so "f10" comes before "f2".
            m_SpriteNames.Sort();
        }
    }
}
