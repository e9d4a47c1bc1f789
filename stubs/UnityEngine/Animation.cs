// Stand-in for the Unity engine (UnityEngine): Animator, Animation and clips; they keep their state and pose nothing.
// A playing legacy animation runs through its clip's length in game time and calls its events' functions on the
// object, then stops.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		internal AnimationEvent[] m_Events = new AnimationEvent[0];

		public float length { get; internal set; }
	}

	// A function of the animated object's scripts called when the clip reaches the time.
	internal sealed class AnimationEvent
	{
		internal float time;
		internal string functionName;
	}

	public sealed class AnimationCurve
	{
	}

	public sealed class AnimationState
	{
		internal AnimationClip m_Clip;

		public float time { get; set; }
	}

	public sealed class Animation : Behaviour
	{
		// The clips the animation holds, as set on the object.
		internal AnimationClip[] m_Animations = new AnimationClip[0];
		private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		internal AnimationState m_Playing;

		public bool isPlaying { get { return m_Playing != null; } }

		// The state of the clip of that name, or null if there is none.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!m_States.TryGetValue(name, out state))
				{
					foreach (AnimationClip clip in m_Animations)
					{
						if (clip != null && clip.name == name)
						{
							state = new AnimationState();
							state.m_Clip = clip;
							m_States[name] = state;
							break;
						}
					}
				}
				return state;
			}
		}

		// A clip that is not playing starts from its beginning.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return false;
			}
			if (m_Playing != state)
			{
				state.time = 0f;
			}
			m_Playing = state;
			return true;
		}

		internal static void Advance(float dt)
		{
			foreach (GameObject go in GameObject.All())
			{
				Animation animation = go.GetComponent<Animation>();
				if (animation != null && animation.enabled && animation.m_Playing != null && go.activeInHierarchy && !go.m_IsAsset)
				{
					animation.Advance(animation.m_Playing, dt);
				}
			}
		}

		private void Advance(AnimationState state, float dt)
		{
			float from = state.time;
			state.time += dt;
			foreach (AnimationEvent e in state.m_Clip.m_Events)
			{
				if (e.time >= from && e.time < state.time && !m_Destroyed)
				{
					Messages.Send(gameObject, e.functionName, null, SendMessageOptions.DontRequireReceiver, false);
				}
			}
			if (state.time >= state.m_Clip.length && m_Playing == state)
			{
				m_Playing = null;
			}
		}

		public int GetClipCount()
		{
			return m_Animations.Length;
		}

		// Poses the object at the states' times; there is no pose to set here.
		public void Sample()
		{
		}
	}

	public struct AnimatorStateInfo
	{
		public int nameHash { get; internal set; }
	}

	public sealed class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private readonly Dictionary<string, int> m_Integers = new Dictionary<string, int>();

		public bool applyRootMotion { get; set; }
		public float speed { get; set; } = 1f;

		public static int StringToHash(string name)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(name);
			return (int)Crc32.Compute(bytes, 0, bytes.Length);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			throw new NotImplementedException("Animator.GetCurrentAnimatorStateInfo");
		}

		public bool GetBool(string name)
		{
			bool value;
			m_Bools.TryGetValue(name, out value);
			return value;
		}

		public void SetBool(string name, bool value)
		{
			m_Bools[name] = value;
		}

		public float GetFloat(string name)
		{
			float value;
			m_Floats.TryGetValue(name, out value);
			return value;
		}

		public void SetFloat(string name, float value)
		{
			m_Floats[name] = value;
		}

		public int GetInteger(string name)
		{
			int value;
			m_Integers.TryGetValue(name, out value);
			return value;
		}

		public void SetInteger(string name, int value)
		{
			m_Integers[name] = value;
		}
	}
}
