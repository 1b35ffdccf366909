//-----------------------------------------------------
// ゲームの定義
//-----------------------------------------------------
public class GameDefine
{
	// キャラのレアリティ
	public enum eCharaRare
	{
		/// <summary>
		/// Rare1 is set to 1, so each later member is one higher and Rare6 is 6.
		/// </summary>
		Rare1 = 1,
		Rare2,
		Rare3,
		Rare4,
		Rare5,
		Rare6,
	}

	// イベントスクリプトの種類 ( イベントフラグの種類番号 )
	public enum eEventCategoryType
	{
		/// <summary>
		/// Its number is taken from GameManager.eEventType.SubPrologue, so the two enums share this
		/// value.
		/// </summary>
		STORY = (int)GameManager.eEventType.SubPrologue,	// サブストーリー
	}

	// レイヤー
	public enum eLAYER
	{
		TOUCH_PANEL = 13,		// タッチを受けるUI
	}
}
