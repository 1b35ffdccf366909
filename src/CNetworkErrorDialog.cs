/*
 * Shows a modal error dialog for a failed network response and turns the pressed button into a
 * Result that the caller can act on. Open maps each NETWORK_RESPONSE_ID to a message, one red
 * button and a one-entry result table. If the system message set is not yet created, Open only
 * stores its arguments in a RequestData, and Update replays Open on each call until the dialog can
 * be built. The instance keeps the current CommonDialog mediator and the result table. GetResult
 * and GetResultButtonIndex read these once the mediator reports a fixed result. Callers can poll
 * IsClose after Open and then read the result.
 */
using UnityEngine;

public class CNetworkStatus
{
	/// <summary>
	/// ネットワーク疎通確認.
	/// </summary>
	/// <returns><c>true</c>, if valid was ised, <c>false</c> otherwise.</returns>
	public static bool IsValid()
	{
		// Only NotReachable counts as offline, and any carrier or local-area reachability returns
		// true. This reports the kind of network available to the device, not whether a server
		// actually answers.
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			return false;
		}
		return true;
	}
}

/// <summary>
/// ネットワークエラーダイアログ.
/// </summary>
public class NetworkErrorDialog
{
	/// <summary>
	/// 結果.
	/// </summary>
	public enum Result
	{
		/// <summary>
		/// なし.
		/// </summary>
		None,
		/// <summary>
		/// 再起動.
		/// </summary>
		Reboot,
		/// <summary>
		/// ストア.
		/// </summary>
		Store,
		/// <summary>
		/// キャンセル.
		/// </summary>
		Cancel,
		/// <summary>
		/// リトライ.
		/// </summary>
		Retry,
		/// <summary>
		/// 終了.
		/// </summary>
		Close,
		/// <summary>
		/// タイトルに戻る.
		/// </summary>
		Title,
		/// <summary>
		/// ゲーム終了.
		/// </summary>
		Quit,
		/// <summary>
		/// マイページ.
		/// </summary>
		Home
	}
	
	/// <summary>
	/// ダイアログ.
	/// </summary>
	private CommonDialog.Mediator m_dialogMediator = null;
	/// <summary>
	/// 結果選択用リスト配列.
	/// </summary>
	private Result[] m_resultList = null;

	/// <summary>
	/// リクエストデータ.
	/// </summary>
	private RequestData requestData_ = null;
	
