/*
 * Hosts the raid result screen and keeps one child object at a time for the current category: the
 * reward list, the boss ranking, or the ranking opened from the menu. load requests the UI_15
 * scene and, for Result entries, a stage background. start gets the raid result from the my-page
 * screen, builds ranking data if none was given, hides the children of the raid_result root,
 * prepares the title plate and creates the first category. The Next message moves from Reward to
 * Rank, then hands control to the my-page RaidRetire category. In the menu ranking, Next ends this
 * screen instead. My-page messages are forwarded, and unit icon messages go to the current child.
 */
using UnityEngine;

// レイドリザルト画面
public class screenRaidResult : BaseScreen
{
    // 画面の遷移先
    public enum eCategory
    {
        Reward = 0,            //報酬リスト 
        Rank,                  //ボスランキング
        Menu_RankReward,       //メニューの報酬リストから来る時はコチラ
    }
    public enum eReceiveMessage
    {
        GetRaidResultData = 0,    // リザルト
        GetRaidResultRankData,    // ランキングデータ
        Next,                     // 次へ
        GoPlayerInfo,             // ユーザー詳細
        TitleIn,                  // タイトル出現
        TitleOut,                 // タイトル消える
        GetType,                  // 来た場所
    };
    public enum eType
    {
        Result = 0,             //grobalworkの値から遷移
        Menu_RankReward,        //報酬リスト
        Menu_Rank,              //ランキング
    };
    /// <summary>
    /// This default background number is used unless initialize replaces stageNo_ with the raid
    /// event's bg_image_no. load passes whatever value is current at that time.
    /// </summary>
    private const int STAGE_NO = 10;
    int stageNo_ = STAGE_NO;

    /// <summary>
    /// Handle of the my-page screen that every screenMyPage message is forwarded to. The
    /// constructor sets it only for menu entries; for Result it arrives through ScreenId.
    /// </summary>
    uint iMyPageScreenId_;

    /// <summary>
    /// Set in start from the my-page screen for every entry type, including menu entries.
    /// </summary>
    private INetReqRaids_battleResult.SResponce netData_;               //リザルトの情報
    private RaidResultRankData rankData_;                               //ランキングの情報
    private eCategory category_;                                        //現在居る画面
    /// <summary>
    /// A value of 0 means no child exists. start resets it so CreateCategory does not send dead to
    /// a stale id.
    /// </summary>
    private uint objectId_;                                             //ハンドラ
    private GameObject rootObject_;
    private eType type_;                                             //来た場所

    StageBG stage_;    /// 背景
    GameObject title_;
    UILabel titleLabel_;

    // ===========================================================
    // function
    // ===========================================================

    // コンストラクタ
    public screenRaidResult(eType type, RaidResultRankData rankData)
    {
        type_ = type;

        // Menu entries look up the handle directly and create no StageBG. Because stage_ stays
        // null, load, loadwait, start and release all skip the background for them.
        if (type_ != eType.Result)
        {
            //ゲーム行ってないとグローバルワーク使えない
            iMyPageScreenId_ = SystemManager.getScreenId<screenMyPage>();
        }
        else
        {
            stage_ = new StageBG();
        }

        // A null rankData leaves rankData_ null, and start then builds it from netData_.
        if (rankData != null)
        {
            rankData_ = rankData;
        }
    }


    // 更新
    public override void update()
    {
        base.update();
    }

    public override bool readywait()
    {
        return (false);
    }

    public override void start()
    {
        netData_ = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetRaidResultData) as INetReqRaids_battleResult.SResponce;
        // For example, a Result entry with no ranking passed in gets ranking data built from the
        // battle result, and that constructor sets isKill to true.
        if (rankData_ == null )
        {
            rankData_ = new RaidResultRankData(netData_);
        }

