/*
 * Drives the arena confirmation panel. It shows the chosen opponent's level, name, rank or ranking
 * bonus, wins and leader bust-up image beside a horizontally scrolled strip of ten party boards
 * with matching lamps. From there the player can switch party, edit it, inspect units, go back or
 * start the battle. update() runs the eStep state machine and repeats within one frame while the
 * step keeps changing, so each Init step chains straight into its follow-up step.
 * sendButtonMessage and messageCallback only record a choice in m_SelectButton or set flags; the
 * Wait step applies the choice through ButtonAction, and the selected party is written to deck_no
 * on the cached player data. initialize() must run first, because it fetches the ranking flag,
 * timer, equipment list and opponent that PickUseUi and the first LoadInit step read.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class objectArenaMenuConfirm : Base2DObject
{
    /// <summary>
    /// Members are used as indexes into getManageGameObject after
    /// setupManageObjects(szUiObjectName), so their order must stay aligned one to one with that
    /// array (28 names, Max = 28); a new member needs a name at the same position.
    /// </summary>
    private enum EUiObject
    {
        UnitTexture = 0,
        UnitButton,
        Level,
        Name,
        Rank,
        Win,
        RankBonusTitle,
        RankBonus,
        Lamp0,
        Lamp1,
        Lamp2,
        Lamp3,
        Lamp4,
        Lamp5,
        Lamp6,
        Lamp7,
        Lamp8,
        Lamp9,
        Scroll,
        TitleLabel,
        TitleAnim,
        ObjAnim,
        Grid,
        BoardObj,
        EventLabel,
        TimeLabel,
        PartyEditText,
        GoText,
        Max,
    }

    /// <summary>
    /// Local ids of the buttons in button group 18 as sendButtonMessage receives them. Back starts
    /// at 8, so local id 16 is Start. The names mirror eSelectButton, which starts at 0, so
    /// sendButtonMessage maps them case by case rather than by value.
    /// </summary>
    private enum eButtonLocalId
    {
        Back = 8,
        ArrowLeft,
        ArrowRight,
        Unit0,
        Unit1,
        Unit2,
        Unit3,
        PartyEdit,
        Start,

        EnemyLeader,

        None,
    }

    /// <summary>
    /// Pending choice kept in m_SelectButton between the input handlers and ButtonAction; None
    /// means there is nothing to apply.
    /// </summary>
    private enum eSelectButton
    {
        Back = 0,
        ArrowLeft,
        ArrowRight,
        Unit0,
        Unit1,
        Unit2,
        Unit3,
        PartyEdit,
        Start,

        EnemyLeader,

        None,
    }

    /// <summary>
    /// Steps of the update() state machine. Most come in pairs: the Init step does one-off setup
    /// and moves on in the same frame, and the following step polls until its condition holds.
    /// </summary>
    private enum eStep
    {
        LoadInit = 0,
        Load,
        ScrollInit,
        Scroll,
        InInit,
        In,
        WaitInit,
        Wait,
        OutInit,
        Out,
        PartyEditInit,
        PartyEdit,
        DecideInit,
        Decide,
        BackInit,
        Back,
        DialogInit,
        Dialog,
        RankingEndDialogInit,
        RankingEndDialog,
        RankingStartDialogInit,
        RankingStartDialog,
        RaidStartDialogInit,
        RaidStartDialog,
        TicketUseDialogInit,
        TicketUseDialog,
        
        End,
    }

    /// <summary>
    /// Component references filled once by PickUseUi and then read by WriteInit, the animation
    /// helpers, the lamp updates and the scroll handling.
    /// </summary>
    private struct UseUi
    {
        public UITexture      UnitTexture;
        public UILabel        Level;
        public UILabel        Name;
        public UILabel        Rank;
        public UILabel        Win;
        public UILabel        RankBonusTitle;
        public UILabel        RankBonus;
        public UIScrollView   ScrollView;
        public UIGrid         Grid;
        public UIScrollStop   ScrollStop;
        public UILabel        Title;
        public Animation      TitleAnim;
        public Animation      ObjAnim;
        public GameObject[]   Lamps;
    }

    /// <summary>
    /// Number of party boards, lamps and scroll positions; CreateBoard, PickUseUi and the Load step
    /// all depend on this same count.
    /// </summary>
    private const int NUM_PARTY = 10;
    public int GetNumParty() { return NUM_PARTY; }

    private eStep        m_Step           = eStep.LoadInit;
    private eSelectButton m_SelectButton   = eSelectButton.None;
    private UseUi        m_UseUi;
    /// <summary>
    /// Indexed by party id, so m_Boards[getPartyId()] is the board of the currently selected party.
    /// </summary>
    private BoardInfo[]  m_Boards;
    /// <summary>
    /// Set when the battle is to start; isOut() combines it with m_bBack to send the Wait step to
    /// OutInit.
    /// </summary>
    private bool         m_bOut            = false;
    private bool         m_bBack           = false;
    /// <summary>
    /// Fetched in initialize and read without null checks by the Get* helpers, LoadImage,
    /// ChangeTexture, the Decide step and ButtonAction, so it must be set before LoadInit runs.
    /// </summary>
    private INetReqKenkas_getOpponentData.SOpponent m_EnemyInfo       = null;

    /// <summary>
    /// Party id from the previous Wait pass; the starting value of -1 makes the first LampUpdate()
    /// call redraw the lamps.
    /// </summary>
    private int          m_PrevPartyId         = -1;
    /// <summary>
    /// Makes the Out step open party edit instead of going back or deciding; cleared when party
    /// edit ends.
    /// </summary>
    private bool         m_bPartyEdit          = false;
    /// <summary>
    /// Tells the back path whether a request must be sent. BackInit ORs it with the party-changed
    /// test and CreateBackNet overwrites it.
    /// </summary>
    private bool         m_bChangeParty        = false;
    /// <summary>
    /// Party id at the moment the panel opened; BackInit compares the scroll position against it.
    /// </summary>
    private int          m_BeginPartyId        = -1;
    /// <summary>
    /// Camera found above this object; it is hidden while party edit or the battle request runs and
    /// shown again when either ends or is canceled.
    /// </summary>
    private GameObject             cameraObject_             = null;
    private INetReqKenkas_getBattleData m_BattleNet            = null;
    private INetReqQuests_setPlayerBattleData m_BackNet                = null;
    /// <summary>
    /// Filled on the first getPlayerData call; getPartyId and setPartyId both go through this
    /// object.
    /// </summary>
    private INetReqMypages_getSyncMypageData.SPlayerData playerDataCache_ = null;
    /// <summary>
    /// Warning dialog made by the Start button. Its result drives the Dialog step, and
    /// messageCallback forwards the messages it does not handle to it.
    /// </summary>
    private objectWarningDialog m_WarningDialog      = null;
    /// <summary>
    /// Resource id of the opponent leader texture; set to 0 by ReleaseImage.
    /// </summary>
    private uint                m_UnitTextureId      = 0;

    /// <summary>
    /// Scroll behaviour values handed to UIScrollStop in initialize.
    /// </summary>
    private const float MOMENTUM_AMOUNT = 60.0f;
    private const int SCROLL_SPRING_STRENGTH = 18;
    private const float SCROLL_STOP_SPEED = 8.0f;

    /// <summary>
    /// Set by the Close message or by a dialog result that leaves the screen. Wait then goes
    /// straight to OutInit, and Out goes to End.
    /// </summary>
    private bool  m_bForceClose            = false;

    /// <summary>
    /// Set by OnReposition once the grid has laid out the boards; the Scroll step waits for it.
    /// </summary>
    private bool m_bGridEndReposition = false;

    /// <summary>
    /// Attached in initialize to the opponent button, with eMessagePress values as its tap and
    /// long-press callbacks.
    /// </summary>
    private LongPressInputController longPress_ = null;

    private bool m_bRankingFlag = false; //ランキング開催中のフラグ

    /// <summary>
    /// Mediators of the one-button notice dialogs. m_rankingStartDialog is also reused for the raid
    /// notice and the ticket notice.
    /// </summary>
    private CommonDialog.Mediator m_rankingEndDialog = null;
    private CommonDialog.Mediator m_rankingStartDialog = null;
    private ArenaMenuTimer m_arenaMenuTimer = null;
    /// <summary>
    /// Equipment keyed by sequence id; getSEquip uses it to turn a party member's equip ids into
    /// data.
    /// </summary>
    private Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> equipList_;

    /// <summary>
    /// Callback values given to LongPressInputController; messageCallback treats both alike and
    /// selects EnemyLeader.
    /// </summary>
    public enum eMessagePress
    {
      OnTap,
      OnLongPress
    }

    // ------------------------------------------------------------
    // public

    public override void initialize()
    {
        base.initialize();

        // The timer is read by the Start branch of ButtonAction to compare the remaining seconds
        // before the ranking starts or ends.
        m_arenaMenuTimer = (ArenaMenuTimer)sendMessageScreen(screenMyPage.eReceiveMessage.GetArenaMenuTimer);

        // The screen answers IsRanking with an int: 1 selects ranking mode, and any other value
        // selects normal arena mode.
        if((int)sendMessageScreen(screenMyPage.eReceiveMessage.IsRanking) == 1) {
            m_bRankingFlag = true;
        } else {
            m_bRankingFlag = false;
        }

        equipList_ = sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList) as Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>;

        // The GameObject of the first Camera found up the hierarchy; BeginPartyEdit and DecideInit
        // switch it off.
        cameraObject_ = NGUITools.FindInParents<Camera>(getGameObject()).gameObject;

        // Order matters here: m_bRankingFlag is already set, which PickUseUi needs to choose the
        // rank labels, and the managed objects must exist before PickUseUi and StopBeginAnim read
        // them.
        setupManageObjects(szUiObjectName);
        PickUseUi();
        // アニメーションの初期化
        StopBeginAnim();

        // Stays hidden until ScrollInit, when the boards and the texture have loaded.
        setActiveFlag(false);
        m_SelectButton = eSelectButton.None;

        // Kept so BackInit can tell whether the player moved to another party.
        m_BeginPartyId      = getPartyId();

        m_EnemyInfo = sendMessageScreen(screenArenaMenu.eReceiveMessage.GetEnemyInfo) as INetReqKenkas_getOpponentData.SOpponent;

        // Scroll tuning is applied before InInit first warps the scroll view.
        m_UseUi.ScrollStop.m_StopSpeed = SCROLL_STOP_SPEED;
        m_UseUi.ScrollStop.SetSpringStrength(SCROLL_SPRING_STRENGTH);
        m_UseUi.ScrollStop.SetMomentumAmount(MOMENTUM_AMOUNT);

        longPress_ = new LongPressInputController();
        longPress_.SetTapCallback(eMessagePress.OnTap);
        longPress_.SetLongPressCallback(eMessagePress.OnLongPress);
        // getManageGameObject(1) is EUiObject.UnitButton, the opponent button.
        addObject(longPress_ , getManageGameObject(1));

        getManageGameObject((int)EUiObject.PartyEditText).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.QUEST_CONFIRM_PARTY_EDIT);
        getManageGameObject((int)EUiObject.GoText).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.ARENA_MENU_CONFIRM_START_BUTTON);

        m_Step = eStep.LoadInit;
    }

    public override void _initialize()
    {
        base._initialize();
    }

    /// <summary>
    /// Handles three kinds of message in turn: a long press on a unit icon, either eMessagePress
    /// value, and the arena screen's Close and IsClose. Anything else is passed to the warning
    /// dialog if one exists, and null is returned otherwise.
    /// </summary>
    public override object messageCallback(object message, object[] args)
    {
      if (message is UnitIcon.eMessage)
      {
        switch ((UnitIcon.eMessage)message)
        {
            case UnitIcon.eMessage.OnLongPress:
            {
              // A failed type check logs and breaks out of the switch, so the message falls
              // through to the checks below and ends at the warning dialog or null.
              if (false == Utility.typeCheck(args, new Type[] { typeof(long), typeof(ulong) } ))
              {
                DebugLog.PrintError("argument error");
                break;
              }

              long unit_seq_id = (long)args[0];
              // The unit comes from the screen's unit list and its equipment from the currently
              // selected party's deck; getSUnit returns null when the id is not found.
              INetReqMypages_getAsyncMypageData.SUnit unit_data = getSUnit(unit_seq_id);
              INetReqMypages_getAsyncMypageData.SEquip[] equip_data = getSEquip(getPartyId(), unit_seq_id);

              sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, screenMyPage.CreateInfoCharacterParam.Create(unit_data, equip_data, false, false));
              GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
              return null;
            }
        }
      }

      if (message is objectArenaMenuConfirm.eMessagePress)
      {
        // Only records the choice. update clears m_SelectButton after each pass, so ButtonAction
        // applies it only if the next pass is a Wait pass.
        m_SelectButton = eSelectButton.EnemyLeader;
        return null;
      }
      else if (message is screenArenaMenu.eSendMessage)
      {
          switch ((screenArenaMenu.eSendMessage)message)
          {
              case screenArenaMenu.eSendMessage.Close:
                  // Acted on by the Wait and Out steps; in other steps the flag stays set until
                  // the machine reaches one of them.
                  m_bForceClose = true;
                  return null;
              case screenArenaMenu.eSendMessage.IsClose:
                  // Reports true once the machine has reached End.
                  return (m_Step == eStep.End);
          }
      }

      if (null == m_WarningDialog) { return null; }
      return m_WarningDialog.messageCallback(message, args);
    }


    /// <summary>
    /// Hooked to UIGrid.onReposition in ScrollInit. The flag is set once and never cleared here, so
    /// the Scroll step waits only the first time.
    /// </summary>
    void OnReposition()
    {
        // 並び終わったら
        if (m_bGridEndReposition == false)
        {
            m_bGridEndReposition = true;
        }
    }

    /// <summary>
    /// Each pass runs the case for the current step. The do-while repeats while a pass changed the
    /// step, so WaitInit reaches Wait in the same frame, and a Wait pass that chooses OutInit
    /// starts the out animation at once. A polling step that leaves the step unchanged ends the
    /// loop for this frame.
    /// </summary>
    public override void update()
    {
        base.update();

        eStep lastStep;
        do
        {
            lastStep = m_Step;
            switch (m_Step)
            {
                case eStep.LoadInit:
                    // Boards are created and the opponent texture requested together; Load then
                    // waits for both.
                    CreateBoard();
                    LoadImage();
                    m_Step = eStep.Load;
                    break;

                case eStep.Load:
                    // Index 22 is EUiObject.Grid. The step waits until all ten boards sit under it
                    // and the texture has loaded.
                    GameObject obj = getManageGameObject(22);
                    if (obj.transform.childCount < NUM_PARTY) { break; }
                    if (!IsLoadedImage()) { break; }
                    m_Step = eStep.ScrollInit;
                    break;

                case eStep.ScrollInit:
                    // ランプの位置修正
                    LampUpdate(getPartyId());

                    // ひとまず画面外へ飛ばす
                    Vector3 left = new Vector3(10000,0,0);
                    // The shift of +10000 here and -10000 in Scroll returns the panel to its exact
                    // starting spot, so the grid can lay out while active but off screen.
                    getRootGameObject().transform.localPosition += left;
                    
                    setActiveFlag(true); 
                    // repositionNow asks the grid to lay out the boards, and the grid reports
                    // completion through OnReposition.
                    m_UseUi.Grid.onReposition = OnReposition;
                    m_UseUi.Grid.repositionNow = true;
                    m_Step = eStep.Scroll;
                    break;

                case eStep.Scroll:
                    // 並びが完了したらスクロール停止アニメーションを始める
                    if (m_bGridEndReposition == false) { break; }

                    // 戻す
                    Vector3 right = new Vector3(-10000,0,0);
                    getRootGameObject().transform.localPosition += right;
                    
                    m_Step = eStep.InInit;
                    break;

                // Re-entered after party edit and after a canceled battle or back request, so
                // labels, texture, scroll position and the in animation are refreshed each time.
                case eStep.InInit:
                    WriteInit();
                    // 敵画像
                    ChangeTexture();
                    PlayInAnim();

                    // SCROLL_SPRING_STRENGTH is 18, the same value as EUiObject.Scroll, so this
                    // resets the scroll view object's local position before the warp below.
                    getManageGameObject(SCROLL_SPRING_STRENGTH).transform.localPosition = Vector3.zero;

                    DebugLog.Print(getPartyId());
                    // Jumps the scroll view straight to the selected party's board, without
                    // interpolation.
                    m_UseUi.ScrollStop.WarpNoInterpolation(getPartyId());
                    communicatingScreenManager.endForceCommunicating();
                    m_Step = eStep.In;
                    break;

                case eStep.In:
                    // Both the title animation and the object animation must have stopped.
                    if (false == isEndInOutAnim()) { break; }
                    m_Step = eStep.WaitInit;
                    break;

                case eStep.WaitInit:
                    m_Step = eStep.Wait;
                    break;

                // Idle step run every frame: copy the scroll position into deck_no, redraw the
                // lamps if the position changed, apply any recorded button, and leave when isOut()
                // holds.
                case eStep.Wait:
                    if(m_bForceClose == true) {
                        m_Step = eStep.OutInit;
                        break;
                    }
                    {
                        // Id変更
                        int partyId = m_UseUi.ScrollStop.GetNowObjectIdCalc();
                        if (partyId != getPartyId())
                        {
                            setPartyId(partyId);
                        }
                    }

                    // ランプの位置
                    LampUpdate();

                    ButtonAction();
                    // Also covers the Start path. ButtonAction sets DecideInit together with
                    // m_bOut, and this replaces it with OutInit, so the out animation plays first
                    // and Out then chooses DecideInit.
                    if (isOut()) 
                    {
                        m_Step = eStep.OutInit;
                    }
                    // Stored after LampUpdate(), so the next pass redraws the lamps only when the
                    // scroll index differs.
                    m_PrevPartyId = getPartyId();
                    break;

                case eStep.OutInit:
                    PlayOutAnim();
                    m_Step = eStep.Out;
                    break;

                // Destination priority: forced close first, then party edit, then back, and
                // otherwise the battle request.
                case eStep.Out:
                    if (false == isEndInOutAnim()) { break; }
                    if (m_bForceClose == true) {
                        m_Step = eStep.End;
                    } else if (m_bPartyEdit) {
                        m_Step = eStep.PartyEditInit;
                    } else if (m_bBack) {
                        m_Step = eStep.BackInit;
                    } else {
                        m_Step = eStep.DecideInit;
                    }
                    break;

                case eStep.PartyEditInit:
                    BeginPartyEdit();
                    m_Step = eStep.PartyEdit;
                    break;

                // Polls the screen each frame until the party edit view reports that it is closed.
                case eStep.PartyEdit:
                    UpdatePartyEdit();
                    if (isEndPartyEdit() == false) { break; }
                    // EndPartyEdit rebuilds every board's party before InInit shows the boards
                    // again.
                    EndPartyEdit();
                    m_bPartyEdit = false;
                    m_Step = eStep.InInit;
                    break;

                case eStep.DecideInit:
                    // The camera is hidden and a communicating display started while the battle
                    // data request runs.
                    cameraObject_.SetActive( false );
                    communicatingScreenManager.beginCommunicating( false );
                    CreateBattleNet();
                    m_Step = eStep.Decide;
                    break;

                case eStep.Decide:
                    if (m_BattleNet.isEnd() == false) { break; }
                    // On cancel the panel is shown again: the in animation replays, m_bOut is
                    // cleared so Wait does not leave at once, and shortcuts are re-enabled.
                    if (m_BattleNet.isCanceled()) {
                        m_Step = eStep.InInit;
                        m_bOut = false;
                        cameraObject_.SetActive(true);
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable, 0);
                        break;
                    }
                    // On success the opponent's nickname is kept for the result menu, the decided
                    // battle data goes to GameManager, and the screen switches to the arena game
                    // category.
                    GameManager.SetArenaResultDataMenu(new GameManager.ArenaResultDataMenu(m_EnemyInfo.nickname));

                    sendMessageScreen(screenArenaMenu.eReceiveMessage.UpdatePlayerBattleData);
                    
                    GameManager.SetDecideArena(m_BattleNet._data);
                    sendMessageScreen(screenArenaMenu.eReceiveMessage.GameStart);
                    sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.GameArena);
                    m_Step = eStep.End;
                    break;

                case eStep.BackInit:
                    // Stays true if it was already true, for example after a canceled back
                    // request; otherwise it turns true when the scroll position differs from the
                    // opening party. Example: opened on party 2 and now on 5 takes the request
                    // path; opened on 2 and still on 2 goes straight to Back without a request.
                    m_bChangeParty |= (m_BeginPartyId != m_UseUi.ScrollStop.GetNowObjectIdCalc());
                    if (m_bChangeParty == false) {
                        m_Step = eStep.Back;
                        break;
                    }
                    // Shortcuts are backed up and disabled and the indicator is shown while the
                    // request runs. CreateBackNet clears m_bChangeParty when the arena screen has
                    // no pending battle data, and the check below then undoes both at once.
                    sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
                    sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
                    // ロード表示
                    VisibleLoadHawk(true);
                    CreateBackNet();
                    if (m_bChangeParty == false) {
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable, 0);
                        // ロード非表示
                        VisibleLoadHawk(false);
                    }
                    m_Step = eStep.Back;
                    break;

                case eStep.Back:
                    // No request to wait for, so the panel returns to the previous category
                    // directly.
                    if (m_bChangeParty == false) {
                        sendMessageScreen(screenArenaMenu.eReceiveMessage.PrevCategory);
                        m_Step = eStep.End;
                        break;
                    }
                    if (m_BackNet.isEnd() == false) { break; }
                    // On cancel the panel is shown again with m_bBack cleared. m_bChangeParty
                    // stays true, so the next back press sends the request again.
                    if (m_BackNet.isCanceled()) {
                        m_Step = eStep.InInit;
                        m_bBack = false;
                        cameraObject_.SetActive(true);
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable, 0);
                        // ロード非表示
                        VisibleLoadHawk(false);
                        break;
                    }
                    
                    // After a successful request the screen is told to update its player battle
                    // data before the panel leaves.
                    sendMessageScreen(screenArenaMenu.eReceiveMessage.UpdatePlayerBattleData);

                    sendMessageScreen(screenArenaMenu.eReceiveMessage.PrevCategory);

                    sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable, 0);
                    // ロード非表示
                    VisibleLoadHawk(false);

                    m_Step = eStep.End;
                    break;

                case eStep.DialogInit:
                    m_Step = eStep.Dialog;
                    break;

                // Back and GoPartyEdit return to Wait. The Go* results switch the My Page category
                // and close this panel through OutInit with m_bForceClose set.
                case eStep.Dialog:
                    if (isEndWarningDialog() == false) { break; }
                    switch(m_WarningDialog.GetResult()) {
                    case objectWarningDialog.eResult.Back:
                      m_Step = eStep.WaitInit;
                      break;
                    case objectWarningDialog.eResult.GoHome:
                      sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);
                      m_Step = eStep.OutInit;
                      m_bForceClose = true;
                      break;
                    case objectWarningDialog.eResult.GoShop:
                      sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Shop);
                      m_Step = eStep.OutInit;
                      m_bForceClose = true;
                      break;
                    case objectWarningDialog.eResult.GoUnit:
                      sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit);
                      m_Step = eStep.OutInit;
                      m_bForceClose = true;
                      break;
                    // GoItem and GoEquip both open the Pub category and differ only in the extra
                    // argument sent with it.
                    case objectWarningDialog.eResult.GoItem:
                      sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 3);
                      m_Step = eStep.OutInit;
                      m_bForceClose = true;
                      break;
                    case objectWarningDialog.eResult.GoEquip:
                      sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 4);
                      m_Step = eStep.OutInit;
                      m_bForceClose = true;
                      break;
                    case objectWarningDialog.eResult.GoPartyEdit:
                      m_Step = eStep.WaitInit;
                      m_SelectButton = eSelectButton.None;
                      break;
                    case objectWarningDialog.eResult.Error:
                      m_SelectButton = eSelectButton.Back;
                      m_Step = eStep.WaitInit;
                      break;
                    }
                    break;

                case eStep.RankingEndDialogInit:
                  {
                      // One-button notice with the layout shared by the other notice steps: a red
                      // button, a toned-down background, and back mapped to button 0.
                      CommonDialog dialog = new CommonDialog();
                      m_rankingEndDialog = dialog.getMediator();
                      addObject(dialog, string.Empty);

                      string oneSelectButtonText = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2);
                      string text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 473);
                      m_rankingEndDialog.setupDialog(CommonDialog.Small, text, false, false, oneSelectButtonText);
                      m_rankingEndDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
                      m_rankingEndDialog.setToneDown(true);
                      m_rankingEndDialog.setBackButton(0);

                      m_Step = eStep.RankingEndDialog;
                  }
                  break;

                case eStep.RankingEndDialog:
                    // Polled each frame; once resultFix is true the panel switches to Home and
                    // closes.
                    if(m_rankingEndDialog.resultFix == true) {
                        sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);
                        m_Step = eStep.OutInit;
                        m_bForceClose = true;
                    }
                    break;

                case eStep.RankingStartDialogInit:
                  {
                      CommonDialog dialog = new CommonDialog();
                      m_rankingStartDialog = dialog.getMediator();
                      addObject(dialog, string.Empty);

                      string oneSelectButtonText = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2);
                      string text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 474);
                      m_rankingStartDialog.setupDialog(CommonDialog.Small, text, false, false, oneSelectButtonText);
                      m_rankingStartDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
                      m_rankingStartDialog.setToneDown(true);
                      m_rankingStartDialog.setBackButton(0);

                      m_Step = eStep.RankingStartDialog;
                  }
                  break;

                case eStep.RankingStartDialog:
                  if (m_rankingStartDialog.resultFix == true) {
                      sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);
                      m_Step = eStep.OutInit;
                      m_bForceClose = true;
                  }
                  break;

                case eStep.RaidStartDialogInit:
                {
                    CommonDialog dialog = new CommonDialog();
                    // Reuses the m_rankingStartDialog field for the raid notice.
                    m_rankingStartDialog = dialog.getMediator();
                    addObject(dialog, string.Empty);

                    string oneSelectButtonText = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2);
                    string text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 695);
                    m_rankingStartDialog.setupDialog(CommonDialog.Small, text, false, false, oneSelectButtonText);
                    m_rankingStartDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
                    m_rankingStartDialog.setToneDown(true);
                    m_rankingStartDialog.setBackButton(0);

                    m_Step = eStep.RaidStartDialog;
                }
                break;

                case eStep.RaidStartDialog:
                    if (m_rankingStartDialog.resultFix == true)
                    {
                        sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);
                        m_Step = eStep.OutInit;
                        m_bForceClose = true;
                    }
                    break;

                case eStep.TicketUseDialogInit:
                  {
                      CommonDialog dialog = new CommonDialog();
                      // Reuses m_rankingStartDialog. Confirming goes straight to DecideInit with
                      // m_bOut set, without passing through Wait or the out animation.
                      m_rankingStartDialog = dialog.getMediator();
                      addObject(dialog, string.Empty);

                      string oneSelectButtonText = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2);
                      string text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 475);
                      m_rankingStartDialog.setupDialog(CommonDialog.Small, text, false, false, oneSelectButtonText);
                      m_rankingStartDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
                      m_rankingStartDialog.setToneDown(true);
                      m_rankingStartDialog.setBackButton(0);

                      m_Step = eStep.TicketUseDialog;
                  }
                  break;

                case eStep.TicketUseDialog:
                  if (m_rankingStartDialog.resultFix == true) {
                      m_Step = eStep.DecideInit;
                      m_bOut = true;
                  }
                  break;

                case eStep.End:
                    // The machine stays here; each frame hides the panel again, and IsClose
                    // reports true.
                    setActiveFlag(false);
                    break;
            }
            // Cleared after every pass, so a choice recorded while the step is not Wait is
            // dropped.
            m_SelectButton = eSelectButton.None;
        }
        while (lastStep != m_Step);
  }


    public override void prepareDraw()
    {
        base.prepareDraw();
    }

    public override void prepareProg()
    {
        base.prepareProg();
    }

    public override bool dead()
    {
        return base.dead();
    }

    public override void release()
    {
        // Also releases the opponent texture requested by LoadImage before the base release.
        setActiveFlag(false);
        ReleaseImage();
        base.release();
    }

    /// <summary>
    /// Input is passed only to the base handler while a character info view is open or the step is
    /// not Wait; this code records choices only during Wait.
    /// </summary>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        if ((int)sendMessageScreen(screenMyPage.eReceiveMessage.IsInfoCharacter) == 1) {
            return base.sendButtonMessage(pParam);
        }

        if (m_Step != eStep.Wait) { return base.sendButtonMessage(pParam); }
        // Group 18, the value of SCROLL_SPRING_STRENGTH, carries the panel's own buttons. Local
        // ids 8 to 16 map to the choices of the same name, and any other id leaves m_SelectButton
        // unchanged.
        if (pParam.iId_ == SCROLL_SPRING_STRENGTH)
        {
            switch ((eButtonLocalId)pParam.iLocalId_)
            {
                case eButtonLocalId.Back:
                    m_SelectButton = eSelectButton.Back;
                    break;
                case eButtonLocalId.ArrowLeft:
                    m_SelectButton = eSelectButton.ArrowLeft;
                    break;
                case eButtonLocalId.ArrowRight:
                    m_SelectButton = eSelectButton.ArrowRight;
                    break;
                case eButtonLocalId.Unit0:
                    m_SelectButton = eSelectButton.Unit0;
                    break;
                case eButtonLocalId.Unit1:
                    m_SelectButton = eSelectButton.Unit1;
                    break;
                case eButtonLocalId.Unit2:
                    m_SelectButton = eSelectButton.Unit2;
                    break;
                case eButtonLocalId.Unit3:
                    m_SelectButton = eSelectButton.Unit3;
                    break;
                case eButtonLocalId.PartyEdit:
                    m_SelectButton = eSelectButton.PartyEdit;
                    break;
                case eButtonLocalId.Start:
                    m_SelectButton = eSelectButton.Start;
                    break;
            }
        }
        else if (pParam.iId_ == 1)
        {
            // In system group 1, Back is consumed here and returns true after playing the cancel
            // sound; every other input still reaches the base handler.
            eButtonSystemLocalId localId = (eButtonSystemLocalId)pParam.iLocalId_;
            if (localId == eButtonSystemLocalId.Back)
            {
                GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                m_SelectButton = eSelectButton.Back;
                DebugLog.Print("backButton");
                return true;
            }
        }
        return base.sendButtonMessage(pParam);
    }

    // ------------------------------------------------------------
    // private
    private int GetLevel() { return m_EnemyInfo.lv; }
    /// <summary>
    /// Thin readers over m_EnemyInfo, with the opponent's counts cast to int for the message
    /// formatter.
    /// </summary>
    private string GetName() { return m_EnemyInfo.nickname; }
    private int GetRank() { return (int)m_EnemyInfo.rank; }
    private int GetWin() { return (int)m_EnemyInfo.win_cnt; }
    private int GetNumBattle() { return (int)m_EnemyInfo.entry_cnt; }
    private int GetRankBonus() { return (int)m_EnemyInfo.pt_bonus; }

    /// <summary>
    /// Asks the screen only once and keeps the result; later reads, and the deck_no writes made by
    /// setPartyId, act on that cached object.
    /// </summary>
    private INetReqMypages_getSyncMypageData.SPlayerData getPlayerData() {
      if (playerDataCache_ == null) {
        playerDataCache_ = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
      }
      return this.playerDataCache_;
    }

    private int getPartyId() { return getPlayerData().deck_no; }
    private void setPartyId(int partyId) { getPlayerData().deck_no = partyId; }

    /// <summary>
    /// Finds the unit in the given party's deck and returns its equipment in slot order, skipping
    /// empty slots marked -1. Example: equip ids {5, -1, 9} give the entries for 5 and 9. A null
    /// deck or a unit not in the deck gives an empty array. in_PartyId must be 0 to 9, and every
    /// non -1 id must be a key of equipList_, or the Dictionary indexer throws.
    /// </summary>
    private INetReqMypages_getAsyncMypageData.SEquip[] getSEquip(int in_PartyId, long unit_seq_id) {
      List<INetReqMypages_getAsyncMypageData.SEquip> ret = new List<INetReqMypages_getAsyncMypageData.SEquip>();
      INetReqMypages_getSyncMypageData.SPartyDeck deck = m_Boards[in_PartyId].Board.GetPartyData().deck;

      if (deck == null) { return ret.ToArray(); }

      for(int i = 0; i < deck.partyList.Count; i++) {
        if (deck.partyList[i].unit_seq_id == unit_seq_id) {
          for (int j = 0; j < deck.partyList[i].equip_seq_id.Length; j++) {
            if (deck.partyList[i].equip_seq_id[j] == -1) { continue; }
            ret.Add(equipList_[deck.partyList[i].equip_seq_id[j]]);
          }
          return ret.ToArray();
        }
      }

      return ret.ToArray();
    }

    /// <summary>
    /// Linear search of the screen's unit list by sequence id; returns null when the list is null
    /// or holds no match.
    /// </summary>
    private INetReqMypages_getAsyncMypageData.SUnit getSUnit(long unit_seq_id) {
      List<INetReqMypages_getAsyncMypageData.SUnit> unitList = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);

      if (unitList == null) { return null; }
      foreach (var data in unitList)
      {
        if (data.unit_seq_id == unit_seq_id)
        {
          return data;
        }
      }
      return null;
    }

    /// <summary>
    /// Shows or hides the indicator when the resident screen has one, and disables or enables
    /// shortcuts to match.
    /// </summary>
    private void VisibleLoadHawk(bool in_bActive)
    {
        objectIndicator pKahou_ = GameManager.getScreenResident().getIndicator();
        if (pKahou_ != null)
        {
            pKahou_.setDisp(in_bActive);
        }

        if (in_bActive)
        {
            sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
        }
        else
        {
            sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
        }
    }

    /// <summary>
    /// Starts the battle data request against the opponent. With no updated battle data on the
    /// arena screen, the deck number comes from the selected party's board; otherwise the pending
    /// deck_no and party deck list are sent. The ranking flag is passed through in both cases.
    /// </summary>
    private void CreateBattleNet()
    {
        INetReqKenkas_getOpponentData.SOpponent opponentData = (INetReqKenkas_getOpponentData.SOpponent)sendMessageScreen(screenArenaMenu.eReceiveMessage.GetEnemyInfo);

        int deckno = m_Boards[getPartyId()].Board.GetPartyData().deckNo;

        screenArenaMenu.PlayerBattleData playerData = sendMessageScreen(screenArenaMenu.eReceiveMessage.GetUpdatePlayerBattleData) as screenArenaMenu.PlayerBattleData;
        if (playerData == null)
          m_BattleNet = new INetReqKenkas_getBattleData(opponentData.player_id, deckno, null, m_bRankingFlag);
        else
          m_BattleNet = new INetReqKenkas_getBattleData(opponentData.player_id, playerData.deck_no, playerData.partyDeckList, m_bRankingFlag);
    }

    /// <summary>
    /// Sends the pending battle data only when the arena screen has some, and reports through
    /// m_bChangeParty whether it did; BackInit and Back branch on that flag.
    /// </summary>
    private void CreateBackNet()
    {
        screenArenaMenu.PlayerBattleData playerData = sendMessageScreen(screenArenaMenu.eReceiveMessage.GetUpdatePlayerBattleData) as screenArenaMenu.PlayerBattleData;

        if (playerData == null) {
          m_bChangeParty = false;
        } else {
          m_BackNet = new INetReqQuests_setPlayerBattleData(playerData.deck_no, playerData.partyDeckList, null); 
          m_bChangeParty = true;
        }
    }

    /// <summary>
    /// Hides the panel camera and opens party edit for the Arena category; isEndPartyEdit then
    /// polls for it to close.
    /// </summary>
    private void BeginPartyEdit()
    {
        cameraObject_.SetActive( false );
        sendMessageScreen(screenMyPage.eReceiveMessage.OpenPartyEdit, screenMyPage.eCategory.Arena);
    }

    /// <summary>
    /// Restores the shortcuts backed up when party edit was chosen, rebuilds every board from the
    /// edited parties and shows the camera again.
    /// </summary>
    private void EndPartyEdit()
    {
        sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);

        foreach (BoardInfo pInfo in m_Boards)
        {
            pInfo.Board.SetupParty();
        }
        cameraObject_.SetActive( true );
    }

    private void UpdatePartyEdit() { }

    /// <summary>
    /// Party edit counts as finished once the screen reports it is no longer open.
    /// </summary>
    private bool isEndPartyEdit()
    {
        return (!(bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsOpenPartyEdit) );
    }

    /// <summary>
    /// Builds ten boards from the BoardObj template under the Grid. Each has LocalId equal to its
    /// index, matching how the other methods index m_Boards by party id. The x position of i is
    /// provisional, because the grid lays the boards out in ScrollInit.
    /// </summary>
    private void CreateBoard()
    {
        m_Boards = new BoardInfo[NUM_PARTY];
        for (int i = 0; i < m_Boards.Length; i++)
        {
            m_Boards[i] = new BoardInfo();
            m_Boards[i].ReceiveInfo = new objectArenaMenuConfirmBoard.ReceiveInfo();
            m_Boards[i].ReceiveInfo.pParent = getManageGameObject((int)EUiObject.Grid);
            m_Boards[i].ReceiveInfo.pCopy   = getManageGameObject((int)EUiObject.BoardObj);
            m_Boards[i].ReceiveInfo.LocalId = i;
            m_Boards[i].ReceiveInfo.ConfirmScreen = this;
            m_Boards[i].Board = new objectArenaMenuConfirmBoard(m_Boards[i].ReceiveInfo);

            initializeImmediate(addObject(m_Boards[i].Board, m_Boards[i].ReceiveInfo.pCopy));
            m_Boards[i].Board.getGameObject().transform.parent = m_Boards[i].ReceiveInfo.pParent.transform; // 親（Grid）
            m_Boards[i].Board.getGameObject().transform.localPosition = new Vector3((float)i, 0, 0); // ローカルポジション
        }
    }

    /// <summary>
    /// Calls dead() on each board, and does nothing when CreateBoard has not run.
    /// </summary>
    private void DeleteBoard()
    {
        if (m_Boards != null)
        {
            for (int i = 0; i < m_Boards.Length; i++)
            {
                m_Boards[i].Board.dead();
            }
        }
    }

    private bool isEndWarningDialog()
    {
        return m_WarningDialog.isEndDialog();
    }

    /// <summary>
    /// Pairs a board with the ReceiveInfo it was built from.
    /// </summary>
    private class BoardInfo
    {
        public objectArenaMenuConfirmBoard      Board       = null;
        public objectArenaMenuConfirmBoard.ReceiveInfo ReceiveInfo = null;
    }

    /// <summary>
    /// Turns every lamp on and gives only the lamp at in_Id the highlight sprite. For in_Id 3, lamp
    /// 3 uses "lamp-effect" and the other nine use "lamp-base". An id outside 0 to 9 leaves every
    /// lamp on the base sprite.
    /// </summary>
    private void LampUpdate(int in_Id)
    {
        DebugLog.Print("ID=" + in_Id);
        for (int i = 0; i < m_UseUi.Lamps.Length; i++)
        {
            m_UseUi.Lamps[i].SetActive(true);
            Utility.setSpriteNo(m_UseUi.Lamps[i], LampSpriteName[(i == in_Id)? 1 : 0]);
        }
    }

    /// <summary>
    /// Reads the scroll index and redraws the lamps only when it differs from the party id stored
    /// at the end of the previous Wait pass.
    /// </summary>
    private void LampUpdate()
    {
        int id = m_UseUi.ScrollStop.GetNowObjectIdCalc();

        // 変化しないので必要なし
        if (id == m_PrevPartyId)
        {
            return;
        }

        DebugLog.Print("ID=" + id);
        LampUpdate(id);
    }

    /// <summary>
    /// Index 0 is the idle lamp sprite and index 1 the highlighted one.
    /// </summary>
    static readonly string[] LampSpriteName =
    {
        "lamp-base",
        "lamp-effect",
    };

    /// <summary>
    /// Object names for setupManageObjects, listed in EUiObject order.
    /// </summary>
    static readonly string[] szUiObjectName =
    {
        "opponent-plate_chara",
        "opponent-button",
        "opponent-info_lv",
        "opponent-info_nane",
        "opponent-info_rank",
        "opponent-info_win",
        "opponent-info_bonus_title",
        "opponent-info_bonus",
        
        "party-list_lamp-ef1",
        "party-list_lamp-ef2",
        "party-list_lamp-ef3",
        "party-list_lamp-ef4",
        "party-list_lamp-ef5",
        "party-list_lamp-ef6",
        "party-list_lamp-ef7",
        "party-list_lamp-ef8",
        "party-list_lamp-ef9",
        "party-list_lamp-ef10",
        "scrollview",
        "bar-title_label",
        "bar-title",
        "check-obj",
        "grid",
        "party-list",
        "event_art",
        "time_art",
        "button-party_label",
        "button-start_label",
    };

    /// <summary>
    /// ScrollView and ScrollStop are both taken from the scrollview object. The ranking flag
    /// decides which labels are visible: in ranking mode the rank label is hidden and the bonus
    /// title and bonus are shown, and otherwise the reverse.
    /// </summary>
    private void PickUseUi()
    {
        m_UseUi.UnitTexture  = getManageGameObject((int)EUiObject.UnitTexture).GetComponent<UITexture>();
        m_UseUi.Level        = getManageGameObject((int)EUiObject.Level      ).GetComponent<UILabel>();
        m_UseUi.Name         = getManageGameObject((int)EUiObject.Name       ).GetComponent<UILabel>();
        m_UseUi.Rank         = getManageGameObject((int)EUiObject.Rank       ).GetComponent<UILabel>();
        m_UseUi.Win          = getManageGameObject((int)EUiObject.Win        ).GetComponent<UILabel>();
        m_UseUi.RankBonusTitle = getManageGameObject((int)EUiObject.RankBonusTitle).GetComponent<UILabel>();
        m_UseUi.RankBonus    = getManageGameObject((int)EUiObject.RankBonus  ).GetComponent<UILabel>();
        m_UseUi.ScrollView   = getManageGameObject((int)EUiObject.Scroll     ).GetComponent<UIScrollView>();
        m_UseUi.Grid         = getManageGameObject((int)EUiObject.Grid       ).GetComponent<UIGrid>();
        m_UseUi.ScrollStop   = getManageGameObject((int)EUiObject.Scroll     ).GetComponent<UIScrollStop>();
        m_UseUi.Title        = getManageGameObject((int)EUiObject.TitleLabel ).GetComponent<UILabel>();
        m_UseUi.TitleAnim    = getManageGameObject((int)EUiObject.TitleAnim  ).GetComponent<Animation>();
        m_UseUi.ObjAnim      = getManageGameObject((int)EUiObject.ObjAnim    ).GetComponent<Animation>();

        m_UseUi.Lamps = new GameObject[NUM_PARTY];
        for (int i = 0; i < m_UseUi.Lamps.Length; i++)
        {
            // Lamp0 to Lamp9 are consecutive in EUiObject, so Lamp0 + i reaches lamp i.
            m_UseUi.Lamps[i] = getManageGameObject((int)EUiObject.Lamp0 + i);
        }

        if (m_bRankingFlag) {
            getManageGameObject((int)EUiObject.Rank).SetActive(false);
            getManageGameObject((int)EUiObject.RankBonusTitle).SetActive(true);
            getManageGameObject((int)EUiObject.RankBonus).SetActive(true);
        } else {
            getManageGameObject((int)EUiObject.Rank).SetActive(true);
            getManageGameObject((int)EUiObject.RankBonusTitle).SetActive(false);
            getManageGameObject((int)EUiObject.RankBonus).SetActive(false);
        }
    }

    /// <summary>
    /// Stops both panel animations, turns off autoplay and sets them to frame zero, so nothing
    /// plays before PlayInAnim in InInit.
    /// </summary>
    private void StopBeginAnim()
    {
        m_UseUi.TitleAnim.Stop();
        m_UseUi.ObjAnim.Stop();

        m_UseUi.TitleAnim.playAutomatically = false;
        m_UseUi.ObjAnim.playAutomatically = false;

        Utility.setAnimZeroFrame(m_UseUi.TitleAnim, null);
        Utility.setAnimZeroFrame(m_UseUi.ObjAnim, null);
    }

    /// <summary>
    /// Fills the opponent panel and the help text from the message manager. Rank is written only
    /// outside ranking: a positive rank is formatted, and zero or less uses a separate message. In
    /// ranking mode the win label takes the battle count and the wins, and the title and bonus
    /// labels get their ranking texts. The event and time labels are hidden in both modes.
    /// </summary>
    private void WriteInit()
    {
      sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 450) );

      m_UseUi.Level.text   = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 5, GetLevel());
      m_UseUi.Name.text = GetName();

      int rank = GetRank();
      if (!m_bRankingFlag) {
        if( rank > 0 ){
          m_UseUi.Rank.text    = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 452, GetRank()); // メッセージ化
        } else {
          m_UseUi.Rank.text    = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 447); // メッセージ化
        }
      }
      // ランキングモードであれば表示項目を変化させる
      if (m_bRankingFlag) {
          m_UseUi.Win.text     = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 470, GetNumBattle(),GetWin()); // メッセージ化
          m_UseUi.Title.text   = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 471);
          m_UseUi.RankBonusTitle.text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 472);
          m_UseUi.RankBonus.text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 469, GetRankBonus());
      } else {
          m_UseUi.Win.text     = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 453, GetWin()); // メッセージ化
          m_UseUi.Title.text   = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 449);
      }


      // イベント
      getManageGameObject((int)EUiObject.EventLabel).SetActive(false);

      // 時間
      getManageGameObject((int)EUiObject.TimeLabel).SetActive(false);
    }

    /// <summary>
    /// Builds the bust-up texture name from the leader's image_no and requests it; IsLoadedImage,
    /// ChangeTexture and ReleaseImage all use the returned id.
    /// </summary>
    private void LoadImage()
    {
        int nImageNo = m_EnemyInfo.leader_unit_data.image_no;
        string textureName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_CharaBustUpPng, nImageNo );
        m_UnitTextureId = ResourceManager.requestLoad(textureName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
    }

    private bool IsLoadedImage()
    {
        return ResourceManager.isLoaded(m_UnitTextureId);
    }


    /// <summary>
    /// Pixel size that the trimming offsets are divided by to convert them into UV units.
    /// </summary>
    static float ORIGINAL_TEXTURE_SIZE = 512.0f;
    /// <summary>
    /// Expects the load to be complete. Applies the texture, then the per-unit arena trimming read
    /// from master data.
    /// </summary>
    public void ChangeTexture()
    {
        m_UseUi.UnitTexture.mainTexture = ResourceManager.getTexture(m_UnitTextureId);
        MessageInterfadeClass.JsonArenaTriming triming = GameManager.getUnitMasterArenaTriming( m_EnemyInfo.leader_unit_data.unit_id );
        SettingTriming( ref m_UseUi.UnitTexture, triming.arena_image_triming_x, triming.arena_image_triming_y );
    }
	
	/// <summary>
	/// Turns a pixel offset measured from the top-left into a UV rect, whose origin is at the
	/// bottom-left; width and height stay as they were. Example with rect.height 0.5, x 128 and y
	/// 64: rect.x = 128/512 = 0.25, and rect.y = 1 - 0.125 - 0.5 = 0.375.
	/// </summary>
	private void SettingTriming( ref UITexture io_Texture, int in_TrimingX , int in_TrimingY )
	{
		UnityEngine.Rect rect = io_Texture.uvRect;
		
		rect.x = in_TrimingX / ORIGINAL_TEXTURE_SIZE;
		rect.y = 1 - in_TrimingY / ORIGINAL_TEXTURE_SIZE - rect.height ;
		io_Texture.uvRect = rect;
	}

    private void ReleaseImage()
    {
        ResourceManager.release(m_UnitTextureId, true);
        m_UnitTextureId = 0;
    }

    /// <summary>
    /// Applies the recorded choice once and clears it. Back, the arrows, party edit and start do
    /// nothing while the scroll view is still interpolating, yet back and the arrows still play
    /// their sound. The unit buttons only clear the choice.
    /// </summary>
    private void ButtonAction()
    {
        switch (m_SelectButton)
        {
            case eSelectButton.Back:
                if (!m_UseUi.ScrollStop.isInterpolation())
                {
                    // Wait then sees isOut() true and moves to OutInit, and Out picks BackInit.
                    m_bBack = true;
                }
                GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                m_SelectButton = eSelectButton.None;
                break;

            case eSelectButton.ArrowLeft:
                if (!m_UseUi.ScrollStop.isInterpolation())
                {
                    m_UseUi.ScrollStop.WarpPrev();
                }
                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                m_SelectButton = eSelectButton.None;
                break;

            case eSelectButton.ArrowRight:
                if (!m_UseUi.ScrollStop.isInterpolation())
                {
                    m_UseUi.ScrollStop.WarpNext();
                }
                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                m_SelectButton = eSelectButton.None;
                break;

            case eSelectButton.Unit0:
                m_SelectButton = eSelectButton.None;
                break;

            case eSelectButton.Unit1:
                m_SelectButton = eSelectButton.None;
                break;

            case eSelectButton.Unit2:
                m_SelectButton = eSelectButton.None;
                break;

            case eSelectButton.Unit3:
                m_SelectButton = eSelectButton.None;
                break;

            case eSelectButton.PartyEdit:
                if (!m_UseUi.ScrollStop.isInterpolation())
                {
                    m_bPartyEdit = true;
                    // Goes straight to OutInit; after the out animation, Out sees m_bPartyEdit and
                    // opens party edit.
                    m_Step = eStep.OutInit;
                    GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                    if(!m_bForceClose) {
                        // The shortcuts backed up here are restored by EndPartyEdit.
                        sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
                    }
                }
                m_SelectButton = eSelectButton.None;
                break;

            case eSelectButton.Start:
              // Checks in this order, and each hit opens its notice and stops: ranking has begun
              // while the panel is in normal mode, ranking has ended while it is in ranking mode,
              // a raid is running, or in ranking mode there is no arena ticket but ticket items
              // remain. Otherwise the warning dialog decides.
              if (!m_UseUi.ScrollStop.isInterpolation())
              {
                      // ランキングモード
                      if(!m_bRankingFlag &&
                         (bool)sendMessageScreen(screenArenaMenu.eReceiveMessage.IsRankingStart) &&
                         (m_arenaMenuTimer.getRankingStartRemainTotalSeconds() <= 0)) //ランキング開始まであと●●秒
                      {
                        m_Step = eStep.RankingStartDialogInit;
                        m_SelectButton = eSelectButton.None;
                        break;
                      }
                      if (m_bRankingFlag &&
                          (m_arenaMenuTimer.getRankingEndRemainTotalSeconds() <= 0)) //ランキング開始終了まであと●●秒
                      {
                          m_Step = eStep.RankingEndDialogInit;
                          m_SelectButton = eSelectButton.None;
                          break;
                      }
                      // レイドイベント開始
                      if ((bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsRaid))
                      {
                          m_Step = eStep.RaidStartDialogInit;
                          m_SelectButton = eSelectButton.None;
                          break;
                      }
                  
                      if(m_bRankingFlag) {
                          INetReqKenkas_getMyScore.SArenaRef arenaData = (INetReqKenkas_getMyScore.SArenaRef)sendMessageScreen(screenMyPage.eReceiveMessage.GetArenaData);
                          // A null arenaData skips the ticket check. The notice opens only when
                          // arena_ticket is 0 or less and ticket_num is positive.
                          if (arenaData != null)
                          {
                              if(getPlayerData().arena_ticket <= 0 && arenaData.ticket_num > 0) {
                              m_Step = eStep.TicketUseDialogInit;
                              m_SelectButton = eSelectButton.None;
                              break;
                              }
                          }
                      }

                  // Any earlier warning dialog is disposed before a new one is made.
                  if (m_WarningDialog != null)
                  {
                      m_WarningDialog.requestDead();
                      m_WarningDialog = null;
                  }
                  m_WarningDialog = new objectWarningDialog();

                      long dialogEventId = 40;
                      m_WarningDialog.Init(dialogEventId, getScreenId());
                  // When Create returns true the Dialog step takes over. Otherwise the dialog is
                  // disposed and the battle starts at once: m_bOut is set, the start sound and
                  // jingle play, and shortcuts are backed up and disabled.
                  if (m_WarningDialog.Create(getPartyId(), -1, -1))
                  {
                    m_Step = eStep.DialogInit;
                  }
                  else
                  {
                    m_WarningDialog.requestDead();
                    m_WarningDialog = null;
                    m_Step = eStep.DecideInit;
                    m_bOut = true;
                    GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
                    GameManager.playJingle(GameManager.eJingleType.JingleType_Start);
                    sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
                    sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
                  }
              }
              m_SelectButton = eSelectButton.None;
              break;

            case eSelectButton.EnemyLeader:
              // Opens character info for the opponent leader together with the opponent's
              // equipment list.
              sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, screenMyPage.CreateInfoCharacterParam.Create(m_EnemyInfo.leader_unit_data, m_EnemyInfo.equip_list, false, true));
              GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
              m_SelectButton = eSelectButton.None;
              break;
        }
    }

    private bool isOut()
    {
        // True once start or back has been chosen; Wait uses it to leave for OutInit.
        return m_bOut || m_bBack;
    }


    enum eUiAnim
    {
        TitleIn = 0,
        TitleOut,
        ObjIn,
        ObjOut,
    }

    /// <summary>
    /// Clip names listed in eUiAnim order.
    /// </summary>
    static readonly string[] szUiAnimName =
    {
        "ui_16_title-bar_in",
        "ui_16_title-bar_out",
        "ui_16_check-obj_in",
        "ui_16_check-obj_out",
    };

    private string GetAnimName(eUiAnim in_Anim)
    {
        return szUiAnimName[(int)in_Anim];
    }

    private void PlayInAnim()
    {
        m_UseUi.TitleAnim.Play(GetAnimName(eUiAnim.TitleIn));
        m_UseUi.ObjAnim.Play(GetAnimName(eUiAnim.ObjIn));
    }

    private void PlayOutAnim()
    {
        m_UseUi.TitleAnim.Play(GetAnimName(eUiAnim.TitleOut));
        m_UseUi.ObjAnim.Play(GetAnimName(eUiAnim.ObjOut));
    }

    /// <summary>
    /// Finished only when neither the title animation nor the object animation is playing.
    /// </summary>
    private bool isEndInOutAnim()
    {
        if (m_UseUi.TitleAnim.isPlaying ) { return false; }
        if (m_UseUi.ObjAnim   .isPlaying ) { return false; }

        return true;
    }

    private bool isEndAnim(GameObject in_Obj)
    {
        // Also true when the object or its animation component is missing.
        if ((null != in_Obj) && (null != in_Obj.animation)) { return !in_Obj.animation.isPlaying; }
        return true;
    }

    /// <summary>
    /// Text for a mypageMessage label, looked up by its int value.
    /// </summary>
    private string getMessage(mypageMessage.ELabels label) {
      return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)label); }
}
