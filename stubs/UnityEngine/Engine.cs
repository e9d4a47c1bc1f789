// Stand-in for the Unity engine (UnityEngine): the player itself, i.e. the script lifecycle, the frame loop,
// deferred destruction and level loading; Engine is the handle the host and the tests drive it with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine
{
	internal static class Engine
	{
		// A library stand-in's own state of a run, forgotten with the engine's (a new start is a new process).
		internal static event Action Resetting;

		// Forgets every object, asset, coroutine, timer, pending load and key; time starts again at 0.
		internal static void Reset()
		{
			Player.Reset();
			if (Resetting != null)
			{
				Resetting();
			}
		}

		// Loads the scene now, as LoadLevel does at the end of a frame; prepare sees its roots before they wake.
		internal static void Open(string scene, Action<IList<GameObject>> prepare = null)
		{
			Player.OpenScene(scene, prepare);
		}

		internal static void Step()
		{
			Player.Step();
		}

		// Frames until that much unscaled time has passed (or the game has quit).
		internal static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / Time.k_Step - 1e-6);
			for (int i = 0; i < frames && !Player.s_Quit; i++)
			{
				Player.Step();
			}
		}

		internal static bool QuitRequested { get { return Player.s_Quit; } }

		internal static IList<GameObject> Roots { get { return GameObject.s_Roots.ToArray(); } }
	}

	internal static class Player
	{
		private sealed class LevelLoad
		{
			internal string m_Name;
			internal AsyncOperation m_Operation;
		}

		private static readonly List<Object> s_PendingDestroy = new List<Object>();
		private static readonly List<LevelLoad> s_Loads = new List<LevelLoad>();
		// The level index list of LoadLevel(int): the scenes in the order they were first opened.
		private static readonly List<string> s_Levels = new List<string>();
		internal static bool s_Quit;

		internal static void Reset()
		{
			foreach (GameObject root in GameObject.s_Roots.ToArray())
			{
				root.MarkDestroyed();
			}
			GameObject.s_Roots.Clear();
			Resources.Reset();
			Scheduler.Reset();
			s_PendingDestroy.Clear();
			s_Loads.Clear();
			s_Levels.Clear();
			s_Quit = false;
			Time.Reset();
			Input.Reset();
			GUILayout.Reset();
			Physics.Reset();
			PlayerPrefs.Reset();
		}

		// One frame: time, Start, physics, Update, animations, coroutines, Invoke timers, LateUpdate, visibility, OnGUI,
		// destruction, level load.
		internal static void Step()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject root in GameObject.s_Roots.ToArray())
			{
				Collect(root, all);
			}
			foreach (MonoBehaviour behaviour in all)
			{
				if (!behaviour.m_Started && Runs(behaviour))
				{
					behaviour.m_Started = true;
					Messages.Call(behaviour, "Start");
				}
			}
			Physics.Simulate(Time.deltaTime);
			foreach (MonoBehaviour behaviour in all)
			{
				if (behaviour.m_Started && Runs(behaviour))
				{
					Messages.Call(behaviour, "Update");
				}
			}
			Animation.Advance(Time.deltaTime);
			Scheduler.RunCoroutines();
			Scheduler.RunInvokes();
			foreach (MonoBehaviour behaviour in all)
			{
				if (behaviour.m_Started && Runs(behaviour))
				{
					Messages.Call(behaviour, "LateUpdate");
				}
			}
			Renderer.Frame();
			GUILayout.BeginFrame();
			foreach (MonoBehaviour behaviour in all)
			{
				if (behaviour.m_Started && Runs(behaviour))
				{
					GUI.enabled = true;
					Messages.Call(behaviour, "OnGUI");
				}
			}
			GUILayout.EndFrame();
			FlushDestroyed();
			ApplyLoads();
			Input.EndFrame();
		}

		private static void Collect(GameObject go, List<MonoBehaviour> all)
		{
			if (!go.m_ActiveSelf)
			{
				return;
			}
			foreach (Component c in go.m_Components)
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (behaviour != null && behaviour.m_Awoken)
				{
					all.Add(behaviour);
				}
			}
			foreach (Transform child in go.transform)
			{
				Collect(child.gameObject, all);
			}
		}

		private static bool Runs(MonoBehaviour behaviour)
		{
			return !Object.IsNull(behaviour) && behaviour.m_Enabled && !behaviour.m_GameObject.m_IsAsset && behaviour.m_GameObject.activeInHierarchy;
		}

		// A script added to an object that is active in the scene: Awake, then OnEnable, at once.
		internal static void Added(MonoBehaviour behaviour)
		{
			GameObject go = behaviour.m_GameObject;
			if (!go.m_IsAsset && go.activeInHierarchy)
			{
				AwakeAndEnable(behaviour);
			}
		}

		private static void AwakeAndEnable(MonoBehaviour behaviour)
		{
			if (Object.IsNull(behaviour))
			{
				return;
			}
			GameObject go = behaviour.m_GameObject;
			if (!behaviour.m_Awoken)
			{
				if (!go.activeInHierarchy)
				{
					return;
				}
				behaviour.m_Awoken = true;
				Messages.Call(behaviour, "Awake");
			}
			if (!Object.IsNull(behaviour) && behaviour.m_Enabled && !behaviour.m_OnEnableCalled && go.activeInHierarchy)
			{
				behaviour.m_OnEnableCalled = true;
				Messages.Call(behaviour, "OnEnable");
			}
		}

		internal static void EnabledChanged(MonoBehaviour behaviour)
		{
			if (Object.IsNull(behaviour) || behaviour.m_GameObject.m_IsAsset || !behaviour.m_Awoken)
			{
				return;
			}
			if (behaviour.m_Enabled)
			{
				AwakeAndEnable(behaviour);
			}
			else if (behaviour.m_OnEnableCalled)
			{
				behaviour.m_OnEnableCalled = false;
				Messages.Call(behaviour, "OnDisable");
			}
		}

		// After SetActive or a new parent: the subtree catches up with whether it is active in the hierarchy.
		internal static void HierarchyChanged(GameObject go)
		{
			if (go.m_IsAsset || go.m_Destroyed)
			{
				return;
			}
			if (go.activeInHierarchy)
			{
				Activate(go);
			}
			else
			{
				Deactivate(go);
			}
		}

		// Depth first, components in order: the pending Awakes and OnEnables.
		private static void Activate(GameObject go)
		{
			if (go.m_Destroyed || !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (behaviour != null)
				{
					AwakeAndEnable(behaviour);
				}
			}
			foreach (Transform child in go.transform)
			{
				Activate(child.gameObject);
			}
		}

		// OnDisable where OnEnable ran, and the coroutines of the objects no longer active end.
		private static void Deactivate(GameObject go)
		{
			if (go.m_Destroyed)
			{
				return;
			}
			bool active = go.activeInHierarchy;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (Object.IsNull(behaviour))
				{
					continue;
				}
				if (behaviour.m_OnEnableCalled && !(active && behaviour.m_Enabled))
				{
					behaviour.m_OnEnableCalled = false;
					Messages.Call(behaviour, "OnDisable");
				}
				if (!active)
				{
					Scheduler.StopCoroutines(behaviour, null);
				}
			}
			foreach (Transform child in go.transform)
			{
				Deactivate(child.gameObject);
			}
		}

		internal static void Destroy(Object obj)
		{
			if (Object.IsNull(obj) || obj.m_DestroyPending)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			bool asset = go != null ? go.m_IsAsset : component != null ? component.m_GameObject.m_IsAsset : obj.m_IsAsset;
			if (asset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (component is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			obj.m_DestroyPending = true;
			s_PendingDestroy.Add(obj);
		}

		// What Destroy marked goes now (and what OnDestroy marks meanwhile).
		private static void FlushDestroyed()
		{
			while (s_PendingDestroy.Count > 0)
			{
				Object[] batch = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object obj in batch)
				{
					DestroyNow(obj);
				}
			}
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
				Scripts(go, behaviours);
				foreach (MonoBehaviour behaviour in behaviours)
				{
					if (behaviour.m_OnEnableCalled && !behaviour.m_Destroyed)
					{
						behaviour.m_OnEnableCalled = false;
						Messages.Call(behaviour, "OnDisable");
					}
				}
				foreach (MonoBehaviour behaviour in behaviours)
				{
					if (behaviour.m_Awoken && !behaviour.m_Destroyed)
					{
						Messages.Call(behaviour, "OnDestroy");
					}
				}
				behaviours.Clear();
				Scripts(go, behaviours);
				foreach (MonoBehaviour behaviour in behaviours)
				{
					Scheduler.StopCoroutines(behaviour, null);
					Scheduler.CancelInvoke(behaviour, null);
				}
				if (!go.m_Destroyed)
				{
					go.transform.Detach();
					go.MarkDestroyed();
				}
			}
			else if (component != null)
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null)
				{
					if (behaviour.m_OnEnableCalled)
					{
						behaviour.m_OnEnableCalled = false;
						Messages.Call(behaviour, "OnDisable");
					}
					if (behaviour.m_Awoken)
					{
						Messages.Call(behaviour, "OnDestroy");
					}
					Scheduler.StopCoroutines(behaviour, null);
					Scheduler.CancelInvoke(behaviour, null);
				}
				if (!component.m_Destroyed)
				{
					component.m_GameObject.RemoveComponent(component);
					component.m_Destroyed = true;
				}
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		private static void Scripts(GameObject go, List<MonoBehaviour> found)
		{
			foreach (Component c in go.m_Components)
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (behaviour != null)
				{
					found.Add(behaviour);
				}
			}
			foreach (Transform child in go.transform)
			{
				Scripts(child.gameObject, found);
			}
		}

		// Objects built outside the scene (a clone, a loaded scene) enter it: all roots first, then the Awakes in tree order.
		internal static void Enter(IList<GameObject> roots)
		{
			foreach (GameObject root in roots)
			{
				ClearAsset(root);
				GameObject.s_Roots.Add(root);
			}
			foreach (GameObject root in roots)
			{
				Activate(root);
			}
		}

		private static void ClearAsset(GameObject go)
		{
			go.m_IsAsset = false;
			foreach (Transform child in go.transform)
			{
				ClearAsset(child.gameObject);
			}
		}

		internal static void LoadLevel(string name, AsyncOperation operation)
		{
			LevelLoad load = new LevelLoad();
			load.m_Name = name;
			load.m_Operation = operation;
			s_Loads.Add(load);
		}

		internal static void LoadLevel(int index)
		{
			if (index < 0 || index >= s_Levels.Count)
			{
				Debug.LogError("Level index " + index + " is out of range (levels known: " + s_Levels.Count + ")");
				return;
			}
			LoadLevel(s_Levels[index], null);
		}

		// At the end of the frame; an asynchronous load whose activation is held stops at 0.9 and waits.
		private static void ApplyLoads()
		{
			while (s_Loads.Count > 0)
			{
				LevelLoad load = s_Loads[0];
				if (load.m_Operation != null && !load.m_Operation.allowSceneActivation)
				{
					load.m_Operation.progress = 0.9f;
					return;
				}
				s_Loads.RemoveAt(0);
				OpenScene(load.m_Name);
				if (load.m_Operation != null)
				{
					load.m_Operation.progress = 1f;
					load.m_Operation.isDone = true;
				}
			}
		}

		// Every root not kept by DontDestroyOnLoad goes (OnDestroy), then Scenes/<name>.json comes in (else nothing).
		internal static void OpenScene(string name, Action<IList<GameObject>> prepare = null)
		{
			foreach (GameObject root in GameObject.s_Roots.ToArray())
			{
				if (!root.m_DontDestroyOnLoad)
				{
					DestroyNow(root);
				}
			}
			if (!s_Levels.Contains(name))
			{
				s_Levels.Add(name);
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Scenes", name + ".json");
			if (File.Exists(file))
			{
				List<GameObject> roots = ViewLoader.LoadScene(file);
				if (prepare != null)
				{
					prepare(roots);
				}
				Enter(roots);
			}
			FlushDestroyed();
		}
	}
}
