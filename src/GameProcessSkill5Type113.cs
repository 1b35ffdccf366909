/*
 * Plays a timed skill effect whose steps each wait for m_waitTimer to pass an absolute time
 * measured from Start. Shakes fire at 1.1, 3.1 and 4.28 seconds. At 4.6 the game enters the cut-in
 * pause and the name plate plays. AnimWait polls the cockpit each frame and lifts the pause when
 * the plate stops, and a final shake at 5.58 seconds precedes self-destruction.
 */
using UnityEngine;
using Game;

/*
 * スキル5専用演出「至上号訂・秩序無衡（9707325202）」
 */
public class GameProcessSkill5Type113 : GameProcessBase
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

		// Awake has already chosen the first step, and every threshold below counts from this
		// zero.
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
					// The pause is taken before the plate starts and lifted once in AnimWait, so
					// each pause here is matched by one resume before the component is destroyed.
					m_pauseManager.CutInPause();
					m_cockpitManager.PlaySkillNamePlate (GameBattleCockpitManager.ESkillNamePlate.CAOS_STREAK);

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
				// If the plate runs past 5.58 s, the last shake fires on the first frame after the
				// resume.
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
