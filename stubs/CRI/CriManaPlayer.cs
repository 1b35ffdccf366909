// Stand-in for CRI Sofdec2's movie player (CriManaPlayer): a movie device that shows nothing. Each file set on it
// "plays" for SECONDS_PER_FILE of game time (Time.time) at FPS frames a second (files added with SetMode.Add follow one another),
// then the player reports PlayEnd, or starts over when looping. Stop passes through StopProcessing to Stop.
using System.Collections.Generic;
using UnityEngine;

public class CriManaPlayer : MonoBehaviour
{
	public enum Status { Stop, Decheader, Prep, Ready, Playing, PlayEnd, Error, StopProcessing }
	public enum SetMode { Replace, Add }

	public class FrameInfo
	{
		public int frame_no;
		public int frame_no_per_file;
		public int cnt_concatenated_movie;
	}

	public const float SECONDS_PER_FILE = 2.0f;
	public const int FPS = 30;

	public bool additiveMode, flipTopBottom, flipLeftRight, loop;

	readonly List<string> m_files = new List<string>();
	Status m_status = Status.Stop;
	bool m_paused;
	float m_played, m_since;

	static float Now { get { return Time.time; } }
	float Played { get { return m_played + (m_status == Status.Playing && !m_paused ? Now - m_since : 0f); } }
	int FramesPerFile { get { return (int)(SECONDS_PER_FILE * FPS); } }

	public Material movieMaterial
	{
		get { var r = GetComponent<Renderer>(); return r != null ? r.material : null; }
	}

	public void SetFile(CriFsBinder binder, string path, SetMode mode)
	{
		if (mode == SetMode.Replace) m_files.Clear();
		m_files.Add(path);
	}

	public void Prepare() { if (m_status == Status.Stop || m_status == Status.PlayEnd) m_status = Status.Ready; }

	public void Play()
	{
		if (m_status == Status.Playing) return;
		if (m_status == Status.PlayEnd) m_played = 0f;
		m_status = m_files.Count == 0 ? Status.Error : Status.Playing;
		m_since = Now;
	}

	public void SetSeekPosition(int frame) { m_played = (float)frame / FPS; }

	public void Pause(bool sw)
	{
		if (sw == m_paused) return;
		if (sw) m_played = Played; else m_since = Now;
		m_paused = sw;
	}

	public void Stop()
	{
		if (m_status != Status.Stop) m_status = Status.StopProcessing;
		m_played = 0f; m_paused = false;
	}

	void Update()
	{
		if (m_status == Status.StopProcessing) m_status = Status.Stop;
	}

	public Status GetStatus()
	{
		if (m_status == Status.Playing && !loop && Frame >= GetTotalFrames()) { m_played = Played; m_status = Status.PlayEnd; }
		return m_status;
	}

	public uint GetTotalFrames() { return (uint)(FramesPerFile * m_files.Count); }

	// Microseconds played.
	public long GetTime() { return (long)(Played * 1000000.0); }

	int Frame
	{
		get
		{
			int f = (int)(Played * FPS);
			int total = (int)GetTotalFrames();
			if (total == 0) return 0;
			return loop ? f % total : System.Math.Min(f, total);
		}
	}

	public FrameInfo frameInfo
	{
		get
		{
			GetStatus();
			int f = Frame, n = FramesPerFile, files = System.Math.Max(1, m_files.Count);
			int file = System.Math.Min(f / n, files - 1);
			return new FrameInfo { frame_no = f, cnt_concatenated_movie = file, frame_no_per_file = f - file * n };
		}
	}
}
