// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour and the yield instructions of coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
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
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			throw new NotImplementedException("MonoBehaviour.StartCoroutine");
		}

		public Coroutine StartCoroutine(string methodName)
		{
			throw new NotImplementedException("MonoBehaviour.StartCoroutine");
		}

		public void StopAllCoroutines()
		{
			throw new NotImplementedException("MonoBehaviour.StopAllCoroutines");
		}

		public void Invoke(string methodName, float time)
		{
			throw new NotImplementedException("MonoBehaviour.Invoke");
		}

		public void CancelInvoke(string methodName)
		{
			throw new NotImplementedException("MonoBehaviour.CancelInvoke");
		}

		public bool IsInvoking(string methodName)
		{
			throw new NotImplementedException("MonoBehaviour.IsInvoking");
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

	public sealed class Coroutine : YieldInstruction
	{
		internal Coroutine()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
