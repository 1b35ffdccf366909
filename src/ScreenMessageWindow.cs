/// <summary>
/// 画面のメッセージウィンドウ. 入力は InputReceiveParam.eId.MessageWindow で届く.
/// </summary>
public class ScreenMessageWindow
{
	public enum eButtonLocalId
	{
		CompleteMessage = 1,	// 文章を最後まで表示し終えた
	}
}
