/*
 * Adx2Se playback governed by the manager's voice master volume and voice stop-all flag.
 */
using UnityEngine;

public class Adx2Voice : Adx2Se {
	
	/* マスターボリュームを得る */
	public override float GetMasterVolume() {
		return m_Adx2Manager.GetMasterVolumeVoice();
	}
	
	/* 全て停止中か */
	public override bool IsStopAll() {
		return m_Adx2Manager.IsStopAllVoice();
	}
}
