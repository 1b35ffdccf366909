/*
 * Defines the game's named integer constants: battle phases, cockpit modes, damage kinds, audio
 * cue sheets, resource kinds and IDs, message tables, UI object slots, manager and gimmick kinds,
 * HTTP statuses and server response codes. None of them hold state or need calls in any order.
 * Many enums end in a MAX or Max member whose value equals the count of the members before it, so
 * it can serve as a count or an exclusive loop bound. Some set explicit values to start numbered
 * ranges, and a few give two names the same value.
 */
using UnityEngine;

/// <summary>
/// Starts at 1, so the values run wait=1 to lonely=6, and default(BetPhase), which is 0, matches no
/// named member.
/// </summary>
enum BetPhase
{
	wait = 1,
	nomal,
	bet,
	shock,
	judge,
	lonely,
}

/// <summary>
/// Has no explicit values, so NORMAL is 0 and the default, and EVENT_TALK is 14.
/// </summary>
public enum CockpitMode
{
	NORMAL,
	ITEM,
	MENU,
	ONE_TALK,
	CLEAR,
	GAMEOVER,
	WORDS,
	SUPPORT,
	SUPPORT_NET,
	SUPPORT_WAIT,
	SUPPORT_GIVEUP,
	SUPPORT_GIVEUP_NET,
	SUPPORT_GIVEUP_WAIT,
	SUPPORT_GIVEUP_WINDOW,
	EVENT_TALK
}

public enum DamageEffectType
{
	EFFECT_COMBO,
	EFFECT_CRITICAL,
	EFFECT_GUARD,
	EFFECT_MISS
}

public enum DamageType
{
	DAMAGE_WEAK,
	DAMAGE_NORMAL,
	DAMAGE_STRONG,
	RECOVER_WEAK,
	RECOVER_NORMAL,
	RECOVER_STRONG,
	/// <summary>
	/// DAMAGE_TYPE_MAX is 6, the count of the three damage and three recover kinds before it, so a
	/// bound of DAMAGE_TYPE_MAX leaves out MISS (7), GUARD (8) and IMMUNE (9).
	/// </summary>
	DAMAGE_TYPE_MAX,
	MISS, GUARD, IMMUNE
}

public enum EAdx2CueSheetId
{
	BUILT_IN,
	BUILT_IN_BGM,
	BUILT_IN_VOICE,
	DOWNLOAD,
	DOWNLOAD_BGM,
	DOWNLOAD_VOICE,
	DOWNLOAD_BGM_Tutorial,
	DOWNLOAD_VOICE_Tutorial,
	DOWNLOAD_VOICE_Add,
	DOWNLOAD_VOICE_Add2,
	/// <summary>
	/// MAX is 10, the number of cue sheet IDs before it.
	/// </summary>
	MAX
}

public enum EAssetListType
{
	NORMAL,
	FILE_LIST
}

public enum EBgmResource
{
	/// <summary>
	/// MAX is the only member and is 0, so the count is zero and MAX is also the default value.
	/// </summary>
	MAX = 0
}

