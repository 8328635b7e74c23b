// Stand-in for the Unity engine's player loop (not a Unity class): the host (the example, a test)
// calls Engine.Step or Engine.RunUntil to run frames: Start, Update, coroutines, Invoke, LateUpdate,
// destruction at the end of the frame, then a level load asked for during the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> Scene = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<(float time, Action action)> timers = new List<(float, Action)>();
		internal static string pendingLevel;

		// Raised after a level's objects are destroyed and before OnLevelWasLoaded: a host or test
		// builds the new scene's objects here, since scenes are not written.
		public static event Action<string> LevelLoading;

		internal sealed class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time, repeat;
		}

		public const float FrameTime = 1f / 30f;

		// Empties the scene and the engine's clocks and queues; a test calls it before building its scene.
		public static void Reset()
		{
			foreach (GameObject go in Scene.ToList()) go.DestroyNow();
			Scene.Clear(); pendingDestroy.Clear(); invokes.Clear(); timers.Clear();
			pendingLevel = null; LevelLoading = null;
			Time.Reset();
			Application.loadedLevelName = "";
			Application.platform = RuntimePlatform.Android;
			Application.quitRequested = false;
			Debug.messages.Clear();
			Resources.Clear();
			Input.Reset();
			PlayerPrefs.DeleteAll();
		}

		public static void Step() { Step(FrameTime); }
		public static void Step(float dt)
		{
			Time.Advance(dt);
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour mb in live)
				if (Runs(mb) && !mb.started) { mb.started = true; mb.Call("Start"); }
			foreach (MonoBehaviour mb in live) if (Runs(mb) && mb.started) mb.Call("Update");
			foreach (GameObject go in Scene.ToList())
				if (go.activeInHierarchy && !go.isAsset)
					foreach (Component c in go.components.ToList()) if (!(c is MonoBehaviour) && !c.destroyed) c.EngineUpdate();
			foreach (Invocation inv in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
			{
				if (!invokes.Contains(inv)) continue;
				if (inv.repeat > 0f) inv.time += inv.repeat; else invokes.Remove(inv);
				if (inv.target != null && inv.target.gameObject.activeInHierarchy) inv.target.Call(inv.method);
			}
			foreach (var timer in timers.Where(t => t.time <= Time.time).ToList()) { timers.Remove(timer); timer.action(); }
			foreach (MonoBehaviour mb in live)
				foreach (Coroutine co in mb.coroutines.ToList())
					if (!co.done && co.startFrame < Time.frameCount && Ready(co)) Advance(mb, co);
			foreach (MonoBehaviour mb in live) if (Runs(mb) && mb.started) mb.Call("LateUpdate");
			GUI.drawn.Clear();
			foreach (MonoBehaviour mb in live) if (Runs(mb) && mb.started) mb.Call("OnGUI");
			GUI.pressed = null;
			foreach (Object o in pendingDestroy.ToList()) Object.DestroyImmediate(o);
			pendingDestroy.Clear();
			if (pendingLevel != null) LoadLevelNow();
		}

		// The device sends the application to the background (true) or back (false); quitting.
		public static void Pause(bool paused) { foreach (MonoBehaviour mb in Behaviours().Where(Runs)) mb.Call("OnApplicationPause", paused, true); }
		public static void Quit() { foreach (MonoBehaviour mb in Behaviours().Where(Runs)) mb.Call("OnApplicationQuit"); }

		// Runs frames until the condition holds; false if it never did within maxFrames.
		public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Step();
			}
			return condition();
		}
		public static void RunSeconds(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end) Step();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Scene.Where(g => !g.isAsset).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}
		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

		static bool Ready(Coroutine co)
		{
			switch (co.waitFor)
			{
				case WaitForSeconds _: return Time.time >= co.resumeTime;
				case Coroutine inner: return inner.done;
				default: return true;
			}
		}

		internal static void Advance(MonoBehaviour owner, Coroutine co)
		{
			while (co.stack.Count > 0 && !co.done)
			{
				IEnumerator top = co.stack.Peek();
				if (!top.MoveNext()) { co.stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitFor = current;
				if (current is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
				return;
			}
			co.done = true;
			owner.coroutines.Remove(co);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { target = target, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void Schedule(float time, Action action) { timers.Add((time, action)); }

		static void LoadLevelNow()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in Scene.Where(g => g.transform.parent == null && !g.keepOnLoad && !g.isAsset).ToList()) go.DestroyNow();
			invokes.RemoveAll(i => i.target.destroyed);
			Application.loadedLevelName = level;
			LevelLoading?.Invoke(level);
			foreach (MonoBehaviour mb in Behaviours().Where(m => m.awoken && m.gameObject.activeInHierarchy))
				mb.Call("OnLevelWasLoaded", Application.loadedLevel, true);
		}
	}
}
