/// 通信の定義
public static class NetDefines
{
	/// APIのURLの頭(この後ろに "コントローラ/アクション" を付ける)
	public const string C_REQ_URL_HEAD = "http://production.game-server.example/Server/v13010/";
}
