/*
 * Shows the user's titles as a scrollable list inside the profile, lets the player inspect each
 * one in a dialog and, in edit mode, pick a title and send the choice to the server. initialize
 * pulls the profile data, the current title and a timer from the parent, builds one info per title
 * and clones a panel for each into a grid. After that, update runs a step machine: it waits for
 * the grid's first reposition, styles the panels and counts crowns, eases the scroll bar toward
 * the current title, then waits for buttons. sendButtonMessage acts only in the Wait step, and it
 * hands work back to update by setting selectButton_ or step_. In edit mode, closing with a
 * changed, selectable title sends a change request, passes the returned title data up to the
 * screen and the parent, and then asks for this object's removal.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 称号選択オブジェクト用表示共通クラス
 */
public class objectProfileUserTitleSelect : Base2DObject
{
    /// <summary>
    /// Per-title record that links an entry of the profile's title list to its cloned panel; its
    /// position in userTitlePanelInfoList_ equals id_, which is also the value the panel's button
    /// reports when tapped.
    /// </summary>
    private class UserTitlePanelInfo
    {
        public Base2DObject panelObject_ = null;
        /// <summary>
        /// Set in createUserTitlePanelObject to the panel's running index, and used both as the
        /// button value and as the list index in TitleDialogInit.
        /// </summary>
        public int id_ = 0;
        /// <summary>
        /// Assigned in list order from a counter, so every value is distinct and ascending.
        /// </summary>
        public int prio_ = 0;
        public INetReqMenus_getProfileData.STitle title_ = null;
    };

    /// <summary>
    /// Steps run by update, one transition per frame at most; the enum order is not the run order,
    /// since DefScroll moves to WaitInit and both dialog flows return to Wait.
    /// </summary>
    private enum eStep
    {
        LoadInit = 0,
        Load,
        WaitInit,
        DefScroll,
        Wait,
        NetInit,
        Net,
        TitleDialogInit,
        TitleDialogWait,
        LimitWarningDialogInit,
        LimitWarningDialog,
        EndInit,
        End,
    }

    /// <summary>
    /// Each value indexes the managed objects registered from szUiObjectName, so the two must stay
    /// in the same order and Max must equal the name count.
    /// </summary>
    private enum EUiObject
    {
        Window = 0,
        ScrollView,
        Grid,
        Atari,
        Panel,
        Visible,
        Bg,
        Title,
        ButtonClose,
        ButtonNonSelect,
        LabelNonSelect,
        LabelClose,
        ScrollBar,
        Crown_1,
        Crown_2,
        Crown_3,
        Crown_4,
        Crown_A,
        Max,
    }

    /// <summary>
    /// Indexes each panel's managed objects registered from szUiPanelObjectName, so the order must
    /// match that array.
    /// </summary>
    private enum EUiPanelObject
    {
        Button = 0,
        Focus,
        LabelName,
        LabelPeriod,
        BgPeriod,
        NewTag,
        TexIcon,
        Base,
        Max,
    }

    /// <summary>
    /// Object names resolved by setupManageObjects; position i belongs to EUiObject value i.
    /// </summary>
    private static readonly string[] szUiObjectName = {
        "degree_list_window",
        "degree_my_list_Scroll View",
        "degree_grid",
        "degree_atari",
        "degree_parent",
        "visible",
        "degree_list_bg",
        "degree_label",
        "list_close_button",
        "degree_release_button",
        "degree_release_label",
        "close_label",
        "degree_my_list_Scroll Bar",
        "b_current",
        "c_current",
        "s_current",
        "g_current",
        "crown_total",
    };

    /// <summary>
    /// Names resolved inside every cloned panel; position i belongs to EUiPanelObject value i.
    /// </summary>
    private static readonly string[] szUiPanelObjectName = {
        "degree_select_button",
        "degree_select_focus",
        "degree_name_select",
        "period_label",
        "period_bg",
        "new_tag",
        "degree_icon",
        "degree_button_bg",
    };

