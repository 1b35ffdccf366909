/*
 * Sets up the shared frame of the quest result screen and then serves requests from other result
 * objects. In initialize it gets the result data from the screen, finds the title plate, its label
 * and the result window under the managed roots, fills the story and quest labels, and hides the
 * sub-event progress counter. After that, messageCallback lets others fetch a managed root, set
 * the title text, and start or poll the title and window in/out animations. initialize must run
 * before any message arrives, because title_, titleText_ and window_ are assigned only there.
 */
using UnityEngine;

public class objectResult : Base2DObject
{
    /// <summary>
    /// Requests handled by messageCallback. The Play messages return null, the IsPlay messages
    /// return the animation's playing state as a boxed bool, and GetManageGameObject returns a
    /// GameObject.
    /// </summary>
    public enum eReceiveMessage
    {
        GetManageGameObject,
        SetTitleText,
        PlayAnimTitleIn,
        PlayAnimTitleOut,
        IsPlayAnimTitle,
        PlayAnimWindowIn,
        PlayAnimWindowOut,
        IsPlayAnimWindow,
    }

    GameObject title_;      //タイトル
    UILabel titleText_;
    GameObject window_;     //リザルト

    public objectResult()
    {
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void initialize()
    {
        base.initialize();

        setupManageObjects(DefineUi.szUi08ObjectName);

        MessageManager massageManager = SystemManager.getMessageManager();
        // pData and pData.quest are used without a null check on pData, so the screen must already
        // hold a result when this runs.
        INetReqBattles_calcQuestResult.CResponce pData = sendMessageScreen(screenResult.eReceiveMessage.GetResultData) as INetReqBattles_calcQuestResult.CResponce;
        GameObject resultRoot = getManageGameObject((int)EUi08Object.Common_Main);
        GameObject subRoot = getManageGameObject((int)EUi08Object.Common_Sub);
        title_ = Utility.getGameObject(subRoot, "result_plate_01");
        titleText_ = Utility.getGameObject(subRoot, "result_plate_text").GetComponent<UILabel>();
        window_ = Utility.getGameObject(resultRoot, "UI_08_common_win");

        if (pData.quest != null)
        {
            // The chapter number is turned into full-width digits and then used as the argument of
            // a formatted prefix message.
            string questNoStr = Utility.convNumberHalfToWide(pData.quest.chapter.ToString());
            
            //1-1の時は「出撃データ設定中」ではメッセージは見せない
            if (GameManager.isFirstPlayClear() == false)
            {
                // The prefix is emptied, so the label below shows only the story name.
                questNoStr = string.Empty;
            }
            else
            {
                // Main and sub stories each format the chapter prefix with their own message id.
                // Any other story type gets no prefix.
                switch (Common.GlobalWork.GetStoryIDType(pData.quest.quest_id))
                {
                    case Common.GlobalWork.StoryIDType.Main:
                        {
                            questNoStr = massageManager.getFormatMessage(EResourceMessage.START_AUTO, 149, questNoStr);
                        }
                        break;
                    case Common.GlobalWork.StoryIDType.Sub:
                        {
                            questNoStr = massageManager.getFormatMessage(EResourceMessage.START_AUTO, 152, questNoStr);
                        }
                        break;
                    default:
                        {
                            questNoStr = string.Empty;
                        }
                        break;
                }
            }

            // ストーリー表記.
            UILabel shot_label = Utility.getGameObject(resultRoot, "result_sho_title_text").GetComponent<UILabel>();
            // The story name is looked up by the story id derived from the quest id, not by the
            // quest id itself.
            shot_label.text = questNoStr + GameManager.getUniqueIdToName(Common.GlobalWork.ConvertQuestIdToStoryId(pData.quest.quest_id), 0);

            // クエスト名を入れる
            UILabel quest_label = Utility.getGameObject(resultRoot, "result_quest_text").GetComponent<UILabel>();
            quest_label.text = GameManager.getUniqueIdToName(pData.quest.quest_id, 0);
        }

        // The frame is made visible only after every label has been filled.
        setActiveFlag(true);

        #region r948
        // サブイベント進捗進捗ポイントをOFF.
        GameObject progress_ui = Utility.getGameObject(resultRoot, "result_sho_count_text");
        // The counter is looked up by name and may be absent. When it is found, both its label
        // component and the object are switched off.
        if (progress_ui != null)
        {
            if (progress_ui.GetComponent<UILabel>() != null)
            {
                progress_ui.GetComponent<UILabel>().enabled = false;
            }
            progress_ui.SetActive(false);
        }
        #endregion
    }

    /// <summary>
    /// 後で初期化
    /// </summary>
    public override void _initialize()
    {
        base._initialize();
    }

    public override void update()
    {
        base.update();
    }

    /// <summary>
    /// 描画
    /// </summary>
    public override void prepareDraw()
    {
        base.prepareDraw();
    }
    
    /// <summary>
    /// 描画
    /// </summary>
    public override void prepareProg()
    {
        base.prepareProg();
    }

    /// <summary>
    /// 死亡通知.
    /// </summary>
    /// <returns>yes:破棄可能/no:待ってもらう.</returns>
    public override bool dead()
    {
        return (base.dead());
    }

    /// <summary>
    /// 解放.
    /// </summary>
    public override void release()
    {
        // The object is deactivated before the base release runs.
        setActiveFlag(false);
        base.release();
    }
    
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        return (base.sendButtonMessage(pParam));
    }

    /// <summary>
    /// メッセージパッシング
    /// </summary>
    /// <param name="message">メッセージ</param>
    /// <param name="args">引数</param>
    /// <returns>結果</returns>
    public override object messageCallback(object message, object[] args)
    {
        // Messages that are not of this enum go straight to the base class.
        if (message is eReceiveMessage)
        {
            switch ((eReceiveMessage)message)
            {
                case eReceiveMessage.GetManageGameObject:
                {
                    // On a type mismatch the error is logged and the case breaks out, so the call
                    // ends in base.messageCallback instead of returning a root.
                    if (Utility.typeCheck(args, typeof(EUi08Object)) == false)
                    {
                        DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    }
                    else
                    {
                        return (getManageGameObject((int)args[0]));
                    }
                }
                break;
                case eReceiveMessage.SetTitleText:
                {
                    if (Utility.typeCheck(args, typeof(string)) == false)
                    {
                        DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    }
                    else
                    {
                        // If the argument is not a string, "as" yields null, but typeCheck has
                        // already rejected that case.
                        titleText_.text = args[0] as string;
                        return (null);
                    }
                }
                break;
                case eReceiveMessage.PlayAnimTitleIn:
                title_.animation.Play("ui_08_result_plate_in");
                return (null);
                case eReceiveMessage.PlayAnimTitleOut:
                title_.animation.Play("ui_08_result_plate_out");
                return (null);
                case eReceiveMessage.IsPlayAnimTitle:
                // The reply is a boxed bool; objectResultFriendRequest casts it straight to bool
                // while polling.
                return (title_.animation.isPlaying);
                case eReceiveMessage.PlayAnimWindowIn:
                window_.animation.Play("result_in");
                return (null);
                case eReceiveMessage.PlayAnimWindowOut:
                window_.animation.Play("result_out");
                return (null);
                case eReceiveMessage.IsPlayAnimWindow:
                // The window's animation state is returned so callers can wait for result_in or
                // result_out to finish.
                return (window_.animation.isPlaying);
            }
        }
        return (base.messageCallback(message, args));
    }
}