        // 子objectを非表示
        rootObject_ = Utility.findChildObjectPath(ResourceManager.getLoadedGameObject("UI_15"), "UI_15_main_Root", "Camera", "Anchor", "raid_result");
        Transform trans = rootObject_.transform;
        // Every child is hidden, so only what the category object activates is visible, while the
        // root itself stays active.
        for (int i=0; i < trans.childCount; i++)
        {
            trans.GetChild(i).gameObject.SetActive(false);
        }
        rootObject_.SetActive(true);
        objectId_ = 0;

        GameObject subroot = Utility.findChildObjectPath(ResourceManager.getLoadedGameObject("UI_15"), "UI_15_sub_Root", "Camera", "Anchor", "common_sub");
        title_ = Utility.findChildObjectPath(subroot, "hoge", "result_plate_01");
        // The label is found under a "result_plate" child of the plate.
        titleLabel_ = Utility.findChildObjectPath(title_, "result_plate", "result_plate_text").GetComponent<UILabel>();
        title_.SetActive(false);
        subroot.SetActive(true);

        //最初のカテゴリを作る
        //報酬リストから来たらランキング一覧行き
        //他
        eCategory firstCategory = eCategory.Reward;
        // Both menu entry types open the menu ranking first. A Result entry opens the reward list
        // first.
        if (type_==eType.Menu_RankReward||type_==eType.Menu_Rank)
        {
            firstCategory = eCategory.Menu_RankReward;
        }

        CreateCategory(firstCategory);

