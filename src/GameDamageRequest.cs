/*
 * Turns one attacker's stored damage data into timed per-hit damage requests and attacker/target
 * visual effects, then waits until all of them report finished. SetAttackParam picks the attacker.
 * A DamageProcessStart overload reads that attacker's data from the character manager and fills
 * two pools of reusable request components. Update then polls those components each frame. A
 * three-state cycle guards this: a start is accepted only while idle in StartWait, Main runs until
 * every listed request ends, and Disable switches the component off and returns it to StartWait.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using Game;

public class GameDamageRequest : BaseLayer 
{
	/// <summary>
	/// Cycle order is Disable (one Update to switch off), then StartWait (idle, starts allowed),
	/// then Main (polling), then back to Disable.
	/// </summary>
	enum Step : int
	{
		Disable				= 0,
		StartWait			,
		Main				,

		Max					,
	}

	private Step					m_step						= Step.Disable;
	private GameCharaManager		m_charaManager				= null;
	private GamePauseManager		m_pauseManager				= null;

	/// <summary>
	/// Requests from the current start point into the m_damageOne pool, so clearing this list
	/// neither releases nor resets any component.
	/// </summary>
	private List<GameDamageRequestOne>	m_damageList			= null;
	private GameDamageRequestOne[]	m_damageOne					= null;
	/// <summary>
	/// Next pool slot to hand out; it is never reset between starts and wraps to 0 at the max, so
	/// with 128 slots the 129th hit request reuses the first component.
	/// </summary>
	private int						m_damageComponentIndex		= 0;
	private int						m_damageComponentMax		= 0;

	/// <summary>
	/// Effect requests from the current start are taken from the 41-slot m_effectOne ring the same
	/// way as the damage pool.
	/// </summary>
	private List<GameEffectRequestOne>	m_effectList			= null;
	private GameEffectRequestOne[]	m_effectOne					= null;
	private int						m_effectComponentIndex		= 0;
	private int						m_effectComponentMax		= 0;

	private PartySideType			m_attackSide;
	private PartyCharaID			m_attackCharaId;

	private GameObject				m_damageRequestOneObj		= null;

	protected override void Awake() 
	{
		m_step						= Step.Disable;

		m_charaManager				= Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
		m_pauseManager				= Utility.s_gameScreen.GetGameManager(GameManagerType.Pause) as GamePauseManager;

		// Both pools are added as components on this single object, so destroying it in OnDestroy
		// removes every pooled request at once.
		m_damageRequestOneObj  		= new GameObject("GameDamageRequestOne");
		
		m_damageList				= new List<GameDamageRequestOne>();
		m_damageList.Clear();
		m_damageComponentIndex		= 0;
		m_damageComponentMax		= 128;
		m_damageOne					= new GameDamageRequestOne[m_damageComponentMax];
		for ( int i=0 ; i<m_damageComponentMax ; i++ )
		{
			m_damageOne[i]			= m_damageRequestOneObj.AddComponent<GameDamageRequestOne>();
		}

		
		m_effectList				= new List<GameEffectRequestOne>();
		m_effectList.Clear();
		m_effectComponentIndex		= 0;
		m_effectComponentMax		= 41;
		m_effectOne					= new GameEffectRequestOne[m_effectComponentMax];
		for ( int i=0 ; i<m_effectComponentMax ; i++ )
		{
			m_effectOne[i]			= m_damageRequestOneObj.AddComponent<GameEffectRequestOne>();
		}
	}

	protected override void Start() 
	{
	}

	protected override void Update() 
	{
		switch ( m_step )
		{
		case Step.Disable:

			// Disabling stops Unity from calling Update until DamageProcessStart sets enabled
			// again. The step moves to StartWait at the same time so the next start is accepted.
			enabled					= false;
			m_step					= Step.StartWait;
			break;

		case Step.StartWait:

			break;

		case Step.Main:
			// カットイン再生中は終了判定をしない
			bool isEnd = true;

			if( m_pauseManager.IsCutInPause() == true ){ return; }

			// すべて終了チェック
			foreach ( GameDamageRequestOne one in m_damageList ) 
			{
				if ( !one.IsEnd() )
				{
					isEnd = false;
					break;
				}
			}

			// 演出関係の終了のチェック
			foreach ( GameEffectRequestOne one in m_effectList ) 
			{
				if ( !one.IsEnd() )
				{
					isEnd = false;
					break;
				}
			}

			// Ends only when every damage and effect request reports IsEnd. Two empty lists count
			// as finished, so a start that queued nothing ends on its first Main frame.
			if( isEnd == true ) {
				m_damageList.Clear();
				m_effectList.Clear();
				// Going to Disable rather than straight to StartWait keeps IsDamageProcessStartOk
				// false for one more Update after the last request ends.
				m_step				= Step.Disable;
			}

			break;
		}
	}

	protected override void OnDestroy() 
	{
		// Unity's object truth test is false for an already destroyed object as well as for null.
		if ( m_damageRequestOneObj )
		{
			Destroy( m_damageRequestOneObj );
			m_damageRequestOneObj = null;
		}
	}

	// 基本設定
	public void SetAttackParam( PartySideType attackSide, PartyCharaID attackCharaId )
	{
		// Only stored here; the character data is read later, when one of the start methods runs.
		m_attackSide				= attackSide;
		m_attackCharaId				= attackCharaId;
	}

	// 保存したデータで処理を開始する。
	public void 	DamageProcessStart()
	{
		// Uses every damage entry of the attacker and never marks the start as a combination, so
		// the attacker's own effect is still considered.
		GameCharaStatus.ParamData param	= m_charaManager.GetCharaParam( m_attackSide, m_attackCharaId );
		DamageProcessStart( param.attackData.damageDataList, false );
	}

	// リストの最初のだけの場合
	public void 	DamageProcessStartOne( bool combination=false )
	{
		GameCharaStatus.ParamData param	= m_charaManager.GetCharaParam( m_attackSide, m_attackCharaId );
		// With an empty damage list nothing starts and the step stays as it was; otherwise only
		// the first entry is wrapped in a new one-item list.
		if ( param.attackData.damageDataList.Count > 0 )
		{ 
			List<GameCharaStatus.ParamDamageData> list	= new List<GameCharaStatus.ParamDamageData>();
			list.Add( param.attackData.damageDataList[0] );
			DamageProcessStart( list, combination );
		}
	}

	// 指定したデータで処理を開始する。
	public void		DamageProcessStart( List<GameCharaStatus.ParamDamageData> damageDataList, bool combination=false )
	{
		// The attacker's data is fetched before the step check because the effect section below
		// needs it; a call outside StartWait returns with no change.
		GameCharaStatus.ParamData	param				= m_charaManager.GetCharaParam( m_attackSide, m_attackCharaId );
		if ( m_step != Step.StartWait )
		{
			return;
		}

		enabled								= true;
		m_step								= Step.Main;

		// リストをクリア
		m_damageList.Clear();
		
		// ダメージ量のチェック
		for ( int i=0 ; i<5 ; i++ )
		{
			// ダメージ開始リクエスト
			float total						= 0.0f;
			// For each of the five party slots (0 to 4, cast to PartyCharaID), every damage entry
			// is checked against that slot.
			foreach ( GameCharaStatus.ParamDamageData damageData in damageDataList )
			{
				total						= damageData.GetTotalDamage( (PartyCharaID)i );

				// Only a total with magnitude of at least 1 creates requests, so 0.6 or -0.4 is
				// skipped while -1 or 3 is not. Each hit in damageList for that slot gets its own
				// pooled request.
				if ( total <= -1 || total >= 1 )
				{ 
					// HIT数分作成
					for ( int j=0 ; j<damageData.damageList[i].Count ; j++ )
					{
						// The sound is attached to every hit of the first slot handled for an
						// entry. After that slot the entry's seCallFlag is set, and this method
						// never clears it. With hits on slots 0 and 2, only slot 0's hits carry
						// the sound, and a later start with the same entry adds none.
						m_damageOne[m_damageComponentIndex].SetDamageParam( m_attackSide, m_attackCharaId, damageData, (PartyCharaID)i, j );
						
						// ＳＥフラグチェック
						if ( damageData.seCallFlag == false )
						{
							// ＳＥ再生
							m_damageOne
								[m_damageComponentIndex].SetDamageSe( damageData.seCallCueID, damageData.seCallAllHit );
						}

						// 攻撃対象にリストを追加
						m_damageList.Add( m_damageOne[m_damageComponentIndex] );
						
						// ステータス開始リクエストのリストを作る
						m_damageComponentIndex++;
						if ( m_damageComponentIndex >= m_damageComponentMax )
						{ m_damageComponentIndex = 0; }
					}

					// ＳＥフラグを立てる
					damageData.seCallFlag	= true;
				}
			}
		}

		// リストの初期化
		m_effectList.Clear();
		
		// 合体技の場合は攻撃エフェクトは発生しない
		if ( combination == true )
		{ 	return; }

		// A combination start has already returned with an empty effect list, so only damage
		// requests run for it. Any attack id not listed in the switches below leaves effectId at
		// 0, which adds no attacker effect.
		int effectId						= 0;
		float effectTiming					= 0.0f;
		JointType jointType					= JointType.Effect;

		// 攻撃側
		if ( m_attackSide == 0 || Utility.s_gamePlayMode == Utility.PlayMode.Arena )
		{
			// A side value of 0 or arena mode reads the effect from party unit records: Normal
			// from the unit's attack, Skill_1 from the party skill and Special from the special
			// skill.
			switch ( param.attackData.attackId )
			{
			case Utility.AttackId.Normal:
				effectId					= param.GetResponceUnit().attack.my_effect_id;
				effectTiming				= (float)param.GetResponceUnit().attack.my_effect_timing;
				jointType					= (JointType)param.GetResponceUnit().attack.my_effect_joint_type;
				break;
			case Utility.AttackId.Skill_1:
				effectId					= param.GetResponcePartyUnit().skill.my_effect_id;
				effectTiming				= (float)param.GetResponcePartyUnit().skill.my_effect_timing;
				jointType					= (JointType)param.GetResponcePartyUnit().skill.my_effect_joint_type;
				break;
			case Utility.AttackId.Special:
				effectId					= param.GetResponcePartyUnit().special_skill.my_effect_id;
				effectTiming				= (float)param.GetResponcePartyUnit().special_skill.my_effect_timing;
				jointType					= (JointType)param.GetResponcePartyUnit().special_skill.my_effect_joint_type;
				break;
			}
		}
		else
		{
			// Any other side reads enemy records; Skill_1 to Skill_8 index the enemy skills array
			// by the id's numeric value minus one.
			switch ( param.attackData.attackId )
			{
			case Utility.AttackId.Normal:
				effectId					= param.GetResponceUnit().attack.my_effect_id;
				effectTiming				= (float)param.GetResponceUnit().attack.my_effect_timing;
				jointType					= (JointType)param.GetResponceUnit().attack.my_effect_joint_type;
				break;
			case Utility.AttackId.Skill_1:
			case Utility.AttackId.Skill_2:
			case Utility.AttackId.Skill_3:
			case Utility.AttackId.Skill_4:
			case Utility.AttackId.Skill_5:
			case Utility.AttackId.Skill_6:
			case Utility.AttackId.Skill_7:
			case Utility.AttackId.Skill_8:
				effectId					= param.GetResponceEnemyUnit().skills[(int)param.attackData.attackId-1].my_effect_id;
				effectTiming				= (float)param.GetResponceEnemyUnit().skills[(int)param.attackData.attackId-1].my_effect_timing;
				jointType					= (JointType)param.GetResponceEnemyUnit().skills[(int)param.attackData.attackId-1].my_effect_joint_type;
				break;
			}
		}

		// 攻撃側の演出
		if ( effectId > 0 )
		{ 
			// NoneCenter places the effect with no side, character or joint. None keeps only the
			// attacker's side. Any other joint binds the effect to the attacker at that joint.
			if ( jointType == JointType.NoneCenter )
			{
				m_effectOne[m_effectComponentIndex].SetPlayParam( effectTiming, effectId, PartySideType.None, PartyCharaID.None, Utility.s_effectReverceFlag, JointType.None );
			}
			else if ( jointType == JointType.None )
			{
				m_effectOne[m_effectComponentIndex].SetPlayParam( effectTiming, effectId, m_attackSide, PartyCharaID.None, Utility.s_effectReverceFlag, JointType.None );
			}
			else
			{
				m_effectOne[m_effectComponentIndex].SetPlayParam( effectTiming, effectId, m_attackSide, m_attackCharaId, Utility.s_effectReverceFlag, jointType );
			}

			// エフェクトのリストを作る
			m_effectList.Add( m_effectOne[m_effectComponentIndex] );
			
			// ステータス開始リクエストのリストを作る
			m_effectComponentIndex++;
			if ( m_effectComponentIndex >= m_effectComponentMax )
			{ m_effectComponentIndex = 0; }
		}
		
		// ダメージを受ける側の演出
		foreach ( GameCharaStatus.ParamDamageData damageData in damageDataList )
		{
			// 演出がなければ、リストも作らない	
			if ( damageData.targetEffectId == 0 )
			{	continue; }
			
			// NoneCenter and None placements add one effect for the whole entry and break out of
			// the target loop. Other joints add one effect per target in damageTargetList, so
			// three targets give three effects.
			foreach ( PartyCharaID targetId in damageData.damageTargetList )
			{
				// 実際に設定する場所を判定して、設定
				if ( damageData.targetEffectJoint == JointType.NoneCenter )
				{
					// センターにキャラがいない時は画面の中心に
					m_effectOne[m_effectComponentIndex].SetPlayParam( damageData.targetEffectTiming, damageData.targetEffectId, PartySideType.None, PartyCharaID.None, Utility.s_effectReverceFlag, JointType.None );

					// エフェクトのリストを作る
					m_effectList.Add( m_effectOne[m_effectComponentIndex] );
					
					// ステータス開始リクエストのリストを作る
					m_effectComponentIndex++;
					if ( m_effectComponentIndex >= m_effectComponentMax )
					{ m_effectComponentIndex = 0; }

					// いくらダメージうけても
					// エフェクトは１回だけ
					break;
				}
				else if ( damageData.targetEffectJoint == JointType.None )
				{
					// 画面の中心に出す演出
					m_effectOne[m_effectComponentIndex].SetPlayParam( damageData.targetEffectTiming, damageData.targetEffectId, damageData.targetSide, PartyCharaID.None, Utility.s_effectReverceFlag, JointType.None );
					
					// エフェクトのリストを作る
					m_effectList.Add( m_effectOne[m_effectComponentIndex] );
					
					// ステータス開始リクエストのリストを作る
					m_effectComponentIndex++;
					if ( m_effectComponentIndex >= m_effectComponentMax )
					{ m_effectComponentIndex = 0; }

					// いくらダメージをうけても
					// 画面中心にはエフェクト１回だけ
					break;
				}
				else
				{
					// 通常はキャラのいる位置に
					m_effectOne[m_effectComponentIndex].SetPlayParam( damageData.targetEffectTiming, damageData.targetEffectId, damageData.targetSide, targetId, Utility.s_effectReverceFlag, damageData.targetEffectJoint );
				}
				
				// エフェクトのリストを作る
				m_effectList.Add( m_effectOne[m_effectComponentIndex] );
				
				// ステータス開始リクエストのリストを作る
				m_effectComponentIndex++;
				if ( m_effectComponentIndex >= m_effectComponentMax )
				{ m_effectComponentIndex = 0; }
			}
		}
	}

	// ダメージ処理対象であるかどうかのフラグ
	public bool IsDamageReq( PartySideType targetPartySideId, PartyCharaID targetPartyCharaId )
	{
		// リストが無い場合はダメージ処理対象ではない
		if ( ( m_damageList == null ) || ( m_damageList.Count == 0 ) )
		{ 	return false; }
		
		// ターゲットの場所を修正してから調べる
		targetPartyCharaId		= m_charaManager.GetCharaLocation( targetPartySideId, targetPartyCharaId );

		// ターゲットが対象かどうか判定する
		for ( int i=0 ; i<m_damageList.Count ; i++ )
		{
			// Uses the location returned by GetCharaLocation above, not the id the caller passed.
			GameDamageRequestOne who = m_damageList[i];
			if ( who.IsTarget( targetPartySideId, targetPartyCharaId ) ) 
			{
				return true;
			}
		}
		return false;
	}

	// ダメージ処理対象の時間を取得
	public float GetNextDamageTime( PartySideType targetPartySideId, PartyCharaID targetPartyCharaId )
	{
		float time					= 100000000.0f;
		float nextTime				= 0.0f;

		// リストが無い場合はダメージ処理対象ではない
		if ( ( m_damageList == null ) || ( m_damageList.Count == 0 ) )
		{ 	return -1.0f; }

		// 最も近いターゲットまでの時間を調べる
		foreach ( GameDamageRequestOne one in m_damageList )
		{
			// Ids go to GetTimeLeft as given, without the location remapping that IsDamageReq
			// applies; negative times are ignored.
			nextTime				= one.GetTimeLeft( targetPartySideId, targetPartyCharaId );
			if ( nextTime >= 0.0f && nextTime < time )
			{
				time				= nextTime;
			}
		}
		// If no request gives a time of 0 or more, the 100000000 starting value is returned,
		// unlike the -1 returned for an empty list.
		return time;
	}

	// タイミングウェイトが終わっていないとエラー
	public bool IsDamageProcessStartOk()
	{
		// Returns false right after Awake until the first Update runs Disable, and false for the
		// whole Main phase.
		if ( m_step == Step.StartWait )
		{
			return true;
		}
		return false;
	}
}
