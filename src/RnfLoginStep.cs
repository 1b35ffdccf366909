/// <summary>
/// ログイン処理のステップ
/// </summary>
internal enum RNFLOGINSTEP
{
	/// <summary>
	/// Two-step login state: INIT before work starts, RUN once it is under way.
	/// </summary>
	INIT = 0,
	RUN = 1,
}
