/**
 *	鍛冶屋・錬金屋のベース実装.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 鍛冶屋・錬金屋オブジェクトのベース実装
/// </summary>
public abstract class objectPubCraftmanBase : Base2DObject
{
    #region 宣言部分

    /// <summary>
    /// ボタン情報
    /// </summary>
    private Dictionary<eButtonLocalId, ButtonDef> BUTTON_DEF;

    /// <summary>
    /// ステップ
    /// </summary>
    private eStep step_ = eStep.InBefore;

    /// <summary>
    /// 選択したボタンのローカルID
    /// </summary>
    private eButtonLocalId selectButton_ = eButtonLocalId.None;

    /// <summary>
    /// 外部から強制的に閉じる指示が出ているかどうか
    /// </summary>
    private bool forceClose_ = false;

    #endregion

    #region 抽象メソッド

    /// <summary>
    /// ボタンに設定するテキストを返します
    /// </summary>
    /// <returns></returns>
    public abstract string GetButtonText(int buttonIndex);

    /// <summary>
    /// タイトルに表示する文字列を取得します
    /// </summary>
    /// <returns></returns>
    public abstract string GetTitleMessage();

    /// <summary>
    /// ヘルプ文言を取得します
    /// </summary>
    /// <returns></returns>
    public abstract string GetHelpMessage();

    /// <summary>
    /// ボタンが押されたときに実行します
    /// </summary>
    /// <param name="selectButton">選択されたボタンのローカル番号</param>
    public abstract void End(eButtonLocalId selectButton);

    #endregion

    #region 外部から実装可能な仮想メソッド

    /// <summary>
    /// 開く前に呼ばれます
    /// </summary>
    /// <returns></returns>
    public virtual FuncResult InBefore()
    {
        // Each default hook returns Next, so a subclass that overrides none of them passes every
        // Before step on one update call each. Returning Wait keeps the machine on that step, and
        // the hook is called again on the next update.
        return FuncResult.Next;
    }

    /// <summary>
    /// 待機前に呼ばれます
    /// </summary>
    /// <returns></returns>
    public virtual FuncResult WaitBefore()
    {
        // In update only OutBefore and EndBefore act on Back. A Back from InBefore or WaitBefore
        // matches no case, so the step stays put and the hook runs again next update, just as with
        // Wait.
        return FuncResult.Next;
    }

    /// <summary>
    /// 終了前に呼ばれます
    /// </summary>
    /// <returns></returns>
    public virtual FuncResult OutBefore()
    {
        return FuncResult.Next;
    }

    /// <summary>
    /// 完全に閉じる前に呼ばれます
    /// </summary>
    /// <returns></returns>
    public virtual FuncResult EndBefore()
    {
        // Back here restarts the open sequence at InBefore after the close animations have
        // finished and Top is hidden. It does this without clearing selectButton_ or forceClose_.
        return FuncResult.Next;
    }

    #endregion

    #region 実装部分

    /// <summary>
    /// 鍛冶屋・錬金屋オブジェクトの基礎部分を作成します.
    /// </summary>
    protected objectPubCraftmanBase()
    {
        // Maps each main button to the index passed to GetButtonText and to the button and label
        // objects it shows or hides. The keys are also the local ids that let the Wait step in
        // update move on. It is built in the constructor, so it is ready before initialize runs.
        BUTTON_DEF = new Dictionary<eButtonLocalId, ButtonDef>()
            {
                { eButtonLocalId.Button1, new ButtonDef(0, EUiObject.Button1, EUiObject.ButtonLabel1) },
                { eButtonLocalId.Button2, new ButtonDef(1, EUiObject.Button2, EUiObject.ButtonLabel2) },
                { eButtonLocalId.Button3, new ButtonDef(2, EUiObject.Button3, EUiObject.ButtonLabel3) },
                { eButtonLocalId.Button4, new ButtonDef(3, EUiObject.Button4, EUiObject.ButtonLabel4) },
                { eButtonLocalId.Button5, new ButtonDef(4, EUiObject.Button5, EUiObject.ButtonLabel5) },
            };
    }

    /// <summary>
    /// UIオブジェクト名宣言文字列.
    /// </summary>
    private static readonly string[] szUiObjectName = new string[] {
        /*  0 */ "UI_14_craftsman_top",
        /*  1 */ "title_cra_top",
        /*  2 */ "txt_cra_tt00",
	    /*  3 */ "btn_cook_short",
	    /*  4 */ "btn_crf_short",
        /*  5 */ "main_cra_top",
        /*  6 */ "btn_cra_topmain00",
        /*  7 */ "btn_cra_topmain01",
        /*  8 */ "btn_cra_topmain02",
        /*  9 */ "btn_cra_topmain03",
        /* 10 */ "btn_cra_topmain04",
        /* 11 */ "txt_cra_tm00",
        /* 12 */ "txt_cra_tm01",
        /* 13 */ "txt_cra_tm02",
        /* 14 */ "txt_cra_tm03",
        /* 15 */ "txt_cra_tm04",
	};

    /// <summary>
    /// UIオブジェクト.
    /// </summary>
    protected enum EUiObject
    {
        /// <summary>
        /// Each value is the index that getManageGameObject takes into the names registered from
        /// szUiObjectName, so this order and that array must stay in step. Max equals its 16
        /// entries.
        /// </summary>
        Top = 0,				// トップ.
        TitleTop,				// 上部コントロール.
        TitleLabel,				// コック・クラフトマンラベル.
        TitleButtonCock,		// ボタン：コック.
        TitleButtonCraftsman,	// ボタン：クラフトマン.
        ButtonTop,				// ボタン群：トップ.
        Button1,				// ボタン：1.
        Button2,				// ボタン：2.
        Button3,				// ボタン：3.
        Button4,				// ボタン：4.
        Button5,				// ボタン：5.
        ButtonLabel1,			// ボタン名1.
        ButtonLabel2,			// ボタン名2.
        ButtonLabel3,			// ボタン名3.
        ButtonLabel4,			// ボタン名4.
        ButtonLabel5,			// ボタン名5.

        Max,
    }

    /// <summary>
    /// ボタンローカルID
    /// </summary>
    public enum eButtonLocalId
    {
        /// <summary>
        /// These values are compared with InputReceiveParam.iLocalId_ in sendButtonMessage. Back is
        /// 18, Button1 to Button4 are 19 to 22, Button5 is 41, and ButtonCock and ButtonCraftsman
        /// follow as 42 and 43.
        /// </summary>
        None = 0,
        Back = 0 + 18,
        Button1 = 1 + 18,
        Button2 = 2 + 18,
        Button3 = 3 + 18,
        Button4 = 4 + 18,
        Button5 = 41,
        ButtonCock,
        ButtonCraftsman,
        Max
    }

    /// <summary>
    /// 動作ステップ
    /// </summary>
    private enum eStep
    {
        // 開く.
        InBefore = 0,			// 処理前.
        /// <summary>
        /// update moves at most one step per call. In each phase the Before step calls the matching
        /// virtual hook, Init does one-shot setup, and the last step waits for animations or input.
        /// </summary>
        InInit,					// 初期設定.
        In,						// 遷移待ち.

        // 待機.
        WaitBefore,				// 処理前.
        WaitInit,				// 初期設定.
        Wait,					// 入力待ち.

        // 終了.
        OutBefore,				// 処理前.
        OutInit,				// 初期設定.
        Out,					// 遷移待ち.

        // 完全に閉じる.
        EndBefore,				// 処理前.
        EndInit,				// 初期設定.
        /// <summary>
        /// End is terminal: update does nothing here, and messageCallback answers IsClose with true
        /// only from this step.
        /// </summary>
        End,					// 次シーン処理へ.
    }

    /// <summary>
    /// 処理結果
    /// </summary>
    public enum FuncResult
    {
        /// <summary>
        /// 待機
        /// </summary>
        Wait,

        /// <summary>
        /// 次へ進む
        /// </summary>
        Next,

        /// <summary>
        /// 戻る
        /// </summary>
        Back,
    }

    /// <summary>
    /// ボタン情報
    /// </summary>
    private class ButtonDef
    {

        /// <summary>
        /// ボタンリストからのインデックス
        /// </summary>
        public int index;


        /// <summary>
        /// ボタンオブジェクト
        /// </summary>
        public EUiObject button;

        /// <summary>
        /// ボタンラベルオブジェクト
        /// </summary>
        public EUiObject buttonLabel;

        /// <summary>
        /// index runs from 0 to 4 for Button1 to Button5 and is the value handed to GetButtonText.
        /// </summary>
        public ButtonDef(int index, EUiObject button, EUiObject buttonLabel)
        {
            this.index = index;
            this.button = button;
            this.buttonLabel = buttonLabel;
        }
    }

    /// <summary>
    /// 初期化処理.
    /// </summary>
    public override void initialize()
    {
        // UIオブジェクト設定.
        setupManageObjects(szUiObjectName);
        // These resets put the machine back at its first step, with no pending selection or close
        // request, every time initialize runs.
        selectButton_ = eButtonLocalId.None;
        step_ = eStep.InBefore;
        forceClose_ = false;

        // 非表示へ.
        setActiveFlag(false);

        // アニメーション停止.
        getManageGameObject((int)EUiObject.TitleTop).GetComponent<Animation>().Stop();
        getManageGameObject((int)EUiObject.ButtonTop).GetComponent<Animation>().Stop();

        // Title and button texts are set only here, so later changes in what the subclass returns
        // are not shown until initialize runs again.
        getManageGameObject((int)EUiObject.TitleLabel).GetComponent<UILabel>().text = GetTitleMessage();

        foreach (KeyValuePair<eButtonLocalId, ButtonDef> pair in BUTTON_DEF)
        {
            string message = GetButtonText(pair.Value.index);
            // A null text hides that button; any non-null string, empty included, shows it with
            // that label.
            if (message != null)
            {
                getManageGameObject((int)pair.Value.buttonLabel).GetComponent<UILabel>().text = message;
                setManageObjectVisible((int)pair.Value.button, true);
            }
            else
            {
                setManageObjectVisible((int)pair.Value.button, false);
            }
        }

        // ヘルプ文言送信.
        sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, GetHelpMessage());

        base.initialize();
    }

    /// <summary>
    /// 更新処理.
    /// </summary>
    public override void update()
    {
        base.update();

        switch (step_)
        {
            // 開く.
            case eStep.InBefore:
                switch(InBefore()){
                    case FuncResult.Wait:
                        break;
                    case FuncResult.Next:
                        step_ = eStep.InInit;
                        break;
                }
                break;

            case eStep.InInit:
                // initialize turned the active flag off, so it and the Top root are switched on
                // before the in animations start.
                setActiveFlag(true);
                getManageGameObject((int)EUiObject.Top).SetActive(true);

                getManageGameObject((int)EUiObject.TitleTop).GetComponent<Animation>().Play("ui_13_bh_title_in");
                getManageGameObject((int)EUiObject.ButtonTop).GetComponent<Animation>().Play("ui_13_bh_parts_in");

                step_ = eStep.In;
                break;

            case eStep.In:
                // This request is sent on every update while the in animations play, and once more
                // on the update that finds both stopped.
                sendMessageScreen(screenPub.eReceiveMessage.ForceMainRootVisible, screenMyPage.eShortcut.Pub);
                if (getManageGameObject((int)EUiObject.TitleTop).animation.isPlaying ||
					getManageGameObject((int)EUiObject.ButtonTop).animation.isPlaying
                ) break;
                step_ = eStep.WaitBefore;
                break;


            // 処理待ち.
            case eStep.WaitBefore:
                switch(WaitBefore()){
                    case FuncResult.Wait:
                        break;
                    case FuncResult.Next:
                        step_ = eStep.WaitInit;
                        break;
                }
                break;

            case eStep.WaitInit:
                // メイン機能系のボタンを禁止出来ないよう設定
                sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Unit);
                step_ = eStep.Wait;
                break;

            case eStep.Wait:
                // A Close message beats any selection. Otherwise only Back, the two title shortcut
                // ids or a BUTTON_DEF key leaves Wait; None or any other id keeps waiting. The
                // chosen id stays in selectButton_ until End receives it.
                if (forceClose_)
                {
                    step_ = eStep.OutBefore;
                }
                else
                {
                    switch (selectButton_)
                    {
                        case eButtonLocalId.ButtonCock:
                        case eButtonLocalId.ButtonCraftsman:
                        case eButtonLocalId.Back:
                            step_ = eStep.OutBefore;
                            break;
                        default:
                            if (BUTTON_DEF.ContainsKey(selectButton_))
                            {
                                step_ = eStep.OutBefore;
                            }
                            break;
                    }
                    break;
                }
                break;

            case eStep.OutBefore:
                // Back from OutBefore returns to WaitBefore and clears the pending selection, so the
                // menu waits for a new choice.
                switch(OutBefore()){
                    case FuncResult.Wait:
                        break;
                    case FuncResult.Next:
                        step_ = eStep.OutInit;
                        break;
                    case FuncResult.Back:
                        selectButton_ = eButtonLocalId.None;
                        step_ = eStep.WaitBefore;
                        break;
                }
                break;

            // 閉じる.
            case eStep.OutInit:
                getManageGameObject((int)EUiObject.TitleTop).GetComponent<Animation>().Play("ui_13_bh_title_out");
                getManageGameObject((int)EUiObject.ButtonTop).GetComponent<Animation>().Play("ui_13_bh_parts_out");

                step_ = eStep.Out;
                break;

            case eStep.Out:
				if (getManageGameObject((int)EUiObject.TitleTop).animation.isPlaying ||
					getManageGameObject((int)EUiObject.ButtonTop).animation.isPlaying
				) break;
                // Top is hidden only once both out animations have stopped. EndBefore then runs on
                // the next update.
                getManageGameObject((int)EUiObject.Top).SetActive(false);
				step_ = eStep.EndBefore;
                break;

            case eStep.EndBefore:
                switch(EndBefore()){
                    case FuncResult.Wait:
                        break;
                    case FuncResult.Next:
                        step_ = eStep.EndInit;
                        break;
                    case FuncResult.Back:
                        step_ = eStep.InBefore;
                        break;
                }
                break;

            case eStep.EndInit:
                // End receives whatever id was stored when Wait ended. After a forced close with
                // no selection this can be None.
                End(selectButton_);
                step_ = eStep.End;
                break;

            case eStep.End:
                break;
        }
    }

    /// <summary>
    /// 解放処理.
    /// </summary>
    public override void release()
    {
		setActiveFlag(false);

        base.release();
    }

    /// <summary>
    /// ボタンイベントの受け渡し.
    /// </summary>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Input is taken only in the Wait step. In every other step the event goes straight to the
        // base handler.
        if (step_ == eStep.Wait)
        {
            if ((int)eButtonUniqueId.Pub == pParam.iId_)
            {
                eButtonLocalId localId = (eButtonLocalId)pParam.iLocalId_;
                // Any Pub id other than Back is stored and reported as handled, even an id that
                // update does not act on. Back plays the cancel sound and stores the id, then
                // still passes the event to the base handler.
                switch(localId){
                    case eButtonLocalId.Back:
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        selectButton_ = (eButtonLocalId)pParam.iLocalId_;
                        break;
                    default:
                        {
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            selectButton_ = (eButtonLocalId)pParam.iLocalId_;
                            return true;
                        }
                }
            }
            else if (pParam.iId_ == (int)eButtonUniqueId.System)
            {
                eButtonSystemLocalId localId = (eButtonSystemLocalId)pParam.iLocalId_;
                switch (localId)
                {
                    // 戻る.
                    case eButtonSystemLocalId.Back:
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        // The system Back button is stored as the same Back local id, so update
                        // treats both back routes alike.
                        selectButton_ = eButtonLocalId.Back;
						return true;
                }
            }
        }
        return base.sendButtonMessage(pParam);

    }

    /// <summary>
    /// メッセージコールバック処理.
    /// </summary>
    public override object messageCallback(object message, object[] args)
    {
        // Close only sets a flag that the Wait step reads, so a close asked for in another step
        // takes effect once Wait is reached. IsClose answers with a boxed bool, which screenPub's
        // endwait checks.
        if (message is screenPub.eSendMessage)
        {
            screenPub.eSendMessage localMessage = (screenPub.eSendMessage)message;
            switch (localMessage)
            {
                case screenPub.eSendMessage.Close:
                    forceClose_ = true;
                    return null;
                case screenPub.eSendMessage.IsClose:
                    return step_ == eStep.End;
            }
        }

        return base.messageCallback(message, args);
    }

    #endregion

    /// <summary>
    /// メッセージを取得
    /// </summary>
    /// <param name="label"></param>
    /// <returns></returns>
    public string GetMessage(mypageMessage.ELabels label)
    {
        // The label's numeric value is passed as the index within the EResourceMessage.START_AUTO
        // message resource.
        return SystemManager.getMessageManager().getMessage(
            EResourceMessage.START_AUTO,
            (int)label);

    }
}
