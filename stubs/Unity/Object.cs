// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour): a scene graph in memory, with SendMessage by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Every scene object is kept in GameObject.all, and each is built with a Transform as its
	/// first component, which transform reads. Find and FindObjectsOfType search that list. Destroy
	/// marks the object, its subtree and their components, takes them out of the list and detaches
	/// the object from its parent. Instantiate copies a whole hierarchy and points the copied
	/// fields at the copies. Component, message, invoke and coroutine events go through Host.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode () { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this); }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		public static void Destroy (Object o) { Destroy (o, 0f); }
		public static void Destroy (Object o, float delay)
		{
			if (!o) return;
			if (delay > 0f) { Host.Later (delay, () => Destroy (o)); return; }
			// With no delay the object is destroyed at once and is gone for the rest of the frame,
			// unlike Unity, which destroys it after the current Update loop.
			o.OnDestroyed ();
		}
		public static void DestroyImmediate (Object o) { Destroy (o); }
		/// <summary>
		/// This does nothing in this stub, while Unity keeps the object alive through scene loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object o) { }
		internal virtual void OnDestroyed () { destroyed = true; }
		internal Object Copy () { return (Object)MemberwiseClone (); }

		public static Object Instantiate (Object original) { return Instantiate (original, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate (original, null);
			GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
			if (go != null) { go.transform.localPosition = position; go.transform.localRotation = rotation; }
			return copy;
		}
		internal static Object Instantiate (Object original, Transform parent)
		{
			if (original is GameObject) return ((GameObject)original).Clone (parent);
			if (original is Component) return ((Component)original).gameObject.Clone (parent).GetComponent (original.GetType ());
			Object o = original.Copy ();
			o.name = original.name + "(Clone)";
			return o;
		}

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
		public static Object FindObjectOfType (Type t) { return FindObjectsOfType (t).FirstOrDefault (); }
		public static Object[] FindObjectsOfType (Type t)
		{
			// Only components are searched, so asking for GameObject finds nothing, unlike Unity,
			// which returns the active game objects.
			return GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components).Where (c => t.IsInstanceOfType (c)).ToArray ();
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		bool selfActive = true;
		/// <summary>
		/// Any string is accepted here, while Unity throws for a tag that is not defined in its tag
		/// list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			all.Add (this);
			AddComponent (typeof (Transform));
			foreach (Type t in types) AddComponent (t);
		}

		/// <summary>An object that is an asset (as in a bundle), not in the scene: Find does not see it.</summary>
		internal static GameObject Asset (string name, params Type[] types)
		{
			var go = new GameObject (name, types);
			all.Remove (go);
			return go;
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return selfActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive (value); } }
		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			selfActive = value;
			if (!was && activeInHierarchy) Host.Activated (this);
		}
		public void SetActiveRecursively (bool value)
		{
			foreach (Transform t in transform.Descendants ()) t.gameObject.selfActive = value;
			SetActive (value);
		}

		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }

		public static GameObject Find (string name)
		{
			if (name == null) return null;
			string[] path = name.TrimStart ('/').Split ('/');
			foreach (GameObject g in all.ToArray ()) {
				if (g.name != path [0] || !g.activeInHierarchy) continue;
				if (name.StartsWith ("/") && g.transform.parent != null) continue;
				Transform t = path.Length == 1 ? g.transform : g.transform.Find (string.Join ("/", path, 1, path.Length - 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag (string tag) { return FindGameObjectsWithTag (tag).FirstOrDefault (); }
		public static GameObject FindGameObjectWithTag (string tag) { return FindWithTag (tag); }
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return all.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}

		public Component AddComponent (Type t)
		{
			Component c = (Component)Activator.CreateInstance (t);
			c.gameObject = this;
			components.Add (c);
			Host.Added (c);
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (string typeName) { return AddComponent (Host.FindType (typeName)); }

		public Component GetComponent (Type t) { return components.FirstOrDefault (c => t.IsInstanceOfType (c) && c); }
		public T GetComponent<T> () where T : Component { return (T)GetComponent (typeof (T)); }
		public Component GetComponent (string typeName) { return components.FirstOrDefault (c => c.GetType ().Name == typeName && c); }
		public Component[] GetComponents (Type t) { return components.Where (c => t.IsInstanceOfType (c) && c).ToArray (); }
		public T[] GetComponents<T> () where T : Component { return GetComponents (typeof (T)).Cast<T> ().ToArray (); }
		public T GetComponentInChildren<T> () where T : Component
		{
			return transform.Descendants ().Where (t => t.gameObject.activeInHierarchy).Select (t => t.gameObject.GetComponent<T> ()).FirstOrDefault (c => c != null);
		}
		public T[] GetComponentsInChildren<T> () where T : Component { return GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : Component
		{
			return transform.Descendants ().Where (t => includeInactive || t.gameObject.activeInHierarchy).SelectMany (t => t.gameObject.GetComponents<T> ()).ToArray ();
		}

		public void SendMessage (string methodName) { SendMessage (methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { SendMessage (methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage (methodName, null, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy) {
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ()) {
					if (!b) continue;
					MethodInfo m = Host.FindMethod (b.GetType (), methodName, value);
					if (m == null) continue;
					received = true;
					Host.Invoke (b, m, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
		public void BroadcastMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored, so a message with no receiver anywhere logs no
			// error, unlike Unity with RequireReceiver.
			foreach (Transform t in transform.Descendants ().ToArray ()) t.gameObject.SendMessage (methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		internal override void OnDestroyed ()
		{
			foreach (Transform t in transform.Descendants ().ToArray ()) {
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components) c.destroyed = true;
				all.Remove (t.gameObject);
			}
			if (transform.parent != null) transform.parent.children.Remove (transform);
		}

		internal GameObject Clone (Transform parent)
		{
			var map = new Dictionary<object, object> ();
			GameObject copy = CloneTree (transform, parent, map);
			foreach (Component c in map.Values.OfType<Component> ()) {
				for (Type t = c.GetType (); t != typeof (Component) && t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue (c);
						if (v != null && map.ContainsKey (v)) f.SetValue (c, map [v]);
					}
			}
			copy.name = name + "(Clone)";
			foreach (Component c in copy.GetComponentsInChildren<Component> (true)) Host.Added (c);
			return copy;
		}
		static GameObject CloneTree (Transform source, Transform parent, Dictionary<object, object> map)
		{
			var go = (GameObject)source.gameObject.Copy ();
			go.components = new List<Component> ();
			all.Add (go);
			map [source.gameObject] = go;
			foreach (Component c in source.gameObject.components) {
				var cc = (Component)c.Copy ();
				cc.gameObject = go;
				go.components.Add (cc);
				map [c] = cc;
			}
			go.transform.children = new List<Transform> ();
			go.transform.parentTransform = null;
			go.transform.parent = parent;
			foreach (Transform child in source.children) CloneTree (child, go.transform, map);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }
		public Collider collider { get { return gameObject.collider; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public Component GetComponent (Type t) { return gameObject.GetComponent (t); }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
		public Component GetComponent (string typeName) { return gameObject.GetComponent (typeName); }
		public T[] GetComponents<T> () where T : Component { return gameObject.GetComponents<T> (); }
		public T GetComponentInChildren<T> () where T : Component { return gameObject.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () where T : Component { return gameObject.GetComponentsInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : Component { return gameObject.GetComponentsInChildren<T> (includeInactive); }
		public void SendMessage (string methodName) { gameObject.SendMessage (methodName); }
		public void SendMessage (string methodName, object value) { gameObject.SendMessage (methodName, value); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { gameObject.SendMessage (methodName, value, options); }
		public void BroadcastMessage (string methodName, object value = null) { gameObject.BroadcastMessage (methodName, value); }
		internal override void OnDestroyed ()
		{
			destroyed = true;
			gameObject.components.Remove (this);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform> ();
		internal Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null) value.children.Add (this);
			}
		}
		public Transform root { get { return parent == null ? this : parent.root; } }
		public Vector3 position {
			// Only the parents' positions are added, while Unity also applies the parents'
			// rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		/// <summary>
		/// This ignores the parents' rotations, unlike Unity, which gives the world rotation.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
		/// <summary>
		/// This ignores the parents' scale, unlike Unity.
		/// </summary>
		public Vector3 lossyScale { get { return localScale; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }
		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string part in name.Split ('/')) {
				t = t.children.FirstOrDefault (c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild (string name) { return Find (name); }
		public void SetParent (Transform p) { parent = p; }
		public bool IsChildOf (Transform p) { for (Transform t = this; t != null; t = t.parent) if (t == p) return true; return false; }
		public void DetachChildren () { foreach (Transform c in children.ToArray ()) c.parent = null; }
		public void Translate (Vector3 v) { localPosition += v; }
		public void Translate (float x, float y, float z) { localPosition += new Vector3 (x, y, z); }
		public void Rotate (Vector3 euler) { localEulerAngles += euler; }
		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }
		/// <summary>
		/// The body is empty, so the transform never turns toward the target as it does in Unity.
		/// </summary>
		public void LookAt (Transform target) { }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
		internal IEnumerable<Transform> Descendants ()
		{
			yield return this;
			foreach (Transform c in children.ToArray ())
				foreach (Transform d in c.Descendants ()) yield return d;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so changing it runs no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal MonoBehaviour owner;
		internal object waiting;
		internal float wakeTime;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public bool useGUILayout = true;
		public static void print (object message) { Debug.Log (message); }
		public Coroutine StartCoroutine (IEnumerator routine) { return Host.StartCoroutine (this, routine); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value)
		{
			MethodInfo m = Host.FindMethod (GetType (), methodName, value);
			return StartCoroutine ((IEnumerator)m.Invoke (this, m.GetParameters ().Length == 0 ? null : new [] { value }));
		}
		public void StopCoroutine (string methodName) { Host.StopCoroutines (this, methodName); }
		public void StopAllCoroutines () { Host.StopCoroutines (this, null); }
		/// <summary>
		/// The call goes out by SendMessage to every MonoBehaviour on the object, while Unity's
		/// Invoke calls the method only on this script.
		/// </summary>
		public void Invoke (string methodName, float time) { Host.Later (time, () => { if (this) SendMessage (methodName); }); }
		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Host.Later (time, () => { if (this) { SendMessage (methodName); InvokeRepeating (methodName, repeatRate, repeatRate); } }, this, methodName);
		}
		public void CancelInvoke () { Host.CancelLater (this, null); }
		public void CancelInvoke (string methodName) { Host.CancelLater (this, methodName); }
		public bool IsInvoking (string methodName) { return Host.IsLater (this, methodName); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T> () where T : ScriptableObject, new() { return new T (); }
	}
}
