/*
 * Drives a skill effect one frame at a time: three timed screen shakes, then a cut-in pause while
 * the CAOS_STREAK_2 skill name plate plays, then one last shake, after which the component
 * destroys itself. Awake sets the first step, Start fetches the pause and cockpit managers and
 * zeroes the timer, and Update advances m_step through the stages.
 */
using UnityEngine;
public class GameProcessSkill5Type121 : GameProcessBase
{
	/// <summary>
	/// ステップ
	/// </summary>
	enum Step
	{
		Shake1,		// 振動
		Shake2,		// 振動
		Shake3,		// 振動
		Shake4,		// 振動
		Anim,		// 演出
		AnimWait,	// 演出の終了待ち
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
		// The timer counts seconds since Start and is never reset, so each threshold below is an
		// absolute time, not a gap after the previous step.
		m_waitTimer += Time.deltaTime;
		switch( m_step )
		{//振動→演出→振動
		case Step.Shake1:
			if( m_waitTimer >= 1.1f )
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart( 25.0f, 1.9f, 0.0f ); 
				m_step = Step.Shake2;
			}
			break;
		case Step.Shake2:
			if( m_waitTimer >= 3.1f )
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart( 10.0f, 1.0f, 0.0f ); 
				m_step = Step.Shake3;
			}
			break;
		case Step.Shake3:
			if( m_waitTimer >= 4.28f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart( 35.0f, 0.4f, 0.0f ); 
				m_step = Step.Anim;
			}
			break;
		case Step.Anim:
			if( m_waitTimer >= 4.6f )
			{
				m_pauseManager.CutInPause();
				m_cockpitManager.PlaySkillNamePlate( GameBattleCockpitManager.ESkillNamePlate.CAOS_STREAK_2 );
				m_step = Step.AnimWait;
			}
			break;
		case Step.AnimWait:
			// Stays in this step while the plate plays; the resume and the move to Shake4 happen
			// on the first frame it reports done.
			if(m_cockpitManager.IsPlaySkillNamePlate() == true)break;
			m_pauseManager.CutInResume();
			m_step = Step.Shake4;
			break;
		case Step.Shake4:
			// If the timer already passed 5.58 during the plate wait, this shake fires on the
			// frame right after the resume.
			if( m_waitTimer >= 5.58f )
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart( 35.0f, 1.2f, 0.0f ); 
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
