/*
 * Plays a timed skill effect as a sequence of steps, each firing once m_waitTimer, zeroed in Start
 * and advanced by the frame time every Update, reaches its absolute threshold. Shakes start at
 * 0.6, 1.4, 2.0 and 2.7 seconds. At 4.9 the cut-in pause begins and the name plate plays. AnimWait
 * lifts the pause once the plate stops, and a fifth shake at 6.0 seconds precedes destroying the
 * component.
 */
using UnityEngine;
using Game;

/*
 * スキル5専用演出「霊王冥道・義葦杖腿（9707325302）」
 */
public class GameProcessSkill5Type115 : GameProcessBase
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
		m_pauseManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Pause) as GamePauseManager;
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameBattleCockpitManager;

		m_waitTimer = 0.0f;
	}
	
	// 毎フレーム呼ばれる関数
	protected override void Update ()
	{
		// The timer is never reset between steps, so every threshold below is time since Start.
		m_waitTimer += Time.deltaTime;

		// At most one step acts per frame. A frame that jumps the timer from 0.5 to 1.5 fires
		// Shake1 now and Shake2 on the following frame.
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
				if (m_waitTimer >= 4.9f)
				{
					m_pauseManager.CutInPause();
					m_cockpitManager.PlaySkillNamePlate (GameBattleCockpitManager.ESkillNamePlate.SPIRAL_JAIL);

					m_step = Step.AnimWait;
				}
			}
			break;

		// アニメーション終了待ち
		case Step.AnimWait:
			{
				// Keeps polling each frame; the resume below runs only after the plate reports it
				// has stopped.
				if (m_cockpitManager.IsPlaySkillNamePlate() == true)
				{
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
