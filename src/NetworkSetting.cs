/// イベント用サーバ(レイドの広場同期)の接続先
public static class NetworkSetting
{
	/// URLの頭(この後ろに "コントローラ/アクション" を付ける)
	public const string gameWebAPIURL = NetworkManager.EVENT_URL_BASE;

	/// レスポンスの署名キー。null なら NetworkManager の署名キーで確かめる
	public const string gameWebAPIKey = null;
}
