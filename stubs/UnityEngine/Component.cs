// Stand-in for UnityEngine's Component and Behaviour (Unity can't be had here).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		internal void Check()
		{
			if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		public GameObject gameObject { get { Check(); return go; } }
		public Transform transform { get { Check(); return go.tr; } }
		/// <summary>
		/// Unlike Unity, which throws MissingReferenceException when a destroyed component's tag is
		/// read, set or compared, tag here and CompareTag below skip Check and go on using the
		/// object.
		/// </summary>
		public string tag { get { return go.tag; } set { go.tag = value; } }

		// Per-frame work of built-in components (nav agents, UI fades); the engine step calls it.
		internal virtual void InternalUpdate() { }

		public bool CompareTag(string tag) { return go.tag == tag; }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }

		// Unity 4's shortcut properties.
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (value == enabledField) return;
				enabledField = value;
				if (this is MonoBehaviour m) Engine.EnabledChanged(m);
			}
		}
	}
}
