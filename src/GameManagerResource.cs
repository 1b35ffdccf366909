/// <summary>
/// GameManager : ダウンロードリソースとイベントスクリプトの名前.
/// </summary>
public static partial class GameManager
{
	/// <summary>
	/// ダウンロードするリソースの種類.
	/// </summary>
	public enum eDownLoadResourceType
	{
		/// <summary>
		/// Each member's integer value is the index into downLoadResourceFormat_, so members must
		/// stay in the same order as that array. _Max must stay last, and a new type needs its
		/// format string at the same position.
		/// </summary>
		UI_CharaUnitPng,			// ユニットアイコン
		UI_CharaBustUpPng,			// バストアップ
		UI_CharaFullPng,			// 全身
		UI_CharaVisitorPng,			// 来客
		UI_ItemPng,
		UI_EquipPng,
		UI_MoneyPng,
		UI_HawkPng,
		UI_DiamondPng,
		UI_FriendPng,
		UI_KeyPng,
		UI_MedalPng,
		UI_TicketItemPng,
		UI_ExtensionItemPng,
		UI_QuestionPng,
		UI_StarRarityPng,
		UI_UnitRarityPng,
		UI_UnitRarityPaperPng,
		UI_back_profile,
		Banner,
		QuestSelectBanner,
		EventQuestBanner,
		EventRaidBanner,
		EventRaidBossSearchBanner,
		EventRankingBanner,
		LimitedLoginBonusBanner,
		Gacha,
		SkillNamePlate,
		SkillNamePlateEffect,
		CharaModelPrefab,
		/// <summary>
		/// The format string for this type has no {0} placeholder, so getDownLoadResourceName
		/// returns the bare folder "Chara/Motion/" whatever number is passed, and the caller
		/// appends the motion name.
		/// </summary>
		CharaMotionAnim,			// フォルダ(後ろにモーション名を付ける)
		WeaponPrefab,
		StagePrefab,
		StageSkyPrefab,
		GimmicPrefab,
		/// <summary>
		/// Unlike the other types, movie names are padded to three digits: 7 becomes
		/// "Movie/Movie007.usm".
		/// </summary>
		Movie,
		/// <summary>
		/// _Max is the count of types, and getDownLoadResourceName uses it as the upper bound when
		/// checking input.
		/// </summary>
		_Max
	}

	/// <summary>
	/// eDownLoadResourceType ごとのリソース名({0}に番号).
	/// </summary>
	static readonly string[] downLoadResourceFormat_ = new string[] {
		"UI_Image/Chara/Unit/UI_chara_unit_{0:D5}",				// UI_CharaUnitPng
		"UI_Image/Chara/BustUp/UI_chara_bustup_{0:D5}",			// UI_CharaBustUpPng
		"UI_Image/Chara/Full/UI_chara_full_{0:D5}",				// UI_CharaFullPng
		"UI_Image/Chara/Visitor/UI_chara_visitor_{0:D5}",		// UI_CharaVisitorPng
		"UI_Image/Item/UI_item_{0:D5}",							// UI_ItemPng
		"UI_Image/Equip/UI_equip_{0:D5}",						// UI_EquipPng
		"UI_Image/Icon/UI_money_{0:D5}",						// UI_MoneyPng
		"UI_Image/Icon/UI_hawk_{0:D5}",							// UI_HawkPng
		"UI_Image/Icon/UI_diamond_{0:D5}",						// UI_DiamondPng
		"UI_Image/Icon/UI_friend_{0:D5}",						// UI_FriendPng
		"UI_Image/Icon/UI_key_{0:D5}",							// UI_KeyPng
		"UI_Image/Icon/UI_medal_{0:D5}",						// UI_MedalPng
		"UI_Image/Icon/UI_ticket_{0:D5}",						// UI_TicketItemPng
		"UI_Image/Icon/UI_extension_{0:D5}",					// UI_ExtensionItemPng
		"UI_Image/Icon/UI_question_{0:D5}",						// UI_QuestionPng
		"UI_Image/Icon/UI_star_rarity_{0:D5}",					// UI_StarRarityPng
		"UI_Image/Icon/UI_unit_rarity_{0:D5}",					// UI_UnitRarityPng
		"UI_Image/Icon/UI_unit_rarity_paper_{0:D5}",			// UI_UnitRarityPaperPng
		"UI_Image/Back/UI_back_profile_{0:D5}",					// UI_back_profile
		"UI_Image/Banner/UI_banner_{0:D5}",						// Banner
		"UI_Image/Banner/UI_banner_quest_{0:D5}",				// QuestSelectBanner
		"UI_Image/Banner/UI_banner_event_quest_{0:D5}",			// EventQuestBanner
		"UI_Image/Banner/UI_banner_event_raid_{0:D5}",			// EventRaidBanner
		"UI_Image/Banner/UI_banner_event_raid_search_{0:D5}",	// EventRaidBossSearchBanner
		"UI_Image/Banner/UI_banner_event_ranking_{0:D5}",		// EventRankingBanner
		"UI_Image/Banner/UI_banner_limited_login_{0:D5}",		// LimitedLoginBonusBanner
		"UI_Image/Gacha/UI_gacha_{0:D5}",						// Gacha
		"UI_Image/SkillName/UI_skill_name_{0:D5}",				// SkillNamePlate
		"UI_Image/SkillName/UI_skill_name_ef_{0:D5}",			// SkillNamePlateEffect
		"Chara/Model/Chara{0:D5}",								// CharaModelPrefab
		"Chara/Motion/",										// CharaMotionAnim
		"Chara/Weapon/Weapon{0:D5}",							// WeaponPrefab
		"Stage/Stage{0:D5}",									// StagePrefab
		"Stage/Sky{0:D5}",										// StageSkyPrefab
		"Gimmick/Gimmick{0:D5}",								// GimmicPrefab
		"Movie/Movie{0:D3}.usm",								// Movie
	};

