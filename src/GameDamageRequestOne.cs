/*
 * Runs one delayed hit of an attack against one character. A caller passes in the attacker, the
 * shared damage data and the hit index. Once that hit's timer runs out, the class applies the HP
 * change, combo scaling, drops, status conditions, records and visual and sound feedback. While
 * idle it waits in StartWait with Unity updates switched off; SetDamageParam is accepted only
 * then, loads the hit and switches updates on. When the timer is reached, Update calls
 * CreateDamage, CreateGimmick and CreateEffect in that order, then returns to Disable, which
 * switches updates off and moves back to StartWait on the next frame.
 */
using UnityEngine;

public class GameDamageRequestOne : BaseLayer
{
    //処理ステート
    private enum Step
    {
        /// <summary>
        /// Disable is the state both after Awake and after a finished hit. Its one Update pass
        /// turns the component off and moves to StartWait, the only state IsEnd reports as
        /// finished.
        /// </summary>
        Disable = 0, //無効
        /// <summary>
        /// Idle state: Update does nothing here, and it is the only state in which SetDamageParam
        /// accepts a new hit.
        /// </summary>
        StartWait,      //開始待ち
        /// <summary>
        /// Counts m_waitTimer up toward the hit's hitTimer; this state is left only by applying the
        /// hit.
        /// </summary>
        Main,           //処理中
        Max
    };

	//-------------------------------------------------------------------------
	GameCharaManager		m_charaManager;		//!< キャラマネージャー
	GameGimmickManager		m_gimmickManager;		//!< ギミックマネージャー
	GameCockpitManager		m_cockpitManager;		//!< コックピットマネージャー
	GameEffectManager		m_effectManager;		//!< エフェクトマネージャー
	GameDamageManager		m_damageManager;
	GamePauseManager m_pauseManager;
	private Step m_step;
	/// <summary>
	/// Index into the damage data's per-character arrays (damageList, guard, attackAttributeType).
	/// Together with targetSide it identifies the character being hit.
	/// </summary>
	public Common.GlobalWork.PartyCharaID m_damageCharaId;			//!< ダメージを与えたキャラ
	/// <summary>
	/// Holds the hits for every character of the attack; this component reads only the entry at
	/// [m_damageCharaId][m_damageIndex].
	/// </summary>
	public GameCharaStatus.ParamDamageData m_damageData;		//!< ダメージデータ
	/// <summary>
	/// Which hit of the attack this is. Only index 0 shows the guard and critical markers, the
	/// CreateEffect feedback and the first-hit recovery and SP bonuses, and it plays the sound
	/// unless all-hit sound was requested.
	/// </summary>
	public int m_damageIndex;										//!< ダメージインデックス

	/// <summary>
	/// Attacker side and ID, also used to look up the attacker's skill and equipment corrections.
	/// </summary>
	Common.GlobalWork.PartySideType m_attackSide;
	Common.GlobalWork.PartyCharaID m_attackCharaId;
	/// <summary>
	/// Reset in Update before each hit and set by CreateDamage only when ProcessingCombo reports a
	/// combo. CreateGimmick reads it for the drop bonus, so the call order in Update matters.
	/// </summary>
	bool m_comboFlag;		//!< コンボが生成されたかどうかのフラグ

	/// <summary>
	/// Sound cue for this hit. SetDamageParam resets it to CRI_CUE_ID_NONE, so SetDamageSe must be
	/// called after it.
	/// </summary>
	Adx2CueID.CueID m_seCallCueID;
	/// <summary>
	/// When true, the cue plays on every hit that is not a miss; otherwise only on hit 0.
	/// </summary>
	bool m_seCallAllHit;

