// Stand-in for UnityEngine.Events (Unity can't be had here): events holding runtime and inspector-wired listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		// Runtime listeners are not serialized in Unity, so a copied event starts without them.
		[NonSerialized] List<Delegate> listeners;
		// Calls wired in the inspector (Engine.Wire): Unity runs them first, and RemoveAllListeners leaves them.
		[NonSerialized] internal List<Delegate> persistent;

		internal List<Delegate> Listeners { get { return listeners ?? (listeners = new List<Delegate>()); } }

		// A copy, so a listener may add or remove listeners while being called.
		internal Delegate[] Calls()
		{
			List<Delegate> all = new List<Delegate>();
			if (persistent != null)
				all.AddRange(persistent);
			all.AddRange(Listeners);
			return all.ToArray();
		}

		public void RemoveAllListeners() { Listeners.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction a in Calls())
				a();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Listeners.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> a in Calls())
				a(arg0);
		}
	}
}
