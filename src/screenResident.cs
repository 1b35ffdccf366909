/*
 * Sets up the UI that stays loaded for the whole app from scene UI_00: the fades, the
 * communication indicator, common dialogs, unit frames, setup, the hawk loading animation, the
 * shop and the web-view header. load requests every root at once. loadwait returns true until the
 * roots it polls are loaded, then registers their anchors for screen sizing. start builds and
 * registers the objects and stores references, and readywait reports fade and loading readiness to
 * GameManager. Other code then reaches these objects through the getters, and a web-view close
 * click is held in a flag until it is cleared.
 */
using Common;
using System;
using UnityEngine;


//--------------------------------------------------
//--------------------------------------------------
public class screenResident : BaseScreen
{
	// 暗幕の暗さ.
	static readonly float HalfFade = 0.5f;

	private GameObject load_;
	
	/// <summary>
	/// Both managers are created in start and handed out by getUi00Dialog and getUnitFrame; they
	/// are null until start runs.
	/// </summary>
	private CommonDialogManageObject ui00Dialog_;
	private UnitFrameManageObject UnitFrame_;

	// 通信中ホーク.
	private GameObject indicatorHawk_;

	// 通信中プレート.
	private GameObject indicatorPlate_;
	
	// web-viewヘッダー
	private GameObject webviewHeader_;
	
	// web-view位置
	private GameObject webviewPos_;

	// 通信中ローディング.
	private objectIndicator indicator_;
	
	// ショップ購入.
	private GameObject shopBuy_;
	private GameObject shopRoot_;
	
	// web-viewの終了ボタン	
	private bool	bWebviewClose_;

