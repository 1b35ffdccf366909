/*
 * Plays a special-move sequence from Update, with each step firing when the inherited timer
 * reaches its absolute time since Start; Start sets the timer to zero and each frame adds delta
 * time. Shakes at 0.71, 3.7, 4.4 and 5.6 s build up to the cockpit skill name plate at 5.8 s,
 * which plays inside a cut-in pause. After the plate ends, shakes at 7.5 and 9.2 s close the
 * sequence, and the component destroys itself.
 */
using UnityEngine;

/// <summary>
/// ゲーム処理：必殺技演出（雷撒の轍・飯綱が邪）
/// ZENVITIA 204211733
/// </summary>

public class GameProcessSkill5Type107 : GameProcessBase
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
		Max			//!< 最大値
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

		switch (m_step)
		{

		// 画面を震わせる1
		case Step.Shake1:
			if (m_waitTimer >= 0.71f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(16.0f, 2.8f, 0.0f);
				m_step = Step.Shake2;
			}
			break;

		// 画面を震わせる2
		case Step.Shake2:
			if (m_waitTimer >= 3.7f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(25.0f, 0.6f, 0.0f);
				m_step = Step.Shake3;
			}
			break;

		// 画面を震わせる3
		case Step.Shake3:
			if (m_waitTimer >= 4.4f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(30.0f, 0.6f, 0.0f);
				m_step = Step.Shake4;
			}
			break;

		// 画面を震わせる4
		case Step.Shake4:
			if (m_waitTimer >= 5.6f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(45.0f, 0.3f, 0.0f);
				m_step = Step.Anim;
			}
			break;

		// バトルシーン演出
		case Step.Anim:
			// This is only 0.2 s after the fourth shake; because each frame runs one case, the
			// plate starts at the earliest on the frame after Shake4 fires.
			if (m_waitTimer >= 5.8f)
			{
				m_pauseManager.CutInPause();
				m_cockpitManager.PlaySkillNamePlate(GameBattleCockpitManager.ESkillNamePlate.RAITEI_NO_TETTSUI);
				m_step = Step.AnimWait;
			}
			break;

		// バトルシーン演出終了
		case Step.AnimWait:
			// バトルシーン演出終了後に「画面を震わせる」を設定する
			if (m_cockpitManager.IsPlaySkillNamePlate() == false)
			{
				// Pairs the CutInPause above; Shake5 is entered only after the plate finishes, so
				// its 7.5 s mark acts as a minimum rather than an exact time.
				m_pauseManager.CutInResume();
				m_step = Step.Shake5;
			}
			break;

		// 画面を震わせる5
		case Step.Shake5:
			if (m_waitTimer >= 7.5f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(65.0f, 1.7f, 0.0f);
				m_step = Step.Shake6;
			}
			break;

		// 画面を震わせる6
		case Step.Shake6:
			if (m_waitTimer >= 9.2f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(80.0f, 0.5f, 0.0f);
				// Destroy(this) removes only this component, which stops its Update calls and ends
				// the sequence.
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
