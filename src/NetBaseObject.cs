/*
 * A Unity MonoBehaviour base class that runs a per-frame lifecycle for screens that talk to the
 * server. Each Update first passes through a network gate, then runs a short load sequence
 * (garbage collection, createObj, start), then hands control to the subclass hooks. The gate,
 * NetworkConnect, keeps the object in the NETWORK step while login status, blocked-play states and
 * token authorization are resolved. It then advances a numeric network state that subclasses start
 * with startNetworkState and drive by overriding network(). NetworkCallback, registered in Awake,
 * only records result states, error ids and step numbers, which the next Update acts on. Login
 * step, token step and the error-callback hook are static, so all instances share them.
 */
using UnityEngine;
using System;
using System.IO;
using LitJson;

public class NetBaseObject : MonoBehaviour
{
	/// <summary>
	/// Exposes the current lifecycle step as its EMode integer, from 0 for NETWORK up to 7 for
	/// MOVE.
	/// </summary>
	public int m_Step_stat { get{ return (int)m_Step; } }
	
/// <summary>
/// Kept as a uint in the static m_iTokenStep. NetworkNotTokenAuthentication advances it, and
/// NetworkCallback sets CHK, TO_OK or ERROR when a response arrives.
/// </summary>
private	enum TOKENSTEP : uint
	{
		OK = 0,
		CHK,			//開始
		AUTHORIZE_WAIT,
		TO_OK,
		ERROR,
		ERROR_WAIT,
	}

	/// <summary>
	/// The declared order matters: LateUpdate and FixedUpdate test m_Step &gt;= LOADWAIT, so their
	/// hooks run only in LOADWAIT, FADEWAIT and MOVE.
	/// </summary>
	private enum EMode : int
	{
		NETWORK = 0,	//ネットワーク接続
		LOAD,			//ロード開始
		LOAD_WAIT,		//ロード待ち
		CREATE_OBJ_WAIT,//Meshの読み込みが完了したのでオブジェクト作成開始
		INIT,			//初期化開始
		LOADWAIT,		//次のＥＲ開始待ち
		FADEWAIT,		//ＦＡＤＥ終了待ち
		MOVE,			//通常処理
	}

	/// <summary>
	/// Stored as uint in three fields: m_iNetState (current), m_iNetResultState (handed over by
	/// callbacks) and m_iNetSaveState (restored when a retry has nothing to resend). Code only
	/// tests these for equality.
	/// </summary>
	protected enum ENetMode : int
	{
		WAIT = 0,	// ネットワーク接続中
		END,		// ネットワーク接続終了
		FIRST,		// 最初の通信
		RETRY,		// リトライ
		LISTEXIST,  // 待機中通信が存在する時
		DEVICE_AUTHORIZE,
		ERRORWAIT_RETRY,    // リトライ
		ERRORWAIT_APPEND,   // リトライ
		ERRORWAIT_CHANGE,   // リトライ
		ERROR_TO_RETRY,
		ERROR_TO_APPEND,
		ERROR_TO_CANCEL,
		ERRORWAIT_CANCEL,   // リトライ
		ERROR_TO_RETRY_AUTO, // 自動リトライ
		ERRORWAIT,
		MAX,		// 最大
	}
	/// <summary>
	/// The single dialog this object is waiting on. Each blocking step creates it, polls IsClose
	/// each frame and sets it back to null once handled.
	/// </summary>
	protected NetworkErrorDialog _errorDialog = null;

	private	EMode						m_Step;								//ライフスタイル
	/// <summary>
	/// Chooses where NETWORK goes once the gate passes: LOAD runs the load sequence, and any other
	/// value goes through LOADWAIT to MOVE.
	/// </summary>
	private	EMode						m_NextStep;							//次のステップ

	/// <summary>
	/// Read by NetworkConnect every frame and written only through setNetworkStateLocal.
	/// </summary>
	private	uint						m_iNetState;						//ネットワーク状態
	private	uint						m_iNetSaveState;					//ネットワーク保存状態
	/// <summary>
	/// Set from callbacks. It is copied into m_iNetState, and reset to WAIT, only while the current
	/// state is WAIT or LISTEXIST.
	/// </summary>
	private	uint						m_iNetResultState;					//ネットワーク結果状態

	/// <summary>
	/// Seconds counted in the CHANGE_WAIT login step; once it passes 4, another checkLoginStatus is
	/// issued.
	/// </summary>
	static private float						m_LoginChkCount = 0.0f;
	/// <summary>
	/// Set by PauseEnd. While it stays set and the step is NETWORK or LOAD, Update counts
	/// m_LoginChkCount2 up to 10 seconds before checking login status again.
	/// </summary>
	static private bool							m_LoginChkFlag = false;
	static private float						m_LoginChkCount2 = 0.0f;
	/// <summary>
	/// When false, the next CHK or CHANGE_WAIT login step issues checkLoginStatus once and sets
	/// this back to true.
	/// </summary>
	static private	bool						m_LoginCallFlag = true;		//ログインコールフラグ
	/// <summary>
	/// Static, so one login step is shared by every instance. Value 7 is FLOW_RETRY_WAIT + 1, the
	/// network-error variant of the retry wait.
	/// </summary>
	static private	uint						m_iLoginStep = 0;			//ログインステップ
	static private	uint						m_iTokenStep = 0;			//トークンステップ
	/// <summary>
	/// -1 means normal play. 0→1 is the version dialog, 2→3 maintenance, 4→5 client mismatch then
	/// quit, 6→7 a server-supplied dialog, and 99 blocks for good. NetworkCallback sets the entry
	/// values 0, 2 and 6.
	/// </summary>
	private int									m_iNotPlayGameStep;			//メンテナンス中等のプレイが出来ない状態になった時のエラーステップ

	/// <summary>
	/// Seconds left before a silent login retry; SetLoginStep sets it to 0.5 when entering a
	/// retry-wait step.
	/// </summary>
	private float								m_loginErrorRetryWait;
	/// <summary>
	/// Counts entries into the retry-wait login steps. Once it exceeds 2, an error dialog replaces
	/// the silent retry. It resets to 0 on RESPONSE_OK or any unlisted response id.
	/// </summary>
	private int									m_loginAutoRetryCount;
	/// <summary>
	/// Parsed payload for the step 6 dialog; its result field becomes that dialog's only button.
	/// </summary>
	private ErrorCommonDialogResponce			m_errorCommonDialogData;
	public int									cnt;

	///////////////////////////////
	// ネットワーク処理
	///////////////////////////////
	protected enum ENetRet
	{
		WAIT = 0,	// ネットワーク接続中
		RETRY,		// リトライ
		END,		// ネットワーク接続終了
		MAX,		// 最大
	}
	public void Awake()
	{
		_errorDialog = null;

		// Starting with LOAD queued means the first gate pass runs the load sequence instead of
		// jumping to MOVE.
		m_Step = EMode.NETWORK;
		m_NextStep = EMode.LOAD;
		m_iNotPlayGameStep = -1;
		// The token steps call CTokenObject.Instance without a null check, so the instance must
		// exist before the first Update.
		if( CTokenObject.Instance == null )
		{
			CTokenObject.Create();
		}
		
		NetworkManager manager = NetworkManager.Instance;
		if( null != manager )
		{
			// This subscription is how responses reach this object's state machine.
			manager.Callback +=new NetworkManager.ResponseCallback( NetworkCallback );
		}

		// Current WAIT with result END: the first gate pass copies END into the current state, and
		// the next pass returns true. An object with nothing pending therefore leaves NETWORK two
		// frames after the login and token checks clear.
		setNetworkState( (uint)ENetMode.WAIT, false );
		setNetworkResultState( (uint)ENetMode.END );
		setNetworkSaveState( (uint)ENetMode.WAIT );
	}
	