	/// <summary>
	/// 開く.
	/// </summary>
	/// <param name="responceId">レスポンスID.</param>
	/// <param name="additionalMessage">追加メッセージ.</param>
	/// <param name="cancelEnable">キャンセル可能.</param>
	/// <param name="resultList">結果リスト.</param>
	public bool Open( NETWORK_RESPONSE_ID responceId,
	             string additionalMessage = null,
	             bool cancelEnable = true,
	             Result[] resultList = null )
	{
		//プログラムモード以外はダイアログを出せないのでリクエストさせる
		if( SystemManager.getMessageManager().isCreateMessage( EResourceMessage.SYSTEM ) == false )
		{
			// Messages cannot be built yet, so the arguments are stored instead. Until this check
			// passes, Update calls Open again with them on each call, and IsClose reports false
			// meanwhile.
			requestData_ = new RequestData();
			requestData_.responceId = responceId;
			requestData_.additionalMessage = additionalMessage;
			requestData_.cancelEnable = cancelEnable;
			requestData_.resultList = resultList;
			// True here means the request was accepted, not that a dialog is on screen.
			return true;
		}

		// Clearing the pending request stops Update from reopening and lets IsClose look at the
		// mediator again.
		requestData_ = null;

		//ダイアログが何物かに開かれている場合はその他を閉じる
		if( IsClose() == false )
		{
			// Only the dialog this instance last opened can be closed here. A new mediator
			// replaces it below, so the old one can no longer be read for a result.
			ForceClose();
		}
		
		//開きます！
		var obj = new CommonDialog();
		// Each call creates a new CommonDialog and keeps its mediator. m_dialogMediator is what
		// ForceClose, IsClose and the result getters read.
		this.m_dialogMediator = obj.getMediator();
		this.m_dialogMediator.setToneDown( true );

		DebugLog.PrintError( "network error! responceId = " + responceId, DebugLog.Category.ALL );

		//レスポンスIDに応じてダイアログ生成
		switch( responceId )
		{
		//共通エラー
		case NETWORK_RESPONSE_ID.SRC_ERROR_UNKNOW:
		// These four IDs share the unknown-error text. The numeric ID goes to GetMessage as
		// argument 0, so the shown message can include it as {0}.
		case NETWORK_RESPONSE_ID.SRC_APP_ERROR_DATA_NULL:
		case NETWORK_RESPONSE_ID.SRC_APP_ERROR_HEADER_JSON_MAPPER:
		case NETWORK_RESPONSE_ID.SRC_APP_ERROR_DECOMPRESSION:		
			// Every case builds a dialog with one button, so index 0 is the only press that can
			// map to an entry of m_resultList.
			this.m_dialogMediator.setupDialog
			(
				CommonDialog.Small,
				GetMessage( systemMessage.ELabels.NET_ERROR_UNKNOW_00, ( int )responceId ),
				false,
				false,
				new string[]{ GetMessage( systemMessage.ELabels.NET_ERROR_UNKNOW_01 ) }
			);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );

			// With this table, a fixed mediator result of 0 makes GetResult return Reboot, and any
			// other index falls to None through its range check.
			this.m_resultList = new Result [ 1 ] { Result.Reboot };
			break;

		//データ不正:UniqueKeyエラー
		case NETWORK_RESPONSE_ID.SRC_ERROR_INVALID_UNIQUE_KEY:
			this.m_dialogMediator.setupDialog
				(
					CommonDialog.Small,
					GetMessage( systemMessage.ELabels.NET_ERROR_UNIQUE_KEY, ( int )responceId ),
					false,
					false,
					new string[]{ GetMessage( systemMessage.ELabels.button_ok ) }
				);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );

			this.m_resultList = new Result [ 1 ] { Result.Reboot };
			break;

