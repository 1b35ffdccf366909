/*
 * Holds shared battle definitions: enums for attack slots, play modes, effect categories, targets,
 * trigger conditions and status conditions, plus tuning constants and a few stateless helpers. Two
 * small wrapper classes keep an int or a fixed-point float in memory only as the value XORed with
 * a random mask, and the mask is replaced on every write. The helpers map a skill id to a skill
 * group by numeric range, give a bonus rate for a skill count, turn a screen Y into a depth Z, and
 * tell normal attacks from the others. The static fields s_gamePlayMode, s_gameScreen and
 * s_effectReverceFlag are process-wide state shared by every caller.
 */
using UnityEngine;
using System;

namespace Game
{
    public static partial class Utility
    {
        /// <summary>
        /// None is -1, so Normal starts at 0. Skill_1 to Skill_8 are 1 to 8, Special is 9 and Guard
        /// is 10, which makes Max 11, the number of real attack slots.
        /// </summary>
        public enum AttackId
        {
            None = -1,
            Normal,
            Skill_1,
            Skill_2,
            Skill_3,
            Skill_4,
            Skill_5,
            Skill_6,
            Skill_7,
            Skill_8,
            Special,
            Guard,
            Max
        }

        public enum PlayMode
        {
            Normal = 0,
            Arena,
            Raid,
            Max
        }

        /// <summary>
        /// Static, so all code shares one value; it stays Normal until something assigns it.
        /// </summary>
        public static PlayMode s_gamePlayMode = PlayMode.Normal;

        // ゲーム画面アクセスクラス
        public static GameScreen s_gameScreen = null;

        /// <summary>
        /// Keeps an int only in masked form: m_val holds the value XORed with m_rand. Every write
        /// draws a new mask, so the stored bits change even when the same number is written again.
        /// Reading XORs the mask back out, since (v ^ r) ^ r equals v for any r.
        /// </summary>
        public class VCInt
        {
            public VCInt(int v = 0)
            {
                // Goes through the val setter, so a mask is drawn even for the default 0.
                this.val = v;

                return;
            }

            public int val
            {
                get { return this.m_val ^ this.m_rand; }
                set
                {
                    // The int overload of Random.Range excludes its upper bound, so the mask lies
                    // between 1 and int.MaxValue - 1. It is never 0, which would leave the value
                    // stored unmasked.
                    this.m_rand = UnityEngine.Random.Range(1, int.MaxValue);
                    this.m_val  = value ^ this.m_rand;
                }
            }

            private int m_rand;
            private int m_val;
        }

        
        /// <summary>
        /// Stores a float as a fixed-point int with digit decimal places, masked the same way as
        /// VCInt. With the default digit 4 the scale is 10000, so writing 1.23456 stores
        /// (int)12345.6 = 12345 and reads back 1.2345. The cast truncates toward zero, so -0.00009
        /// reads back as 0.
        /// </summary>
        public class VCFloat
        {
            public VCFloat(float v = 0.0f, int digit = 4)
            {
                // Must be set before val, because the setter multiplies by m_digitNum. A digit of
                // 0 gives a scale of 1 and keeps whole numbers only.
                this.m_digitNum = (float)Math.Pow(10.0d, digit);
                this.val = v;

                return;
            }

            public float val
            {
                // m_digitNum is a float, so the division is done in float and the fraction
                // survives.
                get { return (this.m_val ^ this.m_rand) / this.m_digitNum; }
                set
                {
                    this.m_rand = UnityEngine.Random.Range(1, int.MaxValue);
                    this.m_val  = ((int)(value * this.m_digitNum)) ^ this.m_rand;
                }
            }

            private float m_digitNum;
            private int   m_rand;
            private int   m_val;
        }

        

