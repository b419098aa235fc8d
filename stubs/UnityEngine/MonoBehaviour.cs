// Stand-in for the Unity engine: UnityEngine.MonoBehaviour, a script component run by the frame loop (EngineLoop).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken_;		//!< Awake has run
		internal bool started_;		//!< Start has run
		internal bool live_;		//!< OnEnable has run and OnDisable not since
		internal readonly List<Coroutine> coroutines_ = new List<Coroutine>();

		// ---- coroutines
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
		public Coroutine StartCoroutine(string method, object value)
		{
			var m = EngineLoop.FindMethod(GetType(), method, value);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + method + "' couldn't be started!");
				return null;
			}
			var routine = EngineLoop.Call(this, m, value) as IEnumerator;
			return routine == null ? null : StartCoroutine(routine, method);
		}
		Coroutine StartCoroutine(IEnumerator routine, string method)
		{
			// A null routine only logs and gives null here; Unity throws a NullReferenceException.
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (game_object_ == null || !game_object_.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine, method);
			coroutines_.Add(co);
			EngineLoop.coroutines_.Add(co);
			co.Advance();
			return co;
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var co in coroutines_.ToArray()) if (co.root_ == routine) co.Stop();
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner_ == this) routine.Stop();
		}
		public void StopCoroutine(string method)
		{
			foreach (var co in coroutines_.ToArray()) if (co.method_ == method) co.Stop();
		}
		public void StopAllCoroutines()
		{
			foreach (var co in coroutines_.ToArray()) co.Stop();
		}
	}
}
