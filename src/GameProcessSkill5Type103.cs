/*
 * Drives a timed special-move sequence from Update. The inherited timer, set to zero in Start,
 * accumulates delta time, and each case fires a screen shake or the cockpit name plate once its
 * absolute time since Start is reached. The run order is three shakes at 1.73, 2.42 and 3.4 s,
 * then the name plate at 6.7 s under a cut-in pause, then shakes at 8.72 and 9.2 s. After that the
 * component destroys itself.
 */
using UnityEngine;

/// <summary>
/// ゲーム処理：必殺技演出（十蔵分身）技刀型
/// ZENVITIA 204211733
/// [No105].必殺技演出（十蔵分身）技刀型
/// </summary>

public class GameProcessSkill5Type103 : GameProcessBase
{
	/// <summary>
	/// ステップ
	/// </summary>
	private enum Step
	{
		/// <summary>
		/// Declaration order is not run order: each case names its successor, so Anim and AnimWait
		/// run after Shake3 even though they are declared before Shake2.
		/// </summary>
		Shake1 = 0,	//!< 画面を震わせる1
		Anim,		//!< バトルシーン演出
		AnimWait,	//!< バトルシーン演出終了待ち
		Shake2,		//!< 画面を震わせる2
		Shake3,		//!< 画面を震わせる3
		Shake4,		//!< 画面を震わせる4
		Shake5,		//!< 画面を震わせる5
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

		// Only one case runs per frame, so even a frame that passes two thresholds fires a single
		// shake.
		switch (m_step)
		{

		// 画面を震わせる1
		case Step.Shake1:
			if (m_waitTimer >= 1.73f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(50.0f, 0.6f, 0.0f);
				m_step = Step.Shake2;
			}
			break;

		// 画面を震わせる2
		case Step.Shake2:
			if (m_waitTimer >= 2.42f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(30.0f, 0.5f, 0.0f);
				m_step = Step.Shake3;
			}
			break;

		// 画面を震わせる3
		case Step.Shake3:
			if (m_waitTimer >= 3.4f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(30.0f, 2.6f, 0.0f);
				m_step = Step.Anim;
			}
			break;

		// バトルシーン演出
		case Step.Anim:
			if (m_waitTimer >= 6.7f)
			{
				m_pauseManager.CutInPause();
				m_cockpitManager.PlaySkillNamePlate(GameBattleCockpitManager.ESkillNamePlate.JITUZO_BUNSHIN);
				m_step = Step.AnimWait;
			}
			break;

		// バトルシーン演出終了
		case Step.AnimWait:
			// バトルシーン演出終了後に「画面を震わせる」を設定する
			if (m_cockpitManager.IsPlaySkillNamePlate() == false)
			{
				// Resuming pairs the CutInPause in the Anim step; Shake4 is entered only once the
				// plate has ended, even if 8.72 s has already passed.
				m_pauseManager.CutInResume();
				m_step = Step.Shake4;
			}
			break;

		// 画面を震わせる4
		case Step.Shake4:
			if (m_waitTimer >= 8.72f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(50.0f, 0.7f, 0.0f);
				m_step = Step.Shake5;
			}
			break;

		// 画面を震わせる5
		case Step.Shake5:
			if (m_waitTimer >= 9.2f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(100.0f, 0.9f, 0.0f);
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
