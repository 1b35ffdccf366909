/*
 * Plays a one-shot camera zoom cut-in: LateUpdate steps through Step, changing the character
 * camera's orthographic size toward 1.8 while keeping the effect camera at four times that size.
 * It then pauses the UI until the skill nameplate finishes, restores the starting size and the
 * default stage, and destroys this component.
 */
using UnityEngine;

public class GameProcessSkill5Type100 : GameProcessBase
{
	/// <summary>
	/// ローカルステップの指定.
	/// </summary>
	private enum Step : int
	{
		ZoomStart = 0,		// 開始処理.
		Wait,				// 待ち.
		Zoom,				// ズームイン.
		ZoomWait,			// ズーム待機.
		ZoomStop,			// ズームストップ.
		ZoomRet,			// ズーム復帰.

		Max,
	};

	/// <summary>
	/// The size changes by (end - start) * 4 per second. Example: start 1.0 and end 1.8 gives 3.2
	/// per second, reaching the end in 0.25 s, the Zoom step's duration.
	/// </summary>
	private const float m_lerpRate = 4;
	private GameProcessSkill5Type100.Step m_step;
	private GameCharaManager m_charaManager;
	private GameEffectManager m_effectManager;
	private GamePauseManager m_pauseManager;
	private GameBattleCockpitManager m_cockpitManager;
	private GameObject m_charaCamera;
	private GameObject m_effectCamera;
	private float m_charaCameraStartSize;
	private float m_charaCameraEndSize;

	protected override void Awake()
	{
		m_step = GameProcessSkill5Type100.Step.ZoomStart;
	}

	protected override void Start()
	{
		m_charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
		m_effectManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Effect) as GameEffectManager;
		m_pauseManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Pause) as GamePauseManager;
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameBattleCockpitManager;

		m_charaCamera = m_charaManager.GetCharaCameraObj();
		// The starting size is captured here so that ZoomRet can restore it exactly.
		m_charaCameraStartSize = m_charaCamera.camera.orthographicSize;
		m_charaCameraEndSize = 1.8f;
		m_effectCamera = m_effectManager.GetEffectCameraObj();
	}

	protected override void Update()
	{
	}

	protected override void LateUpdate()
	{
		switch (m_step) {
			case Step.ZoomStart: {
					m_waitTimer = 0.0f;
					m_step = Step.Wait;
					break;
				}
			case Step.Wait: {
					m_waitTimer += Time.deltaTime;
					if (0.5f < this.m_waitTimer) {
						m_waitTimer = 0.0f;
					}
					m_step = Step.Zoom;
					break;
				}
			case Step.Zoom: {
					// ズーム.
					m_charaCamera.camera.orthographicSize += ((m_charaCameraEndSize - m_charaCameraStartSize) * Time.deltaTime * m_lerpRate);
					// The clamp assumes the end size is larger than the start size, i.e. that the
					// camera zooms out.
					if (m_charaCamera.camera.orthographicSize > m_charaCameraEndSize) {
						m_charaCamera.camera.orthographicSize = m_charaCameraEndSize;
					}
					// The effect camera is kept at four times the character camera's size at every
					// step.
					m_effectCamera.camera.orthographicSize = m_charaCamera.camera.orthographicSize * 4;

					m_waitTimer += Time.deltaTime;
					if (0.25f < this.m_waitTimer) {
						m_waitTimer = 0.0f;
						m_charaCamera.camera.orthographicSize = m_charaCamera.camera.orthographicSize;
						m_effectCamera.camera.orthographicSize = m_charaCamera.camera.orthographicSize * 4;
						m_step = Step.ZoomWait;
					}
					break;
				}
			case Step.ZoomWait: {
					m_waitTimer += Time.deltaTime;
					// After more than 1 s at the zoomed size, the UI is paused and the nameplate
					// starts.
					if (1.0f < this.m_waitTimer) {
						m_waitTimer = 0.0f;

						// UIのカットインポーズ開始.
						m_pauseManager.CutInPause();

						m_step = Step.ZoomStop;

						m_cockpitManager.PlaySkillNamePlate(GameBattleCockpitManager.ESkillNamePlate.MOTHER_CATASTROPHE);
					}

					break;
				}
			case Step.ZoomStop: {
					// Stays in this step for as long as the nameplate is playing.
					if (m_cockpitManager.IsPlaySkillNamePlate()) {
						break;
					}

					// UIのカットインポーズ解除.
					m_pauseManager.CutInResume();

					m_step = Step.ZoomRet;
					break;
				}
			case Step.ZoomRet: {
					// ズーム.
					m_charaCamera.camera.orthographicSize += ((m_charaCameraStartSize - m_charaCameraEndSize) * Time.deltaTime * m_lerpRate);
					if (m_charaCamera.camera.orthographicSize < m_charaCameraStartSize) {
						m_charaCamera.camera.orthographicSize = m_charaCameraStartSize;
					}
					m_effectCamera.camera.orthographicSize = m_charaCamera.camera.orthographicSize * 4;

					m_waitTimer += Time.deltaTime;
					// After 0.625 s, the size snaps to the start value and the stage resets;
					// Destroy(this) removes only this component.
					if (0.625f < this.m_waitTimer) {
						m_charaCamera.camera.orthographicSize = m_charaCameraStartSize;
						m_effectCamera.camera.orthographicSize = m_charaCamera.camera.orthographicSize * 4;

						m_charaManager.SetChangeStageNo(GameStageManager.StageList.Default);
						
						Destroy(this);
					}
					break;
				}
		}
	}
}
