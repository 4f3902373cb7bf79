// Plain stand-in for the Unity engine: objects, game objects, components and the scene tree.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal string objName = "";
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }

		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o == null ? destroyed : ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>
		/// Destroy and DestroyImmediate make the same call in this stub, unlike Unity, where
		/// Destroy waits until after the current frame's update.
		/// </summary>
		public static void Destroy(Object obj) { Host.Kill(obj); }
		public static void DestroyImmediate(Object obj) { Host.Kill(obj); }

		public static T FindObjectOfType<T>() where T : Object {
			foreach (var go in Host.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.comps) if (!c.destroyed && c is T) return (T)(Object)c;
			return null;
		}

		/// <summary>
		/// This stub only accepts a GameObject and throws InvalidCastException for a component,
		/// unlike Unity, which also clones a component along with its game object.
		/// </summary>
		public static Object Instantiate(Object original) { return Host.Copy((GameObject)original); }
	}

	public sealed class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool active = true;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			objName = name;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (tr.par == null || tr.par.go.activeInHierarchy); } }
		public void SetActive(bool value) {
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			Host.ActiveChanged(this, was);
		}
		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t) {
			if (t == typeof(Transform)) return tr;
			if (t.IsAbstract) { Debug.LogError("AddComponent: " + t.Name + " is abstract"); return null; }
			return Host.Attach(this, t, true);
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t) {
			foreach (var c in comps) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
			// A missing non-abstract component type is added and returned here, unlike Unity,
			// where GetComponent returns null when nothing matches.
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract ? AddComponent(t) : null;
		}
		public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInChildren<T>() {
			var l = new List<T>();
			Collect(this, l);
			return l.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> l) {
			if (!go.activeInHierarchy) return;
			foreach (var c in go.comps) if (!c.destroyed && c is T) l.Add((T)(object)c);
			foreach (var k in go.tr.kids.ToArray()) Collect(k.go, l);
		}

		public void SendMessage(string method) { Host.SendMessage(this, method, null); }
		public void SendMessage(string method, object value) { Host.SendMessage(this, method, value); }

		/// <summary>
		/// When no active object has the name, this stub creates a new one, unlike Unity, which
		/// returns null.
		/// </summary>
		public static GameObject Find(string name) { return Host.FindActive(name) ?? new GameObject(name); }
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string method) { go.SendMessage(method); }
		public void SendMessage(string method, object value) { go.SendMessage(method, value); }
	}

	public class Transform : Component, IEnumerable {
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }

		// World values ignore rotation.
		public Vector3 lossyScale { get { return par == null ? localScale : Mul(par.lossyScale, localScale); } }
		public Vector3 position {
			get { return par == null ? localPosition : par.position + Mul(par.lossyScale, localPosition); }
			set { localPosition = par == null ? value : Div(value - par.position, par.lossyScale); }
		}
		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }

		public void SetParent(Transform p, bool worldPositionStays) {
			if (p == this) return;
			bool was = go.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			if (par != null) par.kids.Remove(this);
			par = p;
			if (p != null) p.kids.Add(this);
			if (worldPositionStays) {
				position = wp;
				localScale = p == null ? ws : Div(ws, p.lossyScale);
			}
			Host.ActiveChanged(go, was);
		}

		// As the scene files would hold them: a missing child is made (active) on first look-up. "a/b" paths work.
		public Transform Find(string n) {
			Transform t = this;
			foreach (var part in n.Split('/')) {
				Transform k = t.kids.Find(c => !c.destroyed && c.go.name == part);
				if (k == null) {
					k = new GameObject(part).tr;
					k.SetParent(t, false);
				}
				t = k;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }
	}

	public class Behaviour : Component {
		internal bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void Invoke(string method, float time) { Host.AddInvoke(this, method, time, -1); }
		public void InvokeRepeating(string method, float time, float repeatRate) { Host.AddInvoke(this, method, time, repeatRate); }
		public void CancelInvoke() { Host.CancelInvoke(this, null); }
		public void CancelInvoke(string method) { Host.CancelInvoke(this, method); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string method) {
			var e = Host.CallMethod(this, method, null, false) as IEnumerator;
			return e == null ? null : Host.StartCoroutine(this, e);
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame, endOfFrame = -1;
		internal double until = double.NaN;
		internal Coroutine child;
	}

	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public class AsyncOperation {
		public bool isDone { get; internal set; }
	}
}
