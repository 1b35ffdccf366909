/*
 * Plays a special-move sequence from Update that shakes the screen at 2.7 s and shows the cockpit
 * skill name plate at 8.7 s inside a cut-in pause. After the plate ends, it asks the character
 * manager to switch back to the default stage at 10.5 s and then destroys itself. Times are
 * absolute seconds on the inherited timer, which Start sets to zero and Update advances by delta
 * time.
 */
using UnityEngine;

/// <summary>
/// ゲーム処理：必殺技演出（聖術の祥華）呪祷系
/// ZENVITIA 204211733
/// [No113].必殺技演出（聖術の祥華）呪祷系
/// </summary>

public class GameProcessSkill5Type108 : GameProcessBase
{
	/// <summary>
	/// ステップ
	/// </summary>
	private enum Step
	{
		Anim = 0,	//!< バトルシーン演出
		AnimWait,	//!< バトルシーン演出終了待ち
		StageReset,	//!< ステージをリセットする
		Shake1,		//!< 画面を震わせる1
		Max,		//!< 最大値
	};

	/// <summary>
	/// ステップ管理
	/// </summary>
	private Step m_step;

	/// <summary>
	/// キャラ管理クラスへの参照
	/// </summary>
	private GameCharaManager m_charaManager;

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
		// The sequence starts at Shake1, not at Anim, the enum's first member; each case names the
		// step that follows it.
		m_step = Step.Shake1;
	}

	/// <summary>
	/// 開始処理をオーバーライドする
	/// </summary>
	protected override void Start()
	{
		m_charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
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
			if (m_waitTimer >= 2.7f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(1.0f, 1.0f, 0.0f);
				m_step = Step.Anim;
			}
			break;
		
		// バトルシーン演出
		case Step.Anim:
			if (m_waitTimer >= 8.7f)
			{
				m_pauseManager.CutInPause();
				m_cockpitManager.PlaySkillNamePlate(GameBattleCockpitManager.ESkillNamePlate.SEIMEI_NO_SYOUKA);
				m_step = Step.AnimWait;
			}
			break;
		
		// バトルシーン演出終了
		case Step.AnimWait:
			// バトルシーン演出終了後に「背景を戻す」を設定する
			if (m_cockpitManager.IsPlaySkillNamePlate() == false)
			{
				// The resume pairs the CutInPause in the Anim step and must come before the stage
				// reset step is entered.
				m_pauseManager.CutInResume();
				m_step = Step.StageReset;
			}
			break;
		
		// ステージリセットを待つ
		case Step.StageReset:
			if (m_waitTimer >= 10.5f)
			{
				// The stage change goes through the character manager; 10.5 s is a minimum,
				// because this step is reached only after the plate has finished.
				m_charaManager.SetChangeStageNo(GameStageManager.StageList.Default);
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
