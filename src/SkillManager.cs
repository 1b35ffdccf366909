//------------------------------------------------------------------------------
/// <remarks>
/// 技アイコンの入力
/// </remarks>
//------------------------------------------------------------------------------
public static class SkillManager
{
	/// <summary>
	/// 技アイコンから送られるメッセージID（InputReceiveParam.iId_）
	/// </summary>
	public enum eMessageSkillIcon
	{
		/// <summary>
		/// Compared with the integer iId_ of incoming icon messages; any other value has no named
		/// member here.
		/// </summary>
		NoneShortcutSelect	= 1,	///< ショートカット無しの選択（システムボタンと同じID）
	}
}