public enum EEffectResource
{
	EffectKirakira,
	EffectMagicCircle,
	/// <summary>
	/// Effect02001 is set to 2, which matches its implicit position after EffectKirakira=0 and
	/// EffectMagicCircle=1, so the sequence is unbroken.
	/// </summary>
	Effect02001 = 2,
	EffectEquipCreate,
	EffectEventStart,
	/// <summary>
	/// Effect04001 is set to 4, the same value as EffectEventStart, so both names share 4.
	/// Enum.ToString on 4 returns one of the two, and which one is not specified.
	/// </summary>
	Effect04001 = 4,
	Effect04002,
	Effect04003,
	Effect04004,
	Effect04005,
	Effect04006,
	Effect04007,
	Effect04008,
	Effect04009,
	Effect04010,
	Effect04011,
	Effect04012,
	/// <summary>
	/// After Effect04012 (15), values stay consecutive even where the name digits skip, so
	/// Effect04014 is 16, Effect04018 is 19, and Effect04059 ends at 58.
	/// </summary>
	Effect04014,
	Effect04015,
	Effect04016,
	Effect04018,
	Effect04020,
	Effect04022,
	Effect04023,
	Effect04024,
	Effect04025,
	Effect04026,
	Effect04027,
	Effect04028,
	Effect04029,
	Effect04030,
	Effect04031,
	Effect04032,
	Effect04033,
	Effect04034,
	Effect04035,
	Effect04036,
	Effect04037,
	Effect04038,
	Effect04039,
	Effect04040,
	Effect04041,
	Effect04042,
	Effect04043,
	Effect04044,
	Effect04045,
	Effect04046,
	Effect04047,
	Effect04048,
	Effect04049,
	Effect04050,
	Effect04051,
	Effect04052,
	Effect04053,
	Effect04054,
	Effect04055,
	Effect04056,
	Effect04057,
	Effect04058,
	Effect04059,
	EffectEventEnd,
	/// <summary>
	/// EffectEventEnd is 59 by position, so MAX=59 shares its value, and MAX counts the 59 values 0
	/// to 58.
	/// </summary>
	MAX = 59
}

public enum ELanguage
{
	JAPANESE,
	ENGLISH,
	FRENCH,
	ITALIAN,
	SPANISH,
	GERMAN,
	/// <summary>
	/// MAX is 6, the number of languages before it.
	/// </summary>
	MAX
}

public enum EMessageFormat
{
	TEXT,
	CODE,
	/// <summary>
	/// MAX is 2, counting TEXT and CODE.
	/// </summary>
	MAX
}

public enum EResourceDataType
{
	ASSET_BUNDLE,
	PREFAB,
	LUA,
	TEXTURE,
	TEXT,
	TEXT_NORMAL,
	ANIMATION_CLIP,
	SOUND,
	RAW,
	CPK,
	DIRECTORY,
	BINARY,
	WEBVIEW_BINARY,
	WEBVIEW_TEXT
}

public enum EResourceID
{
	CHARA_2D,
	CHARA_2D_S,
	MAP_3D,
	CHARA_3D,
	MESSAGE,
	BGM,
	SE,
	SCRIPT,
	UI,
	ETC,
	CHARA_BATTLE,
	ICON_ITEM,
	ICON_ETC,
	UI_ANIMATION,
	MAP_3D_BOSS,
	MAP_3D_LIGHT,
	EFFECT,
	MOVIE,
	BINDER
}

public enum EResourceLocation
{
	LOCAL,
	ASSET_LIST,
	OVER_RIDE
}

