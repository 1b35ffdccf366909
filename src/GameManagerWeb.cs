/*
 * Turns web-view paths into in-game actions and opens Mobage screens. setWebViewMessageJump splits
 * the path into segments and dispatches on the first one: it starts SNS posting or Mobage
 * invitation, sets a gacha type, or sends a category change to the my-page screen through
 * jumpMyPage. It reports what happened as a WebViewMessageResult. The document-type classes all
 * give the same trading-act number to openMobageDocument, and getSnsAppPageUrl adds the SNS name
 * to the app page URL as a query parameter.
 */
using System;

/// <summary>
/// GameManager : web-view からの指示、Mobage の文書画面、SNS.
/// </summary>
public static partial class GameManager
{
	/// <summary>
	/// web-view から届いた指示の結果.
	/// </summary>
	public enum WebViewMessageResult
	{
		None,			// 特別な指示ではない
		Jump,			// 画面を移動した
		SNS,			// SNS投稿を始める
		MobageInvite,	// Mobageの招待を始める
	}

	/// <summary>
	/// Mobageの文書の種類(いずれも特定商取引法の表記).
	/// </summary>
	public static class eDOCUMENT_TYPE
	{
		/// <summary>
		/// eDOCUMENT_TYPE, eMobageDocumentType, eMobageDocumentKind and eMobageDocUrl all expose
		/// the same value, DOCUMENT_TRADING_ACT, under different names.
		/// </summary>
		public const int TOKUSHOHO = DOCUMENT_TRADING_ACT;
	}

	public static class eMobageDocumentType
	{
		public const int PAGE_TRADING_ACT = DOCUMENT_TRADING_ACT;
	}

	public static class eMobageDocumentKind
	{
		public const int TRADING_ACT = DOCUMENT_TRADING_ACT;
	}

	public static class eMobageDocUrl
	{
		public const int eSpecifiedCommercialLaw = DOCUMENT_TRADING_ACT;
	}

	// 文書の番号.
	private const int DOCUMENT_TRADING_ACT	= 0;	// 特定商取引法に基づく表記
	/// <summary>
	/// This number is reached only through the mode overload of openMobageDocument.
	/// </summary>
	private const int DOCUMENT_SUPPORT		= 2;	// 問い合わせ・ヘルプ

	/// <summary>
	/// Mobageの文書画面を開く. 閉じたら onDismiss.
	/// </summary>
	public static void openMobageDocument(int documentType, DialogCompleteCallBackLib.onDismiss onDismiss)
	{
		// The number is passed to MobageService unchanged, so it should be one of the DOCUMENT_*
		// values.
		MobageService.openDocument(documentType, onDismiss);
	}

	/// <summary>
	/// ヘルプ(FAQ)を開く.
	/// </summary>
	public static void openMobageDocument(DialogCompleteCallBackLib.mobageSDKOpenMode mode, DialogCompleteCallBackLib.onDismiss onDismiss)
	{
		// The mode argument does not pick the document: this overload always opens
		// DOCUMENT_SUPPORT.
		MobageService.openDocument(DOCUMENT_SUPPORT, onDismiss);
	}

	/// <summary>
	/// Mobageのコミュニティ画面を開く. 閉じたら onDismiss.
	/// </summary>
	public static void openMobageShowCommunityUI(DialogCompleteCallBackLib.onDismiss onDismiss)
	{
		MobageService.openCommunityUI(onDismiss);
	}

