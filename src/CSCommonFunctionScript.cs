/*
 * Static helpers shared across the game: depth-first searches over Transform hierarchies, a
 * millisecond-to-clock text formatter, thin wrappers that build HOTween tweens, an Euler angle
 * clamp, and bounds-checked readers for string[] table rows. Each tween helper follows one
 * pattern. A TweenParms is filled with AutoKill, one or more target properties looked up by name,
 * an ease and a delay, the optional completion callback is attached, and HOTween.To starts the
 * tween on the given object. The row readers return a sentinel (int.MaxValue, float.MaxValue or
 * string.Empty) instead of throwing when the index is past the end, and CSStringArrayExtensions
 * exposes them as extension methods.
 */
using UnityEngine;
using System;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSCommonFunctionScript : MonoBehaviour
{
    #region finder
    /// <summary>
    /// 시작되는 좌표가 조금 다를때가 있어 한단계를 더 들어가서 찾는다
    /// </summary>
    public static Transform GetChildByEquals(Transform current, string childname)
    {
        if (current == null)
        {
            return null;
        }

        if (current.name.Equals(childname))
        {
            return current;
        }

        foreach (Transform child in current)
        {
            Transform result = GetChildByEquals(child, childname);

            if (result != null)
            {
                return result;
            }
        }

        return null;
    }
    /// <summary>
    /// 시작되는 좌표가 조금 다를때가 있어 한단계를 더 들어가서 찾는다
    /// </summary>
    public static Transform GetChildByContains(Transform current, string childname)
    {
        if (current == null)
        {
            return null;
        }

        if (current.name.Contains(childname))
        {
            return current;
        }

        foreach (Transform child in current)
        {
            Transform result = GetChildByContains(child, childname);

            if (result != null)
            {
                return result;
            }
        }

        return null;
    }
    /// <summary>
    /// Walks upward from current itself through each parent until a name containing parentname is
    /// found; stepping past the root yields null.
    /// </summary>
    public static Transform GetParentByContains(Transform current, string parentname)
    {
        if (current == null)
        {
            return null;
        }

        if (current.name.Contains(parentname))
        {
            return current;
        }

        return GetParentByContains(current.parent, parentname);
    }

    /// <summary>
    /// Same upward walk as GetParentByContains, but with an exact name match.
    /// </summary>
    public static Transform GetParentByEquals(Transform current, string parentname)
    {
        if (current == null)
        {
            return null;
        }

        if (current.name.Equals(parentname))
        {
            return current;
        }

        return GetParentByEquals(current.parent, parentname);
    }

    /// <summary>
    /// 레이어를 재귀로 변경시킨다
    /// </summary>
    public static void SetLayerRecursively(Transform current, int layer)
    {
        if (current == null)
        {
            return;
        }

        current.gameObject.layer = layer;

        foreach (Transform child in current)
        {
            SetLayerRecursively(child, layer);
        }
    }

    /// <summary>
    /// Treats time as milliseconds and formats it as minutes:seconds:hundredths, each padded to at
    /// least two digits. Example: 125340 gives 125 whole seconds and 2 minutes, hundredths (125340
    /// - 125000) / 10 = 34, and seconds 125 % 60 = 5, so "02:05:34". Minutes are not wrapped, so
    /// 100 minutes or more print three digits.
    /// </summary>
    public static string TimeFtoS(float time)
    {
        int iTime = (int)time / 1000;

        int iMin = iTime / 60;
        // Must run before the modulo below, while iTime still holds total seconds; the int cast
        // drops any fraction of a millisecond.
        int iMSec = (int)(time - iTime * 1000) / 10;
        iTime %= 60;
        string strMin = iMin.ToString();
        string strSec = iTime.ToString();
        string strMSec = iMSec.ToString();

        if (iMin < 10) strMin = "0" + strMin;
        if (iTime < 10) strSec = "0" + strSec;
        if (iMSec < 10) strMSec = "0" + strMSec;

        return strMin + ":" + strSec + ":" + strMSec;
    }
    #endregion

    #region effect

    /// <summary>
    /// The current localScale is captured as the tween's end value, and the object is then set to
    /// scale times that value, so the tween ends at the object's own size. Example: localScale
    /// (2,2,2) with scale 0.5 sets the object to (1,1,1), and the tween ends at (2,2,2).
    /// </summary>
    public static void ScaleUpToNormal(Transform obj, float blendingtime, float scale, EaseType type, TweenDelegate.TweenCallback tc = null)
    {
        Vector3 temp = obj.localScale;

        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("localScale", temp);
        parms.Ease(type);

        if (tc != null)
        {
            parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, parms);

        // Vector3 is a struct, so the end value passed to Prop above is a copy; changing
        // localScale here does not move where the tween ends.
        obj.localScale = temp * scale;
    }

    /// <summary>
    /// Like ScaleUpToNormal, but the object is collapsed to zero scale and grows back to the scale
    /// it had when called, optionally after delay seconds.
    /// </summary>
    public static void ZeroToNormal(Transform obj, float blendingtime, EaseType type, TweenDelegate.TweenCallback tc = null, float delay = 0.0f)
    {
        Vector3 temp = obj.localScale;

        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("localScale", temp);
        parms.Ease(type);
        parms.Delay(delay);

        if (tc != null)
        {
            parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, parms);
        // Zeroed at once, so the object stays at zero size throughout the delay before the tween
        // starts.
        obj.localScale = Vector3.zero;
    }

    /// <summary>
    /// Returns the first component of the given type found in a pre-order walk that checks trans
    /// itself before its children; null when none is found or trans is null.
    /// </summary>
    static public Component GetCompomentDownward(Transform trans, Type type)
    {
        Component comp = null;

        if (trans == null)
        {
            return comp;
        }

        comp = trans.GetComponent(type);

        if (comp != null)
        {
            return comp;
        }

        foreach (Transform child in trans)
        {
            comp = GetCompomentDownward(child, type);

            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    /// <summary>
    /// Tweens a float member named "scale" on obj with EaseOutSine; obj must expose a writable
    /// member by that name.
    /// </summary>
    public static void ScaleBlendingToValue(UnityEngine.Object obj, float blendingtime, float scalevalue, TweenDelegate.TweenCallback tc = null, float delay = 0.0f)
    {
        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("scale", scalevalue);
        parms.Ease(EaseType.EaseOutSine);
        parms.Delay(delay);

        if (tc != null)
        {
            parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, parms);
        
    }

    /// <summary>
    /// Only values that differ from 1 are animated. Each is set to its initial value at once and
    /// then tweened to 1 over BlendingTime, alpha with EaseOutSine through AlphaBlending and scale
    /// linearly. Passing 1 for both leaves the panel untouched.
    /// </summary>
    public static void AlphaAndScale(UIPanel panel, float InitAlpha, float InitScale, float BlendingTime)
    {
        // init alpha
        if (InitAlpha != 1.0f)
        {
            panel.alpha = InitAlpha;
            AlphaBlending(panel, BlendingTime, 1.0f);
        }

        // init scale
        if (InitScale != 1.0f)
        {
            panel.transform.localScale = new Vector3(InitScale, InitScale, InitScale);
            LocalScaleTo(panel.transform, new Vector3(1.0f, 1.0f, 1.0f), BlendingTime, EaseType.Linear);
        }
    }

    /// <summary>
    /// Sprite version with an ease, a callback and a delay. The callback is attached only to the
    /// scale tween, so tc fires only when InitScale differs from 1. With InitScale at 1 and
    /// InitAlpha below 1, the alpha tween runs and no callback is called.
    /// </summary>
    public static void AlphaAndScale(UISprite panel, float InitAlpha, float InitScale, float BlendingTime, EaseType type, TweenDelegate.TweenCallback tc = null, float delay = 0.0f)
    {
        // init alpha
        if (InitAlpha != 1.0f)
        {
            panel.alpha = InitAlpha;
            AlphaBlending(panel, BlendingTime, 1.0f, null, delay);
        }

        // init scale
        if (InitScale != 1.0f)
        {
            panel.transform.localScale = new Vector3(InitScale, InitScale, InitScale);
            LocalScaleTo(panel.transform, new Vector3(1.0f, 1.0f, 1.0f), BlendingTime, type, tc, delay);
        }
    }

    /// <summary>
    /// Tweens the "alpha" member to AlphaValue with a fixed EaseOutSine; both AlphaAndScale
    /// overloads use it to fade up to 1.
    /// </summary>
    public static void AlphaBlending(UnityEngine.Object obj, float blendingtime, float AlphaValue, TweenDelegate.TweenCallback tc = null, float delay = 0.0f)
    {
        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("alpha", AlphaValue);
        parms.Ease(EaseType.EaseOutSine);
        parms.Delay(delay);

        if (tc != null)
        {
            parms.OnComplete(tc);
        }
        HOTween.To(obj, blendingtime, parms);
        
    }

    /// <summary>
    /// Tweens any float member named varname to 1; varname must match a member of obj.
    /// BlendingToZero below is the same but tweens toward 0.
    /// </summary>
    public static void BlendingToOne(UnityEngine.Object obj, string varname, float blendingtime, EaseType type, TweenDelegate.TweenCallback tc = null, float delay = 0.0f)
    {
        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop(varname, 1.0f);
        parms.Ease(type);
        parms.Delay(delay);

        if (tc != null)
        {
            parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, parms);
        
    }

    public static void BlendingToZero(UnityEngine.Object obj, string varname, float blendingtime, EaseType type, TweenDelegate.TweenCallback tc = null, float delay = 0.0f)
    {
        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop(varname, 0.0f);
        parms.Ease(type);
        parms.Delay(delay);

        if (tc != null)
        {
            parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, parms);
    }

    /// <summary>
    /// Tweens localPosition, so position is relative to the parent.
    /// </summary>
    public static void LocalMoveTo(Transform obj, Vector3 position, float blendingtime, EaseType type, TweenDelegate.TweenCallback tc = null, float delay = 0.0f)
    {
        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("localPosition", position);
        parms.Ease(type); 
        parms.Delay(delay);

        if (tc != null)
        {
            parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, parms);
    }

    /// <summary>
    /// The position parameter is the target localScale. When noscale is true the tween runs on
    /// unscaled time, so it still plays while Time.timeScale is 0.
    /// </summary>
    public static void LocalScaleTo(Transform obj, Vector3 position, float blendingtime, EaseType type, TweenDelegate.TweenCallback tc = null, float delay = 0.0f, bool noscale = false)
    {
        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("localScale", position);
        parms.Ease(type);
        parms.Delay(delay);

        if (noscale)
            parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);

        if (tc != null)
        {
            parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, parms);
    }

    /// <summary>
    /// Tweens the "color" member; noscale has the same unscaled-time meaning as in LocalScaleTo.
    /// </summary>
    public static void ColorTo(UnityEngine.Object obj, Color color, float blendingtime, EaseType type, TweenDelegate.TweenCallback tc = null, float delay = 0.0f, bool noscale = false)
    {
        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("color", color);
        parms.Ease(type);
        parms.Delay(delay);

        if (noscale)
            parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);

        if (tc != null)
        {
            parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, parms);
    }

    /// <summary>
    /// Tweens "color" and "effectColor" in a single tween with a shared ease and duration, so both
    /// colours reach their targets together.
    /// </summary>
    public static void FontColorTo(UnityEngine.Object obj, Color color, Color effcolor, float blendingtime, EaseType type, TweenDelegate.TweenCallback tc = null, float delay = 0.0f)
    {
        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("color", color);
        parms.Prop("effectColor", effcolor);
        parms.Ease(type);
        parms.Delay(delay);


        if (tc != null)
        {
            parms.OnComplete(tc);
        }

        HOTween.To(obj, blendingtime, parms);
    }

    /// <summary>
    /// 커지는 이펙트를 붙여준다.
    /// </summary>
    /// <param name="obj"></param>
    public static void DoAddEffect(UILabel obj)
    {
        float blendingtime = 0.3f;
        float s = 1.5f;

        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("localScale", new Vector3(s, s, 1.0f));
        parms.Ease(EaseType.EaseOutQuad);
        parms.Loops(2, LoopType.YoyoInverse);
        HOTween.To(obj.transform, blendingtime, parms);
    }

    #endregion
    /// <summary>
    /// 오일러각용 클램프, 180도가 넘어가면 참조문제
    /// </summary>
    /// <returns>The angle.</returns>
    /// <param name="angle">Angle.</param>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Max.</param>
    public static float ClampAngle(float angle,float min=-CSCommonDefineScript.ANGEL_360,float max=CSCommonDefineScript.ANGEL_360)
    {
        // Wraps by a single 360 step only when the angle is beyond ±360, then clamps to min..max.
        // Example: -370 becomes -10 and stays there under the defaults; with min -30 and max 30,
        // 400 becomes 40 and clamps to 30. 800 becomes 440 and clamps to 360.
        if (angle < -CSCommonDefineScript.ANGEL_360)
            angle += CSCommonDefineScript.ANGEL_360;
        if (angle > CSCommonDefineScript.ANGEL_360)
            angle -= CSCommonDefineScript.ANGEL_360;
        angle = Mathf.Clamp(angle, min, max);
        return angle;
    }

    public static int GetIntData(string[] data, int index)
    {
        // Only the upper bound is checked. Past the end, or when the cell does not parse as an int
        // in the current culture, int.MaxValue is returned as the sentinel.
        if (index >= data.Length)
        {
            return int.MaxValue;
        }

        int intdata;

        if (int.TryParse(data[index], out intdata))
        {
            return intdata;
        }

        return int.MaxValue;
    }

    public static string GetStringData(string[] data, int index)
    {
        // Returns string.Empty when index is past the end; otherwise it returns the cell as
        // stored.
        if (index >= data.Length)
        {
            return string.Empty;
        }

        string strdata = data[index];

        return strdata;
    }

    public static float GetFloatData(string[] data, int index)
    {
        // Float counterpart with float.MaxValue as the sentinel. float.TryParse uses the current
        // culture, so whether "1.5" parses depends on that culture's decimal separator.
        if (index >= data.Length)
        {
            return float.MaxValue;
        }

        float floatdata;

        if (float.TryParse(data[index], out floatdata))
        {
            return floatdata;
        }

        return float.MaxValue;
    }

    /// <summary>
    /// Sets the sprite name, then resizes the widget to the atlas entry's own width and height so
    /// it draws at native size. If the atlas has no such sprite, the previous size is kept.
    /// </summary>
    public static void SetSprite(UISprite Sprite, String Name)
	{
		Sprite.spriteName = Name;

		if(Sprite.GetAtlasSprite() != null)
		{
			Sprite.width = Sprite.GetAtlasSprite().width;
			Sprite.height = Sprite.GetAtlasSprite().height;
		}
	}
}

/// <summary>
/// Holds the 360-degree constant that ClampAngle uses both as its default bounds and as its wrap
/// step.
/// </summary>
public static class CSCommonDefineScript
{
	public const float ANGEL_360 = 360f;
}

/// <summary>
/// The table parsers' string[] row helpers.
/// </summary>
public static class CSStringArrayExtensions
{
	/// <summary>
	/// These forward to CSCommonFunctionScript, so the same sentinels apply; for example,
	/// row.GetIntData(2) on a two-element row returns int.MaxValue.
	/// </summary>
	public static string GetStringData(this string[] data, int index)
	{
		return CSCommonFunctionScript.GetStringData(data, index);
	}

	public static int GetIntData(this string[] data, int index)
	{
		return CSCommonFunctionScript.GetIntData(data, index);
	}

	public static float GetFloatData(this string[] data, int index)
	{
		return CSCommonFunctionScript.GetFloatData(data, index);
	}
}
