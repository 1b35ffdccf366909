/*
 * Unity component that signs in through the platform SDK and exchanges a temporary token for a
 * session id. It then sends signed, RC4-encrypted JSON POSTs and reports every result through
 * ExecCallback, or through a queued link in ExCallback. The session id, user id and uc counter are
 * static, so the static JSON builders and every instance share them. Responses go through
 * ParseResponseData, which decrypts the text, checks a leading HMAC-SHA1 line, splits the header
 * JSON from the body and optionally decompresses it. Calls depend on order: login must set the
 * user id before FetchToken runs, and FetchToken must set the session before authenticated
 * requests stop failing with SRC_ERROR_AUTHORIZE_IMCOMPLETE.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using LitJson;

public class NetworkManager : MonoBehaviour
{
	/// <summary>
	/// Listeners get an id naming the request or login event, a header, and a body string. The
	/// header is null for login, logout and cancel events and for the thumbnail success. For
	/// LOGIN_COMPLETE the body is the user id, and for login errors it is the error text.
	/// </summary>
	public delegate void ResponseCallback( RESPONSE_CALLBACK_ID id, ResponseHeader header, string dataText );
    /// <summary>
    /// The accessors wrap the private m_Callback so that each add or remove is also logged with the
    /// subscriber's target. DBG_Init subscribes DBG_LocalCallback through this path.
    /// </summary>
    public event ResponseCallback Callback
    {
        add 
        {
            m_Callback += value;
            this.DBG_AddLog( "AddCallback" + value.Target.ToString() );
        }
        remove 
        { 
            m_Callback -= value;
            this.DBG_AddLog( "RemoveCallback" + value.Target.ToString() );
        }
    }

    public bool isINetLinkExist()
    {
        // The queue is created lazily, so null and empty both mean nothing is pending.
        if (this.m_inet_link == null ) return false;
        if (this.m_inet_link.Count == 0 ) return false;
        return true;
    }

    /// <summary>
    /// Links are appended, so an earlier link stays at index 0 and Update sends it first.
    /// </summary>
    public void AddINetLink( INetBase i )
    {
        if( m_inet_link == null ) { this.m_inet_link = new List<INetBase>(); }
        this.m_inet_link.Add( i );
    }

    public int GetINetLinkNum()
    {
        if( m_inet_link == null )
        {
            return 0;
        }
        return m_inet_link.Count;
    }

    /// <summary>
    /// Each read runs a scene search by absolute path. It returns null when that root object is
    /// absent or carries no NetworkManager.
    /// </summary>
    public static NetworkManager Instance
    {
        get
        {
            GameObject gobj = GameObject.Find("/MobageCallback");
            return gobj != null ? gobj.GetComponent<NetworkManager>() : null;
        }
    }

    /// <summary>
    /// Server endpoints. The combined URL constants below are built from URL_BASE at compile time.
    /// </summary>
    public const string URL_BASE = "http://production.game.example/Server/v13010/";
    public const string EVENT_URL_BASE = "http://production-event.game.example/Server/v13010/";
    public const string URL_DATA = "http://production-assets-cdn.game.example/DownloadData";

    const string URL_REQ_TEMP = "http://production.game.example/Server/v13010/logins/getTemporary";
    const string URL_REQ_TOKEN = "http://production.game.example/Server/v13010/logins/getToken";

    const string URL_REQ_APPVERSION = "http://production.game.example/Server/v13010/logins/getVersion";
	
	public const string URL_REQ_PIN_ERROR = "http://production.game.example/~app03/Debug/debug_errcode.php";
    public const string URL_REQ_ROOT_FLAG_UPDATE = "http://production.game.example/Server/v13010/request_root_flag_update.php";

    const string URL_REQ_DELETE_USER_CACHE = URL_BASE + "titles/deleteUserMemCache";
    const string URL_BUYSTONE = URL_BASE + "Shops/buyStone";
    const string URL_APPLYSTONE = URL_BASE + "Shops/applyStone";

    /// <summary>
    /// HMAC key that CreateSignature uses for outgoing requests and that ParseResponseData uses by
    /// default to check replies.
    /// </summary>
    const string SIGNATURE_KEY = "<SIGNATURE_KEY>";

    /// <summary>
    /// Sum of download and upload progress in BaseRequest. Any change to it pushes the timeout
    /// deadline forward.
    /// </summary>
    private float m_downloadProgress;
	
	
	/// <summary>
	/// Pending request links. Only the head, [0], is ever requested, and it stays there until
	/// ExCallback or CancelCallback removes it.
	/// </summary>
	List<INetBase> m_inet_link = null;
	
	/// <summary>
	/// Set only by SendVerifier on success. It is cleared when FetchToken starts, on logout, and on
	/// a SRC_ERROR_AUTHORIZE_DEVICE header. While it is null, authenticated requests fail.
	/// </summary>
	static string m_SessionID;
	/// <summary>
	/// Starts one day in the past so that the first FetchToken skips the 3-second throttle.
	/// </summary>
	static System.DateTime s_oldFetchTokenTime = System.DateTime.Now - TimeSpan.FromSeconds(24 * 3600);

    /// <summary>
    /// Set by the first onLoginComplete. Login required, cancel, error and logout all clear it back
    /// to null.
    /// </summary>
    static string m_UserID = null;

    /// <summary>
    /// Temporary session from the getTemporary reply. SendVerifier sends it back together with the
    /// verifier.
    /// </summary>
    string m_TempSessionID;
	/// <summary>
	/// Counter taken from the temporary-token reply and from each applied bank transaction. The _UC
	/// builders send it back as a long.
	/// </summary>
	static uint m_uc;


    private bool _approvalPlatformLogin = true;
    /// <summary>
    /// Latch that keeps the login listeners from being registered twice, because Update calls
    /// mobageLogin every frame.
    /// </summary>
    private bool _callMoageLogin = false;

    /// <summary>
    /// Debug log entries keyed by Time.realtimeSinceStartup. DBG_Update drops them after 10 seconds
    /// and DBG_DrawLog draws them. The list exists only in debug builds.
    /// </summary>
    private List<KeyValuePair<float /*Realtime*/, string>> m_Log;
	
	ResponseCallback	m_Callback;



    public void setApprovalPlatformLogin()
    {
        this._approvalPlatformLogin = true;
    }

    /// <summary>
    /// After the first pass sets the latch, later calls return at once, so each component registers
    /// the four login handlers exactly once.
    /// </summary>
    private void mobageLogin()
    {
        if( !this._approvalPlatformLogin ) return;
		
        if (this._callMoageLogin == true ) { return; }
        this._callMoageLogin = true;

        DebugLog.Print("### MobagePlatform.addLoginListener()", DebugLog.Category.ALL);
        CMobageLogin.addLoginListener( this.onLoginComplete, this.onLoginRequired, this.onLoginCancel, this.onLoginError );
    }

    // Use this for initialization
    void Awake()
    {
        // This must run before any POST or ParseResponseData, because both encrypt or decrypt with
        // this global key. Awake runs before Update, which is where requests first go out.
        Common.GlobalWork.m_rc4Key = Encoding.UTF8.GetBytes( "<RC4_KEY>" );
        // The importer is registered globally, so it applies to every JsonMapper.ToObject call in
        // the program, not only to this class.
        JsonMapper.RegisterImporter<long, ulong>( v => (ulong)v );	// 64bitのユニークID(上位8bitが種別)を ulong の欄へ読む
        DBG_Init();
        // This handler only logs the text of incoming remote notifications.
        MobageSocialRemoteNotification.Instance.Receive += (System.Object sender, MobageRemoteNotificationPayload payload ) => {
            DebugLog.Print("message" + payload.message, DebugLog.Category.ALL);
        };
    }

    void Start()
    {
    }
    // Update is called once per frame
	void Update()
    {
        this.mobageLogin();
	
        // Only the head link is sent. isRequested keeps it from being resent every frame. The next
        // link waits until the head is removed.
        if (m_inet_link != null && m_inet_link.Count != 0)
        {
            INetBase linked_inet = m_inet_link[0];
            if (!linked_inet.isRequested()) { linked_inet.request(); }
        }

        DBG_Update();
    }

    /// <summary>
    /// Resends the head link even when its id differs from the requested one; a mismatch only logs
    /// a warning. Returns false when nothing is queued.
    /// </summary>
    public bool retryNetRequest( RESPONSE_CALLBACK_ID id )
    {
        if ( m_inet_link == null ) return false;
        if ( m_inet_link.Count == 0 ) return false;
        if ( m_inet_link[0].m_response_callback_id != id )
        {
            DebugLog.Print("### retryNetRequest() warning : linked=" + m_inet_link[0].m_response_callback_id + " <> request=" + id, DebugLog.Category.ALL);
        }
        m_inet_link[0].request();
        return true;
    }

    public string UserID
    {
        get
        {
            return m_UserID;
        }
    }

    public void Logout()
    {
        MobageManager.Logout( this.onLogoutComplete, this.onLogoutCancel );
    }

    public void RequestAppVersion()
    {
        _RequestAppVersion();
    }

    /// <summary>
    /// The final outcome arrives later as a single REQUEST_AUTHORIZE_TOKEN callback, or earlier if
    /// the temporary-token step fails.
    /// </summary>
    public void RequestAuthorizeToken()
    {
        MobageManager.checkLoginStatus();
        DebugLog.Print("### MobageManager.checkLoginStatus() ", DebugLog.Category.ALL);
        StartCoroutine(FetchToken());
    }

    /// <summary>
    /// LocalCallback runs first, so a device-auth failure has already cleared the session when
    /// listeners see the header. m_Callback is null when nothing has subscribed.
    /// </summary>
    public void ExecCallback( RESPONSE_CALLBACK_ID id, ResponseHeader header, string dataText )
    {
        this.LocalCallback( id, header, dataText );
        if ( m_Callback != null )
        {
            m_Callback( id, header, dataText );
        }
    }

    /// <summary>
    /// Marks the head link cancelled and drops it, so on the next frame Update starts requesting
    /// the following link.
    /// </summary>
    public bool CancelCallback()
    {
        if (m_inet_link == null) { return false; }
        if (m_inet_link.Count == 0) { return false; }
        INetBase linked_inet = m_inet_link[0];
        linked_inet.setCanceled();
        m_inet_link.Remove( linked_inet );
        return true;
    }

    /// <summary>
    /// Unlike ExecCallback, this searches the whole queue for the first link with a matching id,
    /// not only the head. It hands that link the response, removes it, and does not notify Callback
    /// subscribers. With duplicate ids only the earliest link is served. Returns false when no link
    /// matches.
    /// </summary>
    public bool ExCallback(RESPONSE_CALLBACK_ID id, ResponseHeader header, string dataText)
    {
        if (m_inet_link != null)
        {
            for(int cnt = 0; cnt < m_inet_link.Count;cnt++)
            {
                 INetBase linked_inet = m_inet_link[cnt];
                if (id == linked_inet.m_response_callback_id)
                {
                    linked_inet.responce(header, dataText);
                    m_inet_link.Remove( linked_inet );
                    return true;
                }
            }
        }
        return false;
    }

	
	/// <summary>
	/// Only SRC_ERROR_AUTHORIZE_DEVICE has an effect here: it clears both session ids, so
	/// authenticated calls fail until a new token is fetched. A null header, as on login events, is
	/// ignored.
	/// </summary>
	private void LocalCallback( RESPONSE_CALLBACK_ID id, ResponseHeader header, string dataText )
	{
        if (header != null)
        {
            switch (header.status) {
            case NETWORK_RESPONSE_ID.SRC_ERROR_AUTHORIZE_DEVICE:
                m_SessionID = null;
                m_TempSessionID = null;
                break;
            }
		}
	}



    /// <summary>
    /// Builds a header with only a status set, for requests that need a session id that does not
    /// exist yet.
    /// </summary>
    private void SendAuthorizeImcompleteCallback( RESPONSE_CALLBACK_ID id )
    {
        DebugLog.Print("### SendAuthorizeImcompleteCallback() " + id.ToString(), DebugLog.Category.NETWORK);
        ResponseHeader header = new ResponseHeader();
        header.status = NETWORK_RESPONSE_ID.SRC_ERROR_AUTHORIZE_IMCOMPLETE;
        ExecCallback( id, header, null );
    }


    /// <summary>
    /// A second login while a user id is held is ignored. A new id is accepted only after logout,
    /// login required, cancel or error has cleared the old one.
    /// </summary>
    public void onLoginComplete(string userID) {
		DebugLog.Print("### onLoginComplete() : userId=" + userID, DebugLog.Category.NETWORK);
        if (m_UserID != null) {
            DebugLog.Print("### was logined... skip", DebugLog.Category.ALL);
            return;
        }
		m_UserID = userID;
		CrittercismAndroid.SetUsername (m_UserID);
        MobageSocialRemoteNotification.setRemoteNotificationsEnabled(true, this.onRemoteNotificationEnableSuccess, this.onRemoteNotificationEnableError );
        
        ExecCallback( RESPONSE_CALLBACK_ID.LOGIN_COMPLETE, null, userID );
    }
	
    private void onLoginRequired() {
        DebugLog.Print("### onLoginRequired()", DebugLog.Category.NETWORK);
		m_UserID = null;
		ExecCallback( RESPONSE_CALLBACK_ID.LOGIN_REQUIRED, null, null );
		// The user id is cleared and the event reported before the SDK login dialog is shown.
		CMobageLogin.showLoginDialog (false);
    }

    private void onLoginCancel() {
        DebugLog.Print("### onLoginCancel()", DebugLog.Category.NETWORK);
		m_UserID = null;
		ExecCallback( RESPONSE_CALLBACK_ID.LOGIN_CANCEL, null, null );
    }

    private void onLoginError(MobageError error) {
        DebugLog.Print("### onLoginError()", DebugLog.Category.NETWORK);
		m_UserID = null;

        // LOGIN_ERROR_NETWORK is chosen when the network check fails, otherwise LOGIN_ERROR.
        // DBG_LocalCallback has a case only for LOGIN_ERROR, so the network variant falls through
        // to its default branch.
        RESPONSE_CALLBACK_ID resId = RESPONSE_CALLBACK_ID.LOGIN_ERROR;
        if( CNetworkStatus.IsValid() == false ) {
            resId = RESPONSE_CALLBACK_ID.LOGIN_ERROR_NETWORK;
        }

        if (error != null) {
			ExecCallback( resId, null, error.description );
		} else {
			ExecCallback( resId, null, "MobageError = null" );
		}
    }

    private void onLogoutComplete() {
        DebugLog.Print("### onLogoutComplete()", DebugLog.Category.NETWORK);
		// The user and session are cleared, so both login and token fetch must run again.
		// m_TempSessionID is left as it is.
		m_UserID = null;
        m_SessionID = null;
		ExecCallback( RESPONSE_CALLBACK_ID.LOGOUT_COMPLETE, null, null );
    }

    private void onLogoutCancel() {
        DebugLog.Print("### onLogoutCancel()", DebugLog.Category.NETWORK);
		ExecCallback( RESPONSE_CALLBACK_ID.LOGOUT_CANCEL, null, null );
    }

    private void onRemoteNotificationEnableSuccess() {
        this.DBG_AddLog("RemoteNotificationEnabled: Success");
    }

    private void onRemoteNotificationEnableError(MobageError error) {
        this.DBG_AddLog("RemoteNotificationEnabled: Error");
        this.DBG_AddLog("Error : " + error.description);
    }

    private void onRemoteNotificationListener(MobageRemoteNotificationPayload payload)
    {
        string tmp_msg = "RemoteMessage:" + payload.message;
        DebugLog.Print( tmp_msg, DebugLog.Category.NETWORK );
        this.DBG_AddLog(tmp_msg);
    }
	
    /// <summary>
    /// Fills the optional payload fields with empty strings and fixed extras, then delegates to the
    /// overload that sends the payload.
    /// </summary>
    public void SendRemoteUserToUser(string recipientId, string message)
    {
        MobageRemoteNotificationPayload payload = new MobageRemoteNotificationPayload();
        var extras = new Dictionary<string, string>();

        payload.message = message;
        payload.collapseKey = string.Empty;
        payload.style = string.Empty;
        payload.iconUrl = string.Empty;
        extras["hoge"] = "fuga";
        extras["foo"] = "bar";
        payload.extras = extras;
        this.SendRemoteUserToUser(recipientId, payload);
    }

    public void SendRemoteUserToUser(string recipientId, MobageRemoteNotificationPayload payload)
    {
        MobageSocialRemoteNotification.send(
            recipientId, 
            payload, 
            this.SendRemoteUserToUserSuccess, this.SendRemoteUserToUserError );
    }

    private void SendRemoteUserToUserSuccess(MobageRemoteNotificationResponse response)
    {
        this.DBG_AddLog("SendRemoteUserToUserSuccess");
    }

    private void SendRemoteUserToUserError(MobageError err)
    {
        this.DBG_AddLog("SendRemoteUserToUserError : " + err.description);
    }


    /// <summary>
    /// Public entry point for other classes. Passing isAuthCheck false lets a request go out before
    /// any session exists.
    /// </summary>
    public void reqStartCoroitine( RESPONSE_CALLBACK_ID id, string url, string send_json, bool isAuthCheck = true )
    {
        StartCoroutine( this.BaseRequest( id, url, send_json, isAuthCheck ) );
    }

    private IEnumerator BaseRequest( RESPONSE_CALLBACK_ID id, string url, string send_json, bool isAuthCheck )
	{
        this.DBG_AddLog(id + " Start");

        // An authenticated request without a session waits about one second of frame time, then
        // reports SRC_ERROR_AUTHORIZE_IMCOMPLETE. The result therefore always arrives on a later
        // frame, never inside the caller's frame.
        if ( isAuthCheck && m_SessionID == null ) {
            DebugLog.Print("### BaseRequest() : call SendAuthorizeImcompleteCallback(), isAuthCheck=" + isAuthCheck
                                                + " m_SessionID=" + m_SessionID, DebugLog.Category.NETWORK );
            float timer = 1.0f;
            while ( timer > 0 ) {
                yield return null;
                timer -= Time.deltaTime;
            }
            this.SendAuthorizeImcompleteCallback( id );
            yield break;
        }

        // Only POSTs need a user id; a GET with a null send_json skips this check. Without a user
        // id a POST reports SRC_ERROR_AUTH_WAIT_AUTORETRY with HTTP 401, again after about one
        // second.
        if ( send_json != null && m_UserID == null ) {
            float timer = 1.0f;
            while ( timer > 0 ) {
                yield return null;
                timer -= Time.deltaTime;
            }

            ResponseHeader err_header = new ResponseHeader();
            err_header.status = NETWORK_RESPONSE_ID.SRC_ERROR_AUTH_WAIT_AUTORETRY;
            err_header.httpCode = (int)(HttpStatusCode.Unauthorized);
            ExecCallback( id, err_header, null );
            yield break;
        }

        WWW www = null;
        // A null body means a plain GET with no signature or encryption. Any other body goes
        // through the signed, encrypted POST.
        if (send_json != null)
        {
            www = NetworkManager.POST(url, send_json, true);
        }
        else
        {
            www = new WWW(url);
        }

        // The timeout counts idle time, not total time: any change in progress resets the
        // deadline. For example, a transfer that advances every 20 seconds never times out, while
        // 30 seconds without change ends with SRC_ERROR_CONNECT_SERVER.
        int timeout = 30;
        System.DateTime timeOutTime = System.DateTime.Now + TimeSpan.FromSeconds ( timeout );

        this.m_downloadProgress = 0;
        while( !www.isDone )
        {
            // Each term runs from 0 to 1, so the sum runs from 0 to 2. Only a change in the sum
            // matters, not its size.
            float _tmp_progress = www.progress + www.uploadProgress;
            if ( this.m_downloadProgress != _tmp_progress )
            {
                this.m_downloadProgress = _tmp_progress;
                timeOutTime = System.DateTime.Now + TimeSpan.FromSeconds ( timeout );
            }
            
            if ( ( timeout > 0 ) && ( System.DateTime.Now >= timeOutTime ) )
            {
                www = null;

                ResponseHeader err_header = new ResponseHeader();
                err_header.status = NETWORK_RESPONSE_ID.SRC_ERROR_CONNECT_SERVER;
                err_header.httpCode = (int)(HttpStatusCode.Unauthorized);
                ExecCallback( id, err_header, null );
                yield break;
            }
            yield return null;
        }

        this.DBG_AddLog(id + " Response");

		// Once the request is done, parsing always fills the header, so listeners get a non-null
		// header on this path.
		ResponseHeader header;
		string dataText;
		NetworkManager.ParseResponseData( www, out header, out dataText );
        ExecCallback( id, header, dataText );
	}


	/// <summary>
	/// Adds friend_id to the open sessionId/deviceId/userId object, closes it, and sends it as an
	/// authenticated POST.
	/// </summary>
	private void BaseFriendRequest( RESPONSE_CALLBACK_ID id, string url, string userID )
	{
		JsonWriter writer = CreateJsonText4SessionID_UserID(false);	// end not write
		writer.WritePropertyName("friend_id");
		writer.Write(userID);
		writer.WriteObjectEnd();
		
		StartCoroutine( BaseRequest( id, url, writer.ToString(), true ) );
	}



    private void _RequestAppVersion()
    {
        // The version check is a GET with no auth check, so it works before login and before any
        // token exists.
        StartCoroutine( this.BaseRequest( RESPONSE_CALLBACK_ID.REQUEST_APP_VERSION, URL_REQ_APPVERSION, null, false ) );
    }


    /// <summary>
    /// Throttle: the fetch waits, one frame per loop, until at least 3 whole seconds have passed
    /// since the last fetch began. The (int) cast truncates, so 2.9 seconds still waits. The
    /// timestamp is static, so the limit is shared by all instances.
    /// </summary>
    private IEnumerator FetchToken()
    {
        while ( true )
        {
            System.TimeSpan delay = System.DateTime.Now - s_oldFetchTokenTime;
            if ( (int)(delay.TotalSeconds) < 3 )
            {
                yield return true;
            }
            else
            {
                break;
            }
        }
        s_oldFetchTokenTime = System.DateTime.Now;
        
        this.DBG_AddLog(RESPONSE_CALLBACK_ID.REQUEST_AUTHORIZE_TOKEN + " Start");
        // The session is cleared at the start, so authenticated requests made during the exchange
        // fail with SRC_ERROR_AUTHORIZE_IMCOMPLETE.
        m_SessionID = null;

        // Takes the first run of digits and dots that starts at a word boundary. For example,
        // "Android OS 4.4.2 / API-19" gives "4.4.2". With no match it sends "0".
        string osv = "0";
        {
            string os = SystemInfo.operatingSystem;
            Match m = Regex.Match( os, @"\b[0-9.]+", RegexOptions.IgnoreCase );
            if ( m.Success )
            {
                osv = m.Value;
            }
        }

		JsonWriter writer = new JsonWriter();
		writer.WriteObjectStart();
		writer.WritePropertyName("userId");
		writer.Write(m_UserID);
		writer.WritePropertyName("deviceId");
		writer.Write(SystemInfo.deviceUniqueIdentifier);
		writer.WritePropertyName("deviceModel");
		writer.Write(SystemInfo.deviceModel);
		Debug.Log ("deviceModel = " + SystemInfo.deviceModel );
		writer.WritePropertyName("os");
        string osName = "android";
		writer.Write(osName);
		Debug.Log ("os name = " + osName);
		writer.WritePropertyName("osv");
		writer.Write(osv);
		Debug.Log ("os ver. = " + osv );
		writer.WriteObjectEnd();
		
		string send_json = writer.ToString();
		
		// Step one of the token exchange. A successful reply stores the temporary session and uc,
		// then hands the oauth token to the SDK. No callback fires at this point; the flow
		// continues in onAuthorizeSuccess or onAuthorizeError.
		WWW www = NetworkManager.POST(URL_REQ_TEMP, send_json, true);
		yield return www;
		
		ResponseHeader header;
		string dataText;
		NetworkManager.ParseResponseData( www, out header, out dataText );
		if( header.isResponseOK() )
		{
            try
			{
                FetchTokenResponse tokenResponse = LitJson.JsonMapper.ToObject<FetchTokenResponse>(dataText);
                this.m_TempSessionID = tokenResponse.session_id;
				m_uc = tokenResponse.uc;
                this.DBG_AddLog("TemporaryCredential Success");
                DebugLog.Print("MobageAuth.authorizeToken()", DebugLog.Category.ALL);
                MobageAuth.authorizeToken(tokenResponse.oauth_token, this.onAuthorizeSuccess, this.onAuthorizeError);
            }
            catch(Exception e)
            {
                this.DBG_AddLog("TemporaryCredential Error");
                header = new ResponseHeader();
                header.status = NETWORK_RESPONSE_ID.SRC_APP_ERROR_FETCH_TOKEN;
                header.description = e.Message;
                if ( e.Message != null )
                {
                    DebugLog.Print("ERROR_UNKNOWN FetchToken " + e.Message, DebugLog.Category.NETWORK);
                }
                else
                {
                    DebugLog.Print("ERROR_UNKNOWN FetchToken", DebugLog.Category.NETWORK);
                }
                ExecCallback( RESPONSE_CALLBACK_ID.REQUEST_AUTHORIZE_TOKEN, header, null );
            }
		}
		else
		{
            // A non-OK server header is passed on unchanged, together with the body text.
            ExecCallback( RESPONSE_CALLBACK_ID.REQUEST_AUTHORIZE_TOKEN, header, dataText );
		}
	}

    private void onAuthorizeSuccess(string verifier)
    {
        DebugLog.Print("###SDKAuthorize Success", DebugLog.Category.ALL);
        StartCoroutine(this.SendVerifier(verifier));
    }

    private void onAuthorizeError(MobageError error)
    {
        DebugLog.Print("###SDKAuthorize Error", DebugLog.Category.ALL);
        ResponseHeader header = new ResponseHeader();
        header.status = NETWORK_RESPONSE_ID.SRC_ERROR_AUTHORIZE;
        ExecCallback(RESPONSE_CALLBACK_ID.REQUEST_AUTHORIZE_TOKEN, header, null);
    }

    /// <summary>
    /// Step two sends the verifier with the temporary session to getToken. On an OK reply,
    /// session_id becomes the shared m_SessionID. One REQUEST_AUTHORIZE_TOKEN callback with a null
    /// body fires in every case, so listeners tell success by header.isResponseOK().
    /// </summary>
    private IEnumerator SendVerifier(string verifier)
    {
        DebugLog.Print("###SendVerifier()", DebugLog.Category.ALL);
        JsonWriter writer = new JsonWriter();
        writer.WriteObjectStart();
        writer.WritePropertyName("verifier");
        writer.Write(verifier);
        writer.WritePropertyName("sessionId");
        writer.Write(this.m_TempSessionID);
        writer.WritePropertyName("userId");
        writer.Write(NetworkManager.m_UserID);
        writer.WritePropertyName("deviceId");
        writer.Write(UnityEngine.SystemInfo.deviceUniqueIdentifier);
        writer.WriteObjectEnd();

        string send_json = writer.ToString();
        WWW www = NetworkManager.POST(URL_REQ_TOKEN, send_json, true);
        yield return www;

        ResponseHeader header;
        string dataText;
        NetworkManager.ParseResponseData(www, out header, out dataText);

        if (header.isResponseOK()) {
            DebugLog.Print("###SendVerifier() isResponseOK", DebugLog.Category.ALL);
            try
            {
                SendVerifierResponse response = JsonMapper.ToObject<SendVerifierResponse>(dataText);
                m_SessionID = response.session_id;
                DebugLog.Print("###ERROR_UNKNOWN SendVerifier SessionID received", DebugLog.Category.NETWORK);
                this.DBG_AddLog("SessionID:" + m_SessionID);
            }
            catch (Exception ex)
            {
                // If mapping throws, m_SessionID stays null and the header is replaced, so the OK
                // status is never reported.
                header = new ResponseHeader();
                header.status = NETWORK_RESPONSE_ID.SRC_APP_ERROR_SEND_VERIFIER;
                header.description = ex.Message;
            }
        }

        ExecCallback(RESPONSE_CALLBACK_ID.REQUEST_AUTHORIZE_TOKEN, header, null);
	}


    /// <summary>
    /// Purchase flow: a server transaction is created, the SDK continues it, and
    /// onBuyStoneContinueSucess then applies it on the server. An error or a cancel ends the flow
    /// with its own callback instead.
    /// </summary>
    public void RequestBuyStone(uint uId,int quantity)
    {
        JsonWriter writer = CreateJsonText4SessionID_UserID_UC(false);

        writer.WritePropertyName("uid");
        writer.Write((long)uId);

        writer.WritePropertyName("quantity");
        writer.Write(quantity);

        writer.WritePropertyName("marketCode");
        writer.Write(MobagePlatform.getMarketCode());

        writer.WriteObjectEnd();	// end write

        StartCoroutine(CreateBankTransaction(
                RESPONSE_CALLBACK_ID.REQUEST_BUYSTONE
            ,   URL_BUYSTONE
            ,   writer.ToString()
            ,   this.onBuyStoneContinueSucess
            ,   this.onBuyStoneContinueError
        ));
    }

    private void onBuyStoneContinueSucess(MobageTransaction transaction)
    {
        StartCoroutine(ApplyBankTransaction(
                RESPONSE_CALLBACK_ID.REQUEST_BUYSTONE
            ,   URL_APPLYSTONE
            ,   transaction.id
        ));
    }

    /// <summary>
    /// The SDK error code is copied into httpCode and its description into the header's
    /// description.
    /// </summary>
    private void onBuyStoneContinueError(MobageError error)
    {
        ResponseHeader header = CreateContinueTransactionErrorHeader(error);
        ExecCallback(RESPONSE_CALLBACK_ID.REQUEST_BUYSTONE, header, null);
    }


    /// <summary>
    /// Needs a session id. A reply the server rejects is reported at once. An OK reply's tid goes
    /// to the SDK, whose outcome arrives through onSuccess, onError, or
    /// onContinueTransactionCancel, which reports BILLITEM_CANCEL with no header.
    /// </summary>
    private IEnumerator CreateBankTransaction(RESPONSE_CALLBACK_ID id, string url, string send_json, BankTranDlgCmpCallBackLib.OnSuccess onSuccess, BankTranDlgCmpCallBackLib.OnError onError )
    {
        this.DBG_AddLog(id + " CreateTransaction Start");

        if ( m_SessionID == null ) {
            SendAuthorizeImcompleteCallback( id );
            yield break;
        }

        WWW www = NetworkManager.POST(url, send_json, true);
        yield return www;

        ResponseHeader header;
        string dataText;
        NetworkManager.ParseResponseData(www, out header, out dataText);

        if (header.isResponseOK())
        {
            CreateBankTransactionResponse transaction = LitJson.JsonMapper.ToObject<CreateBankTransactionResponse>(dataText);
            this.DBG_AddLog("CreateTransaction Success");
            this.DBG_AddLog("TransactionID:" + transaction.tid);

            this.DBG_AddLog("ContinueTransaction Start");
            MobageBankDebit.continueTransaction(
                transaction.tid, onSuccess, onError, this.onContinueTransactionCancel
            );
        }
        else
        {
            this.DBG_AddLog("CreateTransaction Error");
            ExecCallback(id, header, dataText);
        }
    }

    
    /// <summary>
    /// Sends tid and marketCode with sessionId, deviceId, userId and uc. The callback fires before
    /// uc and the screens are updated, so listeners still see the old uc.
    /// </summary>
    private IEnumerator ApplyBankTransaction(RESPONSE_CALLBACK_ID id, string url, string transactionID)
    {
        this.DBG_AddLog(id + " ApplyTransaction Start");

        JsonWriter writer = CreateJsonText4SessionID_UserID_UC(false);

        writer.WritePropertyName("tid");
        writer.Write(transactionID);

        writer.WritePropertyName("marketCode");
        writer.Write(MobagePlatform.getMarketCode());

        writer.WriteObjectEnd();	// end write

        string send_json = writer.ToString();

        WWW www = NetworkManager.POST(url, send_json, true);
        yield return www;

        ResponseHeader header;
        string dataText;
        NetworkManager.ParseResponseData(www, out header, out dataText);
        DebugLog.Print("OKK:" + dataText, DebugLog.Category.ALL);
        ExecCallback(id, header, dataText);

        if (header.isResponseOK()) {
            CApplyBankTransactionResponce responce = JsonMapper.ToObject<CApplyBankTransactionResponce>(dataText);
            DebugLog.Print("OKK:" + dataText, DebugLog.Category.NETWORK);
			// Stores the new uc for later requests. Each open screen is sent the balance and the
			// shop list; a screen id of 0 means that screen is not open.
			NetworkManager.updateUc(responce.uc);
            uint screenId = SystemManager.getScreenId<screenMyPage>();
            if (screenId != 0) {
                BaseScreen.sendMessage(screenId, screenMyPage.eReceiveMessage.SetPlayerDataDiamond, responce.balance);
                BaseScreen.sendMessage(screenId, screenMyPage.eReceiveMessage.SetParameterStone, responce.balance);
                BaseScreen.sendMessage(screenId, screenMyPage.eReceiveMessage.SetShopItemList, responce.shop_item_list);
            }
            screenId = SystemManager.getScreenId<GameScreen>();
            if (screenId != 0) {
                BaseScreen.sendMessage(screenId, GameScreen.eReceiveMessage.SetDiaCount, responce.balance);
				BaseScreen.sendMessage(screenId, screenMyPage.eReceiveMessage.SetShopItemList, responce.shop_item_list);
            }
        }
    }
    

    
    private void onContinueTransactionCancel()
    {
        DebugLog.Print("ExecCallback(#10) : RESPONSE_CALLBACK_ID.BILLITEM_CANCEL", DebugLog.Category.NETWORK);
        ExecCallback(RESPONSE_CALLBACK_ID.BILLITEM_CANCEL, null, null);
    }
    
    private ResponseHeader CreateContinueTransactionErrorHeader(MobageError error)
    {
        ResponseHeader header = new ResponseHeader();
        header.status = NETWORK_RESPONSE_ID.SRC_ERROR_MBGSDK;
        header.httpCode = error.code;
        header.description = error.description;
        return header;
    }
    


	/// <summary>
	/// The HMAC covers the plaintext JSON, not the RC4 text that goes in the appRequest field. The
	/// WWW is returned at once, and the caller yields on it or polls isDone.
	/// </summary>
	public static WWW POST( string url, string data, bool isSignature )
	{
		WWWForm form = new WWWForm();
		if(isSignature)
		{
			string HashedKey = CreateSignature(data);
			form.AddField("signature", HashedKey);
		}
        data = Common.GlobalWork.EncryptRc4Text( data );
        form.AddField("appRequest", data);
		
		return new WWW(url, form);
	}
	
	
	
	/// <summary>
	/// Returns false only while the request is unfinished. Otherwise it returns true with a
	/// non-null header. The decrypted body has the form: first line signature, second line header
	/// JSON, rest body. bodyText is set only when the signature check passes. Pass and sigKey allow
	/// a different RC4 key and signature key.
	/// </summary>
	public static bool ParseResponseData( WWW www, out ResponseHeader header, out string bodyText, byte[] Pass = null, string sigKey = NetworkManager.SIGNATURE_KEY )
	{
		header = null;
		bodyText = null;
		
		if(!www.isDone)
		{
			return false;
		}
		
		// A transport error is reported as SRC_ERROR_NETWORK when the device has no network.
		// Otherwise it becomes SRC_ERROR_CONNECT_SERVER, with the first three-digit run in the
		// error text as httpCode. For example, "404 Not Found" gives 404; with no match, TryParse
		// leaves httpCode at 0.
		if(www.error != null)
		{
            string err = www.error;

            if ( CNetworkStatus.IsValid() == false ) {
                header = new ResponseHeader();
                header.status = NETWORK_RESPONSE_ID.SRC_ERROR_NETWORK;
            } else {
                // Fire-and-forget request; its reply is never read.
                SendRequsetDeleteUserCache();

                header = new ResponseHeader();
                header.status = NETWORK_RESPONSE_ID.SRC_ERROR_CONNECT_SERVER;

                Match match = Regex.Match( err, @"\d\d\d", RegexOptions.IgnoreCase);
                int.TryParse(match.Value, out header.httpCode );

                header.description = err;
                string tmp_err = "SRC_ERROR_CONNECT_SERVER:str=" + err + " HttpCode=" + header.httpCode + "(" + (System.Net.HttpStatusCode)( header.httpCode ) + ")";
                DebugLog.CrittercismLeaveBreadcrumb( tmp_err );
            }
		}
		else
		{
 			string body;
			if ( Pass == null ) {
				body = Common.GlobalWork.DecryptRc4Text( www.text );
			} else {
				body = Common.GlobalWork.DecryptRc4TextPass( www.text, Pass );
			}

			string res, tmp;
			// Splits at the first newline only. Text with no newline has no signature line, so it
			// is reported as SRC_APP_ERROR_DATA_NULL.
			NetworkManager.SplitText(body, "\n", out res, out tmp);

			if (tmp == null)
			{
				header = new ResponseHeader();
				header.status = NETWORK_RESPONSE_ID.SRC_APP_ERROR_DATA_NULL;
                if ( body != null ) {
                    DebugLog.Print("ERROR_UNKNOWN www.text=" + body, DebugLog.Category.NETWORK );
                } else {
                    DebugLog.Print("ERROR_UNKNOWN www.text=null", DebugLog.Category.NETWORK );
                }
                return true;
			}
			
			// The signature is recomputed over everything after the first line, header line and
			// body together, and must match the first line exactly.
			string sig = NetworkManager.CreateSignature(tmp, sigKey);
			if (res.CompareTo(sig) != 0)
			{
				header = new ResponseHeader();
				header.status = NETWORK_RESPONSE_ID.SRC_ERROR_SIGNATURE;
				header.description = "RES:" + res + " CMP:" + sig;
                DebugLog.Print("ERROR_UNKNOWN ParseResponseData desc=" + header.description, DebugLog.Category.NETWORK );
				return true;
			}
			
			string headerText;
			// Body text is null when the remainder holds only the header line.
			NetworkManager.SplitText(tmp, "\n", out headerText, out bodyText);
			try
			{
				header = LitJson.JsonMapper.ToObject<ResponseHeader>(headerText);
			}
			catch(Exception e)
			{
				header = new ResponseHeader();
				header.status = NETWORK_RESPONSE_ID.SRC_APP_ERROR_HEADER_JSON_MAPPER;
				header.description = e.Message;
			}

			try
			{
				// If decompression throws, the whole header is replaced, so the server's status is
				// lost and SRC_APP_ERROR_DECOMPRESSION is reported instead.
				if ( header.bCompress )
                {
                    bodyText = Common.GlobalWork.DeCompression( bodyText );
                }
			}
			catch(Exception e)
			{
				header = new ResponseHeader();
				header.status = NETWORK_RESPONSE_ID.SRC_APP_ERROR_DECOMPRESSION;
				header.description = e.Message;
			}

            // These server statuses also trigger the cache-delete request, just as a transport
            // failure does.
            switch( header.status )
            {
                case NETWORK_RESPONSE_ID.SRC_ERROR_CONNECT_DB:
                case NETWORK_RESPONSE_ID.SRC_ERROR_CONNECT_SERVER:
                case NETWORK_RESPONSE_ID.SRC_DB_NORESOURCE:
                {
                    SendRequsetDeleteUserCache();
                    break;
                }
            }
		}
		
		return true;
	}
	
	/// <summary>
	/// Every character of the separator counts as a split point, and the count of 2 keeps any later
	/// separators inside dst2. For example, "a\nb\nc" gives "a" and "b\nc".
	/// </summary>
	private static void SplitText(string src, string separator, out string dst1, out string dst2)
	{
		string[] tmp = src.Split( separator.ToCharArray(), 2 );
		dst1 = tmp.Length > 0 ? tmp[0] : null;
		dst2 = tmp.Length > 1 ? tmp[1] : null;
	}



    public static string SessionID
    {
        get
        {
            return m_SessionID;
        }
    }
	

	/// <summary>
	/// With isEnd false the object is left open. The caller must append its fields and call
	/// WriteObjectEnd before calling ToString.
	/// </summary>
	public static JsonWriter CreateJsonText4SessionID_UserID(bool isEnd)
	{
		JsonWriter writer = CreateJsonText4SessionID(false);	// end not write
		writer.WritePropertyName("userId");
		writer.Write(m_UserID);
		
		if(isEnd)
		{
			writer.WriteObjectEnd();
		}
		
		return writer;
	}

	/// <summary>
	/// Field order is sessionId, deviceId, userId, uc. The uint counter is written as a long.
	/// </summary>
	public static JsonWriter CreateJsonText4SessionID_UserID_UC(bool isEnd)
	{
		JsonWriter writer = CreateJsonText4SessionID(false);	// end not write
		writer.WritePropertyName("userId");
		writer.Write(m_UserID);
		writer.WritePropertyName("uc");
		writer.Write((long)m_uc);
		if(isEnd)
		{
			writer.WriteObjectEnd();
		}
		
		return writer;
	}
	
	/// <summary>
	/// Base builder that every other JSON builder in this class calls.
	/// </summary>
	public static JsonWriter CreateJsonText4SessionID(bool isEnd = false)
	{
		JsonWriter writer = new JsonWriter();
		writer.WriteObjectStart();
		writer.WritePropertyName("sessionId");
		writer.Write(m_SessionID);
		writer.WritePropertyName("deviceId");
		writer.Write(SystemInfo.deviceUniqueIdentifier);
		
		if(isEnd)
		{
			writer.WriteObjectEnd();
		}
		
		return writer;
	}

	public static JsonWriter CreateJsonText4SessionID_UC(bool isEnd = false)
	{
		JsonWriter writer = CreateJsonText4SessionID(false);	// end not write
		writer.WritePropertyName("uc");
		writer.Write((long)m_uc);
		if(isEnd)
		{
			writer.WriteObjectEnd();
		}
		
		return writer;
	}
	
	/// <summary>
	/// ApplyBankTransaction sets this value, and the _UC builders send it with later requests.
	/// </summary>
	public static void updateUc(uint uc)
	{
		m_uc = uc;
	}
	
	/// <summary>
	/// HMAC-SHA1 of the UTF-8 text keyed by the UTF-8 key, Base64 encoded: the 20-byte hash becomes
	/// a 28-character string. A null key falls back to SIGNATURE_KEY.
	/// </summary>
	private static string CreateSignature(string src, string key = null)
	{
		if (key == null)
		{
			key = NetworkManager.SIGNATURE_KEY;
		}
		
		byte[] keyByte = Encoding.UTF8.GetBytes(key);
		HMACSHA1 sha1CryptoServiceProvider = new HMACSHA1(keyByte);
		byte[] srcByte = Encoding.UTF8.GetBytes(src);
		byte[] hashedCode = sha1CryptoServiceProvider.ComputeHash(srcByte);
		string signature = Convert.ToBase64String(hashedCode);
		
		return signature;

	}
	
	
	
	
	/// <summary>
	/// Only debug builds create the log list and subscribe the logging callback. In other builds
	/// m_Log stays null, so DBG_Update and DBG_DrawLog return early.
	/// </summary>
	private void DBG_Init()
	{
		if(!Debug.isDebugBuild)
		{
			return;
		}

		m_Log = new List<KeyValuePair<float, string>>();
		this.Callback += this.DBG_LocalCallback;
	}
	
	public void DBG_AddLog(string msg)
	{
	}
	
	/// <summary>
	/// Drops entries more than 10 seconds old. After each removal it takes a new enumerator,
	/// because the old one is invalid once the list changes.
	/// </summary>
	private void DBG_Update()
	{
		if(!Debug.isDebugBuild)
		{
			return;
		}
		
		if( m_Log == null )
		{
			return;
		}

		
		float ms = Time.realtimeSinceStartup;
		
		List<KeyValuePair<float, string>>.Enumerator it = m_Log.GetEnumerator();
		while(it.MoveNext())
		{
			if( (ms - it.Current.Key ) > 10)
			{
				m_Log.Remove( it.Current );
				it = m_Log.GetEnumerator();
			}
		}

	}
	/// <summary>
	/// Entries are drawn from the bottom of the screen upward, 20 pixels apart, with the first
	/// entry lowest.
	/// </summary>
	private void DBG_DrawLog()
	{
		if(!Debug.isDebugBuild)
		{
			return;
		}

		if( m_Log == null )
		{
			return;
		}

		int y = Screen.height - 20;
		foreach( KeyValuePair<float, string> cur in m_Log)
		{
			GUI.Label(new Rect(10, y, Screen.width, 20), cur.Value);
			y -= 20;
		}
	}
	/// <summary>
	/// Ids with no case of their own are logged by header result. Any non-OK header also logs its
	/// status, code and description.
	/// </summary>
	private void DBG_LocalCallback(RESPONSE_CALLBACK_ID id, ResponseHeader header, string dataText)
	{
		switch(id)
		{
			case RESPONSE_CALLBACK_ID.LOGIN_COMPLETE:
			{
				this.DBG_AddLog("LoginComplete:" + dataText);
				break;
			}
			case RESPONSE_CALLBACK_ID.LOGIN_REQUIRED:
			{
				this.DBG_AddLog("LoginRequired");
				break;
			}
			case RESPONSE_CALLBACK_ID.LOGIN_CANCEL:
			{
				this.DBG_AddLog("LoginCancel");
				break;
			}
			case RESPONSE_CALLBACK_ID.LOGIN_ERROR:
			{
				this.DBG_AddLog("LoginError :" + dataText);
				break;
			}
			case RESPONSE_CALLBACK_ID.LOGOUT_COMPLETE:
			{
				this.DBG_AddLog("LogoutComplete");
				break;
			}
			case RESPONSE_CALLBACK_ID.LOGOUT_CANCEL:
			{
				this.DBG_AddLog("LogoutCancel");
				break;
			}
			case RESPONSE_CALLBACK_ID.BILLITEM_CANCEL:
			{
				this.DBG_AddLog( id.ToString() );
				break;
			}
			default:
			{
				if(header != null)
				{
					if( header.isResponseOK() )
					{	// ordinal case
						this.DBG_AddLog("data:" + dataText);
						this.DBG_AddLog(id + " Complete");
					}
					else
					{
						this.DBG_AddLog(id + " Error");
					}
				}
				break;
			}
		}

		if( header != null && !header.isResponseOK() )
		{
			this.DBG_AddLog("id:" + header.status);
			this.DBG_AddLog("statusCode:" + header.httpCode);
			this.DBG_AddLog("destription:" + header.description);
		}
	}
	/// <summary>
	/// Unity may call OnGUI several times per frame, and it draws only in debug builds.
	/// </summary>
	private void OnGUI()
	{
		if(!Debug.isDebugBuild)
		{
			return;
		}

		this.DBG_DrawLog();
	}
	
	
	/// <summary>
	/// Asks the SDK for the current user's thumbnailUrl. The result arrives as
	/// REQUEST_THUMBNAIL_TEST, with the URL as body or with an SRC_ERROR_MBGSDK header.
	/// </summary>
	public void RequestThumbnailTest()
	{
		this.DBG_AddLog("Request AvatorThumbnail Start");
		List<string> fields = new List<string>();
		fields.Add("thumbnailUrl");
		MobagePeople.getCurrentUser(fields, this.onThumbnailTestOnSucess, this.onThumbnailTestOnError );
	}
	
	private void onThumbnailTestOnSucess(MobageUser user)
	{
		this.DBG_AddLog("Request AvatorThumbnail Success");
		this.DBG_AddLog("URL:" + user.thumbnailUrl);

		ExecCallback( RESPONSE_CALLBACK_ID.REQUEST_THUMBNAIL_TEST, null, user.thumbnailUrl );
	}
	
	private void onThumbnailTestOnError(MobageError error)
	{
		this.DBG_AddLog("Request AvatorThumbnail Error");
		
		ResponseHeader header = new ResponseHeader();
        header.status = NETWORK_RESPONSE_ID.SRC_ERROR_MBGSDK;
		header.httpCode = error.code;
		header.description = error.description;
		ExecCallback( RESPONSE_CALLBACK_ID.REQUEST_THUMBNAIL_TEST, header, null );
	}


	/// <summary>
	/// Static so that ParseResponseData can call it. It sends a closed sessionId/deviceId object as
	/// a signed POST and discards the returned WWW, so the reply is never parsed.
	/// </summary>
	public static void SendRequsetDeleteUserCache()
	{
		DebugLog.Print("exec SendRequsetDeleteUserCache", DebugLog.Category.NETWORK);

		JsonWriter writer = NetworkManager.CreateJsonText4SessionID( true ); // end write
		
		string send_json = writer.ToString();
		NetworkManager.POST( NetworkManager.URL_REQ_DELETE_USER_CACHE, send_json, true );
	}

}
