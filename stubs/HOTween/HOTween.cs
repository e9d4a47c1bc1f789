// Stand-in for HOTween: the tween engine entry points and its enums.
using System;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInSine,
		EaseOutSine,
		EaseOutQuad,
		EaseOutCubic,
		EaseOutBounce
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		YoyoInverse
	}

	public enum UpdateType
	{
		Update,
		TimeScaleIndependentUpdate
	}

	public class HOTween : MonoBehaviour
	{
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			throw new NotImplementedException("HOTween.To");
		}

		public static int Kill(object target)
		{
			throw new NotImplementedException("HOTween.Kill");
		}

		public static int Play()
		{
			throw new NotImplementedException("HOTween.Play");
		}
	}
}
