/*
 * Plays a special-move sequence from Update, firing screen shakes and the cockpit skill name plate
 * at fixed seconds since Start, measured on the inherited timer that Start sets to zero. A long
 * first shake starts at 1.5 s, and the plate plays at 5.3 s under a cut-in pause. After the plate
 * ends, three shakes follow at 6.7, 6.9 and 8.7 s, and then the component destroys itself.
 */
using UnityEngine;

/// <summary>
/// ゲーム処理：必殺技演出（閃光ライト）
/// ZENVITIA 204211733
/// </summary>

public class GameProcessSkill5Type105 : GameProcessBase
{
	/// <summary>
	/// ステップ
	/// </summary>
	private enum Step
	{
		Shake1 = 0,	//!< 画面を震わせる1
		Anim,		//!< バトルシーン演出
		AnimWait,	//!< バトルシーン演出終了待ち
		Shake2,		//!< 画面を震わせる2
		Shake3,		//!< 画面を震わせる3
		Shake4,		//!< 画面を震わせる4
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

		// Only one case runs per frame, so Shake2 and Shake3, 0.2 s apart, fire on separate frames
		// even when a single frame spans both times.
		switch (m_step)
		{

		// 画面を震わせる1
		case Step.Shake1:
			if (m_waitTimer >= 1.5f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(16.0f, 3.0f, 0.0f);
				m_step = Step.Anim;
			}
			break;
		
		// バトルシーン演出
		case Step.Anim:
			if (m_waitTimer >= 5.3f)
			{
				m_pauseManager.CutInPause();
				m_cockpitManager.PlaySkillNamePlate(GameBattleCockpitManager.ESkillNamePlate.RELIGHT_LIGHT);
				m_step = Step.AnimWait;
			}
			break;
		
		// バトルシーン演出終了
		case Step.AnimWait:
			// バトルシーン演出終了後に「画面を震わせる」を設定する
			if (m_cockpitManager.IsPlaySkillNamePlate() == false)
			{
				// The resume matches the CutInPause in the Anim step; the shakes after it wait
				// first for the plate to finish and then for their own times.
				m_pauseManager.CutInResume();
				m_step = Step.Shake2;
			}
			break;

		// 画面を震わせる2
		case Step.Shake2:
			if (m_waitTimer >= 6.7f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(60.0f, 0.4f, 0.0f);
				m_step = Step.Shake3;
			}
			break;

		// 画面を震わせる3
		case Step.Shake3:
			if (m_waitTimer >= 6.9f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(32.0f, 1.4f, 0.0f);
				m_step = Step.Shake4;
			}
			break;

		// 画面を震わせる4
		case Step.Shake4:
			if (m_waitTimer >= 8.7f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(100.0f, 0.5f, 0.0f);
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
