// Stand-in for UnityEngine's Object (Unity can't be had here): names, destroyed-equals-null, Instantiate, Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string m_name = "";

		public string name
		{
			get { return this is Component c ? c.go.name : m_name; }
			set { if (this is Component c) c.go.name = value; else m_name = value; }
		}


		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// As in Unity, a destroyed object compares equal to null.
		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return id; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.t + t));
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, false, Vector3.zero, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, true, position, rotation);
		}

		internal Object CloneShallow()
		{
			var o = (Object)MemberwiseClone();
			o.id = ++nextId;
			o.m_name = m_name + "(Clone)";
			return o;
		}

		public static Object FindObjectOfType(Type type)
		{
			// Only live components are searched, so a GameObject type finds nothing here, unlike
			// Unity, whose FindObjectOfType also returns active GameObjects.
			foreach (var c in Engine.Live<Component>()) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var c in Engine.Live<Component>()) if (type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}