    /**
	 * コントロールの「Awake呼び出し」処理
	 **/
	protected override void Awake()
    {
		// Each manager is looked up by type and cast with as, which yields null if the returned
		// object is of another type.
		m_charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
		m_gimmickManager = Game.Utility.s_gameScreen.GetGameManager ( GameManagerType.Gimmick ) as GameGimmickManager;
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager ( GameManagerType.Cockpit ) as GameCockpitManager;
		m_effectManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Effect) as GameEffectManager;
		m_damageManager = Game.Utility.s_gameScreen.GetGameManager ( GameManagerType.Damage ) as GameDamageManager;
		m_pauseManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Pause) as GamePauseManager;
		// Starting in Disable makes the first Update turn the component off and park it in
		// StartWait, ready for SetDamageParam.
		m_step = Step.Disable;
	}

	//!< スタート時に呼び出される処理
	protected override void Start(){
		// Clears the countdown here; SetDamageParam clears it again for every new hit.
		m_waitTimer = 0.0f;
	}
    
	//!< フレーム更新時に呼び出される処理
	protected override void Update()
    {
		// Returning before the switch freezes the countdown during a cut-in pause, because no
		// deltaTime is added, so the hit lands later by the paused time.
		if(m_pauseManager.IsCutInPause() == true){
			return;
		}
		switch(m_step){
			case Step.Disable:	//無効
				// With enabled off, Unity stops calling Update until SetDamageParam switches it
				// back on.
				enabled = false;
				m_step = Step.StartWait;
				break;

			case Step.StartWait:	//開始待ち
				break;

			case Step.Main:			//リクエスト中
				// Example: with hitTimer 0.5 at 60 frames per second, the hit lands after about 30
				// unpaused frames. A hitTimer of 0 or less lands on the first Main update.
				m_waitTimer += Time.deltaTime;
				if(m_waitTimer >= m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].hitTimer){
					// Cleared first so that a combo from an earlier hit cannot raise this hit's
					// drops in CreateGimmick.
					m_comboFlag = false;
					// CreateDamage must run before CreateGimmick: it applies the HP loss that the
					// kill bonus checks, and it sets m_comboFlag.
					CreateDamage();
					CreateGimmick();
					CreateEffect();
					// Back to Disable, so IsEnd stays false until the next unpaused Update moves
					// the state to StartWait.
					m_step = Step.Disable;
				}
				break;
		}
    }

	//!< ダメージの作成
	void CreateDamage ()
    {

		// Applies one hit. It chooses heal or damage type, scales damage by combo, changes HP and
		// computes this hit's drops. It then sets the defeat blow-off, applies drain and first-hit
		// bonuses, records totals and status conditions, and logs the result in the attacker's
		// action history.
		GameCharaStatus.ParamData attackCharaParam = m_charaManager.GetCharaParam ( m_attackSide, m_attackCharaId );
		GameCharaStatus.ParamData damageCharaParam = m_charaManager.GetCharaParam ( m_damageData.targetSide, m_damageCharaId );

		DamageType damageType;
		int damageVal;
		int comboCount;
		// Kept as a float through the combo scaling; it is truncated to int only when HP changes.
		float damageValF = m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].damageValF;
		float powerRate;
		int comboDamage;
		// A negative value marks a heal. Heals skip the combo, critical, kill, drop, drain, motion
		// and total-damage logic, and the amount applied is the negated value.
		bool recoverFlag = (damageValF < 0.0f) ? true : false;

		//ダメージタイプの決定
		if ( recoverFlag == true ) {
			damageType = DamageType.RECOVER_NORMAL;
		} else {
			// Attribute 0, 1 and 2 map to normal, strong and weak damage; any other value falls
			// back to normal.
			switch(m_damageData.attackAttributeType[(int)m_damageCharaId])
			{
				case 0:	damageType = DamageType.DAMAGE_NORMAL;	break;
				case 1:	damageType = DamageType.DAMAGE_STRONG;	break;
				case 2:	damageType = DamageType.DAMAGE_WEAK;	break;
				default: damageType = DamageType.DAMAGE_NORMAL;	break;
			}
		}

		//ガード
		if ( m_damageIndex == 0 ) {
			// The guard marker is shown once per attack, on hit 0. Being guarded also suppresses
			// the damage motion below and triggers the guard effect and voice in CreateEffect.
			if ( m_damageData.guard[(int)m_damageCharaId] == true ) {
				m_cockpitManager.CreateDamageEffect ( m_damageCharaId, m_damageData.targetSide, DamageEffectType.EFFECT_GUARD );
			}
		}

		//コンボ
		if ( recoverFlag == false && m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].miss == false ) {
			// Only real damage hits that are not misses can start or continue a combo.
			m_comboFlag = m_damageManager.ProcessingCombo( m_attackCharaId, m_damageCharaId );
			if ( m_comboFlag == true ) {
				powerRate = 1.0f;
				// The combo effect receives this hit's comboCntUp; the count is then read back
				// from the cockpit for the target side.
				m_cockpitManager.CreateDamageEffect ( m_damageCharaId, m_damageData.targetSide , DamageEffectType.EFFECT_COMBO, m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].comboCntUp);
				comboCount = m_cockpitManager.GetComboCount( m_damageData.targetSide );
				// The bonus climbs in bands, is continuous at each band edge and is capped at +1.8
				// above 70. Examples: count 1 gives 1.23, 10 gives 1.50, 11 gives 1.52, 50 gives
				// 2.00, 60 gives 2.50 and 70 gives 2.80. A count of 0 or less leaves 1.0.
				if ( comboCount > 0 ) {
					if ( comboCount <= 10 ) {
						powerRate += 0.23f + ((comboCount - 1) * 0.03f);
					} else if ( comboCount <= 20 ) {
						powerRate += 0.5f + ((comboCount - 10) * 0.02f);
					} else if ( comboCount <= 30 ) {
						powerRate += 0.7f + ((comboCount - 20) * 0.01f);
					} else if ( comboCount <= 40 ) {
						powerRate += 0.8f + ((comboCount - 30) * 0.01f);
					} else if ( comboCount <= 50 ) {
						powerRate += 0.9f + ((comboCount - 40) * 0.01f);
					} else if ( comboCount <= 60 ) {
						powerRate += 1.0f + ((comboCount - 50) * 0.05f);
					} else if ( comboCount <= 70 ) {
						powerRate += 1.5f + ((comboCount - 60) * 0.03f);
					} else {
						powerRate += 1.8f;
					}
				}
				//コンボにダメージ上昇効果あり
				if ( attackCharaParam.CheckCondition( Game.Utility.conditionType.ComboDamageUp ) == true ) {
					// The ComboDamageUp condition and the skill/equipment correction are added to
					// the band value, not multiplied with it.
					powerRate += attackCharaParam.GetConditionParam( Game.Utility.conditionType.ComboDamageUp ).rate;
				}
				//装備＆スキルによるダメージ上昇
				powerRate += m_charaManager.GetSkillAndEquipComboDamageUpCorrection (m_attackSide , m_attackCharaId );

				// Only the extra damage from scaling is reported to the cockpit. With damageValF
				// 100 and powerRate 1.35, comboDamage is 135 - 100 = 35.
				comboDamage = (int)damageValF;
				damageValF *= powerRate;
				comboDamage = (int)damageValF - comboDamage;
				m_cockpitManager.AddComboDamage ( comboDamage );

				//装備＆スキルによるコンボ時のスキル上昇
				float skillUpVal;
				// SP gain per combo hit from skills and equipment; a correction of zero or below
				// is ignored.
				skillUpVal = m_charaManager.GetSkillAndEquipComboSkillUpCorrection ( m_attackSide, m_attackCharaId );
				if ( skillUpVal > 0.0f ) {
					attackCharaParam.AddSp ( skillUpVal );
				}
                // Combo records are kept for friendly attackers in every play mode. The per-turn
                // maximum is compared against the cockpit count read above.
                if (m_attackSide == Common.GlobalWork.PartySideType.Friend)
                {
                    var recordDataSaveBase = Game.Utility.s_gameScreen.GetRecordDataSaveBaseData();
                    if (recordDataSaveBase != null)
                    {
                        if (recordDataSaveBase.maxcombo_per_turn < comboCount)
                            recordDataSaveBase.maxcombo_per_turn = comboCount;
                        recordDataSaveBase.combo_count++;
                    }
                }
			}
		}

		//クリティカル
		if ( recoverFlag == false && m_damageIndex == 0 ) {
			// The critical marker also appears only on hit 0, and never for heals.
			if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].critical == true ) {
				m_cockpitManager.CreateDamageEffect ( m_damageCharaId, m_damageData.targetSide , DamageEffectType.EFFECT_CRITICAL );
			}
		}

		//回復
		if ( recoverFlag == true ) {

			// Heal path: damageValF -120.7 becomes 120, is shown as RECOVER_NORMAL and is added to
			// the target's HP.
			damageVal = (int)(-damageValF);
			m_cockpitManager.CreateDamage ( m_damageCharaId, m_damageData.targetSide, damageVal, damageType, m_attackCharaId );
			damageCharaParam.AddHp( damageVal );


		//miss
		} else if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].miss == true ) {

			// A miss deals 0 but still reaches the totals, status conditions, first-hit bonuses,
			// damage motion and history below.
			damageVal = 0;
			m_cockpitManager.CreateDamageEffect ( m_damageCharaId, m_damageData.targetSide, DamageEffectType.EFFECT_MISS );

		//ダメージ
		} else {

			// Truncation drops the fraction of the scaled value, so 134.9 deals 134.
			damageVal = (int)damageValF;
			m_cockpitManager.CreateDamage ( m_damageCharaId, m_damageData.targetSide, damageVal, damageType, m_attackCharaId );
			bool oldDead = false;
			// oldDead records whether HP was already at or below zero. The low shake therefore
			// fires only on the hit that takes HP from above zero to zero or below.
			if ( damageCharaParam.hpNow.val <= 0 ) {
				oldDead = true;
			}
			damageCharaParam.AddHp( -damageVal );
			if ( oldDead == false && damageCharaParam.hpNow.val <= 0 ) {
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(GameShake.ShakeScaleType.Low,0.2f,0.0f);
			}
			// Drops are spread across hits only for friendly attacks on another side, and only in
			// Normal or Raid mode.
			if ( m_attackSide == Common.GlobalWork.PartySideType.Friend && m_damageData.targetSide != Common.GlobalWork.PartySideType.Friend ) {

				//削ったHPの割合から、このヒットでドロップする数を計算しておく
				if (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid) {
					float rate;
					int droMoney;
					int dropMoneySave;
					int dropHawk;
					int dropHawkSave;
					// rate is read after AddHp, so it reflects the HP the target has left after
					// this hit.
					rate = damageCharaParam.GetHpRate();
					GameCharaStatus.ParamDamageOneData damageData = m_damageData.damageList[(int)m_damageCharaId][m_damageIndex];
					var responceEnemyData = damageCharaParam.GetResponceEnemyUnit();
					droMoney = responceEnemyData.disp_drop_money;
					dropHawk = responceEnemyData.disp_drop_hawk_soul;
					// dropMoneyNumVal is the count still held back, and this hit releases the part
					// no longer covered by remaining HP. If rate were 0.65 with disp_drop_money 10
					// and 10 held, 6 stay held and 4 drop; a later rate of 0.2 keeps 2 and drops
					// 4. The cap keeps a healed target from raising its held count or dropping a
					// negative number.
					dropMoneySave = (int)(rate * droMoney);
					if (dropMoneySave > damageCharaParam.dropMoneyNumVal) {
						dropMoneySave = damageCharaParam.dropMoneyNumVal;
					}
					damageData.dropMoneyNum = damageCharaParam.dropMoneyNumVal - dropMoneySave;

					// Hawk souls are split the same way as money.
					dropHawkSave = (int)(rate * dropHawk);
					if (dropHawkSave > damageCharaParam.dropHawkNumVal) {
						dropHawkSave = damageCharaParam.dropHawkNumVal;
					}
					damageData.dropHawkNum = damageCharaParam.dropHawkNumVal - dropHawkSave;

					//ドロップ数を更新
					damageCharaParam.dropMoneyNumVal = dropMoneySave;
					damageCharaParam.dropHawkNumVal = dropHawkSave;
				}

			}
			// dead is read after the HP change and selects the deadBlowOff value for a defeated
			// target.
			if ( damageCharaParam.dead == true ) {
				// In Arena every defeat uses Normal. Otherwise only enemy targets are changed. A
				// defeating hit that is not special replaces None with Normal but keeps any other
				// stored value, such as one set by an earlier special hit.
				if ( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena ) {
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Normal;
				} else {
                    if (m_damageData.targetSide == Common.GlobalWork.PartySideType.Enemy)
                    {
                        // 相手が敵の場合

                        // スペシャル攻撃は専用の吹き飛びに上書き
                        if (attackCharaParam.attackData.attackId == Game.Utility.AttackId.Special)
                        {
                            // Special attacks map their SkillNum5Type to a blow-off. Type6 sets
                            // None, Type100 sets its own type, Type108 and Type109 set Normal, and
                            // any type not listed falls back to Skill_5_H.
                            Game.Utility.SkillNum5Type skillNum5Type = Game.Utility.GetSkillNum5Type(attackCharaParam.attackData.spAttackId);
                            switch(skillNum5Type)
                            {
                            case Game.Utility.SkillNum5Type.Type1:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
                                break;
                            case Game.Utility.SkillNum5Type.Type2:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type3:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
                                break;
                            case Game.Utility.SkillNum5Type.Type4:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type5:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type6:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.None;
                                break;
                            case Game.Utility.SkillNum5Type.Type100:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_Type_100;
                                break;
                            case Game.Utility.SkillNum5Type.Type101:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
                                break;
                            case Game.Utility.SkillNum5Type.Type102:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
                                break;
                            case Game.Utility.SkillNum5Type.Type103:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type104:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type105:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type106:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
                                break;
                            case Game.Utility.SkillNum5Type.Type107:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type108:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Normal;
                                break;
                            case Game.Utility.SkillNum5Type.Type109:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Normal;
                                break;
                            case Game.Utility.SkillNum5Type.Type110:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
                                break;
                            case Game.Utility.SkillNum5Type.Type111:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
                                break;
                            case Game.Utility.SkillNum5Type.Type112:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type113:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type114:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
                                break;
                            case Game.Utility.SkillNum5Type.Type115:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
                                break;
                            case Game.Utility.SkillNum5Type.Type116:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type117:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type118:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type119:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type120:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type121:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type122:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            case Game.Utility.SkillNum5Type.Type123:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            default:
                                damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
                                break;
                            }
                        }
                        else if (damageCharaParam.deadBlowOff == Game.Utility.BlowOffType.None)
                            damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Normal;
                    }
				}
			} else if ( m_damageData.targetSide == Common.GlobalWork.PartySideType.Enemy && attackCharaParam.attackData.attackId == Game.Utility.AttackId.Special )
            {
                //倒していなくてもスペシャル攻撃が当たっていたら吹き飛びの種類を設定しておく

                switch(Game.Utility.GetSkillNum5Type(attackCharaParam.attackData.spAttackId))
                {
				// Same table as the defeat case except Type108 and Type109, which leave the stored
				// value untouched. The stored value is what a later defeating hit that is not
				// special keeps.
				case Game.Utility.SkillNum5Type.Type1:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
					break;
				case Game.Utility.SkillNum5Type.Type2:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type3:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
					break;
				case Game.Utility.SkillNum5Type.Type4:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type5:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type6:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.None;
					break;
				case Game.Utility.SkillNum5Type.Type100:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_Type_100;
					break;
				case Game.Utility.SkillNum5Type.Type101:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
					break;
				case Game.Utility.SkillNum5Type.Type102:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
					break;
				case Game.Utility.SkillNum5Type.Type103:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type104:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type105:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type106:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
					break;
				case Game.Utility.SkillNum5Type.Type107:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type108:
					break;
				case Game.Utility.SkillNum5Type.Type109:
					break;
				case Game.Utility.SkillNum5Type.Type110:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
					break;
				case Game.Utility.SkillNum5Type.Type111:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
					break;
				case Game.Utility.SkillNum5Type.Type112:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type113:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type114:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
					break;
				case Game.Utility.SkillNum5Type.Type115:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_V;
					break;
				case Game.Utility.SkillNum5Type.Type116:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type117:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type118:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type119:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type120:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type121:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type122:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				case Game.Utility.SkillNum5Type.Type123:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				default:
					damageCharaParam.deadBlowOff = Game.Utility.BlowOffType.Skill_5_H;
					break;
				}
			}
			//自身に回復効果
			if ( attackCharaParam.CheckCondition( Game.Utility.conditionType.HpAbsorption ) == true ) {
				// Drain: 250 damage at rate 0.1 heals the attacker 25, and a negative result is
				// raised to 1. The heal applies on every damaging hit, is logged as a negative
				// history entry, and its effect shows only on hit 0.
				int val = (int)( damageVal * attackCharaParam.GetConditionParam( Game.Utility.conditionType.HpAbsorption ).rate );
				if ( val < 0 ) {
					val = 1;
				}
				m_cockpitManager.CreateDamage ( m_attackCharaId, m_attackSide, val, DamageType.RECOVER_NORMAL, Common.GlobalWork.PartyCharaID.None );
				attackCharaParam.AddHp( val );
				if ( m_damageIndex == 0 ) {
					m_effectManager.CreateEffect( Common.GlobalWork.GetEffectNo( Common.GlobalWork.CommonEffect._00001 ), m_attackSide, m_attackCharaId, Game.Utility.s_effectReverceFlag,Common.GlobalWork.JointType.Effect);
				}
				Game.Utility.s_gameScreen.ActionHistorySet( attackCharaParam.actionHistory, m_attackSide, m_attackCharaId, -val );
			}
			//装備＆スキルによるダメージ吸収量アップ
			powerRate = m_charaManager.GetSkillAndEquipAbsorptionCorrection (m_attackSide , m_attackCharaId , m_damageData.targetSide , m_damageCharaId );
			if ( powerRate > 0.0f ) {
				int val = (int)( damageVal * powerRate );
				if ( val < 0 ) {
					val = 1;
				}
				m_cockpitManager.CreateDamage ( m_attackCharaId, m_attackSide, val, DamageType.RECOVER_NORMAL, Common.GlobalWork.PartyCharaID.None );
				attackCharaParam.AddHp( val );
				if ( m_damageIndex == 0 ) {
					m_effectManager.CreateEffect( Common.GlobalWork.GetEffectNo( Common.GlobalWork.CommonEffect._00001 ), m_attackSide, m_attackCharaId, Game.Utility.s_effectReverceFlag,Common.GlobalWork.JointType.Effect);
				}
				Game.Utility.s_gameScreen.ActionHistorySet( attackCharaParam.actionHistory, m_attackSide, m_attackCharaId, -val );
			}

		}

		//受けキャラのモーション
		if ( recoverFlag == false && m_damageData.guard[(int)m_damageCharaId] == false ) {
			// The damage motion plays once and then DmgEnd loops. It is skipped for heals and for
			// guarded targets, but misses still play it.
			m_charaManager.SetMotion ( m_damageData.targetSide , m_damageCharaId, Common.GlobalWork.MotionID.Dmg, UnityEngine.WrapMode.Once, 0.0f );
			m_charaManager.SetNextMotion ( m_damageData.targetSide , m_damageCharaId, Common.GlobalWork.MotionID.DmgEnd, UnityEngine.WrapMode.Loop, 0.0f );
		}

		//ターン数、トータルダメージ
		if ( recoverFlag == false ) {
			if ( m_attackSide == Common.GlobalWork.PartySideType.Friend ) {
				// m_totalDamageOfTurn lives on the damage manager and accumulates across every
				// friendly hit handled here, with misses adding 0.
				m_damageManager.m_totalDamageOfTurn += damageVal;
				// Normal and Raid update the saved per-turn maximum; every other mode updates the
				// arena record object when it exists.
				if (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid) {
                    var recordDataSaveBase = Game.Utility.s_gameScreen.GetRecordDataSaveBaseData();
					if ( recordDataSaveBase != null ) {
						if ( recordDataSaveBase.maxdamage_per_turn < m_damageManager.m_totalDamageOfTurn ) {
							recordDataSaveBase.maxdamage_per_turn = m_damageManager.m_totalDamageOfTurn ;
						}
					}
				} else {
					if ( Game.Utility.s_gameScreen.m_recordDataNotSaveArena != null ) {
						if ( Game.Utility.s_gameScreen.m_recordDataNotSaveArena.arena_maxdamage < m_damageManager.m_totalDamageOfTurn ) {
							Game.Utility.s_gameScreen.m_recordDataNotSaveArena.arena_maxdamage = m_damageManager.m_totalDamageOfTurn;
						}
						Game.Utility.s_gameScreen.m_recordDataNotSaveArena.arena_total_damage_p += damageVal;
					}
				}
			} else {
				// Damage taken from enemy hits is totalled only in Arena.
				if (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena ) {
					if ( Game.Utility.s_gameScreen.m_recordDataNotSaveArena != null ) {
						Game.Utility.s_gameScreen.m_recordDataNotSaveArena.arena_total_damage_e += damageVal;
					}
				}
			}
		}

		//状態異常付与
		if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].poison == true ) {
            // Each status flag on the hit is applied on its own with its own effect, even on a
            // miss or heal, since these checks do not look at recoverFlag or miss.
            damageCharaParam.AddCondition(Game.Utility.conditionType.Poison , 1.0f , -1 , -1 , true ); 
			m_effectManager.CreateEffect( Common.GlobalWork.GetEffectNo( Common.GlobalWork.CommonEffect._00024 ), m_damageData.targetSide, m_damageCharaId, Game.Utility.s_effectReverceFlag, Common.GlobalWork.JointType.Effect );
		}
		if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].paralysis == true ) {
            damageCharaParam.AddCondition(Game.Utility.conditionType.Paralysis , 1.0f , -1 , -1 , true ); 
			m_effectManager.CreateEffect( Common.GlobalWork.GetEffectNo( Common.GlobalWork.CommonEffect._00025 ), m_damageData.targetSide, m_damageCharaId, Game.Utility.s_effectReverceFlag, Common.GlobalWork.JointType.Effect );
		}
		if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].runaway == true ) {
            damageCharaParam.AddCondition(Game.Utility.conditionType.Runaway , 1.0f , -1 , -1 , true ); 
			m_effectManager.CreateEffect( Common.GlobalWork.GetEffectNo( Common.GlobalWork.CommonEffect._00028 ), m_damageData.targetSide, m_damageCharaId, Game.Utility.s_effectReverceFlag, Common.GlobalWork.JointType.Effect );
		}
		if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].darkness == true ) {
            damageCharaParam.AddCondition(Game.Utility.conditionType.Darkness , 1.0f , -1 , -1 , true ); 
			m_effectManager.CreateEffect( Common.GlobalWork.GetEffectNo( Common.GlobalWork.CommonEffect._00026 ), m_damageData.targetSide, m_damageCharaId, Game.Utility.s_effectReverceFlag, Common.GlobalWork.JointType.Effect );
		}

		// The S_ variants are separate conditions with their own effects; they are checked in
		// addition to the plain ones.
		if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].s_poison == true ) {
            damageCharaParam.AddCondition(Game.Utility.conditionType.S_Poison , 1.0f , -1 , -1 , true ); 
			m_effectManager.CreateEffect( Common.GlobalWork.GetEffectNo( Common.GlobalWork.CommonEffect._00045 ), m_damageData.targetSide, m_damageCharaId, Game.Utility.s_effectReverceFlag, Common.GlobalWork.JointType.Effect );
		}
		if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].s_paralysis == true ) {
            damageCharaParam.AddCondition(Game.Utility.conditionType.S_Paralysis , 1.0f , -1 , -1 , true ); 
			m_effectManager.CreateEffect( Common.GlobalWork.GetEffectNo( Common.GlobalWork.CommonEffect._00046 ), m_damageData.targetSide, m_damageCharaId, Game.Utility.s_effectReverceFlag, Common.GlobalWork.JointType.Effect );
		}
		if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].s_runaway == true ) {
            damageCharaParam.AddCondition(Game.Utility.conditionType.S_Runaway, 1.0f, -1, -1, true); 
			m_effectManager.CreateEffect( Common.GlobalWork.GetEffectNo( Common.GlobalWork.CommonEffect._00048 ), m_damageData.targetSide, m_damageCharaId, Game.Utility.s_effectReverceFlag, Common.GlobalWork.JointType.Effect );
		}
		if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].s_darkness == true ) {
            damageCharaParam.AddCondition(Game.Utility.conditionType.S_Darkness, 1.0f, -1, -1, true); 
			m_effectManager.CreateEffect( Common.GlobalWork.GetEffectNo( Common.GlobalWork.CommonEffect._00047 ), m_damageData.targetSide, m_damageCharaId, Game.Utility.s_effectReverceFlag, Common.GlobalWork.JointType.Effect );
		}

		if ( m_damageIndex == 0 ) {
			//装備＆スキルによるダメージHP回復
			powerRate = m_charaManager.GetSkillAndEquipHpUpDamageCorrection (m_attackSide , m_attackCharaId );
			if ( powerRate > 0.0f ) {
				powerRate *= attackCharaParam.GetRec();
				attackCharaParam.AddHp( (int)powerRate );
				m_cockpitManager.CreateDamage ( m_attackCharaId, m_attackSide, (int)powerRate, DamageType.RECOVER_NORMAL, Common.GlobalWork.PartyCharaID.None );
				m_effectManager.CreateEffect( Common.GlobalWork.GetEffectNo( Common.GlobalWork.CommonEffect._00001 ), m_attackSide, m_attackCharaId, Game.Utility.s_effectReverceFlag,Common.GlobalWork.JointType.Effect);
				Game.Utility.s_gameScreen.ActionHistorySet( attackCharaParam.actionHistory, m_attackSide, m_attackCharaId, -(int)powerRate );
			}
		}

		if ( m_damageIndex == 0 ) {
			//装備＆スキルによるダメージスキル回復
			powerRate = m_charaManager.GetSkillAndEquipSkillUpDamageCorrection (m_attackSide , m_attackCharaId );
			if ( powerRate > 0.0f ) {
				attackCharaParam.AddSp( powerRate );
				m_effectManager.CreateEffect( Common.GlobalWork.GetEffectNo( Common.GlobalWork.CommonEffect._00019 ), m_attackSide, m_attackCharaId, Game.Utility.s_effectReverceFlag,Common.GlobalWork.JointType.Model);
			}
		}
		if ( m_damageIndex == 0 ) {
			//装備＆スキルによる受けたダメージでのスキル上昇
			powerRate = m_charaManager.GetSkillAndEquipSkillUpTargetCorrection (m_damageData.targetSide, m_damageCharaId, m_attackSide, m_attackCharaId);
			if ( powerRate > 0.0f ) {
				damageCharaParam.AddSp( powerRate );
				m_effectManager.CreateEffect( Common.GlobalWork.GetEffectNo( Common.GlobalWork.CommonEffect._00019 ), m_damageData.targetSide, m_damageCharaId, !Game.Utility.s_effectReverceFlag,Common.GlobalWork.JointType.Model);
			}
		}

		//SE
		if ( m_seCallCueID != Adx2CueID.CueID.CRI_CUE_ID_NONE ) {
			if ( m_damageIndex == 0 || m_seCallAllHit == true ) {
				if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].miss == false ) {
					SystemManager.getSoundManager().PlaySe(m_seCallCueID);
				}
			}
		}

		// Every hit ends up in the history under the target: damage is positive, heals negative
		// and misses 0.
		Game.Utility.s_gameScreen.ActionHistorySet( attackCharaParam.actionHistory, m_damageData.targetSide, m_damageCharaId, ((recoverFlag == true) ? -damageVal : damageVal) );
	}

	//!< ギミックの作成
	void CreateGimmick ()
    {

		// Spawns this hit's pickups from the target: money and food from the hit entry's counts,
		// then crystals and hearts scaled by combo and kill bonuses. Heals and misses drop
		// nothing.
		GameCharaStatus.ParamData damageCharaParam = m_charaManager.GetCharaParam ( m_damageData.targetSide, m_damageCharaId );

		//ドロップされる数字は回復効果があるならカット
		GameCharaStatus.ParamDamageOneData damageData = m_damageData.damageList[(int)m_damageCharaId][m_damageIndex];
		if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].damageValF < 0.0f ) {
			return;
		}
		if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].miss == true ) {
			return;
		}
		//お金
		if ( damageData.dropMoneyNum > 0 ) {
			m_gimmickManager.CreateGimmick( GimmickType.Money, m_damageData.targetSide, m_damageCharaId, damageData.dropMoneyNum, new int[]{ damageCharaParam.dropMoneyRate } );
			// The pickup count and the value per pickup are passed separately; count × rate goes
			// to the save data, so 4 pickups at rate 25 add 100.
			Common.GlobalWork.s_gameSaveData.m_dropData.AddMoney( damageData.dropMoneyNum * damageCharaParam.dropMoneyRate );
		}
		//食材
		if ( damageData.dropHawkNum > 0 ) {
			m_gimmickManager.CreateGimmick( GimmickType.Food, m_damageData.targetSide, m_damageCharaId, damageData.dropHawkNum, new int[]{ damageCharaParam.dropHawkRate } );
			Common.GlobalWork.s_gameSaveData.m_dropData.AddHawk( damageData.dropHawkNum * damageCharaParam.dropHawkRate );
		}

		int dropNum;
		int heartNum;
		float dropNumRate;
		// Each bonus adds 30%. A combo hit on a target already at zero HP multiplies dropSkillNum
		// by 1.6, so 3 becomes ceil(4.8) = 5.
		float dropRateUp = ((m_comboFlag == true )? 0.3f : 0.0f );
		float deadRateUp = ((damageCharaParam.hpNow.val <= 0 ) ? 0.3f : 0.0f );
		//ドロップ率アップ
		dropNum = (int)System.Math.Ceiling( damageData.dropSkillNum * (1.0f + dropRateUp + deadRateUp) );
		dropNumRate = 1.0f;
		//コンボ中
		if ( m_comboFlag == true ) {
			// The combo correction multiplies again and truncates: 5 × 1.5 gives 7.
			dropNumRate += m_charaManager.GetSkillAndEquipSkillCrystalDropComboCorrection (m_attackSide , m_attackCharaId );
		}
		dropNum = (int)(((float)(dropNum)) * dropNumRate);


		// Hearts get no combo or kill percentage, only the combo correction.
		heartNum = damageData.dropHeartNum;

		dropNumRate = 1.0f;
		//コンボ中
		if ( m_comboFlag == true ) {
			dropNumRate += m_charaManager.GetSkillAndEquipHeartCrystalDropComboCorrection (m_attackSide , m_attackCharaId );
		}
		heartNum = (int)(((float)(heartNum)) * dropNumRate);

		if ( dropNum > 0 ) {
			// Crystal and heart pickups each carry a value of 1.
			m_gimmickManager.CreateGimmick( GimmickType.Crystal, m_damageData.targetSide, m_damageCharaId , dropNum, new int[]{1} );
		}
		if ( heartNum > 0 ) {
			m_gimmickManager.CreateGimmick( GimmickType.Heart, m_damageData.targetSide, m_damageCharaId, heartNum, new int[]{1} );
		}
	}

	//!< エフェクトの作成
	void CreateEffect ()
    {

		// Plays hit feedback once per attack: only on hit 0, and never for a heal, but misses
		// still get it.
		GameCharaStatus.ParamData damageCharaParam =  m_charaManager.GetCharaParam ( m_damageData.targetSide, m_damageCharaId );

		if ( m_damageIndex > 0 ) {
			return;
		}
		if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].damageValF < 0.0f ) {
			return;
		}

		GameCharaStatus.ParamData attackCharaParam =  m_charaManager.GetCharaParam ( m_attackSide, m_attackCharaId );

		//スペシャル攻撃が当たった場合は画面を揺らす
		if ( attackCharaParam.attackData.spAttackNum >= 5 ) {
			Game.Utility.s_gameScreen.GetGameShake().ShakeStart(GameShake.ShakeScaleType.High,0.6f,0.0f);
		}

		//ガードエフェクト
		if ( m_damageData.guard[(int)m_damageCharaId] == true ) {
			// The guard effect plays together with the target's defend voice.
			m_effectManager.CreateEffect( Common.GlobalWork.GetEffectNo( Common.GlobalWork.CommonEffect._00023 ), m_damageData.targetSide, m_damageCharaId, !Game.Utility.s_effectReverceFlag, Common.GlobalWork.JointType.Effect );
			damageCharaParam.GetCharaBaseObj().PlayCharaVoice(GameCharaBase.VoiceType.Def);
		}

		//弱点エフェクト
		if ( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].weaknessEffect > 0 ) {
			m_effectManager.CreateEffect( m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].weaknessEffect, m_damageData.targetSide, m_damageCharaId, !Game.Utility.s_effectReverceFlag,Common.GlobalWork.JointType.Effect );
		}

	}

	//!< ダメージポイントを受け取る
	public void SetDamageParam ( Common.GlobalWork.PartySideType attackSide, Common.GlobalWork.PartyCharaID attackCharaId, GameCharaStatus.ParamDamageData damageData, Common.GlobalWork.PartyCharaID damageCharaId, int index )
    {
        // A request that arrives while a hit is still pending or finishing is dropped without
        // notice, so callers rely on IsEnd to know whether it was taken.
        if (IsEnd() == false)
        {
            return;
        }

		m_waitTimer = 0.0f;
		m_attackSide = attackSide;
		m_attackCharaId = attackCharaId;
		m_damageData = damageData;
		m_damageCharaId = damageCharaId;
		m_damageIndex = index;

		// Sound settings are reset for each hit, so SetDamageSe has to follow this call.
		m_seCallCueID = Adx2CueID.CueID.CRI_CUE_ID_NONE;
		m_seCallAllHit = false;

		// Re-enabling lets Update run again, and the countdown starts on the next Update in Main.
		enabled = true;
		m_step = Step.Main;
	}
	/// <summary>
	/// Stores the sound for the pending hit; values set before SetDamageParam are overwritten by
	/// it.
	/// </summary>
	public void SetDamageSe ( Adx2CueID.CueID cueId ,bool allHit  )
    {
		m_seCallCueID = cueId;
		m_seCallAllHit = allHit;
	}

	//!< 処理が完了しているかどうか
	public bool IsEnd ()
    {
		// Only StartWait counts as finished. Disable, after Awake or after a hit, reports false
		// until the next unpaused Update moves it on.
		if ( m_step == Step.StartWait ) {
			return true;
		}
		return false;
	}

	//!< 指定のキャラがタゲになっているかどうか
	public bool IsTarget ( Common.GlobalWork.PartySideType targetPartySideId, Common.GlobalWork.PartyCharaID targetPartyCharaId )
    {
		// Compares against the last loaded hit even after it has landed, so an idle instance still
		// reports its previous target.
		if ( m_damageData.targetSide == targetPartySideId && m_damageCharaId == targetPartyCharaId ) {
			return true;
		}
		return false;
	}

	//!< 指定のキャラへのヒットまでの残り時間
	public float GetTimeLeft ( Common.GlobalWork.PartySideType targetPartySideId, Common.GlobalWork.PartyCharaID targetPartyCharaId )
    {
		if ( m_damageData.targetSide == targetPartySideId && m_damageCharaId == targetPartyCharaId ) {
			// Positive while the hit is waiting, and 0 or negative once the timer has passed
			// hitTimer. Characters that are not this hit's target get -1.
			float ret = m_damageData.damageList[(int)m_damageCharaId][m_damageIndex].hitTimer - m_waitTimer;
			return ret;
		}
		return -1.0f;
	}
}
