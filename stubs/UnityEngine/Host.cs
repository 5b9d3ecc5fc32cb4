// Stand-in for Unity (UnityEngine): the engine loop the host drives (scenes, frames, lifecycle messages, coroutines, input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static readonly Queue<Touch[]> touchFrames = new Queue<Touch[]>();
		static GameObject clickNext, clicked;
		static bool inFrame, loading;
		static int building;
		static string nextLevel;
		static double fixedTime;

		#region Setup and records
		public static string ResourcesRoot;		// folder of Resources text files
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin");
		public static float FixedStep = 0.02f;	// seconds of one frame
		public static SystemLanguage SystemLanguage = SystemLanguage.English;
		public static bool TouchSupported;		// Input.touchSupported
		public static readonly List<string> OpenedURLs = new List<string>(), Movies = new List<string>();
		public static readonly List<Exception> Errors = new List<Exception>();	// thrown by game code in messages and coroutines (logged, as Unity does)

		// Forgets the objects, scenes, assets, time, input and records; keeps the folders, FixedStep, screen and language.
		public static void Reset()
		{
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear(); assets.Clear(); scenes.Clear(); pending.Clear(); doomed.Clear(); texts.Clear(); touchFrames.Clear();
			OpenedURLs.Clear(); Movies.Clear(); Errors.Clear();
			clickNext = clicked = null;
			inFrame = loading = false; building = 0; nextLevel = null; fixedTime = 0;
			Time.now = Time.real = 0; Time.delta = 0; Time.frames = 0; Time.timeScale = 1;
			Input.list = new Touch[0]; Input.down = false;
			Application.loadedLevelName = "";
		}

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		// A GameObject asset (prefab) leaves the scene: not found, not updated, never woken; Instantiate wakes its clones.
		public static void RegisterAsset(string path, Object asset)
		{
			if (string.IsNullOrEmpty(asset.name)) asset.name = path.Substring(path.LastIndexOf('/') + 1);
			assets.Add(new KeyValuePair<string, Object>(path, asset));
			if (asset is GameObject go)
				foreach (var g in go.Subtree()) { g.isAsset = true; objects.Remove(g); pending.RemoveAll(mb => mb.go == g); }
		}

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static GameObject[] AllObjects { get { return objects.ToArray(); } }
		#endregion

		#region Frames
		// Components the host adds outside frames wake at the next frame (or right after a scene builder).
		public static void Frame()
		{
			inFrame = true;
			try
			{
				FlushAwake();
				Time.frames++;
				// Every frame lasts exactly FixedStep seconds of scaled time, so deltaTime is
				// fixed instead of measured as in Unity; with FixedStep 0.02 and timeScale 0.5,
				// Time.time grows by 0.01 per frame.
				Time.delta = FixedStep * Time.timeScale;
				Time.now += Time.delta;
				Time.real += FixedStep;
				InputFrame();
				foreach (var mb in Behaviours())
					if (Alive(mb) && mb.awoken && mb.on && !mb.started) { mb.started = true; Call(mb, "Start"); }
				Each("Update");
				RunCoroutines(false);
				// FixedUpdate runs here after Update and the frame's coroutines, while Unity runs
				// it before Update; with FixedStep 0.02 and a fixedDeltaTime of 0.01 the loop runs
				// twice a frame (0.02, then 0.01, then stops at 0).
				for (fixedTime += Time.delta; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime) Each("FixedUpdate");
				Each("LateUpdate");
				GUI.HostBeginFrame();
				foreach (var mb in Behaviours())
					if (Runs(mb) && Method(mb.GetType(), "OnGUI") != null) { GUI.HostBeforeOnGUI(); Call(mb, "OnGUI"); }
				GUI.HostEndFrame();
				RunCoroutines(true);
				DestroyDoomed();
				while (nextLevel != null) { string level = nextLevel; nextLevel = null; DoLoad(level); }
			}
			finally { inFrame = false; }
		}

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FixedStep - 1e-4)); }
		// Runs frames until done() holds (checked before each frame); false when maxSeconds pass first.
		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			for (double t = 0; t < maxSeconds; t += FixedStep) { if (done()) return true; Frame(); }
			return done();
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in objects.ToArray()) foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}
		static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.go.activeInHierarchy; }
		static bool Runs(MonoBehaviour mb) { return Alive(mb) && mb.on && mb.started; }
		static void Each(string message) { foreach (var mb in Behaviours()) if (Runs(mb)) Call(mb, message); }
		static void SendAll(string message, object arg) { foreach (var mb in Behaviours()) if (Alive(mb) && mb.awoken) Call(mb, message, arg); }
		#endregion

		#region Lifecycle
		internal static MethodInfo Method(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			if (methods.TryGetValue(key, out var m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
			return methods[key] = m;
		}

		// Calls a message method (any visibility) if the behaviour has one; an IEnumerator result runs as a coroutine.
		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			var m = Method(mb.GetType(), name);
			if (m == null) return false;
			try
			{
				if (m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null) is IEnumerator e) mb.StartCoroutine(e);
			}
			catch (Exception e) { Report(e is TargetInvocationException t ? t.InnerException : e); }
			return true;
		}

		internal static void Report(Exception e) { Errors.Add(e); Debug.LogException(e); }

		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed || mb.go.isAsset || !mb.go.activeInHierarchy) return;
			// Unity runs Awake before AddComponent returns; here that holds only inside a frame or
			// level load and outside a scene builder, and otherwise the behaviour waits in pending
			// until FlushAwake.
			if (building > 0 || !inFrame && !loading) { if (!pending.Contains(mb)) pending.Add(mb); return; }
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.on && Alive(mb)) Call(mb, "OnEnable");
		}

		static void FlushAwake()
		{
			while (pending.Count > 0) { var list = pending.ToArray(); pending.Clear(); foreach (var mb in list) Wake(mb); }
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.awoken && Alive(mb)) Call(mb, mb.on ? "OnEnable" : "OnDisable");
		}

		internal static List<KeyValuePair<GameObject, bool>> States(GameObject root)
		{
			return root.Subtree().Select(g => new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy)).ToList();
		}

		// Sends Awake/OnEnable/OnDisable where activeInHierarchy changed; deactivation stops coroutines, as in Unity.
		internal static void Apply(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (var s in before)
			{
				if (s.Key.activeInHierarchy == s.Value) continue;
				foreach (var c in s.Key.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					if (!s.Value) { if (!mb.awoken) Wake(mb); else if (mb.on) Call(mb, "OnEnable"); }
					else if (mb.awoken) { if (mb.on) Call(mb, "OnDisable"); mb.StopAllCoroutines(); }
				}
			}
		}

		internal static void Destroy(Object o)
		{
			// Outside frames and level loads the object goes at once; Unity always delays
			// destruction until after the current Update loop.
			if (!inFrame && !loading) DestroyNow(o);
			else if (!doomed.Contains(o)) doomed.Add(o);
		}

		static void DestroyDoomed()
		{
			while (doomed.Count > 0) { var list = doomed.ToArray(); doomed.Clear(); foreach (var o in list) DestroyNow(o); }
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				var all = go.Subtree();
				foreach (var g in all) if (g.activeInHierarchy) foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken && mb.on) Call(mb, "OnDisable");
				foreach (var g in all) foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
				foreach (var g in all) { g.destroyed = true; objects.Remove(g); foreach (var c in g.components) Kill(c); }
				go.transform.parentT?.children.Remove(go.transform);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb && mb.awoken) { if (mb.on && Alive(mb)) Call(mb, "OnDisable"); Call(mb, "OnDestroy"); }
				c.go.components.Remove(c);
				Kill(c);
			}
			else if (!(o is Component)) o.destroyed = true;
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb) mb.StopAllCoroutines();
		}

		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out var type)) return type;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				try { type = a.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t)); }
				catch (ReflectionTypeLoadException) { }
				if (type != null) break;
			}
			return types[name] = type;
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			var c = new Coroutine { routine = routine, name = name };
			Step(c);
			if (!c.done) mb.routines.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more || c.done) { c.done = true; return; }
			c.wait = c.routine.Current;
			c.frame = Time.frames;
			if (c.wait is WaitForSeconds w) c.until = Time.now + w.seconds;
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is Coroutine k) return k.done;
			if (w is WWW www && !www.isDone) return false;
			return Time.frames > c.frame && (!(w is WaitForSeconds) || Time.now + 1e-5 >= c.until);
		}

		// Coroutines run while their object is active, also when the behaviour is disabled.
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var mb in Behaviours())
			{
				if (mb.routines.Count == 0 || !Alive(mb)) continue;
				foreach (var c in mb.routines.ToArray()) if (!c.done && Ready(c, endOfFrame)) Step(c);
				mb.routines.RemoveAll(c => c.done);
			}
		}
		#endregion

		#region Levels and resources
		internal static void LoadLevel(string name)
		{
			if (inFrame || loading) nextLevel = name;
			else DoLoad(name);
		}

		// Destroys what is not DontDestroyOnLoad, runs the scene builder, wakes the new objects, sends OnLevelWasLoaded.
		static void DoLoad(string name)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded: no scene registered under that name"); return; }
			bool was = loading;
			loading = true;
			try
			{
				DestroyDoomed();
				foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parentT == null && !go.dontDestroy) DestroyNow(go);
				Application.loadedLevelName = name;
				building++;
				try { scenes[index].Value(); } finally { building--; }
				FlushAwake();
				SendAll("OnLevelWasLoaded", index);
				DestroyDoomed();
			}
			finally { loading = was; }
		}

		internal static TextAsset Text(string file)
		{
			if (!texts.TryGetValue(file, out var t))
				texts[file] = t = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
			return t;
		}
		#endregion

		#region Input and events
		// Mouse button 0 goes down in the next frame at the object's screen point;
		// Physics.Raycast answers the object during that frame.
		public static void ClickObject(GameObject go) { clickNext = go; }
		// One call gives the touches of one coming frame; frames without queued touches have none.
		public static void QueueTouches(params Touch[] touches) { touchFrames.Enqueue(touches); }
		internal static GameObject Pointed { get { return clicked; } }

		static void InputFrame()
		{
			Input.down = clickNext != null;
			clicked = clickNext;
			clickNext = null;
			if (clicked != null)
			{
				Camera cam = Camera.main;
				Input.mouse = cam != null ? cam.WorldToScreenPoint(clicked.transform.position) : new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			}
			Input.list = touchFrames.Count > 0 ? touchFrames.Dequeue() : new Touch[0];
		}

		public static void ApplicationFocus(bool focused) { SendAll("OnApplicationFocus", focused); }
		public static void ApplicationQuit() { SendAll("OnApplicationQuit", null); }

		// OnCollisionEnter on both objects, each told about the other.
		public static void Collide(GameObject a, GameObject b)
		{
			// No physics runs: OnCollisionEnter comes only from this call, with no collider or
			// rigidbody check, and OnCollisionStay and OnCollisionExit are never sent.
			foreach (var c in a.components.ToArray()) if (c is MonoBehaviour mb && Alive(mb) && mb.awoken) Call(mb, "OnCollisionEnter", new Collision(b));
			foreach (var c in b.components.ToArray()) if (c is MonoBehaviour mb && Alive(mb) && mb.awoken) Call(mb, "OnCollisionEnter", new Collision(a));
		}
		#endregion

		#region GUI (recorded by GUI)
		public static List<GUIControl> Controls { get { return GUI.LastControls; } }
		public static void Click(int index) { GUI.QueueClick(index); }
		public static void Type(int index, string text) { GUI.QueueText(index, text); }
		public static void Slide(int index, float value) { GUI.QueueSlide(index, value); }
		#endregion
	}
}
