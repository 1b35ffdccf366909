/*
 * Runs a timed skill effect as a step machine. Each frame adds the frame time to m_waitTimer, and
 * the current step acts once the timer reaches its threshold, counted from Start and never reset.
 * Shakes fire at 0.6, 2.6 and 5.9 seconds. The cut-in pause and the skill name plate then begin,
 * and when the plate stops the pause is lifted and the component destroys itself.
 */
using UnityEngine;
using Game;

/*
 * スキル5専用演出「死王恐臨・孤影独鳴（9707325102）」
 */
public class GameProcessSkill5Type111 : GameProcessBase
{
	private enum Step
	{
		Shake1,     // 揺れ１
		Shake2,     // 揺れ２
		Shake3,     // 揺れ３
		Shake4,     // 揺れ４
		Anim,       // アニメーション
		AnimWait,   // アニメーション終了待ち
		Shake5,     // 揺れ５
		Shake6,     // 揺れ６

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
		// The as casts give null if a manager of another type is registered, and the later steps
		// call both without a check.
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
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(30.0f, 1.0f, 0.0f);
					m_step = Step.Shake2;
				}
			}
			break;

		// 揺れ２
		case Step.Shake2:
			{
				if (m_waitTimer >= 2.6f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(20.0f, 2.6f, 0.0f);
					m_step = Step.Shake3;
				}
			}
			break;

		// 揺れ３
		case Step.Shake3:
			{
				if (m_waitTimer >= 5.9f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(35.0f, 0.6f, 0.0f);
					m_step = Step.Anim;
				}
			}
			break;

		// アニメーション
		case Step.Anim:
			{
				// This step is reached at 5.9 s or later, so the 5.0 s test passes on the next
				// frame.
				if (m_waitTimer >= 5.0f)
				{
					m_pauseManager.CutInPause();
					m_cockpitManager.PlaySkillNamePlate (GameBattleCockpitManager.ESkillNamePlate.INUTSU_NA_ZOUO);

					m_step = Step.AnimWait;
				}
			} 
			break;

		// アニメーション終了待ち
		case Step.AnimWait:
			{
				if (m_cockpitManager.IsPlaySkillNamePlate() == true)
				{
					// Leaves the switch, so the resume below waits until the plate has stopped.
					break;
				}

				m_pauseManager.CutInResume();
				Destroy(this);
			}
			break;
		}
	}

	// 最後のUpdateが呼ばれた後に呼ばれる関数
	protected override void LateUpdate ()
	{
	}
}
