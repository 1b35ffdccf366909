/*
 * Plays a skill effect in timed stages: four screen shakes at 0.5, 2.62, 3.3 and 5.8 seconds after
 * Start, then a cut-in pause while the FLASH_RUSH name plate plays, then a last shake at 6.8
 * seconds before the component destroys itself. The managers are looked up once in Start and
 * reused by the Anim and AnimWait steps.
 */
using UnityEngine;
public class GameProcessSkill5Type123 : GameProcessBase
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
		Shake5,		// 振動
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
		m_waitTimer += Time.deltaTime;
		// Only one case runs per frame, so if a long frame crosses two thresholds, for example the
		// timer jumping from 3.2 to 5.9, Shake3 fires now and Shake4 fires on the next frame.
		switch( m_step )
		{//振動→演出→振動
		case Step.Shake1:
			if( m_waitTimer >= 0.5f )
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart( 15.0f, 1.9f, 0.0f ); 
				m_step = Step.Shake2;
			}
			break;
		case Step.Shake2:
			if( m_waitTimer >= 2.62f )
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart( 25.0f, 0.75f, 0.0f ); 
				m_step = Step.Shake3;
			}
			break;
		case Step.Shake3:
			if( m_waitTimer >= 3.3f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart( 10.0f, 0.6f, 0.2f ); 
				m_step = Step.Shake4;
			}
			break;
		case Step.Shake4:
			if( m_waitTimer >= 5.8f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart( 20.0f, 0.2f, 0.0f ); 
				m_step = Step.Anim;
			}
			break;
		case Step.Anim:
			if( m_waitTimer >= 5.97f )
			{
				m_pauseManager.CutInPause();
				m_cockpitManager.PlaySkillNamePlate( GameBattleCockpitManager.ESkillNamePlate.FLASH_RUSH );
				m_step = Step.AnimWait;
			}
			break;
		case Step.AnimWait:
			// The pause is held until the plate finishes. CutInResume is reached only after the
			// matching CutInPause in the Anim step.
			if(m_cockpitManager.IsPlaySkillNamePlate() == true)break;
			m_pauseManager.CutInResume();
			m_step = Step.Shake5;
			break;
		case Step.Shake5:
			if( m_waitTimer >= 6.8f )
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart( 35.0f, 0.8f, 0.0f ); 
				// Destroying the component here ends the sequence once the final shake has
				// started.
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
