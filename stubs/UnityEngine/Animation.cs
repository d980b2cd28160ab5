// Stand-in for Unity's legacy Animation system: clips with Transform position curves and
// AnimationEvents, played one at a time with a queue, advanced by the engine each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		readonly List<Keyframe> keys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { foreach (Keyframe k in keys) AddKey(k); }

		internal float LastTime { get { return keys.Count == 0 ? 0f : keys[keys.Count - 1].time; } }

		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		public int AddKey(Keyframe key)
		{
			if (keys.Any(k => k.time == key.time)) return -1;
			int i = keys.FindIndex(k => k.time > key.time);
			if (i < 0) i = keys.Count;
			keys.Insert(i, key);
			return i;
		}

		public float Evaluate(float time)
		{
			if (keys.Count == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Count; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					// Blends the two neighbouring keys linearly, unlike Unity's AnimationCurve,
					// which interpolates with each key's tangents, so values between keys differ
					// here.
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			return keys[keys.Count - 1].value;
		}
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public Object objectReferenceParameter;
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		internal readonly Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();

		public AnimationClip() { name = ""; }

		public float length
		{
			get { return Math.Max(curves.Values.Select(c => c.LastTime).DefaultIfEmpty(0f).Max(), events.Select(e => e.time).DefaultIfEmpty(0f).Max()); }
		}

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
		public void ClearCurves() { curves.Clear(); }
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			// Curves on types other than Transform are dropped here, and Apply moves only
			// localPosition.x, .y and .z, unlike Unity, which animates any property the curve
			// binds.
			if (type == typeof(Transform)) curves[relativePath + "|" + propertyName] = curve;
		}
	}

	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float length { get { return clip.length; } }
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		[NonSerialized] List<AnimationState> states = new List<AnimationState>();
		[NonSerialized] AnimationState playing;
		[NonSerialized] readonly List<AnimationState> queue = new List<AnimationState>();

		public AnimationState this[string name] { get { return State(name); } }
		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing != null && playing.name == name || queue.Any(s => s.name == name); }

		AnimationState State(string name)
		{
			if (states.Count == 0 && clip != null) AddClip(clip, clip.name);
			return states.FirstOrDefault(s => s.name == name);
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		/// <summary>
		/// The mode is ignored here, unlike Unity, where StopAll and StopSameLayer choose which
		/// other states stop.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = State(animation);
			if (s == null) return false;
			// A clip already playing goes on; the others stop.
			if (playing != s) { s.time = 0f; playing = s; }
			return true;
		}

		/// <summary>
		/// No fade happens here: fadeLength is ignored and the clip starts at once, unlike Unity,
		/// which blends over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return CrossFadeQueued(animation, fadeLength, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			AnimationState s = State(animation);
			if (s == null) return null;
			var copy = new AnimationState { name = s.name, clip = s.clip };
			if (queue == QueueMode.PlayNow || playing == null) playing = copy;
			else this.queue.Add(copy);
			return copy;
		}

		public void Stop() { playing = null; queue.Clear(); }

		internal void Advance(float dt)
		{
			if (playing == null) return;
			AnimationState s = playing;
			float from = s.time, to = s.time + dt, length = s.length;
			s.time = to;
			foreach (var curve in s.clip.curves) Apply(curve.Key, curve.Value.Evaluate(Math.Min(to, length)));
			foreach (AnimationEvent e in s.clip.events.ToArray())
				if (e.time >= from && (e.time < to || (to >= length && e.time <= length))) Fire(e);
			if (to >= length && playing == s)
			{
				playing = null;
				if (queue.Count > 0) { playing = queue[0]; queue.RemoveAt(0); }
			}
		}

		void Apply(string binding, float value)
		{
			string[] parts = binding.Split('|');
			Transform t = transform;
			if (parts[0] != "")
				foreach (string child in parts[0].Split('/'))
					if (t != null) t = t.children.FirstOrDefault(c => c.gameObject.name == child);
			if (t == null) return;
			Vector3 p = t.localPosition;
			if (parts[1] == "localPosition.x") p.x = value;
			else if (parts[1] == "localPosition.y") p.y = value;
			else if (parts[1] == "localPosition.z") p.z = value;
			t.localPosition = p;
		}

		// An event calls its function on the object's behaviours with the parameter it takes.
		void Fire(AnimationEvent e)
		{
			foreach (MonoBehaviour mb in gameObject.components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo m = mb.GetType().GetMethod(e.functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				object arg = ps.Length == 0 ? null : ps[0].ParameterType == typeof(string) ? e.stringParameter
					: ps[0].ParameterType == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
				Engine.Call(mb, e.functionName, arg);
			}
		}
	}
}
