using System.Collections.Generic;
using Common;

/// <summary>
/// バトルコックピット
/// </summary>
public partial class GameBattleCockpitManager : GameCockpitManager
{
	/// <summary>
	/// 元テクスチャサイズ.
	/// </summary>
	const float ORIGINAL_TEXTURE_SIZE = 512f;

	/// <summary>
	/// 元切り抜き具合データ.
	/// </summary>
	const float ORIGINAL_TRIMING_WIDTH = 213f / ORIGINAL_TEXTURE_SIZE;

	/// <summary>
	/// Seconds the battle-start and swap-in speech stays up before it leaves by itself; a touch on
	/// the screen ends the wait early.
	/// </summary>
	const float WORD_TIMER = 3.0f;

	// コックピットのタイプ変更テーブル.
	private Dictionary<GameCockpitManager.CockpitType, GameBattleCockpitManager.BattleCockpitType> typeChangeTbl;

	/// <summary>
	/// Cached target-panel state, so the name, element icon and HP bar are only rewritten when the
	/// unit or its HP actually changes.
	/// </summary>
	private struct TargetInfoState
	{
		public INetReqQuests_decideQuest.SBattleUnit unit;
		public int hp;
		public UILabel targetName;
		public UISprite hpBar;
		/// <summary>
		/// hp starts at -1 so that the first HP read, 0 included, counts as a change and draws the
		/// bar.
		/// </summary>
		public static TargetInfoState DEFAULT = new TargetInfoState()
		{
			hp = -1,
		};
	}

	/// <summary>
	/// Counts last written to each drop label; a label's text is only rebuilt when its animated
	/// count moves away from this value.
	/// </summary>
	private struct GimmickCountState
	{
		public int moneyDispCount;
		public int foodDispCount;
		public int materialyDispCount;
		public int unitDispCount;
		public UILabel moneyCount;
		public UILabel foodCount;
		public UILabel materialCount;
		public UILabel unitCount;
		/// <summary>
		/// -1 can never equal a real count after clamping, so the first UpdateGimmickCount writes
		/// all four labels, zeros included.
		/// </summary>
		public static GimmickCountState DEFAULT = new GimmickCountState()
		{
			moneyDispCount = -1,
			foodDispCount = -1,
			materialyDispCount = -1,
			unitDispCount = -1,
		};
	}

	/// <summary>
	/// Each value doubles as an index into objName and m_cockpitObjBase, so the order here must
	/// match objName entry for entry.
	/// </summary>
	public enum BattleCockpitType
	{
		NONE = -1,