public enum EResourceMessage
{
	SYSTEM,
	/// <summary>
	/// START_AUTO is 1 and MYPAGE is set to 1, so the automatically numbered tables run from 1 up
	/// to END_AUTO, which is 61, and do not include it. That covers the 60 members MYPAGE through
	/// UNIT_CATEGORY_NAME.
	/// </summary>
	START_AUTO,
	MYPAGE = 1,
	BATTLE,
	TUTORIAL,
	SPECIES,
	SKILL_NAME,
	SKILL_DESCRIPTION,
	SKILL_RUBI,
	LEADER_SKILL_NAME,
	LEADER_SKILL_DESCRIPTION,
	STORY_NAME,
	EVENT_STORY_MASTERS,
	QUEST_NAME,
	QUEST_DESCRIPTION,
	QUEST_STORY_BONUS_TYPE_NAME,
	SIDE_STORY_MASTERS,
	BOSS_MSG,
	BASE_NEXT_LV_TEXT,
	SMITHY_NEXT_LV_TEXT,
	CHEMIST_NEXT_LV_TEXT,
	LOGIN_COMMENT,
	EQUIP_COLLECTION,
	ITEM_COLLECTION,
	EQUIPMENT_MASTERS,
	ITEM_MASTERS,
	EQUIP_EVOLVE_MASTERS,
	PRESENT,
	KEY_NAME,
	MISSION_TITLE,
	LIMITED_MISSION_TITLE,
	UNIT_VOICE_MASTERS,
	PLAYER_RECORD_PARAMS,
	PLAYER_RECORD_NAME,
	EFFECT_SE,
	UNIT_DATA_MASTERS,
	UNIT_REFERENCE_MASTERS,
	EVOLVE_UNIT_MASTERS,
	UNIT_EXP_MASTERS,
	UNIT_MODEL_DATA_MASTERS,
	UNIT_SIZE_MASTERS,
	UNIT_SAME_STRENGTHEN_MASTERS,
	LV_LIMIT_UP_MATERIAL_MASTERS,
	BOX_GACHA_MEDAL_NAME,
	BOX_GACHA_MEDAL_RGB,
	BOX_GACHA_MESSAGE,
	GACHA_UNIT_BEST_MESSAGE,
	GACHA_UNIT_BEST_MESSAGE_FONT_FRAME_RGB,
	CONDITION_PARAM_DATA,
	RECOVER_TICKET,
	BATTLE_TALK_START,
	BATTLE_TALK_BOSS_BEFORE,
	BATTLE_TALK_BOSS_AFTER,
	QUEST_CONDITION_MESSAGE,
	GACHA_NAME_MESSAGE,
	DEGREE_TITLE_MESSAGE,
	STORY_TYPE_MESSAGE,
	CONDITION_TURN_RECOVERY,
	EXTENSION_ITEM_NAME,
	UNIT_COMBINATION_MASTERS,
	UNIT_COMBINATION_CATEGORY_MASTERS,
	UNIT_CATEGORY_NAME,
	END_AUTO,
	/// <summary>
	/// Each block's start is set to the value its predecessor's end marker already has: END_AUTO,
	/// TUTORIAL_START, TUTORIAL_DATA_START and TUTORIAL_001_DATA are all 61. The end marker is
	/// therefore excluded from its own range.
	/// </summary>
	TUTORIAL_START = 61,
	TUTORIAL_DATA_START = 61,
	TUTORIAL_001_DATA = 61,
	TUTORIAL_002_DATA,
	TUTORIAL_003_DATA,
	TUTORIAL_004_DATA,
	TUTORIAL_005_DATA,
	TUTORIAL_006_DATA,
	TUTORIAL_007_DATA,
	TUTORIAL_008_DATA,
	TUTORIAL_009_DATA,
	TUTORIAL_010_DATA,
	TUTORIAL_011_DATA,
	TUTORIAL_012_DATA,
	TUTORIAL_013_DATA,
	TUTORIAL_014_DATA,
	TUTORIAL_015_DATA,
	TUTORIAL_016_DATA,
	TUTORIAL_017_DATA,
	TUTORIAL_018_DATA,
	TUTORIAL_019_DATA,
	/// <summary>
	/// TUTORIAL_DATA_END is 80, so the data block covers 61 to 79, which is 19 entries, one for
	/// each TUTORIAL_0nn_DATA member.
	/// </summary>
	TUTORIAL_DATA_END,
	TUTORIAL_TEXT_START = 80,
	TUTORIAL_001_TEXT = 80,
	TUTORIAL_002_TEXT,
	TUTORIAL_003_TEXT,
	TUTORIAL_004_TEXT,
	TUTORIAL_005_TEXT,
	TUTORIAL_006_TEXT,
	TUTORIAL_007_TEXT,
	TUTORIAL_008_TEXT,
	TUTORIAL_009_TEXT,
	TUTORIAL_010_TEXT,
	TUTORIAL_011_TEXT,
	TUTORIAL_012_TEXT,
	TUTORIAL_013_TEXT,
	TUTORIAL_014_TEXT,
	TUTORIAL_015_TEXT,
	TUTORIAL_016_TEXT,
	TUTORIAL_017_TEXT,
	TUTORIAL_018_TEXT,
	TUTORIAL_019_TEXT,
	/// <summary>
	/// TUTORIAL_END is 99, so the text block covers 80 to 98, again 19 entries, and
	/// TUTORIAL_nnn_TEXT is always TUTORIAL_nnn_DATA plus 19.
	/// </summary>
	TUTORIAL_END,
	/// <summary>
	/// The story block starts at 99 and includes every STORY, SUB, TUTORIAL, PUB, ARENA and
	/// ANOTHER_STORY member in one run.
	/// </summary>
	STORY_START = 99,
	STORY_001 = 99,
	STORY_002,
	STORY_003,
	STORY_004,
	STORY_005,
	STORY_006,
	STORY_007,
	STORY_008,
	STORY_009,
	STORY_010,
	STORY_011,
	STORY_012,
	STORY_013,
	STORY_014,
	STORY_015,
	STORY_016,
	STORY_017,
	STORY_018,
	STORY_019,
	STORY_020,
	STORY_021,
	STORY_022,
	STORY_023,
	STORY_024,
	STORY_025,
	STORY_026,
	STORY_027,
	STORY_028,
	STORY_029,
	STORY_030,
	STORY_031,
	STORY_032,
	STORY_033,
	STORY_034,
	STORY_035,
	STORY_036,
	STORY_037,
	STORY_038,
	STORY_039,
	STORY_040,
	STORY_041,
	STORY_042,
	STORY_043,
	STORY_044,
	STORY_045,
	STORY_046,
	STORY_047,
	STORY_048,
	STORY_049,
	STORY_050,
	STORY_051,
	STORY_052,
	STORY_053,
	SUB_001,
	SUB_002,
	SUB_003,
	SUB_004,
	SUB_005,
	TUTORIAL_001,
	TUTORIAL_002,
	TUTORIAL_003,
	TUTORIAL_004,
	TUTORIAL_005,
	PUB_001,
	PUB_002,
	PUB_003,
	PUB_004,
	PUB_005,
	PUB_006,
	PUB_007,
	PUB_008,
	PUB_009,
	PUB_010,
	PUB_011,
	PUB_012,
	PUB_013,
	PUB_014,
	PUB_015,
	PUB_016,
	PUB_017,
	PUB_018,
	PUB_019,
	ARENA_001,
	ARENA_002,
	ARENA_003,
	ARENA_004,
	ARENA_005,
	ARENA_006,
	ARENA_007,
	ARENA_008,
	ARENA_009,
	ARENA_010,
	ARENA_011,
	ARENA_012,
	ARENA_013,
	ARENA_014,
	ARENA_015,
	ARENA_016,
	ARENA_017,
	ARENA_018,
	ARENA_019,
	ANOTHER_STORY_001,
	ANOTHER_STORY_002,
	ANOTHER_STORY_003,
	ANOTHER_STORY_004,
	ANOTHER_STORY_005,
	ANOTHER_STORY_006,
	ANOTHER_STORY_007,
	ANOTHER_STORY_008,
	ANOTHER_STORY_009,
	ANOTHER_STORY_010,
	ANOTHER_STORY_011,
	ANOTHER_STORY_012,
	ANOTHER_STORY_013,
	ANOTHER_STORY_014,
	ANOTHER_STORY_015,
	ANOTHER_STORY_016,
	ANOTHER_STORY_201,
	ANOTHER_STORY_202,
	ANOTHER_STORY_203,
	ANOTHER_STORY_204,
	ANOTHER_STORY_205,
	ANOTHER_STORY_206,
	ANOTHER_STORY_207,
	ANOTHER_STORY_208,
	ANOTHER_STORY_209,
	ANOTHER_STORY_210,
	ANOTHER_STORY_211,
	ANOTHER_STORY_212,
	ANOTHER_STORY_213,
	ANOTHER_STORY_214,
	ANOTHER_STORY_215,
	ANOTHER_STORY_216,
	ANOTHER_STORY_217,
	ANOTHER_STORY_218,
	ANOTHER_STORY_219,
	ANOTHER_STORY_220,
	/// <summary>
	/// STORY_END is 236, so the story block covers 99 to 235, which is 137 entries. For example,
	/// STORY_053 is 151 and ANOTHER_STORY_220 is 235.
	/// </summary>
	STORY_END,
	TLK_START = 236,
	TLK_00001 = 236,
	TLK_00002,
	TLK_00003,
	TLK_00004,
	TLK_00005,
	TLK_00006,
	TLK_00007,
	TLK_00008,
	TLK_00009,
	TLK_00010,
	TLK_00011,
	TLK_00012,
	TLK_00013,
	TLK_00014,
	TLK_00015,
	TLK_00016,
	TLK_00017,
	TLK_00018,
	TLK_00019,
	TLK_00020,
	TLK_00021,
	TLK_00022,
	TLK_00023,
	TLK_00024,
	TLK_00025,
	TLK_00026,
	TLK_00027,
	TLK_00028,
	TLK_00029,
	TLK_00030,
	/// <summary>
	/// TLK_END is 266, so the talk block covers 236 to 265, the 30 members TLK_00001 to TLK_00030.
	/// </summary>
	TLK_END,
	/// <summary>
	/// EVENT01 is set to 266, the same value as TLK_END, and MAX follows at 267.
	/// </summary>
	EVENT01 = 266,
	MAX
}