        // エフェクトタイプ
        public enum EffectCategoryType
        {
            Etc = 0,		            // なんでもない.
            Damage,                     // ダメージ
            AttributeAdd,               // 属性付与
            Recovery,                   // 回復
            Gauge,                      // ゲージ回復
            ConditionAdd,               // 状態異常付与
            ConditionAvoid,             // 状態異常無効付与
            StatusChange,               // ステータス変更
            DropUp,                     // ドロップアップ
            Target,                     // 強制ターゲット
            AttributeDamageUp,          // 属性ダメージアップ	※これとAttributeFix使ってスキル、心核補正にする	
            SpeciesDamageUp1,           // 種族ダメージアップ1
                /// <summary>
                /// Indentation does not affect numbering. This member is 12 and the next is 13,
                /// placed between SpeciesDamageUp1 (11) and SpeciesDamageUp2 (14), so the species
                /// values are not contiguous. Because values are implicit, inserting a member
                /// renumbers every member after it.
                /// </summary>
                AttributeFix,           // 属性ダメージ補正
                ConditionDamageUp,      // 状態異常ダメージアップ
            SpeciesDamageUp2,           // 種族ダメージアップ2
            SpeciesDamageUp3,           // 種族ダメージアップ3
            SpeciesDamageUp4,           // 種族ダメージアップ4
            SpeciesDamageUp5,           // 種族ダメージアップ5
            SpeciesDamageUp6,           // 種族ダメージアップ6
            SpeciesDamageUp7,           // 種族ダメージアップ7
            SpeciesDamageUp8,           // 種族ダメージアップ8
            S_ChangeAdd,                // スキル変更
            AttributeDamageCut,         //　属性ダメージカット
            Max,
        }

        // エフェクト対象タイプ
        public enum EffectTargetType
        {
            /// <summary>
            /// Values are explicit, so reordering members keeps their numbers; Max follows as 13.
            /// </summary>
            None = 0,
            Myself = 1,             // 自身
            MyPartyOne = 2,         // 自分パーティ１体
            MyPartyAll = 3,         // 自分パーティ全体
            MyPartyAttribue = 4,    // 属性指定
            MyPartySpecies = 5,     // 種族指定
            TgtPartyOne = 6,        // 相手パーティ１体
            TgtPartyAll = 7,        // 相手パーティ全体
            TgtPartyAttribue = 8,   // 属性指定
            TgtPartySpecies = 9,    // 種族指定
            MyPartyCondition = 10,  // 自分パーティ状態異常指定
            TgtPartyCondition = 11, // 相手パーティ状態異常指定
            MyCondition = 12,       // 自分自身状態異常指定
            Max,
        }

        // エフェクト条件
        public enum EffectConditionType
        {
            /// <summary>
            /// Implicit values run from None 0 to Guard 27, with Max 28. Each U member is
            /// immediately followed by its D counterpart, for example HpU 2 and HpD 3, and
            /// AliveNumU 19 and AliveNumD 20.
            /// </summary>
            None = 0,
            Rate,                   // 確率
            HpU,                    // HP上
            HpD,                    // HP下
            GaugeU,                 // ゲージ上
            GaugeD,                 // ゲージ下
            TurnU,                  // ターン上
            TurnD,                  // ターン下
            TgtAttack,              // 攻撃を受けた後
            TgtAttackAttribute,     // 指定した属性からの攻撃を受けた後
            Combo,                  // コンボ
            TgtKill,                // 攻撃であるターゲットを倒した
            TgtKillAll,             // ターゲット全体を攻撃で倒した
            MyPartyAttributeU,      // 自分パーティの指定属性以上
            MyPartyAttributeD,      // 自分パーティの指定属性以下
            TgtAttribute,           // 指定の属性である 
            TgtSpecies,             // 指定の種族である 
            TgtAttackSpecies,       // 指定の種族からの攻撃を受けた
            DamageRate,
            AliveNumU,              // 生存数指定以上
            AliveNumD,              // 生存数指定以下
            AttributeNumU,          // （属性指定）所属数指定を上回る
            AttributeNumD,          // （属性指定）所属数指定を下回る
            CategoryNumU,           // 所属種族数指定を上回る
            CategoryNumD,           // 所属種族数指定を下回る
            SpeciesNumU,            // （種族指定）所属数指定を上回る
            SpeciesNumD,            // （種族指定）所属数指定を下回る
            Guard,                  // ガード時
            Max,


        }


