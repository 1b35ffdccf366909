/*
 * Forwards an event callback to the cockpit manager, fetched from the shared game screen, to play
 * the cut-in voice.
 */
using UnityEngine;

/// <summary>
/// カットイン音声を鳴らすクラス
/// </summary>
public class CutInVoiceFunc : MonoBehaviour {
	/// <summary>
	/// イヴェントコールバック用
	/// </summary>
	public void PlayVoice()
	{
		GameCockpitManager gameCockpitMng = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Cockpit ) as GameCockpitManager;
		gameCockpitMng.PlayCutInVoice();
	}
}
