// Scene builders: the objects, names, tags, components and field values a scene file would hold.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	public static readonly string[] Names = { "menu", "start_scene", "testlevel" };

	// A scene's own name, compared without regard to case as Unity loads them; null when there is none.
	public static string Find(string name)
	{
		return Array.Find(Names, n => n.Equals(name, StringComparison.OrdinalIgnoreCase));
	}

	// Builds a scene by name and lets Application.LoadLevel come back here.
	public static void Build(string name)
	{
		string scene = Find(name);
		Engine.SceneBuilder = Build;
		if (scene == null)
		{
			Debug.LogError("Scene '" + name + "' couldn't be loaded");
			return;
		}
		Prefabs.Register();
		Engine.LoadScene(scene, scene == "menu" ? (Action)Menu : scene == "start_scene" ? (Action)StartScene : City);
	}

	public static Vector3 V(float x, float y, float z)
	{
		return new Vector3(x, y, z);
	}

	public static GameObject Go(string name, Transform parent, Vector3 pos, params Type[] components)
	{
		GameObject g = new GameObject(name);
		if (parent)
			g.transform.SetParent(parent, false);
		g.transform.localPosition = pos;
		foreach (Type t in components)
			g.AddComponent(t);
		return g;
	}

	public static GameObject Go(string name, Transform parent, params Type[] components)
	{
		return Go(name, parent, Vector3.zero, components);
	}

	public static T Add<T>(GameObject g, Action<T> set = null) where T : Component
	{
		T c = g.AddComponent<T>();
		if (set != null)
			set(c);
		return c;
	}

	public static GameObject Off(GameObject g)
	{
		g.SetActive(false);
		return g;
	}

	// n children named name_0.. each with a T.
	public static T[] Many<T>(Transform parent, string name, int n) where T : Component
	{
		T[] a = new T[n];
		for (int i = 0; i < n; i++)
			a[i] = (T)Make(typeof(T), name + "_" + i, parent);
		return a;
	}

	public static GameObject[] Objects(Transform parent, string name, int n)
	{
		GameObject[] a = new GameObject[n];
		for (int i = 0; i < n; i++)
			a[i] = Go(name + "_" + i, parent);
		return a;
	}

	public static BoxCollider Box(GameObject g, float size, bool trigger)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(size, size, size);
		b.center = new Vector3(0f, size / 2f, 0f);
		b.isTrigger = trigger;
		return b;
	}

	// The inspector's references: every unset public engine-type field (nested serializable classes too) gets a
	// child of parent named after the field; empty sound and sprite arrays get one blank placeholder.
	public static void Fill(object o, Transform parent, params string[] skip)
	{
		foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (Array.IndexOf(skip, f.Name) >= 0 || f.IsDefined(typeof(HideInInspector), true))
				continue;
			Type t = f.FieldType;
			object v = f.GetValue(o);
			if (t.IsArray && Asset(t.GetElementType(), f.Name) != null && ((Array)v).Length == 0)
			{
				Array a = Array.CreateInstance(t.GetElementType(), 1);
				a.SetValue(Asset(t.GetElementType(), f.Name), 0);
				f.SetValue(o, a);
			}
			else if (typeof(Object).IsAssignableFrom(t) && (t.Namespace ?? "").StartsWith("UnityEngine") && !(Object)v)
				f.SetValue(o, Make(t, f.Name, parent));
			else if (v != null && t.IsClass && !t.IsArray && !t.IsGenericType && t.IsSerializable && t.Namespace == null && !typeof(Object).IsAssignableFrom(t))
				Fill(v, parent, skip);
		}
	}

	static object Asset(Type t, string name)
	{
		Object a = t == typeof(AudioClip) ? new AudioClip() : t == typeof(Sprite) ? new Sprite() : t == typeof(Material) ? new Material((Shader)null) : null;
		if (a)
			a.name = name;
		return a;
	}

	// A UI element gets the Animator its clips play on, and a control the Image it tints.
	public static object Make(Type t, string name, Transform parent)
	{
		object asset = Asset(t, name);
		if (asset != null || !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
			return asset;
		GameObject g = Go(name, parent);
		if (t == typeof(GameObject))
			return g;
		if (t == typeof(Transform))
			return g.transform;
		Type make = t == typeof(Renderer) ? typeof(MeshRenderer) : t == typeof(Collider) ? typeof(BoxCollider) : t;
		Component c = g.AddComponent(make);
		if (c is Selectable && !g.GetComponent<Image>())
			g.AddComponent<Image>();
		if (c is Graphic || c is Selectable)
			g.AddComponent<Animator>();
		return c;
	}
}
