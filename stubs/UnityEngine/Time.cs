// Stand-in for UnityEngine's Time (Unity can't be had here): a simulated clock that Engine.Step advances.
namespace UnityEngine
{
	public static class Time
	{
		// Kept in double so long runs of small steps add up exactly enough for WaitForSeconds.
		internal static double t, fixedT, real;
		internal static float dt, udt;
		internal static int frame;
		internal static bool inFixed;

		public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
		public static float unscaledDeltaTime { get { return udt; } }
		public static float time { get { return (float)(inFixed ? fixedT : t); } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		internal static void Clear()
		{
			t = fixedT = real = 0;
			dt = udt = 0f;
			frame = 0;
			inFixed = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
