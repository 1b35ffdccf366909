/*
 * Static store shared across the game: option values, battle resume state and save data
 * references, enum-indexed lookup tables, and helpers that pack and unpack 64-bit IDs. Common
 * effects and title icons are loaded once into resource ID arrays that stay resident until the
 * matching Close call sets the array to null; before loading, the getters return
 * ResourceManager.INVALID_UID. Effect sound cues are filled from the EFFECT_SE message table by
 * SetEffectSeNo. Outgoing text becomes Base64 of RC4-processed UTF-8 using m_rc4Key, which must be
 * set before the encrypt or decrypt calls; compressed bodies are Base64-wrapped gzip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Common
{
	//-----------------------------------------------------
	// グローバルワーク
	// オプション設定, 共通エフェクト, マスターのユニークID, 通信文字列の暗号化など
	//-----------------------------------------------------
	public static class GlobalWork
	{
		//=================================================
		// 定数
		//=================================================
		public const int PARTY_CHARA_MAX	= 5;		// 出撃メンバー数
		public const int PartyMemberMax		= 5;		// アリーナの出撃メンバー数

		// アプリバージョン(サーバーのパス v13010 とセーブデータのバージョンと同じ番号)
		private const int APP_VERSION		= 13010;

		// ユニークID : 上位8bitがマスターテーブル種別, 下位56bitが各マスターのID
		private const int	UNIQUE_ID_SHIFT	= 56;
		/// <summary>
		/// Keeps the low 56 bits, the per-master ID, and clears the top byte that holds the table
		/// type.
		/// </summary>
		private const ulong	UNIQUE_ID_MASK	= 0x00FFFFFFFFFFFFFFul;
		// クエストID : ストーリーID(上位40bit) + ストーリー内のクエスト番号(下位24bit)
		private const ulong	STORY_ID_MASK	= 0xFFFFFFFFFF000000ul;
		/// <summary>
		/// Bits 48 to 55 of a quest ID hold the story type; for 0x0A01000000000003, shifting by 48
		/// gives 0x0A01, and masking with 0xFF leaves 1, which is Sub.
		/// </summary>
		private const int	STORY_TYPE_SHIFT = 48;

		//=================================================
		// 列挙
		//=================================================
		// パーティ内の位置
		public enum PartyCharaID
		{
			/// <summary>
			/// Members 0 to 4 are the sortie slots; the aliases just give other names to the same
			/// numbers.
			/// </summary>
			None		= -1,
			Member1		= 0,
			First		= Member1,
			Girl01		= Member1,
			Member2,
			Member3,
			Member4,
			Member5,
			/// <summary>
			/// ActiveMax is 5, the count of sortie members and also the index of the first support
			/// slot.
			/// </summary>
			ActiveMax,					// 出撃メンバーの最大 = サポート1の位置
			Max			= ActiveMax,
			Max5		= ActiveMax,
			Sub2,						// サポート2
			/// <summary>
			/// Max7 is 7, one past Sub2 (6), and serves as the length of arrays that cover every
			/// slot.
			/// </summary>
			Max7,						// サポートを含めた最大
			MemberMax	= Max7,
		}

		// 陣営
		public enum PartySideType
		{
			/// <summary>
			/// Every player-side alias is 0, so mine, friend and net player cannot be told apart by
			/// this value; only Enemy is 1.
			/// </summary>
			None		= -1,
			Player		= 0,
			Mine		= Player,
			Friend		= Player,
			NetPlayer	= Player,
			Enemy		= 1,
		}

		// 属性 ( -1 は属性なし、それ以外は属性アイコンの番号 )
		public enum CharaAttr
		{
			/// <summary>
			/// Red to Purple are 0 to 4, the same order as s_shadowColor, so a value can index that
			/// table directly.
			/// </summary>
			None	= -1,
			Red		= 0,
			Blue,
			Green,
			Yellow,
			Purple,
		}

		// 種族(攻撃タイプ)
		public enum Species
		{
			/// <summary>
			/// Starts at 1, so 0 is not a valid Species.
			/// </summary>
			Sword	= 1,
			Axe,
			Spear,
			Bow,
			Handgun,
			Magic,
			Healer,
		}

		// 系統 ( UnitIcon.eAttackType と同じ番号 )
		public enum Species4
		{
			Type1	= 40,
			Type2,
			Type3,
			Type4,
			Type5,
		}

		// 進化タイプ
		public enum GrowthType
		{
			None	= 0,
			Balance,
			Hp,
			Atk,
			Def,
			Rec,
		}

		// 補助ステータス
		public enum SupportType
		{
			Hp		= 1,
			Atk,
			Def,
			Rec,
			Skill,
		}

		// モデルサイズ ( UnitModelDataMaster.model_size )
		public enum ModelSizeType
		{
			Minimum	= 0,
			Small,
			Medium,
			Large,
			ExtraLarge,
			Floating,
			Floating2,
		}

		// ストーリーの種類 ( クエスト画面のストーリー種別番号と同じ )
		public enum StoryIDType
		{
			Main	= 0,
			Sub,
			Side,
			Event,
		}

		// マスターテーブル種別 ( ユニークIDの上位8bit )
		public enum MasterTblUniqueID
		{
			/// <summary>
			/// These numbers are written into the top byte of unique IDs, so changing one changes
			/// how stored IDs decode.
			/// </summary>
			Unit	= 1,
			Money,
			Hawk,
			Friend,
			Key,
			Item	= 6,
			Equip	= 7,
			Diamond	= 8,
			Crystal,
			Story,
			Exp,
		}

		// バナーのジャンプ先 ( サーバーの access_no )
		public enum BunnerGoto
		{
			None	= 0,
			GachaRare,
			GachaRare10,
			GachaNormal,
			Home,
			Menu,
			Unit,
			Shop,
			Friend,
			StoryNormal,
			StorySub,
			StoryEvent,
			Arena,
			Pub,
			Present,
			Raid,
			/// <summary>
			/// The browser targets jump to 100, leaving the numbers between Raid and 100 unused
			/// here.
			/// </summary>
			Browser100	= 100,
			Browser101,
			Browser102,
			Browser103,
			Browser104,
			Browser105,
			BrowserFree,
		}

		// 行動番号 ( 行動履歴の actionNo = Game.Utility.AttackId )
		public enum ActionType
		{
			BOMB	= (int)global::Game.Utility.AttackId.Special,	// 必殺
		}

		// レイヤー
		public enum LayerID
		{
			ModelBackground	= 18,
			Movie			= 21,
		}

		// モーション
		public enum MotionID
		{
			/// <summary>
			/// Every attack takes four consecutive entries (Atk, AtkEnd, AtkMove, AtkBack), so
			/// Normal_Atk is 4 and Skill_n_Atk is 4 + 4n; Skill_3_Atk is 16.
			/// </summary>
			None	= -1,
			Fw		= 0,
			Move,
			Dmg,
			DmgEnd,
			Normal_Atk,
			Normal_AtkEnd,
			Normal_AtkMove,
			Normal_AtkBack,
			Skill_1_Atk,
			Skill_1_AtkEnd,
			Skill_1_AtkMove,
			Skill_1_AtkBack,
			Skill_2_Atk,
			Skill_2_AtkEnd,
			Skill_2_AtkMove,
			Skill_2_AtkBack,
			Skill_3_Atk,
			Skill_3_AtkEnd,
			Skill_3_AtkMove,
			Skill_3_AtkBack,
			Skill_4_Atk,
			Skill_4_AtkEnd,
			Skill_4_AtkMove,
			Skill_4_AtkBack,
			Skill_5_Atk,
			Skill_5_AtkEnd,
			Skill_5_AtkMove,
			Skill_5_AtkBack,
			Skill_6_Atk,
			Skill_6_AtkEnd,
			Skill_6_AtkMove,
			Skill_6_AtkBack,
			Skill_7_Atk,
			Skill_7_AtkEnd,
			Skill_7_AtkMove,
			Skill_7_AtkBack,
			Skill_8_Atk,
			Skill_8_AtkEnd,
			Skill_8_AtkMove,
			Skill_8_AtkBack,
			/// <summary>
			/// Special_Start is 40, right after the Skill_8 block; inserting a member earlier
			/// shifts every value after it.
			/// </summary>
			Special_Start,
			Special_Action,
			Special_ActionEnd,
			Special_End,
		}

		// エフェクトなどの発生位置ジョイント ( サーバーの *_effect_joint_type )
		// Effect0 から後ろはモデルのエフェクト用ジョイント 0,1,2...
		public enum JointType
		{
			None		= 0,
			NoneCenter,
			Model,
			Effect,
			Status,
			Shadow,
			WeaponR,
			WeaponL,
			WeaponEx1,
			WeaponEx2,
			/// <summary>
			/// Effect0 is 10; a model's effect joint k is Effect0 + k, so joint 2 is 12.
			/// </summary>
			Effect0,
		}

		// モデルのジョイント名 ( s_jointOnjName の番号 )
		public enum JointName
		{
			/// <summary>
			/// These values index s_jointOnjName, so the enum and the array must stay in the same
			/// order.
			/// </summary>
			shadow		= 0,
			hand_r,
			hand_l,
			subWeapon,
			thirdWeapon,
			faceJoint,
		}

		// モデルのパーツ ( s_jointOnjName の番号 )
		public enum PartsType
		{
			/// <summary>
			/// Each part is just another name for a JointName value and indexes the same array.
			/// </summary>
			Shadow		= JointName.shadow,
			R_weapon	= JointName.hand_r,
			L_weapon	= JointName.hand_l,
			Ex_weapon_1	= JointName.subWeapon,
			Ex_weapon_2	= JointName.thirdWeapon,
			Body		= JointName.faceJoint,
		}

		// 表情 ( s_faceOffset の番号 )
		public enum FaceType
		{
			/// <summary>
			/// Used as an index into s_faceOffset: Default picks the left half and Damage the
			/// right.
			/// </summary>
			Default	= 0,
			Damage,
		}

		// 共通エフェクト ( 名前はエフェクト番号 )
		// _00101, _00148, _00153 は属性(赤,青,緑,黄,紫)の順に5つ並んでいる
		public enum CommonEffect
		{
			_00001 = 0,
			_00002,
			_00007,
			_00013,
			_00019,
			_00023,
			_00024,
			_00025,
			_00026,
			_00028,
			_00030,
			_00045,
			_00046,
			_00047,
			_00048,
			/// <summary>
			/// Given the five-by-attribute order, _00101 + (int)CharaAttr.Blue is _00102.
			/// </summary>
			_00101,
			_00102,
			_00103,
			_00104,
			_00105,
			_00148,
			_00149,
			_00150,
			_00151,
			_00152,
			_00153,
			_00154,
			_00155,
			_00156,
			_00157,
			_02007,
			_02009,
			_02011,
			_03010,
			_03012,
			_03015,
			_03016,
			/// <summary>
			/// Max is the member count; LoadCommonEffect sizes its array by it and loops up to it.
			/// </summary>
			Max,
		}

		// レイド用エフェクト ( 名前はエフェクト番号 )
		public enum RaidEffect
		{
			_00032 = 0,
			_00033,
			_00034,
			_00035,
			_00036,
			_00037,
			_00049,
			_00050,
			_00051,
			_00052,
			/// <summary>
			/// Max counts the raid effects and is not itself an effect.
			/// </summary>
			Max,
		}

		//=================================================
		// コンビネーションスキル
		//=================================================
		public class CombinationSkill
		{
			/// <summary>
			/// A combination links two party slots; GetOtherChara finds the partner of either one.
			/// </summary>
			public PartyCharaID chara1;
			public PartyCharaID chara2;
			public uint combination_id;
			/// <summary>
			/// -1 is the default when no voice has been set.
			/// </summary>
			public int voice_id = -1;
			public INetReqQuests_decideQuest.SEffect effect;
			public bool sp_flag;

			// 指定キャラと組んでいる相手
			public PartyCharaID GetOtherChara(PartyCharaID chara)
			{
				// Any slot that is not chara1, including one that matches neither, returns chara2;
				// only an exact match on chara1 returns chara2, otherwise chara1 is returned.
				return (chara == chara1) ? chara2 : chara1;
			}
		}

		//=================================================
		// ワーク
		//=================================================
		// 通信の暗号化キー
		public static byte[] m_rc4Key = null;

		// 戦闘中フラグ ( 0:戦闘していない 1:クエスト 2:レイド )
		public static int m_battleNowFlag = 0;
		// 復帰時に乱数の種をセーブデータから戻す
		public static bool m_battleRandomSeedLoadInit = false;
		// 戦闘の復帰キー
		public static string m_return_key = string.Empty;

		// 戦闘セーブデータ
		public static GameSaveData s_gameSaveData = null;
		/// <summary>
		/// The battle save data types are held as static references so they outlive screen changes.
		/// </summary>
		public static GameScreen.RecordDataSaveBase s_recordDataSaveNormal = null;
		public static GameScreen.RecordDataSaveRaid s_recordDataSaveRaid = null;
		public static GameScreen.RecordDataSaveActionHistory s_recordDataSaveActionHistory = null;

		// 魔石の表示上限 ( サーバーの define.stone_max で上書き )
		public static int STONE_DISPLAY_MAX = 99999;

		// アセットリスト
		public static string[] assetListPathList = new string[] { "AssetList_Android.txt", "AssetMessageList_Android.txt" };
		/// <summary>
		/// Each path array has a version array of the same length next to it.
		/// </summary>
		public static int[] assetListVersionList = new int[] { 1, 1 };
		public static string[] tutorialAssetListPathList = new string[] { "AssetListTutorial_Android.txt" };
		public static int[] tutorialAssetListVersionList = new int[] { 1 };

		// モデルのジョイント名
		public static readonly string[] s_jointOnjName = new string[]
		{
			"shadow",
			"hand_r",
			"hand_l",
			"subWeapon",
			"thirdWeapon",
			"faceJoint",
		};

		// 表情テクスチャのオフセット ( 顔テクスチャを横に2分割 )
		public static readonly Vector2[] s_faceOffset = new Vector2[]
		{
			new Vector2(0.0f, 0.0f),
			new Vector2(0.5f, 0.0f),
		};

		// 影の色 ( 属性順 )
		private static readonly Color[] s_shadowColor = new Color[]
		{
			new Color32(240,   0,   0, 160),
			new Color32(  0, 200, 255, 160),
			new Color32(  0, 200,  50, 160),
			new Color32(255, 230,   0, 160),
			new Color32(230,   0, 255, 160),
		};
		/// <summary>
		/// Used for CharaAttr.None (-1) and for any index outside the five entries.
		/// </summary>
		private static readonly Color s_shadowColorNone = new Color32(0, 0, 0, 160);

		// オプション
		private static int	s_bgmVolume		= 100;
		private static int	s_seVolume		= 100;
		private static int	s_voiceVolume	= 100;
		private static bool	s_battleEffectFlag		= true;
		private static bool	s_battleDropFlag		= true;
		private static bool	s_battleEdgeFlag		= true;
		private static bool	s_battleCombinationFlag	= true;
		/// <summary>
		/// Only 2 means 30fps to GetFpsTypeFlag; every other value reads as 60fps.
		/// </summary>
		private static int	s_fpsType		= 1;		// 1:60fps 2:30fps

		// ユニット画面のソート設定
		private static UnitSort.SortParam s_unitSort = null;

		// 共通エフェクトのリソースID
		private static uint[] s_commonEffectResId = null;
		// 称号アイコンのリソースID ( 称号ランク順 )
		private static uint[] s_degreeTitleIconResId = null;
		/// <summary>
		/// The title icon array holds DEGREE_TITLE_RANK_MAX + 1 entries, one for each rank 0 to 4.
		/// </summary>
		private const int DEGREE_TITLE_RANK_MAX = 4;	// 称号ランク 0～4
		// エフェクトごとのSE
		private static Dictionary<int, Adx2CueID.CueID> s_effectSeNo = new Dictionary<int, Adx2CueID.CueID>();

		//=================================================
		// バージョン
		//=================================================
		public static string GetAppVersionString()
		{
			// 13010 -> "Ver.1.30.10"
			return string.Format("Ver.{0}.{1}.{2}", APP_VERSION / 10000, APP_VERSION / 100 % 100, APP_VERSION % 100);
		}

		//=================================================
		// オプション
		//=================================================
		public static int GetBgmVoluePercent()		{ return s_bgmVolume; }
		public static int GetSeVoluePercent()		{ return s_seVolume; }
		public static int GetVoiceVoluePercent()	{ return s_voiceVolume; }
		/// <summary>
		/// Mathf.Clamp bounds the value, so -5 becomes 0 and 150 becomes 100.
		/// </summary>
		public static void SetBgmVoluePercent(int percent)		{ s_bgmVolume = Mathf.Clamp(percent, 0, 100); }
		public static void SetSeVoluePercent(int percent)		{ s_seVolume = Mathf.Clamp(percent, 0, 100); }
		public static void SetVoiceVoluePercent(int percent)	{ s_voiceVolume = Mathf.Clamp(percent, 0, 100); }

		public static bool GetBattleEffectFlag()	{ return s_battleEffectFlag; }
		public static void SetBattleEffectFlag()	{ s_battleEffectFlag = true; }
		public static void ResetBattleEffectFlag()	{ s_battleEffectFlag = false; }

		public static bool GetBattleDropFlag()		{ return s_battleDropFlag; }
		public static void SetBattleDropFlag()		{ s_battleDropFlag = true; }
		public static void ResetBattleDropFlag()	{ s_battleDropFlag = false; }

		public static bool GetBattleEdgeFlag()		{ return s_battleEdgeFlag; }
		public static void SetBattleEdgeFlag()		{ s_battleEdgeFlag = true; }
		public static void ResetBattleEdgeFlag()	{ s_battleEdgeFlag = false; }

		public static bool GetBattleCombinationEffectFlag()		{ return s_battleCombinationFlag; }
		public static void SetBattleCombinationEffectFlag()		{ s_battleCombinationFlag = true; }
		public static void ResetBattleCombinationEffectFlag()	{ s_battleCombinationFlag = false; }

		// true なら60fps
		public static bool GetFpsTypeFlag()		{ return s_fpsType != 2; }
		/// <summary>
		/// Stored as given with no range check; LoadOptionState passes the saved int straight in.
		/// </summary>
		public static void SetFpsType(int type)	{ s_fpsType = type; }

		// ユニット画面のソート設定 ( 画面間で共有 )
		public static UnitSort.SortParam GetUnitSort()
		{
			// Built lazily with defaults on first use, then the same object is returned on every
			// later call.
			if (s_unitSort == null)
			{
				s_unitSort = new UnitSort.SortParam();
				s_unitSort.sortOrder = global::Game.Utility.SortOrder.Desc;
				s_unitSort.sortType = UnitSort.SortType.Rarity;
				s_unitSort.filter.attributeFilter = UnitSort.AttributeFilter.All;
				s_unitSort.filter.attackTypeFilter = UnitSort.AttackTypeFilter.All;
				s_unitSort.filter.speciesFilter = UnitSort.SpeciesFilter.All;
				s_unitSort.enableFilter = false;
			}
			return s_unitSort;
		}

		//=================================================
		// 属性
		//=================================================
		// 相性 : 0 普通, 1 有利, 2 不利
		// 赤 > 緑 > 青 > 赤 の三すくみ, 黄と紫はお互いに有利
		public static int CheckAttributeType(CharaAttr attack, CharaAttr target)
		{
			// A missing attribute on either side always gives neutral, before any table lookup.
			if (attack == CharaAttr.None || target == CharaAttr.None)
			{
				return 0;
			}
			switch (attack)
			{
			// The cycle has three attributes; Red attacking Blue returns 2, and Red attacking Red
			// falls through to 0.
			case CharaAttr.Red:		return (target == CharaAttr.Green) ? 1 : (target == CharaAttr.Blue) ? 2 : 0;
			case CharaAttr.Green:	return (target == CharaAttr.Blue) ? 1 : (target == CharaAttr.Red) ? 2 : 0;
			case CharaAttr.Blue:	return (target == CharaAttr.Red) ? 1 : (target == CharaAttr.Green) ? 2 : 0;
			// Yellow and Purple only ever give 1 against each other and never 2; against Red,
			// Green or Blue they return 0.
			case CharaAttr.Yellow:	return (target == CharaAttr.Purple) ? 1 : 0;
			case CharaAttr.Purple:	return (target == CharaAttr.Yellow) ? 1 : 0;
			}
			return 0;
		}

		// 属性の色で影の色を変える
		public static void SetModelShadowColor(GameObject shadow, CharaAttr attr)
		{
			// The legacy GameObject.renderer shortcut is used, and a missing renderer is skipped
			// quietly.
			if (shadow == null || shadow.renderer == null)
			{
				return;
			}
			int index = (int)attr;
			// Writing Renderer.material rather than sharedMaterial gives this renderer its own
			// material instance, so other shadows keep their color.
			shadow.renderer.material.color = (0 <= index && index < s_shadowColor.Length) ? s_shadowColor[index] : s_shadowColorNone;
		}

		// 補助ステータスの表示文字
		public static systemMessage.ELabels GetSupportTypeMessageLabel(SupportType type)
		{
			switch (type)
			{
			case SupportType.Hp:	return systemMessage.ELabels.SUPPORT_TYPE_HP;
			case SupportType.Atk:	return systemMessage.ELabels.SUPPORT_TYPE_ATK;
			case SupportType.Def:	return systemMessage.ELabels.SUPPORT_TYPE_DEF;
			case SupportType.Rec:	return systemMessage.ELabels.SUPPORT_TYPE_REC;
			case SupportType.Skill:	return systemMessage.ELabels.SUPPORT_TYPE_SKILL;
			}
			// Any unlisted value maps to the NONE label instead of throwing.
			return systemMessage.ELabels.SUPPORT_TYPE_NONE;
		}

		// ダメージ終了モーション名 ( "DIA00_00/dmg" -> "DIA00_00/dmg_e" )
		public static string GetEndMotionName(string motionName)
		{
			// Null and empty both return an empty string, never "_e" on its own.
			if (string.IsNullOrEmpty(motionName))
			{
				return string.Empty;
			}
			return motionName + "_e";
		}

		//=================================================
		// ユニークID
		//=================================================
		public static MasterTblUniqueID GetMasterTblUniqueID(ulong uid)
		{
			// The uid is shifted right by 56 so only the top byte remains; 0x0600000000000123
			// yields 6, which is Item.
			return (MasterTblUniqueID)(int)(uid >> UNIQUE_ID_SHIFT);
		}
		public static MasterTblUniqueID GetMasterTblUniqueID(long uid)
		{
			// The long overload reinterprets the same 64 bits, so a negative long still decodes
			// its top byte.
			return GetMasterTblUniqueID((ulong)uid);
		}

		public static ulong GetUniqueId(MasterTblUniqueID type, ulong id)
		{
			// The id is masked to 56 bits first, so higher bits are silently dropped;
			// GetUniqueId(Item, 0x123) gives 0x0600000000000123.
			return ((ulong)type << UNIQUE_ID_SHIFT) | (id & UNIQUE_ID_MASK);
		}

		/// <summary>
		/// The unit, equip and medal getters all apply the same 56-bit mask and differ only in
		/// name.
		/// </summary>
		public static ulong GetUnitId(ulong uid)			{ return uid & UNIQUE_ID_MASK; }
		public static ulong GetUnitId(long uid)				{ return GetUnitId((ulong)uid); }
		public static ulong GetUnitItemEquipId(ulong uid)	{ return uid & UNIQUE_ID_MASK; }
		public static ulong GetUnitItemEquipId(long uid)	{ return GetUnitItemEquipId((ulong)uid); }
		public static ulong GetMedalUniqueIndex(ulong uid)	{ return uid & UNIQUE_ID_MASK; }
		public static ulong GetMedalUniqueIndex(long uid)	{ return GetMedalUniqueIndex((ulong)uid); }

		// クエストIDからストーリーID ( 下位24bitのクエスト番号を落とす )
		public static ulong ConvertQuestIdToStoryId(ulong questId)	{ return questId & STORY_ID_MASK; }
		/// <summary>
		/// For 0x0A01000000000003 this gives 0x0A01000000000000, keeping the type byte and story
		/// bits.
		/// </summary>
		public static ulong ConvertQuestIdToStoryId(long questId)	{ return ConvertQuestIdToStoryId((ulong)questId); }

		// ストーリーの種類 ( ストーリー種別の次の8bit )
		public static StoryIDType GetStoryIDType(ulong questId)
		{
			// The top byte (the master type) is cut off by masking with 0xFF after the shift.
			return (StoryIDType)(int)((questId >> STORY_TYPE_SHIFT) & 0xFF);
		}
		public static StoryIDType GetStoryIDType(long questId)
		{
			return GetStoryIDType((ulong)questId);
		}

		//=================================================
		// エフェクト
		//=================================================
		// 共通エフェクトの番号 ( 列挙名の数字 )
		public static int GetEffectNo(CommonEffect effect)
		{
			// Depends on the member name: _00148 gives "00148", which parses as 148.
			// CommonEffect.Max gives "ax", which makes int.Parse throw, and so do names not made
			// of an underscore followed by digits.
			return int.Parse(effect.ToString().Substring(1));
		}

		public static int GetRaidEffectNo(RaidEffect effect)
		{
			return int.Parse(effect.ToString().Substring(1));
		}

		// エフェクトのリソースパス
		public static string GetEffectPath(int effectNo)
		{
			// D5 pads to five digits, so 148 becomes "Effect/Effect00148".
			return "Effect/Effect" + effectNo.ToString("D5");
		}

		// 共通エフェクトの読み込み(常駐)
		public static void LoadCommonEffect()
		{
			// Loading a second time is a no-op, so callers need not track whether it already ran.
			if (s_commonEffectResId != null)
			{
				return;
			}
			// Slot i holds the resource ID for (CommonEffect)i, so the enum order is the array
			// order.
			s_commonEffectResId = new uint[(int)CommonEffect.Max];
			for (int i = 0; i < (int)CommonEffect.Max; i++)
			{
				s_commonEffectResId[i] = ResourceManager.requestLoad(GetEffectPath(GetEffectNo((CommonEffect)i)), EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, true);
			}
		}

		public static void CloseCommonEffect()
		{
			if (s_commonEffectResId == null)
			{
				return;
			}
			for (int i = 0; i < s_commonEffectResId.Length; i++)
			{
				if (s_commonEffectResId[i] != ResourceManager.INVALID_UID)
				{
					ResourceManager.releaseForce(s_commonEffectResId[i]);
				}
			}
			// Setting the array to null lets LoadCommonEffect run again and makes the getter
			// return INVALID_UID.
			s_commonEffectResId = null;
		}

		public static uint GetCommonEffectResId(CommonEffect effect)
		{
			// Guards both a call made before loading and an out-of-range enum value, including
			// Max.
			if (s_commonEffectResId == null || effect < 0 || effect >= CommonEffect.Max)
			{
				return ResourceManager.INVALID_UID;
			}
			return s_commonEffectResId[(int)effect];
		}

		// エフェクトに付くSEの設定 ( EFFECT_SE : コードがエフェクト番号, 文字列がキューIDの番号か名前 )
		public static void SetEffectSeNo()
		{
			// The table is cleared first, so reloading drops cues removed from the message data;
			// with no manager it stays empty.
			s_effectSeNo.Clear();
			MessageManager manager = SystemManager.getMessageManager();
			if (manager == null)
			{
				return;
			}
			// Reads entries by index until the message manager returns ulong.MaxValue as the key,
			// which marks the end.
			for (int i = 0; ; i++)
			{
				KeyValuePair<ulong, string> line = manager.getMessageCodeFromIndex(EResourceMessage.EFFECT_SE, i);
				if (line.Key == ulong.MaxValue)
				{
					break;
				}
				Adx2CueID.CueID cue;
				// Enum.TryParse accepts a member name or a numeric string, case-sensitively; a
				// line that fails to parse is skipped, not reported.
				if (Enum.TryParse<Adx2CueID.CueID>(line.Value.Trim(), out cue))
				{
					// The ulong code is narrowed to an int key, and a repeated code overwrites the
					// earlier cue.
					s_effectSeNo[(int)line.Key] = cue;
				}
			}
		}

		public static Adx2CueID.CueID GetEffectSeNo(int effectNo)
		{
			Adx2CueID.CueID cue;
			if (s_effectSeNo.TryGetValue(effectNo, out cue))
			{
				return cue;
			}
			// Effects without a cue return CRI_CUE_ID_NONE, so callers can compare against it
			// instead of catching a miss.
			return Adx2CueID.CueID.CRI_CUE_ID_NONE;
		}

		//=================================================
		// 称号アイコン
		//=================================================
		private static string GetDegreeTitleIconPath(int rank)
		{
			// Rank 3 gives "UI_Image/Icon/UI_degree_title_00003".
			return "UI_Image/Icon/UI_degree_title_" + rank.ToString("D5");
		}

		public static void LoadDegreeTitleIcon()
		{
			if (s_degreeTitleIconResId != null)
			{
				return;
			}
			// Five slots for ranks 0 to 4, indexed directly by rank.
			s_degreeTitleIconResId = new uint[DEGREE_TITLE_RANK_MAX + 1];
			for (int rank = 0; rank <= DEGREE_TITLE_RANK_MAX; rank++)
			{
				s_degreeTitleIconResId[rank] = ResourceManager.requestLoad(GetDegreeTitleIconPath(rank), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, true);
			}
		}

		public static void CloseDegreeTitleIcon()
		{
			if (s_degreeTitleIconResId == null)
			{
				return;
			}
			for (int i = 0; i < s_degreeTitleIconResId.Length; i++)
			{
				if (s_degreeTitleIconResId[i] != ResourceManager.INVALID_UID)
				{
					ResourceManager.releaseForce(s_degreeTitleIconResId[i]);
				}
			}
			s_degreeTitleIconResId = null;
		}

		// 称号ランクのアイコン ( 範囲外は一番近いランク )
		public static uint GetDegreeTitleIconResId(int rank)
		{
			if (s_degreeTitleIconResId == null)
			{
				return ResourceManager.INVALID_UID;
			}
			// Out-of-range ranks take the nearest loaded icon: 7 uses rank 4 and -1 uses rank 0.
			rank = Mathf.Clamp(rank, 0, DEGREE_TITLE_RANK_MAX);
			return s_degreeTitleIconResId[rank];
		}

		//=================================================
		// 通信文字列
		// 送信: UTF-8 -> RC4(m_rc4Key) -> Base64
		// 受信: Base64 -> RC4 -> UTF-8
		//=================================================
		public static string EncryptRc4Text(string text)
		{
			// Null passes through as null; an empty string is still encrypted and Base64 encoded.
			if (text == null)
			{
				return null;
			}
			// The order is UTF-8 bytes, then RC4.Encrypt with m_rc4Key, then Base64, and
			// decryption undoes those steps in reverse.
			return Convert.ToBase64String(RC4.Encrypt(Encoding.UTF8.GetBytes(text), m_rc4Key));
		}

		public static string DecryptRc4Text(string text)
		{
			return DecryptRc4TextPass(text, m_rc4Key);
		}

		// 指定キーで復号
		public static string DecryptRc4TextPass(string text, byte[] pass)
		{
			// Null or empty text comes back unchanged without touching the key.
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			byte[] data;
			try
			{
				// Surrounding whitespace is trimmed before Base64 decoding, so a trailing newline
				// does not break it.
				data = Convert.FromBase64String(text.Trim());
			}
			catch (FormatException)
			{
				// 暗号化されていない応答(サーバーのエラーページなど)
				return text;
			}
			// A FormatException above returns the input as it is, so the result alone does not
			// show whether decryption took place.
			return Encoding.UTF8.GetString(RC4.Decrypt(data, pass));
		}

		// 圧縮された本文の展開 ( Base64 -> gzip展開 -> UTF-8 )
		public static string DeCompression(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			// Unlike decryption, non-Base64 input is not caught here, and Convert.FromBase64String
			// throws FormatException to the caller.
			byte[] data = Convert.FromBase64String(text.Trim());
			using (MemoryStream src = new MemoryStream(data))
			using (GZipStream gzip = new GZipStream(src, CompressionMode.Decompress))
			using (MemoryStream dst = new MemoryStream())
			{
				// The whole decompressed body is read into memory before UTF-8 decoding; data that
				// is not valid gzip throws from this read.
				gzip.CopyTo(dst);
				return Encoding.UTF8.GetString(dst.ToArray());
			}
		}
	}
}