		COCKPIT = 0,						//コックピット
		COMBO,								//コンボ
		CRITICAL,							//クリティカル
		GUARD,								//ガード
		MISS,								//ミス
		DAMAGE,								//ダメージ
		TARGET_LOCK,						//ターゲットロック
		TARGET_NAME,						//ターゲット名前
		TARGET_ELEMENT,						//ターゲット属性
		TARGET_HP,							//ターゲットHP
		DROP_LIST_ANCHOR,					//ドロップリストの親
		DROP_LIST,							//ドロップリスト
		MONEY_ICON,							//ドロップリストのお金
		FOOD_ICON,							//ドロップリストの食料
		MATERIAL_ICON,						//ドロップリストの素材
		UNIT_ICON,							//ドロップリストの遺魂
		MONEY_COUNT,						//お金表示
		FOOD_COUNT,							//食料表示
		MATERIAL_COUNT,						//素材表示
		UNIT_COUNT,							//遺魂表示
		CLEAR,								//「CLEAR」
		LOSE,								//「LOSE...」
		WARNING,							//警告画面
		SKILL_EXPLAIN,						//スキルの説明窓
		SKILL_NAME,							//スキル窓の名前
		SKILL_LV,							//スキル窓のレベル
		SKILL_COMMENT,						//スキル窓の効果説明
		CONDITION_ICON,						//状態異常バルーンのiconSprite
		SKILL_GUIDE,						//「DS&GD」ガイド
		SKILL_GUIDE_DS,						//「DS」ガイド
		SKILL_GUIDE_GD,						//「GD」ガイド
		/// <summary>
		/// Template for the party buttons: Setup clones it once per party slot and then hides it.
		/// </summary>
		CHARA_BASE,							//使役獣ボタン
		/// <summary>
		/// CHARA_1 to CHARA_5 must stay consecutive, because Setup reaches slot i as CHARA_1 + i.
		/// </summary>
		CHARA_1,							//使役獣ボタン1
		CHARA_2,							//使役獣ボタン2
		CHARA_3,							//使役獣ボタン3
		CHARA_4,							//使役獣ボタン4
		CHARA_5,							//使役獣ボタン5
		/// <summary>
		/// The CUT_IN_CHAIN2 to CUT_IN_CHAIN5 entries below must stay consecutive, because
		/// DispCutInChain reaches them as CUT_IN_CHAIN2 + (count - 2).
		/// </summary>
		CUT_IN_BACK_ROOT,					//カットバック用root
		CUT_IN_BACK,						//カットバック用黒背景
		CUT_IN_SE_ROOT,						//カットイン効果音用root
		CUT_IN_CHAIN_ROOT,					//カットイン連携エフェクト用root
		CUT_IN_CHAIN2,						//カットイン連携エフェクト2
		CUT_IN_CHAIN3,						//カットイン連携エフェクト3
		CUT_IN_CHAIN4,						//カットイン連携エフェクト4
		CUT_IN_CHAIN5,						//カットイン連携エフェクト5
		MENU,								//メニューボタン
		ELEGUIDE,							//属性ガイドボタン
		ITEM_DIALOG,						//アイテムダイアログ
		ITEM_ICON,							//アイテムアイコン
		ITEM_NAME,							//アイテム名
		ITEM_DESCRIPTION,					//アイテム説明文
		ITEM,								//アイテム画面開いたとき表示するオブジェクト
		PLAYER_CONDITION,					//プレイヤー用状態異常アイコン
		ENEMY_CONDITION,					//敵用状態異常アイコン
		BLACK_BG,							//黒背景
		ITEM_BLACK_BG,						//アイテム画面時の黒背景
		ITEM_OPEN,							//アイテム画面開くボタン
		ITEM_CLOSE,							//アイテム画面閉じるボタン

		/// <summary>
		/// Template for the item buttons; ITEM_1 to ITEM_5 must stay consecutive, because Setup
		/// reaches them as ITEM_1 + i.
		/// </summary>
		ITEM_BASE,							//アイテムベース
		ITEM_1,								//アイテムボタン1
		ITEM_2,								//アイテムボタン2
		ITEM_3,								//アイテムボタン3
		ITEM_4,								//アイテムボタン4
		ITEM_5,								//アイテムボタン5
		ENEMY_SKILL,						//敵スキル表示用オブジェクト

		MVP_CHARA,							//クリア時のMVPキャラ画像
		MVP_CHARA_TEXTURE,					//↑のテクスチャ
		BOSS_CHARA,							//ボス登場カットインのキャラ画像
		BOSS_CHARA_TEXTURE,					//↑のテクスチャ
		BOSS_WINDOW_1,						//ボスの台詞窓
		BOSS_TEXT_1,						//↑の台詞
		BOSS_WINDOW_2,						//ボスの台詞窓(小)
		BOSS_TEXT_2,						//↑の台詞
		SCREEN_TOUCH,						//カットインなどでタッチを受け取る画面全体ボタン

		BOTTOM_ANCHOR,						//画面下のアンカー
		TOUCH_TEXT,							//タッチを促すテキスト
		COMBO_PLAYER_ROOT,					//コンボを表示するためのルート
		HEART,								//ハート
		PLAYER_CUT,							//バトル開始時のカットイン
		PLAYER_CUT_TEXTURE,					//↑の画像
		AUTO_BUTTON,						//オートボタン

		SKILL01_NAME_PLATE_ROOT,			//スキル01時のスキル名前板用オブジェクトルート.
		SKILL01_NAME_PLATE,					//スキル01時のスキル名前板用オブジェクト.
		SKILL01_NAME_PLATE_TEXTURE,			//スキル01時のスキル名前板用オブジェクト用テクスチャ.
		SKILL01_NAME_PLATE_BG_TEXTURE,		//スキル01時のスキル名前板用背景オブジェクト用テクスチャ.
		SKILL01_NAME_PLATE_EFFECT_TEXTURE,	//スキル01時のスキル名前板用エフェクトオブジェクト用テクスチャ.

