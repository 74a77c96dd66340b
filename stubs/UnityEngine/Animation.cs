// Stand-in for UnityEngine's legacy Animation (clips, states, Play, PlayQueued), Animator and AnimationCurve: states advance with Time; nothing is drawn.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public sealed class AnimationState
	{
		float baseTime;
		double stamp;
		bool on;
		int startFrame;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public bool enabled
		{
			get { return on; }
			set { if (on == value) return; baseTime = time; stamp = Time.time; on = value; }
		}
		public float time
		{
			get { return on ? baseTime + (float)(Time.time - stamp) * speed : baseTime; }
			set { baseTime = value; stamp = Time.time; }
		}
		/// <summary>Playing in the frame it started, then until its time runs past the clip (or back past 0 when played backwards).</summary>
		internal bool Running { get { return on && (startFrame == Time.frameCount || (speed >= 0f ? time < length : time > 0f)); } }
		internal void Start() { on = true; startFrame = Time.frameCount; time = speed < 0f ? length : 0f; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly Queue<string> queued = new Queue<string>();
		public AnimationClip clip { get; set; }

		/// <summary>The state of that name; one is made for a name not seen before.</summary>
		public AnimationState this[string name]
		{
			// An unknown name makes and keeps a new state with an empty clip of length 0, where
			// Unity returns null.
			get
			{
				foreach (AnimationState s in states) if (s.name == name) return s;
				var ns = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : new AnimationClip { name = name } };
				states.Add(ns);
				return ns;
			}
		}

		public bool isPlaying
		{
			get
			{
				// Reading isPlaying starts the next queued clip once the running ones end; Unity's
				// getter has no such side effect.
				foreach (AnimationState s in states) if (s.Running) return true;
				if (queued.Count == 0) return false;
				Play(queued.Dequeue());
				return true;
			}
		}

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			// Always returns true, even for a name with no clip, while Unity returns false when
			// the clip is missing.
			AnimationState s = this[animation];
			foreach (AnimationState o in states) if (o != s) o.enabled = false;
			queued.Clear();
			s.Start();
			if (clip == null) clip = s.clip;
			return true;
		}
		public AnimationState PlayQueued(string animation)
		{
			bool busy = false;
			foreach (AnimationState s in states) busy |= s.Running;
			if (busy) queued.Enqueue(animation);
			else Play(animation);
			return this[animation];
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } queued.Clear(); }
		public void Stop(string name) { AnimationState s = this[name]; s.enabled = false; s.time = 0f; }
		/// <summary>
		/// Does nothing, unlike Unity, which applies the current state times to the object.
		/// </summary>
		public void Sample() { }
		public void AddClip(AnimationClip clip, string newName) { this[newName].clip = clip; }
		public int GetClipCount() { return states.Count; }
		public AnimationClip GetClip(string name) { return states.Find(x => x.name == name)?.clip; }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
	}

	public class Animator : Behaviour
	{
		public bool applyRootMotion { get; set; }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	/// <summary>A curve of keys; Evaluate interpolates between the keys (Hermite with their tangents), clamped at the ends.</summary>
	[System.Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public int length { get { return keys.Length; } }
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0f;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe a = keys[i - 1], b = keys[i];
				if (t > b.time) continue;
				float dt = b.time - a.time;
				if (dt <= 0f) return b.value;
				float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
				return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * b.inTangent * dt;
			}
			return keys[keys.Length - 1].value;
		}
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tan = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tan), new Keyframe(timeEnd, valueEnd, tan, 0f));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
	}
}
