/*
 * Plays a timed skill effect through a step machine. m_waitTimer is zeroed in Start, grows by the
 * frame time every Update, and is never reset. Shakes fire at 1.1, 4.7, 5.4 and 6.0 seconds. At
 * 6.5 the game enters the cut-in pause and the name plate plays. Once the plate stops, the pause
 * is lifted, and a fifth shake at 7.5 seconds ends the effect and destroys the component.
 */
using UnityEngine;
using Game;

/*
 * スキル5専用演出「神王矢道・愛結愛永（9707325502）」
 */
public class GameProcessSkill5Type117 : GameProcessBase
{
	/// <summary>
	/// Steps run Shake1, Shake2, Shake3, Shake4, Anim, AnimWait, Shake5, because each case names
	/// its successor; Shake2 jumps straight to Shake3 past the two cut-in entries.
	/// </summary>
	private enum Step
	{
		Shake1,     // 揺れ１
		Shake2,     // 揺れ２
		Anim,       // アニメーション
		AnimWait,   // アニメーション終了待ち
		Shake3,     // 揺れ３
		Shake4,     // 揺れ４
		Shake5,     // 揺れ５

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
				if (m_waitTimer >= 1.1f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(15.0f, 0.7f, 0.0f);
					m_step = Step.Shake2;
				}
			}
			break;

		// 揺れ２
		case Step.Shake2:
			{
				if (m_waitTimer >= 4.7f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(15.0f, 0.5f, 0.0f);
					m_step = Step.Shake3;
				}
			}
			break;

		// 揺れ３
		case Step.Shake3:
			{
				if (m_waitTimer >= 5.4f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(20.0f, 0.5f, 0.0f);
					m_step = Step.Shake4;
				}
			}
			break;

		// 揺れ４
		case Step.Shake4:
			{
				if (m_waitTimer >= 6.0f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(35.0f, 0.3f, 0.0f);
					m_step = Step.Anim;
				}
			}
			break;

		// アニメーション
		case Step.Anim:
			{
				if (m_waitTimer >= 6.5f)
				{
					m_pauseManager.CutInPause();
					m_cockpitManager.PlaySkillNamePlate (GameBattleCockpitManager.ESkillNamePlate.LOVE_OF_LOVE);

					m_step = Step.AnimWait;
				}
			}
			break;

		// アニメーション終了待ち
		case Step.AnimWait:
			{
				if (m_cockpitManager.IsPlaySkillNamePlate() == true)
				{
					// Breaking leaves the switch, so the resume is held back while the plate
					// plays.
					break;
				}

				m_pauseManager.CutInResume();
				m_step = Step.Shake5;
			}
			break;

		// 揺れ５
		case Step.Shake5:
			{
				if (m_waitTimer >= 7.5f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(35.0f, 1.2f, 0.0f);
					// The pause was already lifted in AnimWait, so destroying the component here
					// leaves no cut-in pause in place.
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