    /// <summary>
    /// When true the list can change the title, showing the non-select button and sending a request
    /// on close; when false it only views titles.
    /// </summary>
    private bool editMode_ = false;
    /// <summary>
    /// Starts at End so update does nothing until initialize sets LoadInit.
    /// </summary>
    private eStep step_ = eStep.End;
    private UIScrollView scrollView_ = null;
    private UIActiveControll activeControll_ = null;
    /// <summary>
    /// False until OnReposition has fitted the hit area and computed the scroll target; the Load
    /// step polls it.
    /// </summary>
    private bool gridReposition_ = false;
    private INetReqMenus_getProfileData.SResponce profileData_ = null;
    private INetReqMypages_getSyncMypageData.STitleInfo titleInfo_ = null;
    private profileUserTitleTimer userTitleTimer_ = null;
    private UIProfile.ButtonId selectButton_ = UIProfile.ButtonId.None;
    private List<UserTitlePanelInfo> userTitlePanelInfoList_ = new List<UserTitlePanelInfo>();
    private INetReqMenus_changeTitle netReqChangeTitle_ = null;
    private CommonDialog.Mediator dialog_ = null;
    /// <summary>
    /// The title currently chosen in this list, null meaning no title; it starts as the user's
    /// current title and is compared against titleInfo_ on close.
    /// </summary>
    private UserTitlePanelInfo m_selectNowInfo = null;
    /// <summary>
    /// Previous choice, kept only so updateFocusIcon can hide its focus mark.
    /// </summary>
    private UserTitlePanelInfo m_selectOldInfo = null;
    /// <summary>
    /// Index of the last tapped plate, taken from the button value, and read by TitleDialogInit.
    /// </summary>
    private int m_selectTitleNo = 0;
    /// <summary>
    /// Current and target scroll bar values for the opening scroll, plus the time spent easing
    /// between them.
    /// </summary>
    private float m_nowScrollValue = 0.0f;
    private float m_tgtScrollValue = 0.0f;
    private float m_scrollValueTimer = 0.0f;

    /**
     * コンストラクタ
     * 
     * @param   editMode    編集時に使用するか
     */
    public objectProfileUserTitleSelect(bool editMode)
    {
        // Only stores the mode; all setup waits for initialize.
        editMode_ = editMode;
    }

    /**
     * @brief   初期化
     */
    public override void initialize()
    {
        // The parent's data must be fetched before the list is built, because
        // createUserTitlePanelInfoList reads profileData_ and createUserTitlePanelObject reads
        // titleInfo_ and activeControll_.
        setupManageObjects(szUiObjectName);
        setActiveFlag(true);
        profileData_ = sendMessageParent(
            (object)objectProfile.eReceiveMessage.GetProfileData) as INetReqMenus_getProfileData.SResponce;
        titleInfo_ = (INetReqMypages_getSyncMypageData.STitleInfo)sendMessageParent(
            (object)objectProfile.eReceiveMessage.GetTitleInfo);
        userTitleTimer_ = sendMessageParent(
            (object)objectProfile.eReceiveMessage.GetUserTitleTimer) as profileUserTitleTimer;
    
        // The visible root gets a UIActiveControll, if it lacks one, so each cloned panel can be
        // registered with it and removed again in release.
        activeControll_ = Utility.getOrAddComponent<UIActiveControll>(getManageGameObject((int)EUiObject.Visible));
    
        createUserTitlePanelInfoList();
    
        createUserTitlePanelObject();
    
        // グリッドの即時リポジション時の再設定登録
        UIGrid grid = getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>();
        // The callback is set after the panels exist, and repositionNow is raised again so the
        // grid's next layout calls OnReposition with gridReposition_ still false.
        grid.onReposition      = new UIGrid.OnReposition(OnReposition);
        grid.repositionNow     = true;
    
        // スクロールビューの慣性スクロール有効
        scrollView_ = getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>();
        // Momentum lets a drag keep scrolling after release; the position is reset so the list
        // starts at its top.
        scrollView_.dragEffect = UIScrollView.DragEffect.Momentum;
        scrollView_.ResetPosition();
    
        getManageGameObject((int)EUiObject.Title).GetComponent<UILabel>().text =
            GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TITLE_LIST_TITLE);
    
