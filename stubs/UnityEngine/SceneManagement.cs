// Stand-in for UnityEngine.SceneManagement (Unity can't be had here): the scripts import it; loading goes through Application.LoadLevel.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}
