// Stand-in for UnityEngine.MonoBehaviour, Coroutine and WaitForSeconds (Unity cannot be had here): the
// lifecycle messages found by name as Unity finds them, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>Calls a method of this script by name, private ones included; false when there is none.</summary>
		internal bool CallByName(string methodName, object value = null)
		{
			for (Type type = GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
				foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != methodName) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1) continue;
					object result;
					try {
						result = m.Invoke(this, ps.Length == 0 ? null : new[] { value });
					}
					catch (TargetInvocationException e) {
						Debug.LogException(e.InnerException);
						return true;
					}
					if (result is IEnumerator routine) StartCoroutine(routine);
					return true;
				}
			}
			return false;
		}

		/// <summary>OnEnable or OnDisable; as in Unity, disabling a script does not stop its coroutines.</summary>
		internal void SetEnabledState(bool on)
		{
			if (awoken) CallByName(on ? "OnEnable" : "OnDisable");
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		/// <summary>Starts the named method's coroutine with its one argument, so that StopCoroutine(name) can stop it.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			Coroutine co = StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, new[] { value }));
			co.name = methodName;
			return co;
		}

		/// <summary>As in Unity, stops only coroutines started by name.</summary>
		public void StopCoroutine(string methodName) { coroutines.RemoveAll(c => c.name == methodName); }

		/// <summary>One frame of this script's coroutines.</summary>
		internal void StepCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!this || !gameObject.activeInHierarchy) return;
				if (coroutines.Contains(co)) co.Step();
			}
			coroutines.RemoveAll(c => c.done);
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	/// <summary>A running coroutine, stepped once a frame until it ends.</summary>
	public class Coroutine : YieldInstruction
	{
		readonly IEnumerator routine;
		object waiting;
		internal bool done;
		internal string name;

		internal Coroutine(IEnumerator routine) { this.routine = routine; }

		/// <summary>Runs to the next yield, unless what it waits for (a frame, seconds, a coroutine, a WWW) is not over.</summary>
		internal void Step()
		{
			if (done || waiting is WaitForSeconds w && w.until > Time.time || waiting is Coroutine c && !c.done || waiting is WWW www && !www.isDone) return;
			try {
				do {
					done = !routine.MoveNext();
					waiting = done ? null : routine.Current;
				} while (waiting is Coroutine inner && inner.done);
			}
			catch (Exception e) {
				Debug.LogException(e);
				done = true;
			}
		}
	}
}
