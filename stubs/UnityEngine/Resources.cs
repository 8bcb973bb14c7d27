// Stand-in for UnityEngine's Resources (Unity can't be had here): prefabs and assets the host registers with Engine.Prefab and Engine.Asset.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object a;
			return assets.TryGetValue(path, out a) && a ? a : null;
		}

		// Assets are plain objects here; nothing to release.
		public static void UnloadUnusedAssets() { }
	}
}
