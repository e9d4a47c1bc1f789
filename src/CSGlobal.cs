/*
 * Shared constants for UI colors and fade timing. The fields are static but not readonly, so any
 * code can change them for everyone.
 */
using Holoville.HOTween;

public class CSGlobal {
    #region ButtonColor

    public static UnityEngine.Color ButtonColor_None = new UnityEngine.Color(1.0f, 1.0f, 1.0f);
    /// <summary>
    /// Channels are given as fractions of 255, so 200/255 is about 0.78. The three-argument Color
    /// constructor leaves alpha at 1.
    /// </summary>
    public static UnityEngine.Color ButtonColor_Normal = new UnityEngine.Color(200.0f / 255, 150.0f / 255, 0.0f / 255);
    public static UnityEngine.Color ButtonColor_Select = new UnityEngine.Color(0.0f / 255, 255.0f / 255, 255.0f / 255);
    public static UnityEngine.Color ButtonColor_CanNotSelect = new UnityEngine.Color(255.0f / 255, 70.0f / 255, 70.0f / 255);
    public static UnityEngine.Color ButtonColor_MaxValue = new UnityEngine.Color(1.0f, 1.0f, 0.0f / 255);

    #endregion

    /// <summary>
    /// Seconds, for callers that want a shorter fade than the 2-second default of
    /// CSFadeSystemScript.
    /// </summary>
    public static float FadeTime = 0.5f;

    public static float InitAlpha = 0.4f;

    public static float InitScale = 1.0f;
}
