/*
 * Plays a timed special-move sequence as a component: Update adds each frame's delta time to the
 * inherited timer, which Start sets to zero, and the switch fires screen shakes, a voice and the
 * cockpit skill name plate at fixed seconds since Start. The component then destroys itself. The
 * name plate runs inside a cut-in pause, and the sequence moves on only once the plate reports
 * that it has finished, so the total length depends on how long the plate plays.
 */
using UnityEngine;

/// <summary>
/// ゲーム処理：必殺技演出（暗殺ハント）
/// ZENVITIA 204211733
/// [No1].暗殺ハント_低、[No2].暗殺ハント_中、[No3].暗殺ハント_高３つ統合版
/// </summary>
///
public class GameProcessSkill5Type101 : GameProcessBase
{
	///<summary>
	/// ステップ
	///</summary>
	private enum Step
	{
		Shake1 = 0,	//!< 画面を震わせる（1回目）
		Voice,			//!< 必殺技ボイス
		Anim,			//!< バトルシーン演出
		AnimWait,		//!< アニメの終了待ち
		Shake2,			//!< 画面を震わせる（2回目）
		Max,			//!< 最大値
	};

	/// <summary>
	/// ステップ管理
	/// </summary>
	private Step m_step;

	/// <summary>
	/// ポーズ管理クラスへの参照
	/// </summary>
	private GamePauseManager m_pauseManager;

	/// <summary>
	/// コックピット管理クラスへの参照
	/// </summary>
	private GameBattleCockpitManager m_cockpitManager;

	/// <summary>
	/// Awakeをオーバーライドする
	/// </summary>
	protected override void Awake()
	{
		// The step is set here and the timer in Start, so the sequence begins at Shake1 with zero
		// elapsed time.
		m_step = Step.Shake1;
	}

	/// <summary>
	/// 開始処理をオーバーライドする
	/// </summary>
	protected override void Start()
	{
		m_pauseManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Pause) as GamePauseManager;
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameBattleCockpitManager;

		m_waitTimer = 0.0f;
	}

	/// <summary>
	/// Updateをオーバーライドする
	/// </summary>
	protected override void Update()
	{
		m_waitTimer += Time.deltaTime;

		// Thresholds are absolute times since Start, and each frame runs at most one case, so a
		// long frame that passes several thresholds still advances only one step.
		switch (m_step)
		{

		// 画面を震わせる（1回目）
		case Step.Shake1:
			if (m_waitTimer >= 0.51f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(30.0f, 2.26f, 0.0f);
				m_step = Step.Voice;
			}
			break;

		// 必殺技ボイス
		case Step.Voice:
			if (m_waitTimer >= 2.8f)
			{
				SystemManager.getSoundManager().PlayVoice(11168);
				m_step = Step.Anim;
			}
			break;

		// バトルシーン演出
		case Step.Anim:
			if (m_waitTimer >= 3.67f)
			{
				m_pauseManager.CutInPause();
				m_cockpitManager.PlaySkillNamePlate(GameBattleCockpitManager.ESkillNamePlate.ASSAULT_HUNT);
				m_step = Step.AnimWait;
			}
			break;

		// アニメの終了待ち
		case Step.AnimWait:
			if (m_cockpitManager.IsPlaySkillNamePlate() == false)
			{
				// Resuming pairs the CutInPause from the Anim step; Shake2 is entered only after
				// the plate ends, so its 3.8 s mark is a minimum, not an exact time.
				m_pauseManager.CutInResume();
				m_step = Step.Shake2;
			}
			break;

		// 画面を震わせる（2回目）
		case Step.Shake2:
			if (m_waitTimer >= 3.8f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(120.0f, 0.6f, 0.0f);
				Destroy(this);
			}
			break;
		}
	}

	/// <summary>
	/// LateUpdateをオーバーライドする
	/// </summary>
	protected override void LateUpdate()
	{

	}

}
