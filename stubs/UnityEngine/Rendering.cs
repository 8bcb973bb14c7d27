// Stand-in for UnityEngine's renderers, materials, textures, cameras and immediate-mode drawing (Unity can't be had here): nothing is drawn, they keep what they are told.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		internal Renderer owner;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			name = source.name;
		}
	}

	public class Texture : Object
	{
	}

	public class RenderTexture : Texture
	{
	}

	public class Sprite : Object
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[1];

		// Reading material(s) gives this renderer its own copies, as Unity does, so changing a
		// colour never reaches the shared asset or other renderers.
		Material Own(int i)
		{
			if (shared[i] != null && shared[i].owner != this)
				shared[i] = new Material(shared[i]) { owner = this };
			return shared[i];
		}

		public Material material
		{
			get { return shared.Length > 0 ? Own(0) : null; }
			set
			{
				if (shared.Length == 0)
					shared = new Material[1];
				shared[0] = value;
			}
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < shared.Length; i++)
					Own(i);
				return (Material[])shared.Clone();
			}
			set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> positions = new List<Vector3>();
		Color startColor = Color.white, endColor = Color.white;

		public void SetVertexCount(int count)
		{
			while (positions.Count < count)
				positions.Add(Vector3.zero);
			positions.RemoveRange(count, positions.Count - count);
		}

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	// Legacy particles: emit is the on/off switch, Emit() a burst; only the count of bursts is kept.
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public int particleCount;

		public void Emit() { particleCount++; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Live<Camera>())
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}

		// A perspective ray through a pixel of this camera's viewport on the screen.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float w = rect.width * Screen.width, h = rect.height * Screen.height;
			float x = (position.x - rect.x * Screen.width) / w * 2f - 1f;
			float y = (position.y - rect.y * Screen.height) / h * 2f - 1f;
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3(x * tan * w / h, y * tan, 1f);
			Vector3 dir = transform.rotation * local;
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}
	}

	public enum EventType { Repaint = 7 }

	public class Event
	{
		public EventType type;

		// The engine runs a single OnGUI pass per frame, the one that paints.
		public static Event current
		{
			get { return new Event { type = EventType.Repaint }; }
		}
	}

	public static class Graphics
	{
		internal static Rect lastRect;
		internal static Texture lastTexture;

		public static void DrawTexture(Rect screenRect, Texture texture, Material mat = null)
		{
			lastRect = screenRect;
			lastTexture = texture;
		}
	}

	public static class GUIUtility
	{
		internal static float rotation;
		internal static Vector2 pivot;

		// Unity resets the GUI matrix before each OnGUI, so only the latest rotation matters.
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			rotation = angle;
			pivot = pivotPoint;
		}
	}

	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
