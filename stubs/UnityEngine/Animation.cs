// Stand-in for the Unity engine's legacy Animation component: a clip plays for its length and then
// stops (loops keep playing), so end-of-clip logic runs; nothing moves.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1f, weight = 1f;
		public int layer;
		public WrapMode wrapMode;
		public bool enabled;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly List<string> queued = new List<string>();
		public AnimationClip clip;
		public WrapMode wrapMode;

		public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }

		public void AddClip(AnimationClip c, string name)
		{
			states[name] = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
			if (clip == null) clip = c;
		}

		public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(states.FirstOrDefault(p => p.Value.clip == clip).Key); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = name == null ? null : this[name];
			if (s == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states.Values) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.enabled = false;
			if (!s.enabled) s.time = 0f;
			s.enabled = true;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// fadeLength is ignored here. Unity blends the states' weights over that time, but this
		/// version switches at once by calling Play, so other states on the layer stop immediately.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
		public void PlayQueued(string name) { PlayQueued(name, QueueMode.CompleteOthers); }
		/// <summary>
		/// This returns nothing, whereas Unity's PlayQueued returns a queued copy of the state.
		/// Here only the name is queued, and EngineUpdate plays it with Play once no state is
		/// playing.
		/// </summary>
		public void PlayQueued(string name, QueueMode mode)
		{
			if (mode == QueueMode.PlayNow || !isPlaying) Play(name); else queued.Add(name);
		}
		public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0f; } queued.Clear(); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }

		internal override void EngineUpdate()
		{
			if (!enabled) return;
			foreach (AnimationState s in states.Values.Where(s => s.enabled).ToList())
			{
				s.time += Time.deltaTime * s.speed;
				if (s.time >= s.length && (s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default)) { s.enabled = false; s.time = 0f; }
			}
			if (!isPlaying && queued.Count > 0) { string next = queued[0]; queued.RemoveAt(0); Play(next); }
		}

		internal override void CopyState(Component from, Dictionary<Object, Object> map)
		{
			var a = (Animation)from;
			clip = a.clip; wrapMode = a.wrapMode; enabledField = a.enabledField;
			foreach (AnimationState s in a.states.Values) AddClip(s.clip, s.name);
		}
	}
}
