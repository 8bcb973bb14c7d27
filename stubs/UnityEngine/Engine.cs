// Stand-in for Unity's player loop (Unity can't be had here): the one handle the host and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal sealed class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> all = new List<Component>();
		internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int assetBuild, building;
		internal static string pendingLoad, prefsFile;
		static double fixedAcc;
		static int fixedSteps, eofCount;
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Action<string> Log = Console.WriteLine;
		public static Action<string> SceneBuilder;

		public static string PrefsFile
		{
			get { return prefsFile; }
			set { prefsFile = value; PlayerPrefs.Load(); }
		}

		public static void SavePrefs() { PlayerPrefs.Save(); }
		public static void SetKey(KeyCode k, bool down) { Input.Set(k, down); }
		public static void SetAxis(string name, float v) { Input.axes[name] = v; }
		public static void SetMouse(Vector3 pos, bool button0) { Input.mousePosition = pos; Input.Set(KeyCode.Mouse0, button0); }
		public static void SetTouches(params Touch[] t) { Input.SetTouches(t ?? new Touch[0]); }
		// An inspector-wired call of a scene's UI event (a persistent listener).
		public static void Wire(UnityEngine.Events.UnityEvent e, UnityEngine.Events.UnityAction call) { (e.persistent ?? (e.persistent = new List<Delegate>())).Add(call); }
		public static void Wire<T0>(UnityEngine.Events.UnityEvent<T0> e, UnityEngine.Events.UnityAction<T0> call) { (e.persistent ?? (e.persistent = new List<Delegate>())).Add(call); }

		internal static void Write(string s) { Log?.Invoke(s); }

		static void Report(Exception e)
		{
			// Only the first stack-trace line is logged with the exception, where Unity's console
			// keeps the whole trace.
			string where = e.StackTrace == null ? "" : "\n" + e.StackTrace.Split('\n')[0].Trim();
			Write(e.GetType().Name + ": " + e.Message + where);
		}

		public static void Step(float dt)
		{
			Time.frame++;
			Time.udt = dt;
			Time.real += dt;
			Time.dt = dt * Time.timeScale;
			Time.t += Time.dt;
			Input.BeginFrame();
			RunStarts();
			fixedAcc += Time.dt;
			// Unity caps a frame's time with Time.maximumDeltaTime, which bounds how many fixed
			// steps one frame can run; this loop has no such cap, so a long dt runs every fixed
			// step it holds, e.g. dt 1 with fixedDeltaTime 0.02 gives 50 steps.
			while (Time.fixedDeltaTime > 0f && fixedAcc >= Time.fixedDeltaTime - 1e-7)
			{
				fixedAcc -= Time.fixedDeltaTime;
				Time.fixedT += Time.fixedDeltaTime;
				Time.inFixed = true;
				try
				{
					Each("FixedUpdate", null);
					try { Physics.Simulate(Time.fixedDeltaTime); }
					catch (Exception e) { Report(e); }
					fixedSteps++;
					Resume(Coroutine.Wait.Fixed);
				}
				finally { Time.inFixed = false; }
			}
			Each("Update", null);
			RunInvokes();
			Resume(Coroutine.Wait.Frame);
			foreach (var c in all.ToArray())
			{
				if (c is MonoBehaviour || c.destroyed || c.go.asset || !c.go.activeInHierarchy || (c is Behaviour b && !b.enabledField)) continue;
				try { c.InternalUpdate(); }
				catch (Exception e) { Report(e); }
			}
			// Unity calls OnAnimatorIK only for controller layers with IK Pass set, once per such
			// layer with that layer's index; here each enabled, live Animator calls it once a
			// frame with 0 on every started, enabled script of its own object.
			foreach (var a in new List<Animator>(Live<Animator>()))
				if (a.enabledField)
					foreach (var m in a.go.comps.ToArray())
						if (m is MonoBehaviour mb && Runnable(mb)) Phase(mb, "OnAnimatorIK", 0);
			Each("LateUpdate", null);
			// Unity calls OnGUI several times a frame, once per GUI event such as layout and
			// repaint; here it runs once per step.
			Each("OnGUI", null);
			eofCount++;
			Resume(Coroutine.Wait.EndOfFrame);
			RunDestroys();
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				foreach (var g in objects.ToArray())
					if (!g.asset && !g.destroyed && g.tr.parentT == null) DestroyNow(g);
				LoadScene(name, () =>
				{
					if (SceneBuilder != null) SceneBuilder(name);
					else Write("Error: no scene builder for '" + name + "'");
				});
			}
		}

		public static void Reset()
		{
			foreach (var g in objects.ToArray())
				if (!g.destroyed && g.tr.parentT == null) DestroyNow(g);
			foreach (var g in objects)
			{
				g.destroyed = true;
				foreach (var c in g.comps) c.destroyed = true;
			}
			objects.Clear();
			all.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			Resources.assets.Clear();
			pendingLoad = null;
			fixedAcc = 0;
			fixedSteps = eofCount = assetBuild = building = 0;
			Time.Clear();
			Input.Clear();
			Random.Seed(0);
			Application.loadedLevelName = "";
		}

		public static void LoadScene(string name, Action build)
		{
			Application.loadedLevelName = name;
			building++;
			try { build?.Invoke(); }
			finally { building--; }
			// Scene objects wake in creation order once all of them and their fields are in place.
			foreach (var g in objects.ToArray()) Sync(g);
		}

		public static GameObject Prefab(string path, Action<GameObject> build)
		{
			GameObject root;
			assetBuild++;
			try
			{
				root = path == null ? new GameObject() : new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				build?.Invoke(root);
			}
			finally { assetBuild--; }
			if (path != null) Resources.assets[path] = root;
			return root;
		}

		// A loose asset (a sound, a texture) for Resources.Load(path).
		public static void Asset(string path, Object asset) { Resources.assets[path] = asset; }

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			for (int i = 0; i < objects.Count; i++)
			{
				var g = objects[i];
				if (g.asset || g.destroyed || !g.activeInHierarchy) continue;
				for (int j = 0; j < g.comps.Count; j++)
					if (g.comps[j] is T t && !t.destroyed) yield return t;
			}
		}

		internal static IEnumerable<GameObject> Scene()
		{
			for (int i = 0; i < objects.Count; i++)
			{
				var g = objects[i];
				if (!g.asset && !g.destroyed && g.activeInHierarchy) yield return g;
			}
		}

		internal static T[] Cast<T>(Component[] a) { return Array.ConvertAll(a, c => (T)(object)c); }

		internal static bool Live(GameObject g) { return !g.asset && !g.destroyed && building == 0; }

		static bool Runnable(MonoBehaviour b)
		{
			return b.started && !b.destroyed && b.enabledField && !b.go.asset && b.go.activeInHierarchy;
		}


		static void RunStarts()
		{
			for (bool again = true; again; )
			{
				again = false;
				foreach (var c in all.ToArray())
				{
					if (!(c is MonoBehaviour b) || b.started || !b.awoken || b.destroyed || !b.enabledField || b.go.asset || !b.go.activeInHierarchy) continue;
					b.started = again = true;
					Phase(b, "Start", null);
				}
			}
		}

		static void Each(string name, object arg)
		{
			foreach (var c in all.ToArray())
				if (c is MonoBehaviour b && Runnable(b) && Methods(b.GetType(), name).Length > 0) Phase(b, name, arg);
		}

		// Brings Awake/OnEnable/OnDisable in line with the object's state, as Unity does on every change.
		internal static void Sync(MonoBehaviour b)
		{
			if (b.destroyed || !Live(b.go)) return;
			if (b.go.activeInHierarchy)
			{
				if (!b.awoken)
				{
					b.awoken = true;
					Phase(b, "Awake", null);
					if (b.destroyed || !b.go.activeInHierarchy) return;
				}
				if (b.enabledField && !b.enableCalled) { b.enableCalled = true; Phase(b, "OnEnable", null); }
				else if (!b.enabledField && b.enableCalled) { b.enableCalled = false; Phase(b, "OnDisable", null); }
			}
			else if (b.enableCalled) { b.enableCalled = false; Phase(b, "OnDisable", null); }
		}

		static void Sync(GameObject g)
		{
			if (!Live(g)) return;
			foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b) Sync(b);
			if (!g.activeInHierarchy)
				foreach (var c in g.comps) if (c is MonoBehaviour b) StopAll(b);
		}

		static void SyncTree(GameObject g)
		{
			Sync(g);
			foreach (var t in g.tr.children.ToArray()) SyncTree(t.go);
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			if (Live(g) && was != g.activeInHierarchy) SyncTree(g);
		}

		internal static void Awaken(Component c) { if (c is MonoBehaviour b) Sync(b); }

		internal static void EnabledChanged(MonoBehaviour b) { if (b.awoken) Sync(b); }


		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] r;
			if (methods.TryGetValue((type, name), out r)) return r;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(Declared))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
						&& !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			return methods[(type, name)] = list.ToArray();
		}

		// A one-argument overload that takes the value wins; otherwise the parameterless one, as Unity picks.
		static MethodInfo Pick(Type type, string name, object arg)
		{
			MethodInfo zero = null, one = null;
			foreach (var m in Methods(type, name))
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) { zero = zero ?? m; continue; }
				if (arg != null && Fits(ps[0].ParameterType, arg)) return m;
				one = one ?? m;
			}
			return zero ?? one;
		}

		static bool Fits(Type p, object arg)
		{
			return p.IsInstanceOfType(arg) || (arg is IConvertible && (p.IsPrimitive || p.IsEnum) && !(arg is string));
		}

		static object Convert(Type p, object arg)
		{
			if (arg == null) return p.IsValueType ? Activator.CreateInstance(p) : null;
			if (p.IsInstanceOfType(arg)) return arg;
			if (p.IsEnum) return Enum.ToObject(p, arg);
			return System.Convert.ChangeType(arg, p, CultureInfo.InvariantCulture);
		}

		// Calls a script method by name; false when there is none. An exception is logged, as Unity does.
		internal static bool TryCall(MonoBehaviour b, string name, object arg, out object result)
		{
			result = null;
			var m = Pick(b.GetType(), name, arg);
			if (m == null) return false;
			try
			{
				var ps = m.GetParameters();
				result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, ps.Length == 0 ? null : new[] { Convert(ps[0].ParameterType, arg) }, null);
			}
			catch (Exception e) { Report(e); }
			return true;
		}

		static bool Phase(MonoBehaviour b, string name, object arg)
		{
			object r;
			if (!TryCall(b, name, arg, out r)) return false;
			if (r is IEnumerator e) StartRoutine(b, e, null);
			return true;
		}

		internal static bool Message(GameObject g, string name, object arg)
		{
			if (!g.activeInHierarchy) return false;
			bool got = false;
			foreach (var c in g.comps.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) got |= Phase(b, name, arg);
			return got;
		}

		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.target.destroyed) { invokes.Remove(i); continue; }
				if (Time.t < i.due - 1e-6) continue;
				invokes.Remove(i);
				if (!Phase(i.target, i.method, null))
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}


		internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator r, string method)
		{
			if (r == null) throw new NullReferenceException("routine is null");
			if (b.go.asset || !b.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = b, routine = r, method = method };
			b.routines.Add(c);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			object y;
			try
			{
				if (!c.routine.MoveNext()) { Finish(c); return; }
				y = c.routine.Current;
			}
			catch (Exception e)
			{
				Report(e);
				Finish(c);
				return;
			}
			if (c.done) return;
			c.custom = null;
			c.mark = Time.frame;
			switch (y)
			{
				case WaitForSeconds w:
					c.wait = Coroutine.Wait.Seconds;
					c.until = Time.t + w.seconds;
					break;
				case WaitForFixedUpdate _:
					c.wait = Coroutine.Wait.Fixed;
					c.mark = fixedSteps;
					break;
				case WaitForEndOfFrame _:
					c.wait = Coroutine.Wait.EndOfFrame;
					c.mark = eofCount;
					break;
				case Coroutine child:
					c.wait = child.done ? Coroutine.Wait.Frame : Coroutine.Wait.Child;
					child.waiter = c;
					break;
				case CustomYieldInstruction custom:
					c.wait = Coroutine.Wait.Custom;
					c.custom = custom;
					break;
				case IEnumerator e:
					var n = new Coroutine { owner = c.owner, routine = e, waiter = c };
					c.wait = Coroutine.Wait.Child;
					c.owner.routines.Add(n);
					coroutines.Add(n);
					Advance(n);
					break;
				default:
					c.wait = Coroutine.Wait.Frame;
					break;
			}
		}

		// A parent waiting on a finished routine resumes at once, as in Unity.
		static void Finish(Coroutine c)
		{
			c.done = true;
			c.owner.routines.Remove(c);
			var w = c.waiter;
			if (w != null && !w.done && w.wait == Coroutine.Wait.Child) Advance(w);
		}

		internal static void Stop(Coroutine c)
		{
			c.done = true;
			c.owner.routines.Remove(c);
		}

		static void StopAll(MonoBehaviour b)
		{
			foreach (var c in b.routines) c.done = true;
			b.routines.Clear();
		}

		static bool Ready(Coroutine c, Coroutine.Wait phase)
		{
			switch (c.wait)
			{
				case Coroutine.Wait.Fixed: return phase == c.wait && fixedSteps > c.mark;
				case Coroutine.Wait.EndOfFrame: return phase == c.wait && eofCount > c.mark;
				case Coroutine.Wait.Child: return false;
			}
			if (phase != Coroutine.Wait.Frame || Time.frame <= c.mark) return false;
			if (c.wait == Coroutine.Wait.Seconds) return Time.t >= c.until - 1e-6;
			if (c.wait != Coroutine.Wait.Custom) return true;
			try { return !c.custom.keepWaiting; }
			catch (Exception e) { Report(e); return true; }
		}

		static void Resume(Coroutine.Wait phase)
		{
			foreach (var c in coroutines.ToArray())
				if (!c.done && Ready(c, phase)) Advance(c);
			coroutines.RemoveAll(c => c.done);
		}


		static void RunDestroys()
		{
			var due = pendingDestroys.FindAll(p => p.Value <= Time.t + 1e-6);
			pendingDestroys.RemoveAll(p => p.Value <= Time.t + 1e-6);
			foreach (var p in due) DestroyNow(p.Key);
			all.RemoveAll(c => c.destroyed);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.dying) return;
				var list = new List<GameObject>();
				Gather(g, list);
				foreach (var x in list) x.dying = true;
				foreach (var x in list)
					foreach (var c in x.comps.ToArray())
						if (c is MonoBehaviour b && b.enableCalled) { b.enableCalled = false; Phase(b, "OnDisable", null); }
				foreach (var x in list)
					foreach (var c in x.comps.ToArray())
						if (c is MonoBehaviour b && b.awoken && !b.destroyed) Phase(b, "OnDestroy", null);
				g.tr.parentT?.children.Remove(g.tr);
				foreach (var x in list)
				{
					foreach (var c in x.comps) Kill(c);
					x.destroyed = true;
				}
				objects.RemoveAll(x => x.destroyed);
			}
			else if (o is Transform)
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour b)
				{
					if (b.enableCalled) { b.enableCalled = false; Phase(b, "OnDisable", null); }
					if (b.awoken) Phase(b, "OnDestroy", null);
				}
				c.go.comps.Remove(c);
				Kill(c);
			}
			else o.destroyed = true;
		}

		static void Gather(GameObject g, List<GameObject> list)
		{
			list.Add(g);
			foreach (var t in g.tr.children) Gather(t.go, list);
		}

		static void Kill(Component c)
		{
			if (c is MonoBehaviour b)
			{
				StopAll(b);
				invokes.RemoveAll(i => i.target == (object)b);
			}
			c.destroyed = true;
		}


		internal static Object Clone(Object original, bool pose, Vector3 pos, Quaternion rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.go;
			if (src == null) return original.CloneShallow();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root;
			building++;
			try
			{
				root = CloneTree(src, null, map, pairs);
				foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
				root.name = src.name + "(Clone)";
				root.tr.position = pose ? pos : src.tr.position;
				root.tr.rotation = pose ? rot : src.tr.rotation;
			}
			finally { building--; }
			if (Live(root)) SyncTree(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var g = new GameObject(src.name);
			g.tag = src.tag;
			g.layer = src.layer;
			g.activeSelfField = src.activeSelfField;
			if (src.tr is RectTransform rt)
			{
				g.tr.SwapFor(new RectTransform { anchoredPosition = rt.anchoredPosition, sizeDelta = rt.sizeDelta });
			}
			g.tr.CopyLocal(src.tr);
			if (parent != null)
			{
				g.tr.parentT = parent;
				parent.children.Add(g.tr);
			}
			map[src] = g;
			map[src.tr] = g.tr;
			foreach (var c in src.comps)
			{
				if (c is Transform || c.destroyed) continue;
				var n = g.AddRaw(c.GetType());
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (var t in src.tr.children) CloneTree(t.go, g.tr, map, pairs);
			return g;
		}

		// Scripts copy what Unity serializes; built-in stand-ins copy all their state.
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			bool script = src is MonoBehaviour;
			for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(Declared))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (script && !Serialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
			if (src is Behaviour b) ((Behaviour)dst).enabledField = b.enabledField;
		}

		static bool Serialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && SerializedType(f.FieldType);
		}

		static bool SerializedType(Type t)
		{
			// Unity does not serialize nested containers such as jagged arrays or lists of lists;
			// this check lets them through, so such script fields count as serialized here for
			// copying and defaults.
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializedType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializedType(t.GetGenericArguments()[0]);
			// Any struct passes here, whereas Unity serializes a custom struct only when it is
			// marked [Serializable].
			return t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || UserClass(t);
		}

		static bool UserClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o)
			{
				object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			var t = v.GetType();
			if (t.IsValueType || v is string || v is Delegate || depth > 8) return v;
			if (v is Array a)
			{
				if (a.Rank != 1) return a.Clone();
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && v is IList l)
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (var x in l) n.Add(CopyValue(x, map, depth + 1));
				return n;
			}
			if (t.IsGenericType && v is IDictionary d)
			{
				var n = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in d) n[e.Key] = CopyValue(e.Value, map, depth + 1);
				return n;
			}
			if (!UserClass(t)) return v;
			var copy = New(t);
			for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (var f in bt.GetFields(Declared))
					if (Serialized(f) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
			return copy;
		}

		// Unity's serialized defaults for a new component: empty arrays and lists, "" strings, [Serializable] instances.
		internal static void Defaults(object o, int depth)
		{
			if (depth > 7) return;
			for (var t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Declared))
				{
					if (!Serialized(f)) continue;
					var ft = f.FieldType;
					var v = f.GetValue(o);
					if (v == null)
					{
						if (ft == typeof(string)) f.SetValue(o, "");
						else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
						else if (ft.IsGenericType) f.SetValue(o, Activator.CreateInstance(ft));
						else if (UserClass(ft)) { var n = New(ft); Defaults(n, depth + 1); f.SetValue(o, n); }
					}
					else if (UserClass(ft)) Defaults(v, depth + 1);
				}
		}
	}
}
