/*
 * Runs the raid menu beside the my-page screen, whose id arrives in the ScreenId message and which
 * it queries for event, party and supporter data. load and loadwait fetch a UI scene and two stage
 * prefabs chosen by stageNo_, and start places three copies of each, the menu object and a dimming
 * clone. update steps a state machine that swaps one child category object whenever the requested
 * category changes. messageCallback routes messages and keeps selections that outlive those
 * objects. end saves party changes measured against the snapshot taken in start, and endwait waits
 * on that save.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Talks to other screens and objects only by id through sendMessage and sendMessageObject, so
/// iMyPageScreenId_ and objectMenuId_ must be set before messages are relayed to them.
/// </summary>
public class screenRaidMenu : BaseScreen {
    // Bg背景色変更にかける時間(;デフォルト値)
    public const float BG_COLOR_TIMER = 0.5f;

    // ステージ番号(デフォルト)
    private const int STAGE_NO = 10;

    // 移動にかかる時間
    private const float MOVE_SPEED = 0.15f;

    // 時間差
    private const float TIME_OFFSET = 0.05f;

    // メニューでのみコストを出し分ける
    public enum eCostType {
        /// <summary>
        /// costType_ starts at None and keeps it until SetUseCost stores another value.
        /// </summary>
        None = 0,

        Stamina,
        Ticket,
    }

    /** カテゴリ */
    public enum eCategory {
        /// <summary>
        /// Top to Confirm, in this order, is the chain that NextCategory and PrevCategory walk.
        /// _Max has no case in createCategory; the constructor puts it in iCurrentCategory_ so that
        /// it differs from the requested first category.
        /// </summary>
        Top = 0,

        BossSearch,
        BossList,
        BattleInfo,
        SupportList,
        Confirm,

        _Max
    }

    public enum eSendMessage {
        /// <summary>
        /// Both values are sent to the current category object: end sends Close, and endwait polls
        /// IsClose, waiting while the answer is the bool false.
        /// </summary>
        Close = 0,
        IsClose,
    };

    public enum eReceiveMessage {
        /// <summary>
        /// All values are handled in messageCallback. Each Set/Get pair stores a value on this
        /// screen, so the value outlives the category objects, which are recreated on every
        /// category change.
        /// </summary>
        ChangeCategory = 0,
        NextCategory,
        PrevCategory,
        IsEvent,
        UpdatePlayerBattleData,
        GetUpdatePlayerBattleData,
        GameStart,
        IsRaidStart,
        SetSupporter,
        GetSupporter,

        // 部屋IDのリストつくって渡す
        SetSRoomList,
        GetSRoomList,

        // 最初にはいったところで「討伐したことがあるか」で表示物を変える
        SetNewRaidQuestFlag,
        IsNewRaidQuest,

        // このリストはRaidRoomInfoだけで作る
        SetRaidRoomList,
        GetRaidRoomList,
        SetRaidRoomInfo,
        GetRaidRoomInfo,

        SetUseCost,
        GetUseCostType,
        GetUseCostNum,

        IsDirectBossList,
        SetDirectBossList,  // 直接討伐リストへ飛ぶときはこれ
    }

    /** ステップ */
    public enum eStep {
        /// <summary>
        /// The normal flow is Start, then Ready, then Idle, and Idle returns to Ready after each
        /// category swap. EndWait and End are entered when NextCategory goes past Confirm or
        /// PrevCategory goes before Top.
        /// </summary>
        None = 0,

        Start,

        Ready,
        Idle,

        EndWait,
        End,

        _Max
    };

    public enum eQuestType {
        Normal = 0,
        Advent,
    }

    /// <summary>
    /// パーティ編成ロールバック用データ
    /// </summary>
    public class PlayerBattleData
    {
        /// <summary>
        /// In the snapshot all three fields are filled. In the result of GetUpdatePlayerBattleData,
        /// deck_no is the current value and each list is null when it equals the snapshot.
        /// </summary>
        public int deck_no;
        public List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList;
        public List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormation;
    }
    /// <summary>
    /// Set only by the ScreenId message. Every request to my-page uses it, including those in
    /// initialize, start and UpdatePlayerBattleData, so it has to arrive before them.
    /// </summary>
    private uint iMyPageScreenId_;

    /** ID */
    private uint objectMenuId_;                // メニューのオブジェクト
    /// <summary>
    /// Id of the single live category object; createCategory replaces it, and end, endwait and
    /// message forwarding address it.
    /// </summary>
    private uint objectId_;                    // 子オブジェクトのID

    /** カテゴリ */
    private eCategory iCurrentCategory_;
    /// <summary>
    /// The requested category. Idle compares it with iCurrentCategory_ and rebuilds when they
    /// differ, and Ready copies it over once the rebuild is done.
    /// </summary>
    private eCategory iNextCategory_;

    /** ステップ */
    private eStep iStep_;

    /** リソース */
    private List<uint> listResourceUniqueId_;

    /** ステージ */
    private GameObject[] pStage_;
    /// <summary>
    /// Three copies each, placed at x offsets -1, 0 and +1 under the Stage root; release destroys
    /// them.
    /// </summary>
    private GameObject[] pSky_;

    /** 周りを暗くする */
    private GameObject objectBg_;
    private Color bgColor_ = new Color(1.0f, 1.0f, 1.0f, 0.0f);     // 現在のBG色
    private Color bgColorDestination_ = new Color(0.0f, 0.0f, 0.0f, 0.0f);   // BG色の移動先
    private Color bgColorStart_ = new Color(0.0f, 0.0f, 0.0f, 0.0f);         // BG色の移動元
    private bool bBgEnableFlag_;

    /** 周りを暗くする */
    private float bgTimer_ = 0.0f; // 色が変化する時間
    private float bgDelta_ = 0.0f; // 総変化時間

    /// <summary>
    /// Clone taken by UpdatePlayerBattleData. It is the baseline that GetUpdatePlayerBattleData
    /// compares against, and it is the data endwait pushes back to my-page when the save fails.
    /// </summary>
    private PlayerBattleData partyBattleData_;
    /// <summary>
    /// Save request created in end only when something changed; null means endwait has no request
    /// to wait for.
    /// </summary>
    private INetReqQuests_setPlayerBattleData netReqSetPlayerBattleData_;

    /// <summary>
    /// ゲームに移動によってMyPageに戻ってきたのかのフラグ
    /// Home移動からながくMyPageにいても真(移動フラグはつかわない)
    /// </summary>
    private bool gameFlg_ = false;

    /// <summary>
    /// Starts at 10 and is replaced in initialize by the event's bg_image_no; load uses it to pick
    /// the stage and sky prefab names.
    /// </summary>
    private int stageNo_ = 10;
	
	/// <summary>
	/// スクリプトシーンのID
	/// </summary>
	private uint iScriptScreenId_ = 0;

    /// <summary>
    /// 祝宴イベントの情報
    /// </summary>
    private INetReqHomes_getHomeData.SRaidEvent raidEvent_;

    /// <summary>
    /// 新しい討伐かどうかのフラグ
    /// インスタンス一つと考えて、このスコープで取っておく
    /// </summary>
    private bool isNewRaidQuest = true;

    /// <summary>
    /// 部屋IDのリスト。真ん中の子が現在の部屋IDになる
    /// </summary>
    private List<RaidRoomInfo> mRoomList = null;

    /// <summary>
    /// 検索された部屋リストの表示に利用する部屋情報
    /// </summary>
    private RaidRoomInfo mRaidRoomInfo = null;

    /// <summary>
    /// 選んだサポートのインデックス
    /// </summary>
    private int selectSupporterIndex_ = 0;

    /// <summary>
    /// 消費アイテム種別とその数
    /// </summary>
    private eCostType costType_ = eCostType.None;
    /// <summary>
    /// Stored together with costType_ by SetUseCost and read back through GetUseCostNum.
    /// </summary>
    private int costNum_ = 0;

    /// <summary>
    /// Stored by SetDirectBossList and returned by IsDirectBossList.
    /// </summary>
    private bool isDirectBossList = false;  //　ショートカット

    /// <summary>
    /// Only records the first category and sets the step to Start; update builds the category
    /// object later, once the menu object exists.
    /// </summary>
    public screenRaidMenu(eCategory firstCategory = eCategory.Top) {
        listResourceUniqueId_ = new List<uint> {  };
        iNextCategory_ = firstCategory;
        // With _Max here, current stays different from next until Ready copies the request over.
        iCurrentCategory_ = eCategory._Max;
        iStep_ = eStep.Start;
    }

    public override bool sendButtonMessage(InputReceiveParam pParam) {
        return base.sendButtonMessage(pParam);
    }

    /// <summary>
    /// Builds the object for iNextCategory_ and binds it to the matching managed GameObject that
    /// the menu object hands out, so objectMenuId_ must already be live from start. For _Max no
    /// case matches and objectId_ keeps its earlier value.
    /// </summary>
    private void createCategory() {

        // カテゴリ別にメニューを生成
        switch (iNextCategory_) {
                // トップ
                case eCategory.Top: {
                    BaseObject pObject = new objectRaidMenuTop();
                    // The GetManageGameObject reply is cast with as, so a reply that is not a
                    // GameObject reaches addObject as null.
                    objectId_ = addObject(pObject, sendMessageObject(objectMenuId_, objectRaidMenu.eReceiveMessage.GetManageGameObject, new object[] { EUi16Object.RaidTop }) as GameObject);
                    break;
                }
                // 探索一覧
                case eCategory.BossSearch: {
                    BaseObject pObject = new objectRaidMenuBossSearch();
                    objectId_ = addObject(pObject, sendMessageObject(objectMenuId_, objectRaidMenu.eReceiveMessage.GetManageGameObject, new object[] { EUi16Object.RaidSelect }) as GameObject);
                    break;
                }
                // 討伐対象
                case eCategory.BossList: {
                    BaseObject pObject = new objectRaidMenuBossList();
                    objectId_ = addObject(pObject, sendMessageObject(objectMenuId_, objectRaidMenu.eReceiveMessage.GetManageGameObject, new object[] { EUi16Object.RaidTopList }) as GameObject);
                    break;
                }
                // ニュース
                case eCategory.BattleInfo: {
                    BaseObject pObject = new objectRaidMenuBattleInfo();
                    objectId_ = addObject(pObject, sendMessageObject(objectMenuId_, objectRaidMenu.eReceiveMessage.GetManageGameObject, new object[] { EUi16Object.RaidNews }) as GameObject);
                    break;
                }
                // 祝宴サポーター選択
                case eCategory.SupportList: {
                    BaseObject pObject = new objectRaidMenuSupporter();
                    objectId_ = addObject(pObject, sendMessageObject(objectMenuId_, objectRaidMenu.eReceiveMessage.GetManageGameObject, new object[] { EUi16Object.RaidFrendSelect }) as GameObject);
                    break;
                }
                // 討伐確認
                case eCategory.Confirm: {
                    BaseObject pObject = new objectRaidMenuConfirm();
                    objectId_ = addObject(pObject, sendMessageObject(objectMenuId_, objectRaidMenu.eReceiveMessage.GetManageGameObject, new object[] { EUi16Object.RaidConfirm }) as GameObject);
                    break;
                }
        }
        initializeImmediate(objectId_);
    }

    /// <summary>
    /// Kills the current category object, then clears the shared network error callback, logging a
    /// warning first if one is still registered. update calls this before each createCategory and
    /// again in End.
    /// </summary>
    private void releaseCategory() {
        sendObjectDead(objectId_);

        if (NetBaseObject.isReleasedErrorCallback() == false)
        {
            Debug.LogWarning("warning : Network error callback is not release!!");
        }
        NetBaseObject.releaseErrorCallBack();
    }

    /// <summary>
    /// 周囲暗くするやつ。ここで一回だけフラグ代入したほうがメンテ楽
    /// </summary>
    /// <param name="bFlag"></param>
    /// <param name="timer"></param>
    private void setBgEnable(bool bFlag, Color color, float timer) {
        bBgEnableFlag_ = bFlag;
        bgTimer_ = 0.0f;
        bgDelta_ = timer;

        // 移動終了地点を設定
        bgColorStart_ = bgColor_;
        bgColorDestination_ = color;

        // 有効にするときは先に表示する
        if (bBgEnableFlag_) {
            Utility.setActiveFlagGameObject(objectBg_, true);
		}
	}

    /// <summary>
    /// 色が変化中かどうか
    /// </summary>
    /// <returns></returns>
    private bool isBgBusy() {
        // True while a fade still has time left; Ready holds the step here, so a category swap
        // does not finish until the fade ends.
        if (0.0f < bgDelta_) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 背景色を更新
    /// </summary>
    private void updateBg() {
        // 移動計算
        if (0.0f < bgDelta_) {
            bgTimer_ += Iphys.getDelta();
            if (bgDelta_ <= bgTimer_) {
                bgColor_ = bgColorDestination_;
                bgTimer_ = 0.0f;
                bgDelta_ = 0.0f;
                // 移動後back無効
                if (bBgEnableFlag_ == false) {
                    Utility.setActiveFlagGameObject(objectBg_, false);
                }
            }
            else {
                bgColor_ = bgColorStart_ + ((bgColorDestination_ - bgColorStart_) * (bgTimer_ / bgDelta_));
            }
        }
        // Actorに設定
        Utility.setColorGameObject(objectBg_, bgColor_);
    }

    /// <summary>
    /// Advances the step once per call; base.update runs after the switch whatever the step is.
    /// </summary>
    public override void update() {
        switch (iStep_) {
            // 開始
            case eStep.Start: {
				// A nonzero script id makes the first Idle pass rebuild without any change of
				// category. That pass creates the first category object, because Ready has already
				// made current equal to next.
				iScriptScreenId_ = 1;
                iStep_ = eStep.Ready;
                break;
            }
            case eStep.Ready: {
                // While a background fade runs, the step stays here and current does not yet take
                // the value of next.
                if (isBgBusy()) {
                    break;
                }
                iCurrentCategory_ = iNextCategory_;
                iStep_ = eStep.Idle;
                break;
            }
            // カテゴリ変更待ち
            case eStep.Idle: {
                // スクリプト
                if (0 != iScriptScreenId_) {
                    // Cleared first so this branch runs only once; the step stays Idle, unlike in
                    // the change branch below.
                    iScriptScreenId_ = 0;

                    releaseCategory();
                    createCategory();
                }
                else if (iNextCategory_ != iCurrentCategory_) {
                    // Swaps to iNextCategory_ and returns to Ready, which then sets current to
                    // next; this branch is not re-entered in between because the step is no longer
                    // Idle.
                    releaseCategory();
                    createCategory();
                    iStep_ = eStep.Ready;
                }
                break;
            }
            case eStep.EndWait: {
                // ゲーム開始でなければホームへ戻る
                if (gameFlg_ == false) {
                    // gameFlg_ is set only by the GameStart message; without it the my-page screen
                    // is told to show Home.
                    sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Home });
                }
                iStep_ = eStep.End;
                break;
            }
            case eStep.End: {
                releaseCategory();
                break;
            }
        }
        base.update();
    }

    /// <summary>
    /// Returns false, so this screen adds no wait in the ready phase.
    /// </summary>
    public override bool readywait() {
        return false;
    }

    public override void start() {
        // 討伐画面にいる間はバトルデータの再取得による待ちがないため更新のタイミングを移動したものがこれ
        UpdatePlayerBattleData();

        // 画像
        Object resourceStage = ResourceManager.getPrefab(listResourceUniqueId_[0]);
        // Index 0 and index 1 are the stage and sky prefabs in the order load added them; loadwait
        // has already confirmed both are loaded.
        Object resourceSky = ResourceManager.getPrefab(listResourceUniqueId_[1]);

        // アタッチ先
        GameObject objParent = GameObject.Find("MyPage_3d_Root/Anchor/ModelRoot/Stage");

        // Raises the stage root by 180 and scales it by 640 in x and y, so the unit x offsets
        // given to the copies below become steps of 640 in the parent's space.
        objParent.transform.localPosition = new Vector3(0, 180, 0);

        // スケール
        objParent.transform.localScale = new Vector3(640, 640, 1);

        // i = 0, 1 and 2 add -1, 0 and +1 to localPosition.x, placing the copies left, centre and
        // right, which is -640, 0 and 640 after the parent scale.
        pStage_ = new GameObject[3];
        pSky_ = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            pStage_[i] = Object.Instantiate(resourceStage) as GameObject;
            // Instantiate gives the copy a "(Clone)" suffix; this line restores the prefab's own
            // name.
            pStage_[i].name = resourceStage.name;

            // オブジェクトの親に
            pStage_[i].transform.parent = objParent.transform;

            Vector3 transformLocalPosition = new Vector3(0.0f, 0.0f, 0.0f);
            transformLocalPosition = pStage_[i].transform.localPosition;
            transformLocalPosition.x += i - 1;
            pStage_[i].transform.localPosition = transformLocalPosition;
            // Assigning transform.parent keeps the world transform, so the local scale would
            // otherwise be divided by the root's 640; this resets it to 1.
            pStage_[i].transform.localScale = new Vector3(1, 1, 1);
            pStage_[i].transform.localRotation = pStage_[i].transform.localRotation;

            // レイヤーを変更
            Utility.changeLayer(pStage_[i], (int)Common.GlobalWork.LayerID.ModelBackground);
            // 空
            pSky_[i] = Object.Instantiate(resourceSky) as GameObject;
            pSky_[i].name = resourceSky.name;

            // オブジェクトの親に
            pSky_[i].transform.parent = objParent.transform;
            transformLocalPosition = new Vector3(0.0f, 0.0f, 0.0f);
            transformLocalPosition = pSky_[i].transform.localPosition;
            transformLocalPosition.x += i - 1;
            pSky_[i].transform.localPosition = transformLocalPosition;
            pSky_[i].transform.localScale = new Vector3(1, 1, 1);
            pSky_[i].transform.localRotation = pSky_[i].transform.localRotation;

            // レイヤーを変更
            Utility.changeLayer(pSky_[i], (int)Common.GlobalWork.LayerID.ModelBackground);
        }

        // 元画面を暗くしてください
        sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgDisable, new object[] { BG_COLOR_TIMER });

        // メニュー
        objectMenuId_ = addObject(new objectRaidMenu(), "UI_16");
        // The menu object is initialized before any category exists, because createCategory asks
        // it for the managed GameObjects.
        initializeImmediate(objectMenuId_);

        // 元画面を暗くしてください
        GameObject prefabMyPage = ResourceManager.getLoadedGameObject("UI_03_mypage");
        // Finds the background by path inside the already loaded my-page prefab and clones it,
        // adding _home to its name, as this screen's dimming layer.
        GameObject wrapper = Utility.getGameObject(prefabMyPage, "UI_03_bg_Root");
        GameObject prefabBg = Utility.getGameObject(wrapper, "UI_03_bg");

        objectBg_ = Utility.cloneGameObject(prefabBg, prefabBg.name + "_home", true);

        // The clone starts at depth 0, fully transparent and inactive.
        Utility.setDepth(objectBg_, 0);

        bgColor_.a = 0;

        Utility.setActiveFlagGameObject(objectBg_, false);
    }

    /// <summary>
    /// Returning true keeps the framework waiting. It waits until both prefabs are loaded, the
    /// UI_16 scene is loaded and my-page no longer reports the old screen alive; then it sets the
    /// screen size for the menu camera anchor and returns false.
    /// </summary>
    public override bool loadwait() {
        // ロードしている
        if (null != listResourceUniqueId_) {
            foreach (uint i in listResourceUniqueId_) {
                if (ResourceManager.isLoaded(i) == false) {
                    return true;
                }
            }
        }

        if (isLoadedScene("UI_16") == false) {
            return true;
        }

        // 遷移で破棄される待ち
        object o = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.OldScreeAlive);
        // Only a reply of 1 keeps waiting; null or any other int counts as gone. A non-null reply
        // is unboxed as int, so it must be an int.
        if (o != null) {
            int iRet = (int)o;
            if (iRet == 1) {
                return true;
            }
        }

        SystemManager.SetSceneScreenSize(new string[]{
            "UI_16_festa-menu_Root/Camera/Anchor",
        });

        return false;
    }

    /// <summary>
    /// Requests the UI scene, then the stage and sky prefabs for stageNo_, and appends their two
    /// ids in that order, which start relies on when it reads index 0 and index 1.
    /// </summary>
    public override void load() {
        base.load();

        // リソースロード
        requestLoadScene("UI_16", "UI_16_festa-menu_Root", true);

        string fileName1 = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.StagePrefab, stageNo_);
        string fileName2 = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.StageSkyPrefab, stageNo_);
        uint uiResourceUniqueId1 = ResourceManager.requestLoad(fileName1, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, false);
        uint uiResourceUniqueId2 = ResourceManager.requestLoad(fileName2, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, false);

        listResourceUniqueId_.Add(uiResourceUniqueId1);
        listResourceUniqueId_.Add(uiResourceUniqueId2);
    }

    /// <summary>
    /// Closes the live category object, then asks GetUpdatePlayerBattleData whether the deck, party
    /// or items differ from the snapshot. If they do, it starts the save request and shows the
    /// indicator, which endwait hides.
    /// </summary>
    public override void end() {
        if (isObjectAlive(objectId_)) {
            sendMessageObject(objectId_, eSendMessage.Close);
        }

        // 変更があった場合更新通信を行う
        PlayerBattleData pdata = GetUpdatePlayerBattleData();
        if (pdata != null)
        {
            List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormations = null;

            // A changed item list is expanded to five slots. Empty slots 0 to 4 are made first,
            // and each entry then replaces the slot at its slot_no, so entries for slots 1 and 3
            // give empty, s1, empty, s3, empty. slot_no must be 0 to 4 because it indexes this
            // five-entry list.
            if(pdata.itemFormation != null)
            {
                itemFormations = new List<INetReqMypages_getAsyncMypageData.SItemFormSlot>();
                for (int ii = 0; ii < 5; ii++)
                {
                    INetReqMypages_getAsyncMypageData.SItemFormSlot form = new INetReqMypages_getAsyncMypageData.SItemFormSlot();
                    form.amount = 0;
                    form.amount_max = 0;
                    form.image_no = 0;
                    form.item_id = 0;
                    form.slot_no = ii;
                    itemFormations.Add( form );
                }

                foreach( var data in pdata.itemFormation )
                {
                    itemFormations[data.slot_no] = data;
                }
            }

            // A null party list or item list here means that part is unchanged, and it is passed
            // on as null.
            netReqSetPlayerBattleData_ = new INetReqQuests_setPlayerBattleData(pdata.deck_no, pdata.partyDeckList, itemFormations);
            GameManager.getScreenResident().getIndicator().setDisp( true );
        }
        else
        {
            netReqSetPlayerBattleData_ = null;
        }
    }

    /// <summary>
    /// Returning true keeps the screen alive. It waits while the save request runs, then until the
    /// category object says it has closed, and finally clears the network error callback, warning
    /// first if one is still set.
    /// </summary>
    public override bool endwait() {
        if (netReqSetPlayerBattleData_ != null)
        {
            if (netReqSetPlayerBattleData_.isEnd() == false)
            {
                return true;
            }
            else
            {
                GameManager.getScreenResident().getIndicator().setDisp( false );
                // On error or cancel, the my-page party decks, item formation and deck number are
                // put back to the snapshot, and the wait ends at once without checking whether the
                // category object has closed.
                if (netReqSetPlayerBattleData_.isError() || netReqSetPlayerBattleData_.isCanceled())
                {
                    sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetPartyDeckList, new object[] { partyBattleData_.partyDeckList });
                    sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetItemFormation, new object[] { partyBattleData_.itemFormation });
                    INetReqMypages_getSyncMypageData.SPlayerData player_data = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
                    if (player_data != null)
                    {
                        player_data.deck_no = partyBattleData_.deck_no;
                    }
                    return false;
                }

                // Cleared so that later calls go straight to the close check.
                netReqSetPlayerBattleData_ = null;
            }
        }
        // Skipped when the return-to-title skip flag is set. A reply that is not a bool counts as
        // closed.
        if (isObjectAlive(objectId_) && GameManager.getReturnTitleSkipEndFlag() == false) {
            object ret = sendMessageObject(objectId_, eSendMessage.IsClose);
            if (ret is bool) {
                if ((bool)ret == false) {
                    return true;
                }
            }
        }

        if (NetBaseObject.isReleasedErrorCallback() == false)
        {
            Debug.LogWarning("warning : Network error callback is not release!!");
        }
        NetBaseObject.releaseErrorCallBack();

        return false;
    }

    /// <summary>
    /// Reads the raid event from my-page and keeps it for IsRaidStart; its bg_image_no becomes the
    /// stage number that load uses.
    /// </summary>
    public override void initialize() {
        raidEvent_ = (INetReqHomes_getHomeData.SRaidEvent)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetRaidEvent);

        stageNo_ = raidEvent_.bg_image_no;
    }

    /// <summary>
    /// Removes the script screen if its id is still set and destroys the stage, sky and background
    /// copies. It then releases both prefab resources and asks my-page to fade its background back
    /// to white over BG_COLOR_TIMER.
    /// </summary>
    public override void release() {
		// スクリプト
		if (0 != iScriptScreenId_) {
			SystemManager.requestDelScreen(iScriptScreenId_);
		}

        DebugLog.Print("Release MyPage Raid Menu", DebugLog.Category.ALL);
        if (null != pStage_) {
            foreach (GameObject obj in pStage_)
            {
                Utility.DestroyImmediate(obj);
            }
            pStage_ = null;
        }

        if (null != pSky_)
        {
            foreach (GameObject obj in pSky_)
            {
                Utility.DestroyImmediate(obj);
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
            foreach (uint i in listResourceUniqueId_) {
                ResourceManager.release(i, true);
            }
        }
        listResourceUniqueId_.Clear();

        sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgEnable, new object[] { Color.white, BG_COLOR_TIMER });
    }

    /// <summary>
    /// Routes each message by its enum type. my-page messages are relayed to iMyPageScreenId_, menu
    /// messages to objectMenuId_ and unit icon messages to objectId_, with the reply passed back;
    /// this screen's own eReceiveMessage values are handled in the switch. On bad arguments, break
    /// falls through to the dialog forwarding, and the call returns null.
    /// </summary>
    protected override object messageCallback(object message, object[] args) {
        if (message is screenMyPage.eReceiveMessage) {
            return sendMessage(iMyPageScreenId_, message, args);
        } else if (message is screenMyPage.eSendMessage) {
            // Only ScreenId is handled; it is how this screen learns which my-page screen to
            // address. Other values fall through and return null.
            switch ((screenMyPage.eSendMessage)message) {
            case screenMyPage.eSendMessage.ScreenId:
                if (!Utility.typeCheck(args, typeof(uint))) {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    break;
                }
                iMyPageScreenId_ = (uint)args[0];
                return null;
            }
        }
        else if (message is objectRaidMenu.eReceiveMessage) {
            return sendMessageObject(objectMenuId_, message, args);
        }
        // スクロールアイコン
        else if (message is UnitIcon.eMessage) {
            return sendMessageObject(objectId_, message, args);
        }

        // 画面を抜けるかどうか
        bool boot = false;

        if (message is eReceiveMessage) {
            switch ((eReceiveMessage)message) {
            // カテゴリ変更
            case eReceiveMessage.ChangeCategory: {
                    if (!Utility.typeCheck(args, typeof(eCategory))) {
                        DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                        break;
                    }
                    // Only records the request; the Idle step does the swap, so several requests
                    // before one update keep only the last.
                    iNextCategory_ = (eCategory)args[0];
                    return null;
                }
                // 次
            case eReceiveMessage.NextCategory: {
                    // Steps along the chain from the current category, not from a pending one: if
                    // a ChangeCategory to BossList is pending while current is Top, Next gives
                    // BossSearch. Next from Confirm ends the menu.
                    switch (iCurrentCategory_) {
                    case eCategory.Top:
                        iNextCategory_ = eCategory.BossSearch;
                        break;
                    case eCategory.BossSearch:
                        iNextCategory_ = eCategory.BossList;
                        break;
                    case eCategory.BossList:
                        iNextCategory_ = eCategory.BattleInfo;
                        break;
                    case eCategory.BattleInfo:
                        iNextCategory_ = eCategory.SupportList;
                        break;
                    case eCategory.SupportList:
                        iNextCategory_ = eCategory.Confirm;
                        break;

                    case eCategory.Confirm:
                        boot = true;
                        break;
                    }
                    // 戻る場合
                    if (boot) {
                        iStep_ = eStep.EndWait;
                        // ここで不正にならないようにしつつ遷移が起きないように
                        iNextCategory_ = iCurrentCategory_;
                    }
                    return null;
                }
                // 前
            case eReceiveMessage.PrevCategory: {
                    // Mirror of NextCategory: Prev from Top ends the menu, which returns my-page
                    // to Home unless GameStart was received.
                    switch (iCurrentCategory_) {
                    case eCategory.Top:
                        boot = true;
                        break;
                    case eCategory.BossSearch:
                        iNextCategory_ = eCategory.Top;
                        break;
                    case eCategory.BossList:
                        iNextCategory_ = eCategory.BossSearch;
                        break;

                    case eCategory.BattleInfo:
                        iNextCategory_ = eCategory.BossList;
                        break;
                    case eCategory.SupportList:
                        iNextCategory_ = eCategory.BattleInfo;
                        break;
                    case eCategory.Confirm:
                        iNextCategory_ = eCategory.SupportList;
                        break;
                    }

                    if (boot) {
                        iStep_ = eStep.EndWait;
                        // ここで不正にならないようにしつつ遷移が起きないように
                        iNextCategory_ = iCurrentCategory_;
                    }
                    return null;
                }

            case eReceiveMessage.IsEvent: {
                    if (0 != iScriptScreenId_) {
                        // Reports 1 until the first Idle pass clears the script id, then 0.
                        return 1;
                    }
                    return 0;
                }
            case eReceiveMessage.UpdatePlayerBattleData: {
                    // Retakes the snapshot, so the current party becomes the new baseline for the
                    // save check in end.
                    UpdatePlayerBattleData();

                    return null;
                }

            case eReceiveMessage.GetUpdatePlayerBattleData: {
                    // null when nothing differs from the snapshot, otherwise the changed parts.
                    return GetUpdatePlayerBattleData();
                }

            case eReceiveMessage.GameStart: {
                    // Makes EndWait skip sending my-page back to Home.
                    gameFlg_ = true;
                    return null;
                }

            case eReceiveMessage.IsRaidStart:
            {
                // Returns a boxed bool: true only when event_start_flag is 1.
                return (raidEvent_.event_start_flag == 1);
            }

            // 選択したサポーターを設定
            case eReceiveMessage.SetSupporter:
            {
                if (!Utility.typeCheck(args, typeof(int))) {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    break;
                }
                selectSupporterIndex_ = (int)args[0];
                return null;
                }
            case eReceiveMessage.GetSupporter: {
                List<INetReqMypages_getAsyncMypageData.SSupporter> supporterList = (List<INetReqMypages_getAsyncMypageData.SSupporter>)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetSupporterList);

                // Indexes my-page's supporter list with the stored index, which is 0 until
                // SetSupporter; the index must lie within that list.
                return supporterList[selectSupporterIndex_];
                }

            // 未討伐のクエストなら
            case eReceiveMessage.SetNewRaidQuestFlag: {
                if (!Utility.typeCheck(args, typeof(bool))) {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    break;
                }
                isNewRaidQuest = (bool)args[0];
                return null;
                }
            case eReceiveMessage.IsNewRaidQuest: {
                // true until SetNewRaidQuestFlag changes it, and the value lasts as long as this
                // screen instance.
                return isNewRaidQuest;
                }

            case eReceiveMessage.SetRaidRoomList: {
                if (!Utility.typeCheck(args, typeof(List<RaidRoomInfo>))) {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    break;
                }
                // Keeps a reference to the caller's list, so later changes the caller makes to it
                // are seen by GetRaidRoomList.
                mRoomList = (List<RaidRoomInfo>)args[0];
                return null;
                }
            case eReceiveMessage.GetRaidRoomList: {
                return mRoomList;
            }

            case eReceiveMessage.SetRaidRoomInfo: {
                if (!Utility.typeCheck(args, typeof(RaidRoomInfo))) {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    break;
                }
                mRaidRoomInfo = (RaidRoomInfo)args[0];

                return null;
                }
            case eReceiveMessage.GetRaidRoomInfo: {
                return mRaidRoomInfo;
            }

            // 消費コストを設定
            case eReceiveMessage.SetUseCost: {
                // Both types must match in order, eCostType then int; otherwise nothing is stored
                // and the call ends with null.
                if (!Utility.typeCheck(args, typeof(eCostType), typeof(int))) {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    break;
                }

                costType_ = (eCostType)args[0];
                costNum_ = (int)args[1];

                return null;
                }
            case eReceiveMessage.GetUseCostType: {
                return costType_;
            }
            case eReceiveMessage.GetUseCostNum: {
                return costNum_;
            }

            case eReceiveMessage.IsDirectBossList: {
                return isDirectBossList;
                }
            case eReceiveMessage.SetDirectBossList: {
                if (!Utility.typeCheck(args, typeof(bool))) {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    break;
                }
                isDirectBossList = (bool)args[0];
                return null;
                }
            }
        }

        // 下位画面
        if (message is objectUnitSpaceDialog.eSendMessage) {
            // Dialog messages are forwarded to the current category object; their replies are
            // dropped and the sender gets null.
            sendMessageObject(objectId_, message, args);
        }
        if (message is objectItemSpaceDialog.eSendMessage) {
            sendMessageObject(objectId_, message, args);
        }
        if (message is objectEquipSpaceDialog.eSendMessage) {
            sendMessageObject(objectId_, message, args);
        }
        if (message is objectCostOverDialog.eSendMessage) {
            sendMessageObject(objectId_, message, args);
        }
        if (message is objectFightTicketDialog.eSendMessage) {
            sendMessageObject(objectId_, message, args);
        }
        return null;
    }

    /// <summary>
    /// 今手元にあるバトル用のパーティ情報を更新
    /// </summary>
    private void UpdatePlayerBattleData() {
        // Takes my-page's current party deck list, deck number and item formation, and stores a
        // clone of them as partyBattleData_.
        List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPartyDeckList) as List<INetReqMypages_getSyncMypageData.SPartyDeck>;
        INetReqMypages_getSyncMypageData.SPlayerData playerData = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
        List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormation = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetItemFormation) as List<INetReqMypages_getAsyncMypageData.SItemFormSlot>;

        PlayerBattleData data = new PlayerBattleData();

        data.deck_no = playerData.deck_no;
        data.partyDeckList = partyDeckList;
        data.itemFormation = itemFormation;

        partyBattleData_ = Utility.objectClone<PlayerBattleData>(data);
    }

    private PlayerBattleData GetUpdatePlayerBattleData() {
        // Compares my-page's current data with the snapshot using Utility.isSameObject and keeps
        // each list only when it differs. Returns null when the deck number and both lists match;
        // a change to the deck number alone gives a result with deck_no set and both lists null.
        List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPartyDeckList) as List<INetReqMypages_getSyncMypageData.SPartyDeck>;
        INetReqMypages_getSyncMypageData.SPlayerData playerData = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
        List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormation = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetItemFormation) as List<INetReqMypages_getAsyncMypageData.SItemFormSlot>;

        PlayerBattleData data = new PlayerBattleData();

        data.deck_no = playerData.deck_no;

        if (Utility.isSameObject(partyBattleData_.partyDeckList, partyDeckList) == false)
        {
            data.partyDeckList = partyDeckList;
        }
        else
        {
            data.partyDeckList = null;
        }

        if (Utility.isSameObject(partyBattleData_.itemFormation, itemFormation) == false)
        {
            data.itemFormation = itemFormation;
        }
        else
        {
            data.itemFormation = null;
        }

        if (data.deck_no == partyBattleData_.deck_no && data.partyDeckList == null && data.itemFormation == null)
        {
            return null;
        }

        return data;
    }

    private static float MOVE_END_POS {
        get
        {
            // Off-screen x for the slide helpers: the negative of the widest screen width, so In
            // slides each object from there to its own x and Out slides it back.
            return -SystemManager.getScreenWidthMax();
        }
    }

	/// <summary>
	/// 重なるパーツを探して下からずらしていくアニメーション設定をつけた子供たちのリストを返す
	/// アニメーションは自分でつけること。
	/// </summary>
	/// <returns>The animation.</returns>
	/// <param name="rectWidget">Rect widget.</param>
	public static List<GameObject> AddInAnimation(List<GameObject> objs, GameObject rectWidgetObj)
	{
		// 枠ワールド
		Rect rect = Utility.calcWidgetsWorldRect(rectWidgetObj);

		// 重なってるかチェック
		List<GameObject> animationObjs = new List<GameObject>();

		// Only objects whose world rect overlaps the frame widget's rect are animated and
		// returned.
		foreach(var obj in objs)
		{
			Rect target = Utility.calcWidgetsWorldRect(obj);

			// 大雑把にはじく
			if(rect.Overlaps(target))
			{
				animationObjs.Add(obj);
			}
		}

		// 位置で並び替えて
		animationObjs.Sort((GameObject l, GameObject r)=>{return (int)(r.transform.localPosition.y - l.transform.localPosition.y);});

		// After the sort, objects with a larger local y come first and so start earliest. Each
		// object gets a fresh In clip, with an Animation component added if it has none. x eases
		// from MOVE_END_POS to the current x between TIME_OFFSET*index and that time plus
		// MOVE_SPEED. Playing the clip is left to the caller.
		for(int index = 0; index < animationObjs.Count; ++index)
		{
			GameObject obj = animationObjs[index];

			// オブジェクトにAnimationを付与
			if(!obj.animation)
			{
				obj.AddComponent<Animation>();
			}

			// deltaを掛けてずらした時間を設定
			float delayTimer = TIME_OFFSET * index;

			// 最初と最後の値を取得
			float baseX = obj.transform.localPosition.x;
			float baseY = obj.transform.localPosition.y;
			
			// The older In clip is removed so that the new clip takes its name.
			if(obj.animation.GetClip("In") != null)
			{
				obj.animation.RemoveClip("In");
			}

			// 新しくAnimationClipを作成&クリップをAnimationにセット
			var clip = new AnimationClip ();

			// Xは変化
			var curveX = AnimationCurve.EaseInOut(delayTimer , MOVE_END_POS, delayTimer + MOVE_SPEED, baseX);
			// An empty path binds the curve to the object's own Transform.
			clip.SetCurve (string.Empty, typeof(Transform), "localPosition.x", curveX);

			// Yは変化させない
			var curveY = AnimationCurve.Linear(0.0f , baseY, delayTimer + MOVE_SPEED, baseY);
			// Holds y at its current value from time 0 until the slide ends, so the clip never
			// moves it vertically.
			clip.SetCurve (string.Empty, typeof(Transform), "localPosition.y", curveY);

			obj.animation.AddClip(clip , "In");
		}

		return animationObjs;
	}

	/// <summary>
	/// 重なるパーツを探して下からずらしていくアニメーション設定をつけた子供たちのリストを返す
	/// アニメーションは自分でつけること。
	/// </summary>
	/// <returns>The animation.</returns>
	/// <param name="rectWidget">Rect widget.</param>
	public static List<GameObject> AddOutAnimation(List<GameObject> objs, GameObject rectWidgetObj)
	{
		// 枠ワールド
		Rect rect = Utility.calcWidgetsWorldRect(rectWidgetObj);
		
		// 重なってるかチェック
		List<GameObject> animationObjs = new List<GameObject>();
		
        // Uses the same selection and order as AddInAnimation; only the clip name and the x
        // direction differ.
        foreach(var obj in objs)
        {
            Rect target = Utility.calcWidgetsWorldRect(obj);

            // 大雑把にはじく
            if(rect.Overlaps(target))
            {
                animationObjs.Add(obj);
            }
        }

        // 位置で並び替えて
        animationObjs.Sort((GameObject l, GameObject r)=>{return (int)(r.transform.localPosition.y - l.transform.localPosition.y);});

        for(int index = 0; index < animationObjs.Count; ++index)
        {
            GameObject obj = animationObjs[index];

            // オブジェクトにAnimationを付与
            if(!obj.animation)
            {
                obj.AddComponent<Animation>();
            }

            // deltaを掛けてずらした時間を設定
            float delayTimer = TIME_OFFSET * index;

            // 最初と最後の値を取得
            float baseX = obj.transform.localPosition.x;
            float baseY = obj.transform.localPosition.y;

            if(obj.animation.GetClip("Out") != null)
			{
				obj.animation.RemoveClip("Out");
			}

			// 新しくAnimationClipを作成&クリップをAnimationにセット
			var clip = new AnimationClip ();

			// Xは変化
			var curveX = AnimationCurve.EaseInOut(delayTimer , baseX, delayTimer + MOVE_SPEED, MOVE_END_POS);
			// x runs from the current position to off-screen; for index 1 it leaves baseX at 0.05
			// and arrives at 0.2.
			clip.SetCurve (string.Empty, typeof(Transform), "localPosition.x", curveX);

			// Yは変化させない
			var curveY = AnimationCurve.Linear(0.0f , baseY, delayTimer + MOVE_SPEED, baseY);
			clip.SetCurve (string.Empty, typeof(Transform), "localPosition.y", curveY);

			obj.animation.AddClip(clip, "Out");
        }

		return animationObjs;
	}

    /// <summary>
    /// アニメーションが終わっているかの判断
    /// </summary>
    /// <returns><c>true</c>, if end animation was ised, <c>false</c> otherwise.</returns>
    /// <param name="animationObjs">Animation objs.</param>
    public static bool IsEndAnimation(List<GameObject> animationObjs)
    {
        // A null or empty list counts as finished.
        if(animationObjs == null || animationObjs.Count == 0)
        {
            return true;
        }

        for(int ii =0; ii < animationObjs.Count; ++ii)
        {
            GameObject obj = animationObjs[ii];
            // Inactive objects are ignored; the result is false as soon as one active object is
            // still playing.
            if(obj.activeSelf && obj.animation.isPlaying)
            {
                return false;
            }
        }

        return true;
    }
}
