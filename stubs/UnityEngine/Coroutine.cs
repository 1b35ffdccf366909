// Stand-in for the Unity engine's coroutine types: YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame
// and AsyncOperation, with the scheduler that resumes coroutines once a frame (PlayerLoop.RunFrame).
// A step yielding null (or any other value) resumes next frame; WaitForSeconds after that much game time;
// WaitForEndOfFrame at the end of this frame; a Coroutine, a nested IEnumerator, a WWW or an AsyncOperation when done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal Action m_complete;
		internal int m_readyFrame;

		public bool isDone => m_done;
		public float progress => m_done ? 1f : 0f;

		internal void Complete()
		{
			if (m_done) return;
			m_done = true;
			m_complete?.Invoke();
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal bool m_done;
		// what the coroutine waits for
		internal object m_wait;
		internal float m_until;
		internal int m_frame;
		internal bool m_endOfFrame;

		internal static readonly List<Coroutine> s_running = new List<Coroutine>();

		Coroutine() { }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
			s_running.Add(c);
			c.Step();
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (var c in s_running)
				if (!c.m_done && c.m_owner == (object)owner && match(c)) c.m_done = true;
		}

		/// <summary>Runs the routine up to its next yield and records what it waits for.</summary>
		void Step()
		{
			object cur;
			try
			{
				if (!m_routine.MoveNext()) { m_done = true; return; }
				cur = m_routine.Current;
			}
			catch (Exception e) { m_done = true; Debug.LogException(e); return; }
			m_wait = null; m_endOfFrame = false; m_frame = Time.frameCount;
			switch (cur)
			{
				case WaitForSeconds w: m_until = Time.time + w.m_seconds; m_wait = w; break;
				case WaitForEndOfFrame _: m_endOfFrame = true; break;
				case Coroutine inner: m_wait = inner; break;
				case WWW www: m_wait = www; break;
				case AsyncOperation op: m_wait = op; break;
				case IEnumerator nested when !(cur is string):
					m_wait = Alive(m_owner) && m_owner.gameObject.activeInHierarchy ? Start(m_owner, nested, null) : null;
					break;
			}
		}

		static bool Alive(MonoBehaviour m) => (object)m != null && !m.m_destroyed;

		bool Ready()
		{
			switch (m_wait)
			{
				case null: return Time.frameCount > m_frame;
				case WaitForSeconds _: return Time.time >= m_until;
				case Coroutine inner: return inner.m_done;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
			}
			return true;
		}

		/// <summary>Resumes every coroutine that is ready (endOfFrame selects the WaitForEndOfFrame ones).</summary>
		internal static void Tick(bool endOfFrame)
		{
			int n = s_running.Count;
			for (int i = 0; i < n; i++)
			{
				var c = s_running[i];
				if (c.m_done) continue;
				if (!Alive(c.m_owner) || !c.m_owner.gameObject.activeInHierarchy) { c.m_done = true; continue; }
				if (c.m_endOfFrame != endOfFrame) continue;
				if (endOfFrame || c.Ready()) c.Step();
			}
			if (!endOfFrame) s_running.RemoveAll(c => c.m_done);
		}
	}
}
