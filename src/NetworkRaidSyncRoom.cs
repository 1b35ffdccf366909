/// <summary>
/// オンラインレイドの広場更新
/// </summary>
public class NetworkRaidSyncRoom : UnityEngine.MonoBehaviour
{
	//--------------------------------------------------------------------------------
	// リクエスト用
	//--------------------------------------------------------------------------------
    private const string NET_RAID_SYNC_ROOM_ACTION = "Raids/getSyncRoom";

	//--------------------------------------------------------------------------------
	// レスポンス用
	//--------------------------------------------------------------------------------
	private bool m_isUpdate = false;
	public bool isUpdate
	{
		set { this.m_isUpdate = value; }
		get { return this.m_isUpdate; }
	}

	// レスポンス
	private INetReqRaids_updateRoom.SResponce m_responce = null;
	/// <summary>
	/// Holds the last successfully parsed response; a timed-out request, an error status or a
	/// failed parse leaves the previous value in place.
	/// </summary>
	public INetReqRaids_updateRoom.SResponce responce
	{
		get {return this.m_responce;}
	}

	// json読み込み用
	private System.Func<string, INetReqRaids_updateRoom.SResponce> m_threadMethod;

	//--------------------------------------------------------------------------------
	// 外部操作用
	//--------------------------------------------------------------------------------
	private bool m_netRequsetEnable = false;
	public bool netRequsetEnable
	{
		get { return m_netRequsetEnable; }
		set { m_netRequsetEnable = value; }
	}

    CountDownTimer m_reqTimer = new CountDownTimer();
    public void SetSyncTimer( int sec )
    {
        m_reqTimer.startTimer( sec );
    }

	//--------------------------------------------------------------------------------
	// Start()
	//--------------------------------------------------------------------------------
	void Start()
	{
        // A zero-second countdown lets the first request go out as soon as netRequsetEnable is
        // set.
        SetSyncTimer( 0 );

		this.StartCoroutine( NetRequestCoroutine() );
	}

	//--------------------------------------------------------------------------------
	// NetRequestCoroutine()
	//--------------------------------------------------------------------------------
	private System.Collections.IEnumerator NetRequestCoroutine()
	{	
		while ( true )
		{
            if (this.m_netRequsetEnable && m_reqTimer.isEnd)
            {				
				// NetRequestCore is stepped by hand, one frame per step, so the timer is not
				// checked again until the request, its timeout or the JSON parse has finished.
				System.Collections.IEnumerator itr = this.NetRequestCore();
				while( itr.MoveNext() == true ) {
					yield return null;
				}
				
                if ( m_responce != null )
                {
                    // The server-chosen delay sets when the next sync happens; after a timeout or
                    // error the previous response's delay is reused, and if no response has ever
                    // parsed the timer is not restarted.
                    SetSyncTimer( m_responce.netxSyncSec );
                }
			}
			
			yield return null;
		}
	}

	private System.Collections.IEnumerator NetRequestCore()
	{		
		// 送信データ
		LitJson.JsonWriter writer = new LitJson.JsonWriter();
		writer.WriteObjectStart();
		writer.WritePropertyName( "sessionId" );
		writer.Write( NetworkManager.SessionID );
		writer.WritePropertyName( "deviceId" );
		writer.Write( UnityEngine.SystemInfo.deviceUniqueIdentifier );
		writer.WriteObjectEnd();
		string send_json = writer.ToString();

		// POST送実行
		UnityEngine.WWW www = NetworkManager.POST(
			NetworkSetting.gameWebAPIURL + NET_RAID_SYNC_ROOM_ACTION
			, send_json
			, true
		);

		// With the 30-second value, a transfer whose progress keeps changing can run longer than
		// 30 seconds in total; only 30 seconds with unchanged progress ends it.
		int timeout = (int)30;	// 0秒でタイムアウトは無し

		var timeOutTime = System.DateTime.Now + System.TimeSpan.FromSeconds(timeout);
		float downloadProgress = 0.0f;
		while ( !www.isDone )
		{
		    float tmp_progress = www.progress + www.uploadProgress;
		    if(downloadProgress != tmp_progress) {
		        // 経過がある限りはタイムアウトを更新する
		        downloadProgress = tmp_progress;
		        timeOutTime = System.DateTime.Now + System.TimeSpan.FromSeconds(timeout);
		    }

		    // エラー・タイムアウト
		    if(timeout > 0 && System.DateTime.Now >= timeOutTime) {
				// On timeout the request is dropped and the coroutine ends without touching
				// m_responce or m_isUpdate.
				www.Dispose();
				www = null;
				yield break;
		    }

			yield return null;
		}

		// エラー処理
		ResponseHeader header;
		string dataText;
		NetworkManager.ParseResponseData(
			www, 
			out header,
			out dataText,
			null,
			NetworkSetting.gameWebAPIKey);
		
		// Only a response whose status is RESPONSE_OK is parsed; any other status ends the request
		// with nothing stored.
		if (!header.isError())
		{
			// スレッドでjsonの読み込みをさせる.
			this.m_threadMethod = this.threadResponce;
			// Parsing runs on a pool thread, and its continuation calls threadEnd, which stores
			// the result and clears m_threadMethod, the value the loop below polls each frame. A
			// Task<T> is an IAsyncResult, which is how threadEnd can take it.
			System.Threading.Tasks.Task.Run(() => this.m_threadMethod( dataText )).ContinueWith(task => this.threadEnd(task));

			// スレッドが終わるまで待つ.
			while ( this.m_threadMethod != null )
			{
				yield return null;
			}
		}
		// ダイアログを開く処理は呼び出し側にいくので、これで通信完了.
	}

	private INetReqRaids_updateRoom.SResponce threadResponce( string dataText )
	{
		INetReqRaids_updateRoom.SResponce responce = null;
		try {
			responce = LitJson.JsonMapper.ToObject<INetReqRaids_updateRoom.SResponce>(dataText);
		} catch ( System.Exception e) {
			DebugLog.CrittercismLeaveBreadcrumb("NetworkRaidSyncRoom:result");
			DebugLog.CrittercismLogHandledException(e);
			responce = null;
		}
		return responce;
	}

	private void threadEnd( System.IAsyncResult result )
	{
		// m_responce and m_isUpdate are written before m_threadMethod is cleared, so once the
		// waiting loop sees null the new response is already in place.
		if( this.m_threadMethod != null ) {
			INetReqRaids_updateRoom.SResponce responce = ((System.Threading.Tasks.Task<INetReqRaids_updateRoom.SResponce>)result).Result;
			if( responce != null ) {
				this.m_responce = responce;
				this.m_isUpdate = true;
			}
			this.m_threadMethod = null;
		}
	}

    private void OnApplicationPause(bool pauseStatus)
    {
        // Resuming from pause zeroes the countdown, so a sync goes out on the next check if
        // requests are enabled.
        if(pauseStatus == false)
        {
            SetSyncTimer( 0 );
        }
    }
}
