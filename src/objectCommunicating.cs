/// <summary>
/// 2D通信中オブジェクト
/// </summary>
public class objectCommunicating : Base2DObject
{
	/// <summary>
	/// 管理しているオブジェクト名称関連
	/// </summary>
	public enum eManageObject
	{
		/// <summary>
		/// Each value is an index into MANAGE_OBJECT_NAMES as given to setupManageObjects in
		/// initialize, so both must keep the same order; Hork1 to Hork3 are indices 4 to 6, and MAX
		/// equals the name count, 7.
		/// </summary>
		Root,				// ルート
		Label,				// ロードTIPS
		Chara,				// ロードキャラクタ
		Hork,				// ホーク
		Hork1,
		Hork2,
		Hork3,
		MAX,
	};

	/// <summary>
	/// ホークの数
	/// </summary>
	private const int			NUM_HORK_ANIM	= 3;	// ホークの数

	/// <summary>
	/// 使用する画像パスデータ群
	/// </summary>
	private static readonly string[] READ_CHARA_TEXTURE_PATHS = {"DownloadImage/UI_Download_chara_001","DownloadImage/UI_Download_chara_002","DownloadImage/UI_Download_chara_003","DownloadImage/UI_Download_chara_004"};
		
	/// <summary>
	/// 管理しているオブジェクト名群
	/// </summary>
	private static readonly string[] MANAGE_OBJECT_NAMES = {"UI_tsushin","UI_tsushin_win_text", "UI_tsushin_chara_01", "hork-anime", "hork1", "hork2", "hork3"};

	/// <summary>
	/// フェード時間
	/// </summary>
	private const float			FADE_TIME		= 0.5f;						// フェード時間

	/// <summary>
	/// ウェイトタイム
	/// </summary>
	private const float WAIT_TIME = 3.0f;						// ウェイトタイムの長さ

	private UILabel							m_Label;
	private UITexture						m_CharaTexture;

	private uint							m_CharaTextureID;

	/// <summary>
	/// Also serves as the update switch: update does nothing while it is false, and setActiveAll
	/// acts only when its argument differs from it.
	/// </summary>
	private bool							m_bActive;

	private UISprite[]						m_Hork;

	/// <summary>
	/// 動くフェーズ列挙
	/// </summary>
	public enum ePhase
	{
		BeginFadeOut,
		BeginFadeIn,
		Wait,
		EndFadeOut,
		EndFadeIn,
	};

	private ePhase							m_Phase;
	/// <summary>
	/// Reset to 0 by beginCommunicating; a normal end waits until it reaches WAIT_TIME, so the
	/// screen stays up at least 3 seconds.
	/// </summary>
	private float							m_WaitCount;			// 表示中のカウント
	private bool							m_bEnd;
	private bool							m_bEndForce;

	private bool							m_bFade = true;

