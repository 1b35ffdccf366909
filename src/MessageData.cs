/*
 * Defines row types for master data tables, with each nested class holding one table's columns as
 * public fields and setter-only properties. Most classes carry a static SET_PARAM_TABLE whose
 * entries name the members that receive column values. Those members include setter-only
 * properties such as arena_data_json or set_i_hp, which convert the incoming value and store it in
 * a different field. These setters turn JSON text into objects or arrays through LitJson and round
 * floats to ints. Other members only read: some getters parse stored JSON text again on each
 * access, and a few methods derive level-scaled prices or packed size values.
 */
using System.Collections.Generic;

using LitJson;

/** データベース設定オブジェクト */
public static class MessageData
{
    /** ユニットマスタ設定 */
    public class UnitMaster
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "unit_id",
            "name",
            "description",
            "get_word",
            "home_image_type",
            "arena_data_json",
            "q_battle_data_json",
            "q_battle_change_data_json",
            "special_image_triming_x",
            "attribute",
            "species1",
            "species2",
            "species3",
            "species4",
            "species5",
            "category",
            "voice_category",
            "lv_max",
            "image_no",
            "leader_skill_id",
            "skill_id",
            "cost",
            "rarity",
            "set_i_hp",
            "set_i_attack",
            "set_i_defense",
            "set_i_recover",
            "support_type",
            "collection_seq_id",
            "get_quest_id",
            "exp_id",
            "unit_ref_id",
			"lv_limit_id",
			"boost_draw_pos"
        };

        /** モンスターID */
        public	ulong unit_id;
        /** モンスター名 */
        public	string name;
        /** 説明文 */
        public	string description;
        /** 取得文言 */
        public	string get_word;
        /** ホーム画面イメージタイプ */
        public	string home_image_type;
        /** 勝利画面限定アレンジ変更情報 */
        public MessageInterfadeClass.JsonArenaTriming arena_triming;
        /** クエストバトル開始時限定セリフ */
        public MessageInterfadeClass.JsonBattleStartWords q_battle_data;
        /** クエスト中限定セリフ */
        public MessageInterfadeClass.JsonBattleChangeWords q_battle_change_data;
        /** 画像の切り欠きのX座標 */
        public	int special_image_triming_x;
        /** 属性 */
        public	int attribute;
        /** 種族1 */
        public	int species1;
        /** 種族2 */
        public	int species2;
        /** 種族3 */
        public	int species3;
        /** 種族4 */
        public	int species4;
        /** 種族5 */
        public	int species5;
        /** カテゴリ */
        public	int category;
        /** ボイスカテゴリ */
        public uint voice_category;
        /** レベル最大値 */
        public int lv_max;
        /** 立絵画像No */
        public	int image_no;
        /** リーダースキルID */
        public uint leader_skill_id;
        /** スキルID */
        public	uint skill_id;
        /** コスト */
        public	int cost;
        /** レアリティ */
        public	int rarity;
        /** 初期HP　Int型に変換された値 */
        public int i_hp;
        /** 初期攻撃 Int型に変換された値 */
        public	int i_attack;
        /** 初期防御 Int型に変換された値 */
        public	int i_defense;
        /** 初期回復 Int型に変換された値 */
        public	int i_recover;
        /** 役職 */
        public	int support_type;
        /** コレクションテキストファイルの表示順番 */
        public	int collection_seq_id;
        /** 出会ったクエストのID */
        public	ulong get_quest_id;
        /** レベル限界解放に使用するID */
        public	int exp_id;
        /** このユニットの参照ユニットのID */
        public int unit_ref_id;
        /** レベル上限を解放するための情報テーブルID */
        public int lv_limit_id;
	    /** 演出時のキャラカードのアンカー */
	    public int boost_draw_pos;

		// Message manager JSON Decoding
        public string arena_data_json { set {
            // A null or empty string clears arena_triming to null instead of being parsed. Rows
            // without this column value therefore leave a null that readers of arena_triming have
            // to check before use.
            if (string.IsNullOrEmpty(value)) {
                this.arena_triming = null;
            }
            else {
                // Any other string is deserialized by LitJson into a new JsonArenaTriming. The
                // JSON text itself is not kept, because this property has only a setter. Text that
                // LitJson cannot map makes the assignment throw.
                this.arena_triming
                    = LitJson.JsonMapper.ToObject<MessageInterfadeClass.JsonArenaTriming>(value);
            }
        }}
        /// <summary>
        /// Same rule as arena_data_json: null or empty leaves q_battle_data null, and anything else
        /// is parsed into a JsonBattleStartWords.
        /// </summary>
        public string q_battle_data_json { set {
            if (string.IsNullOrEmpty(value)) {
                this.q_battle_data = null;
            }
            else {
                this.q_battle_data
                    = LitJson.JsonMapper.ToObject<MessageInterfadeClass.JsonBattleStartWords>(value);
            }
        }}
        /// <summary>
        /// Same rule again for the in-quest words: null or empty stores null in
        /// q_battle_change_data, otherwise LitJson builds a JsonBattleChangeWords from the text.
        /// </summary>
        public string q_battle_change_data_json { set {
            if (string.IsNullOrEmpty(value)) {
                this.q_battle_change_data = null;
            }
            else {
                this.q_battle_change_data
                    = LitJson.JsonMapper.ToObject<MessageInterfadeClass.JsonBattleChangeWords>(value);
            }
        }}
        /// <summary>
        /// Read-only alias with no storage of its own. It returns special_image_triming_x, so any
        /// change to that field shows up here.
        /// </summary>
        public int raid_boss_image_x { get {
            return this.special_image_triming_x;
        }}
        /// <summary>
        /// The four set_i_* setters fill i_hp, i_attack, i_defense and i_recover from float column
        /// values. Mathf.Round returns the even integer when a value is exactly halfway, so 2.5
        /// stores 2 and 3.5 stores 4, while 2.6 stores 3.
        /// </summary>
        public float set_i_hp { set { this.i_hp = (int)UnityEngine.Mathf.Round(value); } }
        public float set_i_attack { set { this.i_attack = (int)UnityEngine.Mathf.Round(value); } }
        public float set_i_defense { set { this.i_defense = (int)UnityEngine.Mathf.Round(value); } }
        public float set_i_recover { set { this.i_recover = (int)UnityEngine.Mathf.Round(value); } }
    }

    /** ユニットマスタ参照設定 */
    public class UnitReferenceMaster
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "unit_ref_id",
            "unit_type",
            "sell_price",
            "power_up_base_price",
            "power_up_material_exp",
            "evolve_price",
            "json_skill_lv_up_rate",
            "power_up_base_correction"
        };

        /** ユニット売却・強化素材のレベル上限に依存する補正値 */
        public static float UNIT_SACRIFICE_MATERIAL_LEVEL_CORRECTION = 10.0f;

        /** 参照ユニットID */
        public	int unit_ref_id;           
        /** ユニットタイプ */
        public	int unit_type;
        /** 売値の基本値 */
        public	int sell_price;            
        /** 強化費の基本値 */
        public	int power_up_base_price;
        /** 強化で得られる経験値の基本値 */
        public int power_up_material_exp;
        /** 進化素材にした時に要求する資金の量 */
        public	int evolve_price;
        /** スキルレベルアップ率 */
        public	int[] skill_lv_up_rate;
        /** 強化費用の補正値 */
        public	float power_up_base_correction;

        /// <summary>
        /// Unlike the UnitMaster JSON setters, this one has no null or empty check. The text is
        /// always handed to LitJson, and the resulting int array replaces skill_lv_up_rate.
        /// </summary>
        public string json_skill_lv_up_rate { set {
            this.skill_lv_up_rate = LitJson.JsonMapper.ToObject<int[]>(value);
        } }

        /// <summary>
        /// Shared by the three getters below. The bonus is lvVal percent of value for every level
        /// above 1: plus = (lv - 1) * lvVal, clamped to 0 so that lv 1 or lower adds nothing, then
        /// floor(plus / 100 * value). For lv 11, lvVal 1 and value 500, plus is 10 and 10 / 100 *
        /// 500 gives 50.
        /// </summary>
        public int calcLevelCorrection( int lv, float value, float lvVal )
        {
            float plus = ( lv - 1 ) * lvVal;
            if( plus < 0 ) plus = 0;
            // FloorToInt drops the fraction, so a small base can lose its whole bonus. For
            // example, value 30 at lv 3 with lvVal 1 gives 2 / 100 * 30 = 0.6, which floors to 0.
            return UnityEngine.Mathf.FloorToInt( plus / 100f * value );
        }

        /** 現在の価格 */
        public int getSellPrice( int lv )
        {
            // The sell price grows by 1 percent of sell_price per level above 1. With sell_price
            // 300 at lv 21, the correction is floor(20 / 100 * 300) = 60, so the result is 360. At
            // lv 1 the price stays 300.
            return this.sell_price + calcLevelCorrection(lv, this.sell_price, 1.0f);
        }

        /** 現在の価格 */
        public int getPowerUpBasePrice( int lv )
        {
            // The per-level percentage comes from this row's power_up_base_correction rather than
            // a constant. With power_up_base_price 200, correction 1.5 and lv 11: plus = 15,
            // floor(0.15 * 200) = 30, and the result is 230. A correction of 0 or below is clamped
            // away, so the base price stays unchanged at every level.
            return this.power_up_base_price + calcLevelCorrection(lv, this.power_up_base_price, this.power_up_base_correction);
        }

        /** 現在の素材経験値 */
        public int getPowerUpMaterialExp( int lv )
        {
            // Material exp uses the static UNIT_SACRIFICE_MATERIAL_LEVEL_CORRECTION, which is 10
            // percent per level above 1. With power_up_material_exp 100 at lv 5: plus = 40,
            // floor(0.4 * 100) = 40, and the result is 140. That static field is not readonly, so
            // assigning it changes the result for every row at once.
            return this.power_up_material_exp + calcLevelCorrection(lv, this.power_up_material_exp, UNIT_SACRIFICE_MATERIAL_LEVEL_CORRECTION) ;
        }
    }
    
    /** 進化マスタ設定 */
    public class EvolveUnitMaster
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "unit_id" ,
            "evolve_unit_id",
            "material_unit_id1",
            "material_unit_id2",
            "material_unit_id3",
            "material_unit_id4",
            "material_unit_id5"
        };

        /** 進化元 */
        public	ulong unit_id;       
        /** 進化先 */
        public	ulong evolve_unit_id;       
        /** 素材ユニットID1 */
        public	ulong material_unit_id1;    
        /** 素材ユニットID2 */
        public	ulong material_unit_id2;
        /** 素材ユニットID3 */
        public	ulong material_unit_id3;     
        /** 素材ユニットID4 */
        public	ulong material_unit_id4;   
        /** 素材ユニットID5 */
        public	ulong material_unit_id5;

        /// <summary>
        /// Builds a new list on each access, holding the five material IDs in slot order 1 to 5.
        /// Slots whose ID is 0 are included. Editing the returned list does not change the fields.
        /// </summary>
        public	List<ulong> material_unit_ids { get {
            var lst = new List<ulong>();
            lst.Add(this.material_unit_id1);
            lst.Add(this.material_unit_id2);
            lst.Add(this.material_unit_id3);
            lst.Add(this.material_unit_id4);
            lst.Add(this.material_unit_id5);
            return lst;
        } }
    }
    
    /** ユニット経験値設定 */
    public class UnitExpMaster
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "exp_id",
            "json_power_up_exp"
        };

        /** EXP ID */
        public int exp_id;
        /** 経験値表 */
        public int[] power_up_exp;

        /// <summary>
        /// Replaces power_up_exp with the int array LitJson reads from the text. As with
        /// json_skill_lv_up_rate, the value goes to LitJson without a null or empty check.
        /// </summary>
        public	string json_power_up_exp { set {
            this.power_up_exp = LitJson.JsonMapper.ToObject<int[]>(value);
        } }
    }
    
    /** ユニット3Dモデル設定 */
    public class UnitModelDataMaster
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "model_no" ,
            "model_scale",
            "model_size",
            "right_weapon_no",
            "left_weapon_no",
            "ex1_weapon_no",
            "ex2_weapon_no",
            "weapon_effect_id",
            "motion_fw",
            "motion_fw_rot",
            "motion_dmg",
            "motion_trans",
            "motion_dead_r",
            "motion_dead_l",
            "motion_dead2",
            "motion_atk",
            "motion_atk_rot",
            "motion_atk_move",
            "motion_atk_back",
            "motion_special_start",
            "motion_special_act",
            "motion_special_act_rot",
            "motion_special_end",
            "motion_skill_hit_1",
            "motion_skill_hit_1_rot",
            "motion_skill_start_1",
            "motion_skill_end_1",
            "motion_skill_hit_2",
            "motion_skill_hit_2_rot",
            "motion_skill_start_2",
            "motion_skill_end_2",
            "motion_skill_hit_3",
            "motion_skill_hit_3_rot",
            "motion_skill_start_3",
            "motion_skill_end_3",
            "motion_skill_hit_4",
            "motion_skill_hit_4_rot",
            "motion_skill_start_4",
            "motion_skill_end_4",
            "motion_skill_hit_5",
            "motion_skill_hit_5_rot",
            "motion_skill_start_5",
            "motion_skill_end_5",
            "motion_skill_hit_6",
            "motion_skill_hit_6_rot",
            "motion_skill_start_6",
            "motion_skill_end_6",
            "motion_skill_hit_7",
            "motion_skill_hit_7_rot",
            "motion_skill_start_7",
            "motion_skill_end_7",
            "motion_skill_hit_8",
            "motion_skill_hit_8_rot",
            "motion_skill_start_8",
            "motion_skill_end_8",
            "motion_kirimomi_1",
            "motion_kirimomi_2",
            "atk_pos_offset",
            "menu_shadow"
        };
    
        /** モデル番号 */
        public	int model_no;
        /** モデルスケール */
        public ushort model_scale;
        /** モデルサイズ */
        public ushort model_size;
        /** 右手持ちの武器番号 */
        public	int right_weapon_no;       
        /** 左手持ちの武器番号 */
        public	int left_weapon_no;   
        /** 追加武器番号1 */
        public	int ex1_weapon_no;       
        /** 追加武器番号2 */
        public	int ex2_weapon_no;   
        /** 武器演出ID */
        public	short weapon_effect_id; 

        /** 敵位置での待機モーション(前方) */
        public	string motion_fw;
        /** 敵位置での待機モーション(前方)の回転量 */
        public	float motion_fw_rot;
        /** 被攻撃モーション */
        public	string motion_dmg;
        /** 撤退モーション */
        public	string motion_trans;
        /** 死亡モーション(右に倒れる) */
        public	string motion_dead_r;
        /** 死亡モーション(左に倒れる) */
        public	string motion_dead_l;
        /** 死亡2モーション(動きが無い) */
        public	string motion_dead2;
        /** 攻撃(通常)モーション */
        public	string motion_atk;
        /** 攻撃(通常)で回す量(通常モーション中で動くモーションがない場合) */
        public	float motion_atk_rot;
        /** 攻撃(通常)モーション(移動のみ) */
        public	string motion_atk_move;
        /** 攻撃(通常)モーション(戻りのみ) */
        public	string motion_atk_back;
        /** 特殊攻撃準備モーション */
        public	string motion_special_start;
        /** 特殊攻撃モーション */
        public	string motion_special_act;
        /** 特殊攻撃で回す量(特殊モーション中で動くモーションがない場合) */
        public	float motion_special_act_rot;
        /** 特殊攻撃退避モーション */
        public	string motion_special_end;
        /** スキル①攻撃モーション */
        public	string motion_skill_hit_1;
        /** スキル①攻撃で回す量(スキル１モーション中で動くモーションがない場合) */
        public	float motion_skill_hit_1_rot;
        /** スキル①準備モーション */
        public	string motion_skill_start_1;
        /** スキル①退避モーション */
        public	string motion_skill_end_1;
        /** スキル②攻撃モーション */
        public	string motion_skill_hit_2;
        /** スキル②攻撃で回す量(スキル２モーション中で動くモーションがない場合) */
        public	float motion_skill_hit_2_rot;
        /** スキル②準備モーション */
        public	string motion_skill_start_2;
        /** スキル②退避モーション */
        public	string motion_skill_end_2;
        /** スキル③攻撃モーション */
        public	string motion_skill_hit_3;
        /** スキル③攻撃で回す量(スキル３モーション中で動くモーションがない場合) */
        public	float motion_skill_hit_3_rot;
        /** スキル③準備モーション */
        public	string motion_skill_start_3;
        /** スキル③退避モーション */
        public	string motion_skill_end_3;
        /** スキル④攻撃モーション */
        public	string motion_skill_hit_4;
        /** スキル④攻撃で回す量(スキル４モーション中で動くモーションがない場合) */
        public	float motion_skill_hit_4_rot;
        /** スキル④準備モーション */
        public	string motion_skill_start_4;
        /** スキル④退避モーション */
        public	string motion_skill_end_4;
        /** スキル⑤攻撃モーション */
        public	string motion_skill_hit_5;
        /** スキル⑤攻撃で回す量(スキル５モーション中で動くモーションがない場合) */
        public	float motion_skill_hit_5_rot;
        /** スキル⑤準備モーション */
        public	string motion_skill_start_5;
        /** スキル⑤退避モーション */
        public	string motion_skill_end_5;
        /** スキル⑥攻撃モーション */
        public	string motion_skill_hit_6;
        /** スキル⑥攻撃で回す量(スキル６モーション中で動くモーションがない場合) */
        public	float motion_skill_hit_6_rot;
        /** スキル⑥準備モーション */
        public	string motion_skill_start_6;
        /** スキル⑥退避モーション */
        public	string motion_skill_end_6;
        /** スキル⑦攻撃モーション */
        public	string motion_skill_hit_7;
        /** スキル⑦攻撃で回す量(スキル７モーション中で動くモーションがない場合) */
        public	float motion_skill_hit_7_rot;
        /** スキル⑦準備モーション */
        public	string motion_skill_start_7;
        /** スキル⑦退避モーション */
        public	string motion_skill_end_7;
        /** スキル⑧攻撃モーション */
        public	string motion_skill_hit_8;
        /** スキル⑧攻撃で回す量(スキル８モーション中で動くモーションがない場合) */
        public	float motion_skill_hit_8_rot;
        /** スキル⑧準備モーション */
        public	string motion_skill_start_8;
        /** スキル⑧退避モーション */
        public	string motion_skill_end_8;

        /** きりもみ1モーション */
        public	string motion_kirimomi_1;       
        /** きりもみ2モーション */
        public	string motion_kirimomi_2;

        /** 攻撃振り出し位置オフセットZ */
        public	float atk_pos_offset;
        /** メニュー影番号 */
        public int menu_shadow;
    }
    
    /** ユニットボイス設定 */
    public class UnitVoiceMaster
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "btl_atk",						
            "btl_def",						
            "btl_dead",						
            "json_btl_skill_2d",						
            "btl_skill",						
            "enemy_btl_skill",
            "json_btl_special_skill",						
            "btl_special_skill_2d",				
            "json_btl_clear_mvp",
            "json_btl_result_leader",
            "btl_sub_in",
            "unit_general",
            "powerup_success",
            "powerup_ultra_success",
            "powerup_lvup",
            "arena_win",
            "arena_lose",
            "arena_lvup",
            "json_pig_base"
        };

        /** バトル中の通常攻撃ボイス */
        public	int btl_atk;
        /** バトル中の被攻撃ボイス */
        public	int btl_def;		
        /** バトル中の死亡ボイス */
        public	int btl_dead;		
        /** バトル中の2Dスキルボイス */
        public	string json_btl_skill_2d;	
        /** バトル中のスキル使用ボイス */
        public	int btl_skill;		
        /** バトル中の敵スキル使用ボイス */
        public	int enemy_btl_skill;
        /** バトル中の特殊攻撃ボイス */
        public	string json_btl_special_skill;	
        /** バトル中の2D特殊攻撃ボイス */
        public	int btl_special_skill_2d;
        /** バトル中のMVP演出ボイス */
        public	string json_btl_clear_mvp;
        /** バトル中のリーダー演出ボイス */
        public	string json_btl_result_leader;
        /** バトル中のサブパーティイン演出ボイス */
        public	int btl_sub_in;
        /** 汎用ボイス */
        public	int unit_general;
        /** キャラ強化の成功ボイス */
        public	int powerup_success;
        /** キャラ強化のボーナス成功ボイス */
        public	int powerup_ultra_success;
        /** キャラ覚醒・レベル上昇ボイス */
        public	int powerup_lvup;
        /** アリーナ戦勝利ボイス */
        public	int arena_win;
        /** アリーナ戦敗北ボイス */
        public	int arena_lose;
        /** アリーナ戦ランク上昇ボイス */
        public	int arena_lvup;
        /** 豚のベースボイス */
        public	string json_pig_base;

        /// <summary>
        /// These five getters parse their stored json_* string on every read and return a new
        /// List&lt;int&gt; each time. Repeated reads therefore repeat the parse, and changes made
        /// to a returned list are not written back to the string.
        /// </summary>
        public	List<int> btl_skill_2d { get {
            return LitJson.JsonMapper.ToObject<List<int>>(this.json_btl_skill_2d);
        } }
        /// <summary>
        /// btl_special_skill parses json_btl_special_skill, a string column. The neighbouring
        /// btl_special_skill_2d is a plain int column with no parsing, the reverse of the
        /// btl_skill_2d pair above.
        /// </summary>
        public	List<int> btl_special_skill { get {
            return LitJson.JsonMapper.ToObject<List<int>>(this.json_btl_special_skill);
        } }
        public	List<int> btl_clear_mvp { get {
            return LitJson.JsonMapper.ToObject<List<int>>(this.json_btl_clear_mvp);
        } }
        public	List<int> btl_result_leader { get {
            return LitJson.JsonMapper.ToObject<List<int>>(this.json_btl_result_leader);
        } }
        public	List<int> pig_base { get {
            return LitJson.JsonMapper.ToObject<List<int>>(this.json_pig_base);
        } }
    }
    
    /** ユニットサイズマスタ設定 */
    public class UnitSizeMaster
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "size" ,
            "scale_posy",
            "std_size",
            "gacha_scale"
        };
        /** サイズ */
        public	uint size;
        /** サイズ */
        public ulong scale_posy;
        /** 標準倍率 */
        public	uint std_size;
        /** ガチャ時の位置 */
        public	ulong gacha_scale;

        /** ユニットサイズ計算 */
        public ulong getUnitSize(uint modelScale)
        {
            // scale_posy packs two values in decimal: everything above the lowest five digits is a
            // scale part, and the lowest five digits are an offset. Dividing by 100000 and
            // flooring extracts the scale part.
            float posy = (float)this.scale_posy / 100000.0f;
            posy = UnityEngine.Mathf.Floor(posy);
            // ofsy works out to (scale_posy - posy * 100000) / 10, which is the lowest five digits
            // divided by 10. The return multiplies it by 10 again, so those digits come back
            // unchanged apart from float rounding.
            float ofsy = -((posy * 10000.0f) - ((float)this.scale_posy / 10.0f));
            // The scale part is divided by std_size, which must be non-zero, then multiplied by
            // modelScale. Worked through: scale_posy 200050, std_size 4 and modelScale 6 give posy
            // 2 and ofsy 5, then 2 / 4 * 6 = 3, so the result is 3 * 100000 + 50 = 300050.
            posy = posy / (float)this.std_size;

            float tmp = posy * modelScale;
            // The floor drops any fractional scale. For example, scale part 2, std_size 3 and
            // modelScale 4 give 2 / 3 * 4, about 2.67, which becomes 2.
            tmp = UnityEngine.Mathf.Floor(tmp);

            // スケール値で定義したスケール伸縮値をMAXの値(x10000)に変換する
            return (ulong)((tmp * 100000.0f) + (ofsy * 10.0f));
        }

        /** ユニットサイズ計算 */
        public ulong getGachaUnitSize(uint modelScale)
        {
            // Same unpacking and scaling as getUnitSize, applied to gacha_scale instead of
            // scale_posy. The part above the lowest five digits is scaled by modelScale / std_size
            // and floored, and the lowest five digits are kept as they are.
            float posy = (float)this.gacha_scale / 100000.0f;
            posy = UnityEngine.Mathf.Floor(posy);
            float ofsy = -((posy * 10000.0f) - ((float)this.gacha_scale / 10.0f));
            posy = posy / (float)this.std_size;

            float tmp = posy * modelScale;
            tmp = UnityEngine.Mathf.Floor(tmp);

            // スケール値で定義したスケール伸縮値をMAXの値(x10000)に変換する
            return (ulong)((tmp * 100000.0f) + (ofsy * 10.0f));
        }
    }
    
    /** 同種強化変化量マスタ設定 */
    public class UnitSameStrengthenMaster
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "hp_up",
            "hp_rate",
            "hp_min",
            "atk_up",
            "atk_rate",
            "atk_min",
            "def_up",
            "def_rate",
            "def_min",
            "rec_up",
            "rec_rate",
            "rec_min",
            "lv_price" ,
            "lv_sell_price",
            "limit_amount"
        };

        /** カードブースト時にHPが上がる値 */
        public int hp_up;           
        /** カードブースト時にHPが上がる比率 */
        public int hp_rate;     
        /** カードブースト時にHPが上がる最小値 */
        public int hp_min;  
        /** カードブースト時に攻撃が上がる値 */
        public int atk_up;      
        /** カードブースト時に攻撃が上がる比率 */
        public int atk_rate;    
        /** カードブースト時に攻撃が上がる最小値 */
        public int atk_min;        
        /** カードブースト時に防御が上がる値 */
        public int def_up;      
        /** カードブースト時に防御が上がる比率 */
        public int def_rate;        
        /** カードブースト時に防御が上がる最小値 */
        public int def_min;      
        /** カードブースト時に回復が上がる値 */
        public int rec_up;      
        /** カードブースト時に回復が上がる比率 */
        public int rec_rate;    
        /** カードブースト時に回復が上がる最小値 */
        public int rec_min;        
        /** レベルを1上げるのに必要なお金量 */
        public uint lv_price;    
        /** ブーストやレベルダウンで戻るお金量 */   
        public uint lv_sell_price;       
        /** 上限加算値 */  
        public int limit_amount;            
    }

    /** レベル限界解放素材レアリティ設定マスタ */
    public class LvLimitUpMaterialMaster
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "rarity_min",
            "rarity_max"
        };

        /** 使用可能な範囲の下限 */
        public int rarity_min;     
        /** 使用可能な範囲の上限 */
        public int rarity_max; 
    }

    /** アイテムマスタ設定 */
    public class ItemMaster {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "item_id",
            "name",
            "icon_name",
            "instruction",
            "description",
            "image_no",
        };

        /** アイテムID */
        public ulong item_id;
        /** アイテム名 */
        public string name;
        /** アイコン名 */
        public string icon_name;
        /** 短文説明 */
        public string instruction;
        /** 説明文 */
        public string description;
        /** 画像番号 */
        public int image_no;
    }    
    
    /** 装備マスタ設定 */
    public class EquipmentMaster {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "equip_id",
            "name",
            "icon_name",
            "description",
            "sacred_description",
            "sort_id",
            "category",
            "image_no",
            "rarity",
        };

        /** ID */
        public ulong equip_id;
        /** 装備名 */
        public string name;
        /** アイコン名 */
        public string icon_name;
        /** 説明文 */
        public string description;
        /** 聖獣強化時の説明文 */
        public string sacred_description;
        /** ソート番号 */
        public int sort_id;
        /** カテゴリ */
        public int category;
        /** 画像番号 */
        public int image_no;
        /** レアリティ */
        public ushort rarity;
    }

    /** イベントストーリーマスタ設定 */
    public class EventStoryMaster
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "title",
            "app_option"
        };

        /** タイトル */
        public string	title;
        /** APPオプション */
        public int app_option;
    }

    /** サイドストーリーマスター */
    public class SideStoryMaster
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "title"
        };

        /** タイトル */
        public string title;
    }

    /** ユニット演出条件参照設定 */
    public class UnitConditionParamData
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "name",
            "prio",
            "mes_type"
        };

        /** 名前 */
        public	string name;
        /** 優先度 */
        public	int prio;
        /** メッセージタイプ */
        public	int mes_type;
    }

    /** メッセージバトルトーク表示参照設定 */
    public class BattleTalkData
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "image_no_00",
            "chara_name_00",
            "text_00",
            "text_fukidashi_00",
            "voice_no_00",
            "image_in_out_type_00" ,
            "image_no_01",
            "chara_name_01",
            "text_01",
            "text_fukidashi_01",
            "voice_no_01",
            "image_in_out_type_01" ,
            "image_no_02",
            "chara_name_02",
            "text_02",
            "text_fukidashi_02",
            "voice_no_02",
            "image_in_out_type_02" ,
            "image_no_03",
            "chara_name_03",
            "text_03",
            "text_fukidashi_03",
            "voice_no_03",
            "image_in_out_type_03" ,
            "image_no_04",
            "chara_name_04",
            "text_04",
            "text_fukidashi_04",
            "voice_no_04",
            "image_in_out_type_04" ,
            "image_no_05",
            "chara_name_05",
            "text_05",
            "text_fukidashi_05",
            "voice_no_05",
            "image_in_out_type_05" ,
            "image_no_06",
            "chara_name_06",
            "text_06",
            "text_fukidashi_06",
            "voice_no_06",
            "image_in_out_type_06" ,
            "image_no_07",
            "chara_name_07",
            "text_07",
            "text_fukidashi_07",
            "voice_no_07",
            "image_in_out_type_07" ,
            "image_no_08",
            "chara_name_08",
            "text_08",
            "text_fukidashi_08",
            "voice_no_08",
            "image_in_out_type_08",
            "image_no_09",
            "chara_name_09",
            "text_09",
            "text_fukidashi_09",
            "voice_no_09",
            "image_in_out_type_09"
        };

        /** 人物表示 */
        public int image_no_00;
        /** 人物名 */
        public string chara_name_00;
        /** テキスト */
        public string text_00;
        /** ふきだし */
        public int text_fukidashi_00;
        /** ボイス */
        public int voice_no_00;
        /** 人物表示 */
        public int image_in_out_type_00;
        /** 人物表示 */
        public int image_no_01;
        /** 人物名 */
        public string chara_name_01;
        /** テキスト */
        public string text_01;
        /** ふきだし */
        public int text_fukidashi_01;
        /** ボイス */
        public int voice_no_01;
        /** 人物表示 */
        public int image_in_out_type_01;
        /** 人物表示 */
        public int image_no_02;
        /** 人物名 */
        public string chara_name_02;
        /** テキスト */
        public string text_02;
        /** ふきだし */
        public int text_fukidashi_02;
        /** ボイス */
        public int voice_no_02;
        /** 人物表示 */
        public int image_in_out_type_02;
        /** 人物表示 */
        public int image_no_03;
        /** 人物名 */
        public string chara_name_03;
        /** テキスト */
        public string text_03;
        /** ふきだし */
        public int text_fukidashi_03;
        /** ボイス */
        public int voice_no_03;
        /** 人物表示 */
        public int image_in_out_type_03;
        /** 人物表示 */
        public int image_no_04;
        /** 人物名 */
        public string chara_name_04;
        /** テキスト */
        public string text_04;
        /** ふきだし */
        public int text_fukidashi_04;
        /** ボイス */
        public int voice_no_04;
        /** 人物表示 */
        public int image_in_out_type_04;
        /** 人物表示 */
        public int image_no_05;
        /** 人物名 */
        public string chara_name_05;
        /** テキスト */
        public string text_05;
        /** ふきだし */
        public int text_fukidashi_05;
        /** ボイス */
        public int voice_no_05;
        /** 人物表示 */
        public int image_in_out_type_05;
        /** 人物表示 */
        public int image_no_06;
        /** 人物名 */
        public string chara_name_06;
        /** テキスト */
        public string text_06;
        /** ふきだし */
        public int text_fukidashi_06;
        /** ボイス */
        public int voice_no_06;
        /** 人物表示 */
        public int image_in_out_type_06;
        /** 人物表示 */
        public int image_no_07;
        /** 人物名 */
        public string chara_name_07;
        /** テキスト */
        public string text_07;
        /** ふきだし */
        public int text_fukidashi_07;
        /** ボイス */
        public int voice_no_07;
        /** 人物表示 */
        public int image_in_out_type_07;
        /** 人物表示 */
        public int image_no_08;
        /** 人物名 */
        public string chara_name_08;
        /** テキスト */
        public string text_08;
        /** ふきだし */
        public int text_fukidashi_08;
        /** ボイス */
        public int voice_no_08;
        /** 人物表示 */
        public int image_in_out_type_08;
        /** 人物表示 */
        public int image_no_09;
        /** 人物名 */
        public string chara_name_09;
        /** テキスト */
        public string text_09;
        /** ふきだし */
        public int text_fukidashi_09;
        /** ボイス */
        public int voice_no_09;
        /** 人物表示 */
        public int image_in_out_type_09;
    }

    /** 称号設定 */
    public class DegreeTitleParamData
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "name",
            "rank",
            "condition_text",
            "secret_flag"
        };

        /** 名前 */
        public string name;
        /** ランク */
        public int rank;
        /** 取得条件 */
        public string condition_text;
        /** シークレットフラグ */
        public int secret_flag;

    }

    /** メッセージストーリータイプ設定 */
    public class StoryTypeParamData
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "msg"
        };

        /** メッセージ */
        public string msg;
    }

    /** 条件回復設定 */
    public class ConditionTurnRecoveryData
    {
        /** 設定パラメータテーブル */
        public static string[] SET_PARAM_TABLE = new string[] {
            "json_normal_player",
            "json_normal_enemy",
            "json_arena_player",
            "json_arena_enemy",
            "json_raid_player",
            "json_raid_enemy"
        };

        /** 通常バトル時の味方PT回復条件配列 */
        public	string json_normal_player;
        /** 通常バトル時の敵PT回復条件配列 */
        public	string json_normal_enemy;         
        /** アリーナバトル時の味方PT回復条件配列 */
        public	string json_arena_player;      
        /** アリーナバトル時の敵PT回復条件配列 */
        public  string json_arena_enemy;
        /** レイドバトル時の味方PT回復条件配列 */
        public	string json_raid_player;      
        /** レイドバトル時の敵PT回復条件配列 */
        public  string json_raid_enemy;

        /** 通常バトル味方PT回復条件配列 */
        public	List<int> normal_player { get {
            // Like the voice getters, each of these six properties parses its json_* string again
            // on every read and returns a new list. Callers that read one repeatedly pay for the
            // parse each time.
            return LitJson.JsonMapper.ToObject<List<int>>(this.json_normal_player);
        } }
        /** 通常バトル敵PT回復条件配列 */
        public	List<int> normal_enemy { get {
            return LitJson.JsonMapper.ToObject<List<int>>(this.json_normal_enemy);
        } }
        /** アリーナバトル味方PT回復条件配列  */
        public	List<int> arena_player { get {
            return LitJson.JsonMapper.ToObject<List<int>>(this.json_arena_player);
        } }
        /** アリーナバトル敵PT回復条件配列  */
        public	List<int> arena_enemy { get {
            return LitJson.JsonMapper.ToObject<List<int>>(this.json_arena_enemy);
        } }
        /** レイドバトル味方PT回復条件配列  */
        public	List<int> raid_player { get {
            return LitJson.JsonMapper.ToObject<List<int>>(this.json_raid_player);
        } }
        /** レイドバトル敵PT回復条件配列  */
        public	List<int> raid_enemy { get {
            return LitJson.JsonMapper.ToObject<List<int>>(this.json_raid_enemy);
        } }
    }

    /** 装備進化マスタ設定 */
    public class EquipEvolveMaster
    {
        /** マスタ上の設定パラメータ */
        public static string[] SET_PARAM_TABLE = new string[] {
            "base_equip_id",
            "evolve_equip_id" ,
            "hawk_soul",
            "material_item_id1" , "material_item_amount1" ,
            "material_item_id2" , "material_item_amount2" ,
            "material_item_id3" , "material_item_amount3",
            "material_item_id4" , "material_item_amount4",
        };

        /** 進化先装備ID */
        public ulong	evolve_equip_id;
        /** 進化に必要な魂の数 */
        public int		hawk_soul;
        /** 0番目は進化元の装備ID */
        public ulong[]	material_item_id = new ulong[5];
        /** 消費数 */
        public int[]	material_item_amount = new int[5];

        /** 進化元装備ID */
        public	ulong	base_equip_id {
            // Slot 0 of material_item_id holds the base equipment. Reading the arrays from index 0
            // therefore includes the base item alongside the four materials in slots 1 to 4.
            get { return material_item_id[0]; }
            // Setting the base ID also sets material_item_amount[0] to 1. A direct write to the
            // array can change that count later, but no setter in this class does.
            set { material_item_id[0]=value; material_item_amount[0]=1; }
        }
        /** 素材装備ID */
        public ulong material_item_id1
        {
            // The four material_item_idN properties have no getter and write straight into slots 1
            // to 4. A column that is never assigned keeps the array's default of 0.
            set { material_item_id[1]=value; }
        }
        /** 素材装備ID */
        public ulong material_item_id2
        {
            set { material_item_id[2]=value; }
        }
        /** 素材装備ID */
        public ulong material_item_id3
        {
            set { material_item_id[3]=value; }
        }
        /** 素材装備ID */
        public ulong material_item_id4
        {
            set { material_item_id[4]=value; }
        }
        /** 素材装備個数 */
        public int material_item_amount1
        {
            // Each amount goes to the same slot index as its ID, so material_item_amount[n] pairs
            // with material_item_id[n]. Both arrays are fixed at five entries: one base slot plus
            // four material slots.
            set { material_item_amount[1]=value; }
        }
        /** 素材装備個数 */
        public int material_item_amount2
        {
            set { material_item_amount[2]=value; }
        }
        /** 素材装備個数 */
        public int material_item_amount3
        {
            set { material_item_amount[3]=value; }
        }
        /** 素材装備個数 */
        public int material_item_amount4
        {
            set { material_item_amount[4]=value; }
        }
    }

    /** ユニット合体スキルマスタ */
    public class UnitCombinationMaster
    {
        /// <summary>
        /// Lists the same seven names as the public fields below, in their declaration order.
        /// </summary>
        public static string[] SET_PARAM_TABLE = new string[] {
            "skill_name",
            "skill_description",
            "skill_sp_description",
            "unit_effect_1_id",
            "unit_effect_sp_1_id",
            "skill_battle_description",
            "skill_sp_battle_description"
        };

        /// <summary>
        /// Each field takes the column of the same name directly; this class has no converting
        /// setters.
        /// </summary>
        public string skill_name;
        public string skill_description;
        public string skill_sp_description;
        public ulong unit_effect_1_id;
        public ulong unit_effect_sp_1_id;
        public string skill_battle_description;
        public string skill_sp_battle_description;
    }

    /** ユニット合体スキルカテゴリマスタ */
    public class UnitCombinationCategoryMaster
    {
        /// <summary>
        /// Unlike the other classes, this one has no SET_PARAM_TABLE. Nothing in it fills
        /// combination_master, so that reference stays null until other code assigns it.
        /// </summary>
        public uint target_unit_voice_category;
        /// <summary>
        /// Holds the skill ID as a uint. No code in this class uses it to look up or fill
        /// combination_master.
        /// </summary>
        public uint combination_skill_id;
        public UnitCombinationMaster combination_master;

    }
};
