// The host: builds a scene, then reads commands from standard input and prints what the game logs and what changed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// One simulated frame of 1/60 s; wait turns seconds into a count of these frames.
	/// </summary>
	const float Frame = 1f / 60f;
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>
	/// "--prefs FILE" sets the prefs file, and the first word without a dash is the scene. A second
	/// scene word, an unknown flag or a trailing "--prefs" clears the scene, so usage is printed:
	/// "Host City extra" exits with 2.
	/// </summary>
	public static int Main(string[] args)
	{
		string prefs = "game.prefs", scene = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length)
				prefs = args[++i];
			else if (scene == null && !args[i].StartsWith("-"))
				scene = args[i];
			else
				scene = null;
		}
		if (scene == null || Scenes.Find(scene) == null)
		{
			Console.Error.WriteLine("usage: Host [--prefs FILE] SCENE   (SCENE: " + string.Join(", ", Scenes.Names) + ")");
			return 2;
		}
		// A fresh engine seeds Random as the tests' runs do, so a session plays the same every time.
		Engine.Reset();
		Engine.Log = s => Console.WriteLine("log: " + s);
		Engine.PrefsFile = Path.GetFullPath(prefs);
		Scenes.Build(scene);
		// The baseline snapshot is taken after one frame, so what start-up builds is never
		// reported as a change made by the first command.
		Engine.Step(Frame);
		var before = Snap();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// '#' starts a comment anywhere on a line. A line that is empty after stripping is
			// skipped with no echo and no diff.
			int hash = line.IndexOf('#');
			line = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
			if (line.Length == 0)
				continue;
			Console.WriteLine("> " + line);
			// A failing command prints an error and the session goes on. The diff still runs, so
			// whatever the command changed before throwing is shown.
			try
			{
				Run(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries), line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			var now = Snap();
			Diff(before, now);
			before = now;
		}
		// Prefs are saved only once standard input ends.
		Engine.SavePrefs();
		return 0;
	}

	static void Run(string[] a, string line)
	{
		switch (a[0])
		{
			case "wait":
				// Seconds are rounded to whole frames: 0.5 gives 30 frames, 0.01 gives round(0.6)
				// = 1, and 0.005 gives 0.
				int frames = (int)Math.Round(Num(a, 1) / Frame);
				for (int i = 0; i < frames; i++)
					Engine.Step(Frame);
				break;
			case "call":
				GameObject target = Find(a, 1);
				// The object is looked up first, so a bad name reports "no object" even when the
				// method is missing. The words after the method are joined and typed by Arg.
				if (a.Length < 3)
					throw new Exception("call OBJECT METHOD [ARG]");
				if (a.Length > 3)
					target.SendMessage(a[2], Arg(string.Join(" ", a.Skip(3))));
				else
					target.SendMessage(a[2]);
				break;
			case "click":
				Button b = Find(a, 1).GetComponent<Button>();
				if (!b)
					throw new Exception(a[1] + " has no Button");
				// A player can't tap a hidden button.
				if (b.gameObject.activeInHierarchy)
					b.onClick.Invoke();
				else
					Console.WriteLine(a[1] + " is hidden");
				break;
			case "text":
				Text t = Find(a, 1).GetComponent<Text>();
				if (!t)
					throw new Exception(a[1] + " has no Text");
				t.text = Rest(line, 2);
				break;
			case "key":
			case "keyup":
				KeyCode k;
				if (a.Length < 2 || !Enum.TryParse(a[1], true, out k))
					throw new Exception("unknown key " + (a.Length > 1 ? a[1] : ""));
				// "key" presses and "keyup" releases. Names parse case-insensitively: "key space"
				// gives KeyCode.Space.
				Engine.SetKey(k, a[0] == "key");
				break;
			case "axis":
				if (a.Length < 3)
					throw new Exception("axis NAME VALUE");
				// Axis names may have spaces (Mouse X): every word but the last is the name.
				Engine.SetAxis(string.Join(" ", a.Skip(1).Take(a.Length - 2)), Num(a, a.Length - 1));
				break;
			case "touch":
				// Android is the platform, so cars are driven by touching the screen's pedal and steering zones.
				if (a.Length < 3)
					Engine.SetTouches();
				else
					Engine.SetTouches(new Touch { position = new Vector2(Num(a, 1), Num(a, 2)), phase = TouchPhase.Stationary });
				break;
			case "mouse":
				// Moves the pointer and keeps the left button's current state.
				Engine.SetMouse(new Vector3(Num(a, 1), Num(a, 2), 0f), Input.GetMouseButton(0));
				break;
			case "move":
				Find(a, 1).transform.position = new Vector3(Num(a, 2), Num(a, 3), Num(a, 4));
				break;
			case "show":
				Show(Find(a, 1));
				break;
			case "get":
				// With the object "-", the echo leaves out the object name. Too few words print
				// the usage line instead of throwing.
				Console.WriteLine(a.Length < 3 ? "get OBJECT COMPONENT.MEMBER" : (a[1] == "-" ? "" : a[1] + " ") + a[2] + " = " + Format(Get(a[1], a[2])));
				break;
			case "set":
				// Inspector edits a real player makes by hand: a slider dragged, a toggle ticked.
				if (a.Length < 4)
					throw new Exception("set OBJECT COMPONENT.MEMBER VALUE");
				Set(a[1], a[2], Rest(line, 3));
				break;
			case "prefs":
				// Only keys that exist are listed, each read as an int.
				Console.WriteLine(string.Join(" ", Keys().Where(PlayerPrefs.HasKey).Select(key => key + "=" + PlayerPrefs.GetInt(key))));
				break;
			default:
				throw new Exception("unknown command " + a[0]);
		}
	}

	// PlayerPrefs can't list its keys, so the game's own keys are asked for one by one.
	static IEnumerable<string> Keys()
	{
		// 14 plain keys, plus buy_gun_0 to 7, ammunition_GUN_ and CLIP_GUN_ 1 to 7, and
		// active_game_0 to 3: 40 keys in all.
		string[] plain = { "pl_m", "medicine", "language", "First_run", "Sound", "slider_traffic_density_value", "slider_distance_renderer_value",
			"MissionNumber", "MissionPoint", "MissionTime", "Miss_State", "study", "isRating", "buy_big_house" };
		return plain.Concat(Enumerable.Range(0, 8).Select(i => "buy_gun_" + i))
			.Concat(Enumerable.Range(1, 7).SelectMany(i => new[] { "ammunition_GUN_" + i, "CLIP_GUN_" + i }))
			.Concat(Enumerable.Range(0, 4).Select(i => "active_game_" + i));
	}

	static float Num(string[] a, int i)
	{
		float f;
		// Invariant culture makes "0.5" parse the same in any locale. A missing or unparsable word
		// throws with the whole command in the message.
		if (a.Length <= i || !float.TryParse(a[i], NumberStyles.Float, Inv, out f))
			throw new Exception("a number is missing in '" + string.Join(" ", a) + "'");
		return f;
	}

	static object Arg(string s)
	{
		int i;
		float f;
		// int is tried before float, so "3" reaches a receiver as an int, "3.5" as a float, and
		// anything else as a string.
		if (int.TryParse(s, NumberStyles.Integer, Inv, out i))
			return i;
		if (float.TryParse(s, NumberStyles.Float, Inv, out f))
			return f;
		return s;
	}

	static string Rest(string line, int words)
	{
		string s = line;
		for (int i = 0; i < words; i++)
			s = s.TrimStart().Substring(s.TrimStart().IndexOfAny(new[] { ' ', '\t' }) + 1);
		return s.Trim();
	}

	// Active objects by name or path as GameObject.Find has them, else an inactive child of an active one.
	static GameObject Find(string[] a, int i)
	{
		if (a.Length <= i)
			throw new Exception("an object name is missing");
		GameObject g = Lookup(a[i]);
		if (!g)
			throw new Exception("no object " + a[i]);
		return g;
	}

	/// <summary>
	/// GameObject.Find sees active objects only. The fallback scans the direct children of every
	/// active transform, so an inactive object is found only if its parent is active, and only by
	/// plain name. With duplicate names, the first match wins.
	/// </summary>
	public static GameObject Lookup(string name)
	{
		GameObject g = GameObject.Find(name);
		if (g)
			return g;
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
			foreach (Transform c in t)
				if (c.name == name)
					return c.gameObject;
		return null;
	}

	static void Show(GameObject g)
	{
		string s = g.name + " active=" + g.activeInHierarchy + " pos=" + V(g.transform.position);
		if (g.tag != "Untagged")
			s += " tag=" + g.tag;
		Text tx = g.GetComponent<Text>();
		Image im = g.GetComponent<Image>();
		Slider sl = g.GetComponent<Slider>();
		Toggle tg = g.GetComponent<Toggle>();
		if (tx)
			s += " text=\"" + tx.text + "\" alpha=" + tx.color.a.ToString("0.##", Inv);
		if (im)
			s += " fill=" + im.fillAmount.ToString("0.###", Inv);
		if (sl)
			s += " value=" + sl.value.ToString("0.###", Inv);
		if (tg)
			s += " isOn=" + tg.isOn;
		// Lists component type names in GetComponents order.
		s += " [" + string.Join(", ", g.GetComponents<Component>().Select(c => c.GetType().Name)) + "]";
		Console.WriteLine(s);
	}

	static string V(Vector3 v)
	{
		return "(" + v.x.ToString("0.##", Inv) + ", " + v.y.ToString("0.##", Inv) + ", " + v.z.ToString("0.##", Inv) + ")";
	}

	// COMPONENT.MEMBER[.MEMBER...]; OBJECT "-" reads a static member of the type.
	public static object Get(string objectName, string path)
	{
		// The first part names a component type, or "GameObject" for the object itself. Each later
		// part is a field or property of the previous value's runtime type: "Menu
		// UI_Menu.Panel_Bank" reads that field of the Menu object's UI_Menu.
		string[] parts = path.Split('.');
		object cur;
		Type type;
		if (objectName == "-")
		{
			type = FindType(parts[0]);
			cur = null;
		}
		else
		{
			GameObject g = Lookup(objectName);
			if (!g)
				throw new Exception("no object " + objectName);
			Component c = parts[0] == "GameObject" ? null : g.GetComponent(parts[0]);
			if (parts[0] != "GameObject" && !c)
				throw new Exception(objectName + " has no " + parts[0]);
			cur = parts[0] == "GameObject" ? (object)g : c;
			type = cur.GetType();
		}
		if (type == null)
			throw new Exception("no type " + parts[0]);
		for (int i = 1; i < parts.Length; i++)
		{
			MemberInfo m = Member(type, parts[i]);
			if (m == null)
				throw new Exception(type.Name + " has no member " + parts[i]);
			cur = m is FieldInfo f ? f.GetValue(cur) : ((PropertyInfo)m).GetValue(cur);
			// A null in the middle of the path stops with an error; a null final value is returned
			// and prints as "null".
			if (cur == null && i < parts.Length - 1)
				throw new Exception(parts[i] + " is null");
			type = cur == null ? null : cur.GetType();
		}
		return cur;
	}

	// A field or property by name, private ones of base classes included.
	static MemberInfo Member(Type type, string name)
	{
		// FlattenHierarchy doesn't reach private members declared on base types, hence the walk up
		// BaseType. At each level a field is tried before a property.
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
		for (Type t = type; t != null; t = t.BaseType)
		{
			MemberInfo m = (MemberInfo)t.GetField(name, all) ?? t.GetProperty(name, all);
			if (m != null)
				return m;
		}
		return null;
	}

	static void Set(string objectName, string path, string value)
	{
		int dot = path.LastIndexOf('.');
		if (dot < 0)
			throw new Exception("set OBJECT COMPONENT.MEMBER VALUE");
		// Every member but the last is resolved through Get. With "-", the part before the last
		// dot must be a type name: "set - Time.timeScale 0.5" looks up Time, then timeScale.
		object owner = objectName == "-" ? null : Get(objectName, path.Substring(0, dot));
		if (owner == null && objectName != "-")
			throw new Exception(path.Substring(0, dot) + " is null");
		Type type = owner != null ? owner.GetType() : FindType(path.Substring(0, dot));
		MemberInfo m = type == null ? null : Member(type, path.Substring(dot + 1));
		if (m == null)
			throw new Exception("no member " + path);
		FieldInfo f = m as FieldInfo;
		PropertyInfo p = m as PropertyInfo;
		Type t = f != null ? f.FieldType : p.PropertyType;
		// The literal "null" gives null, GameObjects are found by name, and components are found
		// by object name and then type. Enums parse case-insensitively; anything else goes through
		// ChangeType, so "0.5" becomes a float and "true" a bool.
		object v = value == "null" ? null
			: t == typeof(GameObject) ? Lookup(value)
			: typeof(Component).IsAssignableFrom(t) ? (object)Lookup(value)?.GetComponent(t)
			: t.IsEnum ? Enum.Parse(t, value, true)
			: Convert.ChangeType(value, t, Inv);
		if (f != null)
			f.SetValue(owner, v);
		else
			p.SetValue(owner, v);
	}

	static Type FindType(string name)
	{
		// The game's assembly is searched before UnityEngine's. The first type whose simple name
		// matches wins, and namespaces are ignored.
		foreach (Assembly asm in new[] { typeof(UI_element).Assembly, typeof(GameObject).Assembly })
			foreach (Type t in asm.GetTypes())
				if (t.Name == name)
					return t;
		return null;
	}

	public static string Format(object v)
	{
		// Unity objects are checked before null, so a destroyed one prints "null" through Unity's
		// bool test.
		if (v is Object)
			return (Object)v ? ((Object)v).name : "null";
		if (v == null)
			return "null";
		if (v is float || v is double)
			return ((IFormattable)v).ToString("0.###", Inv);
		if (v is Vector3)
			return V((Vector3)v);
		// Strings are excluded because they enumerate as chars; other collections print their
		// items recursively inside brackets.
		if (v is IEnumerable && !(v is string))
			return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Select(Format)) + "]";
		return Convert.ToString(v, Inv);
	}

	// Every active object's path with its text, to tell what a command changed.
	static Dictionary<string, string> Snap()
	{
		// Keys are full hierarchy paths, so objects with the same path share one entry and the
		// last one wins. Objects without a Text map to null.
		var d = new Dictionary<string, string>();
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
		{
			string p = t.name;
			for (Transform u = t.parent; u; u = u.parent)
				p = u.name + "/" + p;
			Text tx = t.GetComponent<Text>();
			d[p] = tx ? tx.text : null;
		}
		return d;
	}

	static void Diff(Dictionary<string, string> a, Dictionary<string, string> b)
	{
		var lines = new List<string>();
		foreach (var kv in b)
		{
			string old;
			// "+" marks a new path, two spaces a changed text and "-" a path gone.
			// FindObjectsOfType sees only active objects, so a deactivated object also shows as
			// "-".
			if (!a.TryGetValue(kv.Key, out old))
				lines.Add("+ " + kv.Key + (kv.Value != null ? " \"" + kv.Value + "\"" : ""));
			else if (old != kv.Value)
				lines.Add("  " + kv.Key + " \"" + kv.Value + "\"");
		}
		foreach (var kv in a)
			if (!b.ContainsKey(kv.Key))
				lines.Add("- " + kv.Key);
		// Output is capped at 40 lines, followed by a count of the rest.
		const int max = 40;
		foreach (string l in lines.Take(max))
			Console.WriteLine(l);
		if (lines.Count > max)
			Console.WriteLine("  ... " + (lines.Count - max) + " more changes");
	}
}
