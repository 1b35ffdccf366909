// Stand-in for CRI ADX2's Atom library (CriAtom, CriAtomEx, CriAtomExAcb, CriAtomPlugin): a sound device
// that plays nothing; cue sheets are kept by name, and every cue of a loaded sheet "plays" for a short fixed time.
using System.Collections.Generic;
using UnityEngine;

public class CriAtom : MonoBehaviour
{
	public string acfFile;
	static readonly Dictionary<string, CriAtomExAcb> s_sheets = new Dictionary<string, CriAtomExAcb>();

	public static CriAtomExAcb AddCueSheet(string name, string acbFile, string awbFile, CriFsBinder binder)
	{
		var acb = new CriAtomExAcb();
		s_sheets[name ?? ""] = acb;
		return acb;
	}

	public static void RemoveCueSheet(string name) { s_sheets.Remove(name ?? ""); }

	public static CriAtomExAcb GetAcb(string name)
	{
		CriAtomExAcb acb;
		return name != null && s_sheets.TryGetValue(name, out acb) ? acb : null;
	}
}

public static class CriAtomEx
{
	public struct CueInfo { public int id; public string name; }
	public enum ResumeMode { AllPlayback, PausedPlaybackOnly }
	public enum SoundRendererType { Default, Native, Asr }

	public static bool RegisterAcf(CriFsBinder binder, string acfPath) { return true; }
}

public class CriAtomExAcb
{
	// The device carries no cue table: any non-negative cue id "exists", and the list of named cues is empty.
	public bool Exists(int cueId) { return cueId >= 0; }
	public CriAtomEx.CueInfo[] GetCueInfoList() { return new CriAtomEx.CueInfo[0]; }
}

public static class CriAtomPlugin
{
	public static void InitializeLibrary() { }
	public static void FinalizeLibrary() { }
}

public class CriAtomEx3dSource { }
