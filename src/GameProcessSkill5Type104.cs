using UnityEngine;

/// <summary>
/// ゲーム処理：必殺技演出（セイントローズ⇒ゴドレシア）魔術型
/// ZENVITIA 204211733
/// [No109].必殺技演出（セイントローズ⇒ゴドレシア）魔術型
/// </summary>

public class GameProcessSkill5Type104 : GameProcessBase
{
	/// <summary>
	/// ステップ
	/// </summary>
	private enum Step
	{
		Shake1 = 0,	//!< 画面を震わせる1
		Shake2,		//!< 画面を震わせる2
		Shake3,		//!< 画面を震わせる3
		Max,		//!< 最大値
	};

	/// <summary>
	/// ステップ管理
	/// </summary>
	private Step m_step;

	/// <summary>
	/// Awakeをオーバーライドする
	/// </summary>
	protected override void Awake()
	{
		// This sequence has only three timed shakes, with no pause or name plate.
		m_step = Step.Shake1;
	}

	/// <summary>
	/// 開始処理をオーバーライドする
	/// </summary>
	protected override void Start()
	{
		m_waitTimer = 0.0f;
	}

	/// <summary>
	/// Updateをオーバーライドする
	/// </summary>
	protected override void Update()
	{
		// The thresholds below are absolute seconds since Start.
		m_waitTimer += Time.deltaTime;

		switch (m_step)
		{

		// 画面を震わせる1
		case Step.Shake1:
			if (m_waitTimer >= 0.5f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(30.0f, 0.56f, 0.0f);
				m_step = Step.Shake2;
			}
			break;

		// 画面を震わせる2
		case Step.Shake2:
			if (m_waitTimer >= 1.5f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(30.0f, 1.2f, 0.0f);
				m_step = Step.Shake3;
			}
			break;

		// 画面を震わせる3
		case Step.Shake3:
			// There is a 3.8 s gap after the second shake. Destroy ends the sequence on the same
			// frame as the final shake.
			if (m_waitTimer >= 5.3f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(120.0f, 0.6f, 0.0f);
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
