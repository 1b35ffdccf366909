/*
 * Runs the same kind of frame-by-frame skill sequence as a component: three timed screen shakes, a
 * cut-in pause with the BAD_RUDE_SWORD name plate, then a final shake and self-destruction. Start
 * must run before Update, because it fetches both managers and zeroes the timer that every step
 * reads.
 */
using UnityEngine;
public class GameProcessSkill5Type122 : GameProcessBase
{
	/// <summary>
	/// ステップ
	/// </summary>
	enum Step
	{
		Shake1,		// 振動
		Shake2,		// 振動
		Anim,		// 演出
		AnimWait,	// 演出の終了待ち
		Shake3,		// 振動
		Shake4,		// 振動
		Max
	}
	Step m_step;	// ステップ
	GamePauseManager m_pauseManager;//ポーズマネージャー
	GameBattleCockpitManager m_cockpitManager;//バトルのコクピット
	/// <summary>
	/// 起動時処理
	/// </summary>
	protected override void Awake()
	{
		m_step = Step.Shake1;
	}
	/// <summary>
	/// 開始処理
	/// </summary>
	protected override void Start()
	{
		m_pauseManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Pause ) as GamePauseManager;
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Cockpit ) as GameBattleCockpitManager;
		m_waitTimer = 0.0f;
	}
	
	/// <summary>
	/// 更新処理
	/// </summary>
	protected override void Update()
	{
		m_waitTimer += Time.deltaTime;
		// Steps advance by explicit assignment, not enum order: Shake1, Shake2, Shake3, Anim,
		// AnimWait, Shake4. Each frame moves at most one step, because every case ends in a break.
		switch( m_step )
		{//振動→演出→振動
		case Step.Shake1:
			if( m_waitTimer >= 1.1f )
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart( 25.0f, 1.95f, 0.0f ); 
				m_step = Step.Shake2;
			}
			break;
		case Step.Shake2:
			if( m_waitTimer >= 3.8f )
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart( 25.0f, 0.2f, 0.0f ); 
				m_step = Step.Shake3;
			}
			break;
		case Step.Shake3:
			if( m_waitTimer >= 4.7f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart( 10.0f, 0.9f, 0.0f ); 
				m_step = Step.Anim;
			}
			break;
		case Step.Anim:
			if( m_waitTimer >= 5.6f )
			{
				m_pauseManager.CutInPause();
				m_cockpitManager.PlaySkillNamePlate( GameBattleCockpitManager.ESkillNamePlate.BAD_RUDE_SWORD );
				m_step = Step.AnimWait;
			}
			break;
		case Step.AnimWait:
			if(m_cockpitManager.IsPlaySkillNamePlate() == true)break;
			m_pauseManager.CutInResume();
			m_step = Step.Shake4;
			break;
		case Step.Shake4:
			// The Anim step needed the timer to reach 5.6, and the timer only grows, so this check
			// is already true and the last shake fires on the frame after the resume.
			if( m_waitTimer >= 5.6f )
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart( 40.0f, 1.7f, 0.0f ); 
				// Removing the component ends the sequence, so no later Update runs.
				UnityEngine.Object.Destroy(this);
			}
			break;
		}
		return;
	}

	/// <summary>
	/// 更新処理の後
	/// </summary>
	protected override void LateUpdate()
	{
		return;
	}
}
