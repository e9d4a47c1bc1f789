// Stand-in for the Unity engine (UnityEngine): coroutines and Invoke timers, resumed once a frame in simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the running coroutines, in start order, and the Invoke timers in two static lists that
	/// Reset empties. StartCoroutine and every later resume go through Advance, which calls
	/// MoveNext and turns the yielded value into a wait kind. A yielded coroutine, or an enumerator
	/// started as a new coroutine on the spot, adds the caller to its waiters, so Finish resumes
	/// that caller within the same call. RunCoroutines checks the other waits against the frame
	/// count and simulated time. RunInvokes fires due timers through Messages, dropping one-shot
	/// timers and moving repeating ones on by their rate.
	/// </summary>
	internal static class Scheduler
	{
		internal enum Wait
		{
			Running,
			NextFrame,
			Seconds,
			Operation,
			Download,
			Coroutine
		}

		private sealed class Timer
		{
			internal MonoBehaviour m_Owner;
			internal string m_Name;
			internal MethodInfo m_Method;
			internal double m_Due;
			internal double m_Rate;
			internal int m_Frame;
		}

		// Below a frame's length: waits that end "at" a time end in the frame that reaches it.
		private const double k_Slack = 1e-5;
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<Timer> s_Timers = new List<Timer>();

		internal static void Reset()
		{
			foreach (Coroutine c in s_Coroutines)
			{
				c.m_Done = true;
				c.m_Stopped = true;
			}
			s_Coroutines.Clear();
			s_Timers.Clear();
		}

		// Runs the routine to its first yield at once.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: the routine is null");
				return null;
			}
			if (Object.IsNull(owner) || owner.gameObject.m_IsAsset || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (ReferenceEquals(owner.m_GameObject, null) ? "" : owner.name) + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Routine = routine;
			c.m_MethodName = methodName;
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		private static void Advance(Coroutine c)
		{
			while (!c.m_Done)
			{
				bool more;
				c.m_Wait = Wait.Running;
				try
				{
					more = c.m_Routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
					Finish(c);
					return;
				}
				if (c.m_Done)
				{
					return;
				}
				if (!more)
				{
					Finish(c);
					return;
				}
				object yielded = c.m_Routine.Current;
				c.m_WaitFor = yielded;
				c.m_ResumeFrame = Time.frameCount + 1;
				Coroutine other = yielded as Coroutine;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null)
				{
					other = new Coroutine();
					other.m_Owner = c.m_Owner;
					other.m_Routine = nested;
					s_Coroutines.Add(other);
					Advance(other);
				}
				if (other != null)
				{
					if (other.m_Done)
					{
						continue;
					}
					if (other.m_Waiters == null)
					{
						other.m_Waiters = new List<Coroutine>();
					}
					other.m_Waiters.Add(c);
					c.m_WaitFor = other;
					c.m_Wait = Wait.Coroutine;
					return;
				}
				if (yielded is WaitForSeconds)
				{
					c.m_Wait = Wait.Seconds;
					c.m_ResumeTime = Time.s_Time + ((WaitForSeconds)yielded).m_Seconds;
				}
				else if (yielded is AsyncOperation)
				{
					c.m_Wait = Wait.Operation;
				}
				else if (yielded is WWW)
				{
					c.m_Wait = Wait.Download;
				}
				else
				{
					c.m_Wait = Wait.NextFrame;
				}
				return;
			}
		}

		// Ended by itself (or by what it threw): whoever waits for it goes on at once.
		private static void Finish(Coroutine c)
		{
			c.m_Done = true;
			s_Coroutines.Remove(c);
			if (c.m_Waiters == null)
			{
				return;
			}
			foreach (Coroutine waiter in c.m_Waiters)
			{
				if (!waiter.m_Done && waiter.m_Wait == Wait.Coroutine && waiter.m_WaitFor == c)
				{
					Advance(waiter);
				}
			}
		}

		// Stopped coroutines end where they are; one waiting for a stopped coroutine waits on, as in the engine.
		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			for (int i = s_Coroutines.Count - 1; i >= 0; i--)
			{
				Coroutine c = s_Coroutines[i];
				if (c.m_Owner == (object)owner && (methodName == null || c.m_MethodName == methodName))
				{
					c.m_Done = true;
					c.m_Stopped = true;
					s_Coroutines.RemoveAt(i);
				}
			}
		}

		// Once a frame, after Update: those whose wait is over, in the order they were started.
		internal static void RunCoroutines()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (!c.m_Done && Ready(c))
				{
					Advance(c);
				}
			}
		}

		private static bool Ready(Coroutine c)
		{
			if (c.m_Wait == Wait.Coroutine || Time.frameCount < c.m_ResumeFrame)
			{
				return false;
			}
			switch (c.m_Wait)
			{
				case Wait.Seconds:
					return Time.s_Time >= c.m_ResumeTime - k_Slack;
				case Wait.Operation:
					return ((AsyncOperation)c.m_WaitFor).isDone;
				case Wait.Download:
					try
					{
						return ((WWW)c.m_WaitFor).isDone;
					}
					catch (Exception e)
					{
						Debug.LogError(e.ToString());
						Finish(c);
						return false;
					}
				default:
					return true;
			}
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			MethodInfo method = Messages.FindMethod(owner.GetType(), methodName, 0);
			if (method == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			Timer timer = new Timer();
			timer.m_Owner = owner;
			timer.m_Name = methodName;
			timer.m_Method = method;
			timer.m_Due = Time.s_Time + time;
			timer.m_Rate = repeatRate;
			timer.m_Frame = Time.frameCount;
			s_Timers.Add(timer);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			s_Timers.RemoveAll(t => t.m_Owner == (object)owner && (methodName == null || t.m_Name == methodName));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string methodName)
		{
			return s_Timers.Exists(t => t.m_Owner == (object)owner && t.m_Name == methodName);
		}

		// Once a frame, after the coroutines: the timers that are due, earliest first; not in the frame they were set.
		internal static void RunInvokes()
		{
			List<Timer> due = s_Timers.Where(t => t.m_Frame < Time.frameCount && t.m_Due <= Time.s_Time + k_Slack).OrderBy(t => t.m_Due).ToList();
			foreach (Timer timer in due)
			{
				for (int fired = 0; s_Timers.Contains(timer) && timer.m_Due <= Time.s_Time + k_Slack && fired < 100; fired++)
				{
					if (Object.IsNull(timer.m_Owner))
					{
						s_Timers.Remove(timer);
						break;
					}
					if (timer.m_Rate < 0)
					{
						s_Timers.Remove(timer);
					}
					else
					{
						timer.m_Due = timer.m_Rate > 0 ? timer.m_Due + timer.m_Rate : Time.s_Time + 2 * k_Slack;
					}
					Messages.Call(timer.m_Owner, timer.m_Method, null);
				}
			}
		}
	}
}
