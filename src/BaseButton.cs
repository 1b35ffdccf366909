/// <summary>
/// ボタンの項目イベント. ローカルIDで届く.
/// </summary>
public class BaseButton
{
	public enum eItemEvent
	{
		Local3 = 3,
	}
}
