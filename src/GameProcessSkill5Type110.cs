/*
 * Runs a special-move sequence from Update: shakes at 0.6, 2.6 and 5.9 s, then the cockpit skill
 * name plate inside a cut-in pause. The component destroys itself as soon as the plate finishes,
 * with no shake after it. Times are seconds since Start on the inherited timer, which Start sets
 * to zero and Update advances by delta time.
 */
using UnityEngine;

/// <summary>
/// ゲーム処理：必殺技演出（錬魔奥義の絡繰）呪祷系
/// ZENVITIA 204211733
/// </summary>

public class GameProcessSkill5Type110 : GameProcessBase
{
	/// <summary>
	/// ステップ
	/// </summary>
	private enum Step
	{
		Shake1 = 0,	//!< 画面を震わせる1
		Shake2,		//!< 画面を震わせる2
		Shake3,		//!< 画面を震わせる3
		Shake4,		//!< 画面を震わせる4
		Anim,		//!< バトルシーン演出
		AnimWait,	//!< バトルシーン演出終了待ち
		Shake5,		//!< 画面を震わせる5
		Shake6,		//!< 画面を震わせる6
		Max,		//!< 最大値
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

		// One case runs per frame, so every step change, including the move from the third shake
		// into the plate, takes at least one frame.
		switch (m_step)
		{

		// 画面を震わせる1
		case Step.Shake1:
			if (m_waitTimer >= 0.6f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(30.0f, 1.0f, 0.0f);
				m_step = Step.Shake2;
			}
			break;

		// 画面を震わせる2
		case Step.Shake2:
			if (m_waitTimer >= 2.6f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(20.0f, 2.6f, 0.0f);
				m_step = Step.Shake3;
			}
			break;

		// 画面を震わせる3
		case Step.Shake3:
			if (m_waitTimer >= 5.9f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(35.0f, 0.6f, 0.0f);
				m_step = Step.Anim;
			}
			break;

		// バトルシーン演出
		case Step.Anim:
			// Shares the 5.9 s threshold with Shake3, so the plate starts on the frame after the
			// third shake, since each frame runs only one case.
			if (m_waitTimer >= 5.9f)
			{
				m_pauseManager.CutInPause();
				m_cockpitManager.PlaySkillNamePlate(GameBattleCockpitManager.ESkillNamePlate.SENRITSU_NO_MUCHI);
				m_step = Step.AnimWait;
			}
			break;

		// バトルシーン演出終了
		case Step.AnimWait:
			// バトルシーン演出終了後に処理を終える
			if (m_cockpitManager.IsPlaySkillNamePlate() == false)
			{
				// The resume pairs the CutInPause above. This is the last step, so the sequence
				// ends as soon as the plate stops.
				m_pauseManager.CutInResume();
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
