/*
 * Plays a timed skill effect whose steps each fire once m_waitTimer, zeroed in Start and grown by
 * the frame time each Update, passes an absolute threshold. One shake at 0.3 seconds leads into
 * the cut-in pause and name plate at 1.35. When the plate stops, the pause is lifted. Shakes at
 * 2.2, 4.2 and 5.4 seconds follow, and the last destroys the component.
 */
using UnityEngine;
using Game;

/*
 * スキル5専用演出「魔王宝珠凶羅・星烈随王光死鉄砲（9707325902）」
 */
public class GameProcessSkill5Type119 : GameProcessBase
{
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
				if (m_waitTimer >= 0.3f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(8.0f, 0.8f, 0.0f);
					// The first shake leads straight into the cut-in; the remaining shakes all
					// come after the resume.
					m_step = Step.Anim;
				}
			}
			break;

		// アニメーション
		case Step.Anim:
			{
				if (m_waitTimer >= 1.35f)
				{
					m_pauseManager.CutInPause();
					m_cockpitManager.PlaySkillNamePlate (GameBattleCockpitManager.ESkillNamePlate.FULL_OVER_POWER);

					m_step = Step.AnimWait;
				}
			}
			break;

		// アニメーション終了待ち
		case Step.AnimWait:
			{
				if (m_cockpitManager.IsPlaySkillNamePlate() == true)
				{
					// Exits the switch, so the resume below waits for the plate to stop.
					break;
				}

				m_pauseManager.CutInResume();
				m_step = Step.Shake2;
			}
			break;

		// 揺れ２
		case Step.Shake2:
			{
				// If the plate is still playing at 2.2 s, this shake fires on the first frame
				// after the resume.
				if (m_waitTimer >= 2.2f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(20.0f, 1.5f, 0.0f);
					m_step = Step.Shake3;
				}
			}
			break;

		// 揺れ３
		case Step.Shake3:
			{
				if (m_waitTimer >= 4.2f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(2.0f, 0.5f, 0.0f);
					m_step = Step.Shake4;
				}
			}
			break;

		// 揺れ４
		case Step.Shake4:
			{
				if (m_waitTimer >= 5.4f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(50.0f, 0.5f, 0.0f);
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
