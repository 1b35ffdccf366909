// Stand-in for CRI ADX2's players (CriAtomExPlayer, CriAtomSource): a sound device with no output. A started cue
// reports Playing for SECONDS of game time (Time.time, pauses excluded), then PlayEnd; a looping
// cue plays until stopped. A cue without a loaded cue sheet reports Error.
using UnityEngine;

public class CriAtomExPlayer
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }
	public const float SECONDS = 1.0f;

	CriAtomExAcb m_acb;
	int m_cueId;
	bool m_loop, m_paused, m_started;
	float m_volume = 1f, m_played, m_since;

	static float Now { get { return Time.time; } }
	float Played { get { return m_played + (m_started && !m_paused ? Now - m_since : 0f); } }

	public void SetCue(CriAtomExAcb acb, int cueId) { m_acb = acb; m_cueId = cueId; }
	public void SetVolume(float volume) { m_volume = volume; }
	public void SetSoundRendererType(CriAtomEx.SoundRendererType type) { }
	public void Set3dSource(CriAtomEx3dSource source) { }
	public void Loop(bool loop) { m_loop = loop; }
	public void UpdateAll() { }
	public void ResetParameters() { m_volume = 1f; m_loop = false; }
	public void Dispose() { Stop(true); }

	public void Start()
	{
		m_started = true; m_played = 0f; m_since = Now;
	}

	public void Stop(bool ignoresReleaseTime = false)
	{
		m_started = false; m_paused = false; m_played = 0f;
	}

	public void Pause() { Pause(true); }
	public void Pause(bool sw)
	{
		if (sw == m_paused) return;
		if (sw) { m_played = Played; m_paused = true; }
		else { m_paused = false; m_since = Now; }
	}
	public void Resume(CriAtomEx.ResumeMode mode) { Pause(false); }
	public bool IsPaused() { return m_paused; }

	public Status GetStatus()
	{
		if (!m_started) return Status.Stop;
		if (m_acb == null || !m_acb.Exists(m_cueId)) return Status.Error;
		// A non-looping cue ends here after SECONDS of unpaused game time; CRI's player reports
		// PlayEnd when the cue's actual audio finishes.
		if (!m_loop && Played >= SECONDS) return Status.PlayEnd;
		return Status.Playing;
	}
}

public class CriAtomSource : MonoBehaviour
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }

	public string cueSheet;
	public float volume = 1f;
	public bool loop;
	public bool use3dPositioning;
	readonly CriAtomExPlayer m_player = new CriAtomExPlayer();

	public Status status { get { return (Status)(int)m_player.GetStatus(); } }

	public void Play(int cueId)
	{
		m_player.Stop(true);
		m_player.SetCue(CriAtom.GetAcb(cueSheet), cueId);
		m_player.SetVolume(volume);
		m_player.Loop(loop);
		m_player.Start();
	}
	public void Stop() { m_player.Stop(true); }
	public void Pause(bool sw) { m_player.Pause(sw); }
	public bool IsPaused() { return m_player.IsPaused(); }
	/// <summary>
	/// Empty in this stub; CRI's CriAtomSource applies the AISAC control value to its playback.
	/// </summary>
	public void SetAisac(string controlName, float value) { }
	public void SetAisac(uint controlId, float value) { }
}