	//--------------------------------------------------
	// コンストラクタ.
	//--------------------------------------------------
	public screenResident() : base(false)
	{
	}

	
	//--------------------------------------------------ボタン入力
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		// A click with button event ButtonPositiveDown and local id Local3 latches the web-view
		// close flag and consumes the input; any other input goes to the base screen.
		if ( pParam.iInputType_ == eInputType.Click ) {
			switch( pParam.iId_ ) {
			case (int)ObjectButton.eButtonEvent.ButtonPositiveDown:
				switch( pParam.iLocalId_ ) {
				case (int)BaseButton.eItemEvent.Local3://webviewを閉じる
					bWebviewClose_ = true;
					return true;
				}
				break;
			}
		}
		return base.sendButtonMessage( pParam );
	}	
	//--------------------------------------------------
	// 待機.
	//--------------------------------------------------
	public override bool readywait()
	{
		// Returning true keeps waiting. Once the objects are ready, it tells GameManager that fade
		// and loading can be used and returns false to finish.
		if (isWasReadyObjects() == true)
		{
			GameManager.setWasReadyFade();
			GameManager.setWasReadyLoading();

			return false;
		}

		return true;
	}

	public override void update()
	{
	}

	//--------------------------------------------------
	// 常駐初期化.
	//--------------------------------------------------
	public override void start()
	{
		GameObject gobj = null;

		// 自ID設定.
		GameManager.setScreenResidentId(getUniqueId());

		// 暗幕.
		BaseObject pFadeWhite = new objectFade(eFadeList.Normal, "UI_fade_normal_Root", "UI_fade_normal", 1.0f);
		// Two fade layers are built: the normal one at 1.0 and the half one at HalfFade, which is
		// 0.5.
		addObjectInChild(pFadeWhite, "UI_fade_normal_Root", "UI_fade_normal_Root");
		
		BaseObject pFadeBlack = new objectFade(eFadeList.Half, "UI_fade_half_Root", "UI_fade_half", HalfFade);
		addObjectInChild(pFadeBlack, "UI_fade_half_Root", "UI_fade_half_Root");

		GameObject oFadeActiveScene = Utility.getGameObject(null, "UI_fade_active_Root/Camera/Anchor");
		oFadeActiveScene.SetActive(true);

		// アクティブにすべき子供をONします　かそくOFFになっている
		for (int i = 0; i < oFadeActiveScene.transform.childCount; i++) 
		{
			// Only direct children are switched on; deeper descendants keep whatever active state
			// the scene gave them.
			oFadeActiveScene.transform.GetChild(i).gameObject.SetActive(true);
		}
		
		// 通信管理.
		objectCommunicating pObjectCommunicating = new objectCommunicating("UI_tsushin_Root/Camera/Anchor");
		addObjectInChild(pObjectCommunicating, "UI_tsushin_Root/Camera/Anchor/UI_tsushin", "UI_tsushin_Root/Camera/Anchor/UI_tsushin");
		communicatingScreenManager.setObjectCommunicating(pObjectCommunicating);
		       
        // 共通ダイアログの管理
        ui00Dialog_ = new CommonDialogManageObject();
        addObject(ui00Dialog_, "UI_00", "UI_00_dialog_Root");

        // ユニットフレームの管理
        UnitFrame_ = new UnitFrameManageObject();
        addObject(UnitFrame_, "UI_00", "UI_unit_Root");
		// 通信表示オブジェクト.
		gobj = Utility.getGameObject(null, "UI_00_hawk_Root");
		// The hawk and plate are kept only as templates for cloneIndicatorHawk and
		// cloneIndicatorPlate. Their references are taken before the root's children are made
		// inactive.
		indicatorHawk_ = Utility.getGameObject(gobj, "UI_loading_hawk_anime");
		indicatorPlate_ = Utility.getGameObject(gobj, "UI_loading_hawk_plate");
		Utility.setActiveFlagGameObjectInChildren(gobj, false);
		
		indicator_ = new objectIndicator(true, false);
		uint pIndicatorObjectId = addObjectInChild(indicator_, "UI_tsushin_Root", "Anchor");
		initializeImmediate(pIndicatorObjectId);	//	準備も同時に行わせる
		
		// web-view
		webviewHeader_ = Utility.getGameObject(null, "UI_web-view_Root");
		// web-pos is read only for its local y in getWebviewStartPositionY; the header itself
		// starts hidden.
		webviewPos_ = Utility.getGameObject(webviewHeader_, "web-pos");
		Utility.setActiveFlagGameObjectInChildren(webviewHeader_, false);
		
		//ショップ	
		shopRoot_ = Utility.getGameObject(null, "UI_shop_Root");
		shopBuy_ = Utility.getGameObject(shopRoot_, "shop_buy");
		// The shop root starts inactive; callers reach it through getShopRoot and getShopBuy.
		shopRoot_.SetActive(false);
    }

	//--------------------------------------------------
	// 待機.
	//--------------------------------------------------
	public override bool loadwait()
	{
		// 暗幕.
		if (isLoadedScene("UI_00", "UI_fade_normal_Root") == false) return true;
		if (isLoadedScene("UI_00", "UI_fade_half") == false) return true;

		// 通信中.
		if (isLoadedScene("UI_00", "UI_tsushin_Root") == false) return true;

        // 共通ダイアログ
        if (isLoadedScene("UI_00", "UI_00_dialog_Root") == false) return true;
        
        // 設定はすぐ呼ぶ
        if (isLoadedScene("UI_00", "UI_setup_Root") == false) return true;

        // 起動時のローディング　Hawk
        if (isLoadedScene("UI_00", "UI_00_hawk_Root") == false) return true;
        
        // ショップ
		if (isLoadedScene("UI_00", "UI_shop_Root") == false) return true;
        
		// web-view
		if (isLoadedScene("UI_00", "UI_web-view_Root") == false) return true;
		
		// Reached only after every polled root has loaded; all the anchors listed here go to
		// SetSceneScreenSize in one call.
		string[] sceneObjectNames = 
		{
			"UI_fade_normal_Root/Camera/Anchor",
			"UI_fade_half_Root/Camera/Anchor",
			"UI_fade_active_Root/Camera/Anchor",
            "UI_tsushin_Root/Camera/Anchor",				// 通信中
            "UI_00_dialog_Root/Camera/Anchor",                   // ダイアログ共通
            "UI_unit_Root/Camera/Anchor",                   // ユニット表示用
            "UI_setup_Root/Camera/Anchor",                  // Option
			"UI_00_hawk_Root/Camera/Anchor",				// 開始時のローディング：HAWK
            "UI_shop_Root/Camera/Anchor",					// ショップ
			"UI_web-view_Root/Camera/Anchor",				// web-view
		};
		SystemManager.SetSceneScreenSize(sceneObjectNames);
		return false;
	}

	//--------------------------------------------------
	// 読み込み.
	//--------------------------------------------------
	public override void load()
	{		
		// All ten roots are requested from UI_00 in one call. Each root that loadwait polls or
		// start looks up appears in this list.
		requestLoadScene("UI_00",
			string.Empty,
			new string []{"UI_00_dialog_Root","UI_tsushin_Root","UI_fade_active_Root","UI_fade_half_Root" ,"UI_fade_normal_Root" , "UI_unit_Root" , "UI_setup_Root" , "UI_00_hawk_Root" , "UI_shop_Root" , "UI_web-view_Root" },
			true);
	}

    public CommonDialogManageObject getUi00Dialog()
    {
        return ui00Dialog_;
    }

    public UnitFrameManageObject getUnitFrame()
    {
        return UnitFrame_;
    }

	//--------------------------------------------------
	// ホークのクローン.
	//--------------------------------------------------
	public GameObject cloneIndicatorHawk(string szObjName)
	{
		// Each call makes a new copy of the hawk template; this class never shows the template
		// itself.
		return Utility.cloneGameObject(indicatorHawk_, szObjName, true);
	}

	//--------------------------------------------------
	// プレートのクローン.
	//--------------------------------------------------
	public GameObject cloneIndicatorPlate(string szObjName)
	{
		// Works like the hawk clone, but copies the plate template.
		return Utility.cloneGameObject(indicatorPlate_, szObjName, true);
	}

	//--------------------------------------------------
	// インジケーター取得.
	//--------------------------------------------------
	public objectIndicator getIndicator()
	{
		return indicator_;
	}
	
	//--------------------------------------------------
	// ショップ(バイ)取得.
	//--------------------------------------------------
	public GameObject getShopBuy()
	{
		return shopBuy_;
	}
	
	//--------------------------------------------------
	// ショップ取得.
	//--------------------------------------------------
	public GameObject getShopRoot()
	{
	return shopRoot_;
	}

	//--------------------------------------------------
	// web-viewのヘッダー表示設定.
	//--------------------------------------------------
	public void setWebviewHeaderActive(bool flag)
	{
		// The header is null until start runs, so a call before then does nothing.
		if(null != webviewHeader_) {
			Utility.setActiveFlagGameObjectInChildren(webviewHeader_, flag);
		}
	}
	
	//--------------------------------------------------
	// web-viewのクローズボタンが押されているかどうか.
	//--------------------------------------------------
	public bool getWebviewHeaderCloseButton()
	{
		bool bRet = false;

		if(null != webviewHeader_) {
			// The latched close flag is reported only while a header exists, and it stays true
			// until clearWebviewHeaderCloseButton is called.
			bRet = bWebviewClose_;
		}

		return bRet;
	}

	//--------------------------------------------------
	// web-viewのクローズボタン押されているら消す.
	//--------------------------------------------------
	public void clearWebviewHeaderCloseButton()
	{
		// Callers clear the flag after handling the close; otherwise the next check reports the
		// same click again.
		bWebviewClose_ = false;
	}
	
	//--------------------------------------------------
	// web-viewの表示位置取得.
	//--------------------------------------------------
	public int getWebviewStartPositionY()
	{
		int iRet = 0;
		if(null != webviewPos_) {
			// Converts web-pos's canvas y, measured upward from the centre, into pixels measured
			// down from the top of the screen. For example, a 1920 pixel screen and a 1136 unit
			// canvas give fActY 960, fCanvasY 568 and fRate about 1.69. A y of 400 then gives 960
			// - 676 = 284, which is multiplied by the UI scene screen scale.
			float fActY = UnityEngine.Screen.height * 0.5f;
			float fCanvasY = SystemManager.getScreenHeight() * 0.5f;
			float fRate = fActY / fCanvasY;
			float fPosY = webviewPos_.transform.localPosition.y;
			
			iRet = (int)((fActY - (fPosY * fRate)) * SystemManager.GetUiSceneScreenScale());
		}
		// Returns 0 when web-pos was not found.
		return iRet;
	}
}