	/// <summary>
	/// ダウンロードリソースの名前.
	/// </summary>
	public static string getDownLoadResourceName(eDownLoadResourceType type, long no)
	{
		// An out-of-range type gives an empty string instead of an index exception.
		// GameResourceManager.Load treats an empty path as nothing to load.
		if (type < 0 || type >= eDownLoadResourceType._Max) {
			return string.Empty;
		}
		// D5 pads the number to at least five digits without truncating it. For UI_CharaUnitPng,
		// 12 gives "UI_Image/Chara/Unit/UI_chara_unit_00012" and 123456 gives "..._123456".
		return string.Format(downLoadResourceFormat_[(int)type], no);
	}

	/// <summary>
	/// イベントスクリプトの種類(イベントフラグのグループ番号と同じ).
	/// </summary>
	public enum eEventType
	{
		/// <summary>
		/// The numbers jump from 5 to 8, so 6 and 7 have no member and getEventToName builds their
		/// names with the generic fallback.
		/// </summary>
		MainPrologue	= 0,
		MainEpilogue	= 1,
		SubPrologue		= 2,
		SubEpilogue		= 3,
		EventPrologue	= 4,
		EventEpilogue	= 5,
		SidePrologue	= 8,
		SideEpilogue	= 9,
	}

	/// <summary>
	/// イベントスクリプトの名前(種類ごとの名前 + 番号).
	/// </summary>
	public static string getEventToName(long type, long subId)
	{
		// The long is cast straight to the enum, so any number without a matching case, including
		// 6 and 7, falls through to the generic name below.
		switch ((eEventType)type) {
		case eEventType.MainPrologue:	return string.Format("story_{0:D3}", subId);
		case eEventType.MainEpilogue:	return string.Format("story_{0:D3}_end", subId);
		case eEventType.SubPrologue:	return string.Format("sub_{0:D3}", subId);
		case eEventType.SubEpilogue:	return string.Format("sub_{0:D3}_end", subId);
		// Event scripts use two-digit padding, unlike the three digits used elsewhere: subId 3
		// gives "event03", and subId 123 gives "event123".
		case eEventType.EventPrologue:	return string.Format("event{0:D2}", subId);
		case eEventType.EventEpilogue:	return string.Format("event{0:D2}_end", subId);
		case eEventType.SidePrologue:	return string.Format("another_story_{0:D3}", subId);
		case eEventType.SideEpilogue:	return string.Format("another_story_{0:D3}_end", subId);
		}
		// This is the fallback for undeclared types. For example, type 6 with subId 7 gives
		// "event_6_007".
		return string.Format("event_{0}_{1:D3}", type, subId);
	}
}