public enum ESeResource
{
	/// <summary>
	/// Has the same shape as the BGM enum: MAX=0 is the only member.
	/// </summary>
	MAX = 0
}

public enum EUi00DialogObject
{
	DialogRoot,
	CommonWindow,
	Button,
	TextBox,
	FadeHalf,
	TradingAct,
	Icon,
	Banner,
	/// <summary>
	/// Max is 8, the number of dialog object slots.
	/// </summary>
	Max
}

public enum EUi00UnitObject
{
	UnitRoot,
	UnitIconRoot,
	IconPlateEffect,
	IconTexture,
	IconBg,
	IconFrame,
	IconMark,
	IconRarity,
	IconUpperText,
	IconUpperNumText,
	IconUnderText,
	IconUnderText2,
	IconNewText,
	IconEquip,
	IconFavorite,
	IconFilter,
	IconBadge,
	IconBoost,
	IconCardType,
	Max
}

public enum EUi02Object
{
	Root,
	Window,
	TextHead01,
	TextHead02,
	TextBody,
	DownloadText,
	Chara,
	Gage,
	ButtonBig,
	HorkAnime,
	TouchScreen,
	Bg,
	GageColor,
	Percentage,
	Hork1,
	Hork2,
	Hork3,
	WifiText,
	Max
}

