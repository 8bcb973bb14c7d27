// Stand-in for UnityEngine's GameObject (Unity can't be had here): components, tags, layers, activation, Find*.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the object's Transform as the first entry of its component list and registers the
	/// object with Engine when it is built. Component lookups scan that list, the child lookups
	/// also walk the Transform children, and the Find methods scan Engine.Scene().
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool activeSelfField = true, asset, dying;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			asset = Engine.assetBuild > 0;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
			Engine.objects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components) AddComponent(t);
		}

		internal void Check()
		{
			if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
		}

		public Transform transform { get { Check(); return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// This stub reads a destroyed object without calling Check, and activeInHierarchy gives
		/// false for it, unlike Unity, which throws MissingReferenceException.
		/// </summary>
		public bool activeSelf { get { return activeSelfField; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelfField && (tr.parentT == null || tr.parentT.go.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			Check();
			if (value == activeSelfField) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			Engine.ActiveChanged(this, was);
		}

		// Unity 4's shortcut properties.
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Check();
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { r.m_Type0, r.m_Type1 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(tr is RectTransform)) tr.SwapFor(new RectTransform());
				return type.IsInstanceOfType(tr) ? tr : null;
			}
			var c = AddRaw(type);
			Engine.Defaults(c, 0);
			if (Engine.Live(this) && activeInHierarchy) Engine.Awaken(c);
			return c;
		}

		internal Component AddRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			Engine.all.Add(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			Check();
			foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			Check();
			foreach (var c in comps) if (c.GetType().Name == type) return c;
			return null;
		}

		public T[] GetComponents<T>() { return Engine.Cast<T>(GetComponents(typeof(T))); }

		public Component[] GetComponents(Type type)
		{
			Check();
			return comps.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component GetComponentInChildren(Type type)
		{
			var all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			Check();
			var list = new List<Component>();
			Collect(this, type, includeInactive, list);
			return list.ToArray();
		}

		static void Collect(GameObject g, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			foreach (var c in g.comps) if (type.IsInstanceOfType(c)) list.Add(c);
			foreach (var ch in g.tr.children) Collect(ch.go, type, includeInactive, list);
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		public Component GetComponentInParent(Type type)
		{
			Check();
			for (var t = tr; t != null; t = t.parentT)
			{
				if (!t.go.activeInHierarchy) continue;
				var c = t.go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Check();
			if (!Engine.Message(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				bool rooted = name.StartsWith("/");
				string p = name.TrimStart('/');
				int cut = p.IndexOf('/');
				string first = cut < 0 ? p : p.Substring(0, cut);
				foreach (var g in Engine.Scene())
				{
					if (g.name != first || (rooted && g.tr.parentT != null)) continue;
					var t = cut < 0 ? g.tr : g.tr.Find(p.Substring(cut + 1));
					if (t != null && t.go.activeInHierarchy) return t.go;
				}
				return null;
			}
			foreach (var g in Engine.Scene()) if (g.name == name) return g;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			foreach (var g in Engine.Scene()) if (g.tag == tag) return g;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (var g in Engine.Scene()) if (g.tag == tag) list.Add(g);
			return list.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
