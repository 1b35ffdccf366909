/// <summary>
/// Compile-time constants for the game, event and asset-download servers, web view pages, a version
/// segment and a test user id. The combined URL strings are literals, not built from SERVER_ADDR or
/// VERSION, so changing one constant leaves the others unchanged.
/// </summary>
internal struct debug
{
	public const string URL_VH = "production";

	public const string SERVER_ADDR = "http://production.game-server.example/";

	public const string EVENT_SERVER_ADDR = "http://production-event.game-server.example/";

	public const string TEST_USER_ID = "8492";

	public const string VERSION = "v13010";

	public const string URL_BASE = "http://production.game-server.example/Server/v13010/";

	public const string EVENT_URL_BASE = "http://production-event.game-server.example/Server/v13010/";

	public const string SERVER_HTML_ADDR = "http://production.game-server.example/Server/WebView/index.html";

	public const string EVENT_SERVER_HTML_ADDR = "http://production-event.game-server.example/Server/v13010/Server/WebView/index.html";

	public const string URL_DATA_HOST = "http://production-assets-cdn.game-server.example/";

	public const string URL_DATA = "http://production-assets-cdn.game-server.example/DownloadData";
}
