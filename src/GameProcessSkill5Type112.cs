/*
 * Plays a timed skill effect as a step machine driven by m_waitTimer, which Start zeroes and each
 * Update advances by the frame time without resetting between steps. Shakes start at 1.1, 3.1 and
 * 4.28 seconds, and the cut-in pause and name plate begin at 4.6. Once the plate has stopped, the
 * pause is lifted. A last shake at 5.58 seconds ends the effect and destroys the component. Each
 * case sets its successor by hand, so the enum's declaration order does not fix the sequence.
 */
using UnityEngine;
using Game;

/*
 * スキル5専用演出「業魔殺戮・連郭飛礬（9707325201）」
 */
public class GameProcessSkill5Type112 : GameProcessBase
{
	private enum Step
	{
		Shake1,     // 揺れ１
		Shake2,     // 揺れ２
		Shake3,     // 揺れ３
		Shake4,     // 揺れ４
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
		m_pauseManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Pause) as GamePauseManager;
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameBattleCockpitManager;

		m_waitTimer = 0.0f;
	}
	
	// 毎フレーム呼ばれる関数
	protected override void Update ()
	{
		m_waitTimer += Time.deltaTime;

		// Only one step runs per frame. If a long frame moves the timer from 1.0 to 3.5, Shake1
		// fires now and Shake2 fires on the next frame.
		switch (m_step)
		{
		// 揺れ１
		case Step.Shake1:
			{
				if (m_waitTimer >= 1.1f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(25.0f, 1.9f, 0.0f);
					m_step = Step.Shake2;
				}
			}
			break;

		// 揺れ２
		case Step.Shake2:
			{
				if (m_waitTimer >= 3.1f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(10.0f, 1.0f, 0.0f);
					m_step = Step.Shake3;
				}
			}
			break;

		// 揺れ３
		case Step.Shake3:
			{
				if (m_waitTimer >= 4.28f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(35.0f, 0.4f, 0.0f);
					m_step = Step.Anim;
				}
			}
			break;

		// アニメーション
		case Step.Anim:
			{
				if (m_waitTimer >= 4.6f)
				{
					m_pauseManager.CutInPause();
					m_cockpitManager.PlaySkillNamePlate (GameBattleCockpitManager.ESkillNamePlate.RENGOKU_HAKAN);

					m_step = Step.AnimWait;
				}
			}
			break;

		// アニメーション終了待ち
		case Step.AnimWait:
			{
				if (m_cockpitManager.IsPlaySkillNamePlate() == true)
				{
					break;
				}

				m_pauseManager.CutInResume();
				m_step = Step.Shake4;
			}
			break;

		// 揺れ４
		case Step.Shake4:
			{
				if (m_waitTimer >= 5.58f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(35.0f, 1.2f, 0.0f);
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
