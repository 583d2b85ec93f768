// Stand-in for UnityEngine.MonoBehaviour (Unity cannot be had here): the lifecycle messages found by
// name as Unity finds them, coroutines, Invoke and SendMessage.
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
		internal List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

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

		internal void SetEnabledState(bool on)
		{
			if (!awoken) return;
			if (on) CallByName("OnEnable");
			else {
				coroutines.Clear();
				CallByName("OnDisable");
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(routine);
			coroutines.Add(co);
			co.Step(this);
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Coroutine co = StartCoroutine((IEnumerator)m.Invoke(this, null));
			co.methodName = methodName;
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			coroutines.RemoveAll(c => c.methodName == methodName || c.RoutineName == methodName);
		}

		public void StopAllCoroutines() { coroutines.Clear(); }

		public void Invoke(string methodName, float time) { invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time)); }

		public void CancelInvoke() { invokes.Clear(); }

		public bool IsInvoking(string methodName) { return invokes.Exists(i => i.Key == methodName); }

		/// <summary>One frame of this script's coroutines and Invokes.</summary>
		internal void StepCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!this || !enabled || !gameObject.activeInHierarchy) return;
				if (coroutines.Contains(co)) co.Step(this);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (var inv in invokes.ToArray()) {
				if (inv.Value > Time.time) continue;
				invokes.Remove(inv);
				CallByName(inv.Key);
			}
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	/// <summary>A running coroutine: a stack of enumerators, stepped once a frame until it ends.</summary>
	public class Coroutine : YieldInstruction
	{
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waiting;
		internal bool done;
		internal string methodName;

		internal Coroutine(IEnumerator routine) { stack.Push(routine); }

		internal string RoutineName
		{
			get {
				IEnumerator bottom = null;
				foreach (IEnumerator e in stack) bottom = e;
				string n = bottom == null ? "" : bottom.GetType().Name;
				int a = n.IndexOf('<'), b = n.IndexOf('>');
				return a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n;
			}
		}

		internal void Step(MonoBehaviour owner)
		{
			if (done) return;
			if (waiting is WaitForSeconds w && w.until > Time.time) return;
			if (waiting is Coroutine c && !c.done) return;
			if (waiting is WWW www && !www.isDone) return;
			waiting = null;
			while (stack.Count > 0) {
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				}
				catch (Exception e) {
					Debug.LogException(e);
					stack.Clear();
					break;
				}
				if (!more) {
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) {
					stack.Push(nested);
					continue;
				}
				if (y is Coroutine inner && inner.done) continue;
				waiting = y;
				return;
			}
			done = true;
		}
	}
}