public enum EUi03EquipSortDialogObject
{
	Root,
	Window,
	Button00,
	Button01,
	Button02,
	Button03,
	Button04,
	Button05,
	Button06,
	Button07,
	Button08,
	Button09,
	Button10,
	Button11,
	Button12,
	Button13,
	/// <summary>
	/// The buttons are 2 to 15 and the texts are 16 to 29, so Text k equals Button k plus 14, and
	/// Max is 30.
	/// </summary>
	Text00,
	Text01,
	Text02,
	Text03,
	Text04,
	Text05,
	Text06,
	Text07,
	Text08,
	Text09,
	Text10,
	Text11,
	Text12,
	Text13,
	Max
}

public enum EUi03SortDialogObject
{
	Root,
	Window,
	Button00,
	Button01,
	Button02,
	Button03,
	Button04,
	Button05,
	Button06,
	Button07,
	Button08,
	Button09,
	Button10,
	/// <summary>
	/// The buttons are 2 to 12 and the texts are 13 to 23, so Text k equals Button k plus 11, and
	/// Max is 24.
	/// </summary>
	Text00,
	Text01,
	Text02,
	Text03,
	Text04,
	Text05,
	Text06,
	Text07,
	Text08,
	Text09,
	Text10,
	Max
}

public enum EUi04Object
{
	Back,
	Menu,
	EventBanner,
	Chara1,
	Chara2,
	Chara3,
	Chara4,
	TagDancho,
	CharaPic,
	Present,
	Max
}

