// Stand-in for HOTween's tweens and sequences: a tweener animates named members of its target by reflection, a sequence plays tweeners on one timeline.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public interface IHOTweenComponent
	{
	}

	public abstract class ABSTweenComponent : IHOTweenComponent
	{
		internal float m_Duration;
		internal int m_Loops = 1;
		internal LoopType m_LoopType = LoopType.Restart;
		internal UpdateType m_UpdateType = UpdateType.Update;
		internal float m_Delay;
		internal bool m_AutoKill = true;
		internal TweenDelegate.TweenCallback m_OnComplete;
		internal TweenDelegate.TweenCallback m_OnStepComplete;
		internal TweenDelegate.TweenCallback m_OnUpdate;
		internal float m_DelayElapsed;
		internal float m_Elapsed;
		internal bool m_Started;
		internal bool m_IsPaused;
		internal bool m_IsComplete;
		internal bool m_IsKilled;
		internal Sequence m_Sequence;
		internal float m_SequenceStart;

		// A member of a sequence follows its sequence; a finished or killed tween stays as it is.
		public void Play()
		{
			if (!m_IsKilled && m_Sequence == null)
			{
				m_IsPaused = false;
			}
		}

		// Loops below zero run forever; a tween without length plays once.
		internal float FullDuration
		{
			get
			{
				if (m_Duration <= 0f)
				{
					return 0f;
				}
				return m_Loops < 0 ? float.PositiveInfinity : m_Duration * Math.Max(m_Loops, 1);
			}
		}

		// The time this takes inside a sequence (one loop of an endless one).
		internal float Span
		{
			get { return m_Delay + (m_Loops < 0 ? Math.Max(m_Duration, 0f) : FullDuration); }
		}

		internal abstract bool TargetDestroyed { get; }

		internal virtual void Startup()
		{
		}

		// Sets what the component shows at time t of the given loop.
		internal abstract void Apply(int loop, float t);

		// A new Restart loop begins.
		internal virtual void Rewind()
		{
		}

		internal static void Call(TweenDelegate.TweenCallback callback)
		{
			if (callback == null)
			{
				return;
			}
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
			}
		}

		// Advances by dt seconds of its clock, the delay first.
		internal void Advance(float dt)
		{
			if (m_DelayElapsed < m_Delay)
			{
				m_DelayElapsed += dt;
				if (m_DelayElapsed < m_Delay)
				{
					return;
				}
				dt = m_DelayElapsed - m_Delay;
			}
			GoTo(m_Elapsed + dt);
		}

		int CompletedLoops(float time, float full)
		{
			if (time >= full)
			{
				return m_Loops < 0 ? int.MaxValue : Math.Max(m_Loops, 1);
			}
			return (int)Math.Floor(time / m_Duration);
		}

		// Moves to a time after the delay: loop ends passed on the way are played out and reported, the end once.
		internal void GoTo(float time)
		{
			if (!m_Started)
			{
				m_Started = true;
				Startup();
			}
			float full = FullDuration;
			time = Math.Max(0f, Math.Min(time, full));
			if (time >= m_Elapsed && full > 0f)
			{
				int done = CompletedLoops(m_Elapsed, full);
				int target = CompletedLoops(time, full);
				int last = m_Loops < 0 ? int.MaxValue : Math.Max(m_Loops, 1) - 1;
				if (target - done > 100)
				{
					done = target - 100;
				}
				while (done < target && done < last && !m_IsKilled)
				{
					Apply(done, m_Duration);
					done++;
					m_Elapsed = done * m_Duration;
					Call(m_OnStepComplete);
					if (m_LoopType == LoopType.Restart)
					{
						Rewind();
					}
				}
				if (m_IsKilled)
				{
					return;
				}
			}
			else if (time < m_Elapsed)
			{
				m_IsComplete = false;
			}
			m_Elapsed = time;
			bool end = time >= full;
			int loop = end ? (full > 0f ? Math.Max(m_Loops, 1) - 1 : 0) : (int)Math.Floor(time / m_Duration);
			Apply(loop, end ? m_Duration : time - loop * m_Duration);
			if (m_IsKilled)
			{
				return;
			}
			Call(m_OnUpdate);
			if (end && !m_IsComplete && !m_IsKilled)
			{
				m_IsComplete = true;
				Call(m_OnStepComplete);
				if (!m_IsKilled)
				{
					Call(m_OnComplete);
				}
			}
		}

		// Whether this loop plays from the end back to the start.
		internal bool Backwards(int loop)
		{
			return m_LoopType != LoopType.Restart && loop % 2 == 1;
		}
	}

	public class Tweener : ABSTweenComponent
	{
		class Property
		{
			internal string m_Name;
			internal MemberInfo m_Member;
			internal Type m_Type;
			internal object m_From;
			internal object m_To;
		}

		internal readonly object m_Target;
		readonly EaseType m_EaseType;
		readonly List<KeyValuePair<string, object>> m_Props;
		readonly List<Property> m_Properties = new List<Property>();

		internal Tweener(object target, float duration, TweenParms parms)
		{
			m_Target = target;
			m_Duration = duration;
			m_Props = new List<KeyValuePair<string, object>>(parms.m_Props);
			m_EaseType = parms.m_EaseType;
			m_Delay = parms.m_Delay;
			m_AutoKill = parms.m_AutoKill;
			m_Loops = parms.m_Loops;
			m_LoopType = parms.m_LoopType;
			m_UpdateType = parms.m_UpdateType;
			m_OnComplete = parms.m_OnComplete;
			m_OnStepComplete = parms.m_OnStepComplete;
			m_OnUpdate = parms.m_OnUpdate;
		}

		internal override bool TargetDestroyed
		{
			get
			{
				UnityEngine.Object o = m_Target as UnityEngine.Object;
				return !ReferenceEquals(o, null) && o == null;
			}
		}

		// The start values are read now, when the tween starts after its delay.
		internal override void Startup()
		{
			foreach (KeyValuePair<string, object> prop in m_Props)
			{
				Property p = new Property();
				p.m_Name = prop.Key;
				p.m_Member = FindMember(m_Target.GetType(), prop.Key);
				if (p.m_Member == null)
				{
					Debug.Log("HOTween : " + m_Target.GetType().Name + " has no property or field named '" + prop.Key + "'");
					continue;
				}
				p.m_Type = p.m_Member is FieldInfo ? ((FieldInfo)p.m_Member).FieldType : ((PropertyInfo)p.m_Member).PropertyType;
				p.m_To = ConvertEnd(prop.Value, p.m_Type);
				if (p.m_To == null)
				{
					Debug.Log("HOTween : '" + prop.Key + "' of " + m_Target.GetType().Name + " can't be tweened to " + (prop.Value == null ? "null" : prop.Value.GetType().Name));
					continue;
				}
				p.m_From = GetValue(p);
				m_Properties.Add(p);
			}
		}

		internal override void Apply(int loop, float t)
		{
			float r = m_Duration > 0f ? t / m_Duration : 1f;
			float f;
			if (!Backwards(loop))
			{
				f = Ease(m_EaseType, r);
			}
			else if (m_LoopType == LoopType.Yoyo)
			{
				f = Ease(m_EaseType, 1f - r);
			}
			else
			{
				f = 1f - Ease(m_EaseType, r);
			}
			foreach (Property p in m_Properties)
			{
				try
				{
					SetValue(p, Lerp(p.m_From, p.m_To, f));
				}
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
				}
			}
		}

		internal bool HasTarget(object target)
		{
			return ReferenceEquals(m_Target, target);
		}

		// A public property or field first, then a non-public field, from the class up to its bases.
		static MemberInfo FindMember(Type type, string name)
		{
			const BindingFlags Public = BindingFlags.Instance | BindingFlags.Public;
			for (Type t = type; t != null; t = t.BaseType)
			{
				PropertyInfo property = t.GetProperty(name, Public | BindingFlags.DeclaredOnly);
				if (property != null && property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
				{
					return property;
				}
				FieldInfo field = t.GetField(name, Public | BindingFlags.DeclaredOnly);
				if (field != null && !field.IsInitOnly)
				{
					return field;
				}
			}
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (field != null && !field.IsInitOnly)
				{
					return field;
				}
			}
			return null;
		}

		object GetValue(Property p)
		{
			FieldInfo field = p.m_Member as FieldInfo;
			return field != null ? field.GetValue(m_Target) : ((PropertyInfo)p.m_Member).GetValue(m_Target, null);
		}

		void SetValue(Property p, object value)
		{
			FieldInfo field = p.m_Member as FieldInfo;
			if (field != null)
			{
				field.SetValue(m_Target, value);
			}
			else
			{
				((PropertyInfo)p.m_Member).SetValue(m_Target, value, null);
			}
		}

		// The end value in the member's type, or null when it can't be.
		static object ConvertEnd(object end, Type type)
		{
			if (end == null)
			{
				return null;
			}
			if (end.GetType() == type)
			{
				return end;
			}
			bool number = end is IConvertible && !(end is string) && !(end is bool);
			if (type == typeof(float) && number)
			{
				return Convert.ToSingle(end);
			}
			if (type == typeof(double) && number)
			{
				return Convert.ToDouble(end);
			}
			if (type == typeof(int) && number)
			{
				return (int)Math.Round(Convert.ToDouble(end));
			}
			if (type == typeof(Vector3) && end is Vector2)
			{
				return (Vector3)(Vector2)end;
			}
			if (type == typeof(Vector4) && end is Vector2)
			{
				return (Vector4)(Vector2)end;
			}
			if (type == typeof(Quaternion) && end is Vector3)
			{
				Vector3 euler = (Vector3)end;
				return Quaternion.Euler(euler.x, euler.y, euler.z);
			}
			return null;
		}

		static float L(float a, float b, float f)
		{
			return a + (b - a) * f;
		}

		static object Lerp(object from, object to, float f)
		{
			if (from is float)
			{
				return L((float)from, (float)to, f);
			}
			if (from is int)
			{
				return (int)Math.Round(L((int)from, (int)to, f));
			}
			if (from is double)
			{
				double a = (double)from;
				return a + ((double)to - a) * f;
			}
			if (from is Vector2)
			{
				Vector2 a = (Vector2)from;
				Vector2 b = (Vector2)to;
				return new Vector2(L(a.x, b.x, f), L(a.y, b.y, f));
			}
			if (from is Vector3)
			{
				Vector3 a = (Vector3)from;
				Vector3 b = (Vector3)to;
				return new Vector3(L(a.x, b.x, f), L(a.y, b.y, f), L(a.z, b.z, f));
			}
			if (from is Vector4)
			{
				Vector4 a = (Vector4)from;
				Vector4 b = (Vector4)to;
				return new Vector4(L(a.x, b.x, f), L(a.y, b.y, f), L(a.z, b.z, f), L(a.w, b.w, f));
			}
			if (from is Color)
			{
				Color a = (Color)from;
				Color b = (Color)to;
				return new Color(L(a.r, b.r, f), L(a.g, b.g, f), L(a.b, b.b, f), L(a.a, b.a, f));
			}
			if (from is Quaternion)
			{
				return Quaternion.Slerp((Quaternion)from, (Quaternion)to, f);
			}
			if (from is Rect)
			{
				Rect a = (Rect)from;
				Rect b = (Rect)to;
				return new Rect(L(a.m_X, b.m_X, f), L(a.m_Y, b.m_Y, f), L(a.m_Width, b.m_Width, f), L(a.m_Height, b.m_Height, f));
			}
			// A string, or any other member type not handled above, is not interpolated in this
			// stub. It keeps its start value while the eased progress is below 1 and then jumps to
			// the end value. HOTween instead has a string plugin that writes the text out
			// gradually.
			return f < 1f ? from : to;
		}

		// Eased progress for t in 0..1.
		internal static float Ease(EaseType type, float t)
		{
			const float HalfPi = (float)(Math.PI / 2.0);
			switch (type)
			{
				case EaseType.EaseInSine:
					return 1f - (float)Math.Cos(t * HalfPi);
				case EaseType.EaseOutSine:
					return (float)Math.Sin(t * HalfPi);
				case EaseType.EaseOutQuad:
					return t * (2f - t);
				case EaseType.EaseOutCubic:
					t -= 1f;
					return t * t * t + 1f;
				case EaseType.EaseOutBounce:
					if (t < 1f / 2.75f)
					{
						return 7.5625f * t * t;
					}
					if (t < 2f / 2.75f)
					{
						t -= 1.5f / 2.75f;
						return 7.5625f * t * t + 0.75f;
					}
					if (t < 2.5f / 2.75f)
					{
						t -= 2.25f / 2.75f;
						return 7.5625f * t * t + 0.9375f;
					}
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				// Linear ends up here and returns t unchanged. This stub's EaseType has only six
				// types, while HOTween has many more, such as the in-out and elastic eases.
				default:
					return t;
			}
		}
	}

	public class Sequence : ABSTweenComponent
	{
		internal readonly SequenceParms m_Parms;
		readonly List<ABSTweenComponent> m_Members = new List<ABSTweenComponent>();

		public Sequence() : this(new SequenceParms())
		{
		}

		// A sequence waits, paused, for Play.
		public Sequence(SequenceParms p_parms)
		{
			m_Parms = p_parms ?? new SequenceParms();
			m_Loops = m_Parms.m_Loops;
			m_LoopType = m_Parms.m_LoopType;
			m_UpdateType = m_Parms.m_UpdateType;
			m_OnComplete = m_Parms.m_OnComplete;
			m_IsPaused = true;
			HOTween.Add(this);
		}

		public float Append(IHOTweenComponent twMember)
		{
			Insert(m_Duration, twMember);
			return m_Duration;
		}

		public void Insert(float time, IHOTweenComponent twMember)
		{
			ABSTweenComponent member = twMember as ABSTweenComponent;
			if (member == null || member == this || member.m_IsKilled)
			{
				return;
			}
			HOTween.Remove(member);
			member.m_Sequence = this;
			member.m_IsPaused = false;
			member.m_SequenceStart = time;
			m_Members.Add(member);
			m_Duration = Math.Max(m_Duration, time + member.Span);
		}

		// A sequence whose members all went (killed, or their targets destroyed) goes with them.
		internal override bool TargetDestroyed
		{
			get
			{
				if (m_Members.Count == 0)
				{
					return false;
				}
				foreach (ABSTweenComponent member in m_Members)
				{
					if (!member.m_IsKilled && !member.TargetDestroyed)
					{
						return false;
					}
				}
				return true;
			}
		}

		internal override void Apply(int loop, float t)
		{
			float time = Backwards(loop) ? m_Duration - t : t;
			foreach (ABSTweenComponent member in m_Members.ToArray())
			{
				if (m_IsKilled)
				{
					return;
				}
				if (member.m_IsKilled)
				{
					continue;
				}
				if (member.TargetDestroyed)
				{
					member.m_IsKilled = true;
					continue;
				}
				float local = time - member.m_SequenceStart - member.m_Delay;
				if (local < 0f && !member.m_Started)
				{
					continue;
				}
				member.GoTo(local);
			}
		}

		// Back to the start for the next loop: later members first, so earlier ones set what they share.
		internal override void Rewind()
		{
			for (int i = m_Members.Count - 1; i >= 0; i--)
			{
				ABSTweenComponent member = m_Members[i];
				if (member.m_Started && !member.m_IsKilled && !member.TargetDestroyed)
				{
					member.GoTo(0f);
				}
			}
		}

		// Kills the members on this target; how many.
		internal int KillMembers(object target)
		{
			int count = 0;
			foreach (ABSTweenComponent member in m_Members)
			{
				Tweener tweener = member as Tweener;
				if (!member.m_IsKilled && tweener != null && tweener.HasTarget(target))
				{
					member.m_IsKilled = true;
					count++;
				}
				Sequence inner = member as Sequence;
				if (!member.m_IsKilled && inner != null)
				{
					count += inner.KillMembers(target);
				}
			}
			return count;
		}
	}
}
