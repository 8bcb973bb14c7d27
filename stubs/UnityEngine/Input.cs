// Stand-in for UnityEngine's Input, KeyCode, Touch and Screen (Unity can't be had here): state the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keys, axes, touches and the mouse position are set by the host between frames, and
	/// BeginFrame turns new presses into one frame of GetKeyDown.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		LeftShift = 304,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), downNext = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Touch[] touchList = new Touch[0];
		static int liftedAt = -1;
		public static Vector3 mousePosition { get; internal set; }

		internal static void Set(KeyCode k, bool pressed)
		{
			if (pressed == held.Contains(k)) return;
			if (pressed) { held.Add(k); downNext.Add(k); }
			else held.Remove(k);
		}

		// A press set between frames counts as "down" during the next frame only.
		internal static void BeginFrame()
		{
			down.Clear(); down.UnionWith(downNext); downNext.Clear();
			if (liftedAt >= 0 && Time.frame > liftedAt) { touchList = new Touch[0]; liftedAt = -1; }
		}

		// No touches lifts the fingers: as on a phone, they are reported once more, with phase Ended, in the next frame.
		internal static void SetTouches(Touch[] t)
		{
			liftedAt = t.Length > 0 ? -1 : Time.frame + 1;
			touchList = t.Length > 0 ? t : System.Array.ConvertAll(touchList, l => new Touch { position = l.position, phase = TouchPhase.Ended });
		}

		internal static void Clear()
		{
			held.Clear(); down.Clear(); downNext.Clear();
			axes.Clear();
			touchList = new Touch[0];
			liftedAt = -1;
			mousePosition = Vector3.zero;
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }

		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size here is fixed at 1920 by 1080, while Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}
}