		SKILL02_NAME_PLATE_ROOT,			//スキル02時のスキル名前板用オブジェクトルート.
		SKILL02_NAME_PLATE,					//スキル02時のスキル名前板用オブジェクト.
		SKILL02_NAME_PLATE_TEXTURE,			//スキル02時のスキル名前板用オブジェクト用テクスチャ.
		SKILL02_NAME_PLATE_BG_TEXTURE,		//スキル02時のスキル名前板用背景オブジェクト用テクスチャ.
		SKILL02_NAME_PLATE_EFFECT_TEXTURE,	//スキル02時のスキル名前板用エフェクトオブジェクト用テクスチャ.

		SKILL03_NAME_PLATE_ROOT,			//スキル03時のスキル名前板用オブジェクトルート.
		SKILL03_NAME_PLATE,					//スキル03時のスキル名前板用オブジェクト.
		SKILL03_NAME_PLATE_TEXTURE,			//スキル03時のスキル名前板用オブジェクト用テクスチャ.
		SKILL03_NAME_PLATE_BG_TEXTURE,		//スキル03時のスキル名前板用背景オブジェクト用テクスチャ.
		SKILL03_NAME_PLATE_EFFECT_TEXTURE,	//スキル03時のスキル名前板用エフェクトオブジェクト用テクスチャ.

		SKILL04_NAME_PLATE_ROOT,			//スキル04時のスキル名前板用オブジェクトルート.
		SKILL04_NAME_PLATE,					//スキル04時のスキル名前板用オブジェクト.
		SKILL04_NAME_PLATE_TEXTURE,			//スキル04時のスキル名前板用オブジェクト用テクスチャ.
		SKILL04_NAME_PLATE_BG_TEXTURE,		//スキル04時のスキル名前板用背景オブジェクト用テクスチャ.
		SKILL04_NAME_PLATE_EFFECT_TEXTURE,	//スキル04時のスキル名前板用エフェクトオブジェクト用テクスチャ.

		RAID_ROOT,							//レイドバトルの時だけ存在しているオブジェクトのルート.
		TIME_UP_ROOT,						//「タイム　アップ」時にオンになるアニメのルート.
		TIME_UP_ANIM,						//↑のアニメをつけているオブジェクト.
		RAID_BLACK_BG,						//レイドバトルの時のブラックバックオブジェクト.
		RAID_LOSE_BG,						//レイドバトルの時のムービー背景オブジェクト.

		BATTLE_TALK_ROOT,					//バトルトーク用オブジェクト.
		BATTLE_TALK_SKIP_ROOT,				//バトルトーク用スキップルート.
		BATTLE_TALK_SKIP_TEXT,				//バトルトーク用スキップテキスト.
		BATTLE_TALK_LEFT_ROOT,				//バトルトーク用左テキストルート.
		BATTLE_TALK_LEFT_ICON_ROOT,			//バトルトーク用左アイコンルート.
		BATTLE_TALK_LEFT_ICON_IMAGE,		//バトルトーク用左アイコンイメージ.
		BATTLE_TALK_LEFT_BALLON_ROOT,		//バトルトーク用左ふき出しルート.
		BATTLE_TALK_LEFT_BALLON_TEXT,		//バトルトーク用左ふき出しテキスト.
		BATTLE_TALK_LEFT_BALLON_NEXT,		//バトルトーク用左ふき出し三角.
		BATTLE_TALK_LEFT_BALLON_CHARA_NAME,	//バトルトーク用左キャラネーム.
		BATTLE_TALK_RIGHT_ROOT,				//バトルトーク用右テキストルート.
		BATTLE_TALK_RIGHT_ICON_ROOT,		//バトルトーク用右アイコンルート.
		BATTLE_TALK_RIGHT_ICON_IMAGE,		//バトルトーク用右アイコンイメージ.
		BATTLE_TALK_RIGHT_BALLON_ROOT,		//バトルトーク用右ふき出しルート.
		BATTLE_TALK_RIGHT_BALLON_TEXT,		//バトルトーク用右ふき出しテキスト.
		BATTLE_TALK_RIGHT_BALLON_NEXT,		//バトルトーク用右ふき出し三角.
		BATTLE_TALK_RIGHT_BALLON_CHARA_NAME,//バトルトーク用右キャラネーム.

