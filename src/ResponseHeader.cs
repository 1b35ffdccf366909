/// <summary>
/// Carries the outcome of one server call: the application status, the HTTP code, a description and
/// a compression flag, with predicates that classify them. Application errors are judged only from
/// status, while isSatusCodeSuccess looks only at httpCode. isResponseOK is the one check that
/// needs both: a RESPONSE_OK status and an HTTP code of 200, 201, 202 or 0.
/// </summary>
public class ResponseHeader {
	public NETWORK_RESPONSE_ID status;	// レスポンスのステータス
	public int httpCode;				// レスポンスのHTTPステータスコード
	public string description = null;	// json内のdesc.
	public bool bCompress;				// gzip圧縮されているか.
	// /////////////////////////////////////////////////////////////////////////////////////
	public ResponseHeader() {
		status = NETWORK_RESPONSE_ID.RESPONSE_OK;
		httpCode = 0;
		description = null;
		bCompress = false;
	}

	public ResponseHeader( NETWORK_RESPONSE_ID id, int code, string description, bool bCompress ) {
		this.status = id;
		this.httpCode = code;
		this.description = description;
		this.bCompress = bCompress;
	}

	public uint statusUint
	{
		get { return (uint)status; }
	}



	// /////////////////////////////////////////////////////////////////////////////////////
	public NETWORK_RESPONSE_ID getResponseId() {
		return this.status;
	}

	public bool isError() {
		if( (uint)status == (uint)NETWORK_RESPONSE_ID.RESPONSE_OK ) {
			return false;
		}
		return true;
	}
	public bool isNotMobageLogin() {
		if( status == NETWORK_RESPONSE_ID.SRC_ERROR_AUTHORIZE ) {
			return true;
		}
		return false;
	}
	public bool isNoResorce() {
		if( status == NETWORK_RESPONSE_ID.SRC_DB_NORESOURCE ) {
			return true;
		}
		return false;
	}
	public bool isNoMoney() {
		if( status == NETWORK_RESPONSE_ID.SRC_ERROR_SHORTAGE ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 通信成功 or 通知してOKなステータスコードか.
	/// エラーハンドリングやエラー通知を出す出さないを判定する用.
	/// </summary>
	public bool isSatusCodeSuccess() {
		switch( this.httpCode ) {
			case 200:	// OK
			case 201:	// Created	ユーザ作成
			case 202:	// Accepted メッセージ送信
			case 0: // 無い時と通信失敗した場合に0なので通知してOKにしておく.
				{
				    return true;
				}
		}
		return false;
	}

	public bool isDataNotfound() {
		if( this.httpCode == 404 ) {
			return true;
		}
		return false;
	}
	public bool isResponseOK() {
		if( !isError() && isSatusCodeSuccess() ) {
			return true;
		}
		return false;
	}
	public bool isResponseNotMobageLogin() {
		return isNotMobageLogin();
	}
	public bool isResponseNoResource() {
		return isNoResorce();
	}

	/// <summary>
	/// Looks only at status, so a header with HTTP code 500 and status RESPONSE_OK is not an error
	/// here.
	/// </summary>
	public bool isResponseError() {
		if( isError() ) {
			return true;
		}
		return false;
	}

};
