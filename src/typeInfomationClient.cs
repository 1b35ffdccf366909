/// <summary>
/// アプリバージョンのレスポンス
/// </summary>
public class AppVersionResponse
{
	public int app_version;
}

/// <summary>
/// OAuthトークン取得の結果
/// </summary>
internal class FetchTokenResponse
{
	/// <summary>
	/// The session_id here and in SendVerifierResponse is filled by the JSON mapper from a key of
	/// the same name.
	/// </summary>
	public string oauth_token;
	public string oauth_token_secret;
	public string session_id;
	public uint uc;
}

/// <summary>
/// OAuthベリファイの結果
/// </summary>
internal class SendVerifierResponse
{
	public string session_id;
}
