/// <summary>
/// メンテナンス情報のレスポンス
/// </summary>
public class MaintenanceResponce {
	public string msg;			// メンテナンス情報
}
/// <summary>
/// 汎用エラーダイアログのレスポンス
/// </summary>
public class ErrorCommonDialogResponce {
	public string	msg;	// メッセージ
	public int		result;	// 結果
}


/// <summary>
/// OB決済トークン作成のレスポンス
/// </summary>
internal class CreateBankTransactionResponse
{
	/// <summary>
	/// Both response fields start as empty strings rather than null, so a reply missing the key
	/// still yields a usable string.
	/// </summary>
	public string tid = string.Empty;
}

/// <summary>
/// OB決済実行のレスポンス
/// </summary>
internal class ApplyBankTransactionResponse
{
	public string status = string.Empty;
}

/// <summary>
/// OB決済実行の処理完了後のレスポンス
/// </summary>
internal class CApplyBankTransactionResponce
{
	/// <summary>
	/// The balance, uc and shop list are read from the reply once the bank payment has been
	/// applied.
	/// </summary>
	public int balance;
	public uint uc;

	/// <summary>
	/// ショップアイテムのリスト
	/// </summary>
	public System.Collections.Generic.List<INetReqShops_getItemDisplayList.CShopItem> shop_item_list;
}
