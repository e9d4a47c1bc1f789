// Stand-in for HOTween's parameter objects: they keep what they are given and return themselves.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public abstract class ABSTweenComponentParms
	{
		internal int m_Loops = 1;
		internal LoopType m_LoopType = LoopType.Restart;
		internal UpdateType m_UpdateType = Holoville.HOTween.UpdateType.Update;
		internal TweenDelegate.TweenCallback m_OnComplete;
	}

	public class TweenParms : ABSTweenComponentParms
	{
		internal readonly List<KeyValuePair<string, object>> m_Props = new List<KeyValuePair<string, object>>();
		internal EaseType m_EaseType = EaseType.EaseOutQuad;
		internal float m_Delay;
		internal bool m_AutoKill = true;
		internal TweenDelegate.TweenCallback m_OnStepComplete;
		internal TweenDelegate.TweenCallback m_OnUpdate;

		public TweenParms Prop(string propName, object endVal)
		{
			m_Props.Add(new KeyValuePair<string, object>(propName, endVal));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			m_EaseType = easeType;
			return this;
		}

		public TweenParms Delay(float delay)
		{
			m_Delay = delay;
			return this;
		}

		public TweenParms Loops(int loops, LoopType loopType)
		{
			m_Loops = loops;
			m_LoopType = loopType;
			return this;
		}

		public TweenParms AutoKill(bool active)
		{
			m_AutoKill = active;
			return this;
		}

		public TweenParms UpdateType(UpdateType updateType)
		{
			m_UpdateType = updateType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			m_OnComplete = function;
			return this;
		}

		public TweenParms OnStepComplete(TweenDelegate.TweenCallback function)
		{
			m_OnStepComplete = function;
			return this;
		}

		public TweenParms OnUpdate(TweenDelegate.TweenCallback function)
		{
			m_OnUpdate = function;
			return this;
		}
	}

	public class SequenceParms : ABSTweenComponentParms
	{
		public SequenceParms Loops(int loops, LoopType loopType)
		{
			m_Loops = loops;
			m_LoopType = loopType;
			return this;
		}

		public SequenceParms UpdateType(UpdateType updateType)
		{
			m_UpdateType = updateType;
			return this;
		}

		public SequenceParms OnComplete(TweenDelegate.TweenCallback function)
		{
			m_OnComplete = function;
			return this;
		}
	}
}
