/*
 * Plays a timed skill effect through a step machine. m_waitTimer starts at zero in Start, grows by
 * the frame time each Update, and is compared against absolute thresholds. Four shakes fire at
 * 0.6, 1.4, 2.0 and 2.7 seconds. At 4.8 the game is paused for the cut-in and the name plate
 * plays. After the plate stops the pause is lifted, and a fifth shake at 6.0 seconds ends the
 * effect.
 */
using UnityEngine;
using Game;

/*
 * スキル5専用演出「冥王覇道・玄璃光錬（9707325301）」
 */
public class GameProcessSkill5Type114 : GameProcessBase
{
	private enum Step
	{
		Shake1,     // 揺れ１
		Shake2,     // 揺れ２
		Shake3,     // 揺れ３
		Shake4,     // 揺れ４
		Shake5,     // 揺れ５
		Anim,       // アニメーション
		AnimWait,   // アニメーション終了待ち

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
		// Both managers must already be registered under these types; otherwise the casts yield
		// null and the Anim step fails on its first call.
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
				if (m_waitTimer >= 0.6f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(5.0f, 0.8f, 0.0f);
					m_step = Step.Shake2;
				}
			}
			break;

		// 揺れ２
		case Step.Shake2:
			{
				if (m_waitTimer >= 1.4f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(20.0f, 0.3f, 0.0f);
					m_step = Step.Shake3;
				}
			}
			break;

		// 揺れ３
		case Step.Shake3:
			{
				if (m_waitTimer >= 2.0f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(10.0f, 0.8f, 0.0f);
					m_step = Step.Shake4;
				}
			}
			break;

		// 揺れ４
		case Step.Shake4:
			{
				if (m_waitTimer >= 2.7f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(20.0f, 1.9f, 0.0f);
					m_step = Step.Anim;
				}
			}
			break;

		// アニメーション
		case Step.Anim:
			{
				if (m_waitTimer >= 4.8f)
				{
					// Pausing comes first, so the plate plays while the cut-in pause is in effect.
					m_pauseManager.CutInPause();
					m_cockpitManager.PlaySkillNamePlate (GameBattleCockpitManager.ESkillNamePlate.CRYSTAL_BREAKER);

					m_step = Step.AnimWait;
				}
			}
			break;

		// アニメーション終了待ち
		case Step.AnimWait:
			{
				if (m_cockpitManager.IsPlaySkillNamePlate() == true)
				{
					// Breaking here exits the switch, keeping the step at AnimWait for the next
					// frame.
					break;
				}

				m_pauseManager.CutInResume();
				m_step = Step.Shake5;
			}
			break;

		// 揺れ５
		case Step.Shake5:
			{
				if (m_waitTimer >= 6.0f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(25.0f, 1.5f, 0.0f);
					m_step = Step.Anim;
					// The game was resumed in AnimWait, so no cut-in pause remains when the
					// component goes away.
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
