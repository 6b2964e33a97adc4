// Stand-in for the Unity engine's object model and player loop (UnityEngine.Object, GameObject,
// Component, Behaviour, MonoBehaviour, Transform). Unity is not rebuilt here: this is a plain
// stand-in with Unity's rules for what the game's scripts call. Engine is the host's part: it runs
// frames and keeps prefabs out of the running scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool (Object o) => !ReferenceEquals (o, null) && !o.destroyed;
		// A destroyed object compares equal to null, as in Unity.
		public static bool operator == (Object a, Object b) => a ? ReferenceEquals (a, b) : !b;
		public static bool operator != (Object a, Object b) => !(a == b);

		internal static GameObject Go (Object o) => o as GameObject ?? ((Component)o).gameObject;

		public static T FindObjectOfType<T> () where T : Object => (T)FindObjectOfType (typeof(T));
		public static Object FindObjectOfType (Type type) => FindObjectsOfType<Component> ().FirstOrDefault (type.IsInstanceOfType);
		public static T[] FindObjectsOfType<T> () where T : Object =>
			Engine.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().ToArray ();

		public static void DontDestroyOnLoad (Object target) => Go (target).kept = true;

		public static T Instantiate<T> (T original) where T : Object => Clone (original, null, null);
		public static T Instantiate<T> (T original, Transform parent) where T : Object => Clone (original, parent, null);
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object => Clone (original, null, (position, rotation));
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone (original, parent, (position, rotation));

		// Copies the whole hierarchy; references that point inside it are pointed at the copy's own parts.
		static T Clone<T> (T original, Transform parent, (Vector3 position, Quaternion rotation)? pose) where T : Object
		{
			var map = new Dictionary<Object, Object> (ReferenceEqualityComparer.Instance);
			GameObject copy = Copy (Go (original), map);
			foreach (Component c in map.Values.OfType<Component> ())
				Remap (c, map);
			copy.transform.SetParent (parent, false);
			if (pose != null) {
				copy.transform.position = pose.Value.position;
				copy.transform.rotation = pose.Value.rotation;
			}
			Engine.Awaken (copy);
			return (T)map [original];
		}

		static GameObject Copy (GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject () { name = source.name, tag = source.tag, active = source.active };
			map [source] = go;
			foreach (Component c in source.components) {
				// MemberwiseClone copies every instance field of each script. Unity's Instantiate
				// copies only serialized fields and leaves the rest at their initial values.
				var k = (Component)c.MemberwiseClone ();
				k.gameObject = go;
				if (k is Transform t) {
					t.parentTransform = null;
					t.children = new List<Transform> ();
				}
				if (k is MonoBehaviour m) {
					m.awoken = m.started = false;
					m.routines = new List<Routine> ();
					m.invokes = new List<Repeat> ();
				}
				go.components.Add (k);
				map [c] = k;
			}
			foreach (Transform child in source.transform.children)
				Copy (child.gameObject, map).transform.SetParent (go.transform, false);
			return go;
		}

		static void Remap (Component c, Dictionary<Object, Object> map)
		{
			// Only fields of script classes typed Object or Object array are pointed at the copy.
			// A List of objects keeps pointing at the originals, while Unity also remaps
			// serialized lists.
			for (Type t = c.GetType (); t.Namespace != "UnityEngine"; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue (c);
					if (value is Object o && map.TryGetValue (o, out Object mapped))
						f.SetValue (c, mapped);
					else if (value is Object[] array) {
						var remapped = (Object[])array.Clone ();
						for (int i = 0; i < remapped.Length; i++)
							if (remapped [i] is Object item && map.TryGetValue (item, out mapped))
								remapped [i] = mapped;
						f.SetValue (c, remapped);
					}
				}
		}

		internal static void Kill (GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray ())
				Kill (child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			Engine.all.Remove (go);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool active = true, kept, asset;
		public string tag = "Untagged";

		internal GameObject ()
		{
			Engine.all.Add (this);
		}

		public GameObject (string name) : this ()
		{
			this.name = name;
			components.Add (new Transform { gameObject = this });
		}

		public Transform transform => (Transform)components [0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent ? transform.parent.gameObject.activeInHierarchy : inScene);
		internal bool inScene => transform.parent ? transform.parent.gameObject.inScene : !asset && !destroyed;

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			active = value;
			if (value)
				Engine.Awaken (this);
			else
				Engine.Halt (this);
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t; t = t.parent) {
				T c = t.gameObject.GetComponent<T> ();
				if (c != null)
					return c;
			}
			return default;
		}

		public T GetComponentInChildren<T> ()
		{
			// The object's own component is returned even when the object is inactive. Unity
			// returns components only from active objects.
			T c = GetComponent<T> ();
			foreach (Transform child in transform.children)
				if (c == null && child.gameObject.activeSelf)
					c = child.gameObject.GetComponentInChildren<T> ();
			return c;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T () { gameObject = this };
			components.Add (c);
			Engine.Awaken (this);
			return c;
		}

		/// <summary>
		/// Only an exact name matches. Unity also reads a name containing slashes as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find (string name) => Engine.all.FirstOrDefault (g => g.activeInHierarchy && g.name == name);

		public static GameObject FindGameObjectWithTag (string tag) => Engine.all.FirstOrDefault (g => g.activeInHierarchy && g.tag == tag);

		// Calls the named method on every script of this object, as Unity's physics does with
		// OnTriggerEnter and OnTriggerExit.
		public void SendMessage (string methodName, object value)
		{
			// A message that no script answers is dropped silently, since Call returns null for a
			// missing method. Unity's default SendMessage logs an error when there is no receiver.
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour> ().ToArray ())
				Engine.Call (m, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag (string tag) => gameObject.tag == tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T GetComponentInParent<T> () => gameObject.GetComponentInParent<T> ();
		public T GetComponentInChildren<T> () => gameObject.GetComponentInChildren<T> ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Routine> routines = new List<Routine> ();
		internal List<Repeat> invokes = new List<Repeat> ();

		public void StartCoroutine (IEnumerator routine)
		{
			var r = new Routine { body = routine };
			routines.Add (r);
			Engine.Step (this, r);
		}

		public void StartCoroutine (string methodName, object value) => StartCoroutine ((IEnumerator)Engine.Call (this, methodName, value));

		public void InvokeRepeating (string methodName, float time, float repeatRate) =>
			invokes.Add (new Repeat { method = methodName, next = Time.time + time, rate = repeatRate });
	}

	class Routine
	{
		public IEnumerator body;
		public double until;
		public int frame;
	}

	class Repeat
	{
		public string method;
		public double next, rate;
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			// No scale is kept, so a world position is only the parent's position plus the rotated
			// local position. Unity also applies each parent's scale.
			get => parent ? parent.position + parent.rotation * localPosition : localPosition;
			set => localPosition = parent ? Quaternion.Inverse (parent.rotation) * (value - parent.position) : value;
		}

		public Quaternion rotation {
			get => parent ? parent.rotation * localRotation : localRotation;
			set => localRotation = parent ? Quaternion.Inverse (parent.rotation) * value : value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;

		// Setting the parent keeps the world pose, as in Unity.
		public Transform parent { get => parentTransform; set => SetParent (value, true); }

		public int childCount => children.Count;
		public Transform GetChild (int index) => children [index];

		internal void SetParent (Transform value, bool worldPositionStays)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			parentTransform?.children.Remove (this);
			parentTransform = value;
			value?.children.Add (this);
			if (worldPositionStays) {
				position = p;
				rotation = r;
			}
			Engine.Awaken (gameObject);
		}

		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			double yaw = Math.Atan2 (d.x, d.z), pitch = -Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z));
			rotation = Quaternion.Euler ((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
		}
	}

	/// <summary>
	/// The host's part of the player loop: a frame runs Start for new scripts, FixedUpdate on the
	/// fixed step, Update, coroutines and repeating invokes, LateUpdate, then a pending scene load.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> all = new List<GameObject> ();
		internal static bool loading;
		static int frameCount;
		static double fixedTime;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		/// <summary>Keeps an object and its children out of the running scene, as a prefab asset.</summary>
		public static GameObject Prefab (GameObject go)
		{
			go.asset = true;
			return go;
		}

		/// <summary>Destroys every object, kept ones too, and resets time: a fresh start of the player.</summary>
		public static void Restart ()
		{
			foreach (GameObject go in all.ToArray ())
				if (!go.transform.parent)
					Object.Kill (go);
			Time.timeScale = 1;
			fixedTime = 0;
		}

		/// <summary>Runs frames of the given length until the given seconds of real time have passed.</summary>
		public static void Run (float seconds, float frame = 0.02f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += frame)
				Frame (frame);
		}

		public static void Frame (float seconds)
		{
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			for (bool more = true; more;) {
				more = false;
				foreach (MonoBehaviour m in Scripts (true))
					if (m.enabled && m.awoken && !m.started && m.gameObject.activeInHierarchy) {
						m.started = more = true;
						Call (m, "Start");
					}
			}
			float delta = Time.deltaTime;
			if (delta > 0)
				for (fixedTime += delta; fixedTime >= 0.02 - 1e-6; fixedTime -= 0.02) {
					Time.deltaTime = 0.02f;
					Send ("FixedUpdate");
				}
			Time.deltaTime = delta;
			Send ("Update");
			foreach (MonoBehaviour m in Scripts (false)) {
				foreach (Routine r in m.routines.ToArray ())
					if (r.frame != frameCount && Time.time >= r.until - 1e-5 && m.routines.Contains (r))
						Step (m, r);
				foreach (Repeat i in m.invokes.ToArray ())
					for (; Time.time >= i.next - 1e-5 && !m.destroyed; i.next += i.rate)
						Call (m, i.method);
			}
			Send ("LateUpdate");
			SceneManagement.SceneManager.Flush ();
		}

		static MonoBehaviour[] Scripts (bool activeOnly) =>
			all.Where (g => activeOnly ? g.activeInHierarchy : g.inScene).SelectMany (g => g.components).OfType<MonoBehaviour> ().ToArray ();

		static void Send (string message)
		{
			foreach (MonoBehaviour m in Scripts (true))
				if (m.enabled && m.started && m.gameObject.activeInHierarchy)
					Call (m, message);
		}

		internal static void Step (MonoBehaviour owner, Routine r)
		{
			r.frame = frameCount;
			// Any yielded value other than WaitForSeconds, including a nested coroutine, only
			// waits until the next frame. Unity would run a nested coroutine to its end first.
			if (!r.body.MoveNext ())
				owner.routines.Remove (r);
			else
				r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		// Awake runs once, when the object is first active in the running scene.
		internal static void Awaken (GameObject go)
		{
			if (loading || !go.activeInHierarchy)
				return;
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour> ().ToArray ())
				if (!m.awoken) {
					m.awoken = true;
					Call (m, "Awake");
				}
			foreach (Transform child in go.transform.children.ToArray ())
				Awaken (child.gameObject);
		}

		// Coroutines stop when their object is deactivated.
		internal static void Halt (GameObject go)
		{
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour> ())
				m.routines.Clear ();
			foreach (Transform child in go.transform.children)
				Halt (child.gameObject);
		}

		internal static object Call (MonoBehaviour target, string name, params object[] args)
		{
			var key = (target.GetType (), name);
			if (!methods.TryGetValue (key, out MethodInfo method))
				methods [key] = method = target.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null || target.destroyed)
				return null;
			return method.Invoke (target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : args, null);
		}
	}
}