        //----------------------------------------
        // パラメータ定義はここに記載する。
        //----------------------------------------
        //==============================================
        public static uint GetConditionTypeNum(){
            // Enum.GetValues returns one entry per defined name, not every number up to Max, so
            // the gaps 9, 23-24, 44-49, 79 and 95-127 are not counted. With the 86 names declared
            // below, this returns 84. Adding a member changes the result without any edit here.
            var fields = Enum.GetValues(typeof(conditionType));
            return (uint)(fields.Length - 2); // NONEとMAXは含めない
        }

        /// <summary>
        /// Explicit anchors at 10, 25, 50, 60, 80 and 128 start blocks, and later members count up
        /// from them, for example AttributeAddPoison is 35 and SpeciesDamageUp8 is 78. A member
        /// added just before an anchor can take the anchor's value, since C# allows duplicate enum
        /// values.
        /// </summary>
        public enum conditionType
        {
            None = 0,               // None.
            Poison,                 // 毒
            Paralysis,              // 麻痺
            Runaway,                // 暴走
            Darkness,               // 暗黒
            S_Poison,               // 大毒
            S_Paralysis,            // 大麻痺
            S_Runaway,              // 大暴走
            S_Darkness,             // 大暗黒

            HpUp = 10,              // HP上昇
            AttackUp,               // 攻撃力上昇
            AttackDown,             // 攻撃力低下
            DefenceUp,              // 防御力上昇
            DefenceDown,            // 防御力低下
            ResilienceUp,           // 耐性ダウン付与攻撃力上昇
            ResilienceDown,         // 耐性ダウン付与攻撃力低下
            CriticalRateUp,         // クリティカル発生率上昇
            CriticalRateDown,       // クリティカル発生率低下
            AttackUpItem,           // 攻撃力上昇アイテム
            DefenceUpItem,          // 防御力上昇アイテム	
            SkillCrystalRateUp,     // スキルクリスタルドロップ率上昇Item	
            HeartCrystalRateUp,     // 心核ドロップ率上昇Item	

            AttributeAddRed = 25,    // 属性 赤(攻撃力up)
            AttributeAddBlue,        // 属性 青(攻撃力up)
            AttributeAddGreen,       // 属性 緑(攻撃力up)
            AttributeAddYellow,      // 属性 黄(攻撃力up)
            AttributeAddPurple,      // 属性 紫(攻撃力up)

            AttributeReductionRed,   // 属性 赤(耐久力up)　
            AttributeReductionBlue,  // 属性 青(耐久力up)　
            AttributeReductionGreen, // 属性 緑(耐久力up)　
            AttributeReductionYellow,// 属性 黄(耐久力up)　
            AttributeReductionPurple,// 属性 紫(耐久力up)　
 
            AttributeAddPoison,    // 毒付与攻撃力up
            AttributeAddParalysis, // 麻痺付与攻撃力up
            AttributeAddRunaway,   // 暴走付与攻撃力up
            AttributeAddDarkness,  // 暗黒付与攻撃力up
            AvoidPoison,           // 毒無効
            AvoidParalysis,        // 麻痺無効
            AvoidRunaway,          // 暴走無効
            AvoidDarkness,         // 暗黒無効
            AvoidAbnormalCondition,// 全状態無効
 
            DefenseIgnored = 50,    // 防御力無視
            HpAutoRecovery,         // HP自動回復
            AllDamageDown,          // 全ダメージダウン
            SkillGaugeAddUp,        // スキルゲージ増加量アップ
            SkillGaugeAutoAdd,      // スキルゲージ自動増加
            DeadDamageEndure,       // 戦闘不能攻撃耐え
            HpAbsorption,           // 与ダメージHP吸収
            ComboDamageUp,          // コンボによるダメージ増加
            TargetRateUp,           // ターゲットされる率を上昇
            TargetRateDown,         // ターゲットされる率を低下
            AttributeFixRed=60,     // 属性 赤
            AttributeFixBlue,       // 属性 青
            AttributeFixGreen,      // 属性 緑
            AttributeFixYellow,     // 属性 黄
            AttributeFixPurple,     // 属性 紫
            AttributeFixNone,       // 属性 無
            AttributeRedDamageUp,     // 属性赤ダメージ増加
            AttributeBlueDamageUp,    // 属性青ダメージ増加
            AttributeGreenDamageUp,   // 属性緑ダメージ増加
            AttributeYellowDamageUp,  // 属性黄ダメージ増加
            AttributePurpleDamageUp,  // 属性紫ダメージ増加
 
