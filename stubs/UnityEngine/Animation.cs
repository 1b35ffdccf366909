// Stand-in for the Unity engine's legacy Animation and its clips, states and curves. Clips and states keep what
// is set on them and curves evaluate, but nothing is drawn: a play only lasts its clip's length in game time, and the
// playing state's time runs with it.
// On a placeholder object a state asked for by name is made up (blank clip, playing 0.1 s) so the scripts' settings stick.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class TrackedReference { }

	public class AnimationState : TrackedReference
	{
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		float m_time;
		/// <summary>Game time this state was played from (NaN when not playing): its time then runs on at its speed, held within the clip unless it loops.</summary>
		internal float m_from = float.NaN;
		public float time
		{
			get { if (float.IsNaN(m_from)) return m_time; float t = m_time + (Time.time - m_from) * speed; return wrapMode == WrapMode.Loop ? t : Math.Clamp(t, 0f, length); }
			set { m_time = value; if (!float.IsNaN(m_from)) m_from = Time.time; }
		}
		internal void Hold(float at) { m_time = at; m_from = float.NaN; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length => clip != null ? clip.length : 0f;
	}

	public class AnimationClip : Object
	{
		readonly List<(string path, Type type, string property, AnimationCurve curve)> m_curves = new List<(string, Type, string, AnimationCurve)>();

		public WrapMode wrapMode { get; set; }
		/// <summary>Length of a clip made up for a placeholder (the scene's clip is unknown): it is seen playing for a few frames.</summary>
		internal float m_madeUpLength;

		/// <summary>The last key time over all curves.</summary>
		public float length
		{
			get
			{
				float l = m_madeUpLength;
				foreach (var c in m_curves) if (c.curve != null && c.curve.length > 0) l = Math.Max(l, c.curve[c.curve.length - 1].time);
				return l;
			}
		}

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			m_curves.RemoveAll(c => c.path == relativePath && c.type == type && c.property == propertyName);
			if (curve != null) m_curves.Add((relativePath, type, propertyName, curve));
		}
	}

	public struct Keyframe
	{
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time)); }

		public int length => keys.Length;
		public Keyframe this[int index] => keys[index];

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float t = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
			new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));

		/// <summary>Hermite interpolation between keys, clamped outside them.</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe a = keys[i - 1], b = keys[i];
				if (time > b.time) continue;
				float dt = b.time - a.time;
				if (dt <= 0f) return b.value;
				float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
				return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_states = new List<AnimationState>();

		AnimationClip m_clip;
		/// <summary>The default clip; on a placeholder one is made up like the named states (the scene's is unknown).</summary>
		public AnimationClip clip { get => m_clip ??= m_gameObject != null && m_gameObject.isPlaceholder ? State(m_gameObject.name)?.clip : null; set => m_clip = value; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		AnimationState m_playing;
		float m_playStart;
		/// <summary>A play lasts its clip's length in game time, forwards or backwards (a looping one until stopped); a blank clip ends at once.</summary>
		public bool isPlaying => m_playing != null && (m_playing.wrapMode == WrapMode.Loop || (Time.time - m_playStart) * Math.Abs(m_playing.speed) < (m_playing.clip != null ? m_playing.clip.length : 0f));

		AnimationState State(string name)
		{
			foreach (var s in m_states) if (s.name == name) return s;
			if (m_gameObject == null || !m_gameObject.isPlaceholder || name == null) return null;
			AddClip(new AnimationClip { name = name, m_madeUpLength = 0.1f }, name);
			return m_states[m_states.Count - 1];
		}

		public AnimationState this[string name] => State(name);

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			m_states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip != null ? clip.wrapMode : WrapMode.Default });
		}

		public void RemoveClip(string clipName) => m_states.RemoveAll(s => s.name == clipName);
		public void RemoveClip(AnimationClip clip) => m_states.RemoveAll(s => s.clip == clip);
		public AnimationClip GetClip(string name) => State(name)?.clip;
		public int GetClipCount() => m_states.Count;

		public bool Play() => clip != null ? Play(clip.name) : m_states.Count > 0 && Start(m_states[0]);
		public bool Play(string animation) => Start(State(animation));
		bool Start(AnimationState state)
		{
			if (state == null) return false;
			if (m_playing != state || !isPlaying) { m_playing?.Hold(m_playing.time); if (state.speed >= 0f && state.time >= state.length) state.Hold(0f); state.m_from = Time.time; }	// a play that ended starts over
			m_playing = state;
			m_playStart = Time.time;
			return true;
		}
		public void CrossFade(string animation, float fadeLength) => Play(animation);
		public AnimationState PlayQueued(string animation) => State(animation);
		public bool IsPlaying(string name) => isPlaying && m_playing.name == name;
		public void Stop() { m_playing?.Hold(0f); m_playing = null; }	// stopping rewinds
		public void Stop(string name) { if (m_playing != null && m_playing.name == name) Stop(); }
		public void Sample() { }

		public IEnumerator GetEnumerator() => m_states.ToArray().GetEnumerator();

		internal override void OnCloned()
		{
			var states = m_states.ToArray();
			m_states.Clear();
			foreach (var s in states) m_states.Add(new AnimationState { name = s.name, clip = s.clip, enabled = s.enabled, time = s.time, speed = s.speed, weight = s.weight, layer = s.layer, wrapMode = s.wrapMode });
		}
	}
}
