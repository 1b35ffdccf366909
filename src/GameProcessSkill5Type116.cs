/*
 * Runs a timed skill effect as a step machine. m_waitTimer counts up from zero in Start by the
 * frame time, and each step acts once it passes that step's threshold. Shakes fire at 1.5, 4.2 and
 * 5.2 seconds. At 5.9 the game is paused for the cut-in while the name plate plays. The pause is
 * lifted when the plate stops, and a shake at 6.9 seconds ends the effect.
 */
using UnityEngine;
using Game;

/*
 * スキル5専用演出「龍王矢道・空箭駆釣（9707325401）」
 */
public class GameProcessSkill5Type116 : GameProcessBase
{
	/// <summary>
	/// The run order is Shake1, Shake2, Shake3, Anim, AnimWait, Shake4, because each case names its
	/// successor; declaration order plays no part.
	/// </summary>
	private enum Step
	{
		Shake1,     // 揺れ１
		Shake2,     // 揺れ２
		Anim,       // アニメーション
		AnimWait,   // アニメーション終了待ち
		Shake3,     // 揺れ３
		Shake4,     // 揺れ４

		Max,
	};

	private Step m_step;    // 現在の進行状態

	private GamePauseManager m_pauseManager;			// ポーズマネージャー
	private GameBattleCockpitManager m_cockpitManager;	// バトルコックピットマネージャー

	// Processが生成された時に呼ばれる関数
    protected override void Awake()
    {
		m_step = Step.Shake1;
	}
	
	// 最初のUpdateが呼ばれる直前に呼ばれる関数
    protected override void Start()
    {
		m_pauseManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Pause) as GamePauseManager;
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameBattleCockpitManager;

		m_waitTimer = 0.0f;
	}
	
	// 毎フレーム呼ばれる関数
	protected override void Update ()
	{
		m_waitTimer += Time.deltaTime;

		switch (m_step)
		{
		// 揺れ１
		case Step.Shake1:
			{
				if (m_waitTimer >= 1.5f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(12.0f, 1.6f, 0.0f);
					m_step = Step.Shake2;
				}
			}
			break;

		// 揺れ２
		case Step.Shake2:
			{
				if (m_waitTimer >= 4.2f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(1.0f, 1.4f, 0.0f);
					m_step = Step.Shake3;
				}
			}
			break;

		// 揺れ３
		case Step.Shake3:
			{
				if (m_waitTimer >= 5.2f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(11.0f, 0.8f, 0.0f);
					m_step = Step.Anim;
				}
			}
			break;

		// アニメーション
		case Step.Anim:
			{
				if (m_waitTimer >= 5.9f)
				{
					m_pauseManager.CutInPause();
					m_cockpitManager.PlaySkillNamePlate (GameBattleCockpitManager.ESkillNamePlate.UNLIMITED_ARROW);

					m_step = Step.AnimWait;
				}
			}
			break;

		// アニメーション終了待ち
		case Step.AnimWait:
			{
				if (m_cockpitManager.IsPlaySkillNamePlate() == true)
				{
					// Exits the switch, so the step stays at AnimWait until the plate has stopped.
					break;
				}

				m_pauseManager.CutInResume();
				m_step = Step.Shake4;
			}
			break;

		// 揺れ４
		case Step.Shake4:
			{
				// If the plate is still playing at 6.9 s, this shake fires on the first frame
				// after the resume instead.
				if (m_waitTimer >= 6.9f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(35.0f, 0.5f, 0.0f);
					Destroy(this);
				}
			}
			break;
		}
	}

	// 最後のUpdateが呼ばれた後に呼ばれる関数
	protected override void LateUpdate ()
	{
	}
}
