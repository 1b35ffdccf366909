/*
 * Drives the first-play tutorial as a per-frame state machine. The constructor picks the first
 * stage whose tutorial flag is still unset, and update runs that stage's handler, which advances
 * iStep one step at a time. Event stages play a scripted screen, wait for it to close, set the
 * local flag, send a flag request and wait for that request to end. Battle stages confirm a
 * tutorial quest with the server, then ask the my-page screen to start the game and configure the
 * tutorial overlay. The my-page screen ID arrives through messageCallback, and every stage change
 * resets iStep through changeCategory.
 */
using System;

/// <summary>
/// 初回起動シーン
/// </summary>
public class screenFirstPlay : BaseScreen
{
    /// <summary>
    /// カテゴリ
    /// </summary>
    public enum eCategory
    {
        None = 0,           // なし

        BattleBasicEvent,   // バトル基本編イベント
        BattleBasic,        // バトル基本編

        Gacha,              // ガチャ

        Formation,          // フォーメーション

        BattlePracticalEvent, // バトル実践編イベント
        BattlePractical,    // バトル実践編

        BattleAfterEvent,   // バトル終了後イベント

        _Max,
    }


    /// <summary>
    /// 現在のカテゴリ
    /// </summary>
    private eCategory iCurrentCategory = eCategory.None;

    /// <summary>
    /// カレントステップ
    /// </summary>
    private int iStep = 0;


    /// <summary>
    /// マイページ
    /// </summary>
    private uint iMyPageScreenId = 0;

    /// <summary>
    /// スクリプトシーン
    /// </summary>
    private uint iScriptScreenId_ = 0;

    /// <summary>
    /// 通信管理オブジェクト
    /// </summary>
    private INetReqTutorials_setFlag _iNetReqTutorial = null;
    /// <summary>
    /// Both battle stages share this quest-confirmation request; each creates it at step 0 and
    /// reads its _data once it has ended.
    /// </summary>
    private INetReqQuests_decideQuest _iNetReqTBattle = null;


    /// <summary>
    /// ダイアログメディエータ
    /// </summary>
    private CommonDialog.Mediator dialogMediator_ = null;


