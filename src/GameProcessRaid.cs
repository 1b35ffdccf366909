/*
 * Runs a raid battle as a variant of the normal battle process, keeping a shared raid room in step
 * with the server and applying each room response to the cockpit display data, the enemies' HP and
 * conditions, and growth effects on the local party. Room entry is a three-call poll:
 * StartInitNetRoom creates the getRoom request, IsInitNetRoomEnd waits for it, and SetInitNetRoom
 * applies it with the init flag set. Periodic sync runs through a NetworkRaidSyncRoom component on
 * a GameObject made in Start; StartSyncNetSetParam only raises a flag, and the next Update applies
 * the response. At turn end, TurnEndSyncNetStart sends the unsent damage from the last action,
 * IsTurnEndSyncNetEnd polls it, and SetTurnEndSyncNetData applies the reply. All three paths share
 * m_lastLogId, which decides which server log entries count as unread.
 */
using System.Collections.Generic;
using UnityEngine;
using GlobalWork = Common.GlobalWork;

public class GameProcessRaid : GameProcessNormal
{
	/// <summary>
	/// アウェイク.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// PlayModeManagerを取得.
		m_playModeManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.PlayMode) as GamePlayModeManagerRaid;

		// Null means no init request is pending: IsInitNetRoomEnd then reports done and
		// SetInitNetRoom returns false.
		m_raidInitNet = null;

		// 同期用Netオブジェクトを生成.
		m_raidSyncNetObject = new GameObject("RaidSyncNet");
		// 同期用Netデータ.
		m_raidSyncNetData = m_raidSyncNetObject.AddComponent<NetworkRaidSyncRoom>();

		// -1 means nothing has been received yet; the log loop in SetRoomNetData then treats every
		// log entry as unread.
		m_lastLogId = -1;

		m_raidTurnEndNet = null;

		// サポートリクエスト送信フラグ設定.
		GameManager.NetQuestData questData = Game.Utility.s_gameScreen.GetResponceNormalData();

		// コマリクエストとフレコリクエストが両方OFFの場合は不許可
		if (0==questData.support_req_friend_flag && 0==questData.support_req_everyone_flag)
		{
			// 常に不許可
			Game.Utility.s_gameScreen.SetSupportRequestFlag((int)GameScreen.SUPPORT_REQUEST_FLAG.PERMISSION_NEVER);
		}
		// コマリクエストとフレコリクエストが両方ONの場合は許可
		else if (1==questData.support_req_friend_flag && 1==questData.support_req_everyone_flag)
		{
			// 常に許可
			Game.Utility.s_gameScreen.SetSupportRequestFlag((int)GameScreen.SUPPORT_REQUEST_FLAG.PERMISSION_ALWAYS);
		}
		// それ以外はメッセージで判定
		else
		{
			Game.Utility.s_gameScreen.SetSupportRequestFlag((int)GameScreen.SUPPORT_REQUEST_FLAG.PERMISSION_JUDGE_MESSAGE);
		}
	}

	/// <summary>
	/// 更新.
	/// </summary>
	protected override void Update()
	{
		base.Update();

		// The flag is set by StartSyncNetSetParam and consumed here, so each request applies the
		// current sync response at most once, on the next frame.
		if (m_raidSyncNetSetParamFlag) {
			// レイド用のデータ.
			if (m_raidSyncNetData.responce != null) {
				// A full apply happens only when the server has newer logs. Example: last applied
				// 40, response 42 applies everything; response 40 with isUpdate set copies only
				// the remaining time.
				if (m_lastLogId < m_raidSyncNetData.responce.lastLogId) {
					SetRoomNetData(m_raidSyncNetData.responce);
				}
				else if (m_raidSyncNetData.isUpdate) {
					SetRoomNetData(m_raidSyncNetData.responce, true);
				}
				// Cleared in both branches so the same response is not applied again as a
				// timer-only update on a later request.
				m_raidSyncNetData.isUpdate = false;
			}

			// Cleared even when there is no response yet, so a missing response does not leave a
			// pending apply behind.
			m_raidSyncNetSetParamFlag = false;
		}
	}

	/// <summary>
	/// 削除.
	/// </summary>
	protected override void OnDestroy()
	{
		// Netオブジェクトを削除.
		GameObject.Destroy(m_raidSyncNetObject);
		// Both references are dropped so SetSyncNetFlag becomes a no-op after destruction.
		m_raidSyncNetObject = null;
		m_raidSyncNetData = null;

		base.OnDestroy();
	}

	/// <summary>
	/// レイドネットデータをセット.
	/// </summary>
	/// <param name="data"></param>
	void SetRoomNetData(INetReqRaids_updateRoom.SResponce data, bool timerUpdateOnly = false, bool init = false) {
		// Copies the remaining time first, then, unless timerUpdateOnly is set, updates the
		// ranking, the support texts, enemy HP and conditions, reads the unread logs to build
		// messages and run growth, and finally rebuilds the member list and records lastLogId.
		// When init is set, an enemy at zero HP is not marked dead. Null data changes nothing.
		if (data == null) {
			return;
		}

		m_playModeManager.m_raidCockpitRefData.timeLeftSecond = data.remainSec;

		// The timer-only path leaves the rankings, the logs and m_lastLogId untouched.
		if (timerUpdateOnly) {
			return;
		}

		// エフェクト用.
		GlobalWork.PartyCharaID setEffectEnemyLocation = GlobalWork.PartyCharaID.None;

		// ランキングデータ.
		m_playModeManager.m_raidCockpitRefData.roomMemberNum = data.entryNum;
		// The cockpit has a fixed number of rank slots. Example: 5 slots and 3 server entries fill
		// slots 0 to 2 and Reset slots 3 and 4; server entries beyond the slot count are dropped.
		for (int rankNo = 0; rankNo < m_playModeManager.m_raidCockpitRefData.rankData.Count; ++rankNo) {
			if (rankNo < data.rankList.Count) {
				m_playModeManager.m_raidCockpitRefData.rankData[rankNo].rank = data.rankList[rankNo].rank;
				m_playModeManager.m_raidCockpitRefData.rankData[rankNo].point = data.rankList[rankNo].damage;
				m_playModeManager.m_raidCockpitRefData.rankData[rankNo].name = data.rankList[rankNo].name;
				m_playModeManager.m_raidCockpitRefData.rankData[rankNo].playerId = data.rankList[rankNo].playerId;
			}
			else {
				m_playModeManager.m_raidCockpitRefData.rankData[rankNo].Reset();
			}
		}

		// 支援効果.
		if (data.atk_up_level >= Game.Utility.s_gameScreen.GetResponceNormalData().support_atk_max_level) {
			// At or above the quest's maximum level, the fixed message 82 replaces the
			// level-formatted message 79; defence (80) and points (81) below follow the same rule.
			m_playModeManager.m_raidCockpitRefData.atkBonusText = SystemManager.getMessageManager().getMessage(
					EResourceMessage.BATTLE,
					82
			);
		}
		else {
			m_playModeManager.m_raidCockpitRefData.atkBonusText = SystemManager.getMessageManager().getFormatMessage(
					EResourceMessage.BATTLE,
					79,
					new string[] {
							data.atk_up_level.ToString(),
					}
			);
		}

		if (data.def_up_level >= Game.Utility.s_gameScreen.GetResponceNormalData().support_def_max_level) {
			m_playModeManager.m_raidCockpitRefData.defBonusText = SystemManager.getMessageManager().getMessage(
					EResourceMessage.BATTLE,
					82
			);
		}
		else {
			m_playModeManager.m_raidCockpitRefData.defBonusText = SystemManager.getMessageManager().getFormatMessage(
					EResourceMessage.BATTLE,
					80,
					new string[] {
							data.def_up_level.ToString(),
					}
			);
		}

		if (data.stone_pt_up_rate >= Game.Utility.s_gameScreen.GetResponceNormalData().support_stone_pt_max_rate) {
			m_playModeManager.m_raidCockpitRefData.ptBonusText = SystemManager.getMessageManager().getMessage(
					EResourceMessage.BATTLE,
					82
			);
		}
		else {
			m_playModeManager.m_raidCockpitRefData.ptBonusText = SystemManager.getMessageManager().getFormatMessage(
					EResourceMessage.BATTLE,
					81,
					new string[] {
							data.stone_pt_up_rate.ToString(),
					}
			);
		}

		// パラメータ.
		for (int i = 0; i < data.hpList.Count; ++i) {
			// Index i is the enemy slot of the current battle, mapped to a party position by
			// GetResponceEnemyLocation; conditionsList is read with the same index, so it must be
			// at least as long as hpList.
			GlobalWork.PartyCharaID charaID = Game.Utility.s_gameScreen.GetResponceEnemyLocation(m_enemyBattleNo, i);

			GameCharaStatus.ParamData enemyParam = m_charaManager.GetCharaParam(Common.GlobalWork.PartySideType.Enemy, charaID);
			// Enemies already dead locally get neither HP nor condition updates from the server.
			if (enemyParam.dead) {
				continue;
			}

			// HP.
			if (enemyParam.hpNow.val > data.hpList[i]) {
				// HP only ever goes down here. Example: local 500 and server 420 gives 420, while
				// server 600 leaves 500; virtualHp is kept equal to it.
				enemyParam.hpNow.val = data.hpList[i];
				enemyParam.virtualHp = enemyParam.hpNow.val;
				// HP is clamped to 0. On the initial room entry (init) the enemy stays alive at 0
				// HP, and InitNetRoomDead is the method that marks such enemies dead.
				if (enemyParam.hpNow.val <= 0) {
					enemyParam.hpNow.val = 0;
					enemyParam.virtualHp = 0;
					if (!init) {
						// 初回の入室時は撃破演出なしでいきなり撃破状態に.
						enemyParam.dead = true;
						enemyParam.deadBlowOff = Game.Utility.BlowOffType.None;

						// ステータス異常.
						enemyParam.ConditionAllClear();
					}
				}
			}

			// 状態異常.
			if (data.conditionsList[i].list != null) {
				// CONSUME-type conditions are skipped. A false status removes the condition and a
				// true status adds it with the server's param.
				MessageData.UnitConditionParamData conditionData = new MessageData.UnitConditionParamData();
				for (int j = 0; j < data.conditionsList[i].list.Count; ++j) {
					conditionData = GameManager.getUnitConditionParamData(data.conditionsList[i].list[j].type);
					if (conditionData.mes_type == (int)Game.Utility.conditionMesType.CONSUME) {
						// 重複があるもの.
						continue;
					}

					if (!data.conditionsList[i].list[j].status) {
						enemyParam.SubCondition((Game.Utility.conditionType)data.conditionsList[i].list[j].type,false);
					}
					else {
						bool bEffect = false;
						GlobalWork.RaidEffect effectType = GlobalWork.RaidEffect.Max;
						// Condition types without a case leave bEffect false, so the condition is
						// still added but no effect plays; the four stat-down types share one
						// effect.
						switch((Game.Utility.conditionType)data.conditionsList[i].list[j].type) {
							case Game.Utility.conditionType.Poison:
								{
									bEffect = true;
									effectType = GlobalWork.RaidEffect._00033;
								}
							break;
							case Game.Utility.conditionType.Paralysis:
								{
									bEffect = true;
									effectType = GlobalWork.RaidEffect._00034;
								}
							break;
							case Game.Utility.conditionType.Runaway:
								{
									bEffect = true;
									effectType = GlobalWork.RaidEffect._00036;
								}
							break;
							case Game.Utility.conditionType.Darkness:
								{
									bEffect = true;
									effectType = GlobalWork.RaidEffect._00035;
								}
							break;
							case Game.Utility.conditionType.S_Poison:
								{
									bEffect = true;
									effectType = GlobalWork.RaidEffect._00049;
								}
							break;
							case Game.Utility.conditionType.S_Paralysis:
								{
									bEffect = true;
									effectType = GlobalWork.RaidEffect._00050;
								}
							break;
							case Game.Utility.conditionType.S_Runaway:
								{
									bEffect = true;
									effectType = GlobalWork.RaidEffect._00052;
								}
							break;
							case Game.Utility.conditionType.S_Darkness:
								{
									bEffect = true;
									effectType = GlobalWork.RaidEffect._00051;
								}
							break;
							case Game.Utility.conditionType.AttackDown:
								{
									bEffect = true;
									effectType = GlobalWork.RaidEffect._00037;
								}
							break;
							case Game.Utility.conditionType.DefenceDown:
								{
									bEffect = true;
									effectType = GlobalWork.RaidEffect._00037;
								}
							break;
							case Game.Utility.conditionType.ResilienceDown:
								{
									bEffect = true;
									effectType = GlobalWork.RaidEffect._00037;
								}
							break;
							case Game.Utility.conditionType.CriticalRateDown:
								{
									bEffect = true;
									effectType = GlobalWork.RaidEffect._00037;
								}
							break;
						}

						// The effect plays only if the enemy did not already have the condition,
						// so a condition that simply continues does not replay its effect.
						if (bEffect && !enemyParam.CheckCondition((Game.Utility.conditionType)data.conditionsList[i].list[j].type)) {
							// エフェクト.
							m_effectManager.CreateEffect(GlobalWork.GetRaidEffectNo(effectType), Common.GlobalWork.PartySideType.Enemy, charaID);
						}

						enemyParam.AddCondition((Game.Utility.conditionType)data.conditionsList[i].list[j].type, data.conditionsList[i].list[j].param,false);
					}
				}
			}

			// エフェクト用.
			if (setEffectEnemyLocation == GlobalWork.PartyCharaID.None) {
				// The first enemy still alive in hpList order becomes the location for the bomb
				// effect in the log pass; if every enemy is dead it stays None and no bomb effect
				// plays.
				setEffectEnemyLocation = charaID;
			}
		}

		// ログ.
		bool isSetEffect = false;
		bool isSetEffect2 = false;
		// Rebuilt on every full apply, so the cockpit's action list holds only the entries that
		// were unread in this response.
		m_playModeManager.m_raidCockpitRefData.actionData.Clear();
		for (int i = 0; i < data.logList.Count; ++i) {
			// Example: m_lastLogId 40 and logs 39, 41 and 42 make only 41 and 42 unread;
			// m_lastLogId is updated only after this loop.
			if (m_lastLogId == -1 || m_lastLogId < data.logList[i].logId) {
				// 未読アクションログ.
				// 発生したアクションメッセージ.
				GamePlayModeManagerRaid.RaidCockpitDataAction actionData = new GamePlayModeManagerRaid.RaidCockpitDataAction();
				string buf = string.Empty;

				if (data.logList[i].entryType == (int)INetReqRaids_updateRoom.EntryType.ENTRY_NEW ) {		// 入室.
					// Random.Range with int arguments excludes the maximum, so entry text is one
					// of messages 20 to 24 and revival text (below) is one of 25 to 29.
					buf += SystemManager.getMessageManager().getFormatMessage(
							EResourceMessage.BATTLE,
							20 + Random.Range(0, 5),		// 入室メッセージ.
							new string[] {
							// 名前.
									data.logList[i].name,
							}
					);
				}
				else if (data.logList[i].entryType == (int)INetReqRaids_updateRoom.EntryType.ENTRY_RENEW) {	// 復活.
					buf += SystemManager.getMessageManager().getFormatMessage(
							EResourceMessage.BATTLE,
							25 + Random.Range(0, 5),		// 復活メッセージ.
							new string[] {
							// 名前.
									data.logList[i].name,
							}
					);
				}
				else {
					// ダメージ箇所.
					if (0 < data.logList[i].damage) {
						// Positive damage uses message 31 for special skills and 30 otherwise. The
						// bomb effect plays at most once per apply, only for another player's log
						// (isOwn false), and only when an enemy location was found.
						if (data.logList[i].attackType == (int)INetReqRaids_updateRoom.AttackType.SPECIAL_SKILL ) {
							buf += SystemManager.getMessageManager().getFormatMessage(
								EResourceMessage.BATTLE,
								31,		// 必殺攻撃メッセージ.
								new string[] {
								// 名前.
										data.logList[i].name,
								// ダメージ.
										data.logList[i].damage.ToString(),
								}
							);

							// エフェクト.
							if (!isSetEffect && setEffectEnemyLocation != GlobalWork.PartyCharaID.None && !data.logList[i].isOwn) {
								m_effectManager.CreateEffect(
									GlobalWork.GetRaidEffectNo(GlobalWork.RaidEffect._00032),	// ボムエフェクト.
									GlobalWork.PartySideType.Enemy,
									setEffectEnemyLocation
								);

								isSetEffect = true;
							}
						}
						else {
							buf += SystemManager.getMessageManager().getFormatMessage(
								EResourceMessage.BATTLE,
								30,		// 攻撃メッセージ.
								new string[] {
								// 名前.
										data.logList[i].name,
								// ダメージ.
										data.logList[i].damage.ToString(),
								}
							);
						}
					}

					// 状態異常箇所.
					if (data.logList[i].conditionList != null) {
						// Collects only the conditions that triggered, then keeps the
						// highest-priority one of type UNIT or MSG. Because the test is strict, a
						// tie keeps the earlier entry. Example: MSG prio 2, UNIT prio 5, MSG prio
						// 5 selects the UNIT entry.
						List<MessageData.UnitConditionParamData> applyData = new List<MessageData.UnitConditionParamData>();
						for (int j = 0; j < data.logList[i].conditionList.Count; ++j) {
							if (!data.logList[i].conditionList[j].status) {
								// このターンで発動しなかったもの.
								continue;
							}

							applyData.Add(
								GameManager.getUnitConditionParamData(
									data.logList[i].conditionList[j].type
								)
							)
							;
						}
						if (0 < applyData.Count) {
							// 優先度が高いものを表示する.
							MessageData.UnitConditionParamData target = null;
							for (int j = 0; j < applyData.Count; ++j) {
								if (target == null) {
									if (applyData[j].mes_type == (int)Game.Utility.conditionMesType.UNIT
										|| applyData[j].mes_type == (int)Game.Utility.conditionMesType.MSG
									) {
										// 対象者があるもの.
										target = applyData[j];
									}
								}
								else if (target.prio < applyData[j].prio) {
									if (applyData[j].mes_type == (int)Game.Utility.conditionMesType.UNIT
										|| applyData[j].mes_type == (int)Game.Utility.conditionMesType.MSG
									) {
										// 対象者があるもの.
										target = applyData[j];
									}
								}
							}

							if (target != null) {
								// With no damage text, message 34 with the player's name comes
								// first so the condition line has a lead-in; the newline then
								// always puts the condition text on its own line.
								if (buf == string.Empty) {
									buf += SystemManager.getMessageManager().getFormatMessage(
											EResourceMessage.BATTLE,
											34,
											new string[] {
												// 名前.
													data.logList[i].name,
											}
									);
								}

								buf += "\n";

								if (target.mes_type == (int)Game.Utility.conditionMesType.UNIT) {
									// 対象者あるメッセージ.
									buf += SystemManager.getMessageManager().getFormatMessage(
											EResourceMessage.BATTLE,
											33,
											new string[] {
											// 名前.
												target.name,
											}
									);
								}
								else {
									// 汎用メッセージ.
									buf += SystemManager.getMessageManager().getFormatMessage(
											EResourceMessage.BATTLE,
											32,
											new string[] {
											// 名前.
												target.name,
											}
									);
								}
							}
						}
					}
				}

				// Only entries that produced text are shown; growth below still runs for unread
				// entries without text.
				if (buf != string.Empty) {
					actionData.unitId = data.logList[i].unitId;
					actionData.rank = data.logList[i].rank;
					actionData.message = buf;
					actionData.entryType = (INetReqRaids_updateRoom.EntryType)data.logList[i].entryType;
					// ENTRY_NEW, ENTRY_RENEW and unknown types fall to default and get an empty
					// effect text. For NORMAL, a None growth type leaves effectMes as the new
					// action object set it.
					switch ((INetReqRaids_updateRoom.EntryType)data.logList[i].entryType) {
						case INetReqRaids_updateRoom.EntryType.NOT:
						default: {
							actionData.effectMes = System.String.Empty;
							break;	// 通常.
						}
						case INetReqRaids_updateRoom.EntryType.NORMAL: {
							 switch ((Common.GlobalWork.GrowthType)data.logList[i].growthType) {
								case Common.GlobalWork.GrowthType.None:
								default: {
									break;	// 成長しない.
								}
								case Common.GlobalWork.GrowthType.Balance: {
									actionData.effectMes = SystemManager.getMessageManager().getMessage(EResourceMessage.BATTLE,73);
									break;	// 均等成長.
								}
								case Common.GlobalWork.GrowthType.Hp: {
									actionData.effectMes = SystemManager.getMessageManager().getMessage(EResourceMessage.BATTLE,74);
									break;	// HP成長.
								}
								case Common.GlobalWork.GrowthType.Atk: {
									actionData.effectMes = SystemManager.getMessageManager().getMessage(EResourceMessage.BATTLE,75);
									break;	// 攻撃成長.
								}
								case Common.GlobalWork.GrowthType.Def: {
									actionData.effectMes = SystemManager.getMessageManager().getMessage(EResourceMessage.BATTLE,76);
									break;	// 防御成長.
								}
								case Common.GlobalWork.GrowthType.Rec: {
									actionData.effectMes = SystemManager.getMessageManager().getMessage(EResourceMessage.BATTLE,77);
									break;	// 回復成長.
								}
							 };
							 break;
						}
						case INetReqRaids_updateRoom.EntryType.STONE: {
							actionData.effectMes = SystemManager.getMessageManager().getMessage(EResourceMessage.BATTLE,78);
							break;	// バフデバフ&石.
						}
					}
					actionData.isOwn = data.logList[i].isOwn;
					actionData.playerId = data.logList[i].playerId;
					m_playModeManager.m_raidCockpitRefData.actionData.Add(actionData);
				}

				// 成長処理.
				switch ((Common.GlobalWork.GrowthType)data.logList[i].growthType) {
				case Common.GlobalWork.GrowthType.None:
				default: {
						break;	// 成長しない.
					}
				// Balance plays both the attack-up and defence-up effects on each enabled, living
				// party member.
				case Common.GlobalWork.GrowthType.Balance: {
						if (!isSetEffect2) {
							for (int j = 0; j < (int)Common.GlobalWork.PartyCharaID.Max; ++j) {
								GameCharaStatus.ParamData playerParam = m_charaManager.GetCharaParam(Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)j);
								if (playerParam == null ||
								    !playerParam.enable ||
								    playerParam.dead) {
									continue;
								}

								// エフェクト.
								m_effectManager.CreateEffect(
									GlobalWork.GetEffectNo(GlobalWork.CommonEffect._00007),		// 攻撃アップ.
									GlobalWork.PartySideType.Player,
									(Common.GlobalWork.PartyCharaID)j
								);
								m_effectManager.CreateEffect(
									GlobalWork.GetEffectNo(GlobalWork.CommonEffect._00013),		// 守備アップ.
									GlobalWork.PartySideType.Player,
									(Common.GlobalWork.PartyCharaID)j
								);
							}
							isSetEffect2 = true;
						}
						break;	// 均等成長.
					}
				case Common.GlobalWork.GrowthType.Hp: {
						for (int j = 0; j < (int)Common.GlobalWork.PartyCharaID.Max; ++j) {
							GameCharaStatus.ParamData playerParam = m_charaManager.GetCharaParam(Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)j);
							if (playerParam == null ||
							    !playerParam.enable ||
							    playerParam.dead) {
								continue;
							}
							// HP回復.
							playerParam.AddHp(((int)playerParam.GetRec() + (int)Game.Utility.s_gameScreen.GetResponceNormalData().hp_type_support_rec_value), false);

							// エフェクト.
							if (!isSetEffect2) {
								m_effectManager.CreateEffect(
									GlobalWork.GetEffectNo(GlobalWork.CommonEffect._00001),		// HP回復.
									GlobalWork.PartySideType.Player,
									(Common.GlobalWork.PartyCharaID)j
								);
							}
						}
						isSetEffect2 = true;
						break;	// HP成長.
					}
				case Common.GlobalWork.GrowthType.Atk: {
						if (!isSetEffect2) {
							for (int j = 0; j < (int)Common.GlobalWork.PartyCharaID.Max; ++j) {
								GameCharaStatus.ParamData playerParam = m_charaManager.GetCharaParam(Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)j);
								if (playerParam == null ||
								    !playerParam.enable ||
								    playerParam.dead) {
									continue;
								}
								// 攻撃アップ.
								m_effectManager.CreateEffect(
									GlobalWork.GetEffectNo(GlobalWork.CommonEffect._00007),		// 攻撃アップ.
									GlobalWork.PartySideType.Player,
									(Common.GlobalWork.PartyCharaID)j
								);
							}
							isSetEffect2 = true;
						}
						break;	// 攻撃成長.
					}
				case Common.GlobalWork.GrowthType.Def: {
						if (!isSetEffect2) {
							for (int j = 0; j < (int)Common.GlobalWork.PartyCharaID.Max; ++j) {
								GameCharaStatus.ParamData playerParam = m_charaManager.GetCharaParam(Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)j);
								if (playerParam == null ||
								    !playerParam.enable ||
								    playerParam.dead) {
									continue;
								}
								// 守備アップ.
								m_effectManager.CreateEffect(
									GlobalWork.GetEffectNo(GlobalWork.CommonEffect._00013),		// 守備アップ.
									GlobalWork.PartySideType.Player,
									(Common.GlobalWork.PartyCharaID)j
								);
							}
							isSetEffect2 = true;
						}
						break;	// 防御成長.
					}
				// Rec heals living members, releases paralysis, clears abnormal conditions and
				// collects dead members; it still sets isSetEffect2 even if no one was alive.
				case Common.GlobalWork.GrowthType.Rec: {
						// 復活.
						List<GlobalWork.PartyCharaID> deathCharaList = new List<GlobalWork.PartyCharaID>();
						for (int j = 0; j < (int)Common.GlobalWork.PartyCharaID.Max; ++j) {
							GameCharaStatus.ParamData playerParam = m_charaManager.GetCharaParam(Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)j);
							if (playerParam == null ||
							    !playerParam.enable) {
								continue;
							}

							if (playerParam.dead) {
								// 死んでいるキャラ.
								deathCharaList.Add((Common.GlobalWork.PartyCharaID)j);
							}
							else {
								// HP回復.
								playerParam.AddHp(((int)playerParam.GetRec() + (int)Game.Utility.s_gameScreen.GetResponceNormalData().rec_type_support_rec_value), false);

								// Paralysis gets an ActReset only when IsActResetOK allows it;
								// SubConditionAbnormal then clears the conditions.
								if (playerParam.CheckCondition(Game.Utility.conditionType.Paralysis) ||
									playerParam.CheckCondition(Game.Utility.conditionType.S_Paralysis)) {
									// 麻痺を解除する.
									if (IsActResetOK()) {
										playerParam.ActReset();
									}
								}

								// 異常解除.
								playerParam.SubConditionAbnormal();

								// エフェクト.
								if (!isSetEffect2) {
									m_effectManager.CreateEffect(
											GlobalWork.GetEffectNo(GlobalWork.CommonEffect._00002),			// 状態回復.
											GlobalWork.PartySideType.Player,
											(Common.GlobalWork.PartyCharaID)j
									);
								}
							}
						}

						// ランダムで復活.
						if (0 < deathCharaList.Count) {
							// Revival happens only when the flag check reports that not the whole
							// party is dead, and it picks one dead member at random. revival_value
							// is scaled by 1/10000, so 5000 revives at 0.5.
							if (!m_charaManager.IsDeadAll_DeadFlag(GlobalWork.PartySideType.Player)) {
								GameCharaStatus.ParamData playerParam = m_charaManager.GetCharaParam(Common.GlobalWork.PartySideType.Player, deathCharaList[Random.Range(0, deathCharaList.Count)]);
								if (playerParam.Revival((float)Game.Utility.s_gameScreen.GetResponceNormalData().revival_value / 10000f)) {
									playerParam.GetCharaBaseObj().RevivalStart(0.0f);

									if (IsActResetOK()) {
										playerParam.ActReset();
									}
									else {
										playerParam.ActEnd();
									}
								}
							}
						}
						isSetEffect2 = true;
						break;	// 回復成長.
					}
				}
			}
		}

		// メンバーリスト.
		m_playModeManager.m_raidCockpitRefData.memberData.Clear();
		// The member list is rebuilt from entrantList in server order on every full apply.
		for (int i = 0; i < data.entrantList.Count; ++i) {
			GamePlayModeManagerRaid.RaidCockpitDataMember memberData = new GamePlayModeManagerRaid.RaidCockpitDataMember();
			memberData.unitId = data.entrantList[i].unitId;
			memberData.playerId = data.entrantList[i].playerId;
			m_playModeManager.m_raidCockpitRefData.memberData.Add(memberData);
		}

		// Set after every full apply, while the timer-only path leaves it unchanged.
		m_playModeManager.m_raidCockpitRefData.renewFlag = true;

		// Set only after the log loop has compared entries against the old value; Update compares
		// the next sync response with it.
		m_lastLogId = data.lastLogId;

		// 支援を設定.
		m_playModeManager.SetRaidSupportVal((int)data.support_effect_atk, (int)data.support_effect_def);
	}

	/// <summary>
	/// レイド情報を初期化.
	/// </summary>
	protected override void StartInitNetRoom()
	{
		// Only creates the request; IsInitNetRoomEnd and SetInitNetRoom poll its isEnd.
		m_raidInitNet = new INetReqRaids_getRoom();
	}

	/// <summary>
	/// レイド情報の初期化終了を待つ.
	/// </summary>
	protected override bool IsInitNetRoomEnd()
	{
		// リクエストが無い時true.
		if (m_raidInitNet == null) {
			return true;
		}

		// リクエストの終了をまつ.
		if (!m_raidInitNet.isEnd()) {
			return false;
		}
		
		// A finished request reports done even if it failed; SetInitNetRoom handles the error.
		return true;
	}

	/// <summary>
	/// レイド情報の初期化終了を反映.
	/// </summary>
	protected override bool SetInitNetRoom()
	{
		// リクエストが無い.
		if (m_raidInitNet == null) {
			return false;
		}
		
		// リクエストが終了していない.
		if (!m_raidInitNet.isEnd()) {
			return false;
		}
		
		// リクエストエラー.
		if (m_raidInitNet.isError() || m_raidInitNet.isCanceled()) {
			// On error or cancel, a return to title is requested and false is returned, with no
			// room data applied.
			GameManager.setReturnTitle(true);
			DebugLog.CrittercismLeaveBreadcrumb("" + GetType().Name + " setReturnTitle --- IsInitNetRoomEnd");
			m_raidTurnEndNet = null;
			return false;
		}

		// m_lastLogId is set before the apply, so log entries up to the current lastLogId are
		// treated as read and are not shown on entry. init=true leaves zero-HP enemies alive for
		// InitNetRoomDead.
		m_lastLogId = m_raidInitNet._data.lastLogId;
		SetRoomNetData(m_raidInitNet._data, false, true);
		m_raidTurnEndNet = null;

		return true;
	}

	/// <summary>
	/// 初回入室時の特殊死亡チェック.
	/// </summary>
	protected override void InitNetRoomDead()
	{
		// Every enabled enemy whose HP is 0 or less is marked dead without a blow-off animation,
		// and its conditions are cleared.
		for (int i = 0; i < (int)Common.GlobalWork.PartyCharaID.Max; ++i) {
			GameCharaStatus.ParamData enemyParam = m_charaManager.GetCharaParam(Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i);
			if (enemyParam == null ||
			    !enemyParam.enable ||
			    0<enemyParam.hpNow.val) {
				// 生存中.
				continue;
			}

			// 撃破したように表示.
			enemyParam.dead = true;
			enemyParam.deadBlowOff = Game.Utility.BlowOffType.None;

			// ステータス異常.
			enemyParam.ConditionAllClear();
		}
	}

	/// <summary>
	/// 同期リクエスト稼働フラグを設定.
	/// </summary>
	protected override void SetSyncNetFlag(bool start)
	{
		// Null after OnDestroy, so the call does nothing then.
		if (m_raidSyncNetData == null) {
			return;
		}
		m_raidSyncNetData.netRequsetEnable = start;
	}

	/// <summary>
	/// 通信のパラメータを反映.
	/// </summary>
	protected override void StartSyncNetSetParam()
	{
		// The apply itself is deferred to the next Update.
		m_raidSyncNetSetParamFlag = true;
	}

	/// <summary>
	/// 同期処理開始.
	/// </summary>
	protected override void TurnEndSyncNetStart()
	{
		// Builds one damage total and one condition list per enemy slot of the current battle, in
		// the order of GetResponceEnemyLocations, and sends them with the last action-history
		// entry.
		GameScreen.ActionHistory actHistory = null;
		List<int> damageList = new List<int>();
		List<int> locationEnemyList;
		int[] playerToEnemy = new int[(int)Common.GlobalWork.PartyCharaID.Max];
		int enemySendListNo;
		// 状態異常.
		List<INetReqRaids_updateRoom.SConditionList> conditionList = new List<INetReqRaids_updateRoom.SConditionList>();
		INetReqRaids_updateRoom.AttackType attackType = INetReqRaids_updateRoom.AttackType.NORMAL;

		// 行動履歴から最後の行動を抜き出す.
		if (Game.Utility.s_gameScreen.m_recordDataSaveActionHistory.actionHistoryList != null &&
		    0 < Game.Utility.s_gameScreen.m_recordDataSaveActionHistory.actionHistoryList.Count) {
			actHistory = Game.Utility.s_gameScreen.m_recordDataSaveActionHistory.actionHistoryList[Game.Utility.s_gameScreen.m_recordDataSaveActionHistory.actionHistoryList.Count - 1];
		}

		locationEnemyList = Game.Utility.s_gameScreen.GetResponceEnemyLocations(m_enemyBattleNo);

		for (int i = 0; i < (int)Common.GlobalWork.PartyCharaID.Max; ++i) {
			// playerToEnemy maps a party position to its index in the location list, or -1 if no
			// enemy is there. Example: locations [2, 0] give playerToEnemy[2]=0 and
			// playerToEnemy[0]=1; if a position is listed twice, the later index wins.
			playerToEnemy[i] = -1;
			for (int j = 0; j < locationEnemyList.Count; ++j) {
				if (i == locationEnemyList[j]) {
					playerToEnemy[i] = j;
				}
			}
		}

		for (int i = 0; i < locationEnemyList.Count; ++i) {
			damageList.Add(0);
		}

		if (actHistory != null) {
			// Only damage not yet marked send and aimed at the enemy side is added, and it is
			// marked send so the next turn does not count it again; the player and enemy histories
			// are handled the same way.
			for (int i = 0; i < actHistory.historyOnePlayer.Count; ++i) {
				for (int j = 0; j < actHistory.historyOnePlayer[i].damageList.Count; ++j) {
					if (actHistory.historyOnePlayer[i].damageList[j].send) {
						continue;
					}
					
					if (actHistory.historyOnePlayer[i].damageList[j].tgtPartySide == (int)Common.GlobalWork.PartySideType.Enemy) {
						enemySendListNo = playerToEnemy[actHistory.historyOnePlayer[i].damageList[j].tgtPartyCharaID];
						if (enemySendListNo != -1) {
							damageList[enemySendListNo] += actHistory.historyOnePlayer[i].damageList[j].damage;
							actHistory.historyOnePlayer[i].damageList[j].send = true;
							// 必殺ボムだった場合.
							if (actHistory.historyOnePlayer[i].actionNo == (int)Common.GlobalWork.ActionType.BOMB) {
								// One counted BOMB action is enough to send the whole turn as
								// SPECIAL_SKILL.
								attackType = INetReqRaids_updateRoom.AttackType.SPECIAL_SKILL;
							}
						}
					}
				}
			}
			for (int i = 0; i < actHistory.historyOneEnemy.Count; ++i) {
				for (int j = 0; j < actHistory.historyOneEnemy[i].damageList.Count; ++j) {
					if (actHistory.historyOneEnemy[i].damageList[j].send) {
						continue;
					}
					
					if (actHistory.historyOneEnemy[i].damageList[j].tgtPartySide == (int)Common.GlobalWork.PartySideType.Enemy) {
						enemySendListNo = playerToEnemy[actHistory.historyOneEnemy[i].damageList[j].tgtPartyCharaID];
						if (enemySendListNo != -1) {
							damageList[enemySendListNo] += actHistory.historyOneEnemy[i].damageList[j].damage;
							actHistory.historyOneEnemy[i].damageList[j].send = true;
							// 必殺ボムだった場合.
							if (actHistory.historyOneEnemy[i].actionNo == (int)Common.GlobalWork.ActionType.BOMB) {
								attackType = INetReqRaids_updateRoom.AttackType.SPECIAL_SKILL;
							}
						}
					}
				}
			}
		}

		// 状態異常履歴を送りやすい形に.
		for (int i = 0; i < locationEnemyList.Count; ++i) {
			conditionList.Add(new INetReqRaids_updateRoom.SConditionList());
		}
		// The condition history is indexed by party position; positions with no enemy are dropped,
		// and slots without history keep a fresh SConditionList.
		for (int i = 0; i < m_playModeManager.m_raidConditionHistory.data.Count; ++i) {
			enemySendListNo = playerToEnemy[i];
			if (enemySendListNo != -1) {
				conditionList[enemySendListNo].list = m_playModeManager.m_raidConditionHistory.data[i];
			}
		}

		// The loading indicator shown here is hidden in SetTurnEndSyncNetData once the request
		// ends.
		m_raidTurnEndNet = new INetReqRaids_updateRoom(damageList, actHistory, conditionList, (int)attackType);

		GameManager.getScreenResident().getIndicator().setDisp(true);
	}

	/// <summary>
	/// 同期処理終了を待つ.
	/// </summary>
	protected override bool IsTurnEndSyncNetEnd()
	{
		// No request counts as finished.
		if (m_raidTurnEndNet == null) {
			return true;
		}
		if (m_raidTurnEndNet.isEnd()) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 状態異常履歴をリセットする.
	/// </summary>
	protected override void ResetConditionHistory()
	{
		if (m_playModeManager.m_raidConditionHistory == null) {
			return;
		}

		// 履歴リセット.
		m_playModeManager.m_raidConditionHistory.Reset();
	}

	/// <summary>
	/// 同期応答データをセット.
	/// </summary>
	protected override void SetTurnEndSyncNetData()
	{
		// 通信がない.
		if (m_raidTurnEndNet == null) {
			return;
		}

		// 終わっていない.
		if (!m_raidTurnEndNet.isEnd()) {
			return;
		}

		// The indicator is hidden whether the request succeeded or failed.
		GameManager.getScreenResident().getIndicator().setDisp(false);

		if (m_raidTurnEndNet.isError() || m_raidTurnEndNet.isCanceled()) {
			GameManager.setReturnTitle(true);
			DebugLog.CrittercismLeaveBreadcrumb("" + GetType().Name + " setReturnTitle --- SetTurnEndSyncNetData");
		}
		else {
			// A full apply with no lastLogId comparison; the log loop inside still skips entries
			// that were already read.
			SetRoomNetData(m_raidTurnEndNet._data);
		}

		// Cleared so that later calls, and IsTurnEndSyncNetEnd, see no pending request.
		m_raidTurnEndNet = null;
	}

	/// <summary>
	/// タイムアップチェック.
	/// </summary>
	protected override bool IsTimeUp()
	{
		bool ret = false;

		// Only exactly 0 counts as time up; the value comes from the server's remainSec.
		if (m_playModeManager.m_raidCockpitRefData.timeLeftSecond == 0) {
			ret = true;
		}
		
		return ret;
	}

	/// <summary>
	/// Set in Start and used by every apply, the turn-end request and IsTimeUp.
	/// </summary>
	private GamePlayModeManagerRaid	m_playModeManager;
	/// <summary>
	/// 最後に受信したログ.
	/// </summary>
	private int m_lastLogId = -1;
	/// <summary>
	/// Pending room-entry request; null when none is pending.
	/// </summary>
	private INetReqRaids_getRoom m_raidInitNet;
	private GameObject m_raidSyncNetObject;
	private NetworkRaidSyncRoom m_raidSyncNetData;
	/// <summary>
	/// Raised by StartSyncNetSetParam and cleared by the next Update.
	/// </summary>
	private bool m_raidSyncNetSetParamFlag = false;
	/// <summary>
	/// Pending turn-end request; null when none is pending.
	/// </summary>
	private INetReqRaids_updateRoom m_raidTurnEndNet;
}