	public void Start()
	{
	}

	///////////////////////////////
	// ディスプレイ更新
	///////////////////////////////
	public void Update()
	{
		// flg is true only in NETWORK or LOAD. In every other step the resume login timer is
		// cleared at once, so it survives only while the gate or load is active.
		bool flg = false;
		if( _errorDialog != null )
		{
			_errorDialog.Update();
		}
		
		switch( m_Step )
		{
		case EMode.NETWORK:
		case EMode.LOAD:	   flg = true;	break;
		default:						break;
		}
		
		if( flg && m_LoginChkFlag )
		{
			m_LoginChkCount2 += Time.deltaTime;
		
			// Example: at 60 frames per second this fires after about 600 frames in NETWORK or
			// LOAD. It marks the check as called and disarms the timer.
			if( m_LoginChkCount2 > 10.0f )
			{
				DebugLog.Print( "###checkLoginStatus()", DebugLog.Category.ALL );
				CMobageLogin.checkLoginStatus();
				m_LoginChkCount2 = 0.0f;
				m_LoginCallFlag = true;
				m_LoginChkFlag = false;
			}
		}else{

			m_LoginChkFlag = false;
			m_LoginChkCount2 = 0.0f;
		}
		
		switch( m_Step )
		{
		case EMode.NETWORK:
			// NetworkConnect returns true only when the state passes through END or no
			// NetworkManager exists.
			if( NetworkConnect() )				// ネットワーク接続
			{
				// On first start m_NextStep is LOAD, so the step goes to LOAD with MOVE queued.
				// After INIT, startNetworkState has set m_NextStep to MOVE, so the step goes
				// NETWORK → LOADWAIT → MOVE.
				if( m_NextStep != EMode.LOAD )
				{
					m_Step = EMode.LOADWAIT;
				}else{
					m_Step = m_NextStep;
					m_NextStep = EMode.MOVE;
				}
			}
			break;
		case EMode.LOAD:						// ロード開始
			// Garbage is collected on two consecutive frames, and createObj runs after the second
			// collection.
			System.GC.Collect();
			m_Step = EMode.LOAD_WAIT;
			break;
		case EMode.LOAD_WAIT:					// ロード待ち
			System.GC.Collect();
			createObj();
			m_Step = EMode.CREATE_OBJ_WAIT;
			break;
		// Leaves one frame between createObj and start.
		case EMode.CREATE_OBJ_WAIT:
			m_Step = EMode.INIT;
			break;
		case EMode.INIT:						// 初期化
			// startNetworkState(FIRST) sets m_Step back to NETWORK with MOVE next. A subclass's
			// first request therefore goes through the gate and network() before update() ever
			// runs.
			start();
			startNetworkState( (uint)ENetMode.FIRST );
			break;
		case EMode.LOADWAIT:					// ロード待ち
			m_Step = EMode.MOVE;
			break;
		// Moves to m_NextStep on its first frame.
		case EMode.FADEWAIT:					// フェード待ち
			m_Step = m_NextStep;
			break;
		case EMode.MOVE:
		default:
			// MOVE and any unlisted step call the subclass update every frame.
			update();
			break;
		}
		
		// Runs every frame in every step, including while the gate is blocking.
		update_after();
	}
	
	///////////////////////////////
	// ディスプレイ遅延更新
	///////////////////////////////
	public void LateUpdate()
	{
		// Skipped during NETWORK and the load steps, so subclass late logic never sees a
		// half-built object.
		if( m_Step >= EMode.LOADWAIT )
		{
			lateUpdate();
		}
	}

