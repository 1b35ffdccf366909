/*
 * Runs the quest result screen as a chain of pages, each a separate object placed under a
 * GameObject that the objectResult menu hands out. start pulls the result data from MyPage. If the
 * first-play quest is still uncleared, it jumps straight to EndWait; otherwise it builds the menu
 * and a friend detail object. Pages change only through iNextCategory_: messages set it, and
 * update's Idle step sees it differ from iCurrentCategory_, releases the old page, creates the new
 * one, and lets Ready record it. When NextCategory runs past the last page to show, EndWait picks
 * the MyPage category to return to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

public class screenResult : BaseScreen {
    // カテゴリ
    public enum eCategory {
        Top = 0,
        Bonus,
        Point,
        RewardMaterial,
        RewardChara,
        FriendRequest,
        Review,

        _Max,
    }

    // メッセージ
    public enum eReceiveMessage {
        /// <summary>カテゴリ切り替え.</summary>
        ChangeCategory,
        /// <summary>次のカテゴリに進む.</summary>
        NextCategory,
        /// <summary>決着結果のリザルトデータの取得.</summary>
        GetResultData,
    }

    // 動き
    public enum eStep {
        None = 0,
        Ready,
        Idle,
        EndWait,
        End,

        _Max,
    }

    // 専用
    private const float MOVE_SPEED = 0.15f;
    /// <summary>
    /// Used only by AddOutAnimation: MOVE_SPEED is the slide length in seconds, TIME_OFFSET the
    /// extra start delay per object, and MOVE_END_POS the local x every object slides to.
    /// </summary>
    private const float TIME_OFFSET = 0.05f;
    private const float MOVE_END_POS = -640f;

    /// <summary>MyPageのID取得.</summary>
    private uint iMyPageScreenId_ = 0;
    /// <summary>メニューのオブジェクトID.</summary>
    private uint objectMenuId_ = 0;
    /// <summary>本体のオブジェクトID.</summary>
    private uint objectId_ = 0;
    /// <summary>カテゴリ</summary>
    private eCategory iCurrentCategory_ = eCategory._Max;
    /// <summary>
    /// Messages only write this field; update compares it with iCurrentCategory_ and does the
    /// switch.
    /// </summary>
    private eCategory iNextCategory_ = eCategory.Top;
    /// <summary>動き.</summary>
    private eStep iStep_ = eStep.Idle;
    /// <summary>オブジェクト関連.</summary>
    private uint objectFriendDetailId_ = 0;

    /// <summary>受け取りデータ.</summary>
    private INetReqBattles_calcQuestResult.CResponce resultData_ = null;

    /// <summary>ボタンメッセージ.</summary>
    public override bool sendButtonMessage(InputReceiveParam pParam) {
        // Clicks with iId_ 1 are consumed here; every other input returns false without reaching
        // the base class.
        if (pParam.iInputType_ == eInputType.Click && pParam.iId_ == 1) {
            return true;
        }
        return false;
    }

    /// <summary>カテゴリ作成.</summary>
    private void createCategory() {
        // Every page except FriendRequest is placed under a GameObject fetched from the menu
        // object with GetManageGameObject, so the menu built in start must exist. FriendRequest is
        // added with an empty name instead.
        switch (iNextCategory_) {
        case eCategory.Top:
            BaseObject top = new objectResultTop();
            objectId_ = addObject(top, sendMessageObject(objectMenuId_, objectResult.eReceiveMessage.GetManageGameObject,
                new object[] { EUi08Object.Result }) as GameObject);
            break;
        case eCategory.Bonus:
            BaseObject bonus = new objectResultBonus();
            objectId_ = addObject(bonus, sendMessageObject(objectMenuId_, objectResult.eReceiveMessage.GetManageGameObject,
                new object[] { EUi08Object.Bonus }) as GameObject);
            break;
        case eCategory.Point:
            BaseObject point = new objectResultPoint();
            objectId_ = addObject(point, sendMessageObject(objectMenuId_, objectResult.eReceiveMessage.GetManageGameObject,
                new object[] { EUi08Object.ResultPoint }) as GameObject);
            break;
        case eCategory.RewardMaterial:
            BaseObject rewardm = new objectResultRewardMaterial();
            objectId_ = addObject(rewardm, sendMessageObject(objectMenuId_, objectResult.eReceiveMessage.GetManageGameObject,
                new object[] { EUi08Object.KakutokuSozai }) as GameObject);
            break;
        case eCategory.RewardChara:
            BaseObject rewardc = new objectResultRewardChara();
            objectId_ = addObject(rewardc, sendMessageObject(objectMenuId_, objectResult.eReceiveMessage.GetManageGameObject,
                new object[] { EUi08Object.KakutokuChara }) as GameObject);
            break;
        case eCategory.FriendRequest:
            BaseObject friendr = new objectResultFriendRequest();
            objectId_ = addObject(friendr, string.Empty);
            break;
        case eCategory.Review:
            BaseObject review = new objectResultReview();
            objectId_ = addObject(review, sendMessageObject(objectMenuId_, objectResult.eReceiveMessage.GetManageGameObject,
                new object[] { EUi08Object.Review }) as GameObject);
            break;
        }
        initializeImmediate(objectId_);
    }

    /// <summary>カテゴリ解放.</summary>
    private void releaseCategory() {

        // The old page is requested dead. Then any network error callback still registered is
        // reported with a warning and released, so the next page starts without one.
        sendObjectDead(objectId_);

        // ネットワークエラー
        if (!NetBaseObject.isReleasedErrorCallback())
        {
            UnityEngine.Debug.LogWarning("warning : Network error callback is not release!!");
        }
        NetBaseObject.releaseErrorCallBack();
    }

    // 更新.
    public override void update() {
        switch (iStep_) {
        // Ready runs one frame after a page is built and records it as current, which stops Idle
        // from rebuilding it.
        case eStep.Ready:
            iCurrentCategory_ = iNextCategory_;
            iStep_ = eStep.Idle;
            break;
        case eStep.Idle:
            // Worked case: on the first update iCurrentCategory_ is _Max and iNextCategory_ is
            // Top, so the Top page is built, then Ready sets both to Top.
            if (iNextCategory_ != iCurrentCategory_) {
                releaseCategory();
                createCategory();
                iStep_ = eStep.Ready;
            }
            break;
        case eStep.EndWait:
            // リザルト決着終了後にマイページに戻る処理
            // チュートリアルのクエストの条件を満たしているか
            if (!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_Reserve)) {
                var playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessage(
                                iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPlayerData, new object[0]);
                var defData = (INetReqMypages_getSyncMypageData.SDefine)sendMessage(
                                iMyPageScreenId_, screenMyPage.eReceiveMessage.GetDefineData, new object[0]);
                // ホームに移行
                if (defData.tutorial_sub_party_lv <= playerData.playerRef.lv) {
                    sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Home });
                    iStep_ = eStep.End;
                    break;
                }
            }

            // Event stories are routed first, before the first-play check, to Quest with argument
            // 3.
            Common.GlobalWork.StoryIDType storyType = Common.GlobalWork.GetStoryIDType(resultData_.quest.quest_id);
            if (storyType == Common.GlobalWork.StoryIDType.Event) {
                sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Quest, 3 });
                iStep_ = eStep.End;
            }
            else if (!GameManager.isFirstPlayClear()) {
                // 初回のクエストクリア後のチュートリアルのセット
                if (!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_BattleBasic)) {
                    GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_BattleBasic);
                }
                else if (!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_BattlePractical)) {
                    GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_BattlePractical);
                }
                sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.FirstPlay });
                iStep_ = eStep.End;
            }
            else {
                // クエスト情報
                INetReqMypages_getAsyncMypageData.SQuestProgress questProgress =
                    sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetQuestProgress, new object[0]) as INetReqMypages_getAsyncMypageData.SQuestProgress;
                // Without quest progress from MyPage the step stays EndWait, so the whole routing
                // is retried on the next update.
                if (questProgress == null) {
                    break;
                }
                bool bAllClear = false;
                // 初クリアがあれば初クリアの続きを出す
                if (resultData_.quest.isFirstClear) {
                    switch (storyType) {
                    case Common.GlobalWork.StoryIDType.Main:
                        break;
                    case Common.GlobalWork.StoryIDType.Sub:
                        break;
                    case Common.GlobalWork.StoryIDType.Event:
                        break;
                    case Common.GlobalWork.StoryIDType.Side:
                        break;
                    }

                    for (int i = 0; i < questProgress.questsList.Count; ++i) {
                        for (int j = 0; j < questProgress.questsList[i].list.Count; ++j) {
                            if (questProgress.questsList[i].list[j].story_id == GlobalWork.ConvertQuestIdToStoryId(resultData_.quest.quest_id)) {
                                                                                                if (questProgress.questsList[i].list[j].is_clear) {
                                    bAllClear = true;
                                }
                                                                break;
                            }
                        }
                    }
                }

                // With bAllClear the target depends on story type: Sub gives 2, Side gives 9, and
                // Main or any other type falls to default with 1. Otherwise the argument is 4.
                if (bAllClear) {
                    switch (storyType) {
                    default:// メインからクエストに移行
                        sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Quest, 1 });
                        break;
                    case Common.GlobalWork.StoryIDType.Sub:
                        sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Quest, 2 });
                        break;
                    case Common.GlobalWork.StoryIDType.Side:
                        sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Quest, 9 });
                        break;
                    }
                }
                else {
                    sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Quest, 4 });
                }
                iStep_ = eStep.End;
                break;
            }
            break;
        case eStep.End:
            break;
        }

        // 継承
        base.update();
    }

    /// <summary>開始前の待機関数.</summary>
    public override bool readywait() {
        return false;
    }

    // 開始通知.
    public override void start() {

        // Everything later reads resultData_, so start needs MyPage's id from ScreenId first; the
        // as-cast gives null if MyPage returns anything else. An uncleared first play then skips
        // the menu and every page and goes straight to EndWait.
        resultData_ = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetResultData, new object[0])
            as INetReqBattles_calcQuestResult.CResponce;

        // 初心者クエスト
        if (!GameManager.isFirstPlayClear())
            iStep_ = eStep.EndWait;
        else {
            // 背景色を確定時の色にする
            sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgEnable, new object[] { Color.white, 0.5f });

            // メニューの作成
            BaseObject menu = new objectResult();
            // The menu is added under the UI_08 scene and initialized at once, since
            // createCategory asks it for GameObjects on the first Idle update.
            objectMenuId_ = addObject(menu, "UI_08");
            initializeImmediate(objectMenuId_);

            // 本体に表示するオブジェクトの作成
            objectFriendDetailId_ = addObject(new objectFriendDetail(), "UI_31");
        }
    }

    /// <summary>読み込み待機関数.</summary>
    public override bool loadwait() {
        // Loading continues while either scene is missing, or while MyPage reports the previous
        // screen alive with 1. A null reply or any other value lets it finish.
        if (!isLoadedScene("UI_08", "UI_08_Root")) {
            return true;
        }
        if (!isLoadedScene("UI_31", "UI_31_Root")) {
            return true;
        }

        // 前の画面が存在しているか
        object obj = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.OldScreeAlive, new object[0]);
        if (obj != null) {
            int result = (int)obj;
            if (result == 1) {
                return true;	// 待機続行
            }
        }

        // Reached only after both scenes have loaded and the previous screen is gone.
        SystemManager.SetSceneScreenSize(new string[] {
            "UI_08_Root/UI_08_main_Root/Camera/Anchor",
            "UI_08_Root/UI_08_sub_Root/Camera/Anchor",
            "UI_31_Root/Camera/Anchor", });

        return false;
    }

    // 読み込み
    public override void load() {
        base.load();
        // These are the two scenes that loadwait polls and that start attaches the menu and friend
        // detail to.
        requestLoadScene("UI_08", "UI_08_Root", true);
        requestLoadScene("UI_31", "UI_31_Root", true);
    }

    // 解放
    public override void release() {
        DebugLog.Print("Release MyPage Result", DebugLog.Category.ALL);
    }

    /// <summary>メッセージ取得.</summary>
    protected override object messageCallback(object message, object[] args) {
        // screenMyPageからきたメッセージはすべて送信する
        if (message is screenMyPage.eReceiveMessage) {
            // Requests meant for MyPage are relayed because this screen only knows MyPage by the
            // id received in ScreenId.
            return sendMessage(iMyPageScreenId_, message, args);
        }
        if (message is screenMyPage.eSendMessage) {
            switch ((screenMyPage.eSendMessage)(int)message) {
            case screenMyPage.eSendMessage.ScreenId:
                if (!Utility.typeCheck(args, new System.Type[] { typeof(uint) })) {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    return null;
                }
                // Until ScreenId arrives, iMyPageScreenId_ is 0, and every MyPage message goes to
                // that id.
                iMyPageScreenId_ = (uint)args[0];
                return null;
            }
            return null;
        }
        // Menu, current page and friend detail messages are each relayed to the object id stored
        // when that object was added.
        if (message is objectResult.eReceiveMessage) {
            return sendMessageObject(objectMenuId_, message, args);
        }
        if (message is objectResultRewardChara.eReceiveMessage) {
            return sendMessageObject(objectId_, message, args);
        }
        if (message is objectFriendDetail.eReceiveMessage) {
            return sendMessageObject(objectFriendDetailId_, message, args);
        }
        // キャラクター情報へのリンク用
        if (message is UnitIcon.eMessage) {
            // A long press on a unit icon goes to MyPage to open character info; any other icon
            // message goes to the current page.
            switch((UnitIcon.eMessage)message) {
            case UnitIcon.eMessage.OnLongPress:
                sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.CreateInfoCharacterParam, args);
                return null;
            default:
                return sendMessageObject(objectId_, message, args);
            }
        }
        if (message is screenResult.eReceiveMessage) {
            bool bEnd;
            switch ((screenResult.eReceiveMessage)message) {
            case screenResult.eReceiveMessage.ChangeCategory:
                if (!Utility.typeCheck(args, new System.Type[] { typeof(eCategory) })) {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    return null;
                }
                // Only stores the target; the switch happens in update's Idle step.
                iNextCategory_ = (eCategory)args[0];
                return null;
            case screenResult.eReceiveMessage.NextCategory:
                bEnd = false;
                // Computes the raw successor of the current page. The checks below then skip pages
                // with nothing to show, and because each check tests the result of the one before,
                // several pages can be skipped in one call.
                switch(iCurrentCategory_) {
                case eCategory.Top:
                    iNextCategory_ = eCategory.Bonus;
                    break;
                case eCategory.Bonus:
                    iNextCategory_ = eCategory.Point;
                    break;
                case eCategory.Point:
                    iNextCategory_ = eCategory.RewardMaterial;
                    break;
                case eCategory.RewardMaterial:
                    iNextCategory_ = eCategory.RewardChara;
                    break;
                case eCategory.RewardChara:
                    iNextCategory_ = eCategory.FriendRequest;
                    break;
                case eCategory.FriendRequest:
                    iNextCategory_ = eCategory.Review;
                    break;
                case eCategory.Review:
                    bEnd = true;
                    break;
                }

                // ボーナスがない場合はスキップ
                if (iNextCategory_ == eCategory.Bonus && !IsBonus()) {
                    iNextCategory_ = eCategory.Point;
                }
                // 決着ポイントがない場合
                if (iNextCategory_ == eCategory.Point && !IsPointQuest()) {
                    iNextCategory_ = eCategory.RewardMaterial;
                }
                // 獲得素材がない場合はスキップ
                if (iNextCategory_ == eCategory.RewardMaterial) {
                    if (resultData_.get_materials == null || resultData_.get_materials.Count == 0) {
                        iNextCategory_ = eCategory.RewardChara;
                    }
                }
                // ユニットを獲得しているか
                if (iNextCategory_ == eCategory.RewardChara && resultData_.get_units.Count == 0) {
                    iNextCategory_ = eCategory.FriendRequest;
                }
                // フレンド申請がない場合
                if (iNextCategory_ == eCategory.FriendRequest && !IsFriendRequest()) {
                    iNextCategory_ = eCategory.Review;
                }
                // レビューがない場合
                if (iNextCategory_ == eCategory.Review && !IsReview()) {
                    bEnd = true;
                }

                // On end, iNextCategory_ is set back to the current page so Idle builds nothing
                // more, and EndWait takes over.
                if (bEnd) {
                    iStep_ = eStep.EndWait;
                    iNextCategory_ = iCurrentCategory_;
                }

                return null;
            case screenResult.eReceiveMessage.GetResultData:
                return resultData_;
            }
        }

        return null;
    }

    /// <summary>ボーナスの確認.</summary>
    private bool IsBonus() {
        // Bonus is shown when either the first or the normal reward list has entries; a null
        // rewards object counts as none.
        if (resultData_.rewards == null) {
            return false;
        }
        if (resultData_.rewards.first != null && resultData_.rewards.first.Count > 0) {
            return true;
        }
        if (resultData_.rewards.normal != null && resultData_.rewards.normal.Count > 0) {
            return true;
        }
        return false;
    }

    /// <summary>決着ポイントへ.</summary>
    private bool IsPointQuest() {
        // Any non-zero eventId shows the point page.
        if (resultData_.quest.eventId != 0) {
            return true;
        }
        return false;
    }

    /// <summary>フレンド申請があるか.</summary>
    private bool IsFriendRequest() {
        if (resultData_.helper == null) {
            return false;
        }
        return true;
    }

    /// <summary>レビューがされているか.</summary>
    private bool IsReview() {
        // The Review page is shown only when the result data's is_review is true.
        return resultData_.is_review;
    }

    /// <summary>退場アニメを追加する.</summary>
    public static List<GameObject> AddOutAnimation(List<GameObject> objs, GameObject rectWidgetObj) {
        // Only objects whose widget rectangle overlaps rectWidgetObj's rectangle get an Out clip;
        // the rest are left out of the returned list.
        Rect rect = Utility.calcWidgetsWorldRect(rectWidgetObj);

        List<GameObject> overlapsObjs = new List<GameObject>();
        foreach (GameObject obj in objs) {
            Rect rect2 = Utility.calcWidgetsWorldRect(obj);
            if (rect.Overlaps(rect2)) {
                overlapsObjs.Add(obj);
            }
        }
        // Sorts by descending local y, so the highest object gets index 0 and the smallest delay.
        // The int cast makes y differences under 1 compare as equal.
        overlapsObjs.Sort(delegate (GameObject l, GameObject r) {
            return (int)(r.transform.localPosition.y - l.transform.localPosition.y);
        });

        for (int i = 0; i < overlapsObjs.Count; ++i) {
            GameObject obj = overlapsObjs[i];
            if (!obj.animation) {
                obj.AddComponent<Animation>();
            }
            // Worked case: for i = 2 the offset is 0.1, so x eases from its current value to -640
            // between 0.1 s and 0.25 s.
            float offset = TIME_OFFSET * i;
            float startPos = obj.transform.localPosition.x;
            float startY = obj.transform.localPosition.y;

            // Any earlier Out clip is removed so the clip built below takes its place under that
            // name.
            if (obj.animation.GetClip("Out") != null) {
                obj.animation.RemoveClip("Out");
            }
            AnimationClip clip = new AnimationClip();
            AnimationCurve curve;
            curve = AnimationCurve.EaseInOut(offset, startPos, MOVE_SPEED + offset, MOVE_END_POS);
            clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curve);
            // The y curve holds the current y for the whole clip, so the slide stays horizontal.
            curve = AnimationCurve.Linear(0, startY, MOVE_SPEED + offset, startY);
            clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curve);

            obj.animation.AddClip(clip, "Out");
        }

        // The caller gets only the overlapping objects, in delay order.
        return overlapsObjs;
    }
}
