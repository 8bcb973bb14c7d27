// Stand-in for UnityEngine's Application (Unity can't be had here): level loading through the host, OpenURL printed.
namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// As in Unity, the load happens at the end of the frame.
		public static void LoadLevel(string name) { Engine.pendingLoad = name; }

		public static void OpenURL(string url) { Engine.Write("OpenURL: " + url); }
	}
}
