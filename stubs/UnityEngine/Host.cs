// Plain stand-in for the Unity engine: the player loop, the scene and the host API for start/ and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	public static class Host {
		public static SystemLanguage Language = ParseLanguage(Environment.GetEnvironmentVariable("GAME_LANGUAGE"));
		public static string DataPath = Setting("GAME_DATA_PATH", "savedata");
		public static string CloudPath = Setting("GAME_CLOUD_PATH", "cloud");
		public static List<string> Log = new List<string>();
		public static void Note(string line) { Log.Add(line); Console.Error.WriteLine(line); }
		public static Dictionary<string, long> Scores = new Dictionary<string, long>();
		public static bool QuitRequested { get; internal set; }
		public static string CurrentScene { get; private set; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static List<Rigidbody> bodies = new List<Rigidbody>();
		static List<Collider> colliders = new List<Collider>();
		static List<Animation> animations = new List<Animation>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool touch;
		internal static int frame;
		static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		static bool nextTouch, inFrame, inEndOfFrame;
		static double fixedTime;
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Inv> invokes = new List<Inv>();
		static string nextScene;
		static AsyncOperation nextSceneOp;
		static Stack<Type> filling = new Stack<Type>();

		class Inv { public MonoBehaviour mb; public string method; public double due, rate; }

		static string Setting(string name, string dir) {
			return Environment.GetEnvironmentVariable(name) ?? Path.Combine(Directory.GetCurrentDirectory(), dir);
		}
		static SystemLanguage ParseLanguage(string s) {
			SystemLanguage l;
			return Enum.TryParse(s, true, out l) ? l : SystemLanguage.English;
		}

		public static void RegisterScene(string name, Action builder) { builders[name] = builder; }
		public static void Seed(int seed) { Random.rng = new System.Random(seed); }

		public static void LoadScene(string name) {
			foreach (var go in objects.ToArray()) if (go.tr.par == null) Kill(go);
			CurrentScene = name;
			Action b;
			if (builders.TryGetValue(name, out b)) b(); else Debug.LogError("no such scene: " + name);
		}

		public static void Reset() {
			foreach (var go in objects.ToArray()) if (go.tr.par == null) Kill(go);
			objects.Clear(); scripts.Clear(); bodies.Clear(); colliders.Clear(); animations.Clear(); touching.Clear(); coroutines.Clear(); invokes.Clear();
			keys.Clear(); nextKeys.Clear(); touch = nextTouch = false;
			Time.now = Time.real = fixedTime = 0; Time.timeScale = 1f; Time.deltaTime = 0.02f; frame = 0;
			QuitRequested = false; CurrentScene = null; nextScene = null; nextSceneOp = null;
			Log.Clear(); Scores.Clear();
			Application.bundleIdentifier = Application.FreeId;
			PlayerPrefs.loadedFrom = null;
		}

		public static void PressKey(KeyCode key) { nextKeys.Add(key); }
		public static void Touch() { nextTouch = true; }

		public static void Frames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }

		public static void Frame() {
			frame++;
			inFrame = true;
			var k = keys; keys = nextKeys; nextKeys = k; nextKeys.Clear();
			touch = nextTouch; nextTouch = false;
			// Each frame stands for exactly 0.02 s of real time, unlike the engine, which measures
			// the real frame length; deltaTime is that value scaled, so it is 0 while timeScale is
			// 0.
			double dt = 0.02 * Time.timeScale;
			Time.deltaTime = (float)dt;
			Time.now += dt;
			Time.real += 0.02;
			var list = scripts.ToArray();
			foreach (var mb in list)
				if (Live(mb) && !mb.started) {
					mb.started = true;
					var r = CallMethod(mb, "Start", null, false) as IEnumerator;
					if (r != null) StartCoroutine(mb, r);
				}
			// FixedUpdate and physics run once per 0.02 s of scaled time: once a frame at scale 1, never while paused.
			for (fixedTime += dt; fixedTime > 0.02 - 1e-9; fixedTime -= 0.02) {
				Time.deltaTime = 0.02f;
				foreach (var mb in list) if (Live(mb) && mb.started) CallMethod(mb, "FixedUpdate", null, false);
				foreach (var rb in bodies.ToArray()) if (!rb.destroyed && rb.go.activeInHierarchy) rb.Step();
				Time.deltaTime = (float)dt;
			}
			// Triggers are checked once a frame, apart from the fixed step, so they still fire
			// while timeScale is 0, when the engine's physics and its trigger events stop.
			Triggers();
			foreach (var mb in list) if (Live(mb) && mb.started) CallMethod(mb, "Update", null, false);
			foreach (var a in animations.ToArray()) if (!a.destroyed && a.go.activeInHierarchy) a.Step((float)dt);
			RunCoroutines(false);
			RunInvokes();
			inEndOfFrame = true;
			RunCoroutines(true);
			inEndOfFrame = false;
			if (nextScene != null) {
				string s = nextScene;
				var op = nextSceneOp;
				nextScene = null; nextSceneOp = null;
				LoadScene(s);
				if (op != null) op.isDone = true;
			}
			objects.RemoveAll(o => o.destroyed);
			scripts.RemoveAll(o => o.destroyed);
			bodies.RemoveAll(o => o.destroyed);
			colliders.RemoveAll(o => o.destroyed);
			animations.RemoveAll(o => o.destroyed);
			coroutines.RemoveAll(c => c.done);
			keys.Clear();
			touch = false;
			inFrame = false;
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.on && mb.awoken && mb.go.activeInHierarchy; }

		public static void SetPaused(bool paused) {
			foreach (var mb in scripts.ToArray()) if (Live(mb)) CallMethod(mb, "OnApplicationPause", paused, false);
		}

		public static void Send(string objectName, string method, object arg = null) {
			var go = FindActive(objectName);
			if (go == null) Console.Error.WriteLine("no such object: " + objectName);
			else SendMessage(go, method, arg);
		}

		internal static void LoadLevel(string name, AsyncOperation op) { nextScene = name; nextSceneOp = op; }

		internal static GameObject FindActive(string name) {
			for (int i = 0; i < objects.Count; i++) if (!objects[i].destroyed && objects[i].name == name && objects[i].activeInHierarchy) return objects[i];
			return null;
		}

		// ---- the scene print
		public static string Show(string objectName = null) {
			var sb = new StringBuilder();
			if (objectName == null) {
				foreach (var go in objects.ToArray()) if (!go.destroyed && go.tr.par == null) Print(go, 0, sb);
			} else {
				var go = FindActive(objectName);
				if (go == null) Console.Error.WriteLine("no such object: " + objectName); else Print(go, 0, sb);
			}
			return sb.ToString();
		}

		static void Print(GameObject go, int depth, StringBuilder sb) {
			if (!go.active) return;
			sb.Append(' ', depth * 2).Append(go.name);
			foreach (var c in go.comps) {
				if (c.destroyed || (c is Behaviour && !((Behaviour)c).on)) continue;
				string type = c.GetType().Name;
				if (type == "UILabel") sb.Append(" \"").Append((Member(c, "text") ?? "").ToString().Replace("\n", "\\n")).Append('"');
				else if (type == "UISprite") AppendName(sb, " sprite:", Member(c, "spriteName"));
				else if (type == "UITexture") AppendName(sb, " texture:", Member(c, "mainTexture"));
				else if (c is Renderer && ((Renderer)c).enabled && ((Renderer)c).mat != null) AppendName(sb, " texture:", ((Renderer)c).mat.mainTexture);
			}
			sb.Append('\n');
			foreach (var k in go.tr.kids.ToArray()) Print(k.go, depth + 1, sb);
		}

		static void AppendName(StringBuilder sb, string label, object v) {
			string s = v is Object ? ((Object)v == null ? null : ((Object)v).name) : v as string;
			if (!string.IsNullOrEmpty(s)) sb.Append(label).Append(s);
		}

		static object Member(object o, string n) {
			var f = o.GetType().GetField(n);
			if (f != null) return f.GetValue(o);
			var p = o.GetType().GetProperty(n);
			return p != null ? p.GetValue(o) : null;
		}

		// ---- components and the life cycle
		internal static Component Attach(GameObject go, Type t, bool fill) {
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = go;
			go.comps.Add(c);
			var mb = c as MonoBehaviour;
			if (mb != null) scripts.Add(mb);
			if (c is Rigidbody) bodies.Add((Rigidbody)c);
			if (c is Collider) colliders.Add((Collider)c);
			if (c is Animation) animations.Add((Animation)c);
			if (mb != null && fill) {
				Fill(mb);
				if (go.activeInHierarchy && !mb.destroyed) Wake(mb);
			}
			return c;
		}

		// Stands in for the scene file: each null public GameObject/Transform/component field gets a child named after it.
		static void Fill(MonoBehaviour mb) {
			var t = mb.GetType();
			if (filling.Contains(t)) return;
			filling.Push(t);
			try {
				foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					var ft = f.FieldType;
					// Unlike the engine, where an unassigned field stays null, this fills it. It
					// skips readonly, NonSerialized and already set fields, and also fields of a
					// type being filled further up, which stops endless nesting.
					if (f.IsInitOnly || f.IsNotSerialized || f.GetValue(mb) != null || filling.Contains(ft)) continue;
					if (ft != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour))) continue;
					var child = new GameObject(f.Name);
					if (ft == typeof(GameObject)) child.active = false;
					child.tr.SetParent(mb.transform, false);
					f.SetValue(mb, ft == typeof(GameObject) ? (object)child : ft == typeof(Transform) ? child.tr : child.AddComponent(ft));
				}
			} finally { filling.Pop(); }
		}

		static void Wake(MonoBehaviour mb) {
			mb.awoken = true;
			CallMethod(mb, "Awake", null, false);
		}

		internal static void ActiveChanged(GameObject go, bool was) {
			bool now = go.activeInHierarchy;
			if (was == now) return;
			var list = new List<MonoBehaviour>();
			Gather(go, list);
			foreach (var mb in list) {
				if (mb.destroyed) continue;
				if (!now) StopCoroutines(mb);
				else if (!mb.awoken && mb.go.activeInHierarchy) Wake(mb);
			}
			if (now) foreach (var a in go.GetComponentsInChildren<Animation>()) a.Play();
		}

		// The one trigger rule: two active objects with enabled colliders closer than the sum of their sizes
		// get OnTriggerEnter(the other's collider) on the frame they first overlap.
		static void Triggers() {
			var live = colliders.FindAll(c => !c.destroyed && c.enabled && c.go.activeInHierarchy);
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++) {
					Collider a = live[i], b = live[j];
					// Unlike the engine, neither collider needs a Rigidbody, shape and scale are
					// ignored, and only entry is sent, with no OnTriggerStay or OnTriggerExit. A
					// pair stays touching until it is at least the sum of sizes apart, and can
					// then enter again.
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.size + b.size || !now.Add((a, b)) || touching.Contains((a, b))) continue;
					Enter(a, b);
					Enter(b, a);
				}
			touching = now;
		}

		static void Enter(Collider c, Collider other) {
			if (c.go.activeInHierarchy)
				foreach (var mb in c.go.comps.ToArray()) if (mb is MonoBehaviour && !mb.destroyed) CallMethod(mb, "OnTriggerEnter", other, true);
		}

		static void Gather(GameObject go, List<MonoBehaviour> list) {
			if (!go.active) return;
			foreach (var c in go.comps) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			foreach (var k in go.tr.kids) Gather(k.go, list);
		}

		internal static void Kill(Object obj) {
			if (obj == null) return;
			var go = obj as GameObject;
			if (go != null) {
				foreach (var k in go.tr.kids.ToArray()) Kill(k.go);
				foreach (var c in go.comps.ToArray()) Drop(c);
				if (go.tr.par != null) go.tr.par.kids.Remove(go.tr);
				go.destroyed = true;
			} else if (obj is Component && !(obj is Transform)) {
				Drop((Component)obj);
				((Component)obj).go.comps.Remove((Component)obj);
			} else if (!(obj is Component)) obj.destroyed = true;
		}

		static void Drop(Component c) {
			var mb = c as MonoBehaviour;
			if (mb != null) {
				StopCoroutines(mb);
				CancelInvoke(mb, null);
			}
			c.destroyed = true;
		}

		// ---- Instantiate: a deep copy, references inside the copied tree point to the copies
		internal static GameObject Copy(GameObject go) {
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = CopyTree(go, map);
			copy.objName = go.name + "(Clone)";
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			ActiveChanged(copy, false);
			return copy;
		}

		static GameObject CopyTree(GameObject go, Dictionary<object, object> map) {
			var c = new GameObject(go.name) { active = go.active, tag = go.tag };
			map[go] = c;
			map[go.tr] = c.tr;
			c.tr.localPosition = go.tr.localPosition;
			c.tr.localScale = go.tr.localScale;
			c.tr.localEulerAngles = go.tr.localEulerAngles;
			foreach (var comp in go.comps)
				if (!comp.destroyed && !(comp is Transform)) {
					var n = Attach(c, comp.GetType(), false);
					if (comp is Behaviour) ((Behaviour)n).on = ((Behaviour)comp).on;
					map[comp] = n;
				}
			foreach (var k in go.tr.kids) if (!k.destroyed) CopyTree(k.go, map).tr.SetParent(c.tr, false);
			return c;
		}

		static Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			List<FieldInfo> fields;
			if (!fieldCache.TryGetValue(from.GetType(), out fields)) {
				fields = new List<FieldInfo>();
				for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				fieldCache[from.GetType()] = fields;
			}
			// Unlike the engine's Instantiate, which copies only serialized fields, this copies
			// every instance field, private ones too. Arrays and Lists become new containers,
			// references into the copied tree point at the copies, and any other object is shared
			// with the original.
			foreach (var f in fields) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<object, object> map) {
			object m;
			if (v == null) return null;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			var a = v as Array;
			if (a != null) {
				a = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			var t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) l.Add(Remap(e, map));
				return l;
			}
			return v;
		}

		// ---- methods by name (private ones and base classes too), cached per type
		static Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();

		static MethodInfo FindMethod(Type type, string name, bool withArg) {
			var key = (type, name, withArg);
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.IsGenericMethod && mi.GetParameters().Length <= 1) {
						if (m == null || (mi.GetParameters().Length == 1) == withArg) m = mi;
					}
			return methodCache[key] = m;
		}

		static readonly object missing = new object();

		// Calls the method if the component has it; returns `missing` when it has none. Exceptions are logged like the engine does.
		internal static object CallMethod(Component c, string name, object arg, bool withArg) {
			var m = FindMethod(c.GetType(), name, withArg || arg != null);
			if (m == null) return missing;
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (Exception e) { LogException(e); }
			return null;
		}

		static object Convert(object v, Type t) {
			if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(v)) return v;
			try {
				if (t.IsEnum) return v is string ? Enum.Parse(t, (string)v, true) : Enum.ToObject(t, v);
				return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
			} catch (Exception) { return t.IsValueType ? Activator.CreateInstance(t) : null; }
		}

		internal static void LogException(Exception e) { Console.Error.WriteLine(e); }

		internal static void SendMessage(GameObject go, string method, object arg) {
			bool found = false;
			if (!go.destroyed && go.activeInHierarchy)
				foreach (var c in go.comps.ToArray()) {
					if (c.destroyed || !(c is MonoBehaviour)) continue;
					if (CallMethod(c, method, arg, arg != null) != missing) found = true;
				}
			if (!found) Console.Error.WriteLine("SendMessage " + method + " has no receiver on " + go.name);
		}

		// ---- invokes
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate) {
			invokes.Add(new Inv { mb = mb, method = method, due = Time.now + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method) {
			invokes.RemoveAll(i => i.mb == (object)mb && (method == null || i.method == method));
		}
		// Like the engine, invokes also run while the object is inactive; they end when it is destroyed.
		static void RunInvokes() {
			foreach (var i in invokes.ToArray()) {
				if (!invokes.Contains(i) || i.due > Time.now + 1e-6) continue;
				if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
				if (!i.mb.destroyed) CallMethod(i.mb, i.method, null, false);
			}
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine) {
			if (!mb.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb) {
			foreach (var c in coroutines) if (c.owner == (object)mb) c.done = true;
		}

		static void Step(Coroutine co) {
			if (!co.done) {
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; return; }
				var e = co.routine;
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { LogException(x); co.done = true; return; }
				if (!more) {
					co.done = true;
					foreach (var w in coroutines.ToArray()) if (w.child == co && !w.done) Step(w);
					return;
				}
				object y = e.Current;
				co.frame = frame; co.endOfFrame = -1; co.until = double.NaN; co.child = null;
				if (y is Coroutine) co.child = (Coroutine)y;
				else if (y is WaitForSeconds) co.until = Time.now + ((WaitForSeconds)y).seconds;
				else if (y is WaitForEndOfFrame) co.endOfFrame = inFrame && !inEndOfFrame ? frame : frame + 1;
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame) {
			foreach (var co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				bool ready;
				if (endOfFrame) ready = co.endOfFrame >= 0 && co.endOfFrame <= frame;
				else if (co.endOfFrame >= 0) ready = false;
				else if (co.child != null) ready = co.child.done;
				else if (!double.IsNaN(co.until)) ready = co.frame < frame && co.until <= Time.now + 1e-6;
				else ready = co.frame < frame;
				if (ready) Step(co);
			}
		}
	}
}
