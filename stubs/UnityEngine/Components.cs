// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour and the yield instructions of coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Component, Behaviour and MonoBehaviour pass lookups to their GameObject, and pass
	/// coroutines, Invoke timers and enable changes to the Player and Scheduler; the yield
	/// instructions are plain data holders.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public Component GetComponent(Type type)
		{
			return m_GameObject.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return m_GameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return m_GameObject.GetComponentInChildren<T>();
		}

		public Component[] GetComponentsInChildren(Type t)
		{
			List<Component> found = new List<Component>();
			m_GameObject.GetComponentsInChildren(t, found);
			return found.ToArray();
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		// A script gets OnEnable/OnDisable when this changes on an active object.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				MonoBehaviour behaviour = this as MonoBehaviour;
				if (behaviour != null)
				{
					Player.EnabledChanged(behaviour);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Scheduler.StartCoroutine(this, routine, null);
		}

		// A parameterless method of this class returning IEnumerator, by name.
		public Coroutine StartCoroutine(string methodName)
		{
			System.Reflection.MethodInfo method = Messages.FindMethod(GetType(), methodName, 0);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = Messages.Call(this, method, null) as IEnumerator;
			return routine == null ? null : Scheduler.StartCoroutine(this, routine, methodName);
		}

		internal void StopCoroutine(string methodName)
		{
			Scheduler.StopCoroutines(this, methodName);
		}

		public void StopAllCoroutines()
		{
			Scheduler.StopCoroutines(this, null);
		}

		public void Invoke(string methodName, float time)
		{
			Scheduler.Invoke(this, methodName, time, -1f);
		}

		/// <summary>
		/// InvokeRepeating is internal in this stub, as are StopCoroutine(string) and the
		/// parameterless CancelInvoke; in Unity all three are public.
		/// </summary>
		internal void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Scheduler.Invoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName)
		{
			Scheduler.CancelInvoke(this, methodName);
		}

		internal void CancelInvoke()
		{
			Scheduler.CancelInvoke(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return Scheduler.IsInvoking(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	// Nothing is drawn here: the frame's end is the next frame's coroutine step.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// A running coroutine: what it waits for, and who waits for it.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal bool m_Stopped;
		internal Scheduler.Wait m_Wait;
		internal int m_ResumeFrame;
		internal double m_ResumeTime;
		internal object m_WaitFor;
		internal List<Coroutine> m_Waiters;

		internal Coroutine()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;

		internal static AsyncOperation Done()
		{
			AsyncOperation op = new AsyncOperation();
			op.isDone = true;
			op.progress = 1f;
			return op;
		}
	}
}
