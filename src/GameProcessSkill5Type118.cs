/*
 * Plays a short timed skill effect as a step machine keyed to m_waitTimer, which Start zeroes and
 * each Update advances by the frame time. Shakes fire at 0.82 and 2.7 seconds, and the cut-in
 * pause and name plate start just after, at 2.72. When the plate stops, the pause is lifted. A
 * shake at 3.7 seconds then ends the effect and destroys the component.
 */
using UnityEngine;
using Game;

/*
 * スキル5専用演出「勇王剣道・雷凰斬鉄（9707325602）」
 */
public class GameProcessSkill5Type118 : GameProcessBase
{
	private enum Step
	{
		Shake1,     // 揺れ１
		Shake2,     // 揺れ２
		Anim,       // アニメーション
		AnimWait,   // アニメーション終了待ち
		Shake3,     // 揺れ３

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
				if (m_waitTimer >= 0.82f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(15.0f, 0.9f, 0.0f);
					m_step = Step.Shake2;
				}
			}
			break;

		// 揺れ２
		case Step.Shake2:
			{
				if (m_waitTimer >= 2.7f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(25.0f, 0.1f, 0.0f);
					m_step = Step.Anim;
				}
			}
			break;

		// アニメーション
		case Step.Anim:
			{
				// The threshold is only 0.02 s after the second shake, so at 60 frames per second
				// the plate starts one or two frames after that shake.
				if (m_waitTimer >= 2.72f)
				{
					m_pauseManager.CutInPause();
					m_cockpitManager.PlaySkillNamePlate (GameBattleCockpitManager.ESkillNamePlate.GLORIOUS_SWORD);

					m_step = Step.AnimWait;
				}
			}
			break;

		// アニメーション終了待ち
		case Step.AnimWait:
			{
				if (m_cockpitManager.IsPlaySkillNamePlate() == true)
				{
					// Leaves the switch, so the step stays at AnimWait until the plate has
					// stopped.
					break;
				}

				m_pauseManager.CutInResume();
				m_step = Step.Shake3;
			}
			break;

		// 揺れ３
		case Step.Shake3:
			{
				if (m_waitTimer >= 3.7f)
				{
					Game.Utility.s_gameScreen.GetGameShake().ShakeStart(25.0f, 1.3f, 0.0f);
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