            SpeciesDamageUp1,   // ガーディアンbuff
            SpeciesDamageUp2,   // ドラゴンbuff
            SpeciesDamageUp3,   // 魔獣buff
            SpeciesDamageUp4,   // 魔導buff
            SpeciesDamageUp5,   // 聖獣神buff
            SpeciesDamageUp6,   // 聖剣士buff
            SpeciesDamageUp7,   // 機神buff
            SpeciesDamageUp8,   // 人形buff

            ConditionDamageUp = 80, // 状態異常ダメージアップ(バフ処理 / 状態異常毎の個別処理をしない。)
            Burns,                  // 火傷
            Frostbite,              // 凍傷
            Lacerations,            // 裂傷
            ElectricShock,          // 感電
            Corrosion,              // 侵食
            AttributeAdd_S_Poison,    // 大毒付与攻撃力up
            AttributeAdd_S_Paralysis, // 大麻痺付与攻撃力up
            AttributeAdd_S_Runaway,   // 大暴走付与攻撃力up
            AttributeAdd_S_Darkness,  // 大暗黒付与攻撃力up
            Avoid_S_Poison,         // 大毒無効
            Avoid_S_Paralysis,      // 大麻痺無効
            Avoid_S_Runaway,        // 大暴走無効
            Avoid_S_Darkness,       // 大暗黒無効
            Avoid_S_AbnormalCondition,// 全大状態無効

            Max = 128, // MAX.
        }
            
        /// <summary>
        /// Values are ordinals, not the numbers in the names: Type1 to Type6 are 1 to 6, Type100 is
        /// 7 and Type123 is 30.
        /// </summary>
        public enum SkillNum5Type
        {
            None = 0,
            Type1,
            Type2,
            Type3,
            Type4,
            Type5,
            Type6,
            Type100,
            Type101,
            Type102,
            Type103,
            Type104,
            Type105,
            Type106,
            Type107,
            Type108,
            Type109,
            Type110,
            Type111,
            Type112,
            Type113,
            Type114,
            Type115,
            Type116,
            Type117,
            Type118,
            Type119,
            Type120,
            Type121,
            Type122,
            Type123,
        }