public enum EUi06Object
{
	Chapter,
	Dropping,
	Cpmission,
	Dpmission,
	Frselect,
	Check,
	EventTop,
	Lqmission,
	QuestSelect,
	SideStory,
	Ssmission,
	Max
}

public enum EUi08Object
{
	Common_Main,
	Common_Sub,
	Result,
	LevelUp_Main,
	LevelUp_Sub,
	Bonus,
	KakutokuSozai,
	KakutokuChara,
	Review,
	ResultPoint,
	Max
}

public enum EUi09Object
{
	Top,
	Summary,
	PartyEdit,
	Sale,
	Strengthening,
	Evolution,
	Synthetic,
	Equip,
	Max
}

public enum EUi11Object
{
	Strengthening,
	Evolution,
	Synthetic,
	Max
}

public enum EUi12BgObject
{
	Bg,
	Max
}

public enum EUi12Object
{
	Top,
	ConfirmNormal,
	ConfirmRare,
	ConfirmBox,
	EmissionDirect,
	ResultSingle,
	ResultContinuity,
	Movie,
	Max
}

public enum EUi13Object
{
	Top,
	Assistant,
	Strengthening,
	Cock,
	Craftsman,
	EquipList,
	EquipMake,
	EquipSynthesis,
	EquipSell,
	EquipEvolution,
	ItemList,
	ItemMake,
	ItemFormation,
	ItemSell,
	Max
}

public enum EUi15Object
{
	Survival,
	Common_Sub,
	Result,
	EventResult,
	LevelUp_Main,
	LevelUp_Sub,
	Bonus,
	Window,
	RaidResult,
	Max
}

public enum EUi16Object
{
	Top,
	EnemyList,
	Confirm,
	EventTop,
	RaidTop,
	RaidTopList,
	RaidNews,
	RaidConfirm,
	RaidFrendSelect,
	RaidSelect,
	Max
}

public enum EUi17Object
{
	Top,
	Anchor,
	StaminaRecover,
	CharacterExtension,
	ItemExtension,
	EquipmentExtension,
	/// <summary>
	/// Has no Max member; its seven values run from Top=0 to FightTicketRecover=6.
	/// </summary>
	FightTicketRecover
}

public enum EUi18Object
{
	FriendTop,
	FriendList,
	FriendApply,
	FriendSearch,
	Max
}

public enum EUi19Object
{
	Title,
	Top,
	PlayerInfo,
	Record,
	CharaBook,
	EquipBook,
	ItemBook,
	Max
}

public enum GameManagerType
{
	Chara,
	Gimmick,
	Stage,
	Cockpit,
	Damage,
	Effect,
	Pause,
	Resource,
	PlayMode,
	/// <summary>
	/// Max is 9, the number of manager kinds before it.
	/// </summary>
	Max
}

public enum GimmickType
{
	Money,
	Food,
	Material,
	Unit,
	Crystal,
	Heart,
	Treasure,
	/// <summary>
	/// Max is 7, the number of gimmick kinds before it.
	/// </summary>
	Max
}

public enum GuideType
{
	NONE,
	SKILL,
	GUARD
}

