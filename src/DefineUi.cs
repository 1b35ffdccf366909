// シーンパターン名からオブジェクトネームの定義を行う
public static class DefineUi
{
	// Ui00コンポネント
	public	static readonly string[] szUi00DialogObjectName = new string[]{
		"Anchor",
		"UI_Common_win_00",
		"Button",
		"UI_00_text_bar",
		"UI_fade_half",
		"long_text_Button",
		"icon_logbo",
		"banner_logbo",
	};
	/// <summary>
	/// Nineteen names for the unit plate, starting with "Anchor" like szUi00DialogObjectName above.
	/// Being static readonly fixes only the array reference. Any code can still overwrite an
	/// element, and every reader of the array then sees the change.
	/// </summary>
	public	static readonly string[] szUi00UnitObjectName = new string[]{
		"Anchor",
		"UI_unit",
		"UI_unit_plate_ef",
		"UI_unit_000",
		"UI_unit_plate_01_bg",
		"UI_unit_plate_01",
		"unit_obi",
		"rarity_icon",
		"unit_text",
		"item_text_02",
		"lv_text",
		"item_text_01",
		"text_new",
		"UI_unit_sohbi_mark",
		"UI_unit_okiniiri_mark",
		"UI_unit_tone",
		"bach_mark",
		"ranking-buff",
		"chara-card_type",
	};

	// Ui02コンポネント
	public	static readonly string[] szUi02ObjectName = new string[]{
		"Anchor",
		"UI_download_win_01",
		"UI_download_win_text_head_01",
		"UI_download_win_text_head_02",
		"UI_download_win_text_body",
		"UI_download_font_01",
		"UI_download_chara_01",
		"UI_download_gage",
		"UI_download_button_big",
		"hork-anime",
		"touchscreen",
		"UI_download_bg",
		"UI_download_gage_02",
		"UI_download_text_01",
		"hork1",
		"hork2",
		"hork3",
		"UI_tsushin_text",
	};
	// Ui03コンポネント
	public	static readonly string[] szUi03SortDialogObjectName = new string[]{
		"Anchor",
		"UI_03_sort",
		"UI_sort_button_01",
		"UI_sort_button_02",
		"UI_sort_button_03",
		"UI_sort_button_04",
		"UI_sort_button_05",
		"UI_sort_button_06",
		"UI_sort_button_07",
		"UI_sort_button_08",
		"UI_sort_button_09",
		"UI_sort_button_10",
		"UI_sort_button_11",
		"sort_button_01_text",
		"sort_button_02_text",
		"sort_button_03_text",
		"sort_button_04_text",
		"sort_button_05_text",
		"sort_button_06_text",
		"sort_button_07_text",
		"sort_button_08_text",
		"sort_button_09_text",
		"sort_button_10_text",
		"sort_button_11_text",
	};
	/// <summary>
	/// Equipment variant of the sort dialog, with root "UI_10_sort", fourteen buttons instead of
	/// eleven, and text names with a "sort10_" prefix. Its button names repeat those in
	/// szUi03SortDialogObjectName at the same positions, from index 2 onward. The two arrays can
	/// therefore give the same name for the same index, and only the array chosen tells them apart.
	/// </summary>
	public	static readonly string[] szUi03EquipSortDialogObjectName = new string[] {
		"Anchor",
		"UI_10_sort",
		"UI_sort_button_01",
		"UI_sort_button_02",
		"UI_sort_button_03",
		"UI_sort_button_04",
		"UI_sort_button_05",
		"UI_sort_button_06",
		"UI_sort_button_07",
		"UI_sort_button_08",
		"UI_sort_button_09",
		"UI_sort_button_10",
		"UI_sort_button_11",
		"UI_sort_button_12",
		"UI_sort_button_13",
		"UI_sort_button_14",
		"sort10_button_01_text",
		"sort10_button_02_text",
		"sort10_button_03_text",
		"sort10_button_04_text",
		"sort10_button_05_text",
		"sort10_button_06_text",
		"sort10_button_07_text",
		"sort10_button_08_text",
		"sort10_button_09_text",
		"sort10_button_10_text",
		"sort10_button_11_text",
		"sort10_button_12_text",
		"sort10_button_13_text",
		"sort10_button_14_text",
	};
	// Ui04コンポネント
	public	static readonly string[] szUi04ObjectName = new string[]{
		"back",
		"menu",
		"event-banner",
		"chara1",
		"chara2",
		"chara3",
		"chara4",
		"tag-dancho",
		"chara-pic",
		"gift",
	};

