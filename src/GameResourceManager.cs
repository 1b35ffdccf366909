/*
 * Loads the resources a battle needs and records their load IDs by purpose. Callers invoke the
 * Load* methods for players, enemies, stage, gimmicks, items and talk icons, then poll IsDataLoad
 * until it reports no pending loads, and then read the IDs back through the Get* methods. Every
 * request goes through the private Load overloads, which add each valid ID both to a pending list
 * and to an owned list. Release frees the owned list and resets the per-battle tables. Effects go
 * into one dictionary keyed by effect number, so an effect shared by several units is requested
 * only once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using PartySideType = Common.GlobalWork.PartySideType;
using PartyCharaID = Common.GlobalWork.PartyCharaID;

//-----------------------------------------------------
// 戦闘で使うリソースの管理
// キャラのモデル, 武器, アイコン, AIスクリプト, ステージ, ギミック, エフェクト, トークの画像を読み込む
//-----------------------------------------------------
public class GameResourceManager : GameManagerBase
{
	//-------------------------------------------------
	// 定義
	//-------------------------------------------------
	// キャラ1体分
	public class CharaData
	{
		public uint modelId;
		public uint weaponRId;
		public uint weaponLId;
		public uint weaponEx1Id;
		public uint weaponEx2Id;
		public uint weaponRId_2;		// 2本目 ( なければ0 )
		public uint weaponLId_2;
		public uint weaponEx1Id_2;
		public uint weaponEx2Id_2;
		public uint cutInId;			// カットインの画像
		public uint cockpitIconId;		// コックピットの画像
		public uint faceIconId;			// 顔の画像
		public uint aiLuaResource;		// AIスクリプト
		/// <summary>
		/// Created whenever an AI script is loaded; it is left null when the unit's AI number is
		/// below the script threshold.
		/// </summary>
		public KopiLuaInterface aiLuaInterface;
	}

	// ステージ
	public class StageData
	{
		public uint stageId;
		public uint skyId;
		public uint skill_5_start;		// 5コンボ演出のステージ
		public uint skill_5_last_1;
		public uint skill_5_last_2;
		public uint skill_5_last_3;
		public uint skill_5_last_4;
	}

	// ギミック ( 画像番号ごとの素材の画像 )
	public class GimmickData
	{
		public uint dropId;
		public uint treasureId;
		public uint kohakuId;
		public uint materialId;
		/// <summary>
		/// This is keyed by item image number, and LoadDropMaterial fills it with one texture load
		/// per distinct image.
		/// </summary>
		public Dictionary<int, uint> materialImageId = new Dictionary<int, uint>();
	}

	// 戦闘中トークの1行
	public class BattleTalkDataOne
	{
		public int		image_no;
		public string	chara_name;
		public string	text;
		public int		text_fukidashi;
		public int		voice_no;
		public int		image_in_out_type;
	}

	/// <summary>
	/// These numbers are passed to GimmicPrefab loads, which is why the numeric Load overload
	/// accepts 0 for that type alone.
	/// </summary>
	private const int GIMMICK_DROP			= 0;	// Gimmick prefab numbers
	private const int GIMMICK_TREASURE		= 1;
	private const int GIMMICK_KOHAKU		= 2;
	private const int GIMMICK_MATERIAL		= 3;
	/// <summary>
	/// LoadStage loads 9000 through 9004. 9000 gives "Stage/Stage09000".
	/// </summary>
	private const int STAGE_SKILL5_START	= 9000;	// 5コンボ演出のステージ番号 ( 9000, 9001～9004 )
	/// <summary>
	/// Eight-digit padding: AI number 42 gives "Lua/AI/Ai00000042".
	/// </summary>
	private const string AI_SCRIPT_PATH		= "Lua/AI/Ai{0:D8}";
	/// <summary>
	/// This is the number of line fields, _00 through _09, that GetBattleTalkDataList reads from
	/// each talk record.
	/// </summary>
	private const int BATTLE_TALK_LINE_MAX	= 10;

	/// <summary>
	/// The array index is the talk type used by GetBattleTalkDataList and LoadBattleTalkIcon, so
	/// reordering the entries changes what type 0, 1 and 2 mean.
	/// </summary>
	private static readonly EResourceMessage[] BATTLE_TALK_TABLE = new EResourceMessage[]
	{
		EResourceMessage.BATTLE_TALK_START,			// 0 : 戦闘開始
		EResourceMessage.BATTLE_TALK_BOSS_BEFORE,	// 1 : ボス戦の前
		EResourceMessage.BATTLE_TALK_BOSS_AFTER,	// 2 : ボスを倒した後
	};

	//-------------------------------------------------
	// ワーク
	//-------------------------------------------------
	private CharaData[][]				m_charaData;
	private StageData					m_stageData		= new StageData();
	private GimmickData					m_gimmickData	= new GimmickData();
	private Dictionary<int, uint>		m_effectId		= new Dictionary<int, uint>();
	private Dictionary<int, uint>		m_useItemIconId	= new Dictionary<int, uint>();
	private Dictionary<int, uint>		m_battleTalkIconId = new Dictionary<int, uint>();
	private uint						m_bossImageId	= 0;
	/// <summary>
	/// Load adds each ID to both m_loadList and m_resourceList. IsDataLoad removes finished IDs
	/// from m_loadList only, and Release frees everything in m_resourceList.
	/// </summary>
	private List<uint>					m_loadList		= new List<uint>();		// 読み込み待ち
	private List<uint>					m_resourceList	= new List<uint>();		// 解放するもの

	public GameResourceManager()
	{
		// The table is indexed by party side first, then by character slot. Empty slots stay null.
		m_charaData = new CharaData[(int)Common.ArrayGlobalDefineRange.PARTY_SIDE_BOTH][];
		for (int i = 0; i < m_charaData.Length; i++)
		{
			m_charaData[i] = new CharaData[(int)Common.ArrayGlobalDefineRange.PARTY_ALL];
		}
	}

	public override void Release()
	{
		// Only IDs requested through Load are released. Common effects mapped in SetCommonEffect
		// from an already loaded ID were never added to this list, so they are not released here.
		foreach (uint id in m_resourceList)
		{
			ResourceManager.release(id);
		}
		m_resourceList.Clear();
		m_loadList.Clear();
		m_effectId.Clear();
		m_useItemIconId.Clear();
		m_battleTalkIconId.Clear();
		m_gimmickData = new GimmickData();
		m_stageData = new StageData();
		m_bossImageId = 0;
	}

	//-------------------------------------------------
	// 読み込み
	//-------------------------------------------------
	private uint Load(string path, EResourceDataType type)
	{
		if (string.IsNullOrEmpty(path))
		{
			return ResourceManager.INVALID_UID;
		}
		// Failed requests, which return INVALID_UID, are not tracked, so they do not block
		// IsDataLoad or reach Release.
		uint id = ResourceManager.requestLoad(path, type, EResourceLocation.OVER_RIDE, false);
		if (id != ResourceManager.INVALID_UID)
		{
			m_loadList.Add(id);
			m_resourceList.Add(id);
		}
		return id;
	}

	private uint Load(GameManager.eDownLoadResourceType type, int no, EResourceDataType dataType)
	{
		// Numbers of 0 or below mean "no resource" and skip the request. GimmicPrefab is the
		// exception because the drop gimmick is number 0.
		if (no <= 0 && type != GameManager.eDownLoadResourceType.GimmicPrefab)
		{
			return ResourceManager.INVALID_UID;
		}
		return Load(GameManager.getDownLoadResourceName(type, no), dataType);
	}

	// 読み込み中なら true
	public bool IsDataLoad()
	{
		// Pruning happens on every call, so this must be polled until it returns false before the
		// IDs are used.
		m_loadList.RemoveAll(id => ResourceManager.isLoaded(id));
		return m_loadList.Count > 0;
	}

	// プレイヤー側
	public void LoadPlayer()
	{
		LoadParty(PartySideType.Player);
	}

	// アリーナは両方ともパーティ
	public void LoadArena()
	{
		LoadParty(PartySideType.Player);
		LoadParty(PartySideType.Enemy);
	}

	private void LoadParty(PartySideType side)
	{
		// Fills slots 0 to Max7 - 1, and a missing unit sets its slot to null. Reloading a side
		// replaces the earlier data in each slot.
		for (int i = 0; i < (int)PartyCharaID.Max7; i++)
		{
			INetReqQuests_decideQuest.SPartyUnit unit = Game.Utility.s_gameScreen.GetResponcePartyUnit(side, (PartyCharaID)i);
			m_charaData[(int)side][i] = (unit != null) ? LoadPartyUnit(unit, side) : null;
		}
	}

	private CharaData LoadPartyUnit(INetReqQuests_decideQuest.SPartyUnit unit, PartySideType side)
	{
		// The same unit can have different AI numbers depending on the side it fights on, which
		// matters in the arena where both sides are parties.
		int aiNo = (side == PartySideType.Player) ? unit.battle_player_ai : unit.battle_enemy_ai;
		CharaData data = LoadUnit(unit.unit, aiNo);
		LoadSkillEffect(unit.skill);
		LoadSkillEffect(unit.special_skill);
		return data;
	}

	// 敵 ( 何戦目か )
	public void LoadEnemy(int battleNo)
	{
		// Only Max5 enemy slots are filled for each battle number.
		for (int i = 0; i < (int)PartyCharaID.Max5; i++)
		{
			INetReqQuests_decideQuest.SEnemyUnit enemy = Game.Utility.s_gameScreen.GetResponceEnemyUnit((PartyCharaID)i, battleNo);
			if (enemy == null)
			{
				m_charaData[(int)PartySideType.Enemy][i] = null;
				continue;
			}
			m_charaData[(int)PartySideType.Enemy][i] = LoadUnit(enemy.unit, enemy.battle_ai);
			if (enemy.skills != null)
			{
				foreach (INetReqQuests_decideQuest.SSkill skill in enemy.skills)
				{
					LoadSkillEffect(skill);
				}
			}
			// Drop items and treasure-box items share one image table, so an image used by both is
			// loaded once.
			LoadDropMaterial(enemy.drop_materials);
			LoadDropMaterial(enemy.treasure_box_items);
		}
	}

	// 交代 ( 出ていくキャラの枠に入ってくるキャラのデータを読む )
	public void LoadPlayerChange(PartyCharaID closeId, PartyCharaID openId)
	{
		if (openId < 0 || openId >= PartyCharaID.Max7)
		{
			return;
		}
		INetReqQuests_decideQuest.SPartyUnit unit = Game.Utility.s_gameScreen.GetResponcePartyUnit(PartySideType.Player, openId);
		// The slot is loaded only when it is still empty, so switching back to a unit reuses its
		// earlier data.
		if (unit != null && m_charaData[(int)PartySideType.Player][(int)openId] == null)
		{
			m_charaData[(int)PartySideType.Player][(int)openId] = LoadPartyUnit(unit, PartySideType.Player);
		}
	}

	// ユニット1体 ( モデル, 武器, 画像, AIスクリプト, 攻撃エフェクト )
	private CharaData LoadUnit(INetReqQuests_decideQuest.SBattleUnit unit, int aiNo)
	{
		if (unit == null)
		{
			return null;
		}
		CharaData data = new CharaData();
		MessageData.UnitModelDataMaster model = GameManager.getUnitModelDataMaster(unit.model_unit_id);
		if (model != null)
		{
			// When the model master is missing, the model and weapon IDs stay 0. A weapon number
			// of 0 also gives INVALID_UID because the numeric Load skips numbers of 0 or below.
			data.modelId = Load(GameManager.eDownLoadResourceType.CharaModelPrefab, model.model_no, EResourceDataType.PREFAB);
			data.weaponRId = Load(GameManager.eDownLoadResourceType.WeaponPrefab, model.right_weapon_no, EResourceDataType.PREFAB);
			data.weaponLId = Load(GameManager.eDownLoadResourceType.WeaponPrefab, model.left_weapon_no, EResourceDataType.PREFAB);
			data.weaponEx1Id = Load(GameManager.eDownLoadResourceType.WeaponPrefab, model.ex1_weapon_no, EResourceDataType.PREFAB);
			data.weaponEx2Id = Load(GameManager.eDownLoadResourceType.WeaponPrefab, model.ex2_weapon_no, EResourceDataType.PREFAB);
		}
		data.cutInId = Load(GameManager.eDownLoadResourceType.UI_CharaBustUpPng, unit.image_no, EResourceDataType.TEXTURE);
		data.cockpitIconId = Load(GameManager.eDownLoadResourceType.UI_CharaUnitPng, unit.image_no, EResourceDataType.TEXTURE);
		// The face icon shares the cockpit icon's load ID, so the unit texture is requested once.
		data.faceIconId = data.cockpitIconId;
		// Only AI numbers at or above the threshold load a script; below it, aiLuaResource stays
		// 0.
		if (aiNo >= (int)Game.Utility.s_c_aiScriptEnable)
		{
			data.aiLuaResource = Load(string.Format(AI_SCRIPT_PATH, aiNo), EResourceDataType.LUA);
			data.aiLuaInterface = new KopiLuaInterface();
		}
		if (unit.attack != null)
		{
			// Gets both the attack's own effect and the effect shown on each target.
			AddEffect(unit.attack.my_effect_id);
			LoadEffectList(unit.attack.effects);
		}
		return data;
	}

	private void LoadSkillEffect(INetReqQuests_decideQuest.SSkill skill)
	{
		if (skill == null)
		{
			return;
		}
		AddEffect(skill.my_effect_id);
		LoadEffectList(skill.effects);
	}

	private void LoadEffectList(List<INetReqQuests_decideQuest.SEffect> effects)
	{
		if (effects == null)
		{
			return;
		}
		foreach (INetReqQuests_decideQuest.SEffect effect in effects)
		{
			AddEffect(effect.target_effect_id);
		}
	}

	// 落とす素材の画像
	private void LoadDropMaterial(List<INetReqQuests_decideQuest.SDropItem> items)
	{
		if (items == null)
		{
			return;
		}
		foreach (INetReqQuests_decideQuest.SDropItem item in items)
		{
			// Only items whose uid maps to the item master table get an image. The ContainsKey
			// check keeps a second item with the same image from requesting it again.
			if (Common.GlobalWork.GetMasterTblUniqueID(item.uid) == Common.GlobalWork.MasterTblUniqueID.Item && !m_gimmickData.materialImageId.ContainsKey(item.image_no))
			{
				m_gimmickData.materialImageId.Add(item.image_no, Load(GameManager.eDownLoadResourceType.UI_ItemPng, item.image_no, EResourceDataType.TEXTURE));
			}
		}
	}

	public void LoadGimmick()
	{
		// The four prefabs resolve to "Gimmick/Gimmick00000" through "Gimmick/Gimmick00003".
		m_gimmickData.dropId = Load(GameManager.eDownLoadResourceType.GimmicPrefab, GIMMICK_DROP, EResourceDataType.PREFAB);
		m_gimmickData.treasureId = Load(GameManager.eDownLoadResourceType.GimmicPrefab, GIMMICK_TREASURE, EResourceDataType.PREFAB);
		m_gimmickData.kohakuId = Load(GameManager.eDownLoadResourceType.GimmicPrefab, GIMMICK_KOHAKU, EResourceDataType.PREFAB);
		m_gimmickData.materialId = Load(GameManager.eDownLoadResourceType.GimmicPrefab, GIMMICK_MATERIAL, EResourceDataType.PREFAB);
	}

	public void LoadStage()
	{
		// Arena battles take the stage number from the arena background; every other mode takes it
		// from the normal quest stage data.
		int stageNo = (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena)
			? Game.Utility.s_gameScreen.GetResponceArenaData().arenaBattleData.bg_image_no
			: Game.Utility.s_gameScreen.GetResponceNormalData().stageData.stage_image_no;
		m_stageData.stageId = Load(GameManager.eDownLoadResourceType.StagePrefab, stageNo, EResourceDataType.PREFAB);
		// The sky uses the same number as the stage. A stage number of 0 or below loads neither.
		m_stageData.skyId = Load(GameManager.eDownLoadResourceType.StageSkyPrefab, stageNo, EResourceDataType.PREFAB);
		m_stageData.skill_5_start = Load(GameManager.eDownLoadResourceType.StagePrefab, STAGE_SKILL5_START, EResourceDataType.PREFAB);
		m_stageData.skill_5_last_1 = Load(GameManager.eDownLoadResourceType.StagePrefab, STAGE_SKILL5_START + 1, EResourceDataType.PREFAB);
		m_stageData.skill_5_last_2 = Load(GameManager.eDownLoadResourceType.StagePrefab, STAGE_SKILL5_START + 2, EResourceDataType.PREFAB);
		m_stageData.skill_5_last_3 = Load(GameManager.eDownLoadResourceType.StagePrefab, STAGE_SKILL5_START + 3, EResourceDataType.PREFAB);
		m_stageData.skill_5_last_4 = Load(GameManager.eDownLoadResourceType.StagePrefab, STAGE_SKILL5_START + 4, EResourceDataType.PREFAB);
	}

	// 持ち込みアイテムの画像
	public void LoadUseItem()
	{
		List<INetReqQuests_decideQuest.CItemFormSlot> slots = Game.Utility.s_gameScreen.GetResponceItemSlotList();
		if (slots == null)
		{
			return;
		}
		foreach (INetReqQuests_decideQuest.CItemFormSlot slot in slots)
		{
			// Null slots are skipped, and each distinct image number is requested once.
			if (slot != null && !m_useItemIconId.ContainsKey(slot.image_no))
			{
				m_useItemIconId.Add(slot.image_no, Load(GameManager.eDownLoadResourceType.UI_ItemPng, slot.image_no, EResourceDataType.TEXTURE));
			}
		}
	}

	// ボスの画像
	public void LoadBossImage()
	{
		// The image number always comes from the normal quest stage data, whatever the play mode.
		m_bossImageId = Load(GameManager.eDownLoadResourceType.UI_CharaBustUpPng, (int)GetStageResponce().boss_event_image_no, EResourceDataType.TEXTURE);
	}

	// 戦闘中トークの人物画像
	public void LoadBattleTalkIcon()
	{
		for (int type = 0; type < BATTLE_TALK_TABLE.Length; type++)
		{
			// A null list means no talk record exists for this quest and type.
			List<BattleTalkDataOne> list = GetBattleTalkDataList(type);
			if (list == null)
			{
				continue;
			}
			foreach (BattleTalkDataOne one in list)
			{
				// An image number of 0 is also stored, with INVALID_UID as its ID, because Load
				// skips numbers of 0 or below.
				if (!m_battleTalkIconId.ContainsKey(one.image_no))
				{
					m_battleTalkIconId.Add(one.image_no, Load(GameManager.eDownLoadResourceType.UI_CharaBustUpPng, one.image_no, EResourceDataType.TEXTURE));
				}
			}
		}
	}

	//-------------------------------------------------
	// エフェクト
	//-------------------------------------------------
	private void AddEffect(int effectNo)
	{
		// Effect numbers of 0 or below are ignored. The stored ID can be INVALID_UID when the
		// effect path is empty or the request fails, and it is never retried.
		if (effectNo > 0 && !m_effectId.ContainsKey(effectNo))
		{
			m_effectId.Add(effectNo, Load(Common.GlobalWork.GetEffectPath(effectNo), EResourceDataType.PREFAB));
		}
	}

	// 常駐の共通エフェクトを登録 ( レイドはレイド用も読む )
	public void SetCommonEffect()
	{
		for (Common.GlobalWork.CommonEffect e = 0; e < Common.GlobalWork.CommonEffect.Max; e++)
		{
			// An effect already loaded by GlobalWork is only mapped, and this class does not own
			// it. The indexer overwrites any earlier entry for that number.
			uint id = Common.GlobalWork.GetCommonEffectResId(e);
			if (id != ResourceManager.INVALID_UID)
			{
				m_effectId[Common.GlobalWork.GetEffectNo(e)] = id;
			}
			else
			{
				// Otherwise the effect is requested here like any other, and it is freed in
				// Release.
				AddEffect(Common.GlobalWork.GetEffectNo(e));
			}
		}
		// Raid-only effects are added only in raid mode, so other modes never request them.
		if (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)
		{
			for (Common.GlobalWork.RaidEffect e = 0; e < Common.GlobalWork.RaidEffect.Max; e++)
			{
				AddEffect(Common.GlobalWork.GetRaidEffectNo(e));
			}
		}
	}

	// エフェクト番号のプレハブ ( 読んでいなければここで要求する )
	public uint GetEffectId(int effectNo)
	{
		uint id;
		// A number not seen before is requested here on demand. The caller must then wait on
		// IsDataLoad before using it.
		if (!m_effectId.TryGetValue(effectNo, out id))
		{
			AddEffect(effectNo);
			// For numbers of 0 or below, AddEffect adds nothing, so this lookup fails and id keeps
			// the default 0 set by TryGetValue.
			m_effectId.TryGetValue(effectNo, out id);
		}
		return id;
	}

	//-------------------------------------------------
	// 取得
	//-------------------------------------------------
	public CharaData GetCharaData(PartySideType side, PartyCharaID id)
	{
		// Rejects negative or too-large side and slot values with null instead of an index
		// exception. An in-range empty slot also returns null.
		if (side < 0 || (int)side >= m_charaData.Length || id < 0 || (int)id >= m_charaData[(int)side].Length)
		{
			return null;
		}
		return m_charaData[(int)side][(int)id];
	}

	public StageData GetStageData()			{ return m_stageData; }
	public GimmickData GetGimmickData()		{ return m_gimmickData; }

	public uint GetUseItemIconId(int imageNo)
	{
		uint id;
		// Image numbers not registered by LoadUseItem give INVALID_UID.
		return m_useItemIconId.TryGetValue(imageNo, out id) ? id : ResourceManager.INVALID_UID;
	}

	public uint GetBattleTalkIconId(int imageNo)
	{
		uint id;
		return m_battleTalkIconId.TryGetValue(imageNo, out id) ? id : ResourceManager.INVALID_UID;
	}

	private INetReqQuests_decideQuest.SStageData GetStageResponce()
	{
		// Reads the normal quest response, so the boss and talk getters below depend on it being
		// present.
		return Game.Utility.s_gameScreen.GetResponceNormalData().stageData;
	}

	// ボス
	public uint GetBossImageId()			{ return m_bossImageId; }
	public int GetBossVoice()				{ return GetStageResponce().boss_voice; }

	// ボスのセリフ ( BOSS_MSG のクエストIDの行 : "セリフ\tふきだしの種類" )
	public string GetBossMessageString()
	{
		string[] cols = GetBossMessage();
		// A missing message gives an empty array, and so an empty string.
		return (cols.Length > 0) ? cols[0] : string.Empty;
	}

	public int GetBossMessageType()
	{
		string[] cols = GetBossMessage();
		int type;
		// "Line\t2" gives type 2. A missing or non-numeric second column gives 0.
		return (cols.Length > 1 && int.TryParse(cols[1], out type)) ? type : 0;
	}

	private string[] GetBossMessage()
	{
		string text = SystemManager.getMessageManager().getMessageCode(EResourceMessage.BOSS_MSG, GetStageResponce().quest_id);
		// The message row for the quest ID is split on tab characters.
		return string.IsNullOrEmpty(text) ? new string[0] : text.Split('\t');
	}

	// 戦闘中トーク ( 0:開始 1:ボス戦の前 2:ボスを倒した後 ) クエストIDの行. なければ null
	public List<BattleTalkDataOne> GetBattleTalkDataList(int type)
	{
		if (type < 0 || type >= BATTLE_TALK_TABLE.Length)
		{
			return null;
		}
		MessageData.BattleTalkData data = MessageInterfadeClass.getMessageCodeData<MessageData.BattleTalkData>(
			BATTLE_TALK_TABLE[type], GetStageResponce().quest_id, MessageData.BattleTalkData.SET_PARAM_TABLE);
		if (data == null)
		{
			return null;
		}
		List<BattleTalkDataOne> list = new List<BattleTalkDataOne>();
		System.Type t = typeof(MessageData.BattleTalkData);
		for (int i = 0; i < BATTLE_TALK_LINE_MAX; i++)
		{
			// The field suffix is two digits, so i = 3 reads "text_03", "image_no_03" and so on.
			string no = "_" + i.ToString("D2");
			BattleTalkDataOne one = new BattleTalkDataOne();
			one.text = (string)t.GetField("text" + no).GetValue(data);
			if (string.IsNullOrEmpty(one.text))
			{
				// Reading stops at the first empty text, so lines after a gap are never read. If
				// the first text is empty, the result is an empty list, not null.
				break;
			}
			// The (int) casts unbox the field values, so these fields must be declared as int in
			// BattleTalkData.
			one.image_no = (int)t.GetField("image_no" + no).GetValue(data);
			one.chara_name = (string)t.GetField("chara_name" + no).GetValue(data);
			one.text_fukidashi = (int)t.GetField("text_fukidashi" + no).GetValue(data);
			one.voice_no = (int)t.GetField("voice_no" + no).GetValue(data);
			one.image_in_out_type = (int)t.GetField("image_in_out_type" + no).GetValue(data);
			list.Add(one);
		}
		return list;
	}
}
