/*
 * Sends a quest-start request to the server and turns its JSON reply into a typed tree of stage,
 * enemy, party and item data. The constructor only stores its arguments. OnRequest, the INetBase
 * override, writes them after the session fields into one JSON object and hands the text to
 * NetworkManager's coroutine, along with the callback id and URL given to the base constructor.
 * OnResponce maps the reply body onto SResponce and keeps it in _data. The nested classes are
 * plain containers whose field names match the JSON keys that LitJson reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
public class INetReqQuests_decideQuest : INetBase
{
	/// <summary>
	/// Stays null until OnResponce receives a non-null body, so callers should read it only after a
	/// true result.
	/// </summary>
	public INetReqQuests_decideQuest.SResponce	_data			= null;

	private	ulong								_questId;
	private int									_supporterSeqId;
	private int									_deckNo;
	private List<INetReqMypages_getSyncMypageData.SPartyDeck>				_partyDeckList;
	private List<INetReqMypages_getAsyncMypageData.SItemFormSlot>			_itemFormation;
	
	//-------------------------------------------------------
	// 探索開始
	//-------------------------------------------------------
	public INetReqQuests_decideQuest(ulong quest_id, int supporter_seq_id = 0, int deck_no = 0, List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList = null, List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormation = null) : base(RESPONSE_CALLBACK_ID.REQUEST_QUESTS_DECIDEQUEST, "https://production.game-server.example/Server/v13010/Quests/decideQuest")
	{
		// Nothing is sent here; the values wait in these fields until OnRequest builds the body.
		_questId		= quest_id;
		_supporterSeqId	= supporter_seq_id;
		_deckNo			= deck_no;
		_partyDeckList	= partyDeckList;
		_itemFormation	= itemFormation;
	}
	
	protected override void OnRequest()
	{
		// No WriteObjectStart appears below, so the object closed at the end is one this writer
		// already holds open.
		JsonWriter writer = NetworkManager.CreateJsonText4SessionID( false );
		writer.WritePropertyName("quest_id");			writer.Write(_questId);
		writer.WritePropertyName("supporter_seq_id");	writer.Write(_supporterSeqId);
		writer.WritePropertyName("deck_no");			writer.Write(_deckNo);

		// A null list becomes an empty one, so the key is always sent. The field itself is
		// replaced, so a repeated call reuses that empty list.
		if (_partyDeckList == null)
			_partyDeckList = new List<INetReqMypages_getSyncMypageData.SPartyDeck>();
		
		// JsonMapper.ToJson yields a string and writer.Write writes it as a string value, so the
		// list arrives as quoted JSON text, not as a nested array; an empty list is sent as the
		// text "[]".
		writer.WritePropertyName("partyDeckList");		writer.Write(JsonMapper.ToJson(_partyDeckList));
		
		if (_itemFormation == null)
			_itemFormation = new List<INetReqMypages_getAsyncMypageData.SItemFormSlot>();
		
		writer.WritePropertyName("itemFormation");		writer.Write(JsonMapper.ToJson(_itemFormation));
		
		writer.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString(), true);
	}
	
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		// A null body returns false and leaves _data as it was; an empty or malformed body is not
		// checked here and goes straight to JsonMapper.
		if (dataText == null) {
			return false;
		}
		
		_data			= JsonMapper.ToObject<INetReqQuests_decideQuest.SResponce>(dataText);
		
		return true;
	}
	
	//-------------------------------------------------------
	// レスポンステーブル
	//-------------------------------------------------------
	public class SStageData {
		/// <summary>
		/// Describes the stage being started; battleData holds its battles in the order the reply
		/// lists them.
		/// </summary>
		public int					stage_image_no;
		public int					story_chapter_no;
		public List<SBattleData>	battleData;
		public ulong				quest_id;
		public uint					boss_event_image_no;
		public int					boss_voice;
		public bool					is_battle_script      = false;
	}
	
	public class SBattleData {
		/// <summary>
		/// Enemies of one battle, with their placement positions in the separate locations list.
		/// </summary>
		public List<SEnemyUnit>		enemyParty;
		public List<int>			locations;
	}
	
	/// <summary>
	/// One entry of SEnemyUnit.weakness: sp picks the species or attribute it applies to, and rate
	/// is read in hundredths, so 250 means 2.5 times and 100 means no change.
	/// </summary>
	public class SWeaknessData
	{
		public int				sp;			//	種族 or 属性 0=null
		public int				rate;		//	弱点倍率173だったら1.73倍 0～
		public int				eff;		// 0=on、それ以外=off
	}
	
	public class SEnemyUnit {
		public SBattleUnit			unit;

		public int					battle_ai;
		public int					drop_unit_rarity;
		public int					drop_money;
		public int					disp_drop_money;
		public int					drop_hawk_soul;
		public int					disp_drop_hawk_soul;
		public List<SDropItem>		treasure_box_items;
		public List<SDropItem>		drop_materials;
		
		public List<SSkill>			skills;
		public SLSkill				leader_skill;
		
		/// <summary>
		/// Keys missing from the reply keep these zero defaults; the float literals widen to
		/// double.
		/// </summary>
		public double				poison_avoid		= 0.0f;		// 毒無効
		public double				paralysis_avoid		= 0.0f;		// 麻痺無効
		public double				runaway_avoid		= 0.0f;		// 怯み無効
		public double				darkness_avoid		= 0.0f;		// 暗黒無効
		public double				other_avoid			= 0.0f;		// 他 無効
		public uint					lv					= 0;		// レベル
		public List<SWeaknessData>	weakness;						// 属性弱点
		
		/// <summary>
		/// A second set with the s_ prefix, parallel to the one above but with s_change_avoid in
		/// place of other_avoid.
		/// </summary>
		public double				s_poison_avoid		= 0.0f;		// 毒無効
		public double				s_paralysis_avoid	= 0.0f;		// 麻痺無効
		public double				s_runaway_avoid		= 0.0f;		// 怯み無効
		public double				s_darkness_avoid	= 0.0f;		// 暗黒無効
		public double				s_change_avoid		= 0.0f;		// 変化無効
	}
	
	public class SDropItem {
		public ulong	uid;
		public int		disp_amount;
		public int		amount;
		public int		image_no;
	}
	
	// 出撃情報
	public class SParty {
		public List<SPartyUnit>					unitForms;
		public List<int>						locations;			// 配置場所
		public int								leader_location;	// リーダー用配置場所
		public bool								is_bring_friend;
		/// <summary>
		/// Each entry carries a single SEffect, not a list.
		/// </summary>
		public List<INetReqQuests_decideQuest.CCombinationSkill> combinationList;
	}
	
	// パーティーキャラ情報
	public class SPartyUnit {
		public SBattleUnit			unit;
		public SSkill				skill;
		public SLSkill				leader_skill;
		public SEquip				equip;
		public SEquip				equip_2;
		public int					lv;
		public int					lv_max;
		public int					support_type;
		public int					growth_type;
		public SSkill				special_skill;
		public int					image_triming_x			= 0;		//	顔画像のトリミング
		public int					image_triming_y			= 0;
		public int					special_image_triming_x	= 0;		//	戦闘中のSP攻撃時の顔画像のトリミング
		public int					battle_player_ai;						//	AIタイプ
		public int					battle_enemy_ai;						//	AIタイプ
	}
	
	public class SLSkill {
		public uint						leader_skill_id;
		/// <summary>
		/// Defaults to null, so a reply without effects leaves it null rather than empty; readers
		/// must check before iterating.
		/// </summary>
		public List<SEffect>			effects		= null;
	}
	
	public class SEquip {
		public ulong				equipment_id;
		public List<SEffect>		effects		= null;
		public bool					is_sacred;
	}
	
/// ユニット情報
	public class SBattleUnit
	{
		public int					location;
		public ulong				unit_id;
		public ulong				model_unit_id;					// 倒した時の進化前のユニットID
		public int					rarity;
		public int					image_no;
		public int					attribute;
		public int					species1;
		public int					species2;
		public int              	species3;
		public int              	species4;
		/// <summary>
		/// Defaults to zero, so a reply without this key still gives a defined value.
		/// </summary>
		public int                  species5 = 0;                   // 現状使ってないので０に固定
		
		public int					move_speed;
		public int					back_speed;
		public double				critical_rate;
		public double				ward_rec_plus;
	
		public double				skill_gauge_up_rate;
		public double				skill_gauge_max;
		public SAttack				attack;
		public bool					boost_flag;						//進化歴戦強化の権利ありかどうか
		public int					category;
		public double				s_poison_rec_plus;
		public double				s_paralysis_rec_plus;
		public double				s_runaway_rec_plus;
		public double				s_darkness_rec_plus;
		
		/// <summary>
		/// Write-only: only the first assignment creates _hp, and later ones are ignored, so hp=100
		/// then hp=50 keeps a VCInt of 100. The value can only be read back through _hp.
		/// </summary>
		public int hp { set { if(_hp == null) _hp = new Game.Utility.VCInt(value); } }
		public int atk { set { if(_atk == null) _atk = new Game.Utility.VCInt(value); } }
		public int def { set { if(_def == null) _def = new Game.Utility.VCInt(value); } }
		public int rec { set { if(_rec == null) _rec = new Game.Utility.VCInt(value); } }
		
		// コード改変データチェック回避
		public Game.Utility.VCInt	_hp;
		/// <summary>
		/// Like _hp, these stay null when the reply has no atk, def or rec key, so readers must
		/// allow for null.
		/// </summary>
		public Game.Utility.VCInt	_atk;
		public Game.Utility.VCInt	_def;
		public Game.Utility.VCInt	_rec;
};
	
	public class SAttack {
		public List<INetReqQuests_decideQuest.SEffect>			effects;
		public int							my_effect_id;
		public double						my_effect_timing;
		public int							my_effect_joint_type;
		/// <summary>
		/// The drop counts default to zero when the reply omits them; SSkill keeps the same pair of
		/// defaults.
		/// </summary>
		public int							drop_heart = 0;
		public int							drop_crystal = 0;
		public List<SAtkTimingDmgRate>		atk_dmg_rate;
		public uint							atk_timing_se;
	}
	
	public class SSkill {
		/// <summary>
		/// Shares its effect, drop and timing fields with SAttack, plus an id, level,
		/// appearance-rate bonus and camera zoom-out time.
		/// </summary>
		public uint							skill_id;
		public List<SEffect>				effects;
		public int							skill_status_up_rate;	// スキル出現率上昇
		public int							lv;
		public int							my_effect_id;
		public double						my_effect_timing;
		public int							my_effect_joint_type;
		public int							drop_heart				= 0;
		public int							drop_crystal			= 0;	
		public List<SAtkTimingDmgRate>		atk_dmg_rate;
		public uint							atk_timing_se;
		public double                       camera_zoom_out_time;
	}
	
	public class SAtkTimingDmgRate {
		/// <summary>
		/// One entry per point in the attack: the damage rate applied at that timing.
		/// </summary>
		public double				timing;
		public double				rate;
	}
	
	public class SEffect {
		public int					effect_id;
		public int					category;
		public int					local_id;	
		public int					target_type;
		public int					target_id;
		public int					param;
		public int					turn_cnt;
		public int					target_effect_id;
		public double				target_effect_timing;
		public int					target_effect_joint_type;
		/// <summary>
		/// Two condition and parameter pairs, each read together: condition with condition_param,
		/// condition2 with condition_param2.
		/// </summary>
		public int					condition;
		public int					condition_param;
		public int					condition2;
		public int					condition_param2;	
	}
	
	// 使った消費アイテム
	public class CItemFormSlot {
		/// <summary>
		/// One slot of the item formation the server returns, with the item's current and maximum
		/// amount and its effects.
		/// </summary>
		public int          		slot_no;
		public ulong        		item_id;
		public int          		amount;
		public int          		amount_max;
		public int                  image_no;
		public List<INetReqQuests_decideQuest.SEffect>			effects;
	}
	
	// コンビネーションスキル
	public class CCombinationSkill {
		public int							combination_index_1;
		public int							combination_index_2;
		public uint							combination_id;
		/// <summary>
		/// A single SEffect, not a list, despite the plural name.
		/// </summary>
		public INetReqQuests_decideQuest.SEffect				effects;
		public int							combination_ref_id; // combination_masterに登録されているid
		public bool							sp_flag;			// sp持ちの連鎖は化粧なので再生しないように。クライアント側でスキル発動演出をスキップするフラグ
	}
	
//---------------------------------------------------------------------------
// ルートレスポンスデータ
//---------------------------------------------------------------------------
	public class SResponce
	{
		public INetReqQuests_decideQuest.SStageData		stageData;			// バトル開始時
		public INetReqQuests_decideQuest.SParty			party;
		public List<INetReqQuests_decideQuest.CItemFormSlot>	itemForms;
		/// <summary>
		/// Defaults to 0 when the reply has no such key.
		/// </summary>
		public ulong		                return_key_val   = 0;
		/// <summary>
		/// Computed on every read as the decimal text of return_key_val, so 12345 gives "12345" and
		/// a missing key gives "0"; it has no setter.
		/// </summary>
		public String		return_key {
			get{
				return return_key_val.ToString();
			}
		}
		/// <summary>
		/// A plain int; it stays 0 when the key is absent.
		/// </summary>
		public int			stone_total;			// 石所持数
	}
}