    /// <summary>
    /// constructor
    /// </summary>
    public screenFirstPlay()
    {
        // Without enough download space for the pending bytes, the screen stays in None and does
        // nothing. Otherwise the first unset flag in this order picks the stage: for example,
        // FirstPlayStart and BattleBasic set with Gacha unset gives Gacha, and all flags set also
        // gives None.
        if(ResourceManager.isAliveDownloadSpace(ResourceManager.GetDownLoadRequestByte()) == false)
        {
            changeCategory(eCategory.None);
        }
        else if(GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_FirstPlayStart) == false)
        {
            changeCategory(eCategory.BattleBasicEvent);
        }
        else if(GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_BattleBasic) == false)
        {
            changeCategory(eCategory.BattleBasic);
        }
        else if(GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_Gacha) == false)
        {
            changeCategory(eCategory.Gacha);
        }
        else if(GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_UnitFormation) == false)
        {
            changeCategory(eCategory.Formation);
        }
        else if(GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_BattlePracticalEvent) == false)
        {
            changeCategory(eCategory.BattlePracticalEvent);
        }
        else if(GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_BattlePractical) == false)
        {
            changeCategory(eCategory.BattlePractical);
        }
        else if(GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_BattleAfterEvent) == false)
        {
            changeCategory(eCategory.BattleAfterEvent);
        }
        else
        {
            changeCategory(eCategory.None);
        }
    }


    /// <summary>
    /// ボタン入力のメッセージを送ってきた
    /// </summary>
    /// <param name="pParam">入力情報</param>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // A click on button ID 1 is reported as handled with no further action; any other input
        // returns false.
        if(pParam.iInputType_ == eInputType.Click)
        {
            if(pParam.iId_ == 1)
            {
                // スキップ
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// カテゴリ変更
    /// </summary>
    /// <param name="category">変更するカテゴリ</param>
    private void changeCategory(eCategory category)
    {
        iCurrentCategory = category;
        // Resetting iStep is required because every stage handler starts at step 0; without the
        // reset, the new stage would resume at the old stage's step.
        iStep            = 0;
    }


    /// <summary>
    /// update()
    /// </summary>
    public override void update()
    {
        // Gacha, Formation and the two battle stages never call changeCategory themselves, so they
        // stop doing anything once their last step has passed; only the constructor's flag check
        // selects another stage after them.
        switch(iCurrentCategory)
        {
        case eCategory.None:               break;
        case eCategory.BattleBasicEvent:   updateBattleBasicEvent();   break;
        case eCategory.Gacha:              updateGacha();              break;
        case eCategory.Formation:          updateFormation();          break;
        case eCategory.BattleBasic:        updateBattleBasic();        break;
        case eCategory.BattlePracticalEvent: updateBattlePracticalEvent(); break;
        case eCategory.BattlePractical:    updateBattlePractical();    break;
        case eCategory.BattleAfterEvent:   updateBattleAfterEvent();   break;
        default:                                                       break;
        }
    }


    /// <summary>
    /// バトル基本編イベント アップデート
    /// </summary>
    private void updateBattleBasicEvent()
    {
        switch(iStep)
        {
        case 0:
            {
                // 初回起動シナリオ
                EventParam param = new EventParam("tutorial_001");
                BaseScreen screen = new screenEvent(param);
                // The returned ID is kept so step 1 can poll whether the event screen is still
                // alive and release can remove it.
                iScriptScreenId_  = SystemManager.addScreen(ref screen, "Event");
                iStep++;
            }
            break;

        case 1:
            // The handler stays on this step each frame until the event screen has gone; the ID is
            // then cleared so release will not try to delete it.
            if(iScriptScreenId_ != 0 && SystemManager.isScreenAlive(iScriptScreenId_) == false)
            {
                // 初回起動シナリオを見終わったサイン
                iScriptScreenId_ = 0;
                
                GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_FirstPlayStart);
                // The flag request is only started here and is waited on in step 2, so this frame
                // returns immediately.
                _iNetReqTutorial = new INetReqTutorials_setFlag(1);
                iStep++;
            }
            break;

        case 2:
            // Only the end of the request is checked here, not its outcome.
            if(_iNetReqTutorial != null && _iNetReqTutorial.isEnd() == false)
            {
                break;
            }

            // 3日後ログインのローカル通知
            DateTime date = DateTime.Now;
            date = date.AddDays(3);
            // 通知は17時とするので、時間以下は切捨て
            date = new DateTime(date.Year, date.Month, date.Day, 17, 00, 00);
            // The cast to int drops any fraction of a second from the delay.
            LocalNotification.set(((int)(date - DateTime.Now).TotalSeconds), LocalNotification.Type.instAfter3Days);

            iStep++;
            break;

        case 3:
            changeCategory(eCategory.BattleBasic);
            break;
        }
    }


    /// <summary>
    /// バトル基本編 アップデート
    /// </summary>
    private void updateBattleBasic()
    {
        switch(iStep)
        {
        case 0:
            ulong ulQuestID = GameManager.getTutorialQuestId(0);
            // A zero ID keeps the stage at step 0, so the lookup is retried every frame until a
            // quest ID is available.
            if(ulQuestID == 0)
            {
                break;
            }

            // クエスト確定通信
            _iNetReqTBattle = new INetReqQuests_decideQuest(ulQuestID, 0, 0);
            communicatingScreenManager.beginCommunicating();

            iStep++;
            break;

        case 1:
            // The handler waits every frame until the quest request ends, then hands the request's
            // _data to GameManager before starting the game.
            if(_iNetReqTBattle != null && !_iNetReqTBattle.isEnd())
            {
                break;
            }

            // Step 1 runs only after step 0 has created the request, so the request is set here.
            GameManager.SetDecideQuest(_iNetReqTBattle._data);

            // ゲーム開始
            sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory,
                new object[] { screenMyPage.eCategory.Game });

            screenTutorial screenTutorial = GameManager.getScreenTutorial();
            if(screenTutorial != null)
            {
                // Both battle stages switch the tutorial overlay to their own category, whose steps
                // start at the battle's first player turn; with no tutorial screen only the battle
                // itself starts.
                screenTutorial.SetCategory(screenTutorial.eCategory.BattleBasic);
                screenTutorial.GetBattleFunctionBit().Set((int)screenTutorial.eBattleFunction.PlayerTurnAddStep, true);
            }

            iStep++;
            break;
        default:
            break;
        }
    }


    /// <summary>
    /// 召喚 アップデート
    /// </summary>
    private void updateGacha()
    {
        switch(iStep)
        {
        case 0:
            GameManager.setGachaType(GameManager.eGachaType.Rare);

            // 召喚
            sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory,
                new object[] { screenMyPage.eCategory.Gacha });

            // iStep is advanced, so this request is sent only once while the Gacha category stays
            // current.
            iStep++;
            break;

        default:
            break;
        }
    }


    /// <summary>
    /// フォーメーション アップデート
    /// </summary>
    private void updateFormation()
    {
        switch(iStep)
        {
        case 0:
            // フォーメーション
            sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory,
                new object[] { screenMyPage.eCategory.Unit, 2 });

            // The request is sent once; after step 1 this stage idles.
            iStep++;
            break;

        default:
            break;
        }
    }


    /// <summary>
    /// バトル実践編イベント アップデート
    /// </summary>
    private void updateBattlePracticalEvent()
    {
        // Follows the same steps as updateBattleBasicEvent, using the tutorial_004 event and
        // scheduling no local notification, then hands over to the practical battle.
        switch(iStep)
        {
        case 0:
            {
                // 初回起動シナリオ
                EventParam param = new EventParam("tutorial_004");
                BaseScreen screen = new screenEvent(param);
                iScriptScreenId_  = SystemManager.addScreen(ref screen, "Event");
                iStep++;
            }
            break;

        case 1:
            if(iScriptScreenId_ != 0 && SystemManager.isScreenAlive(iScriptScreenId_) == false)
            {
                // 初回起動シナリオを見終わったサイン
                iScriptScreenId_ = 0;
                
                GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_BattlePracticalEvent);
                _iNetReqTutorial = new INetReqTutorials_setFlag(5);
                iStep++;
            }
            break;

        case 2:
            if(_iNetReqTutorial != null && _iNetReqTutorial.isEnd() == false)
            {
                break;
            }

            iStep++;
            break;

        case 3:
            changeCategory(eCategory.BattlePractical);
            break;
        }
    }


    /// <summary>
    /// バトル実践編 アップデート
    /// </summary>
    private void updateBattlePractical()
    {
        switch(iStep)
        {
        case 0:
            // Same flow as updateBattleBasic, using tutorial quest index 1 and the BattlePractical
            // overlay category.
            ulong ulQuestID = GameManager.getTutorialQuestId(1);
            if(ulQuestID == 0)
            {
                break;
            }

            // クエスト確定通信
            _iNetReqTBattle = new INetReqQuests_decideQuest(ulQuestID, 0, 0);
            communicatingScreenManager.beginCommunicating();

            iStep++;
            break;

        case 1:
            if(_iNetReqTBattle != null && !_iNetReqTBattle.isEnd())
            {
                break;
            }

            GameManager.SetDecideQuest(_iNetReqTBattle._data);

            // ゲーム開始
            sendMessage(iMyPageScreenId, screenMyPage.eReceiveMessage.ChangeCategory,
                new object[] { screenMyPage.eCategory.Game });

            screenTutorial screenTutorial = GameManager.getScreenTutorial();
            if(screenTutorial != null)
            {
                screenTutorial.SetCategory(screenTutorial.eCategory.BattlePractical);
                screenTutorial.GetBattleFunctionBit().Set((int)screenTutorial.eBattleFunction.PlayerTurnAddStep, true);
            }

            iStep++;
            break;
        default:
            break;
        }
    }


    /// <summary>
    /// バトル終了後イベント アップデート
    /// </summary>
    private void updateBattleAfterEvent()
    {
        // Plays the final event, sets its flag, shows a one-button dialog, waits for the dialog to
        // close and then requests a return to the title screen.
        switch(iStep)
        {
        case 0:
            {
                // 初回起動シナリオ
                EventParam param = new EventParam("tutorial_005");
                BaseScreen screen = new screenEvent(param);
                iScriptScreenId_  = SystemManager.addScreen(ref screen, "Event");
                iStep++;
            }
            break;

        case 1:
            if(iScriptScreenId_ != 0 && SystemManager.isScreenAlive(iScriptScreenId_) == false)
            {
                // 初回起動シナリオを見終わったサイン
                iScriptScreenId_ = 0;

                GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_BattleAfterEvent);
                _iNetReqTutorial = new INetReqTutorials_setFlag(7);
                iStep++;
            }
            break;

        case 2:
            if(_iNetReqTutorial != null && _iNetReqTutorial.isEnd() == false)
            {
                break;
            }

            // ダイアログを表示
            CommonDialog commonDialog = new CommonDialog();
            addObject(commonDialog, "UI_00");
            // The mediator is kept so step 3 can poll whether the dialog has closed.
            dialogMediator_           = commonDialog.getMediator();

            // A single label, the OK text, gives the dialog one button at index 0.
            string[] title = new string[1];
            title[0] = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, (int)systemMessage.ELabels.button_ok);
            dialogMediator_.setupDialog(
                CommonDialog.Small,
                SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, (int)systemMessage.ELabels.EVENT_DIALOG),
                false, false, title);

            // ボタンの描画
            dialogMediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
            dialogMediator_.setBackButton(0);

            iStep++;
            break;

        case 3:
            // The handler waits until the mediator reports the dialog closed; a null mediator
            // passes straight through.
            if(dialogMediator_ != null && dialogMediator_.close != true)
            {
                break;
            }

            iStep++;
            break;

        case 4:
            DebugLog.CrittercismLeaveBreadcrumb(GetType().Name + " setReturnTitle --- 4");
            // This runs once; step 5 falls to default, so the screen idles after requesting the
            // return.
            GameManager.setReturnTitle(true);

            iStep++;
            break;

        default:
            break;
        }
    }


    /// <summary>
    /// end()
    /// </summary>
    public override void end()
    {
    }


    /// <summary>
    /// endwait()
    /// </summary>
    public override bool endwait()
    {
        // endwait, readywait and loadwait all return false, and start, load, initialize and end do
        // nothing; all stage work happens in update.
        return (false);
    }


    /// <summary>
    /// readywait()
    /// </summary>
    public override bool readywait()
    {
        return (false);
    }


    /// <summary>
    /// start()
    /// </summary>
    public override void start()
    {
    }


    /// <summary>
    /// loadwait()
    /// </summary>
    public override bool loadwait()
    {
        return (false);
    }


    /// <summary>
    /// load()
    /// </summary>
    public override void load()
    {
    }


    /// <summary>
    /// initialize()
    /// </summary>
    public override void initialize()
    {
    }
    
    
    /// <summary>
    /// release()
    /// </summary>
    public override void release()
    {
        // An event screen still playing when this screen is released is removed with it; once a
        // finished event has been seen, the ID is zero.
        if(iScriptScreenId_ != 0)
        {
            SystemManager.requestDelScreen(iScriptScreenId_);
        }
    }


    /// <summary>
    /// messageCallback()
    /// </summary>
    protected override object messageCallback(object message,object[] args)
    {
        if(message is screenMyPage.eReceiveMessage)
        {
            // Messages addressed to the my-page screen are relayed to it by the stored ID, and its
            // answer is returned.
            return sendMessage(iMyPageScreenId, message, args);
        }
        else if(message is screenMyPage.eSendMessage)
        {
            screenMyPage.eSendMessage sendMessage=(screenMyPage.eSendMessage)message;
            switch(sendMessage)
            {
            case screenMyPage.eSendMessage.ScreenId:
                if(Utility.typeCheck(args,typeof(uint)))
                {
                    // Stores the ID used by every sendMessage to the my-page screen; until it
                    // arrives, the ID is 0.
                    iMyPageScreenId = (uint)args[0];
                    return null;
                }

                // A wrong argument is logged and the call returns null, like any unhandled
                // message.
                DebugLog.PrintError("argument error",DebugLog.Category.ALL);
                break;
            }
        }

        return (null);
    }
}
