// Stand-in for the Unity engine's player loop and clock (Time), driven by the host through EngineHost.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

// The scripts' messages (Awake, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDestroy, coroutines, Invoke) are called by reflection.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }

		// The clock of the frames the host has run, so that runs repeat exactly.
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class EngineHost
	{
		const float FixedStep = 0.02f;
		const float Epsilon = 1e-5f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour target, string method, float due, int frame)> invokes = new List<(MonoBehaviour, string, float, int)>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly ConcurrentQueue<Action> phoneMessages = new ConcurrentQueue<Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
		internal static string pressedLabel;
		static float time, fixedTime;
		static int frame;

		// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }

		// The phone's billing answers unpaid unless a test sets this.
		public static bool BillingPays { get; set; }

		public static string PlayerPrefsPath
		{
			get { return PlayerPrefs.path; }
			set { PlayerPrefs.path = value; PlayerPrefs.Reload(); }
		}

		// GUI.Button with this label returns true in the next frame.
		public static void Press(string label)
		{
			pressedLabel = label;
		}

		// Input.GetKeyDown answers true for this key in the next frame.
		public static void PressKey(KeyCode key)
		{
			pressedKeys.Add(key);
		}

		// What Resources.Load finds under the path.
		public static void AddResource(string path, Object asset)
		{
			resources[path] = asset;
		}

		public static void Reset()
		{
			// The old scene's objects are gone, as after a scene load: they compare equal to null.
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			phoneMessages.Clear();
			resources.Clear();
			pressedKeys.Clear();
			pressedLabel = null;
			time = fixedTime = 0f;
			frame = 0;
			Time.deltaTime = Time.realtimeSinceStartup = 0f;
			QuitRequested = BillingPays = false;
			Application.loadedLevelName = null;
			GUI.color = Color.white;
			PlayerPrefs.Reload();
		}

		public static void RunFrames(int count, float deltaTime)
		{
			for (int i = 0; i < count; i++)
				Step(deltaTime);
		}

		public static void Step(float deltaTime)
		{
			frame++;
			time += deltaTime;
			Time.realtimeSinceStartup = time;
			Time.deltaTime = deltaTime;
			while (phoneMessages.TryDequeue(out Action message))
				message();
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started && Runs(mb))
				{
					mb.started = true;
					CallMessage(mb, "Start", null);
				}
			// Every fixed step the frame covers runs, with no cap: a 1 s frame runs 1 / 0.02 = 50
			// FixedUpdates here, while Unity stops catching up at its maximum allowed timestep.
			while (fixedTime + FixedStep <= time + Epsilon)
			{
				fixedTime += FixedStep;
				Time.deltaTime = FixedStep;
				Broadcast("FixedUpdate");
			}
			Time.deltaTime = deltaTime;
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			Broadcast("LateUpdate");
			// OnGUI is called once per frame in this stub, where Unity calls it at least twice,
			// for layout and repaint, and again for each input event.
			Broadcast("OnGUI");
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
			pressedLabel = null;
			pressedKeys.Clear();
		}

		// What the phone side sends to a script, from any thread, arrives at the start of the next frame, as UnitySendMessage does.
		internal static void PostFromPhone(Action message)
		{
			phoneMessages.Enqueue(message);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb)
						list.Add(mb);
			return list;
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && Runs(mb))
					CallMessage(mb, message, null);
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo[] found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1)
						list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}

		// Calls a method by name with the value, or without it when the method takes none; false if there is none.
		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			MethodInfo[] methods = Methods(mb.GetType(), name);
			if (methods.Length == 0)
				return false;
			MethodInfo m = Array.Find(methods, x => x.GetParameters().Length == (value == null ? 0 : 1)) ?? methods[0];
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogError("Failed to call " + mb.GetType().Name + "." + name + ": " + e.Message);
			}
			return true;
		}

		internal static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken)
				return;
			mb.awoken = true;
			CallMessage(mb, "Awake", null);
		}

		internal static void AwakeTree(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb)
					Awake(mb);
			foreach (Transform child in go.transform.children.ToArray())
				AwakeTree(child.gameObject);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			if (Advance(c))
				coroutines.Add(c);
			return c;
		}

		// Runs the coroutine to its next yield; false once it has ended.
		static bool Advance(Coroutine c)
		{
			c.startFrame = frame;
			try
			{
				if (!c.routine.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return false;
			}
			// Any yielded value other than WaitForSeconds, a Coroutine or nested IEnumerator
			// included, resumes on the next frame here, where Unity waits for a yielded coroutine
			// to finish.
			c.resumeAt = c.routine.Current is WaitForSeconds w ? time + w.seconds : 0f;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
					coroutines.Remove(c);
				else if (c.startFrame != frame && time + Epsilon >= c.resumeAt && !Advance(c))
					coroutines.Remove(c);
			}
		}

		internal static void Invoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add((target, method, time + delay, frame));
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.target, target) && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (i.target.destroyed)
					invokes.Remove(i);
				else if (i.frame != frame && time + Epsilon >= i.due)
				{
					invokes.Remove(i);
					if (!CallMessage(i.target, i.method, null))
						Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				}
			}
		}

		internal static void Destroy(Object obj, bool immediate)
		{
			if (obj == null)
				return;
			if (immediate)
				DestroyNow(obj);
			else if (!destroyQueue.Contains(obj))
				destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go, tree);
				// Only OnDestroy is sent, here and for a single component below, where Unity first
				// sends OnDisable to each active, enabled script.
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken)
							CallMessage(mb, "OnDestroy", null);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components)
						c.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parentTransform != null)
					go.transform.parentTransform.children.Remove(go.transform);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb && mb.awoken)
					CallMessage(mb, "OnDestroy", null);
				comp.gameObject.components.Remove(comp);
				comp.destroyed = true;
			}
			else
				obj.destroyed = true;
		}

		static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children)
				CollectTree(child.gameObject, tree);
		}
	}
}
