/// <summary>
/// ボタンのイベント. web-viewヘッダーの閉じるボタンのように, 画面のボタン(eButtonUniqueId)とは別のIDで届くもの.
/// </summary>
public class ObjectButton
{
	public enum eButtonEvent
	{
		ButtonPositiveDown = eButtonUniqueId._Max + 1,	// どの画面のボタンにも無いID
	}
}