        getManageGameObject((int)EUiObject.LabelNonSelect).GetComponent<UILabel>().text =
            GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TITLE_NON_SELECT);
    
        // Only edit mode keeps the non-select button; view mode hides it and uses the other close
        // label.
        if (editMode_)
        {
            getManageGameObject((int)EUiObject.LabelClose).GetComponent<UILabel>().text =
                GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TITLE_LIST_CLOSE);
        }
        else
        {
            getManageGameObject((int)EUiObject.LabelClose).GetComponent<UILabel>().text =
                GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TITLE_LIST_CLOSE_2);
            getManageGameObject((int)EUiObject.ButtonNonSelect).SetActive(false);
        }
    
        dialog_ = null;
        // Arms the step machine; update reaches the panel styling only after the grid has
        // repositioned.
        step_ = eStep.LoadInit;
    }
    
    /**
     * @brief   グリッドの再設定コールバック
     */
    private void OnReposition()
    {
        // 二回目以降は無視
        if (!gridReposition_)
        {
            // Resizes the touch area to the combined bounds of the grid's widgets so the whole
            // list can be dragged.
            UnityEngine.Rect rect = Utility.calcWidgetsRect(getManageGameObject((int)EUiObject.Grid));
            Utility.setWidgetRect(getManageGameObject((int)EUiObject.Atari), rect);
    
            scrollView_.ResetPosition();
            gridReposition_ = true;
            m_nowScrollValue = 0.0f;
            m_tgtScrollValue = 0.0f;
            // With more than five entries the scroll target is derived from the current title's
            // index; for example, with 12 titles and id_ 3 it is 3 / (12 - 5.2) ≈ 0.44, while five
            // or fewer entries, or no current title, keep it at 0.
            if ((m_selectNowInfo != null) && (userTitlePanelInfoList_.Count > 5))
            {
                m_tgtScrollValue = (float)m_selectNowInfo.id_ / ((float)userTitlePanelInfoList_.Count - 5.2f);
            }
        }
    }
    
    /**
     * @brief   更新
     */
    public override void update()
    {
        switch (step_)
        {
        // 初期化待ち
        case eStep.LoadInit:
            // Adds one frame between initialize and the first check of the grid state.
            step_ = eStep.Load;
            break;
        // 読み込み
        case eStep.Load:
            // Stays here every frame until OnReposition has run.
            if(!gridReposition_)
            {
                break;
            }
    
            // The styling runs only after the layout, and it also sets the crown counters.
            setTitlePanelObject();
            m_scrollValueTimer = 0.0f;
            step_ = eStep.DefScroll;
            break;
    
        // 初期位置スクロール
        case eStep.DefScroll:
            // Eases the value toward the target by a share of the gap that grows with frame time;
            // at 60 fps about one sixth of the remaining gap is closed each frame, and after half
            // a second the value snaps to the target.
            m_nowScrollValue += ((m_tgtScrollValue - m_nowScrollValue) * UnityEngine.Time.deltaTime) * 10.0f;
            m_scrollValueTimer += UnityEngine.Time.deltaTime;
            if (m_scrollValueTimer >= 0.5f)
            {
                m_nowScrollValue = m_tgtScrollValue;
                step_ = eStep.WaitInit;
            }
            getManageGameObject((int)EUiObject.ScrollBar).GetComponent<UIScrollBar>().value = m_nowScrollValue;
            break;
    
        // 初期化待ち
        case eStep.WaitInit:
            // Clears any close request that came in before the list became interactive.
            selectButton_ = UIProfile.ButtonId.None;
            step_ = eStep.Wait;
            break;
        // ボタン操作待ち
        case eStep.Wait:
            switch ((UIProfile.ButtonId)selectButton_)
            {
            case UIProfile.ButtonId.UserTitleClose:
                // View mode always closes. Edit mode sends a request only when the chosen ID
                // differs from the current title and the choice passes isValidSelectTitle; an
                // unchanged choice, or a missing titleInfo_, just closes.
                if (!editMode_)
                {
                    step_ = eStep.EndInit;
                }
                else if ((titleInfo_ != null) &&
                         (getSelectTitleId() != titleInfo_.title_id))
                {
                    if (isValidSelectTitle(m_selectNowInfo)) { step_ = eStep.NetInit;                }
                    else                                     { step_ = eStep.LimitWarningDialogInit; }
                }
                else
                {
                    step_ = eStep.EndInit;
                }
                break;
            default:
                break;
            }
            break;
    
        // ネット初期化
        case eStep.NetInit:
            // The indicator is shown and input is blocked while the change request runs;
            // getSelectTitleId returns 0 when no title is chosen.
            GameManager.getScreenResident().getIndicator().setDisp(true);
            setActiveTouchPlate(false);
            netReqChangeTitle_ = new INetReqMenus_changeTitle(getSelectTitleId());
            step_ = eStep.Net;
            break;
    
        case eStep.Net:
            if (netReqChangeTitle_.isEnd())
            {
                GameManager.getScreenResident().getIndicator().setDisp(false);
                // Error or cancel ends without updating anything. Result 0 pushes the returned
                // title data to the screen and to the parent, and result 1 shows the limit warning
                // instead.
                if (netReqChangeTitle_.isError() || netReqChangeTitle_.isCanceled())
                {
                    step_ = eStep.EndInit;
                }
                else if (netReqChangeTitle_._data.result == 0)
                {
                    sendMessageScreen((object)screenMyPage.eReceiveMessage.SetUserTitle,
                                      netReqChangeTitle_._data.title_data);
                    sendMessageParent((object)objectProfile.eReceiveMessage.UpdateUserTitle,
                                      netReqChangeTitle_._data.title_data);
                    setActiveTouchPlate(true);
                    step_ = eStep.EndInit;
                }
                else if (netReqChangeTitle_._data.result == 1)
                {
                    step_ = eStep.LimitWarningDialogInit;
                }
            }
            break;
    
        // 称号選択ダイアログ作成
        case eStep.TitleDialogInit:
            // Builds the detail dialog for the tapped title, using the plate index stored by
            // sendButtonMessage as the list index.
            CommonDialog dialog = new CommonDialog();
            dialog_ = dialog.getMediator();
            addObject(dialog);
            dialog_.setToneDown(true);
            dialog_.setBackButton(0);
    
            string title = userTitlePanelInfoList_[m_selectTitleNo].title_.title_name;
            string cond;
            // A title whose secret_flag is set shows a fixed message in place of its condition
            // text.
            if (userTitlePanelInfoList_[m_selectTitleNo].title_.secret_flag == 0)
            {
                cond = userTitlePanelInfoList_[m_selectTitleNo].title_.condition_text;
            }
            else
            {
                cond = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 745);
            }
            string str = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 746, title, cond);
            // The second, red button is added only in edit mode for a title that passes
            // isValidSelectTitle; otherwise the dialog has a single button.
            if (editMode_ && isValidSelectTitle(userTitlePanelInfoList_[m_selectTitleNo]))
            {
                string[] strings = new string[]{
                    SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 748),
                    SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 747) };
                dialog_.setupDialog(CommonDialog.Small, str, false, false, strings);
                dialog_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
            }
            else
            {
                string[] strings = new string[]{
                    SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 748) };
                dialog_.setupDialog(CommonDialog.Small, str, false, false, strings);
            }
            step_ = eStep.TitleDialogWait;
            break;
    
        case eStep.TitleDialogWait:
            if (dialog_.close)
            {
                // A result of 1 is the index of the second button, the one styled red above;
                // choosing it moves the focus mark to the tapped title without sending anything
                // yet.
                if (dialog_.result == 1)
                {
                    m_selectOldInfo = m_selectNowInfo;
                    m_selectNowInfo = userTitlePanelInfoList_[m_selectTitleNo];
                    updateFocusIcon();
                }
                setActiveTouchPlate(true);
                step_ = eStep.Wait;
            }
            break;
    
        // 選択権限不足の警告ダイアログ初期化
        case eStep.LimitWarningDialogInit:
            // Opened from Wait when a changed choice fails the local check, or from Net when the
            // server answers with result 1.
            CommonDialog dialog2 = new CommonDialog();
            dialog_ = dialog2.getMediator();
            string[] strings2 = new string[]{
                SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 0) };
            addObject(dialog2);
            dialog_.setupDialog(CommonDialog.Small, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 749),
                false, false, strings2);
            dialog_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
            dialog_.setBackButton(0);
            dialog_.setToneDown(true);
            step_ = eStep.LimitWarningDialog;
            break;
    
        // 選択権限不足の警告ダイアログ待ち
        case eStep.LimitWarningDialog:
            if (dialog_.close)
            {
                // Clears the close request; otherwise Wait would read UserTitleClose again and
                // reopen this warning on the next frame.
                selectButton_ = UIProfile.ButtonId.None;
                setActiveTouchPlate(true);
                step_ = eStep.Wait;
            }
            break;
    
        // 終了初期化
        case eStep.EndInit:
            // Requests removal once, then idles in End.
            requestDead();
            step_ = eStep.End;
            break;
    
        // 終了
        case eStep.End:
            break;
        }
    }

    /**
     * @brief   解放
     */
    public override void release()
    {
        setActiveFlag(false);
        // Each panel is unregistered from the visibility controller before it is asked to die, and
        // the reference is dropped.
        foreach (var info in userTitlePanelInfoList_)
        {
            if (info.panelObject_ != null)
            {
                activeControll_.SubObject(info.panelObject_.getGameObject());
                info.panelObject_.requestDead();
            }
            info.panelObject_ = null;
        }
    }

    /**
     * @brief   ボタンメッセージ受信
     * @param   pParam  パラメータ
     * @retval  true    もう他に渡さない
     */
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Buttons are ignored outside Wait, so taps during scrolling, dialogs or the network
        // request fall through to the base class.
        if(step_ == eStep.Wait)
        {
            // ローカルボタン
            if (pParam.iId_ == 20)
            {
                switch ((UIProfile.ButtonId)pParam.iLocalId_)
                {
                case UIProfile.ButtonId.UserTitleClose:
                    selectButton_ = UIProfile.ButtonId.UserTitleClose;
                    // The close sound differs by mode; the actual close logic runs in update's
                    // Wait step.
                    if (editMode_)  { GameManager.playSe(GameManager.eSeType.SeType_StartNormal); }
                    else            { GameManager.playSe(GameManager.eSeType.SeType_Cancel);      }
                    break;
    
                case UIProfile.ButtonId.UserTitlePlate:
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                    // iUserValue_ carries the id_ given to the plate's button in
                    // createUserTitlePanelObject.
                    m_selectTitleNo = pParam.iUserValue_;
                    setActiveTouchPlate(false);
                    step_ = eStep.TitleDialogInit;
                    break;
    
                case UIProfile.ButtonId.UserTitleNonSelect:
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                    // Clears the choice, so closing then sends title ID 0; the focus mark of the
                    // old choice is hidden.
                    m_selectOldInfo = m_selectNowInfo;
                    m_selectNowInfo = null;
                    updateFocusIcon();
                    break;
                }
            }
            // システムボタン
            else if (pParam.iId_ == 1)
            {
                switch ((eButtonSystemLocalId)pParam.iLocalId_)
                {
                case eButtonSystemLocalId.Back:
                    selectButton_ = UIProfile.ButtonId.UserTitleClose;
                    if (editMode_)  { GameManager.playSe(GameManager.eSeType.SeType_StartNormal); }
                    else            { GameManager.playSe(GameManager.eSeType.SeType_Cancel);      }
                    // Back acts like the close button and returns true, so the message is not
                    // passed on.
                    return true;
                }
            }
        }
        return base.sendButtonMessage(pParam);
    }

    /**
     * @brief   メッセージ受信
     * @param   message     メッセージ
     * @param   args        引数
     * @retval  null以外    処理を止める
     */
    public override object messageCallback(object message, object[] args)
    {
        // Adds no messages of its own and forwards everything to the base class.
        return base.messageCallback(message, args);
    }

    /**
     * @brief   称号一覧Info作成
     */
    private void createUserTitlePanelInfoList()
    {
        int idCounter = 0;
        // Without profile data or a title list the info list stays empty, and the panel, crown and
        // scroll steps then work on zero entries.
        if ((profileData_ == null) || (profileData_.titleList == null))
        {
            return;
        }
    
        // 称号一覧作成
        for (int i = 0; i < profileData_.titleList.Count; i++)
        {
            UserTitlePanelInfo info = new UserTitlePanelInfo();
            info.panelObject_ = null;
            // prio_ follows insertion order, so the sort below keeps the server's order.
            info.prio_ = idCounter++;
            info.title_ = profileData_.titleList[i];
            userTitlePanelInfoList_.Add(info);
        }
    
        // 優先順位でソート
        userTitlePanelInfoList_.Sort((a, b) => a.prio_ - b.prio_);
    }
    
    /**
     * @brief   現在選択称号ID取得
     * @retval  ID
     */
    private ulong getSelectTitleId()
    {
        // No choice yields 0, which is also what is sent to clear the title.
        if (m_selectNowInfo == null)
        {
            return 0ul;
        }
        return m_selectNowInfo.title_.title_id;
    }
    
    /**
     * @brief   選択権限有無
     * @retval  true    権限可
     */
    private bool isValidSelectTitle(UserTitlePanelInfo info)
    {
        // A null info, meaning no title chosen, counts as allowed. GET is allowed when valid_time
        // is 0 or the timer still has seconds left for the title; NONE, TIMEOVER and unknown
        // states are refused.
        if (info != null)
        {
            switch (info.title_.state)
            {
            case (int)INetReqMenus_getProfileData.TITLE_STATE.NONE:
            default:
                return false;
    
            case (int)INetReqMenus_getProfileData.TITLE_STATE.GET:
                if (info.title_.valid_time == 0L) { return true; }
                if (userTitleTimer_.getRemainTotalSeconds(info.title_.title_id) > 0L)
                {
                    return true;
                }
                return false;
    
            case (int)INetReqMenus_getProfileData.TITLE_STATE.TIMEOVER:
                return false;
            }
        }
        return true;
    }
    
    /**
     * @brief   タッチ有効設定
     * @param   flag    有効
     */
    private void setActiveTouchPlate(bool flag)
    {
        // The non-select button exists only in edit mode, so only that mode toggles it; the close
        // button and every plate are toggled in both modes.
        if (editMode_)
        {
            getManageGameObject((int)EUiObject.ButtonNonSelect).GetComponent<UIButton>().enabled = flag;
            getManageGameObject((int)EUiObject.ButtonNonSelect).GetComponent<UIButtonMessage>().enabled = flag;
        }
    
        getManageGameObject((int)EUiObject.ButtonClose).GetComponent<UIButton>().enabled = flag;
        getManageGameObject((int)EUiObject.ButtonClose).GetComponent<UIButtonMessage>().enabled = flag;
    
        foreach (var info in userTitlePanelInfoList_)
        {
            if (info.panelObject_ != null)
            {
                info.panelObject_.getManageGameObject((int)EUiPanelObject.Button).GetComponent<UIButton>().enabled = flag;
                info.panelObject_.getManageGameObject((int)EUiPanelObject.Button).GetComponent<UIButtonMessage>().enabled = flag;
            }
        }
    }
    
    /**
     * @brief   フォーカスアイコンのアクティブ更新
     */
    private void updateFocusIcon()
    {
        // Both infos must have panels, so this works only after createUserTitlePanelObject has
        // run; hiding the old mark first lets reselecting the same title leave it visible.
        if (m_selectOldInfo != null)
        {
            m_selectOldInfo.panelObject_.getManageGameObject((int)EUiPanelObject.Focus).SetActive(false);
        }
        if (m_selectNowInfo != null)
        {
            m_selectNowInfo.panelObject_.getManageGameObject((int)EUiPanelObject.Focus).SetActive(true);
        }
    }
    
    /**
     * @brief   称号一覧パネルオブジェクト作成
     */
    private void createUserTitlePanelObject()
    {
        int cnt = 0;
        UnityEngine.Vector3 pos = getManageGameObject((int)EUiObject.Panel).transform.localPosition;
        // The panel template is switched on while it is cloned and switched off again at the end,
        // so only the clones stay visible.
        getManageGameObject((int)EUiObject.Panel).SetActive(true);
    
        m_selectNowInfo = null;
        m_selectOldInfo = null;
    
        // 称号一覧のオブジェクト作成
        foreach (var info in userTitlePanelInfoList_)
        {
            // Each clone is named by its index and initialized at once, so its managed objects can
            // be set up in the same pass.
            info.panelObject_ = getManageObject((int)EUiObject.Panel, "panel_" + cnt);
            Base2DObject obj = info.panelObject_;
            initializeImmediate(addObject(obj, obj.getRootGameObject()));
    
            obj.getGameObject().transform.parent        = getManageGameObject((int)EUiObject.Grid).transform;
            // Each clone starts one unit lower than the one before; the grid lays them out
            // afterwards.
            obj.getGameObject().transform.localPosition = new UnityEngine.Vector3(pos.x, pos.y - cnt, pos.z);
            activeControll_.AddObject(obj.getGameObject(), null, 10000);
    
            obj.setupManageObjects(szUiPanelObjectName);
    
            // id_ is set here, after the panel exists, and the same value goes to the panel's
            // button.
            info.id_ = cnt;
    
            // 選択ボタンにIDを渡す(称号一覧の何番目か)
            obj.getManageGameObject((int)EUiPanelObject.Button).GetComponent<UIButtonMessage>().SetValue(info.id_);
    
            // 現在のユーザータイトル選択
            if ((titleInfo_ != null) && (titleInfo_.title_id == info.title_.title_id))
            {
                // Only the user's current title keeps its focus mark active; every other panel
                // hides it.
                m_selectNowInfo = info;
            }
            else
            {
                obj.getManageGameObject((int)EUiPanelObject.Focus).SetActive(false);
            }
    
            // Owned titles use one name format and show their expiry date or an unlimited label;
            // missing, expired and unknown states use the other name format with their own period
            // text.
            switch (info.title_.state)
            {
            case (int)INetReqMenus_getProfileData.TITLE_STATE.NONE:
            default:
                obj.getManageGameObject((int)EUiPanelObject.LabelName).GetComponent<UILabel>().text =
                    SystemManager.getMessageManager().getFormatMessage(
                        EResourceMessage.START_AUTO, 751, info.title_.title_name);
                obj.getManageGameObject((int)EUiPanelObject.LabelPeriod).GetComponent<UILabel>().text =
                    GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TITLE_LIST_GET_NONE);
                break;
    
            case (int)INetReqMenus_getProfileData.TITLE_STATE.GET:
                obj.getManageGameObject((int)EUiPanelObject.LabelName).GetComponent<UILabel>().text =
                    SystemManager.getMessageManager().getFormatMessage(
                        EResourceMessage.START_AUTO, 750, info.title_.title_name);
                if (info.title_.valid_date != null)
                {
                    obj.getManageGameObject((int)EUiPanelObject.LabelPeriod).GetComponent<UILabel>().text =
                        SystemManager.getMessageManager().getFormatMessage(
                            EResourceMessage.START_AUTO, 740, info.title_.valid_date);
                }
                else
                {
                    obj.getManageGameObject((int)EUiPanelObject.LabelPeriod).GetComponent<UILabel>().text =
                        GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TITLE_LIST_NON_LIMITED);
                }
                break;
    
            case (int)INetReqMenus_getProfileData.TITLE_STATE.TIMEOVER:
                obj.getManageGameObject((int)EUiPanelObject.LabelName).GetComponent<UILabel>().text =
                    SystemManager.getMessageManager().getFormatMessage(
                        EResourceMessage.START_AUTO, 751, info.title_.title_name);
                obj.getManageGameObject((int)EUiPanelObject.LabelPeriod).GetComponent<UILabel>().text =
                    GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TITLE_TIME_OVER);
                break;
            }
    
            obj.getManageGameObject((int)EUiPanelObject.NewTag).SetActive(info.title_.new_flag);
    
            ++cnt;
        }
    
        // 項目生成で登録し直すので再登録
        getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().ResetPosition();
        // Raising repositionNow and clearing the flag makes the grid's next layout run
        // OnReposition once more.
        getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>().repositionNow = true;
        gridReposition_ = false;
    
        // 表示終了
        getManageGameObject((int)EUiObject.Panel).SetActive(false);
    }
    
    /**
     * @brief   称号一覧パネルオブジェクトのデータ反映
     */
    private void setTitlePanelObject()
    {
        // Grey applied to the base of every panel that fails isValidSelectTitle.
        UnityEngine.Color now = new UnityEngine.Color(0.5f, 0.5f, 0.5f);
    
        // Counts of selectable titles per rank, with slot r-1 for rank r; any rank outside 1 to 4
        // is counted and drawn as rank 1.
        int[] crownCntArray = new int[4];
        bool valid = false;
    
        // 称号一覧の各項目に反映
        foreach (var info in userTitlePanelInfoList_)
        {
            // isValidSelectTitle is taken once per panel and drives the crown counts, the dimming
            // and, later, the dialog buttons.
            UIButton btn = info.panelObject_.getManageGameObject((int)EUiPanelObject.Button).GetComponent<UIButton>();
    
            // 選択可否
            valid = isValidSelectTitle(info);
    
            // 称号アイコンの反映
            info.panelObject_.getManageGameObject((int)EUiPanelObject.TexIcon).GetComponent<UITexture>().mainTexture =
                ResourceManager.getTexture(Common.GlobalWork.GetDegreeTitleIconResId(info.title_.title_rank));
    
            // ボタンの反映
            switch (info.title_.title_rank)
            {
            case 1:
            default:
                btn.normalSprite = "degree_select_button_1";
                Utility.setSpriteNo(info.panelObject_.getManageGameObject(
                    (int)EUiPanelObject.Base), "degree_select_button_1");
                if (valid) { ++crownCntArray[0]; }
                break;
                
            case 2:
                btn.normalSprite ="degree_select_button_2";
                Utility.setSpriteNo(info.panelObject_.getManageGameObject(
                    (int)EUiPanelObject.Base), "degree_select_button_2");
                if (valid) { ++crownCntArray[1]; }
                break;
                
            case 3:
                btn.normalSprite = "degree_select_button_3";
                Utility.setSpriteNo(info.panelObject_.getManageGameObject(
                    (int)EUiPanelObject.Base), "degree_select_button_3");
                if (valid) { ++crownCntArray[2]; }
                break;
                
            case 4:
                btn.normalSprite = "degree_select_button_4";
                Utility.setSpriteNo(info.panelObject_.getManageGameObject(
                    (int)EUiPanelObject.Base), "degree_select_button_4");
                if (valid) { ++crownCntArray[3]; }
                break;
            }
    
            // 使用不可に応じた配色モーフィング
            if (!valid)
            {
                // Dimming multiplies the red, green and blue of the normal, hover, pressed and
                // disabled colors by 0.5, so a color of 0.8 becomes 0.4.
                Utility.setColorGameObject(info.panelObject_.getManageGameObject(
                    (int)EUiPanelObject.Base), now);
                UnityEngine.Color c = btn.defaultColor;
                c.r *= 0.5f; c.g *= 0.5f; c.b *= 0.5f;
                btn.defaultColor = c;
                btn.hover.r *= 0.5f; btn.hover.g *= 0.5f; btn.hover.b *= 0.5f;
                btn.pressed.r *= 0.5f; btn.pressed.g *= 0.5f; btn.pressed.b *= 0.5f;
                btn.disabledColor.r *= 0.5f; btn.disabledColor.g *= 0.5f; btn.disabledColor.b *= 0.5f;
            }
        }
    
        getManageGameObject((int)EUiObject.Crown_1).GetComponent<UILabel>().text =
            crownCntArray[0].ToString();
        getManageGameObject((int)EUiObject.Crown_2).GetComponent<UILabel>().text =
            crownCntArray[1].ToString();
        getManageGameObject((int)EUiObject.Crown_3).GetComponent<UILabel>().text =
            crownCntArray[2].ToString();
        getManageGameObject((int)EUiObject.Crown_4).GetComponent<UILabel>().text =
            crownCntArray[3].ToString();
        getManageGameObject((int)EUiObject.Crown_A).GetComponent<UILabel>().text =
            (crownCntArray[0] +
             crownCntArray[1] +
             crownCntArray[2] +
             crownCntArray[3]).ToString();
    }
}