	///////////////////////////////
	// 物理更新
	///////////////////////////////
	public void FixedUpdate()
	{
		if( m_Step >= EMode.LOADWAIT )
		{
			fixedUpdate();
		}
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	protected virtual void createObj()
	{
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	public void OnDestroy()
	{
		
		onDestroy();
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	public void OnApplicationPause()
	{
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	public void PauseStart()
	{
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	public void PauseEnd()
	{
		// Arms the resume check described at m_LoginChkFlag. Clearing m_LoginCallFlag also lets
		// the CHK login step call checkLoginStatus once if the login flag is set.
		m_LoginChkFlag = true;
		m_LoginChkCount2 = 0.0f;
		
		m_LoginCallFlag = false;
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	public bool IsNetworkConnect()
	{
		// True while the gate is active, including while a dialog or token check is blocking it.
		return ( m_Step == EMode.NETWORK );
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	static public bool dialogCancelEnable { set{ m_dialogCancelEnable = value; } get{ return m_dialogCancelEnable; } }
	/// <summary>
	/// Static and shared. It is passed to the dialogs opened by the ERROR_TO_* and DEVICE_AUTHORIZE
	/// states; the other dialogs always pass true.
	/// </summary>
	static private bool m_dialogCancelEnable = true;
	
	///////////////////////////////
	// 
	///////////////////////////////
	public void FixedReStart()
	{
		// Reruns the whole sequence, including createObj and start, but does nothing while a
		// blocked-play step is active.
		if( m_iNotPlayGameStep == -1 )
		{
			m_Step = EMode.NETWORK;
			m_NextStep = EMode.LOAD;
		}
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	
	protected virtual ENetRet network()
	{
		// Returning END by default makes a FIRST state end on its first frame, so a subclass with
		// no requests passes straight through.
		return ENetRet.END;
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	
	protected virtual bool networkError()
	{
		return false;
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	
	protected virtual void start()
	{
	}

	///////////////////////////////
	// 
	///////////////////////////////
	
	protected virtual void update()
	{
	}
	
	protected virtual void update_after()
	{
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	
	protected virtual void fixedUpdate()
	{
	
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	
	protected virtual void lateUpdate()
	{
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	
	protected virtual void onDestroy()
	{
	}

	///////////////////////////////
	// 
	///////////////////////////////
	protected virtual bool pushAndroidBackButton()
	{
		return false;
	}

	///////////////////////////////
	// エラーダイアログの結果による処理
	///////////////////////////////
	protected virtual void ErrorAction( NetworkErrorDialog.Result result )
	{
		// Maps each dialog result to an overridable handler.
		switch( result )
		{
		case NetworkErrorDialog.Result.None:	ErrorNone();	break;
		case NetworkErrorDialog.Result.Reboot:	ErrorReboot();	break;
		case NetworkErrorDialog.Result.Store:	ErrorStore();	break;
		case NetworkErrorDialog.Result.Cancel:	ErrorCancel();	break;
		case NetworkErrorDialog.Result.Retry:	ErrorRetry();	break;
		case NetworkErrorDialog.Result.Close:	ErrorClose();	break;
		case NetworkErrorDialog.Result.Title:	ErrorTitle();	break;
		case NetworkErrorDialog.Result.Quit:	ErrorQuit();	break;
		case NetworkErrorDialog.Result.Home:	ErrorHome();	break;
		default:
			DebugLog.PrintError( "unknown error", DebugLog.Category.ALL );
			break;
		}
		// Runs for every result, including one that was logged as unknown.
		communicatingScreenManager.errorAction( result );
	}

	protected virtual void ErrorNone()
	{
	}

	protected virtual void ErrorReboot()
	{
		// Reboot, Close and Title all leave a breadcrumb and ask GameManager to return to the
		// title.
		DebugLog.CrittercismLeaveBreadcrumb( GetType().Name + " setReturnTitle --- ErrorReboot" );
		GameManager.setReturnTitleOn();
	}

	protected virtual void ErrorStore()
	{
		GameManager.OpenURL( "https://play.google.com/store/apps/details?id=YOUR_APP_ID" );
	}

	protected virtual void ErrorCancel()
	{
	}

	protected virtual void ErrorRetry()
	{
		// Sets the ResourceManager download-retry flag. The network-state change that goes with a
		// Retry is made by the caller, not here.
		ResourceManager.bRetryDownLoad = true;
	}

	protected virtual void ErrorClose()
	{
		DebugLog.CrittercismLeaveBreadcrumb( GetType().Name + " setReturnTitle --- ErrorClose" );
		GameManager.setReturnTitleOn();
	}

	protected virtual void ErrorQuit()
	{
		Application.Quit();
	}

	protected virtual void ErrorTitle()
	{
		DebugLog.CrittercismLeaveBreadcrumb( GetType().Name + " setReturnTitle --- ErrorTitle" );
		GameManager.setReturnTitleOn();
	}

	protected virtual void ErrorHome()
	{
		DebugLog.CrittercismLeaveBreadcrumb( GetType().Name + " NetBaseObject --- ErrorHome" );
		uint screenId = SystemManager.getScreenId<screenMyPage>();
		// A screen id of 0 is treated as no such screen, and the method falls back to returning to
		// the title.
		if( screenId != 0 )
		{
			BaseScreen.sendMessage( screenId, screenMyPage.eReceiveMessage.ChangeCategory, new object[]{ screenMyPage.eCategory.Home } );
		}
		else
		{
			DebugLog.CrittercismLeaveBreadcrumb( GetType().Name + " setReturnTitle --- ErrorTitle" );
			GameManager.setReturnTitleOn();
		}
	}
	
	///////////////////////////////
	// ネットワーク接続
	///////////////////////////////
	private bool NetworkConnect()
	{
		NetworkManager manager = NetworkManager.Instance;
		if( null == manager )
		{
			// Without a NetworkManager the gate passes immediately, so the lifecycle still runs.
			return true;
		}

		// The checks run in a fixed order: login, blocked play, token. Each returns true while
		// still busy, which ends this frame's pass, so later checks and the state switch wait.
		if( NetworkNotMobageLogin() == true )
		{
			return false;
		}

		// メンテナンス中等のプレイが出来ない状態になっていたら、エラーを表示する（どの画面にも追加されるようにbaseに追加）
		if( NetworkNotPlayGame() == true )
		{
			return false;
		}
		
		//############################################################
		// トークンが有効かどうかをチェックし、無ければ取得する。
		if( NetworkNotTokenAuthentication() == true )
		{
			return false;
		}

		switch( (ENetMode)getNetworkState() )
		{
		default:						// ネットワーク中

			// FIRST and every state without its own case call network() each frame until it
			// returns END or WAIT.
			switch( network() )
			{
				default:		break;
				case ENetRet.RETRY:		break;
				case ENetRet.END:		setNetworkStateEnd();	break;
				case ENetRet.WAIT:		setNetworkStateWait();	break;
			}
			break;

		case ENetMode.LISTEXIST:
			// A result from a callback takes priority. Otherwise the state waits for
			// NetworkManager's in-flight list to empty, then becomes END.
			if( m_iNetResultState != (uint)ENetMode.WAIT )
			{
				setNetworkState( m_iNetResultState, false );
				setNetworkResultState( (uint)ENetMode.WAIT );
				break;
			}
			else
			{
				// 通信中のリストがあるのかチェック
				if( manager != null && manager.isINetLinkExist() )
				{
					break;
				}
				// 通信リストが空になったら
				setNetworkState( (uint)ENetMode.END, false );
			}
			break;
			
		case ENetMode.WAIT:
			// WAIT idles until a callback stores a result state.
			if( m_iNetResultState != (uint)ENetMode.WAIT )
			{
				setNetworkState( m_iNetResultState, false );
				setNetworkResultState( (uint)ENetMode.WAIT );
			}
			break;
			
		case ENetMode.END:
			// END is consumed here: it flips to WAIT and is reported once, which lets Update leave
			// NETWORK.
			setNetworkStateWait();
			return true;
			
		case ENetMode.RETRY:					// エラー発生中
			// Resends the request kept in m_last_error_response_callback_id. If that is refused,
			// the save state is restored. After startNetworkState(FIRST) the save state is FIRST,
			// so network() rebuilds the request; with Awake's save state WAIT, the state goes to
			// END.
			if( NetworkManager.Instance.retryNetRequest(m_last_error_response_callback_id) != false )
			{
				setNetworkState( (uint)ENetMode.LISTEXIST, false );
				setNetworkResultState( (uint)ENetMode.WAIT );
			}
			else{
				if( getNetworkSaveState() == (uint)ENetMode.WAIT )
				{
					setNetworkStateEnd();
				}else{
					setNetworkState( getNetworkSaveState(), false );
				}
			}
			break;

		case ENetMode.ERROR_TO_RETRY:			// リトライ確認に切り替える
		
			// This and the next two cases open a dialog for the last error id, unless the
			// registered error callback reported it handled. Either way they notify the screen
			// manager and move to ERRORWAIT.
			if(!m_ErrorTreated){
            _errorDialog = new NetworkErrorDialog();
            _errorDialog.Open(
          		m_last_error_response_id,m_maintenanceMessage, dialogCancelEnable
          		);
			}
            
            communicatingScreenManager.receiveError(m_last_error_response_id);
            
			setNetworkState( (uint)ENetMode.ERRORWAIT, false );
			break;

		case ENetMode.ERROR_TO_CANCEL:			// キャンセル確認に切り替える

			if(!m_ErrorTreated){
            _errorDialog = new NetworkErrorDialog();
            _errorDialog.Open(
          		m_last_error_response_id,m_maintenanceMessage, dialogCancelEnable
          		);
			}
            
            communicatingScreenManager.receiveError(m_last_error_response_id);
            
			setNetworkState( (uint)ENetMode.ERRORWAIT, false );
			break;
		
		case ENetMode.DEVICE_AUTHORIZE:
		case ENetMode.ERROR_TO_APPEND:			// エラー終了

			if(!m_ErrorTreated){
            _errorDialog = new NetworkErrorDialog();
            _errorDialog.Open(
          		m_last_error_response_id,m_maintenanceMessage, dialogCancelEnable
          		);
			}
            
            communicatingScreenManager.receiveError(m_last_error_response_id);
            
			setNetworkState( (uint)ENetMode.ERRORWAIT, false );
			break;
			
		case ENetMode.ERRORWAIT:
			// When the registered callback handled the error, no dialog was opened, so the state
			// ends at once and pending callbacks are cancelled.
			if( m_ErrorTreated )
			{
				//呼び出し元で処理されたので何もしない。
				setNetworkStateEnd();
				NetworkManager.Instance.CancelCallback();
			}
			else if( _errorDialog != null && _errorDialog.IsClose() )
			{
				ErrorAction( _errorDialog.GetResult() );
				// Cancel, Close, Reboot, Title and Home end the state. Retry goes to RETRY. Store
				// and any other result go to ERRORWAIT_CHANGE, which has no exit in
				// NetworkConnect.
				if( _errorDialog.GetResult() == NetworkErrorDialog.Result.Cancel )
				{
					setNetworkStateEnd();
					NetworkManager.Instance.CancelCallback();
				}
				else if( _errorDialog.GetResult() == NetworkErrorDialog.Result.Close )
				{
					setNetworkStateEnd();
					NetworkManager.Instance.CancelCallback();
				}
				else if( _errorDialog.GetResult() == NetworkErrorDialog.Result.Reboot )
				{
					setNetworkStateEnd();
					NetworkManager.Instance.CancelCallback();
				}
				else if( _errorDialog.GetResult() == NetworkErrorDialog.Result.Retry )
				{
					setNetworkState( (uint)ENetMode.RETRY, false );
				}
				else if( _errorDialog.GetResult() == NetworkErrorDialog.Result.Store )
				{
					setNetworkState( (uint)ENetMode.ERRORWAIT_CHANGE, false );
					NetworkManager.Instance.CancelCallback();
				}
				else if( _errorDialog.GetResult() == NetworkErrorDialog.Result.Title )
				{
					NetworkManager.Instance.CancelCallback();
					setNetworkStateEnd();
				}
				else if( _errorDialog.GetResult() == NetworkErrorDialog.Result.Home )
				{
					NetworkManager.Instance.CancelCallback();
					setNetworkStateEnd();
				}
				else{
					NetworkManager.Instance.CancelCallback();
					setNetworkState( (uint)ENetMode.ERRORWAIT_CHANGE, false );
				}
				_errorDialog = null;
			}
			
			// Runs on every ERRORWAIT frame, so the error hook is dropped after its first error
			// and m_ErrorTreated resets. A caller that wants the hook again must call
			// setErrorCallBack again.
			releaseErrorCallBack();
			break;

		case ENetMode.ERROR_TO_RETRY_AUTO:

            // An automatic retry skips the dialog. ErrorAction(Retry) sets the ResourceManager
            // flag and informs the screen manager, then RETRY resends the request.
            ErrorAction(NetworkErrorDialog.Result.Retry);

			
			setNetworkState( (uint)ENetMode.RETRY, false );
			break;
			
		case ENetMode.ERRORWAIT_CHANGE:
			// Stays here until a subclass calls startNetworkState or setNetworkResultStateEnd.
			break;
		}
		
		return false;
	}

	enum LOGINSTEP : uint
	{
		CHK = 0,			//開始
		SUCCESS_CHK,		//成功
		FAILED_CHK,			//失敗
		DIALOG,				//エラー表示
		CHANGE_WAIT,		//切り替え終了ウェイト
		FLOW_RETRY,			//ステップリトライ
		FLOW_RETRY_WAIT,	//ステップリトライウェイト
		/// <summary>
		/// CHANGE is pinned to 8 so that 7 stays free for FLOW_RETRY_WAIT + 1.
		/// </summary>
		CHANGE = 8,			//エラー切り替え
	}

	///////////////////////////////
	// ログインステータスをチェック
	///////////////////////////////
	private bool NetworkNotMobageLogin()
	{
		// Returns true, blocking the gate, in every case except CHK with the login flag set.
		switch( m_iLoginStep )
		{
		default:
			// Any unlisted value, such as one left over from another state, is sent to the error
			// dialog step.
			m_iLoginStep = (uint)LOGINSTEP.DIALOG; 
			DebugLog.Print( "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
			break;
		case (uint)LOGINSTEP.CHK:						// ログインチェック開始

			// With the login flag set the gate continues. Otherwise the break returns true and the
			// gate waits for a login callback to move the step.
			if( CMobageLogin.GetLoginFlag() == true )
			{
				// SRC_ERROR_MBGSDKを返したらログインチェックを行う
				if( !m_LoginCallFlag )
				{
					DebugLog.Print( "###checkLoginStatus()", DebugLog.Category.ALL );
					CMobageLogin.checkLoginStatus();
					m_LoginCallFlag = true;
				}
				
				return false;
			}
			break;
			

		case (uint)LOGINSTEP.SUCCESS_CHK:						// ログイン状態

            if(_errorDialog != null)
            { 
            	_errorDialog = null;
          	}
			
			// Records the login and sets the network state to RETRY so the interrupted request is
			// resent, then returns to CHK on the next frame.
			CMobageLogin.SetLoginFlag();
			setNetworkState( (uint)NetBaseObject.ENetMode.RETRY, false );
			m_iLoginStep = (uint)LOGINSTEP.CHK; 
			DebugLog.Print(  "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
			break;
		case (uint)LOGINSTEP.FAILED_CHK:						// ログイン状態

            if(_errorDialog != null)
            { 
            	_errorDialog = null;
          	}
            
			m_iLoginStep = (uint)LOGINSTEP.CHK; 
			DebugLog.Print(  "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
			break;
		case (uint)LOGINSTEP.DIALOG:											// エラーダイアログ表示

            // Opens the SDK-error dialog, and CHANGE_WAIT then waits for it.
            _errorDialog = new NetworkErrorDialog();
            _errorDialog.Open(
          	NETWORK_RESPONSE_ID.SRC_ERROR_MBGSDK, null,true
          		);
			
			communicatingScreenManager.receiveError(NETWORK_RESPONSE_ID.SRC_ERROR_MBGSDK);
			
            m_iLoginStep = (uint)LOGINSTEP.CHANGE_WAIT; 
			DebugLog.Print(  "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
			
			break;
		case (uint)LOGINSTEP.CHANGE_WAIT:										// エラー終了

		
			// While the dialog is open, login status is rechecked every 4 seconds whenever no
			// check is outstanding. Once the dialog closes, or if there is none, the application
			// quits.
			if( !m_LoginCallFlag && m_LoginChkCount > 4.0f )
			{
				// MBGSDKエラー時はログイン状態チェック
				DebugLog.Print( "###checkLoginStatus()", DebugLog.Category.ALL );
				CMobageLogin.checkLoginStatus();
				
				m_LoginCallFlag = true;
				m_LoginChkCount = 0.0f;
			}else{
			
				m_LoginChkCount += Time.deltaTime;
			}

            if(_errorDialog != null)
            {
            	if( _errorDialog.IsClose() == false )
            	{
            		break;
            	}
            	
            	_errorDialog = null;
            }

			Application.Quit();
			break;
		case (uint)LOGINSTEP.FLOW_RETRY:
			// Takes two frames to get back to CHK: FLOW_RETRY, then FAILED_CHK.
			m_iLoginStep = (uint)LOGINSTEP.FAILED_CHK;
			DebugLog.Print(  "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
			break;
		case (uint)LOGINSTEP.FLOW_RETRY_WAIT:

            if(_errorDialog != null)
            {
                _errorDialog.ForceClose(-1);
            	_errorDialog = null;
            }
            
            // Example: the first and second LOGIN_ERROR raise the count to 1 and 2, each waiting
            // 0.5 seconds before CHANGE rechecks the login. The third raises it to 3, which shows
            // the connect-server dialog instead.
            if (m_loginAutoRetryCount <= 2) {

				if (m_loginErrorRetryWait > 0f) {

	         	   	m_loginErrorRetryWait -= Time.deltaTime;

         	   		break;
         	   	}
         	   	
         	} else {

					//IOSでタイムアウト時に必ず失敗していたので、リトライ回数をカウントして初期画面に戻すようにした
					//							ダイアログ2
					_errorDialog = new NetworkErrorDialog();
		            _errorDialog.Open(
		          		NETWORK_RESPONSE_ID.SRC_ERROR_CONNECT_SERVER, null,true
		          		);
					communicatingScreenManager.receiveError(NETWORK_RESPONSE_ID.SRC_ERROR_CONNECT_SERVER);
         	}
			
         	m_iLoginStep = (uint)LOGINSTEP.CHANGE;
			DebugLog.Print(  "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
			break;
			
		// Same flow as FLOW_RETRY_WAIT, but the dialog shown after three tries uses the network
		// error id.
		case (uint)LOGINSTEP.FLOW_RETRY_WAIT + 1:

            if(_errorDialog != null)
            {
                _errorDialog.ForceClose(-1);
            	_errorDialog = null;
            }

            if (m_loginAutoRetryCount <= 2) {

				if (m_loginErrorRetryWait > 0f) {

	         	   	m_loginErrorRetryWait -= Time.deltaTime;

         	   		break;
         	   	}
         	   	
			} else {

         	   	//							ダイアログ2
				_errorDialog = new NetworkErrorDialog();
            	_errorDialog.Open(
          			NETWORK_RESPONSE_ID.SRC_ERROR_NETWORK,null,true
          		);
				communicatingScreenManager.receiveError(NETWORK_RESPONSE_ID.SRC_ERROR_NETWORK);
			}         	   	
			
			m_iLoginStep = (uint)LOGINSTEP.CHANGE;
			DebugLog.Print(  "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
			break;

		case (uint)LOGINSTEP.CHANGE: //retryしたのでcheck_wait再開させる

            if(_errorDialog != null)
            {
            	// Waits for any open dialog to close, then rechecks login and returns to CHK.
            	if( _errorDialog.IsClose() == false )
            	{
            		break;
            	}
            	
            	_errorDialog = null;
            }

			//クリアー以外は初期画面に戻す
			CMobageLogin.checkLoginStatus();
			m_iLoginStep = (uint)LOGINSTEP.CHK;
			DebugLog.Print(  "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
			break;
		}
		
		return true;
	}
	
	///////////////////////////////
	// ログインステップ変更
	///////////////////////////////
	private void SetLoginStep( LOGINSTEP nextLoginStep )
	{
		// Leaving a step that may hold a dialog force-closes it, so a new step never inherits a
		// stale dialog.
		switch( m_iLoginStep )
		{
			case (uint)LOGINSTEP.DIALOG				:
			case (uint)LOGINSTEP.CHANGE_WAIT			:
			case (uint)LOGINSTEP.FLOW_RETRY_WAIT		:
			case (uint)LOGINSTEP.FLOW_RETRY_WAIT + 1	:
			case (uint)LOGINSTEP.CHANGE					:

	            if(_errorDialog != null)
	            { 
	            	_errorDialog.ForceClose(-1);
	            	_errorDialog = null;
	            }
				break;
		}
		
		// Only the two retry-wait steps arm the 0.5-second wait and increment the retry counter.
		if( nextLoginStep == LOGINSTEP.FLOW_RETRY_WAIT || nextLoginStep == LOGINSTEP.FLOW_RETRY_WAIT + 1 )
		{
			//0.5は妥当では無いけど、現状特に不都合が無いので採用した・・・
			m_loginErrorRetryWait = 0.5f;
			m_loginAutoRetryCount++;
		}
		
		m_iLoginStep = (uint)nextLoginStep;
	}

	///////////////////////////////
	// メンテナンス中等のプレイが出来ない状態かをチェック
	///////////////////////////////
	private bool NetworkNotPlayGame()
	{
		switch( m_iNotPlayGameStep )
		{
		case 0:			// 起動時のバージョンチェックで更新ありの場合
			_errorDialog = new NetworkErrorDialog();
            _errorDialog.Open(
            	NETWORK_RESPONSE_ID.SRC_ERROR_VERSION, null,true
          		);
			communicatingScreenManager.receiveError(NETWORK_RESPONSE_ID.SRC_ERROR_VERSION);
			
			m_iNotPlayGameStep = 1;
			break;
		case 1:			// 起動時のバージョンチェックの終了
			if( _errorDialog != null && _errorDialog.IsClose() )
			{
				// The mismatch dialog in step 4 follows whatever button closed the version dialog.
				ErrorAction( _errorDialog.GetResult() );
				m_iNotPlayGameStep = 4;
				_errorDialog = null;
			}
			break;
		case 2:			// メンテナンス中
			
			_errorDialog = new NetworkErrorDialog();
            _errorDialog.Open(
            	NETWORK_RESPONSE_ID.SRC_MAINTENANCE, m_maintenanceMessage, true
          		);
			communicatingScreenManager.receiveError(NETWORK_RESPONSE_ID.SRC_MAINTENANCE);
			
			m_iNotPlayGameStep = 3;
			break;
		case 3:			// メンテナンス終了
			if( _errorDialog != null && _errorDialog.IsClose() )
			{
				ErrorAction( _errorDialog.GetResult() );
				// ERROR_TO_CANCELのときにRetry押された場合を考慮
				if( _errorDialog.GetResult() == NetworkErrorDialog.Result.Retry )
				{
					// Only Retry leaves maintenance. It resends the request and restarts token
					// authorization if the token flag is not set.
					setNetworkState( (uint)ENetMode.RETRY, false );
					m_iNotPlayGameStep = -1;
					if (!CTokenObject.Instance.GetTokenFlag())
					{
						m_iTokenStep = (uint)TOKENSTEP.CHK;
					}
				}
				else
				{
					// Any other result blocks for good with step 99 and quits.
					m_iNotPlayGameStep = 99;
					setNetworkState( (uint)ENetMode.ERRORWAIT_CHANGE, false );
					Application.Quit();
				}
				_errorDialog = null;
			}
			break;
		case 4:			// クライアントバージョン不一致

			// A small common dialog built from SYSTEM message table entries; after it closes the
			// game quits.
			MessageManager mm2 = SystemManager.getMessageManager();
			_errorDialog = new NetworkErrorDialog();
            _errorDialog.Open(
          		CommonDialog.Small, mm2.getMessage(EResourceMessage.SYSTEM, 81), new string[]{mm2.getMessage(EResourceMessage.SYSTEM, 83)}
          		);
			m_iNotPlayGameStep = 5;
			break;
		case 5:			// ゲームを終了する
			if( _errorDialog != null && _errorDialog.IsClose() )
			{
				m_iNotPlayGameStep = 99;
				setNetworkState( (uint)ENetMode.ERRORWAIT_CHANGE, false );
				Application.Quit();
				_errorDialog = null;
			}
			break;
		case 6:			// 会議専用のダイアログ
			// The dialog gets exactly one button, whose result comes from the parsed payload.
			NetworkErrorDialog.Result[] ary = {(NetworkErrorDialog.Result)m_errorCommonDialogData.result};
			
			_errorDialog = new NetworkErrorDialog();
            _errorDialog.Open(
            	NETWORK_RESPONSE_ID.SRC_ERROR_COMMON_DIALOG, m_errorCommonDialogData.msg, true, ary
          		);
			communicatingScreenManager.receiveError(NETWORK_RESPONSE_ID.SRC_ERROR_COMMON_DIALOG);
			
			m_iNotPlayGameStep = 7;
			break;
		case 7:			// 会議専用のダイアログ終了
			if( _errorDialog != null && _errorDialog.IsClose() )
			{
				// The dialog is left set and the state moves to ERRORWAIT. NetworkConnect then
				// finds it already closed, runs ErrorAction on its result and picks the next
				// state, unless m_ErrorTreated is set.
				setNetworkState( (uint)ENetMode.ERRORWAIT, false );

				m_iNotPlayGameStep = -1;
				if (!CTokenObject.Instance.GetTokenFlag())
				{
					m_iTokenStep = (uint)TOKENSTEP.CHK;
				}
			}
			break;
		case 99:
			// 99 is permanent; nothing in this code moves it back.
			break;
		default:		// 正常に接続
			return false;
		}
			
		
		return true;
	}
	
	///////////////////////////////
	// トークンを取得
	///////////////////////////////
	private bool NetworkNotTokenAuthentication()
	{
		NetworkManager manager = NetworkManager.Instance;
		switch( m_iTokenStep )
		{
		default:
			// An unlisted step is treated as a successful check.
			m_iTokenStep = (uint)TOKENSTEP.TO_OK;
			break;
		case (uint)TOKENSTEP.OK:											// トークン検証終了
			// The gate passes only while the token flag is set. Clearing it elsewhere restarts
			// authorization here on the next pass.
			if( CTokenObject.Instance.GetTokenFlag() == true )
			{
				return false;
			}

			m_iTokenStep = (uint)TOKENSTEP.CHK;
			break;
		case (uint)TOKENSTEP.CHK:											// トークン検証中
			if( manager != null )
			{
				manager.RequestAuthorizeToken();
				m_iTokenStep = (uint)TOKENSTEP.AUTHORIZE_WAIT;
			}
			else
			{
				m_iTokenStep = (uint)TOKENSTEP.TO_OK;
			}
			// The flag is cleared even when there is no manager. The TO_OK step then sets it again
			// on the next frame.
			CTokenObject.Instance.ClrTokenFlag();
			break;
		case (uint)TOKENSTEP.AUTHORIZE_WAIT:								// トークン検証途中
			// Waits for the REQUEST_AUTHORIZE_TOKEN callback to set TO_OK, CHK or ERROR.
			break;
		case (uint)TOKENSTEP.TO_OK:											// トークン検証終了
			CTokenObject.Instance.SetTokenFlag();
			// Still blocks this frame; the OK step opens the gate on the next one.
			m_iTokenStep = (uint)TOKENSTEP.OK;
			break;
		case (uint)TOKENSTEP.ERROR:
			CTokenObject.Instance.ClrTokenFlag();
			_errorDialog = new NetworkErrorDialog();
            _errorDialog.Open(
            	NETWORK_RESPONSE_ID.SRC_APP_ERROR_TOKEN, null, true
          		);
			communicatingScreenManager.receiveError(NETWORK_RESPONSE_ID.SRC_APP_ERROR_TOKEN);
			
			m_iTokenStep = (uint)TOKENSTEP.ERROR_WAIT;
			break;
		case (uint)TOKENSTEP.ERROR_WAIT:
			if( _errorDialog != null && _errorDialog.IsClose() )
			{
				ErrorAction( _errorDialog.GetResult() );
				// Retry restarts authorization; any other result quits the application.
				if( _errorDialog.GetResult() == NetworkErrorDialog.Result.Retry )
				{
					m_iTokenStep = (uint)TOKENSTEP.CHK;
				}else
				{
					Application.Quit();
				}

				_errorDialog = null;
			}
			break;

		}
		
		return true;
	}

	///////////////////////////////
	// ネットワークからのコールバック
	///////////////////////////////
	public delegate bool errorCallBack (NETWORK_RESPONSE_ID errorId);
	/// <summary>
	/// Overwritten by the hook on every response that has a header, OK responses included.
	/// </summary>
	static protected bool m_ErrorTreated = false;
	static protected errorCallBack m_ErrorCallBack = null;
	/// <summary>
	/// Set from the maintenance payload. It is also passed to the dialogs opened by the ERROR_TO_*
	/// states, so it keeps its last value there.
	/// </summary>
	private string					m_maintenanceMessage = string.Empty;

	
	private NETWORK_RESPONSE_ID	m_last_error_response_id;
	/// <summary>
	/// Used by the RETRY state to ask NetworkManager to resend that request.
	/// </summary>
	private RESPONSE_CALLBACK_ID	m_last_error_response_callback_id;

	private void NetworkCallback( RESPONSE_CALLBACK_ID id, ResponseHeader header, string dataText )
	{
		
		// A billing-item cancel only cancels pending callbacks and skips all other handling.
		if (id ==  RESPONSE_CALLBACK_ID.BILLITEM_CANCEL)
		{
			NetworkManager.Instance.CancelCallback();
			return;
		}
		
		// Errorのセッター発動
		if (m_ErrorCallBack != null && header != null)
		{
			m_ErrorTreated = m_ErrorCallBack( header.getResponseId() );
		}

		// A null header skips both switches and goes straight to the response handlers below.
		if( header != null )
		{
			// The listed ids only leave a breadcrumb. Any unlisted id other than RESPONSE_OK is
			// reported as a handled exception.
			switch (header.getResponseId())
			{
			case NETWORK_RESPONSE_ID.RESPONSE_OK:
				break;
			case NETWORK_RESPONSE_ID.SRC_ERROR_SESSION:
			case NETWORK_RESPONSE_ID.SRC_ERROR_CONNECT_SERVER:
			case NETWORK_RESPONSE_ID.SRC_ERROR_NETWORK:
			case NETWORK_RESPONSE_ID.SRC_ERROR_AUTHORIZE:
			case NETWORK_RESPONSE_ID.SRC_ERROR_AUTHORIZE_RETRY:
			case NETWORK_RESPONSE_ID.SRC_ERROR_AUTHORIZE_IMCOMPLETE:
			case NETWORK_RESPONSE_ID.SRC_ERROR_AUTHORIZE_DEVICE:
			case NETWORK_RESPONSE_ID.SRC_ERROR_VERSION:
			case NETWORK_RESPONSE_ID.SRC_MAINTENANCE:
			case NETWORK_RESPONSE_ID.SRC_ERROR_AUTH_WAIT_AUTORETRY:
				{
					string logText = "resId = " + header.status + ", httpCode = " + header.httpCode + ", description = " + header.description;
					DebugLog.CrittercismLeaveBreadcrumb(logText);
				}
				break;
			case NETWORK_RESPONSE_ID.SRC_ERROR_QUEST_INVALID:
			case NETWORK_RESPONSE_ID.SRC_ERROR_QUEST_CONDITION:
				{
					string logText = "resId = " + header.status + ", httpCode = " + header.httpCode + ", description = " + header.description;
					DebugLog.CrittercismLeaveBreadcrumb(logText);
				}
				break;
			
			default:
				{
					string logText = "resId = " + header.status + ", httpCode = " + header.httpCode + ", description = " + header.description;
					DebugLog.CrittercismLogHandledException(new System.Exception(logText));
				}
				break;
			}

			bool retry = true;
			// retry stays true for each listed error id. The error is then recorded and the method
			// returns before subclasses see the response.
			switch( header.getResponseId() )
			{
			case NETWORK_RESPONSE_ID.RESPONSE_OK:
			default:
				retry = false;	m_loginAutoRetryCount = 0;	break;
			// Only the blocked-play step changes here. The result state is left as it was, and the
			// version dialog flow takes over at the gate.
			case NETWORK_RESPONSE_ID.SRC_ERROR_VERSION: m_iNotPlayGameStep = 0;	break;
			case NETWORK_RESPONSE_ID.SRC_ERROR_PARAMS_UID:
			case NETWORK_RESPONSE_ID.SRC_ERROR_MBGSDK:
			case NETWORK_RESPONSE_ID.SRC_ERROR_QUEST_INVALID:
			case NETWORK_RESPONSE_ID.SRC_ERROR_SHORTAGE:
			case NETWORK_RESPONSE_ID.SRC_ERROR_QUEST_CONDITION:
				setNetworkResultState( (int)NetBaseObject.ENetMode.ERROR_TO_CANCEL );
				break;

			case NETWORK_RESPONSE_ID.SRC_ERROR_UNKNOW:
			case NETWORK_RESPONSE_ID.SRC_ERROR_SIGNATURE:
			case NETWORK_RESPONSE_ID.SRC_ERROR_PARAMS:
			case NETWORK_RESPONSE_ID.SRC_ERROR_NETWORK:
			case NETWORK_RESPONSE_ID.SRC_ERROR_INVALID_UNIQUE_KEY:
			case NETWORK_RESPONSE_ID.SRC_APP_ERROR_FETCH_TOKEN:
			case NETWORK_RESPONSE_ID.SRC_APP_ERROR_SEND_VERIFIER:
			case NETWORK_RESPONSE_ID.SRC_APP_ERROR_DATA_NULL:
			case NETWORK_RESPONSE_ID.SRC_APP_ERROR_HEADER_JSON_MAPPER:
			case NETWORK_RESPONSE_ID.SRC_APP_ERROR_TOKEN:
			case NETWORK_RESPONSE_ID.SRC_APP_ERROR_DECOMPRESSION:
				DebugLog.Print( "DirectorBase(#2)ERROR_TO_APPENDへの経緯: ID=" + header.getResponseId(), DebugLog.Category.SYSTEM );
				setNetworkResultState( (int)NetBaseObject.ENetMode.ERROR_TO_APPEND );
				// An error on the token request itself does not retry. It falls through to the
				// REQUEST_AUTHORIZE_TOKEN case below, which drives the token step.
				if( id == RESPONSE_CALLBACK_ID.REQUEST_AUTHORIZE_TOKEN ){
					retry = false;
					m_last_error_response_id 				= header.getResponseId();
					m_last_error_response_callback_id		= id;
				}
				break;

			case NETWORK_RESPONSE_ID.SRC_ERROR_SESSION:				// セッションが切れたのでGetAccessTokenから
			case NETWORK_RESPONSE_ID.SRC_ERROR_AUTHORIZE:
			case NETWORK_RESPONSE_ID.SRC_ERROR_AUTHORIZE_RETRY:
			case NETWORK_RESPONSE_ID.SRC_ERROR_AUTHORIZE_IMCOMPLETE:
				m_iTokenStep = (uint)TOKENSTEP.CHK;
				setNetworkResultState( (int)NetBaseObject.ENetMode.RETRY );
				break;

			case NETWORK_RESPONSE_ID.SRC_MAINTENANCE:						// メンテナンス中のエラーなので検証時にエラー表示
				// Step 2 is set even when parsing fails, and the dialog then shows an empty
				// message.
				m_iNotPlayGameStep = 2;

				try
				{
					MaintenanceResponce response = JsonMapper.ToObject<MaintenanceResponce>( dataText );
					m_maintenanceMessage = response.msg;
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					m_maintenanceMessage = string.Empty;
				}
				break;

			case NETWORK_RESPONSE_ID.SRC_ERROR_APP_INTERNAL:
			case NETWORK_RESPONSE_ID.SRC_ERROR_AUTHORIZE_DEVICE:
			case NETWORK_RESPONSE_ID.SRC_ASSET_BUNDLES:
				
				setNetworkResultState( (int)NetBaseObject.ENetMode.DEVICE_AUTHORIZE );
				break;
			
			case NETWORK_RESPONSE_ID.SRC_ERROR_CONNECT_DB:
			case NETWORK_RESPONSE_ID.SRC_ERROR_CONNECT_SERVER:
			case NETWORK_RESPONSE_ID.SRC_ERROR_CONNECT_PLATFORM:
			case NETWORK_RESPONSE_ID.SRC_ERROR_TRANSACTION_CREATE:
			case NETWORK_RESPONSE_ID.SRC_ERROR_TRANSACTION_OPEN:
			case NETWORK_RESPONSE_ID.SRC_ERROR_TRANSACTION_CLOSE:
			case NETWORK_RESPONSE_ID.SRC_ERROR_TRANSACTION_DB:
				
				setNetworkResultState( (int)NetBaseObject.ENetMode.ERROR_TO_RETRY );
				
				//レスポンスIDがトークン検証エラーだったら
				if( id == RESPONSE_CALLBACK_ID.REQUEST_AUTHORIZE_TOKEN ){
					
					//叩かれたAPIがトークン要求だったら、後続のretryではなく独立して投げる
					retry = false;
					m_last_error_response_id 				= header.getResponseId();
					m_last_error_response_callback_id		= id;
				}
				
				break;
				
			case NETWORK_RESPONSE_ID.SRC_DB_NORESOURCE:				// DB内にリソース情報が見つからない
				DebugLog.Print( "DirectorBase(#3)ERROR_TO_APPENDへの経緯: ID=" + header.getResponseId(), DebugLog.Category.SYSTEM );
				setNetworkResultState( (int)NetBaseObject.ENetMode.ERROR_TO_APPEND );
				break;
				
			case NETWORK_RESPONSE_ID.SRC_ERROR_COMMON_DIALOG:				// 会議専用のエラー
				try
				{
					m_errorCommonDialogData = JsonMapper.ToObject<ErrorCommonDialogResponce>( dataText );
					// Step 6 is set only when the payload parses. On failure the step is
					// unchanged, but the retry return still puts the object back into NETWORK.
					m_iNotPlayGameStep = 6;
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				break;
				
			case NETWORK_RESPONSE_ID.SRC_ERROR_AUTH_WAIT_AUTORETRY:				// トークン検証エラーで自動リトライ
				setNetworkResultState( (int)NetBaseObject.ENetMode.ERROR_TO_RETRY_AUTO );
				break;

			}
			
			if( retry )
			{
				m_last_error_response_id 					= header.getResponseId();
				m_last_error_response_callback_id			= id;
				
				// Only m_Step changes. m_NextStep keeps its value, so a retry during the first
				// load returns to LOAD while one after INIT goes on to MOVE.
				m_Step = EMode.NETWORK;
				return;
			}
		}
		
		// Handlers run in order: subclass networkResponse, then NetworkManager.ExCallback, then
		// the base switch. The first one to return true ends handling.
		if( networkResponse( id, header, dataText ) ) return;
		if( NetworkManager.Instance.ExCallback( id, header, dataText ) ) return;

		switch( id )
		{
		default:
			DebugLog.Print( "DirectorBase(#1)ERROR_TO_APPENDへの経緯: id=" + id, DebugLog.Category.SYSTEM );
			// Any response id nobody handled becomes ERROR_TO_APPEND, which opens an error dialog
			// at the next gate pass.
			setNetworkResultState( (int)NetBaseObject.ENetMode.ERROR_TO_APPEND );
			break;
		case RESPONSE_CALLBACK_ID.LOGIN_COMPLETE:			// ログイン完了
			// Each login event below only sets the login step. NetworkNotMobageLogin acts on it
			// during the next gate pass.
			SetLoginStep( LOGINSTEP.SUCCESS_CHK );
			DebugLog.Print(  "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
			break;

		case RESPONSE_CALLBACK_ID.LOGIN_REQUIRED:			// ログインが必要
			SetLoginStep( LOGINSTEP.FAILED_CHK );
			DebugLog.Print(  "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
			setNetworkResultState( (int)NetBaseObject.ENetMode.RETRY );
			break;

		case RESPONSE_CALLBACK_ID.LOGIN_CANCEL:				// ログインキャンセル
			SetLoginStep( LOGINSTEP.DIALOG );
			DebugLog.Print(  "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
			
			setNetworkResultState( (int)NetBaseObject.ENetMode.RETRY );

			break;

		case RESPONSE_CALLBACK_ID.LOGIN_ERROR:				// ログイン(MBGSDK)エラー
			SetLoginStep( LOGINSTEP.FLOW_RETRY_WAIT );
			DebugLog.Print(  "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
			break;
		
		case RESPONSE_CALLBACK_ID.LOGIN_ERROR_NETWORK:		// ログイン(MBGSDK)ネットワークエラー
			SetLoginStep( LOGINSTEP.FLOW_RETRY_WAIT + 1 );
			DebugLog.Print(  "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
			break;

		case RESPONSE_CALLBACK_ID.LOGOUT_COMPLETE:			// ログアウト
			SetLoginStep( LOGINSTEP.FLOW_RETRY );
			DebugLog.Print(  "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
			break;
		case RESPONSE_CALLBACK_ID.REQUEST_AUTHORIZE_TOKEN:
			// The network state is set to RETRY whatever the outcome, so the interrupted request
			// is resent once the token step lets the gate through.
			setNetworkResultState( (int)NetBaseObject.ENetMode.RETRY );

			// トークンを取得成功した場合
			if( header.isResponseOK() )
			{
				m_iTokenStep = (uint)TOKENSTEP.TO_OK;
			}
			
			// mbga未ログイン時処理
			else if( header.isResponseNotMobageLogin() )
			{
				SetLoginStep( LOGINSTEP.FAILED_CHK );
				DebugLog.Print(  "###m_iLoginStep="+m_iLoginStep.ToString(), DebugLog.Category.ALL );
				m_iTokenStep = (uint)TOKENSTEP.CHK;										//OFFにしているJWTトークンの認証を改めて行いたい。
			}

            // トークン認証を失敗した場合
			else
			{
				DebugLog.Print(  "### RESPONSE_CALLBACK_ID.REQUEST_AUTHORIZE_TOKEN : Error", DebugLog.Category.SYSTEM );
				m_iTokenStep = (uint)TOKENSTEP.ERROR;
			}
			break;
		}
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	protected virtual bool networkResponse( RESPONSE_CALLBACK_ID id, ResponseHeader header, string dataText )
	{
		return false;
	}

	///////////////////////////////
	// ネットワーク状態の取得
	///////////////////////////////
	protected uint getNetworkState()
	{
		return m_iNetState;
	}
	
	///////////////////////////////
	// ネットワーク状態の取得
	///////////////////////////////
	protected uint getNetworkSaveState()
	{
		return m_iNetSaveState;
	}

	///////////////////////////////
	// ネットワーク状態の設定
	///////////////////////////////
	protected void setNetworkSaveState( uint iState )
	{
		m_iNetSaveState = iState;
	}

	///////////////////////////////
	// ネットワーク状態の設定
	///////////////////////////////
	private void setNetworkStateLocal( uint iState, bool bModeChange, bool bResult )
	{
		// bResult picks the target field: the result state that callbacks hand over, or the
		// current state.
		if( bResult )
		{
			m_iNetResultState = iState;
		}
		else
		{
			m_iNetState = iState;
		}

		// ネットワーク状態とモードを切り替える
		if( bModeChange )
		{
			// Switching mode also records the state as the save state that RETRY falls back to.
			setNetworkMode();
			m_iNetSaveState = iState;
		}
	}
	
	///////////////////////////////
	// ネットワーク状態の設定
	///////////////////////////////
	private void setNetworkState( uint iState, bool bModeChange )
	{
		setNetworkStateLocal( iState, bModeChange, false );
	}
	
	///////////////////////////////
	// ネットワーク開始状態の設定
	///////////////////////////////
	protected void startNetworkState( uint iState )
	{
		setNetworkStateLocal( iState, true, false );
	}
	
	///////////////////////////////
	// ネットワーク終了状態の設定
	///////////////////////////////
	private void setNetworkStateWait()
	{
		setNetworkStateLocal( (uint)ENetMode.WAIT, false, false );
	}
	
	///////////////////////////////
	// ネットワーク終了状態の設定
	///////////////////////////////
	private void setNetworkStateEnd()
	{
		setNetworkStateLocal( (uint)ENetMode.END, false, false );
	}
	
	///////////////////////////////
	// ネットワーク状態の設定
	///////////////////////////////
	protected void setNetworkResultState( uint iState )
	{
		setNetworkStateLocal( iState, false, true );
	}
	///////////////////////////////
	// ネットワーク状態の設定
	///////////////////////////////
	protected void changeNetworkState( uint iState )
	{
		// Behaves exactly like setNetworkResultState.
		setNetworkStateLocal( iState, false, true );
	}
	
	///////////////////////////////
	// ネットワーク終了状態の設定
	///////////////////////////////
	protected void setNetworkResultStateEnd()
	{
		// Goes through startNetworkState, so it sets the current state to END, puts m_Step back to
		// NETWORK with MOVE next and saves END.
		startNetworkState( (uint)ENetMode.END );
	}
	
	///////////////////////////////
	// ネットワーク開始状態の設定
	///////////////////////////////
	protected void setNetworkMode()
	{
		// Whatever step the object was in, the gate runs again and then returns to MOVE by way of
		// LOADWAIT.
		m_Step = EMode.NETWORK;
		m_NextStep = EMode.MOVE;
	}

	///////////////////////////////
	// 
	///////////////////////////////
	protected void addNetworkCallback( NetworkManager.ResponseCallback callback )
	{
		NetworkManager manager = NetworkManager.Instance;
		if( null != manager )
		{
			// Each call adds another subscriber; C# multicast delegates keep duplicates.
			manager.Callback +=callback;
		}
	}
	
	///////////////////////////////
	// 
	///////////////////////////////
	protected void addBaseNetWorkCallback()
	{
		// Awake already subscribes NetworkCallback, so after this call it runs once more for each
		// response.
		addNetworkCallback( new NetworkManager.ResponseCallback( NetworkCallback ) );
	}
	
	// エラー発生時のコールバックの登録
	public static void setErrorCallBack( errorCallBack callBack )
	{
		// Clears the handled flag so a result from an earlier hook cannot suppress the next error.
		m_ErrorTreated = false;
		m_ErrorCallBack = callBack;
	}
	
	// エラー発生時のコールバックの削除
	public static void releaseErrorCallBack()
	{
		m_ErrorTreated = false;
		m_ErrorCallBack = null;
	}
	
	public static bool isReleasedErrorCallback()
	{
		// True only when no hook is registered and no error is marked handled.
		return !m_ErrorTreated && m_ErrorCallBack == null;
	}
}
