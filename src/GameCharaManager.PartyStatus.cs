/*
 * Party-wide checks, counts and per-turn status handling for one side of a battle. Most methods
 * walk each slot below PartyCharaID.Max and fetch its ParamData through GetCharaParam. They skip
 * disabled slots (and, in many methods, dead ones), then either return at the first match or add
 * up a count or total. The attribute, category and species counts read the server response lists
 * from Utility.s_gameScreen instead: the party list for the player side or in Arena mode, and the
 * current enemy battle's list otherwise. Condition progress is the part that changes state:
 * ConditionStartTurnProgress ages conditions and rolls recovery for every slot, and
 * ConditionEndActProgress only removes conditions that have run their turns on one slot.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


using GlobalWork = Common.GlobalWork;

// ゲームキャラ管理
public partial class GameCharaManager : GameManagerBase
{
	/// <summary>
	/// ダメージリクエストがあるかチェック(全員)
	/// </summary>
	public bool IsDamageReqAll( GlobalWork.PartySideType partySide, bool blowOffCheck = true )
	{
		// Returns true at the first enabled, living member that has a pending request in
		// m_damageManager or, when blowOffCheck is set, a deadBlowOff of one of the three Skill_5
		// kinds. Returns false if every slot is disabled or dead.
		GameCharaStatus.ParamData param;
		for( int i = 0; i < ( int )GlobalWork.PartyCharaID.Max; i ++ )
		{
			param = GetCharaParam( partySide, ( GlobalWork.PartyCharaID )i );
			if( param.enable == false || param.dead == true
			){
				continue;
			}
			if( m_damageManager.IsDamageReq( partySide, ( GlobalWork.PartyCharaID )i ) == true
			){
				return true;
			}
			if( blowOffCheck == true
			){
				// Any other blow-off value falls through the switch and the loop moves on to the
				// next slot.
				switch( param.deadBlowOff )
				{
				case Utility.BlowOffType.Skill_5_H:
				case Utility.BlowOffType.Skill_5_V:
				case Utility.BlowOffType.Skill_5_Type_100:
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 移動中かチェック(全員)
	/// </summary>
	public bool IsMoveInEndAll( GlobalWork.PartySideType partySide )
	{
		// Unlike IsAdvanceMoveEndAll, dead members are not skipped here and must also report
		// IsMoveInEnd. A side with no enabled slots returns true.
		GameCharaStatus.ParamData param;
		for( int i = 0; i < ( int )GlobalWork.PartyCharaID.Max; i ++ )
		{
			param = GetCharaParam( partySide, ( GlobalWork.PartyCharaID )i );
			if( param.enable == false
			){
				continue;
			}
			if( GetCharaBaseObjectLocation( partySide, ( GlobalWork.PartyCharaID )i ).IsMoveInEnd() == false
			){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 交代移動中かチェック(全員)
	/// </summary>
	public bool IsAdvanceMoveEndAll()
	{
		// Always checks the player side, whatever the caller's context. Dead and disabled members
		// are ignored, so a party that is entirely dead reports true.
		GameCharaStatus.ParamData param;
		for( int i = 0; i < ( int )GlobalWork.PartyCharaID.Max; i ++ )
		{
			param = GetCharaParam( GlobalWork.PartySideType.Player, ( GlobalWork.PartyCharaID )i );
			if( param.enable == false
			){
				continue;
			}
			if( param.dead == true
			){
				continue;
			}
			if( GetCharaBaseObjectLocation( GlobalWork.PartySideType.Player, ( GlobalWork.PartyCharaID )i ).IsAdvanceMoveEnd() == false
			){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Reads the count from the screen's party response and never looks at the live slots; sub is
	/// passed through unchanged.
	/// </summary>
	public int GetStartMemberNum( GlobalWork.PartySideType partySide, bool sub )
	{
		return Utility.s_gameScreen.GetResponcePartyUnitNum( partySide, sub );
	}

	/// <summary>
	/// 生存人数取得
	/// </summary>
	public int GetAliveNum( GlobalWork.PartySideType partySide )
	{
		int num = 0;
		GameCharaStatus.ParamData param;
		for( int i = 0; i < ( int )GlobalWork.PartyCharaID.Max; i ++ )
		{
			param = GetCharaParam( partySide, ( GlobalWork.PartyCharaID )i );
			if( param.enable == false
			){
				continue;
			}
			// Both conditions are required, so a character at 0 HP whose dead flag is not yet set
			// is not counted as alive.
			if( param.dead == false && param.hpNow.val > 0
			){
				num ++;
			}
		}
		return num;
	}

	/// <summary>
	/// 行動可能キャラ数取得
	/// </summary>
	public int GetActionOkNum( GlobalWork.PartySideType partySide )
	{
		int num = 0;
		GameCharaStatus.ParamData param;
		for( int i = 0; i < ( int )GlobalWork.PartyCharaID.Max; i ++ )
		{
			param = GetCharaParam( partySide, ( GlobalWork.PartyCharaID )i );
			if( param.enable == false
			){
				continue;
			}
			if( param.dead == false && param.hpNow.val > 0
			){
				// A living member is left out only for Paralysis or S_Paralysis; no other
				// condition lowers this count.
				if( param.CheckCondition( Utility.conditionType.Paralysis
									  ) == false &&
					param.CheckCondition( Utility.conditionType.S_Paralysis
					) == false
				){
					num ++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// キャラパラメータ取得
	/// </summary>
	public GameCharaStatus.ParamData GetCharaParam( GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyCharaId )
	{
		// Goes through the location base object, while GetCharaParamOrigin uses the origin object,
		// so the two lookups can return different data.
		return GetCharaBaseObjectLocation( partySide, partyCharaId ).GetCharaParam();
	}

	/// <summary>
	/// キャラパラメータ取得(原作用)
	/// </summary>
	public GameCharaStatus.ParamData GetCharaParamOrigin( GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyCharaId )
	{
		return GetCharaBaseObjectOrigin( partySide, partyCharaId ).GetCharaParam();
	}

	/// <summary>
	/// 状態保持ターン進行
	/// </summary>
	private void ConditionTurnProgress( GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyId )
	{
		GameCharaStatus.ParamData param;
		List<Utility.conditionType> clearList = new List<Utility.conditionType>();
		// None selects the turn-start pass, which handles every slot and advances turn counters.
		// Any other id limits the work to that one slot and leaves the counters unchanged.
		bool all = ( partyId == GlobalWork.PartyCharaID.None ) ? ( true ) : ( false );
		for( int i = 0; i < ( int )GlobalWork.PartyCharaID.Max; i ++ )
		{
			if( all == false && ( int )partyId != i
			){
				continue;
			}
			param = GetCharaParam( partySide, ( GlobalWork.PartyCharaID )i );
			if( param.enable == false || param.dead == true
			){
				continue;
			}
			if( param.conditionParam.Count == 0
			){
				continue;
			}
			// Removals are collected here and applied only after the foreach, so the collection
			// being enumerated is not changed while it is being walked.
			clearList.Clear();
			foreach( KeyValuePair<int,GameCharaStatus.ConditionParam> conditionParam in param.conditionParam
			){
				bool clear = true;

				if( all == true
				){
					// The increment compiles only because ConditionParam is a reference type, so
					// it updates the stored entry. Example: with turnMax 3, the third turn-start
					// pass brings turnNow to 3 and queues the removal. A negative turnMax never
					// expires by turns and can end only through the recovery roll.
					conditionParam.Value.turnNow ++;
					if( conditionParam.Value.turnMax >= 0 &&
						conditionParam.Value.turnNow >= conditionParam.Value.turnMax
					){
						clearList.Add( ( Utility.conditionType )conditionParam.Key );
						// A condition already queued for expiry skips the recovery lottery below.
						clear = false;
					}
					else if( Utility.s_gamePlayMode == Utility.PlayMode.Raid &&
							 partySide == GlobalWork.PartySideType.Enemy
					){
						// In Raid mode, each enemy condition that continues is reported to the
						// raid history every turn start. The cast assumes the PlayMode manager is
						// a GamePlayModeManagerRaid in that mode.
						GamePlayModeManagerRaid playMode =
							Utility.s_gameScreen.GetGameManager( GameManagerType.PlayMode ) as GamePlayModeManagerRaid;
						playMode.m_raidConditionHistory.RenewCondition(
							( GlobalWork.PartyCharaID )i, ( Utility.conditionType )conditionParam.Key, conditionParam.Value
						);
					}
				}
				else
				{
					if( conditionParam.Value.turnMax >= 0 &&
						conditionParam.Value.turnNow >= conditionParam.Value.turnMax
					){
						clearList.Add( ( Utility.conditionType )conditionParam.Key
						);
					}
					// The end-of-action pass never rolls recovery and never advances turnNow. It
					// only removes conditions that have already reached turnMax.
					clear = false;
				}
				//継続時は回復抽選
				if( clear == true
				){
					// id picks the per-condition recovery-rate table. type picks the enemy bonus
					// field: 0 is the shared ward_rec_plus for the four normal conditions, and 1
					// to 4 are the S_ variants. Unlisted conditions keep id -1 and are never
					// rolled.
					int id = -1;
					int type = 0;
					switch( ( Utility.conditionType )conditionParam.Key
					){
					case Utility.conditionType.Poison:
						id = 0;
						type = 0;
						break;
					case Utility.conditionType.Paralysis:
						id = 1;
						type = 0;
						break;
					case Utility.conditionType.Runaway:
						id = 2;
						type = 0;
						break;
					case Utility.conditionType.Darkness:
						id = 3;
						type = 0;
						break;
					case Utility.conditionType.S_Poison:
						id = 4;
						type = 1;
						break;
					case Utility.conditionType.S_Paralysis:
						id = 5;
						type = 2;
						break;
					case Utility.conditionType.S_Runaway:
						id = 6;
						type = 3;
						break;
					case Utility.conditionType.S_Darkness:
						id = 7;
						type = 4;
						break;
					}
					if( id != -1
					){
						int rate = 0;
						// The table index is turnNow minus 1, clamped at 0, and past the end of
						// the list the last entry is reused. Example: table [500, 1000, 2000] with
						// turnNow 5 gives pickIndex 4, so the rate is 2000. With no table for id,
						// rate stays 0 and no roll happens.
						int pickIndex = conditionParam.Value.turnNow - 1;
						if( pickIndex < 0
						){
							pickIndex = 0;
						}
						if( partySide == GlobalWork.PartySideType.Player
						){
							if( m_conditionTurnRecoveryRatePlayer.ContainsKey( id ) == true
							){
								if( m_conditionTurnRecoveryRatePlayer[id].Count > pickIndex
								){
									rate = m_conditionTurnRecoveryRatePlayer[id][pickIndex];
								}
								else
								{
									rate = m_conditionTurnRecoveryRatePlayer[id][m_conditionTurnRecoveryRatePlayer[id].Count - 1];
								}
							}
						}
						else
						{
							if( m_conditionTurnRecoveryRateEnemy.ContainsKey( id ) == true
							){
								if( m_conditionTurnRecoveryRateEnemy[id].Count > pickIndex
								){
									rate = m_conditionTurnRecoveryRateEnemy[id][pickIndex];
								}
								else
								{
									rate = m_conditionTurnRecoveryRateEnemy[id][m_conditionTurnRecoveryRateEnemy[id].Count - 1];
								}
							}
						}
						if( rate > 0
						){
							// Player units, and both sides in Arena, get a ×1.5 rate that is
							// truncated when growth_type is 5 (1000 becomes 1500). Other enemies
							// instead add their spec bonus scaled by 10000 (a bonus of 0.05 adds
							// 500).
							if( partySide == GlobalWork.PartySideType.Player ||
								Utility.s_gamePlayMode == Utility.PlayMode.Arena
							){
								//プレイヤー補正値(レアリティ)
								INetReqQuests_decideQuest.SPartyUnit partyUnit = param.GetResponcePartyUnit();
								if( partyUnit.growth_type == 5
								){
									rate = ( int )( rate * 1.5f );
								}
							}
							else
							{
								//エネミー補正値(スペックパラメータ)
								INetReqQuests_decideQuest.SBattleUnit battleUnit = param.GetResponceUnit();
								switch( type
								){
								case 0:
									rate += ( int )( ( float )battleUnit.ward_rec_plus * 10000f
									);
									break;
								case 1:
									rate += ( int )( ( float )battleUnit.s_poison_rec_plus * 10000f
									);
									break;
								case 2:
									rate += ( int )( ( float )battleUnit.s_paralysis_rec_plus * 10000f
									);
									break;
								case 3:
									rate += ( int )( ( float )battleUnit.s_runaway_rec_plus * 10000f
									);
									break;
								case 4:
									rate += ( int )( ( float )battleUnit.s_darkness_rec_plus * 10000f
									);
									break;
								default:
									rate += ( int )( ( float )battleUnit.ward_rec_plus * 10000f
									);
									break;
								}
							}
							// One fifth of REC is added after the side-specific correction (REC
							// 1000 adds 200). This is reached only when the base table rate is
							// above zero, so a zero table entry blocks recovery whatever the
							// bonuses are.
							rate += ( int )( param.GetRec() / 5f
									 );

							// Random.Range(0, 10000) returns 0 to 9999, so rate is in hundredths
							// of a percent. A rate of 2200 recovers 22% of the time, and a rate of
							// 10000 or more always recovers.
							if( UnityEngine.Random.Range( 0, 10000 ) < rate
							){
								clearList.Add( ( Utility.conditionType )conditionParam.Key
								);
							}
						}
					}
				}
			}
			if( clearList.Count > 0
			){
				foreach( Utility.conditionType condition in clearList
				){
					param.SubCondition( condition, true );
				}
			}
		}
	}

	/// <summary>
	/// 状態保持ターン進行（ターンスタート開始時）
	/// </summary>
	public void ConditionStartTurnProgress( GlobalWork.PartySideType partySide )
	{
		// Passing None selects the whole-side aging and recovery path.
		ConditionTurnProgress( partySide, GlobalWork.PartyCharaID.None );
	}

	/// <summary>
	/// 状態保持ターン進行（キャラ行動終了時）
	/// </summary>
	public void ConditionEndActProgress( GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyId )
	{
		// Passing None here would also take the whole-side path and advance every counter.
		ConditionTurnProgress( partySide, partyId );
	}

	/// <summary>
	/// スキルゲージ増加状態処理
	/// </summary>
	public void SkillGaugeAddCondition( GlobalWork.PartySideType partySide )
	{
		GameCharaStatus.ParamData param;
		for( int i = 0; i < ( int )GlobalWork.PartyCharaID.Max; i ++ )
		{
			param = GetCharaParam( partySide, ( GlobalWork.PartyCharaID )i );
			if( param.enable == false || param.dead == true
			){
				continue;
			}
			// The SkillGaugeAutoAdd rate and the skill/equipment correction are added together.
			// The gauge and effect are applied only when the total is positive, so a negative
			// correction can cancel the condition.
			float autoAddSkillUp = 0f;
			if( param.CheckCondition( Utility.conditionType.SkillGaugeAutoAdd
								  ))
			{
				autoAddSkillUp += param.GetConditionParam( Utility.conditionType.SkillGaugeAutoAdd ).rate;
			}
			//スキル（エンハンス）効果値を取得
			autoAddSkillUp += GetSkillAndEquipAutoSkillUpCorrection( partySide, ( GlobalWork.PartyCharaID )i );
			if( autoAddSkillUp > 0f
			){
				param.AddSp( autoAddSkillUp, false
				);
				m_effectManager.CreateEffect( GlobalWork.GetEffectNo( GlobalWork.CommonEffect._00019 ), partySide, ( GlobalWork.PartyCharaID )i, Utility.s_effectReverceFlag, GlobalWork.JointType.Model );
			}
		}
	}

	/// <summary>
	/// パーティ属性種類数取得
	/// </summary>
	public int GetPartyAttributeKindNum( GlobalWork.PartySideType partySide )
	{
		// Each attribute sets one bit, so duplicates count once. Example: attributes 1, 1 and 3
		// give bits 0b1010, so 2 kinds. Only bits 0 to 4 are counted, and because the response
		// list is read rather than the slots, dead members still count.
		int bit = 0;
		int kind = 0;
		if( partySide == GlobalWork.PartySideType.Player ||
			Utility.s_gamePlayMode == Utility.PlayMode.Arena
		){
			List<INetReqQuests_decideQuest.SPartyUnit> lpartyUnit =
				Utility.s_gameScreen.GetResponceParty( partySide );
			foreach( INetReqQuests_decideQuest.SPartyUnit partyUnit in lpartyUnit )
			{
				bit |= ( 1 << partyUnit.unit.attribute
				);
			}
		}
		else
		{
			List<INetReqQuests_decideQuest.SEnemyUnit> lenemyUnit =
				Utility.s_gameScreen.GetResponceEnemyParty( Utility.s_gameScreen.GetEnemyBattleNo() );
			foreach( INetReqQuests_decideQuest.SEnemyUnit enemyUnit in lenemyUnit
			){
				bit |= ( 1 << enemyUnit.unit.attribute
				);
			}
		}
		for( int i = 0; i < 5; i ++ )
		{
			if( ( bit & ( 1 << i )
				  ) != 0
			){
				kind ++;
			}
		}
		return kind;
	}

	/// <summary>
	/// ステージ毎交代可能になった際の初期化処理
	/// </summary>
	public void StageAdvanceInitStatus()
	{
		// Player side only. Conditions are wiped on enabled, living members, and dead members keep
		// theirs.
		GameCharaStatus.ParamData status;
		for( int i = 0; i < ( int )GlobalWork.PartyCharaID.Max; i ++ )
		{
			status = GetCharaParam( GlobalWork.PartySideType.Player, ( GlobalWork.PartyCharaID )i );
			if( status.enable == false || status.dead == true
			){
				continue;
			}
			// 状態異常の初期化
			status.ConditionAllClear();
		}
	}

	public bool IsAllWaitProc( GlobalWork.PartySideType partySide )
	{
		// True when every enabled, living member's base object reports IsWaitProc, and also when
		// no such member exists. The base object comes from the param itself rather than from the
		// location lookup.
		GameCharaStatus.ParamData times;
		for( int i = 0; i < ( int )GlobalWork.PartyCharaID.Max; i ++ )
		{
			times = GetCharaParam( partySide, ( GlobalWork.PartyCharaID )i );
			if( times.enable == false || times.dead == true
			){
				continue;
			}
			if( times.GetCharaBaseObj().IsWaitProc() == false
			){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 属性の数を取得
	/// </summary>
	public int GetAttributeNum( GlobalWork.PartySideType partySide, GlobalWork.CharaAttr attribute )
	{
		int num = 0;
		// In Arena, the party response is used for both sides. Otherwise enemies come from the
		// current enemy battle number.
		if( partySide == GlobalWork.PartySideType.Player ||
			Utility.s_gamePlayMode == Utility.PlayMode.Arena
		){
			List<INetReqQuests_decideQuest.SPartyUnit> lpartyUnit =
				Utility.s_gameScreen.GetResponceParty( partySide );
			foreach( INetReqQuests_decideQuest.SPartyUnit partyUnit in lpartyUnit
			){
				if( partyUnit.unit.attribute == ( int )attribute
				){
					num ++;
				}
			}
		}
		else
		{
			List<INetReqQuests_decideQuest.SEnemyUnit> lenemyUnit =
				Utility.s_gameScreen.GetResponceEnemyParty( Utility.s_gameScreen.GetEnemyBattleNo() );
			foreach( INetReqQuests_decideQuest.SEnemyUnit enemyUnit in lenemyUnit
			){
				if( enemyUnit.unit.attribute == ( int )attribute
				){
					num ++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// 種類の数を取得
	/// </summary>
	public int GetCategoryNum( GlobalWork.PartySideType partySide, int category )
	{
		int num = 0;
		if( partySide == GlobalWork.PartySideType.Player ||
			Utility.s_gamePlayMode == Utility.PlayMode.Arena
		){
			List<INetReqQuests_decideQuest.SPartyUnit> lpartyUnit =
				Utility.s_gameScreen.GetResponceParty( partySide );
			foreach( INetReqQuests_decideQuest.SPartyUnit partyUnit in lpartyUnit
			){
				if( partyUnit.unit.category == category
				){
					num ++;
				}
			}
		}
		else
		{
			List<INetReqQuests_decideQuest.SEnemyUnit> lenemyUnit =
				Utility.s_gameScreen.GetResponceEnemyParty( Utility.s_gameScreen.GetEnemyBattleNo() );
			foreach( INetReqQuests_decideQuest.SEnemyUnit enemyUnit in lenemyUnit
			){
				if( enemyUnit.unit.category == category
				){
					num ++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// 種別の数を取得
	/// </summary>
	public int GetSpeciesNum( GlobalWork.PartySideType partySide, int species )
	{
		int num = 0;
		if( partySide == GlobalWork.PartySideType.Player ||
			Utility.s_gamePlayMode == Utility.PlayMode.Arena
		){
			List<INetReqQuests_decideQuest.SPartyUnit> lpartyUnit =
				Utility.s_gameScreen.GetResponceParty( partySide );
			foreach( INetReqQuests_decideQuest.SPartyUnit partyUnit in lpartyUnit
			){
				// A unit counts once even when the species appears in more than one of its five
				// slots.
				if( partyUnit.unit.species1 == species ||
					partyUnit.unit.species2 == species ||
					partyUnit.unit.species3 == species ||
					partyUnit.unit.species4 == species ||
					partyUnit.unit.species5 == species
				){
					num ++;
				}
			}
		}
		else
		{
			List<INetReqQuests_decideQuest.SEnemyUnit> lenemyUnit =
				Utility.s_gameScreen.GetResponceEnemyParty( Utility.s_gameScreen.GetEnemyBattleNo() );
			foreach( INetReqQuests_decideQuest.SEnemyUnit enemyUnit in lenemyUnit
			){
				if( enemyUnit.unit.species1 == species ||
					enemyUnit.unit.species2 == species ||
					enemyUnit.unit.species3 == species ||
					enemyUnit.unit.species4 == species ||
					enemyUnit.unit.species5 == species
				){
					num ++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// キャラ攻撃力を全て取得
	/// </summary>
	public int GetAllAttackParam( GlobalWork.PartySideType partySide )
	{
		GameCharaStatus.ParamData param;
		int atk = 0;
		// Dead members are not filtered out, so their ATK is included in the total.
		for( int i = 0; i < ( int )GlobalWork.PartyCharaID.Max; i ++ )
		{
			param = GetCharaParam( partySide, ( GlobalWork.PartyCharaID )i );
			if( param.enable == false
			){
				continue;
			}
			atk += param.GetAtk();
		}
		return atk;
	}

	/// <summary>
	/// キャラ攻撃力最大値を取得
	/// </summary>
	public int GetAttackParamMax( GlobalWork.PartySideType partySide )
	{
		GameCharaStatus.ParamData param;
		int paramMax = 0;
		// A slot is skipped only when its param is null, or when it is disabled, not dead and at
		// zero HP all at once. The result stays 0 when no counted slot has a positive ATK.
		for( int i = 0; i < 7; i ++ )
		{
			param = GetCharaParam( partySide, ( GlobalWork.PartyCharaID )i );
			if( param == null || ( param.enable == false && param.dead == false && param.hpNow.val == 0
				)
			){
				continue;
			}
			int param_buf = param.GetAtk();
			if( paramMax < param_buf
			){
				paramMax = param_buf;
			}
		}
		return paramMax;
	}
}