		//アプリバージョンの不一致
		case NETWORK_RESPONSE_ID.SRC_ERROR_VERSION:
			this.m_dialogMediator.setupDialog
			(
				CommonDialog.Small,
				GetMessage( systemMessage.ELabels.NET_ERROR_VERSION_00, ( int )responceId ),
				false,
				false,
				new string[]{ GetMessage( systemMessage.ELabels.NET_ERROR_VERSION_01 ) }
			);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );

			// The version-mismatch case is the only one that answers Store.
			this.m_resultList = new Result [ 1 ] { Result.Store };
			break;

		//データ不正:シグネチャ不正
		case NETWORK_RESPONSE_ID.SRC_ERROR_SIGNATURE:
			this.m_dialogMediator.setupDialog
			(
				CommonDialog.Small,
				GetMessage( systemMessage.ELabels.NET_ERROR_SIGNATURE_00, ( int )responceId ),
				false,
				false,
				new string[]{ GetMessage( systemMessage.ELabels.NET_ERROR_SIGNATURE_01 ) }
			);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			this.m_dialogMediator.setBackButton( 0 );

			this.m_resultList = new Result [ 1 ] { Result.Reboot };
			break;

		//リクエストパラメータが不正
		case NETWORK_RESPONSE_ID.SRC_ERROR_PARAMS:
			this.m_dialogMediator.setupDialog
				(
					CommonDialog.Small,
					GetMessage( systemMessage.ELabels.NET_ERROR_PARAMS_00, ( int )responceId ),
					false,
					false,
					new string[]{ GetMessage( systemMessage.ELabels.NET_ERROR_PARAMS_01 ) }
				);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );

			this.m_resultList = new Result [ 1 ] { Result.Reboot };
			break;

		//リクエストパラメータが不正
		case NETWORK_RESPONSE_ID.SRC_ERROR_PARAMS_UID:
			this.m_dialogMediator.setupDialog
				(
					CommonDialog.Small,
					GetMessage( systemMessage.ELabels.NET_ERROR_PARAMS_UID_00, ( int )responceId ),
					false,
					false,
					new string[]{ GetMessage( systemMessage.ELabels.NET_ERROR_PARAMS_UID_01 ) }
				);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			this.m_resultList = new Result [ 1 ] { Result.Reboot };
			break;

		//SDK認証（userId、token）が不正
		case NETWORK_RESPONSE_ID.SRC_ERROR_MBGSDK:
		{
			string buttonText = GetMessage( systemMessage.ELabels.NET_ERROR_MBGSDK_01 );
			// cancelEnable decides what the single button means: true yields Cancel and false
			// yields Reboot. The button text is the same either way.
			Result res;
			if( cancelEnable )
			{
				res = Result.Cancel;
			}
			else
			{
				res = Result.Reboot;
			}
			this.m_dialogMediator.setupDialog
				(
					CommonDialog.Small,
					GetMessage( systemMessage.ELabels.NET_ERROR_MBGSDK_00, ( int )responceId ),
					false,
					false,
					new string[]{ buttonText  }
				);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			this.m_resultList = new Result [ 1 ] { res };
		}
		break;
		//予期せぬDBエラー
		case NETWORK_RESPONSE_ID.SRC_ERROR_CONNECT_DB:
		{
			string buttonText = GetMessage( systemMessage.ELabels.NET_ERROR_CONNECT_DB_01 );
			Result res;
			// Same cancelEnable choice as the SDK authentication case.
			if( cancelEnable )
			{
				res = Result.Cancel;
			}
			else
			{
				res = Result.Reboot;
			}
			this.m_dialogMediator.setupDialog
				(
					CommonDialog.Small,
					GetMessage( systemMessage.ELabels.NET_ERROR_CONNECT_DB_00, ( int )responceId ),
					false,
					false,
					new string[]{ buttonText }
			);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			this.m_resultList = new Result [ 1 ] { res };
		}
		break;
		//クエストの形式が不正
		case NETWORK_RESPONSE_ID.SRC_ERROR_QUEST_INVALID:
		{
			string buttonText = GetMessage( systemMessage.ELabels.NET_ERROR_QUEST_INVALID_01 );
			Result res;
			// Same cancelEnable choice between Cancel and Reboot.
			if( cancelEnable )
			{
				res = Result.Cancel;
			}
			else
			{
				res = Result.Reboot;
			}			
			this.m_dialogMediator.setupDialog
				(
					CommonDialog.Small,
					GetMessage( systemMessage.ELabels.NET_ERROR_QUEST_INVALID_00, ( int )responceId ),
					false,
					false,
					new string[]{ buttonText }
				);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			this.m_resultList = new Result [ 1 ] { res };
		}
		break;
		//NEO, FRIEND, RM 不足
		case NETWORK_RESPONSE_ID.SRC_ERROR_SHORTAGE:
		{	
			string buttonText = GetMessage( systemMessage.ELabels.NET_ERROR_SHORTAGE_01 );
			Result res;
			// Same cancelEnable choice between Cancel and Reboot.
			if( cancelEnable )
			{
				res = Result.Cancel;
			}
			else
			{
				res = Result.Reboot;
			}
			this.m_dialogMediator.setupDialog
				(
					CommonDialog.Small,
					GetMessage( systemMessage.ELabels.NET_ERROR_SHORTAGE_00, ( int )responceId ),
					false,
					false,
					new string[]{ buttonText }
				);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			this.m_resultList = new Result [ 1 ] { res };
		}
		break;
		//DBがNORESOURCE
		case NETWORK_RESPONSE_ID.SRC_DB_NORESOURCE:
			this.m_dialogMediator.setupDialog
			(
				CommonDialog.Small,
				GetMessage( systemMessage.ELabels.NET_DB_NORESOURCE_00, ( int )responceId ),
				false,
				false,
				new string[]{ GetMessage( systemMessage.ELabels.NET_DB_NORESOURCE_01 ) }
			);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			// This case sets the button colour but registers no back button, unlike the cases
			// around it.
			this.m_resultList = new Result [ 1 ] { Result.Reboot };
			break;

		//メンテナンス
		case NETWORK_RESPONSE_ID.SRC_MAINTENANCE:
			// The maintenance template gets additionalMessage as argument 1 after the ID, so it
			// can embed extra text as {1}. The answer here is Close.
			this.m_dialogMediator.setupDialog
			(
				CommonDialog.Small,
				GetMessage( systemMessage.ELabels.NET_MAINTENANCE_00, ( int )responceId, additionalMessage ),
				false,
				false,
				new string[]{ GetMessage( systemMessage.ELabels.NET_MAINTENANCE_01 ) }
			);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			this.m_resultList = new Result [ 1 ] { Result.Close };
			break;

		//アセットダウンロード失敗
		case NETWORK_RESPONSE_ID.SRC_ASSET_BUNDLES:
			this.m_dialogMediator.setupDialog
			(
				CommonDialog.Small,
				GetMessage( systemMessage.ELabels.NET_ASSET_BUNDLES_00, ( int )responceId ),
				false,
				false,
				new string[]{ GetMessage( systemMessage.ELabels.NET_ASSET_BUNDLES_01 ) }
			);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			// Asset download failure answers Title, as does the app-internal error below.
			this.m_resultList = new Result [ 1 ] { Result.Title };
			break;

		//端末認証エラー
		case NETWORK_RESPONSE_ID.SRC_ERROR_AUTHORIZE_DEVICE:
			this.m_dialogMediator.setupDialog
			(
				CommonDialog.Small,
				GetMessage( systemMessage.ELabels.NET_ERROR_AUTHORIZE_DEVICE_00, ( int )responceId ),
				false,
				false,
				new string[]{ GetMessage( systemMessage.ELabels.NET_ERROR_AUTHORIZE_DEVICE_01 ) }
			);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			this.m_resultList = new Result [ 1 ] { Result.Reboot };
			break;

		//サーバーに予期せぬエラー
		case NETWORK_RESPONSE_ID.SRC_ERROR_CONNECT_SERVER:
			this.m_dialogMediator.setupDialog
			(
				CommonDialog.Small,
				GetMessage( systemMessage.ELabels.NET_ERROR_CONNECT_SERVER_00, ( int )responceId ),
				false,
				false,
				new string[]{ GetMessage( systemMessage.ELabels.NET_ERROR_CONNECT_SERVER_01 ) }
			);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			// Server and network failures are the only cases that answer Retry.
			this.m_resultList = new Result [ 1 ] { Result.Retry };
			break;

		//ネットワークエラー
		case NETWORK_RESPONSE_ID.SRC_ERROR_NETWORK:
			this.m_dialogMediator.setupDialog
			(
				CommonDialog.Small,
				GetMessage( systemMessage.ELabels.NET_ERROR_NETWORK_00, ( int )responceId ),
				false,
				false,
				new string[]{ GetMessage( systemMessage.ELabels.NET_ERROR_NETWORK_01 ) }
			);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			this.m_resultList = new Result [ 1 ] { Result.Retry };
			break;

		//アプリ側で予期せぬエラー
		case NETWORK_RESPONSE_ID.SRC_ERROR_APP_INTERNAL:
			this.m_dialogMediator.setupDialog
			(
				CommonDialog.Small,
				GetMessage( systemMessage.ELabels.NET_ERROR_APP_INTERNAL_00, ( int )responceId ),
				false,
				false,
				new string[]{ GetMessage( systemMessage.ELabels.NET_ERROR_APP_INTERNAL_01 ) }
			);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			this.m_resultList = new Result [ 1 ] { Result.Title };
			break;

		//クエスト条件不正
		case NETWORK_RESPONSE_ID.SRC_ERROR_QUEST_CONDITION:
		{
			string buttonText = GetMessage( systemMessage.ELabels.NET_ERROR_QUEST_CONDITION_01 );
			Result res;
			// Same cancelEnable choice between Cancel and Reboot.
			if( cancelEnable )
			{
				res = Result.Cancel;
			}
			else
			{
				res = Result.Reboot;
			}
			// The text is built first because the dialog size is derived from it by GetAutoSize.
			// This is the one case that does not use the fixed Small size.
			string text = GetMessage( systemMessage.ELabels.NET_ERROR_QUEST_CONDITION_00, ( int )responceId );

			this.m_dialogMediator.setupDialog
				(
				CommonDialog.GetAutoSize(text),
					text,
					false,
					false,
					new string[]{ buttonText }
				);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			this.m_resultList = new Result [ 1 ] { res };
		}
		break;

		//カスタムメッセージ
		case NETWORK_RESPONSE_ID.SRC_ERROR_COMMON_DIALOG:
			// additionalMessage is shown verbatim and is not run through GetMessage.
			this.m_dialogMediator.setupDialog
			(
				CommonDialog.Small,
				additionalMessage,
				false,
				false,
				new string[]{ GetMessage( systemMessage.ELabels.button_ok ) }
			);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			// The caller's resultList is used as is. If it is null, GetResult returns None for any
			// press, and only GetResultButtonIndex reports the button.
			this.m_resultList = resultList;
			break;

		//ログインエラー
		case NETWORK_RESPONSE_ID.SRC_APP_ERROR_FETCH_TOKEN:
		case NETWORK_RESPONSE_ID.SRC_APP_ERROR_SEND_VERIFIER:
		case NETWORK_RESPONSE_ID.SRC_APP_ERROR_TOKEN:
			this.m_dialogMediator.setupDialog
				(
					CommonDialog.Small,
					GetMessage( systemMessage.ELabels.NET_ERROR_LOGIN_00, ( int )responceId ),
					false,
					false,
					new string[]{ GetMessage( systemMessage.ELabels.NET_ERROR_LOGIN_01 ) }
				);
			this.m_dialogMediator.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			this.m_dialogMediator.setBackButton( 0 );
			this.m_resultList = new Result [ 1 ] { Result.Reboot };
			break;
		// An unhandled ID returns false before the dialog is registered with the screen resident,
		// so nothing is added for it.
		default:
			return false;
		}
		
		//リソースに登録！
		GameManager.getScreenResident().addObject( obj, "UI_00" );
		
		return true;
	}
	
	/// <summary>
	/// ネットワークエラーダイアログを開く.
	/// </summary>
	/// <param name="size">サイズ.</param>
	/// <param name="text">テキスト.</param>
	/// <param name="buttonTexts">ボタンテキスト配列.</param>
	public bool Open( Vector2 size, string text, params string[] buttonTexts )
	{
		//開きます！
		var obj = new CommonDialog();
		// This overload skips the message-readiness check and does not close an existing dialog
		// first. The caller supplies the size, the text and any number of button labels.
		this.m_dialogMediator = obj.getMediator();
		this.m_dialogMediator.setToneDown( true );

		this.m_dialogMediator.setupDialog(size, text , false, false, buttonTexts );
		// No result table is kept here, so GetResult always returns None. Read the pressed button
		// with GetResultButtonIndex.
		this.m_resultList = null;

		//リソースに登録！
		GameManager.getScreenResident().addObject( obj, "UI_00" );

		return true;
	}
	
	/// <summary>
	/// 強制的にダイアログを閉じる.
	/// </summary>
	/// <param name="resultIndex">押したボタンのIndex.指定なしならキャンセル扱い.</param>
	public void ForceClose( int resultIndex = -1 )
	{
		//キャンセル処理
		if( this.m_dialogMediator == null )
		{
			// Nothing was opened yet, so there is nothing to close.
			return;
		}
		if( this.m_dialogMediator.close == true )
		{
			// A dialog that is already closed is left alone, so no second close request is sent.
			return;
		}
		// The default -1 marks no button. If the mediator later reports -1, GetResult's range
		// check gives None and GetResultButtonIndex gives -1.
		this.m_dialogMediator.closeRequest( resultIndex );
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	public void Update()
	{
		// While a deferred request exists, Open is retried on every call. Open clears requestData_
		// once messages can be created, so the retry stops by itself.
		if( requestData_ != null )
		{
			Open( requestData_.responceId, requestData_.additionalMessage, requestData_.cancelEnable, requestData_.resultList );			
		}
	}
	
	/// <summary>
	/// 閉じたかどうか.
	/// </summary>
	/// <returns><c>true</c>, if close was ised, <c>false</c> otherwise.</returns>
	public bool IsClose()
	{
		// A deferred request counts as an open dialog, so callers waiting for closure keep waiting
		// until it has been shown and closed.
		if( requestData_ != null )
		{
			return false;
		}
		//m_dialogMediatorが無ければ閉じたものとみなす
		if( this.m_dialogMediator == null )
		{
			return true;
		}
		return this.m_dialogMediator.close;
	}
	
	/// <summary>
	/// 結果を取得する.
	/// </summary>
	/// <returns>結果.</returns>
	public Result GetResult()
	{
		//フリ！
		if( this.m_dialogMediator == null || this.m_resultList == null )
		{
			// Without a mediator or a result table, no Result can be mapped.
			return Result.None;
		}
		//確定してなければNone
		if( this.m_dialogMediator.resultFix == false )
		{
			return Result.None;
		}
		//念のため値チェック
		if( this.m_dialogMediator.result < 0 ||
		    this.m_dialogMediator.result >= this.m_resultList.Length )
		{
			// For example, with a one-entry table a result of 1 or -1 lands here and yields None.
			return Result.None;
		}
		//値を返す
		return this.m_resultList[ this.m_dialogMediator.result ];
	}

	/// <summary>
	/// 押したボタンIndexを取得する
	/// </summary>
	/// <returns>押したボタンIndex。不正な場合は-1</returns>
	public int GetResultButtonIndex()
	{
		if( this.m_dialogMediator == null)
		{
			// -1 means there is no dialog or no confirmed press. Unlike GetResult, this needs no
			// result table, so it works for the overload that takes custom buttons.
			return -1;
		}
		if( this.m_dialogMediator.resultFix == false )
		{
			return -1;
		}
		return this.m_dialogMediator.result;
	}

	/// <summary>
	/// ダイアログを取得.
	/// </summary>
	/// <returns>ダイアログ.</returns>
	public CommonDialog.Mediator GetDialogMediator()
	{
		// Returns the live mediator, or null before the first Open. Each Open replaces it.
		return this.m_dialogMediator;
	}
	
	/// <summary>
	/// テキスト取得.
	/// </summary>
	/// <returns>テキスト.</returns>
	/// <param name="label">ラベル.</param>
	/// <param name="addArgs">追加引数.</param>
	private string GetMessage( systemMessage.ELabels label, params object[] addArgs )
	{
		// The label's template is fetched from the SYSTEM message set and filled with addArgs by
		// string.Format. For example, the ID passed by Open becomes {0}. A template without
		// placeholders simply ignores the extra arguments.
		return string.Format( SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, ( int )label ), addArgs );
	}
	
	/// <summary>
	/// リクエストデータ.
	/// </summary>
	private class RequestData
	{
		/// <summary>
		/// レスポンスID.
		/// </summary>
		public NETWORK_RESPONSE_ID responceId;
		/// <summary>
		/// 追加メッセージ.
		/// </summary>
		public string additionalMessage;
		/// <summary>
		/// キャンセル可能
		/// </summary>
		public bool cancelEnable;
		/// <summary>
		/// 結果リスト.
		/// </summary>
		public Result[] resultList;
	}
}