		/// <summary>
		/// COMBI_CUTIN_SP_EFF_01 to COMBI_CUTIN_SP_EFF_16 must stay consecutive, because
		/// VisibleCombiCutin walks them with type++.
		/// </summary>
		COMBI_CUTIN_TOP,					// 合体魔法カットイン.
		COMBI_CUTIN_L,						// 合体魔法キャラ左画像.
		COMBI_CUTIN_R,						// 合体魔法キャラ右画像.
		COMBI_CUTIN_SP_EFF_01,				// 合体魔法エフェクト01.
		COMBI_CUTIN_SP_EFF_02,				// 合体魔法エフェクト02.
		COMBI_CUTIN_SP_EFF_03,				// 合体魔法エフェクト03.
		COMBI_CUTIN_SP_EFF_04,				// 合体魔法エフェクト04.
		COMBI_CUTIN_SP_EFF_05,				// 合体魔法エフェクト05.
		COMBI_CUTIN_SP_EFF_06,				// 合体魔法エフェクト06.
		COMBI_CUTIN_SP_EFF_07,				// 合体魔法エフェクト07.
		COMBI_CUTIN_SP_EFF_08,				// 合体魔法エフェクト08.
		COMBI_CUTIN_SP_EFF_09,				// 合体魔法エフェクト09.
		COMBI_CUTIN_SP_EFF_10,				// 合体魔法エフェクト10.
		COMBI_CUTIN_SP_EFF_11,				// 合体魔法エフェクト11.
		COMBI_CUTIN_SP_EFF_12,				// 合体魔法エフェクト12.
		COMBI_CUTIN_SP_EFF_13,				// 合体魔法エフェクト13.
		COMBI_CUTIN_SP_EFF_14,				// 合体魔法エフェクト14.
		COMBI_CUTIN_SP_EFF_15,				// 合体魔法エフェクト15.
		COMBI_CUTIN_SP_EFF_16,				// 合体魔法エフェクト16.

		/// <summary>
		/// Count of entries; it must equal objName.Length.
		/// </summary>
		MAX,								// 最大.
	};

	private GimmickCountState m_gimmickCountState = GimmickCountState.DEFAULT;

	/// <summary>
	/// The order of these values is the index passed to getDownLoadResourceName, so inserting or
	/// reordering entries changes which texture each one loads.
	/// </summary>
	public enum ESkillNamePlate
	{
		MOTHER_CATASTROPHE,			// 木人の災禍.
		ASSAULT_HUNT,				// 猛女強襲.
		SUN_FLOWER,					// サン・フラワー.
		JITUZO_BUNSHIN,				// 地蔵分身.
		RELIGHT_LIGHT,				// リリィト・ライト.
		DESTROY_FIVE_ELEMENT,		// 五行相剋撃破.
		RAITEI_NO_TETTSUI,			// 雷呈の轍.
		SEIMEI_NO_SYOUKA,			// 生命の焼火.
		INORI_NO_SEIKA,				// 祈りの聖火.
		SENRITSU_NO_MUCHI,			// 旋律の鞭.
		INUTSU_NA_ZOUO,				// 乾坤ナ造桜.
		RENGOKU_HAKAN,				// 煉獄牌拳.
		CAOS_STREAK,				// カオス・ストリーク.
		CRYSTAL_BREAKER,			// クリスタル・ブレイカー.
		SPIRAL_JAIL,				// スパイラル・ジェイル.
		UNLIMITED_ARROW,			// アンリミテッド・アロー.
		LOVE_OF_LOVE,				// ラブ・オブ・ザ・ラヴ.
		GLORIOUS_SWORD,				// 栄華の貫徹.
		FULL_OVER_POWER,			// 木人の災禍(天蓄).
		RENGOKU_HAKAN_2,			// 煉獄牌拳(孫娘).
		CAOS_STREAK_2,				// カオス・ストリーク(孫娘).
		BAD_RUDE_SWORD,				// 奴凧の切味.
		FLASH_RUSH,					// フラッシュ・ラッシュ.
	};
}
