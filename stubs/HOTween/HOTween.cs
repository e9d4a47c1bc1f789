// Stand-in for HOTween: the tween engine entry points, its enums, and the hidden object whose Update runs every live tween.
using System.Collections.Generic;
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
		static HOTween s_Instance;
		static readonly List<ABSTweenComponent> s_Tweens = new List<ABSTweenComponent>();
		static float s_LastRealtime;

		// Made on first use, kept across scenes; the tweens of one destroyed with its world go with it.
		static void Init()
		{
			if (s_Instance != null)
			{
				return;
			}
			if (!ReferenceEquals(s_Instance, null))
			{
				s_Tweens.Clear();
			}
			GameObject go = new GameObject("HOTween");
			DontDestroyOnLoad(go);
			s_LastRealtime = Time.realtimeSinceStartup;
			s_Instance = go.AddComponent<HOTween>();
		}

		internal static void Add(ABSTweenComponent tween)
		{
			Init();
			s_Tweens.Add(tween);
		}

		internal static void Remove(ABSTweenComponent tween)
		{
			s_Tweens.Remove(tween);
		}

		// Scaled time, or for TimeScaleIndependentUpdate the real time since the last update.
		void Update()
		{
			float now = Time.realtimeSinceStartup;
			float realDelta = now > s_LastRealtime ? now - s_LastRealtime : 0f;
			s_LastRealtime = now;
			float delta = Time.deltaTime;
			foreach (ABSTweenComponent tween in s_Tweens.ToArray())
			{
				if (tween.m_IsKilled)
				{
					continue;
				}
				if (tween.TargetDestroyed)
				{
					tween.m_IsKilled = true;
					continue;
				}
				if (tween.m_IsPaused || tween.m_IsComplete)
				{
					continue;
				}
				tween.Advance(tween.m_UpdateType == UpdateType.TimeScaleIndependentUpdate ? realDelta : delta);
				if (tween.m_IsComplete && tween.m_AutoKill)
				{
					tween.m_IsKilled = true;
				}
			}
			s_Tweens.RemoveAll(IsKilled);
		}

		static bool IsKilled(ABSTweenComponent tween)
		{
			return tween.m_IsKilled;
		}

		// The tween plays from the next update on; its start values are read when it starts.
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			if (target == null)
			{
				Debug.LogError("HOTween.To : target is null");
				return null;
			}
			Tweener tweener = new Tweener(target, duration, parms ?? new TweenParms());
			Add(tweener);
			return tweener;
		}

		// Every tween on target, also inside sequences; how many.
		public static int Kill(object target)
		{
			int count = 0;
			foreach (ABSTweenComponent tween in s_Tweens)
			{
				if (tween.m_IsKilled)
				{
					continue;
				}
				Tweener tweener = tween as Tweener;
				if (tweener != null && tweener.HasTarget(target))
				{
					tween.m_IsKilled = true;
					count++;
				}
				Sequence sequence = tween as Sequence;
				if (sequence != null)
				{
					count += sequence.KillMembers(target);
				}
			}
			s_Tweens.RemoveAll(IsKilled);
			return count;
		}

		// Resumes every paused tween; how many.
		public static int Play()
		{
			int count = 0;
			foreach (ABSTweenComponent tween in s_Tweens)
			{
				if (tween.m_IsPaused && !tween.m_IsKilled && !tween.m_IsComplete)
				{
					tween.m_IsPaused = false;
					count++;
				}
			}
			return count;
		}
	}
}