        // Only a Result entry has a stage, so only that entry starts the background and asks the
        // my-page screen to disable its own.
        if (stage_!=null)
        {
            stage_.start();
            sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgDisable,0.5f);
        }
    }

    /// <summary>
    /// Returns true while anything is still loading. It checks the scene first, then the stage,
    /// then whether the previous screen still reports itself alive.
    /// </summary>
    public override bool loadwait()
    {
        if (isLoadedScene("UI_15", "UI_15_Root") == false)
        {
            return (true);
        }
        if (stage_ != null)
        {
            if (stage_.loadwait())
            {
                return (true);
            }
        }

        //まだ自分が生きている
        object ret = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.OldScreeAlive);
        // Only a reply of exactly 1 keeps waiting. A null reply or any other value counts as done,
        // and then the screen size is set for both anchors.
        if (ret != null)
        {
            if ((int)ret == 1)
            {
                return (true);
            }
        }
        SystemManager.SetSceneScreenSize(new string[] { "UI_15_Root/UI_15_main_Root/Camera/Anchor", "UI_15_Root/UI_15_sub_Root/Camera/Anchor" });
        return (false);
    }

    public override void load()
    {
        requestLoadScene("UI_15", "UI_15_Root", true);
        if (stage_ != null)
        {
            stage_.load(stageNo_);
        }
    }
    /// 初期化
    public override void initialize()
    {
        // The reply is cast directly, so it must be null or an SRaidEvent. When it is null,
        // STAGE_NO is kept.
        INetReqHomes_getHomeData.SRaidEvent raidEventInfo = (INetReqHomes_getHomeData.SRaidEvent)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetRaidEvent);
        if (raidEventInfo != null)
        {
            stageNo_ = raidEventInfo.bg_image_no;
        }
    }
    /// 解放
    public override void release()
    {
        if (stage_ != null)
        {
            stage_.release();
        }
    }

    protected override object messageCallback(object message, object[] args)
    {
        // Checks run in this order: my-page requests, my-page send messages, unit icon events, and
        // then this screen's own messages. Anything else goes to the base class.
        if (message is screenMyPage.eReceiveMessage)
        {
            // Every screenMyPage request is forwarded unchanged, so children can reach the my-page
            // screen through this screen.
            return (sendMessage(iMyPageScreenId_, message, args));
        }
        else if (message is screenMyPage.eSendMessage)
        {
            screenMyPage.eSendMessage eMsg = (screenMyPage.eSendMessage)message;
            switch (eMsg)
            {
                case screenMyPage.eSendMessage.ScreenId:
                    {
                        if (Utility.typeCheck(args, typeof(uint)) == false)
                        {
                            DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                        }
                        else
                        {
                            // This is how a Result entry receives the my-page handle, because its
                            // constructor does not set one.
                            this.iMyPageScreenId_ = (uint)args[0];
                            return (null);
                        }
                    }
                    break;
            }
            return (null);
        }
        else if (message is UnitIcon.eMessage)
        {
            UnitIcon.eMessage eMsg = (UnitIcon.eMessage)message;
            switch (eMsg)
            {
                // A long press opens the character info on the my-page screen and plays a sound.
                // Every other unit icon message is passed to the current child object.
                case UnitIcon.eMessage.OnLongPress:
                    {
                        sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.CreateInfoCharacterParam, args);
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        return null;
                    }
            }
            return (sendMessageObject(objectId_, message, args));
        }
        // 受信メッセージ
        else if (message is eReceiveMessage)
        {
            eReceiveMessage eMsg = (eReceiveMessage)message;
            switch (eMsg)
            {
                //リザルトデータ
                case screenRaidResult.eReceiveMessage.GetRaidResultData:
                    {
                        return (netData_);
                    }
                //リザルトのランキングデータ
                case eReceiveMessage.GetRaidResultRankData:
                    {
                        return rankData_;
                    }
                //ボタン押した
                case eReceiveMessage.Next:
                    {
                        //ランキングへ
                        switch(category_)
                        {
                            //報酬
                            case eCategory.Reward:
                            {
                                CreateCategory(eCategory.Rank);     //ランキングへ
                            }
                            break;
                            //ボスランキング
                            case eCategory.Rank:
                            {
                                sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.RaidRetire);
                            }
                            break;

                            //ボスランキング
                            case eCategory.Menu_RankReward:
                            {
                                requestDead();      //自分を破棄
                            }
                            break;
                        }
                        return (null);
                    }
                //他のユーザー詳細へ飛ぶ
                case screenRaidResult.eReceiveMessage.GoPlayerInfo:
                    {
                        return (null);
                    }
                //感動タイトル表示
                case screenRaidResult.eReceiveMessage.TitleIn:
                    {
                        string titleText;
                        // The title is set and shown only when a string parameter can be read from
                        // args. Otherwise nothing changes.
                        if (Utility.getParams(args, out titleText ))
                        {
                            titleLabel_.text = titleText;
                            title_.SetActive(true);
                            title_.animation.Play("UI_15_high_in");          //王冠出る
                        }
                        return null;
                    }
                //感動タイトル消す
                case screenRaidResult.eReceiveMessage.TitleOut:
                    {
                        // Only the out animation is played; the plate object is not deactivated
                        // here.
                        title_.animation.Play("UI_15_high_out");          //王冠消える
                    }
                    return null;
                //どの場所から来たか
                case eReceiveMessage.GetType:
                    {
                        return (type_);
                    }


            }
        }
        return (base.messageCallback(message, args));
    }


    /// カテゴリー生成
    private void CreateCategory(eCategory category)
    {
        // 前のカテゴリーが残っていたら削除
        if (objectId_ != 0)
        {
            // The previous child is sent dead before objectId_ is overwritten, so only one
            // category object exists at a time.
            sendObjectDead(objectId_);
        }
        category_ = category;

        // カテゴリーの作成
        switch (category_)
        {
            case eCategory.Reward:
                {
                    BaseObject obj = new objectRaidResultReward();
                    objectId_ = addObject(obj, rootObject_);
                }
                break;

            case eCategory.Rank:
                {
                    // The flag given to objectRaidResultRank is false for a ranking reached from
                    // the rewards and true for one opened from the menu.
                    BaseObject obj = new objectRaidResultRank(false);
                    objectId_ = addObject(obj, rootObject_);
                }
                break;

            case eCategory.Menu_RankReward:
                {
                    BaseObject obj = new objectRaidResultRank(true);
                    objectId_ = addObject(obj, rootObject_);
                }
                break; 
        }

        // 初期化
        initializeImmediate(objectId_);
    }
}
