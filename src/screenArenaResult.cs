/*
 * Shows the arena battle result: it loads the result UI scenes and the stage and sky prefabs,
 * builds a three-wide 3D backdrop and the result menu, then steps through the Battle, Top and
 * FriendRequest categories before sending the my-page screen back to its arena menu. load records
 * the prefab IDs that loadwait polls and start reads by position, and stageNo_, which initialize
 * may replace with the event background number, decides which prefabs load asks for.
 * messageCallback relays messages to the my-page screen, the menu object, the friend-detail object
 * or the active category, and changes iNextCategory_ or iStep_ for this screen's own messages.
 * update swaps the active category object whenever iNextCategory_ differs from iCurrentCategory_.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//****************************************
/// <summary>
/// 対人戦リザルト
/// </summary>
//****************************************
public class screenArenaResult : BaseScreen
{
	/// <summary>
	/// 実データ挿入用
	/// </summary>
	public class ArenaResultData
	{
		/// <summary>
		/// GameManager保存のデータ
		/// </summary>
		public GameManager.ArenaResultData Local;

		/// <summary>
		/// メニューデータ
		/// </summary>
		public GameManager.ArenaResultDataMenu Menu;

		/// <summary>
		/// サーバ返却値
		/// </summary>
		public INetReqKenkas_calcKenkaResult.SResponce Net;
	};

	/// <summary>
	/// 戦闘キャラ数
	/// </summary>
	const int NUM_UNIT = 4;
	/// <summary>
	/// UI用の背景の色の目的値まで行く時間
	/// </summary>
	public const float BG_COLOR_TIMER = 0.5f;
	/// <summary>
	/// ステージ番号
	/// </summary>
	const int STAGE_NO = 10;
	/// <summary>
	/// 移動速度
	/// </summary>
	const float MOVE_SPEED = 0.15f;
	/// <summary>
	/// 時間オフセット
	/// </summary>
	const float TIME_OFFSET = 0.05f;
	/// <summary>
	/// 移動終点
	/// </summary>
	const float MOVE_END_POS = -640.0f;

	/// <summary>
	/// イベントメッセージ
	/// </summary>
	public enum eReceiveMessage
	{
		ChangeCategory,		//!< カテゴリ変更
		NextCategory,		//!< 次のカテゴリ変更
		GetResultDataNet,	//!< リザルトデータ取得
		GetResultData,		//!< リザルトデータ取得
	};

	/// <summary>
	/// ステータスカテゴリー
	/// </summary>
	public enum eCategory
	{
		Battle = 0,		//!< バトルカテゴリー.
		Top,			//!< Topカテゴリー.
		Bonus,			//!< ボーナスカテゴリー.
		FriendRequest,	//!< フレンド申請ダイアログ

		/// <summary>
		/// Used by the constructor as the current category, so the first Idle update sees a
		/// difference from Battle.
		/// </summary>
		_Max,			//!< カテゴリー数.
	};

	/// <summary>
	/// ステップ 
	/// </summary>
	public enum eStep
	{
		None = 0,	//!< 無し
		Ready,		//!< 準備中
		Idle,		//!< アイドル中
		EndWait,	//!< 終了待ち
		End,		//!< 終了してもよい間

		_Max,		//!< 最大数
	};

	/// <summary>
	/// MyPageのID
	/// </summary>
	uint iMyPageScreenId_;
	/// <summary>
	/// objectAutomatonメニューのID
	/// </summary>
	uint objectMenuId_;
	/// <summary>
	/// 現在行っているカテゴリーのobjct
	/// </summary>
	uint objectId_;
	/// <summary>
	/// 現在カテゴリー
	/// </summary>
	eCategory iCurrentCategory_;
	/// <summary>
	/// 変更先カテゴリー
	/// </summary>
	eCategory iNextCategory_;
	/// <summary>
	/// ステップ.
	/// </summary>
	eStep iStep_;
	/// <summary>
	/// フレンド詳細画面のオブジェクトのID
	/// </summary>
	uint objectFriendDetailId_;
	/// <summary>
	/// UIリソースのUniqueID群
	/// </summary>
	List<uint> listResourceUniqueId_;
	/// <summary>
	/// 背景の 3D モデル - ステージ
	/// </summary>
	GameObject[] pStage_;
	/// <summary>
	/// 背景の 3D モデル - 空
	/// </summary>
	GameObject[] pSky_;
	/// <summary>
	/// UI用の黒背景
	/// </summary>
	GameObject objectBg_;
	/// <summary>
	/// 背景フラグ有効かどうか.
	/// </summary>
	bool bBgEnableFlag_;
	/// <summary>
	/// 背景フラグタイマー
	/// </summary>
	float bgTimer_;
	/// <summary>
	/// 背景フラグエンドタイマー
	/// </summary>
	float bgDelta_;
	/// <summary>
	/// 背景カラー
	/// </summary>
	Color bgColor_ = new Color(1f, 1f, 1f, 0f);
	/// <summary>
	/// 背景カラー目的値
	/// </summary>
	Color bgColorDestination_ = new Color(0, 0, 0, 0);
	/// <summary>
	/// 背景カラー開始値
	/// </summary>
	Color bgColorStart_ = new Color(0, 0, 0, 0);
	/// <summary>
	/// ステージ番号
	/// </summary>
	int stageNo_ = STAGE_NO;
	/// <summary>
	/// 実データ
	/// </summary>
	ArenaResultData resultData_;
	/// <summary>
	/// ランキングフラグ
	/// </summary>
	bool rankingFlag_;

    
    //****************************************
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    //****************************************
	public screenArenaResult()
    {
		listResourceUniqueId_ = new List<uint>();

		// Starting in Idle with current _Max and next Battle makes the first update release
		// whatever objectId_ holds and create the Battle category.
		iNextCategory_		= eCategory.Battle;
		iCurrentCategory_	= eCategory._Max;
		iStep_				= eStep.Idle;
    }

    //****************************************
    /// <summary>
    /// ボタン入力処理.
    /// </summary>
    /// <param name="pParam">入力情報.</param>
    /// <returns>true:処理した false:処理していない.</returns>
    //****************************************
	public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Only system button clicks are consumed; every other input returns false and is not
        // passed to the base class.
        if (pParam.iInputType_ == eInputType.Click) {
            if (pParam.iId_ == (int)eButtonUniqueId.System) {
                return true;
            }
        }
        return false;
    }

    //****************************************
    /// <summary>
    /// カテゴリの生成.
    /// </summary>
    //****************************************
	void createCategory()
    {
		// Battle and Top attach to a root GameObject the menu object returns through
		// GetManageGameObject; FriendRequest attaches with an empty name. The new ID replaces
		// objectId_ and is initialised at once.
		switch (iNextCategory_)
		{
		case eCategory.Battle:
			objectArenaResultBattle battle = new objectArenaResultBattle();
			objectId_ = addObject(battle, sendMessageObject(objectMenuId_, objectArenaResult.eReceiveMessage.GetManageGameObject, new object[]{EUi15Object.Survival} ) as GameObject);
			break;
		case eCategory.Top:
			// rankingFlag_, set in initialize, picks the event result view over the plain result
			// view.
			if(rankingFlag_)
			{
				objectArenaResultTopEvent objTopEvent = new objectArenaResultTopEvent();
				objectId_ = addObject(objTopEvent, sendMessageObject(objectMenuId_, objectArenaResult.eReceiveMessage.GetManageGameObject, new object[]{EUi15Object.EventResult} ) as GameObject);
			}
			else
			{
				objectArenaResultTop top = new objectArenaResultTop();
				objectId_ = addObject(top, sendMessageObject(objectMenuId_, objectArenaResult.eReceiveMessage.GetManageGameObject, new object[]{EUi15Object.Result} ) as GameObject);
			}
			break;
		case eCategory.FriendRequest:
			objectArenaResultFriendRequest myPage = new objectArenaResultFriendRequest();
			objectId_ = addObject(myPage, string.Empty);
			break;
		}
		initializeImmediate(objectId_);
    }

    //****************************************
    /// <summary>
    /// カテゴリの破棄.
    /// </summary>
    //****************************************
	void releaseCategory()
    {
		// Kills the active category object, logs a warning if a network error callback is still
		// registered, then releases that callback either way.
		sendObjectDead(objectId_);
		if (!NetBaseObject.isReleasedErrorCallback()) {
			Debug.LogWarning("warning : Network error callback is not release!!");
		}
		NetBaseObject.releaseErrorCallBack();
    }

    //****************************************
    /// <summary>
    /// 背景の有効化.
    /// </summary>
	/// <param name="timer">BG_COLOR_TIMER</param>
    //****************************************
	void setBgEnable(bool bFlag, Color color, float timer)
    {
        // Starts a fade from the present colour to the given one over timer seconds; enabling
        // activates the background now, while disabling leaves it active until updateBg completes
        // the fade. A timer of zero leaves bgDelta_ at zero, so no fade runs.
        bBgEnableFlag_	= bFlag;
        bgTimer_		= 0;
        bgDelta_		= timer;
        bgColorStart_	= bgColor_;
		bgColorDestination_	= color;

        if (bBgEnableFlag_) {
            Utility.setActiveFlagGameObject(objectBg_, true);
        }
    }

    //****************************************
    /// <summary>
    /// 背景が動作しているかどうか.
    /// </summary>
    /// <returns>true:動作中 false:動作していない.</returns>
    //****************************************
    bool isBgBusy()
    {
        // Busy exactly while bgDelta_ is positive, which updateBg clears when the fade completes.
        if (0 < bgDelta_) {
            return true;
        }
        return false;
    }

    //****************************************
    /// <summary>
    /// 背景の更新.
    /// </summary>
    //****************************************
    void updateBg()
    {
        // エンドタイマーが設定されていたら更新.
        if (0 < bgDelta_) {
            // タイマーを更新.
            bgTimer_ += Iphys.getDelta();
            // タイマーが設定した時間になったら.
            if (bgDelta_ <= bgTimer_) {
                // At the end the colour snaps to the target and both timers clear, ending the busy
                // state; a disabling fade then hides the background.
                bgColor_ = bgColorDestination_;

                bgTimer_ = 0;
                bgDelta_ = 0;

                if (!bBgEnableFlag_) {
                    Utility.setActiveFlagGameObject(objectBg_, false);
                }
            }
			// 目的の色になるまで補間割合を乗算していく.
			else {
				// Linear blend by elapsed fraction: with a 0.5 s fade and 0.25 s elapsed, the
				// colour lies halfway between start and target.
				bgColor_ = bgColorStart_ + (bgColorDestination_ - bgColorStart_) * (bgTimer_ / bgDelta_);
			}
        }
        
        // The colour is applied on every call, including when no fade is running.
        Utility.setColorGameObject(objectBg_, bgColor_);
    }

    //****************************************
    /// <summary>
    /// 更新.
    /// </summary>
    //****************************************
    public override void update()
    {
        // Idle rebuilds the category when a new one is requested and moves to Ready, which waits
        // for any background fade before committing the change. EndWait sends the arena menu
        // request once; End then calls releaseCategory on each update.
        switch (iStep_)
        {
        case eStep.Ready:
            if (isBgBusy()) break;

            iCurrentCategory_ = iNextCategory_;
            iStep_ = eStep.Idle;
            break;

        case eStep.Idle:
            // マイページの処理
            if (iNextCategory_ != iCurrentCategory_) {
                releaseCategory();
                createCategory();
                iStep_ = eStep.Ready;
            }
            break;

        case eStep.EndWait:
			// アリーナメニューに戻る
			BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory, new object[] {screenMyPage.eCategory.ArenaMenu});
            iStep_ = eStep.End;
            break;

        case eStep.End:
            releaseCategory();
            break;
        }

		base.update();
    }

    //****************************************
    /// <summary>
    /// 読み込み中の待ち.
    /// </summary>
    /// <returns>待ち続けるならtrue それ以外はfalse.</returns>
    //****************************************
    public override bool readywait()
    {
        // The screen adds no ready wait: this returns false.
        return false;
    }

    //****************************************
    /// <summary>
    /// 開始.
    /// </summary>
    //****************************************
    public override void start()
    {
		// The shared stage node is moved and scaled by 640, so one local unit of its children
		// spans 640 units.
		GameObject a3D = GameObject.Find("MyPage_3d_Root/Anchor/ModelRoot/Stage");
		a3D.transform.localPosition = new Vector3(0, 180, 0);
		a3D.transform.localScale = new Vector3(640, 640, 1);

		// オブジェクト生成.
		pStage_ = new GameObject[3];
		pSky_ = new GameObject[3];
		// Index 0 is the stage prefab and index 1 the sky, because load adds them in that order.
		UnityEngine.Object objStage = ResourceManager.getPrefab(listResourceUniqueId_[0]);
		UnityEngine.Object objSky = ResourceManager.getPrefab(listResourceUniqueId_[1]);
		// Three copies each of stage and sky sit side by side at x offsets of -1, 0 and +1 from
		// the prefab position, which the 640 scale turns into 640-unit steps; every copy is moved
		// to layer 18.
		for (int i = 0; i < 3; ++i) {
			pStage_[i] = UnityEngine.Object.Instantiate(objStage) as GameObject;
			pStage_[i].name = objStage.name;
			pStage_[i].transform.parent = a3D.transform;
			Vector3 temp = pStage_[i].transform.localPosition;
			temp.x += i - 1;
			pStage_[i].transform.localPosition = temp;
			pStage_[i].transform.localScale = new Vector3(1, 1, 1);
			pStage_[i].transform.localRotation = pStage_[i].transform.localRotation;
			Utility.changeLayer(pStage_[i], 18);
			
			pSky_[i] = UnityEngine.Object.Instantiate(objSky) as GameObject;;
			pSky_[i].name = objSky.name;
			pSky_[i].transform.parent = a3D.transform;
			temp = pSky_[i].transform.localPosition;
			temp.x += i - 1;
			pSky_[i].transform.localPosition = temp;
			pSky_[i].transform.localScale = new Vector3(1, 1, 1);
			pSky_[i].transform.localRotation = pSky_[i].transform.localRotation;
			Utility.changeLayer(pSky_[i], 18);
		}

		// クエスト準備用のデータを取得.
		resultData_ = new ArenaResultData();
		// The server result comes from the my-page screen; GetResultDataNet hands it out later.
		resultData_.Net = BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetArenaResultData, new object[]{}) as INetReqKenkas_calcKenkaResult.SResponce;

		// ページに背景を切り替える命令を出す.
		BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgDisable, new object[]{BG_COLOR_TIMER});

		// メニューの生成.
		objectMenuId_ = addObject(new objectArenaResult(), "UI_15");
		// The menu is initialised at once because createCategory asks it for root GameObjects; the
		// friend detail object is only added.
		initializeImmediate(objectMenuId_);

		// フレンド詳細の生成.
		objectFriendDetailId_ = addObject(new objectFriendDetail(), "UI_31");

		// リザルトデータの取得.
		resultData_.Local = GameManager.GetArenaResultData();
		// Local and Menu come from GameManager, so GetResultData returns them together with Net.
		resultData_.Menu = GameManager.GetArenaResultDataMenu();

		// デバッグよう.
		if (null == resultData_.Local) {

			// With no local result in GameManager, one is built from fixed values: NUM_UNIT units
			// per side, i % 5 giving 0 to 3 here, the first flag true only for i == 0 and the
			// second only for i == 2.
			List<GameManager.ArenaResultData.UnitInfo> mineList = new List<GameManager.ArenaResultData.UnitInfo>();
			for (int i = 0; i < NUM_UNIT; ++i) {
				GameManager.ArenaResultData.UnitInfo info = new GameManager.ArenaResultData.UnitInfo(
					72057594037927956UL,
					STAGE_NO,
					i % 5,
					i == 0,
					(i==2),
					true
				);
				mineList.Add(info);
			}

			List<GameManager.ArenaResultData.UnitInfo> oppList = new List<GameManager.ArenaResultData.UnitInfo>();
			for (int i = 0; i < NUM_UNIT; ++i) {
				GameManager.ArenaResultData.UnitInfo info = new GameManager.ArenaResultData.UnitInfo(
					72057594037927946UL,
					STAGE_NO,
					i % 5,
					i == 0,
					(i==2),
					true
				);
				oppList.Add(info);
			}

			resultData_.Local = new GameManager.ArenaResultData(
				true,
				4,
				4000,
				5000,
				3,
				0,
				2000,
				mineList,
				oppList,
				"称号テスト",
				1,
				"称号テスト２",
				2
			);
		}
		
		
		// UI 用の黒背景を作成.
        GameObject pRoot = ResourceManager.getLoadedGameObject("UI_03_mypage");
        GameObject pBgRoot = Utility.getGameObject(pRoot, "UI_03_bg_Root");
        GameObject pSrc = Utility.getGameObject(pBgRoot, "UI_03_bg");
        // The black UI background is a clone of the my-page background sprite at depth 0, starting
        // transparent and inactive until setBgEnable turns it on.
        objectBg_ = Utility.cloneGameObject(pSrc, pSrc.name + "_home", true);
        Utility.setDepth(objectBg_, 0);
        bgColor_.a = 0;
        Utility.setActiveFlagGameObject(objectBg_, false);
    }

    //****************************************
    /// <summary>
    /// 読み込み待ち.
    /// </summary>
    /// <returns>待ち続けるならtrue それ以外はfalse.</returns>
    //****************************************
    public override bool loadwait()
    {
		// Waits in turn for both prefabs, the two UI scenes and the my-page screen's old screen; a
		// reply of 1 means it is still alive and a null reply counts as gone. Anchors are set only
		// once nothing is left to wait for.
		if (null != listResourceUniqueId_) {
			foreach (uint listResourceUniqueId in listResourceUniqueId_) {
				if (!ResourceManager.isLoaded(listResourceUniqueId)) {
					return true;
				}
			}
		}

		// UIリザルトの読み込み待ち
		if (!isLoadedScene("UI_15", "UI_15_Root")) {
			return true;
		}
		if (!isLoadedScene("UI_31", "UI_31_Root")) {
			return true;
		}

		object obj = BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.OldScreeAlive, new object[] {});
		if (null != obj)
		{
			int chk = (int)obj;
			if(1 == chk)
			{
				return true;
			}
		}

		// ページのアンカーを設定
		SystemManager.SetSceneScreenSize(new string[] {
			"UI_15_Root/UI_15_main_Root/Camera/Anchor"
			,"UI_15_Root/UI_15_sub_Root/Camera/Anchor"
			,"UI_31_Root/Camera/Anchor"
		});

		return false;
    }

    //****************************************
    /// <summary>
    /// ロード.
    /// </summary>
    //****************************************
    public override void load()
    {
		// Requests both UI scenes and the two prefabs for stageNo_; the order of the two Add calls
		// fixes the indices start reads.
		base.load();
		    
		// UIリザルトの読み込み
		requestLoadScene("UI_15", "UI_15_Root", true);
		requestLoadScene("UI_31", "UI_31_Root", true);

		// 背景ステージと空のモデルを読込み.
		string stage = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.StagePrefab, stageNo_);
		string sky = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.StageSkyPrefab, stageNo_);
		uint stageUniqueId = ResourceManager.requestLoad(stage, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE);
		uint skyUniqueId = ResourceManager.requestLoad(sky, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE);

		listResourceUniqueId_.Add(stageUniqueId);
		listResourceUniqueId_.Add(skyUniqueId);
    }

    //****************************************
    /// <summary>
    /// 初期化.
    /// </summary>
    //****************************************
    public override void initialize()
    {
		// Sends the server result's ranking data to the my-page screen, which then answers whether
		// this is a ranking result; a reply of 1 sets rankingFlag_.
		INetReqKenkas_calcKenkaResult.SResponce resultData = BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetArenaResultData, new object[]{}) as INetReqKenkas_calcKenkaResult.SResponce;
		BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetRankingData, new object[]{resultData.arena_event_data});

		if((int)BaseScreen.sendMessage(iMyPageScreenId_,screenMyPage.eReceiveMessage.IsResultRanking, new object[]{}) == 1)
		{
			rankingFlag_ = true;
		}
		else
		{
			rankingFlag_ = false;
		}
		// For ranking results the stage number becomes the event's bg_image_no instead of
		// STAGE_NO.
		if(rankingFlag_)
		{
			INetReqKenkas_calcKenkaResult.SResponce data = BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetArenaResultData, new object[]{}) as INetReqKenkas_calcKenkaResult.SResponce;
			stageNo_ = data.arena_event_data.bg_image_no;
		}
    }

    //****************************************
    /// <summary>
    /// 開放.
    /// </summary>
    //****************************************
    public override void release()
    {
        // 削除.
		DebugLog.Print("Release MyPage Arena Result", DebugLog.Category.ALL);

		// Destroys the stage and sky copies and the black background, then releases every loaded
		// prefab and clears the ID list.
		if (null != pStage_) {
			foreach (GameObject stage in pStage_) {
				Utility.DestroyImmediate(stage);
			}
			pStage_ = null;
		}
		if (null != pSky_) {
			foreach (GameObject sky in pSky_) {
				Utility.DestroyImmediate(sky);
			}
			pSky_ = null;
		}

		if (null != objectBg_) {
			Utility.DestroyImmediate(objectBg_);
		}

		pStage_ = null;
		pSky_ = null;
		objectBg_ = null;

		if (null != listResourceUniqueId_) {
			foreach (uint resourceUniqueId in listResourceUniqueId_) {
				ResourceManager.release(resourceUniqueId);
			}
		}
		listResourceUniqueId_.Clear();

		// Fades the my-page background back to white over BG_COLOR_TIMER, reversing the disable
		// sent in start.
		BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgEnable, new object[]{Color.white, BG_COLOR_TIMER});
    }


    //****************************************
    /// <summary>
    /// メッセージコールバック.
    /// </summary>
    //****************************************
	protected override object messageCallback(object message, object[] args)
    {
        // 外部アクセスメッセージ
        // BaseObjectに対してメッセージを送るパターンは
        // screenやSystemManagerなどがObjectにメッセージを送るときのみ.
        // objectがobjectにメッセージを送る時も直接Objectでメッセージを発行せず
        // メッセージは一旦screenに送る.
        if (message is screenMyPage.eReceiveMessage)
        {
            return BaseScreen.sendMessage(iMyPageScreenId_, message, args);
        }
        // screen自体の設定.
        if (message is screenMyPage.eSendMessage)
        {
            switch ((screenMyPage.eSendMessage)message)
            {
            // The my-page screen ID must arrive as a single UInt32; any other argument shape is
            // logged and the ID stays unchanged.
            case screenMyPage.eSendMessage.ScreenId:
                if (!Utility.typeCheck(args, typeof(UInt32)))
                {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    break;
                }
                iMyPageScreenId_ = (uint)args[0];
                break;
            }
            return null;
        }

        // Objectに関するメッセージ
		if (message is objectArenaResult.eReceiveMessage) {
			// Menu and friend-detail messages go to their own objects by the IDs stored in start.
			return sendMessageObject(objectMenuId_, message, args);
		}
		else if (message is objectFriendDetail.eReceiveMessage) {
			return sendMessageObject(objectFriendDetailId_, message, args);
		}

		// 現在選択しているカテゴリー側に通知された場合
		if (message is UnitIcon.eMessage) {
			UnitIcon.eMessage msg = (UnitIcon.eMessage)message;
			// A long press on a unit icon goes to the my-page screen as a character info request;
			// other icon messages reach the active category object.
			if (msg == UnitIcon.eMessage.OnLongPress) {
				// 自分側の情報検索だった場合はページに中継
				BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.CreateInfoCharacterParam, args);
				return null;
			}
			return sendMessageObject(objectId_, message, args);
		}

		// screen固有のメッセージ
		if (message is screenArenaResult.eReceiveMessage) {
			switch ((screenArenaResult.eReceiveMessage)(int)message) {
			case screenArenaResult.eReceiveMessage.ChangeCategory:
				if (!Utility.typeCheck(args, typeof(screenArenaResult.eCategory))) {
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				// A direct change to FriendRequest without friend data ends the result: the step
				// becomes EndWait and next is reset to current, so Idle sees no change.
				iNextCategory_ = (screenArenaResult.eCategory)args[0];

				// フレンド申請ダイアログの場合の特別対応.
				bool chk = false;
				// フレンドリクエスト
				if(iNextCategory_ == eCategory.FriendRequest)
				{
					if(!IsFriendRequest())
					{
						chk = true;
					}
				}
				if(chk)
				{
					iStep_ = eStep.EndWait;
					iNextCategory_ = iCurrentCategory_;
				}
				return null;

			// Advances Battle to Top and Top to FriendRequest; from FriendRequest, or from Top
			// when IsFriendRequest is false, it moves to EndWait. For example, on Top with
			// Net.friend null, next becomes FriendRequest, flg turns true and next is reset to
			// Top.
			case screenArenaResult.eReceiveMessage.NextCategory:
				bool flg = false;
				switch (iCurrentCategory_) {
				case eCategory.Battle:
					iNextCategory_ = eCategory.Top;
					break;
				case eCategory.Top:
					iNextCategory_ = eCategory.FriendRequest;
					break;
				case eCategory.FriendRequest:
					flg = true;
					break;
				}
				// フレンドリクエスト
				if(iNextCategory_ == eCategory.FriendRequest)
				{
					if(!IsFriendRequest())
					{
						flg = true;
					}
				}

				if(flg)
				{
					iStep_ = eStep.EndWait;
					iNextCategory_ = iCurrentCategory_;		// リセット
				}
				return null;

			case screenArenaResult.eReceiveMessage.GetResultDataNet:
				return resultData_.Net;

			case screenArenaResult.eReceiveMessage.GetResultData:
				return resultData_;

			default:
				break;
			}
		}
		return null;
    }
	/// <summary>
	/// True only when the server result exists and carries friend data.
	/// </summary>
	bool IsFriendRequest()
	{
		if(null == resultData_.Net)
		{
			return false;
		}
		if(null == resultData_.Net.friend)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// アニメーションの追加
	/// </summary>
	public static List<GameObject> AddOutAnimation(List<GameObject> objs, GameObject rectWidgetObj)
	{
		// Picks the objects whose widget world rectangle overlaps that of rectWidgetObj, orders
		// them top to bottom and gives each an Out clip without playing it; the caller plays the
		// returned list.
		Rect wrRect = Utility.calcWidgetsWorldRect(rectWidgetObj);
			
		// ウィジェットに被っているプレイヤーカードをピックアップ
		List<GameObject> characterIcons = new List<GameObject>();
		foreach (GameObject obj in objs) {
			Rect objRect = Utility.calcWidgetsWorldRect(obj);
			if (wrRect.Overlaps(objRect)) {
				characterIcons.Add(obj);
			}
		}

		// Y 順にソート
		characterIcons.Sort(delegate(GameObject l, GameObject r)
		{
			// Descending y, so the highest icon gets the smallest delay; the difference is cast to
			// int, so positions less than one unit apart compare equal.
			return (int)(r.transform.localPosition.y - l.transform.localPosition.y);
		});

		// アニメーションの割り当て
		for (int i = 0; i < characterIcons.Count; ++i) {
			GameObject characterIcon = characterIcons[i];
			
			// コンポーネント登録
			if (!characterIcon.animation) {
				characterIcon.AddComponent<Animation>();
			}

			// 3 フレームずつ時間を遅らせて
			float timeOffset = TIME_OFFSET * i;

			// 各アイテムごとにアニメーション設定
			float x0 = characterIcon.transform.localPosition.x;
			float y0 = characterIcon.transform.localPosition.y;
			if (characterIcon.animation.GetClip("Out") != null) {
				characterIcon.animation.RemoveClip("Out");
			}
			AnimationClip animclip = new AnimationClip();
				
			// x eases from the icon's own position to the fixed x of MOVE_END_POS over MOVE_SPEED
			// seconds after a TIME_OFFSET * i delay; for i = 2 it runs from 0.1 s to 0.25 s, while
			// y stays at y0.
			AnimationCurve xcurve = AnimationCurve.EaseInOut(
				timeOffset,
				x0,
				MOVE_SPEED + timeOffset,
				MOVE_END_POS
			);
			animclip.SetCurve("", typeof(Transform), "localPosition.x", xcurve);

			AnimationCurve ycurve = AnimationCurve.Linear(
				0.0f,
				y0,
				MOVE_SPEED + timeOffset,
				y0
			);
			animclip.SetCurve("", typeof(Transform), "localPosition.y", ycurve);
				
			characterIcon.animation.AddClip(animclip, "Out");
		}

		return characterIcons;
	}
}
