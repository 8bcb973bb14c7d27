// Stand-in for UnityEngine's Resources (Unity can't be had here): prefabs the host registers with Engine.Prefab.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

		public static Object Load(string path)
		{
			GameObject g;
			return assets.TryGetValue(path, out g) && g ? g : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			var g = Load(path) as GameObject;
			return g == null ? null : g as T ?? g.GetComponent(typeof(T)) as T;
		}

		// Assets are plain objects here; nothing to release.
		public static void UnloadUnusedAssets() { }
	}
}