        /// <summary>
        /// Maps a skill id to its group by fixed id ranges. Ids below 100000, ids at or above
        /// 200000, and ids in no listed range give None.
        /// </summary>
        public static SkillNum5Type GetSkillNum5Type( uint skillId )
        {
            if( skillId < 100000 ) return SkillNum5Type.None;
            if( skillId >= 200000 ) return SkillNum5Type.None;

            // The else-if chain first picks a band by its upper bound, then the inner tests pick
            // the exact range. An id inside a band but in none of its ranges falls through to the
            // final None; for example, 120000 enters the second band and returns None.
            if( skillId <= 105999 )
            {
                if( skillId >= 100000 && skillId <= 100999 )
                    return SkillNum5Type.Type1;
                if( skillId >= 101000 && skillId <= 101999 )
                    return SkillNum5Type.Type2;
                if( skillId >= 102000 && skillId <= 102999 )
                    return SkillNum5Type.Type3;
                if( skillId >= 103000 && skillId <= 103999 )
                    return SkillNum5Type.Type4;
                if( skillId >= 104000 && skillId <= 104999 )
                    return SkillNum5Type.Type5;
                if( skillId >= 105000 && skillId <= 105999 )
                    return SkillNum5Type.Type6;
            }
            else if( skillId <= 160499 )
            {
                // Types 100-103 and 105 each accept one ten-id range at 1500x0 and one hundred-id
                // range at 160x00. Type104 accepts only 150040-150049.
                if( (skillId >= 150000 && skillId <= 150009) ||
                    (skillId >= 160000 && skillId <= 160099) )
                    return SkillNum5Type.Type100;
                if( (skillId >= 150010 && skillId <= 150019) ||
                    (skillId >= 160100 && skillId <= 160199)  )
                    return SkillNum5Type.Type101;
                if( (skillId >= 150020 && skillId <= 150029) ||
                    (skillId >= 160200 && skillId <= 160299) )
                    return SkillNum5Type.Type102;
                if( (skillId >= 150030 && skillId <= 150039) ||
                    (skillId >= 160300 && skillId <= 160399) )
                    return SkillNum5Type.Type103;
                if( (skillId >= 150040 && skillId <= 150049) )
                    return SkillNum5Type.Type104;
                if( (skillId >= 150050 && skillId <= 150059) ||
                    (skillId >= 160400 && skillId <= 160499) )
                    return SkillNum5Type.Type105;
            }
            else if( skillId <= 161099 )
            {
                if( skillId >= 160500 && skillId <= 160599 )
                    return SkillNum5Type.Type106;
                if( skillId >= 160600 && skillId <= 160699 )
                    return SkillNum5Type.Type107;
                if( skillId >= 160700 && skillId <= 160799 )
                    return SkillNum5Type.Type108;
                if( skillId >= 160800 && skillId <= 160899 )
                    return SkillNum5Type.Type109;
                if( skillId >= 160900 && skillId <= 160999 )
                    return SkillNum5Type.Type110;
                if( skillId >= 161000 && skillId <= 161099 )
                    return SkillNum5Type.Type111;
          }
            else if( skillId <= 161499 )
            {
                // This band is split into fifties with the groups interleaved. For example, 161175
                // is past 161099 and within 161499, fails 161100-161149, matches 161150-161199 and
                // returns Type120.
                if( skillId >= 161100 && skillId <= 161149 )
                    return SkillNum5Type.Type112;
                if( skillId >= 161150 && skillId <= 161199 )
                    return SkillNum5Type.Type120;
                if( skillId >= 161200 && skillId <= 161249 )
                    return SkillNum5Type.Type113;
                if( skillId >= 161250 && skillId <= 161299 )
                    return SkillNum5Type.Type121;
                if( skillId >= 161300 && skillId <= 161399 )
                    return SkillNum5Type.Type114;
                if( skillId >= 161400 && skillId <= 161499 )
                    return SkillNum5Type.Type115;
            }
            else if( skillId <= 162099 )
            {
                if( skillId >= 161500 && skillId <= 161599 )
                    return SkillNum5Type.Type116;
                if( skillId >= 161600 && skillId <= 161699 )
                    return SkillNum5Type.Type117;
                if( skillId >= 161700 && skillId <= 161799 )
                    return SkillNum5Type.Type118;
                if( skillId >= 161800 && skillId <= 161899 )
                    return SkillNum5Type.Type119;
                if( skillId >= 161900 && skillId <= 161999 )
                    return SkillNum5Type.Type122;
                if( skillId >= 162000 && skillId <= 162099 )
                    return SkillNum5Type.Type123;
            }

            // Reached for 162100-199999 and for gaps inside the bands, such as 150060-159999.
            return SkillNum5Type.None;
        }

        public static float GetSkillNumBonusRate( int skillNum )
        {
            // Counts of 2, 3, 4 and 5 give 0.1, 0.2, 0.3 and 0.5. Any other count, including 0, 1,
            // 6 or a negative, gives 0.
            switch( skillNum )
            {
                case 2: return  0.1f;
                case 3: return  0.2f;
                case 4: return  0.3f;
                case 5: return  0.5f;
                default: return 0.0f;
            }
        }

        public enum BlowOffType
        {
            None = 0,
            Normal = 1,
            Skill_5_H = 2,
            Skill_5_V = 3,
            Skill_5_Type_100 = 4,
            Max = 5
        }

        //=========================
        // 以下関数定義