	// Ui06コンポネント
	public	static readonly string[] szUi06ObjectName = new string[]{
		"Chapter",
		"Dropping",
		"Cpmission",
		"Dpmission",
		"Frselect",
		"Check",
		"UI_07_Lquest_choice",
		"UI_07_Lquest_cpmission",
		"Quest_Select",
		"Side_Story",
		"Ssmission",
	};

	// Ui08コンポネント
	public	static readonly string[] szUi08ObjectName = new string[]{
		"common_main",
		"common_sub",
		"result",
		"lv_up_main",
		"lv_up_sub",
		"bonus",
		"kakutoku_sozai",
		"kakutoku_chara",
		"review",
		"event-result",
	};

	// Ui09コンポネント
	public	static readonly string[] szUi09ObjectName = new string[]{
		"chara_top",
		"chara_ichiran",
		"party_hensei",
		"chara_sale",
		"kyouka_tanren",
		"shinka_tanren",
		"tanren_seikou",
		"UI_10_equip_Root",	//!< 装備リスト
	};

	// Ui12コンポネント
	public	static readonly string[] szUi12ObjectName = new string[]{
		"Top",
		"Check-Normal",
		"Check-Rare",
		"Check_Box",
		"Movie",
		"Result",
		"Result",
		"Movie-drop",
	};
	/// <summary>
	/// Single entry kept apart from szUi12ObjectName, which itself lists "Result" twice. A search
	/// by name in that array with Array.IndexOf finds only the first of those two positions.
	/// </summary>
	public	static readonly string[] szUi12BgObjectName = new string[]{
		"bg",
	};
	// Ui15コンポネント
	public	static readonly string[] szUi15ObjectName = new string[]{
		"survival",
		"common_sub",
		"result",
		"event-result",
		"lv_up_main",
		"lv_up_sub",
		"bonus",
		"window",
		"raid_result",
	};
	// Ui16コンポネント
	public	static readonly string[] szUi16ObjectName = new string[]{
		"top",
		"opponent",
		"check",
		"event-top",
		"raid-top",
		"raid-top-list",
		"raid_news",
		"Check-raid",
		"Frselect-raid",
		"raid-select",
	};
	// Ui17コンポネント
	public	static readonly string[] szUi17ObjectName = new string[]{
		"shop_top",
		"Anchor",
		"shop_top",
		"shop_top",
		"shop_top",
		"shop_top",
		"shop_top",
	};
	// Ui18コンポネント
	public	static readonly string[] szUi18ObjectName = new string[]{
		"friend_top",
		"friend_list",
		"friend_apply",
		"friend_search",
	};
	// Ui19コンポネント
	public	static readonly string[] szUi19ObjectName = new string[]{
		"menu_midasi",
		"UI_19_menutop",
		"UI_19_playerinfo",
		"UI_19_senseki",
		"UI_19_pictorial_chara",
		"UI_19_pictorial_equip",
		"UI_19_pictorial_item",
	};

	/// <summary>
	/// Fourteen entries but only two distinct names: positions 1 and 2 hold "UI_13_sub_Root" and
	/// every other position holds "UI_13_main_Root". Several positions therefore name the same
	/// object, and Array.IndexOf by name can only return 0 or 1. In the same way, szUi17ObjectName
	/// above repeats "shop_top" at six of its seven positions.
	/// </summary>
	public	static readonly string[] szUi13ObjectName = new string[]{
		"UI_13_main_Root",
		"UI_13_sub_Root",
		"UI_13_sub_Root",
		"UI_13_main_Root",
		"UI_13_main_Root",
		"UI_13_main_Root",
		"UI_13_main_Root",
		"UI_13_main_Root",
		"UI_13_main_Root",
		"UI_13_main_Root",
		"UI_13_main_Root",
		"UI_13_main_Root",
		"UI_13_main_Root",
		"UI_13_main_Root",
	};
};
