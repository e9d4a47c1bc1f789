/*
 * Runs screen fades by tweening one NGUI panel's alpha and calls a callback once each fade ends.
 * FadeIn and FadeOut each stop any running tween on the panel, set the start alpha, start a new
 * tween, and record the fade type and callback. The finish handlers reset the type to FADE_NONE
 * and run the stored callback. Screen size is also read once from a reference sprite so other code
 * can use it.
 */
using System;
using LitJson;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;

public class CSFadeSystemScript : MonoBehaviour {
    #region FadeIn FadeOut

    //=============================================
    //設成Public是為了方便修改PanelAlpha 最好不要直接修改沒有的地方需要的參數喔!!//

    public UIPanel m_MyPanel;

    public UISprite m_FadeObj;

    public UISprite m_ScreenSizeObj;
    public static float s_ScreenWidth;
    public static float s_ScreenHeight;

    protected static CSFadeSystemScript s_Instance = null;

    /// <summary>
    /// Static, so other code can check through FadeType whether a fade is running.
    /// </summary>
    protected static FADE_TYPE s_FadeType;

    /// <summary>
    /// Fade類型
    /// </summary>
    public enum FADE_TYPE {
        FADE_NONE,
        FADE_OUT,
        FADE_IN
    }

    public static CSFadeSystemScript Instance {
        get {
            return s_Instance;
        }
    }

    public static FADE_TYPE FadeType {
        get {
            return s_FadeType;
        }
    }

    /// <summary>
    /// FadeOut時的deligate
    /// </summary>
    public event Action m_FadeOutDelegate;

    /// <summary>
    /// FadeIn時的deligate
    /// </summary>
    public event Action m_FadeInDelegate;

    private void Awake() {
        s_Instance = this;
    }

    private void Start() {
        // Start runs after every Awake, so the sizes are not ready for other objects' Awake code.
        s_ScreenWidth = m_ScreenSizeObj.width;
        s_ScreenHeight = m_ScreenSizeObj.height;
    }

    /// <summary>
    /// FadeIn
    /// </summary>
    /// <param name="act">當FadeIn做完會依敘執行此delegate</param>
    /// <param name="time">時間</param>
    public void FadeIn(Action act, float time = 2) {
        // Stopping the earlier tween means its finish handler never runs, and its callback is
        // overwritten below.
        HOTween.Kill(m_MyPanel);
        m_MyPanel.alpha = 0f;

        // With the default time, this panel goes from alpha 0 to 1 over 2 seconds, and
        // FadeInFinish is handed over to run at the end.
        CSCommonFunctionScript.BlendingToOne(m_MyPanel, "alpha", time, EaseType.EaseOutSine, FadeInFinish, 0f);

        s_FadeType = FADE_TYPE.FADE_IN;

        m_FadeInDelegate = act;
    }

    /// <summary>
    /// FadeOut
    /// </summary>
    /// <param name="act">當FadeOut做完會依敘執行此delegate</param>
    /// <param name="time">時間</param>
    public void FadeOut(Action act, float time = 2) {
        HOTween.Kill(m_MyPanel);
        m_MyPanel.alpha = 1f;

        // The mirror of FadeIn: alpha starts at 1, and FadeOutFinish is handed over to run at the
        // end.
        CSCommonFunctionScript.BlendingToZero(m_MyPanel, "alpha", time, EaseType.EaseOutSine, FadeOutFinish, 0f);

        s_FadeType = FADE_TYPE.FADE_OUT;

        m_FadeOutDelegate = act;

        // 換場景的時候清除一些東西
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    protected void FadeInFinish() {
        s_FadeType = FADE_TYPE.FADE_NONE;

        // The callback is cleared before it runs, so each one fires at most once and a fade it
        // starts keeps its own callback and type.
        if (m_FadeInDelegate != null) {
            Action act = m_FadeInDelegate;
            m_FadeInDelegate = null;
            act();
        }
    }

    protected void FadeOutFinish() {
        s_FadeType = FADE_TYPE.FADE_NONE;

        if (m_FadeOutDelegate != null) {
            Action act = m_FadeOutDelegate;
            m_FadeOutDelegate = null;
            act();
        }
    }

    /// <summary>
    /// 直接用程式碼來設定Alpha值　可以做一些強制行的設定
    /// </summary>
    /// <param name="Alpha">數值</param>
    public void SetPanelAlpha(float Alpha) {
        // Does not stop a running fade, so an active tween can overwrite this value on its next
        // update.
        m_MyPanel.alpha = Alpha;
    }

    #endregion
}
