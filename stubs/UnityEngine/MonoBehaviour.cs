// Stand-in for the Unity engine (MonoBehaviour, coroutines, Invoke): script messages are found by
// name and sent as Unity sends them; coroutines advance once a frame in the frame loop (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string methodName;
		internal object waitFor;
		internal float resumeTime;
		internal int startFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal void Wake()
		{
			if (!gameObject.activeInHierarchy || gameObject.isAsset || !gameObject.registered || destroyed) return;
			if (!awoken)
			{
				awoken = true;
				Call("Awake");
			}
			if (enabled && !destroyed) Call("OnEnable");
		}

		internal static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		// Calls a script message by name; a method that returns IEnumerator runs as a coroutine.
		internal bool Call(string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = Find(GetType(), name);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { withArg ? arg : null };
			object result;
			try { result = m.Invoke(m.IsStatic ? null : this, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is IEnumerator routine) StartCoroutine(routine);
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Start(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Find(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started"); return null; }
			// A method that is not a coroutine has run by now, as in Unity, and gives no coroutine.
			if (!(m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator routine)) return null;
			return Start(routine, methodName);
		}

		Coroutine Start(IEnumerator routine, string methodName)
		{
			var co = new Coroutine { methodName = methodName, startFrame = Time.frameCount };
			co.stack.Push(routine);
			// As in Unity, the first run (up to the first yield) comes before the coroutine is listed,
			// so a StopCoroutine by its own name there stops only earlier ones.
			Engine.Advance(this, co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.Where(c => c.methodName == methodName).ToList()) { co.done = true; coroutines.Remove(co); }
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines) co.done = true;
			coroutines.Clear();
		}

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
	}
}