	/// <summary>
	/// web-view のページから届いたパスを読んで必要な処理をする.
	///  /jump/{マイページのカテゴリ番号}[/{ページ番号}] : マイページの画面を移動する
	///  /gacha/{ガチャの種類}                            : ガチャ画面を開く
	///  /sns/{line|twitter|facebook|mail}                 : SNS投稿
	///  /invite                                           : Mobageの招待
	/// </summary>
	public static WebViewMessageResult setWebViewMessageJump(WebMediatorMessage message)
	{
		if (message == null || string.IsNullOrEmpty(message.path)) {
			return WebViewMessageResult.None;
		}
		// Slashes at either end are trimmed first, so "/jump/3/2/" becomes ["jump", "3", "2"].
		// Split always returns at least one element, so path[0] is always valid.
		string[] path = message.path.Trim('/').Split('/');
		// A first segment that matches no case gives None.
		switch (path[0]) {
		case "sns":
			// 招待コード入りの投稿を始める(objectFriendInvite が終わりを待つ)
			switch (path.Length > 1 ? path[1] : string.Empty) {
			case "line":		invitationSNS.instance.PostMessage2LINE(null); break;
			case "twitter":		invitationSNS.instance.PostMessage2Twitter(null); break;
			case "facebook":	invitationSNS.instance.PostMessage2Facebook(null, null); break;
			case "mail":		invitationSNS.instance.PostMessage2Mail(null, null); break;
			}
			// SNS is returned even for a missing or unknown service name, in which case no post is
			// started.
			return WebViewMessageResult.SNS;
		case "invite":
			// Mobageの招待画面を開く(objectFriendInvite が選ばれた相手を送る)
			invitationMobage.instance.OpenPlayerInviter();
			return WebViewMessageResult.MobageInvite;
		case "jump":
			{
				int category, page;
				// A missing or non-numeric category leaves the switch through break and gives
				// None.
				if (path.Length < 2 || !int.TryParse(path[1], out category)) {
					break;
				}
				// A third segment that is not a number is ignored, and the jump happens without a
				// page.
				if (path.Length >= 3 && int.TryParse(path[2], out page)) {
					return jumpMyPage((screenMyPage.eCategory)category, page);
				}
				return jumpMyPage((screenMyPage.eCategory)category, null);
			}
		case "gacha":
			{
				int gacha;
				if (path.Length < 2 || !int.TryParse(path[1], out gacha)) {
					break;
				}
				// The gacha type is set before the jump. It stays set even if jumpMyPage then
				// returns None because no my-page screen exists.
				setGachaType((eGachaType)gacha);
				return jumpMyPage(screenMyPage.eCategory.Gacha, null);
			}
		}
		return WebViewMessageResult.None;
	}

	static WebViewMessageResult jumpMyPage(screenMyPage.eCategory category, int? page)
	{
		// Only categories strictly between None and _Max are accepted. Out-of-range numbers taken
		// from the path are cast to eCategory unchecked, and they stop here.
		if (category <= screenMyPage.eCategory.None || category >= screenMyPage.eCategory._Max) {
			return WebViewMessageResult.None;
		}
		uint myPageId = SystemManager.getScreenId<screenMyPage>();
		// 0 means no my-page screen is open, so no message can be sent.
		if (myPageId == 0) {
			return WebViewMessageResult.None;
		}
		// The page argument is sent only when the path gave one, so the receiver gets either two
		// or three arguments.
		if (page.HasValue) {
			BaseScreen.sendMessage(myPageId, screenMyPage.eReceiveMessage.ChangeCategory, category, page.Value);
		}
		else {
			BaseScreen.sendMessage(myPageId, screenMyPage.eReceiveMessage.ChangeCategory, category);
		}
		return WebViewMessageResult.Jump;
	}

	/// <summary>
	/// SNS投稿に付けるアプリページのURL(どのSNSからかを付ける).
	/// </summary>
	public static string getSnsAppPageUrl(string sns)
	{
		// When no base URL is set, an empty string is returned and no "sns" parameter is added.
		if (string.IsNullOrEmpty(snsAppPageUrl)) {
			return string.Empty;
		}
		// With no SNS name, the base URL is returned unchanged.
		if (string.IsNullOrEmpty(sns)) {
			return snsAppPageUrl;
		}
		// Uses "&" when the base already has a query string. For example, "a?b=1" with "line"
		// gives "a?b=1&sns=line", and "a" gives "a?sns=line". The name is percent-encoded.
		return snsAppPageUrl + (snsAppPageUrl.Contains("?") ? "&" : "?") + "sns=" + Uri.EscapeDataString(sns);
	}
}