public enum HTTP_STATUS_CODE
{
	HTTP_200_OK = 200,
	/// <summary>
	/// The implicit members follow the explicit ones, so CREATED is 201, ACCEPTED is 202,
	/// UNAUTHORIZED is 401, NOT_FOUND is 404 and CONFLICT is 409. These match the standard HTTP
	/// codes. A cast int such as 302 has no name here.
	/// </summary>
	HTTP_201_CREATED,
	HTTP_202_ACCEPTED,
	HTTP_400_BAD_REQUEST = 400,
	HTTP_401_UNAUTHORIZED,
	HTTP_403_FORBIDDEN = 403,
	HTTP_404_NOT_FOUND,
	HTTP_408_REQUEST_TIMEOUT = 408,
	HTTP_409_CONFLICT,
	HTTP_500_INTERNAL_SERVER_ERROR = 500,
	HTTP_503_SERVICE_UNAVAILABLE = 503
}

/// <summary>
/// HasSymbolAndMatch is 3, which equals HasSymbol (1) OR HasMatch (2). The enum has no Flags
/// attribute and no member for 0.
/// </summary>
enum MatchState
{
	HasSymbol = 1,
	HasMatch = 2,
	HasSymbolAndMatch = 3
}

public enum NETWORK_RESPONSE_ID
{
	RESPONSE_OK = 0,
	/// <summary>
	/// Error codes are grouped by explicit bases. The first run climbs from 1000 to
	/// SRC_ERROR_QUEST_CONDITION at 1017.
	/// </summary>
	SRC_ERROR_UNKNOW = 1000,
	SRC_ERROR_VERSION,
	SRC_ERROR_SIGNATURE,
	SRC_ERROR_PARAMS,
	SRC_ERROR_PARAMS_UID,
	SRC_ERROR_MBGSDK,
	SRC_ERROR_CONNECT_DB,
	SRC_ERROR_QUEST_INVALID,
	SRC_ERROR_SHORTAGE,
	SRC_ERROR_SESSION,
	SRC_ERROR_CONNECT_SERVER,
	SRC_ERROR_NETWORK,
	SRC_ERROR_APP_INTERNAL,
	SRC_ERROR_CONNECT_PLATFORM,
	SRC_ERROR_INVALID_UNIQUE_KEY,
	SRC_ERROR_INVALID_PARAM,
	SRC_ERROR_SHOP_ITEM_INVALID,
	SRC_ERROR_QUEST_CONDITION,
	/// <summary>
	/// This run covers 1101 to 1106, ending at SRC_APP_ERROR_DECOMPRESSION.
	/// </summary>
	SRC_APP_ERROR_FETCH_TOKEN = 1101,
	SRC_APP_ERROR_SEND_VERIFIER,
	SRC_APP_ERROR_DATA_NULL,
	SRC_APP_ERROR_HEADER_JSON_MAPPER,
	SRC_APP_ERROR_TOKEN,
	SRC_APP_ERROR_DECOMPRESSION,
	SRC_ERROR_COMMON_DIALOG = 1200,
	/// <summary>
	/// The remaining runs are 2000 to 2002, 3000 to 3003 and 4000 to 4003.
	/// SRC_ERROR_AUTH_WAIT_AUTORETRY is set separately to 7000.
	/// </summary>
	SRC_DB_NORESOURCE = 2000,
	SRC_MAINTENANCE,
	SRC_ASSET_BUNDLES,
	SRC_ERROR_AUTHORIZE = 3000,
	SRC_ERROR_AUTHORIZE_RETRY,
	SRC_ERROR_AUTHORIZE_IMCOMPLETE,
	SRC_ERROR_AUTHORIZE_DEVICE,
	SRC_ERROR_TRANSACTION_CREATE = 4000,
	SRC_ERROR_TRANSACTION_OPEN,
	SRC_ERROR_TRANSACTION_CLOSE,
	SRC_ERROR_TRANSACTION_DB,
	SRC_ERROR_AUTH_WAIT_AUTORETRY = 7000
}