	/// <summary>
	/// 初期化
	/// </summary>
	public override void initialize()
	{
		m_CharaTextureID = 0;

		setupManageObjects(MANAGE_OBJECT_NAMES);

		UnityEngine.GameObject pLabel = getManageGameObject((int)eManageObject.Label);
		m_Label = pLabel.GetComponent<UILabel>();
		m_Label.text = string.Empty;

		m_CharaTexture = getManageGameObject((int)eManageObject.Chara).GetComponent<UITexture>();

		m_Hork = new UISprite[NUM_HORK_ANIM];
		for(int i = 0; i < NUM_HORK_ANIM; ++i){
			// Hork1, Hork2 and Hork3 are consecutive enum values, so adding i walks the three
			// sprites.
			m_Hork[i] = getManageGameObject((int)eManageObject.Hork1 + i).GetComponent<UISprite>();
		}

		m_bActive = false;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public objectCommunicating(string in_UseObjectNames)
	{
		// 使用するオブジェクトの名称の設定を行う
		setUsedGameObjectName(in_UseObjectNames);
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void update()
	{
		if(false == m_bActive){
			return;
		}

		switch (m_Phase) {
			case ePhase.BeginFadeOut: {
					if(GameManager.isFadeOutEnd(eFadeList.Normal)){
						m_Phase = ePhase.BeginFadeIn;
						GameManager.requestFadeIn(eFadeList.Normal, FADE_TIME);
						// Cleared first because setActiveAll returns early when the flag already
						// matches; this lets it switch the root on and set the flag back to true,
						// which keeps update running.
						m_bActive = false;
						setActiveAll(true);
						changeTips();
					}
					break;
				}
			case ePhase.BeginFadeIn: {
					if(GameManager.isFadeInEnd(eFadeList.Normal)){
						m_Phase = ePhase.Wait;
					}
					break;
				}
			case ePhase.Wait: {
						m_WaitCount += UnityEngine.Time.deltaTime;
						if( m_bActive) {
							// While shown, the character texture is fetched again from
							// ResourceManager by m_CharaTextureID if it has been lost, and the
							// hawk sprites are marked changed every frame.
							if( null != m_CharaTexture && null == m_CharaTexture.mainTexture ) {
								UnityEngine.Texture tex = ResourceManager.getTexture(m_CharaTextureID);
								if( null != tex ) {
									m_CharaTexture.mainTexture = tex;
								}
							}
							for(int i = 0; i < NUM_HORK_ANIM; ++i){
								m_Hork[i].MarkAsChanged();
							}
						}
						// && binds before ||, so this reads (end requested and at least WAIT_TIME
						// shown) or forced. For example, endCommunicating at 1.2 s waits until 3.0
						// s, while endForceCommunicating ends on the next update.
						if( m_bEnd && m_WaitCount >= WAIT_TIME || m_bEndForce) {
							if(m_bFade) {
								GameManager.requestFadeOut(eFadeList.Normal, FADE_TIME);
								m_Phase = ePhase.EndFadeOut;
							}else{
								// Without fade, hiding also clears m_bActive, which stops further
								// updates.
								setActiveAll(false);
							}
						}
						break;
					}
			case ePhase.EndFadeOut: {
					if(GameManager.isFadeOutEnd(eFadeList.Normal)){
						m_Phase = ePhase.EndFadeIn;
						GameManager.requestFadeIn(eFadeList.Normal, FADE_TIME);
						// setActiveAll(false) clears m_bActive and releases the image; the flag is
						// then set back to true so update keeps running until the fade-in
						// finishes.
						setActiveAll(false);
						m_bActive = true;
					}
					break;
				}
			case ePhase.EndFadeIn:
				{
					if(GameManager.isFadeInEnd(eFadeList.Normal)){
						// Update stops here; the phase stays EndFadeIn until the next
						// beginCommunicating.
						m_bActive = false;
					}
					break;
				}
			}
	}

	#region 通信中画面管理関数
	/// <summary>
	/// 通信開始
	/// </summary>
	public void beginCommunicating(bool in_bFade = false)
	{
		// Each call restarts the sequence and clears both end requests, so an end issued before a
		// new begin is discarded.
		m_bFade = in_bFade;
		if(m_bFade){
			m_Phase = ePhase.BeginFadeOut;
			GameManager.requestFadeOut(eFadeList.Normal, FADE_TIME);
			// Only the update flag is set here; the screen objects are switched on once the
			// fade-out completes.
			m_bActive = true;
		}else{
			// Without fade the screen appears at once, and the sequence starts directly in Wait.
			setActiveAll(true);
			changeTips();
			m_Phase = ePhase.Wait;
		}
		m_WaitCount = 0;
		m_bEnd = false;
		m_bEndForce = false;
	}

	/// <summary>
	/// 通信終了
	/// </summary>
	public void endCommunicating()
	{
		m_bEnd = true;
	}

	/// <summary>
	/// 通信強制終了
	/// </summary>
	public void endForceCommunicating()
	{
		m_bEndForce = true;
	}

	/// <summary>
	/// アクティブ切り替え
	/// </summary>
	public void switchActive()
	{
		if (m_bActive) {
			endCommunicating();
		}else{
			beginCommunicating();
		}
	}

	/// <summary>
	/// TIPS切り替え
	/// </summary>
	public void changeTips()
	{
		// Random.Range with int arguments excludes the upper bound, so the message ID is from 7 to
		// 41.
		uint messageID = (uint)UnityEngine.Random.Range(7, 42);
		m_Label.text = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, (int)messageID);
	} 
		
	/// <summary>
	/// アクティブ化関数
	/// </summary>
	private void setActiveAll(bool in_bFlag)
	{
		// Repeated calls with the same state do nothing, so the character is not reloaded or
		// released twice.
		if (m_bActive == in_bFlag) {
			return;
		}
		m_bActive = in_bFlag;
		getManageGameObject((int)eManageObject.Root).SetActive(in_bFlag);

		if (m_bActive) {
			m_Label.text = string.Empty;
			changeChara();
		}else{
			releaseImage();
		}
	}

	/// <summary>
	/// キャラクターの変更
	/// </summary>
	public void changeChara()
	{
		if( null != m_CharaTexture ) {
			// Picks one of the four paths at random (index 0 to 3) and loads it through Resources
			// rather than ResourceManager.
			m_CharaTexture.mainTexture = UnityEngine.Resources.Load(READ_CHARA_TEXTURE_PATHS[UnityEngine.Random.Range(0, READ_CHARA_TEXTURE_PATHS.Length)]) as UnityEngine.Texture2D;
		}
	}

	/// <summary>
	/// エラー受信
	/// </summary>
	/// <param name="in_ErrorCode">エラーコード</param>
	public void receiveError(NETWORK_RESPONSE_ID in_ErrorCode)
	{
		if (getManageGameObject((int)eManageObject.Hork) != null)
		{
			// The hawk animation stops on error; the Retry branch of errorAction starts it again.
			getManageGameObject((int)eManageObject.Hork).GetComponent<UnityEngine.Animation>().Stop();
		}
	}
		
	/// <summary>
	/// エラーに対してのアクション
	/// </summary>
	public void errorAction(NetworkErrorDialog.Result in_ErrorResult)
	{		
		switch (in_ErrorResult)
		{
			case NetworkErrorDialog.Result.Reboot:
			{
				errorActionReboot();
				break;
			}
			case NetworkErrorDialog.Result.Cancel:
			{
				errorActionCancel();
				break;
			}
			case NetworkErrorDialog.Result.Retry:
			{
				getManageGameObject((int)eManageObject.Hork).GetComponent<UnityEngine.Animation>().Play();
				break;
			}
			case NetworkErrorDialog.Result.Close:
			{
				// 閉じて終了させる
				endCommunicating();
				break;
			}
			case NetworkErrorDialog.Result.Title:
			{
				// 閉じて終了させる
				endCommunicating();
				break;
			}
			case NetworkErrorDialog.Result.Quit:
			{
				// 終了させる
				endCommunicating();
				break;
			}
			case NetworkErrorDialog.Result.Home:
			{
				// 閉じて終了させる
				endCommunicating();
				break;
			}
		}
	}
		
	/// <summary>
	/// エラーの再起動
	/// </summary>
	public void errorActionReboot()
	{
		endCommunicating();
	}
		
	/// <summary>
	/// エラーのキャンセル
	/// </summary>
	public void errorActionCancel()
	{
		endCommunicating();
	}
		
	/// <summary>
	/// Activeを確認
	/// </summary>
	public bool isActive()
	{
		return m_bActive;
	}
		
	/// <summary>
	/// フェーズを取る
	/// </summary>
	public ePhase getPhase()
	{
		return m_Phase;
	}
		
	/// <summary>
	/// キャラ画像リクエスト
	/// </summary>
	private uint imageRequest(string imagePath)
	{
		m_CharaTextureID = ResourceManager.requestLoad(imagePath, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
		return m_CharaTextureID;
	}

		/// <summary>
		/// キャラ画像リリース
		/// </summary>
	private void releaseImage()
	{	
		// Releases whatever ID imageRequest last stored; the ID then stays zero until the next
		// request.
		ResourceManager.release(m_CharaTextureID, true);	
		m_CharaTextureID	= 0;
	}
	#endregion
}
