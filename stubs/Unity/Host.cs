// Stand-in for the Unity player loop: the host program (a test or the example) builds objects and
// calls Frame(); Awake, Start, Update, coroutines, Invoke and the frame clock run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Emulates the engine's player loop for a host program. Build and LoadScene create objects,
	/// fill their null serializable fields, then run Awake on active behaviours. Each Frame()
	/// advances the clock and runs Start, Update, due timers, pending coroutine steps and
	/// LateUpdate on active, enabled behaviours. Coroutines are kept as stacks of nested
	/// enumerators, and each resumes once its yielded wait is satisfied.
	/// </summary>
	public static class Host
	{
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly List<Timer> timers = new List<Timer> ();
		static readonly List<MonoBehaviour> unawakened = new List<MonoBehaviour> ();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static int building;
		/// <summary>Seconds of game time that one Frame() advances.</summary>
		public static float step = 1f / 30f;
		/// <summary>Names of the scenes loaded, in order.</summary>
		public static readonly List<string> loadedScenes = new List<string> ();

		class Timer { public float time; public Action action; public MonoBehaviour owner; public string name; }

		/// <summary>Registers what the scene would hold: run when the code loads that scene.</summary>
		public static void RegisterScene (string sceneName, Action builder) { scenes [sceneName] = builder; }

		/// <summary>Builds objects the way a loaded scene holds them: Awake runs once all exist, and
		/// the fields that the editor serializes come out of the scene filled in.</summary>
		public static void Build (Action builder)
		{
			building++;
			try { builder (); } finally { building--; }
			if (building == 0) {
				foreach (MonoBehaviour b in unawakened.ToArray ()) Deserialize (b);
				AwakePending ();
			}
		}

		/// <summary>As the engine loads a scene: a public field of a serializable class, a list or a
		/// string is never null, but a new instance, an empty list or an empty string.</summary>
		static void Deserialize (MonoBehaviour b)
		{
			foreach (FieldInfo f in b.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
				if (f.GetValue (b) != null || f.DeclaringType.Assembly == typeof (Host).Assembly) continue;
				Type t = f.FieldType;
				if (t == typeof (string)) f.SetValue (b, "");
				else if (t.IsArray) f.SetValue (b, Array.CreateInstance (t.GetElementType (), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>)) f.SetValue (b, Activator.CreateInstance (t));
				else if (t.IsClass && !typeof (Object).IsAssignableFrom (t) && t.IsSerializable && t.GetConstructor (Type.EmptyTypes) != null) f.SetValue (b, Activator.CreateInstance (t));
			}
		}

		internal static void LoadScene (string sceneName)
		{
			loadedScenes.Add (sceneName);
			Action builder;
			if (scenes.TryGetValue (sceneName, out builder)) Build (builder);
		}

		/// <summary>Clears the scene graph, the clock and all pending work.</summary>
		public static void Reset ()
		{
			foreach (GameObject g in GameObject.all.ToArray ()) Object.Destroy (g);
			GameObject.all.Clear ();
			coroutines.Clear (); timers.Clear (); unawakened.Clear (); scenes.Clear (); loadedScenes.Clear ();
			Time.time = 0; Time.timeScale = 1; Time.frameCount = 0; Time.realtimeSinceStartup = 0;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Debug.errors.Clear ();
			AudioSource.playing.Clear ();
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame ()
		{
			Time.frameCount++;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += step;
			AwakePending ();
			var live = Behaviours ();
			foreach (MonoBehaviour b in live)
				if (!b.started && b && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Call (b, "Start"); }
			foreach (MonoBehaviour b in live)
				if (b.started && b && b.enabled && b.gameObject.activeInHierarchy) Call (b, "Update");
			foreach (Timer t in timers.Where (t => t.time <= Time.time).ToArray ()) {
				timers.Remove (t);
				t.action ();
			}
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove (c); continue; }
				if (Ready (c)) Step (c);
				if (c.done) coroutines.Remove (c);
			}
			foreach (MonoBehaviour b in live)
				if (b.started && b && b.enabled && b.gameObject.activeInHierarchy) Call (b, "LateUpdate");
			AudioSource.Tick ();
		}

		/// <summary>Runs frames until the condition holds; false when it did not within maxFrames.</summary>
		public static bool RunUntil (Func<bool> condition, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames; i++) {
				if (condition ()) return true;
				Frame ();
			}
			return condition ();
		}

		public static void Frames (int count) { for (int i = 0; i < count; i++) Frame (); }

		static List<MonoBehaviour> Behaviours ()
		{
			return GameObject.all.ToArray ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.ToArray ()).OfType<MonoBehaviour> ().ToList ();
		}

		internal static void Added (Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null) return;
			unawakened.Add (b);
			if (building == 0 && b.gameObject.activeInHierarchy) AwakePending ();
		}

		internal static void Activated (GameObject g) { if (building == 0) AwakePending (); }

		static void AwakePending ()
		{
			foreach (MonoBehaviour b in unawakened.ToArray ()) {
				if (!b || !b.gameObject.activeInHierarchy) continue;
				unawakened.Remove (b);
				Call (b, "Awake");
			}
		}

		static void Call (MonoBehaviour b, string method)
		{
			MethodInfo m = FindMethod (b.GetType (), method, null);
			if (m != null && m.GetParameters ().Length == 0) Invoke (b, m, null);
		}

		internal static MethodInfo FindMethod (Type type, string name, object value)
		{
			for (Type t = type; t != null && t != typeof (MonoBehaviour); t = t.BaseType) {
				var methods = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where (m => m.Name == name && m.GetParameters ().Length <= 1).ToList ();
				MethodInfo found = methods.FirstOrDefault (m => m.GetParameters ().Length == 1 && value != null && m.GetParameters () [0].ParameterType.IsInstanceOfType (value))
					?? methods.FirstOrDefault (m => m.GetParameters ().Length == 0)
					?? methods.FirstOrDefault (m => value == null && !m.GetParameters () [0].ParameterType.IsValueType);
				if (found != null) return found;
			}
			return null;
		}

		internal static void Invoke (MonoBehaviour b, MethodInfo m, object value)
		{
			object result;
			try {
				result = m.Invoke (b, m.GetParameters ().Length == 0 ? null : new [] { value });
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
				return;
			}
			if (result is IEnumerator) b.StartCoroutine ((IEnumerator)result);
		}

		internal static Type FindType (string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies ().SelectMany (a => { try { return a.GetTypes (); } catch { return new Type[0]; } })
				.First (t => t.Name == name && typeof (Component).IsAssignableFrom (t));
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner };
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push (routine);
			Step (c);
			if (!c.done) coroutines.Add (c);
			return c;
		}

		internal static void StopCoroutines (MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in coroutines.Where (c => c.owner == owner).ToArray ())
				if (methodName == null || c.stack.Any (e => e.GetType ().Name.Contains ("<" + methodName + ">"))) { c.done = true; coroutines.Remove (c); }
		}

		static bool Ready (Coroutine c)
		{
			object w = c.waiting;
			if (w is WaitForSeconds) return Time.time >= c.wakeTime;
			if (w is WWW) return ((WWW)w).Wait ();
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}

		static void Step (Coroutine c)
		{
			while (c.stack.Count > 0) {
				IEnumerator e = c.stack.Peek ();
				bool moved;
				try { moved = e.MoveNext (); } catch (Exception ex) { Debug.LogException (ex); c.stack.Clear (); break; }
				if (!moved) { c.stack.Pop (); continue; }
				if (e.Current is IEnumerator) { c.stack.Push ((IEnumerator)e.Current); continue; }
				c.waiting = e.Current;
				if (c.waiting is WaitForSeconds) c.wakeTime = Time.time + ((WaitForSeconds)c.waiting).seconds;
				if (c.waiting is Coroutine && ((Coroutine)c.waiting).done) continue;
				return;
			}
			c.done = true;
		}

		internal static void Later (float delay, Action action, MonoBehaviour owner = null, string name = null)
		{
			timers.Add (new Timer { time = Time.time + delay, action = action, owner = owner, name = name });
		}
		internal static void CancelLater (MonoBehaviour owner, string name)
		{
			timers.RemoveAll (t => t.owner == owner && (name == null || t.name == name));
		}
		internal static bool IsLater (MonoBehaviour owner, string name) { return timers.Any (t => t.owner == owner && t.name == name); }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
	/// <summary>
	/// A coroutine that yields this resumes in the next Frame's coroutine pass, as after a null
	/// yield, whereas Unity resumes it at the end of the current frame.
	/// </summary>
	public class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Both values are fixed because LoadLevelAdditiveAsync builds the scene at once when it is
		/// called; Unity loads asynchronously and reports progress while loading.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public bool allowSceneActivation = true;
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup;
		public static int frameCount;
		/// <summary>
		/// Gives the time since the host's clock started (Reset sets it to 0), not the time since
		/// the last level load as in Unity.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static bool runInBackground;
		public static int targetFrameRate = -1;
		public static string persistentDataPath = System.IO.Path.GetTempPath ();
		/// <summary>The URLs that OpenURL was asked to open.</summary>
		public static readonly List<string> openedUrls = new List<string> ();
		public static string loadedLevelName { get { return Host.loadedScenes.LastOrDefault (); } }
		public static AsyncOperation LoadLevelAdditiveAsync (string name)
		{
			Host.LoadScene (name);
			return new AsyncOperation ();
		}
		public static void LoadLevelAdditive (string name) { Host.LoadScene (name); }
		/// <summary>
		/// Records and logs the URL rather than opening it as Unity does.
		/// </summary>
		public static void OpenURL (string url) { openedUrls.Add (url); Debug.Log ("OpenURL:" + url); }
		/// <summary>
		/// Only logs here, whereas the Unity player would quit.
		/// </summary>
		public static void Quit () { Debug.Log ("Application.Quit"); }
	}

	public static class Debug
	{
		/// <summary>Every error logged, for the host to read.</summary>
		public static readonly List<string> errors = new List<string> ();
		public static bool isDebugBuild = true;
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogWarning (object message) { Console.WriteLine ("Warning: " + message); }
		public static void LogError (object message) { errors.Add (message + ""); Console.WriteLine ("Error: " + message); }
		public static void LogException (Exception e) { LogError (e.ToString ()); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		/// <summary>Where the host asks: the file that Save writes and that is read when set.</summary>
		public static string file;
		public static int GetInt (string key, int defaultValue = 0) { object v; return values.TryGetValue (key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0f) { object v; return values.TryGetValue (key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { object v; return values.TryGetValue (key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetFloat (string key, float value) { values [key] = value; }
		public static void SetString (string key, string value) { values [key] = value; }
		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static void DeleteKey (string key) { values.Remove (key); }
		public static void DeleteAll () { values.Clear (); }
		public static void Save ()
		{
			if (file == null) return;
			System.IO.File.WriteAllLines (file, values.Select (kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString (kv.Value + "")));
		}
		public static void Load (string path)
		{
			file = path;
			values.Clear ();
			if (!System.IO.File.Exists (path)) return;
			foreach (string line in System.IO.File.ReadAllLines (path)) {
				string[] p = line.Split ('\t');
				string v = Uri.UnescapeDataString (p [2]);
				values [p [0]] = p [1] == "i" ? int.Parse (v) : p [1] == "f" ? (object)float.Parse (v, System.Globalization.CultureInfo.InvariantCulture) : v;
			}
		}
	}

	public static class Random
	{
		public static System.Random generator = new System.Random ();
		public static int Range (int min, int max) { return max <= min ? min : generator.Next (min, max); }
		public static float Range (float min, float max) { return min + (float)generator.NextDouble () * (max - min); }
		public static float value { get { return (float)generator.NextDouble (); } }
	}

	public enum KeyCode { None, Escape, Space, Return }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public TouchPhase phase; public Vector2 position; public int fingerId; }

	/// <summary>Input the host sets for the next frames.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static bool mouseDown;
		public static Vector3 mousePosition;
		public static int touchCount;
		public static bool GetKey (KeyCode key) { return keys.Contains (key); }
		/// <summary>
		/// True on every frame while the host keeps the key in keys, unlike Unity, which returns
		/// true only on the frame the key went down.
		/// </summary>
		public static bool GetKeyDown (KeyCode key) { return keys.Contains (key); }
		public static bool GetMouseButtonDown (int button) { return mouseDown; }
		public static bool GetMouseButton (int button) { return mouseDown; }
		/// <summary>
		/// Always false here; Unity returns true on the frame the button is released.
		/// </summary>
		public static bool GetMouseButtonUp (int button) { return false; }
		public static Touch GetTouch (int index) { return new Touch (); }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
		public static int sleepTimeout;
	}

	public static class SystemInfo { public static int systemMemorySize = 2048; }
	public static class Profiler { public static uint usedHeapSize { get { return (uint)GC.GetTotalMemory (false); } } }

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
	/// <summary>The device's movie player: there is no screen here, so a movie ends at once.</summary>
	public static class Handheld
	{
		public static bool PlayFullScreenMovie (string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log ("PlayFullScreenMovie:" + path);
			return true;
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Empty body, so nothing is unloaded, unlike Unity, which frees the asset from memory.
		/// </summary>
		public static void UnloadAsset (Object asset) { }
		public static AsyncOperation UnloadUnusedAssets () { return new AsyncOperation (); }
	}
}

namespace UnityEngine
{
	/// <summary>The player's asset bundle cache: bundles here are always downloaded, so there is none to clean.</summary>
	public static class Caching
	{
		/// <summary>
		/// Nothing is deleted here; Unity removes the cached bundles.
		/// </summary>
		public static bool CleanCache () { Debug.Log ("Caching.CleanCache"); return true; }
	}
}
