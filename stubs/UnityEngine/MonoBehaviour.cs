// Stand-in for UnityEngine's MonoBehaviour (Unity can't be had here): coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Starts and stops coroutines and schedules Invoke calls by handing them to Engine, which
	/// keeps the running routines and the pending calls with their due times.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enableCalled, started;
		internal readonly List<Coroutine> routines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r;
			Engine.TryCall(this, methodName, value, out r);
			if (!(r is IEnumerator))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartRoutine(this, (IEnumerator)r, methodName);
		}

		// By name, only runs started by name are reached, as in Unity.
		public void StopCoroutine(string methodName)
		{
			foreach (var c in routines.ToArray()) if (c.method == methodName) Engine.Stop(c);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in routines.ToArray()) if (c.routine == routine) Engine.Stop(c);
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.Stop(routine); }

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.t + time });
		}

		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == (object)this); }

		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == (object)this && i.method == methodName); }

	}
}
