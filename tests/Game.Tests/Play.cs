// Runs the host's scenes frame by frame, as the game runs them, and keeps what the game logs.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static readonly List<string> Log = new List<string>();

	// A fresh engine and empty saves unless the test has put its own saves in first.
	public static void Load(string scene, bool keepPrefs = false)
	{
		Engine.Reset();
		// Setting the file reloads (clears) the saves, so only once: a test's own saves must survive.
		if (Engine.PrefsFile != null)
			Engine.PrefsFile = null;
		if (!keepPrefs)
			PlayerPrefs.DeleteAll();
		Log.Clear();
		Engine.Log = Log.Add;
		Scenes.Build(scene);
		Frames(1);
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			Engine.Step(1f / 60f);
	}

	public static void Wait(float seconds)
	{
		Frames((int)System.Math.Ceiling(seconds * 60f));
	}

	public static GameObject Find(string name)
	{
		GameObject g = Program.Lookup(name);
		Assert.True(g != null, "no object " + name);
		return g;
	}

	public static T One<T>() where T : Object
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	public static T Get<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	// An inspector-wired button: SendMessage to the object.
	public static void Call(string name, string method, object arg = null)
	{
		Find(name).SendMessage(method, arg);
	}

	public static bool Logged(string part)
	{
		return Log.Exists(l => l.Contains(part));
	}
}
