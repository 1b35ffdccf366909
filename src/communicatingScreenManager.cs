/// <summary>
///  2D通信中画面管理マネージャー
/// </summary>
public static class communicatingScreenManager
{
	static private objectLoading					m_pObjLoad = null;		// 読み込みオブジェクト

	static private objectCommunicating			m_pCommunicating = null;	// 通信中オブジェクト
		
	/// <summary>
	/// 通信中情報取得
	/// </summary>
	static public void beginCommunicating(bool in_bFade = true)
	{
		// The in_bFade argument is not passed on, so the object's own default of false applies. A
		// null object from setObjectCommunicating throws here and in the other non-guarded
		// wrappers.
		getObjectCommunicating().beginCommunicating();
	}

	/// <summary>
	/// 通信中情報のエンド
	/// </summary>
	static public void endCommunicating()
	{
		getObjectCommunicating().endCommunicating();
	}

	/// <summary>
	/// 通信中情報のEndForce
	/// </summary>
	static public void endForceCommunicating()
	{
		getObjectCommunicating().endForceCommunicating();
	}

	/// <summary>
	/// 通信中情報のActive確認
	/// </summary>
	static public bool isActiveCommunicating()
	{
		return getObjectCommunicating().isActive();
	}

	/// <summary>
	/// 画面情報のセット
	/// </summary>
	static public void setObjectCommunicating(objectCommunicating in_pObj)
	{
		m_pCommunicating = in_pObj;
	}

	/// <summary>
	/// 画面情報の取得
	/// </summary>
	static public objectCommunicating getObjectCommunicating()
	{
		return m_pCommunicating;
	}

	/// <summary>
	/// 全ての画面にエラーを通知する
	/// </summary>
	/// <param name="in_ErrorCode">エラーコード</param>
	static public void receiveError(NETWORK_RESPONSE_ID in_ErrorCode)
	{
		// Only the error callbacks check for a missing screen; the begin, end and isActive
		// wrappers do not.
		if (m_pCommunicating != null)
		{
			m_pCommunicating.receiveError(in_ErrorCode);
		}
	}
		
	/// <summary>
	/// 全ての画面にどのボタンを押したかを通知する
	/// </summary>
	/// <param name="in_ErrorResult">エラー結果</param>
	static public void errorAction(NetworkErrorDialog.Result in_ErrorResult)
	{
		if (m_pCommunicating != null)
		{
			m_pCommunicating.errorAction(in_ErrorResult);
		}				
	}
		
	/// <summary>
	/// 全ての画面に再起動を押したことを通知する
	/// </summary>
	static public void errorActionReboot()
	{
		if (m_pCommunicating != null)
		{
			m_pCommunicating.errorActionReboot();
		}				
	}
		
	/// <summary>
	/// 全ての画面にキャンセルを押したことを通知する
	/// </summary>
	static public void errorActionCancel()
	{
		if (m_pCommunicating != null)
		{
			m_pCommunicating.errorActionCancel();
		}	
	}
}
