// Not Unity's API: the host's part that the Unity player does for a game. It holds the scene,
// runs frames (Awake, OnEnable, Start, fixed steps, Update, coroutines, LateUpdate, OnGUI,
// end-of-frame coroutines and destroys), delivers held keys and GUI clicks, and records what
// the engine stand-in printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly List<string> clicks = new List<string>();
		internal static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
		internal static string lastLabel;
		static float fixedAccumulator;
		static int frame;

		public static readonly List<string> log = new List<string>();
		public static readonly List<string> guiLog = new List<string>();
		public static readonly List<string> openedURLs = new List<string>();
		public static readonly List<AudioClip> oneShots = new List<AudioClip>();
		public static bool quitRequested;

		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray())
				if (go.transform.parent == null) go.DestroyNow();
			scene.Clear();
			pendingDestroys.Clear();
			coroutines.Clear();
			heldKeys.Clear();
			resources.Clear();
			clicks.Clear();
			typed.Clear();
			log.Clear();
			guiLog.Clear();
			openedURLs.Clear();
			oneShots.Clear();
			quitRequested = false;
			fixedAccumulator = 0f;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Random.rng = new System.Random(0);
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			RenderSettings.fog = false;
			RenderSettings.ambientLight = Color.black;
			AudioListener.volume = 1f;
		}

		public static void HoldKey(KeyCode key) { heldKeys.Add(key); }
		public static void ReleaseKey(KeyCode key) { heldKeys.Remove(key); }
		public static void ClickGUI(string text) { clicks.Add(text); }
		public static void TypeGUI(string label, string text) { typed[label] = text; }
		public static void RegisterResource(string path, Object obj) { resources[path] = obj; }

		public static void Run(float seconds, float dt = 1f / 60f)
		{
			float end = Time.time + seconds - dt * 0.5f;
			while (Time.time < end && !quitRequested) Step(dt);
		}

		public static bool RunUntil(Func<bool> done, float maxSeconds, float dt = 1f / 60f)
		{
			float end = Time.time + maxSeconds;
			while (!done() && Time.time < end)
			{
				Step(dt);
				System.Threading.Thread.Sleep(1);
			}
			return done();
		}

		public static void Step(float dt = 1f / 60f)
		{
			frame++;
			Time.deltaTime = dt;
			Time.time += dt;
			foreach (Behaviour b in Live())
				if (!b.started && b.live) { b.started = true; Call(b, "Start"); }
			fixedAccumulator += dt;
			while (fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				foreach (Behaviour b in Live()) Call(b, "FixedUpdate");
				Resume(typeof(WaitForFixedUpdate));
			}
			foreach (Behaviour b in Live()) Call(b, "Update");
			Resume(null);
			foreach (Behaviour b in Live()) Call(b, "LateUpdate");
			foreach (GameObject go in scene.ToArray())
			{
				CharacterController cc = go.GetComponent<CharacterController>();
				if (cc) cc.Track(dt);
			}
			guiLog.Clear();
			// OnGUI runs once per frame here, and that single pass uses up the queued clicks and
			// typed text, whereas Unity calls OnGUI once per GUI event, at least for layout and
			// repaint.
			foreach (Behaviour b in Live()) { lastLabel = null; Call(b, "OnGUI"); }
			clicks.Clear();
			typed.Clear();
			Resume(typeof(WaitForEndOfFrame));
			foreach (Object o in pendingDestroys.ToArray())
			{
				if (o is GameObject) ((GameObject)o).DestroyNow();
				else if (o is Component && ((Component)o).gameObject) ((Component)o).gameObject.RemoveComponent((Component)o);
				else o.destroyed = true;
			}
			pendingDestroys.Clear();
		}

		internal static IEnumerable<GameObject> Objects() { return scene.ToArray(); }

		static List<Behaviour> Live()
		{
			List<Behaviour> live = new List<Behaviour>();
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components)
					if (c is Behaviour && ((Behaviour)c).live) live.Add((Behaviour)c);
			return live;
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's active state.
		internal static void Sync(Behaviour b)
		{
			if (b == null || b.destroyed) return;
			bool active = b.gameObject.activeInHierarchy;
			if (active && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
			bool shouldLive = active && b.enabled && !b.destroyed;
			if (shouldLive == b.live) return;
			b.live = shouldLive;
			Call(b, shouldLive ? "OnEnable" : "OnDisable");
			if (!active) StopCoroutines(b, null);
		}

		internal static void SyncTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Sync(c as Behaviour);
			foreach (Transform child in go.transform.children.ToArray()) SyncTree(child.gameObject);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
			methods[key] = m;
			return m;
		}

		internal static void Call(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null || m.GetParameters().Length != 0) return;
			try { m.Invoke(c, null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(Component owner, string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && (methodName == null || co.methodName == methodName))
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		static void Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { Finish(co); return; }
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				Finish(co);
				return;
			}
			co.frame = frame;
			object y = co.routine.Current;
			if (y is IEnumerator) y = StartCoroutine(co.owner, (IEnumerator)y, null);
			if (y is WaitForSeconds) ((WaitForSeconds)y).resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			co.waitFor = y;
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		// Resumes the coroutines waiting on this kind of yield; null means the frame's update phase,
		// which also serves WaitForSeconds and waits on other coroutines.
		static void Resume(Type kind)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || (kind == null && co.frame == frame)) continue;
				object w = co.waitFor;
				bool ready;
				if (kind != null) ready = w != null && w.GetType() == kind;
				else if (w is WaitForSeconds) ready = Time.time >= ((WaitForSeconds)w).resumeAt - 1e-5f;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else ready = w == null;
				if (ready) Advance(co);
			}
		}
	}
}