        //------------------------
        // Y座標よりZ座標算出処理（Z座標は10～15000まで、Y座標は-200～400までの値で返している)
        const float m_c_y_min = -200.0f;
        const float m_c_y_max = 400.0f;
        /// <summary>
        /// Both totals are literals equal to max minus min (600 and 14990). Changing a bound
        /// requires changing its total too, or the mapping no longer ends exactly at the bounds.
        /// </summary>
        const float m_c_y_total = 600.0f;
        //--------
        const float m_c_z_min = 10.0f;
        const float m_c_z_max = 15000.0f;
        const float m_c_z_total = 14990.0f;
        //--------
        static public float GetPosZfromY(float y)
        {
            // Clamping first keeps the result within 10 to 15000. For example, y = 100 becomes 300
            // after the shift, giving rate 0.5 and z = 14990 * 0.5 + 10 = 7505. y = -200 or lower
            // gives 10, and y = 400 or higher gives 15000.
            if( y < m_c_y_min ) y = m_c_y_min;
            else if( y > m_c_y_max ) y = m_c_y_max;

            // マイナスの値を排除
            y -= m_c_y_min;

            float z;

            float rate = y / m_c_y_total;

            z = m_c_z_total * rate + m_c_z_min;

            return z;
        }
        //--------
        static public float GetZMax()
        {
            // The upper end of GetPosZfromY's output, reached when y is 400 or higher.
            return m_c_z_max;
        }

        //--------
        // 通常攻撃以外の攻撃か判定
        static public bool IsSp(AttackId id)
        {
            // Guard, None, Max and any other integer cast to AttackId reach default and return
            // false, the same as Normal.
            switch( id )
            {
                case AttackId.Normal:
                    return false;
                case AttackId.Skill_1:
                case AttackId.Skill_2:
                case AttackId.Skill_3:
                case AttackId.Skill_4:
                case AttackId.Skill_5:
                case AttackId.Skill_6:
                case AttackId.Skill_7:
                case AttackId.Skill_8:
                case AttackId.Special:
                    return true;
                default:
                    return false;
            }
        }

        //======================================
        // 各種定数定義
        // パラメータ定義は必ずこちらに記述する。
        public const int s_c_paramConvRateI = 10000; // 表示するには小数にしたほうがいいため、万倍にして保有 表示時に万分の一計算にして表示する。
        /// <summary>
        /// Float twin of s_c_paramConvRateI, so dividing a stored parameter by it gives a
        /// fractional result instead of integer division: 12500 / 10000.0f = 1.25.
        /// </summary>
        public const float s_c_paramConvRateF = 10000.0f;
        public const int s_c_conditionParamRange = 1000; // 条件値の取りうる最大値
        //------ 演出関連
        public const float s_c_moveInOffsetXMin = 500.0f;
        public const float s_c_moveInOffsetXMax = 750.0f;
        public const float s_c_moveInSpeed = 800.0f;
        //------
        public const float s_c_advanceMoveWaitTimerLeaderMin = 0.0f;
        public const float s_c_advanceMoveWaitTimerLeaderMax = 0.2f;
        public const float s_c_advanceMoveWaitTimerMin = 0.0f;
        public const float s_c_advanceMoveWaitTimerMax = 1.0f;
        public const float s_c_advanceMoveSpeed = 1200.0f;
        public const float s_c_advanceMoveTgtX = -640.0f;
        public const float s_c_progressMoveTimer = 2.0f;
        //------ モーション関連
        public const float s_c_motionInterFrame = 0.2f;
        public const float s_c_motionRotInterSpeed = 540.0f;
        //----------- コンボ
        public const float s_c_comboEnableTimer = 0.2f;
        public const float s_c_comboEnableForceTimer = 200.0f;
        public const float s_c_comboEnableForceCheckTime = 100.0f;
        // ---- エフェクト関連
        public const float s_c_effectCameraSizeRate = 4.0f;
        //------------------- AIのスクリプトIDで限界を超えてたら、mystを見る
        public const uint s_c_aiScriptEnable = 10000000;

        static public bool s_effectReverceFlag = false; // エフェクトのチェインさせた側とさせられ側を判定するためのフラグ
    }
}
