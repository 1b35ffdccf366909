/*
 * Shows a list of up to four opponents, lets the player pick one, refresh the list or go back, and
 * then hands the result to the owning screen. Each frame, update() runs a step state machine: it
 * loads the list (from the network, or from the screen when returning), builds one board object
 * per opponent, waits for the boards to load and the intro animations to finish, then waits for
 * input. Button and tap messages only record a request, which the Wait step acts on. A refresh
 * runs its own sub-state machine that swaps the boards. The exit step reports back or forward and
 * the object ends deactivated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each opponent entry is drawn by a separate objectArenaMenuEnemyListBoard child, and this object
/// coordinates their load, in, out and refresh phases.
/// </summary>
public class objectArenaMenuEnemyList : Base2DObject
{
    /// <summary>
    /// When in_bCameBack is true, the list is taken from the owning screen with a GetEnemyList
    /// message and no network request is sent.
    /// </summary>
    public objectArenaMenuEnemyList(bool in_bCameBack)
    {
        m_bCameBack = in_bCameBack;
    }

    /// <summary>
    /// Indices into the managed object table built from szUiObjectName, so the order of these
    /// members must match the order of that array; Board0 to Board3 are the four slots that boards
    /// are parented under.
    /// </summary>
    private enum EUiObject : int
    {
        Board0 = 0,
        Board1,
        Board2,
        Board3,

        BoardObj,

        Icon,
        level,
        Name,
        Win,
        Rank,
        Point,

        TitleLabel,
        TitleAnim,

        Max,
    };

    /// <summary>
    /// Indexes szUiAnimName, so both must stay in the same order.
    /// </summary>
    private enum eUiAnim : int
    {
        TitleIn,
        TitleOut,
        BoardIn,
        BoardOut,
    };

    /// <summary>
    /// Passed to setupManageObjects in initialize(), so each entry's position is the EUiObject
    /// value used to fetch it.
    /// </summary>
    private static readonly string[] szUiObjectName =
    {
        "opp-list_1",
        "opp-list_2",
        "opp-list_3",
        "opp-list_4",
        "opp-list",

        "opp-list_icon",
        "opp-list_lv",
        "opp-list_name",
        "opp-list_win",
        "opp-list_rank",
        "opp-list_point",

        "bar-title_label",
        "bar-title",
    };

    private static readonly string[] szUiAnimName =
    {
        "ui_16_title-bar_in",
        "ui_16_title-bar_out",
        "ui_16_board_in",
        "ui_16_board_out",
    };

    /// <summary>
    /// Top-level states for update(); an Init state does one-time work and then moves straight on
    /// to the state after it.
    /// </summary>
    private enum eStep
    {
        LoadInit = 0,
        Load,

        InInit,
        InWait,

        In,
        WaitInit,

        Wait,

        UpdateInit,
        Update,

        OutInit,
        Out,

        End,
    };

    /// <summary>
    /// States for a list refresh, driven by ListUpdateAction() while the outer step is Update.
    /// </summary>
    private enum eUpdateStep
    {
        OutInit = 0,
        Out,

        LoadInit,
        Load,

        InInit,
        InWait,

        In,

        End,
    };

    /// <summary>
    /// Raw local ids from arena-menu button messages, cast from iLocalId_, so Back, Update and
    /// Board are 5, 6 and 7.
    /// </summary>
    private enum eButtonLocalId : int
    {
        None = 0,
        Back = 5,
        Update,
        Board,
    };

    /// <summary>
    /// A request recorded by input and acted on in the Wait step.
    /// </summary>
    private enum eSelectButton
    {
        None = 0,
        Back,
        Update,
        Board,
    };

    /// <summary>
    /// Upper bound on boards; CreateBoard builds min(NUM_ENEMY, list count) of them.
    /// </summary>
    private const int NUM_ENEMY = 4;

    private class BoardInfo
    {
        public objectArenaMenuEnemyListBoard Board;
        public objectArenaMenuEnemyListBoard.ReceiveInfo ReceiveInfo;
    };

    private eStep m_Step = eStep.LoadInit;
    private eUpdateStep m_UpdateStep = eUpdateStep.OutInit;
    private eSelectButton m_SelectButton = eSelectButton.None;

    //Ui取得用
    private struct UseUi
    {
        public struct SBoard
        {
            public GameObject Parent;
            public Base2DObject Obj2D;
            public GameObject Obj;
            public UnityEngine.Animation Anim;

            public UITexture Icon;
            public UILabel Level;
            public UILabel Name;
            public UILabel Rank;
            public UILabel Point;
        };

        public SBoard[] Boards;

        public UILabel TitleLabel;
        public UnityEngine.Animation TitleAnim;
    };

    private UseUi m_UseUi;

    /// <summary>
    /// Replaced on every CreateBoard; DeleteBoard only asks the old boards to die and leaves the
    /// array in place.
    /// </summary>
    private BoardInfo[] m_Boards;

    /// <summary>
    /// Set by SelectBoard and used in the Out step to pick the entry sent as SetEnemyInfo.
    /// </summary>
    private int m_SelectEnemyIndex = -1;
    private INetReqKenkas_getOpponentData m_NetData;
    private List<INetReqKenkas_getOpponentData.SOpponent> m_EnemyList;

    /// <summary>
    /// Chooses between reading the list from the screen and fetching it from the network in
    /// LoadInit and Load.
    /// </summary>
    bool m_bCameBack;
    /// <summary>
    /// Set when a board is chosen; together with m_bBack it makes isOut() true, and m_bBack takes
    /// priority in the Out step.
    /// </summary>
    bool m_bOut = false;
    bool m_bBack = false;

    /// <summary>
    /// Set by the Close message; it sends Wait to the out animation and then to End without sending
    /// any category message.
    /// </summary>
    bool m_bForceClose = false;

    /// <summary>
    /// Called from a Board button with the button's user value as the index into m_EnemyList.
    /// </summary>
    public void SelectBoard(int in_Index)
    {
        m_SelectEnemyIndex = in_Index;
        m_SelectButton = eSelectButton.Board;
    }

    /// <summary>
    /// Titles are stopped at their first frame and the object is hidden until InInit reactivates
    /// it.
    /// </summary>
    public override void initialize()
    {
        base.initialize();
        setupManageObjects(szUiObjectName);

        PickUseUi();
        StopBeginAnim();

        setActiveFlag(false);
        m_SelectButton = eSelectButton.None;
        m_Step = eStep.LoadInit;
    }

    public override void _initialize()
    {
        base._initialize();
    }

    /// <summary>
    /// Runs the step machine; the do-while repeats within one frame while a step changes m_Step, so
    /// chains such as WaitInit to Wait finish in one call.
    /// </summary>
    public override void update()
    {
        base.update();

        eStep Step;

        do
        {
            Step = m_Step;
            //フレームアウトを考えて書くときはbreakでifの外に出る
            //フレームスキップを考えて書くときはreturnでUpdateを終了する
            //anim終了待ちやロード完了待ち等ならbreakでステップが変わらないように
            switch (m_Step)
            {
                // Shows the load indicator and disables shortcuts before any data is read.
                case eStep.LoadInit:
                    VisibleLoadHawk(true);
                    if (m_bCameBack)
                    {
                        //前画面から戻ってきたな
                        m_EnemyList = (List<INetReqKenkas_getOpponentData.SOpponent>)sendMessageScreen(screenArenaMenu.eReceiveMessage.GetEnemyList);
                    }
                    else
                    {
                        //送信 お相手一覧
                        GameManager.getScreenResident().getIndicator().setDisp(true);
                        // Creating the request object starts the opponent fetch, whose completion
                        // is polled in Load.
                        m_NetData = new INetReqKenkas_getOpponentData();
                    }
                    m_Step = eStep.Load;
                    break;

                // A returning screen already has m_EnemyList and passes straight on to InInit.
                case eStep.Load:
                    if (!m_bCameBack)
                    {
                        if (!m_NetData.isEnd())
                        {
                            break;
                        }
                        GameManager.getScreenResident().getIndicator().setDisp(false);

                        //キャンセル等の処理もどる
                        if (m_NetData.isCanceled())
                        {
                            // On cancel it asks the screen for the previous category and sets
                            // m_bBack while the step stays at Load.
                            sendMessageScreen(screenArenaMenu.eReceiveMessage.PrevCategory);
                            VisibleLoadHawk(false);
                            m_bBack = true;
                            break;
                        }
                        //データをもらう
                        m_EnemyList = m_NetData._data.opponentList;
                    }
                    m_Step = eStep.InInit;
                    break;

                // Boards are built only here, after m_EnemyList is known, because CreateBoard
                // sizes and fills them from it.
                case eStep.InInit:
                    setActiveFlag(true);

                    CreateBoard();
                    WriteInit();

                    PlayInAnim();
                    m_Step = eStep.InWait;
                    break;

                // A return leaves update() without resetting m_SelectButton, and is used while any
                // board has not finished loading.
                case eStep.InWait:
                    //ロード完了待ち
                    foreach (var b in m_Boards)
                    {
                        if (!b.Board.isEndLoad())
                        {
                            return;
                        }
                    }
                    // Board intro animations start only once every board has loaded, so they play
                    // together.
                    foreach (var b in m_Boards)
                    {
                        b.Board.BeginInAnim();
                    }

                    VisibleLoadHawk(false);
                    m_Step = eStep.In;
                    break;

                case eStep.In:
                    //anim終了待ち
                    if (!isEndInOutAnim())
                    {
                        break;
                    }
                    m_Step = eStep.WaitInit;
                    break;

                case eStep.WaitInit:
                    m_Step = eStep.Wait;
                    break;

                // A forced close is checked before ButtonAction, so a pending button is ignored
                // when Close has arrived.
                case eStep.Wait:
                    if (m_bForceClose)
                    {
                        m_Step = eStep.OutInit;
                    }
                    else
                    {
                        ButtonAction();
                        if (isOut())
                        {
                            //戻る時間だ
                            m_Step = eStep.OutInit;
                        }
                    }
                    break;

                //リスト更新
                case eStep.UpdateInit:
                    // The refresh sub-state always restarts from OutInit so a second refresh
                    // repeats the whole out, load and in cycle.
                    m_UpdateStep = eUpdateStep.OutInit;
                    m_Step = eStep.Update;
                    break;

                // Returns to WaitInit only when ListUpdateAction has reached End, keeping the
                // refreshed boards interactive.
                case eStep.Update:
                    ListUpdateAction();
                    if (isListEndUpdate())
                    {
                        m_Step = eStep.WaitInit;
                    }
                    break;
                //お相手選択時
                case eStep.OutInit:
                    // The title out animation and every board's out animation start together, and
                    // Out waits for both.
                    DebugLog.Print("enemy index = " + m_SelectEnemyIndex);
                    PlayOutAnim();
                    m_Step = eStep.Out;
                    break;

                //選択が完了し、退場anim
                case eStep.Out:
                    //anim終了待ち
                    if (!isEndInOutAnim())
                    {
                        break;
                    }

                    if (m_bForceClose)
                    {
                        m_Step = eStep.End;
                    }
                    else
                    {
                        // When both m_bBack and m_bOut are set, the back path wins and nothing is
                        // sent forward.
                        if (m_bBack)
                        {
                            sendMessageScreen(screenArenaMenu.eReceiveMessage.PrevCategory);
                        }
                        else
                        {
                            //次画面に情報を渡す
                            sendMessageScreen(screenArenaMenu.eReceiveMessage.NextCategory);
                            sendMessageScreen(screenArenaMenu.eReceiveMessage.SetEnemyList, m_EnemyList);
                            // Uses the index from SelectBoard, which is the iUserValue_ of the
                            // tapped board button.
                            sendMessageScreen(screenArenaMenu.eReceiveMessage.SetEnemyInfo, m_EnemyList[m_SelectEnemyIndex]);
                        }
                        m_Step = eStep.End;
                    }
                    break;

                // End only deactivates the object; m_Step stays End, which IsClose reports.
                case eStep.End:
                    setActiveFlag(false);
                    break;
            }

            // Every pass clears the request, so a button that arrives outside Wait is dropped
            // instead of being acted on later.
            m_SelectButton = eSelectButton.None;
        }
        while (Step != m_Step);
    }

    public override void prepareDraw()
    {
        base.prepareDraw();
    }

    public override void prepareProg()
    {
        base.prepareProg();
    }

    //強制的に殺すとき
    public override bool dead()
    {
        return base.dead();
    }

    //通常
    public override void release()
    {
        // Hides the object before the base release.
        setActiveFlag(false);
        base.release();
    }

    /// <summary>
    /// Arena-menu buttons only record a request and still fall through to the base handler; the
    /// system Back button plays the cancel sound and returns true, so the base does not see it.
    /// </summary>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        if (pParam.iId_ == (int)GameManager.eSubSequenceID.SCREEN_ARENA_MENU)
        {
            switch((eButtonLocalId)pParam.iLocalId_)
            {
                case eButtonLocalId.Back://戻る
                    m_SelectButton = eSelectButton.Back;
                    break;
                case eButtonLocalId.Update://更新
                    m_SelectButton = eSelectButton.Update;
                    break;

                case eButtonLocalId.Board://お相手
                    SelectBoard(pParam.iUserValue_);
                    break;
            }
        }
        else if (pParam.iId_ == (int)GameManager.eSubSequenceID.H1_1_9_SYSTEM)
        {
            //システムのボタン
            eButtonSystemLocalId Local = (eButtonSystemLocalId)pParam.iLocalId_;
            switch (Local)
            {
                case eButtonSystemLocalId.Back:
                    GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                    m_SelectButton = eSelectButton.Back;
                    DebugLog.Print("backButton");
                    return true;
            }
        }

        return base.sendButtonMessage(pParam);
    }

    /// <summary>
    /// All messages return null unless the step is Wait, and also while the screen reports
    /// IsInfoCharacter as 1.
    /// </summary>
    public override object messageCallback(object message, object[] args)
    {
        if (m_Step != eStep.Wait)
        {
            return null;
        }

        if ((int)sendMessageScreen(screenMyPage.eReceiveMessage.IsInfoCharacter) == 1)
        {
            return null;
        }

        if (message is UnitIcon.eMessage)
        {
            switch ((UnitIcon.eMessage)message)
            {
                case UnitIcon.eMessage.OnTap:
                    // args must be a single int, which is used as the index into m_Boards; a
                    // mismatch is logged and passed on to the base handler.
                    if (!Utility.typeCheck(args, new[] { typeof(int) }))
                    {
                        DebugLog.PrintError("argument error");
                        break;
                    }

                    m_Boards[(int)args[0]].Board.TapIcon();
                    return null;

                case UnitIcon.eMessage.OnLongPress:
                    if (!Utility.typeCheck(args, new[] { typeof(int) }))
                    {
                        DebugLog.PrintError("argument error");
                        break;
                    }

                    m_Boards[(int)args[0]].Board.LongPressIcon();
                    return null;
            }
        }
        else if (message is screenArenaMenu.eSendMessage)
        {
            switch((screenArenaMenu.eSendMessage)message)
            {
                // Only raises m_bForceClose; the Wait step then starts the out animation.
                case screenArenaMenu.eSendMessage.Close:
                    m_bForceClose = true;
                    return null;

                case screenArenaMenu.eSendMessage.IsClose:
                    return m_Step == eStep.End;
            }
        }

        return base.messageCallback(message, args);
    }

    //リストの更新処理
    private void ListUpdateAction()
    {
        // Same pattern as update(): loops while the step changes, and a return stops the refresh
        // until the next frame.
        eUpdateStep Step;

        do
        {
            Step = m_UpdateStep;

            switch (m_UpdateStep)
            {
                // Shortcuts are disabled here as well, because refresh starts before the load
                // indicator is shown.
                case eUpdateStep.OutInit:
                    foreach (var b in m_Boards)
                    {
                        b.Board.BeginOut();
                    }
                    sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);

                    m_UpdateStep = eUpdateStep.Out;
                    break;

                case eUpdateStep.Out:
                    foreach (var b in m_Boards)
                    {
                        if (!b.Board.isEndOut())
                            return;
                    }

                    m_UpdateStep = eUpdateStep.LoadInit;
                    break;

                case eUpdateStep.LoadInit:
                    VisibleLoadHawk(true);

                    m_NetData = null;
                    // A new request object starts a new fetch, and the earlier one is no longer
                    // referenced.
                    m_NetData = new INetReqKenkas_getOpponentData();

                    m_UpdateStep = eUpdateStep.Load;
                    break;

                case eUpdateStep.Load:
                    if (!m_NetData.isEnd())
                    {
                        break;
                    }

                    // On cancel the old boards are kept: they are sent back in and animated, and
                    // the step goes straight to In, skipping creation.
                    if (m_NetData.isCanceled())
                    {
                        foreach (var b in m_Boards)
                        {
                            b.Board.BeginIn();
                            b.Board.BeginInAnim();
                        }
                        m_UpdateStep = eUpdateStep.In;
                        VisibleLoadHawk(false);
                        break;
                    }

                    // Old boards are removed only after a successful fetch, just before the new
                    // list replaces m_EnemyList.
                    DeleteBoard();
                    m_EnemyList = m_NetData._data.opponentList;
                    // A short list is only logged; CreateBoard then builds fewer boards.
                    if (m_NetData._data.opponentList.Count < NUM_ENEMY)
                    {
                        DebugLog.PrintError("opponentList count <4!!");
                    }
                    m_UpdateStep = eUpdateStep.InInit;

                    break;

                case eUpdateStep.InInit:
                    CreateBoard();
                    m_UpdateStep = eUpdateStep.InWait;
                    break;

                // Like the InWait step of update(): all new boards must load before any intro
                // animation starts.
                case eUpdateStep.InWait:
                    foreach (var b in m_Boards)
                    {
                        if (!b.Board.isEndLoad())
                            return;
                    }
                    foreach (var b in m_Boards)
                    {
                        b.Board.BeginInAnim();
                    }
                    VisibleLoadHawk(false);
                    m_UpdateStep = eUpdateStep.In;

                    break;

                // Refresh finishes when every board reports isEndIn, which the outer Update step
                // checks through isListEndUpdate.
                case eUpdateStep.In:

                    foreach (var b in m_Boards)
                    {
                        if (!b.Board.isEndIn())
                            return;
                    }

                    m_UpdateStep = eUpdateStep.End;
                    break;

                case eUpdateStep.End:
                    break;
            }
        }
        while (Step != m_UpdateStep);
    }


    private bool isListEndUpdate()
    {
        return m_UpdateStep == eUpdateStep.End;
    }


    //--------------------------------------------------
    //共通UI
    //--------------------------------------------------
    //各board
    private void CreateBoard()
    {
        // Example: a list of 3 opponents gives 3 boards, in slots Board0 to Board2, and Board3
        // stays empty.
        m_Boards = new BoardInfo[Math.Min(NUM_ENEMY, m_EnemyList.Count)];
        for(int i=0;i<m_Boards.Length;i++)
        {
            m_Boards[i] = new BoardInfo();
            m_Boards[i].ReceiveInfo = new objectArenaMenuEnemyListBoard.ReceiveInfo();
            m_Boards[i].ReceiveInfo.ListParent = this;
            m_Boards[i].ReceiveInfo.pParent = getManageGameObject((int)EUiObject.Board0 + i);
            // BoardObj is the shared template passed to addObject for each new board, while
            // pParent is the slot it is parented under.
            m_Boards[i].ReceiveInfo.pCopy = getManageGameObject((int)EUiObject.BoardObj);
            m_Boards[i].ReceiveInfo.LocalId = i;
            // Reads entries of m_EnemyList up to NUM_ENEMY; a shorter list yields fewer boards.
            m_Boards[i].ReceiveInfo.NetData = m_EnemyList[i];
            m_Boards[i].ReceiveInfo.EnemyListScreen = this;

            m_Boards[i].Board = new objectArenaMenuEnemyListBoard(m_Boards[i].ReceiveInfo);
            // initializeImmediate initializes the board at once instead of waiting, and it is
            // moved under its slot only afterward.
            initializeImmediate(addObject(m_Boards[i].Board, m_Boards[i].ReceiveInfo.pCopy));
            m_Boards[i].Board.getGameObject().transform.parent = m_Boards[i].ReceiveInfo.pParent.transform;
        }
    }

    /// <summary>
    /// Requests death of every current board; a null array, before the first CreateBoard, is
    /// skipped.
    /// </summary>
    private void DeleteBoard()
    {
        if (m_Boards != null)
        {
            for (int i = 0; i < m_Boards.Length; i++)
            {
                m_Boards[i].Board.requestDead();
            }
        }
    }

    //Uiへのアクセスを容易くするため
    private void PickUseUi()
    {
        m_UseUi.TitleLabel = getManageGameObject((int)EUiObject.TitleLabel).GetComponent<UILabel>();
        m_UseUi.TitleAnim = getManageGameObject((int)EUiObject.TitleAnim).GetComponent<UnityEngine.Animation>();
    }

    //最初をそう見せるためにanim停止
    private void StopBeginAnim()
    {
        // With automatic play off and the clip at frame zero, the title holds its starting pose
        // until PlayInAnim.
        m_UseUi.TitleAnim.Stop();
        m_UseUi.TitleAnim.playAutomatically = false;
        Utility.setAnimZeroFrame(m_UseUi.TitleAnim, null);
    }

    //初期化時に文字列を書き込む
    private void WriteInit()
    {
        //タイトルラベル
        m_UseUi.TitleLabel.text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 442);//お相手を選ぼう

        //ヘルプ
        sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 443));//遊びたいお相手を選んでください。
    }

    /// <summary>
    /// Each case clears the request and plays its sound; Update redirects m_Step, which makes the
    /// update loop run again in the same frame.
    /// </summary>
    private void ButtonAction()
    {
        switch (m_SelectButton)
        {
            case eSelectButton.Back:
                m_bBack = true;
                GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                m_SelectButton = eSelectButton.None;
                break;

            case eSelectButton.Update:
                m_Step = eStep.UpdateInit;
                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                m_SelectButton = eSelectButton.None;
                break;

            case eSelectButton.Board:
                m_bOut = true;
                GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                m_SelectButton = eSelectButton.None;
                break;
        }
    }

    /// <summary>
    /// Checked right after ButtonAction in Wait to decide whether to start the out step.
    /// </summary>
    private bool isOut()
    {
        return m_bOut || m_bBack;
    }

    //現在のAnim名を取得
    private string GetAnimName(eUiAnim in_Anim)
    {
        return szUiAnimName[(int)in_Anim];
    }

    //In再生
    private void PlayInAnim()
    {
        m_UseUi.TitleAnim.Play(GetAnimName(eUiAnim.TitleIn));
    }

    //Out再生
    private void PlayOutAnim()
    {
        m_UseUi.TitleAnim.Play(GetAnimName(eUiAnim.TitleOut));

        //boardも
        foreach (var b in m_Boards)
        {
            b.Board.BeginOut();
        }
    }

    //In・Out anim終了待ち
    private bool isEndInOutAnim()
    {
        // The title animation is checked first; after that every board must report its in or out
        // animation finished, and with no boards the title alone decides.
        if (m_UseUi.TitleAnim.isPlaying)
        {
            return false;
        }

        foreach (var b in m_Boards)
        {
            if (!b.Board.isEndInOutAnim())
                return false;
        }

        return true;
    }

    //任意のオブジェクトのanim終了待ち
    private bool isEndAnim(GameObject in_Obj)
    {
        // Treats a missing object or a missing animation as already finished.
        if (null != in_Obj && null != in_Obj.animation)
        {
            return !in_Obj.animation.isPlaying;
        }

        return true;
    }

    //ロードガワ表示用
    private void VisibleLoadHawk(bool in_bActive)
    {
        // The indicator is null-checked here, and showing it always disables shortcuts while
        // hiding it enables them.
        objectIndicator indicator = GameManager.getScreenResident().getIndicator();
        if (indicator != null)
        {
            indicator.setDisp(in_bActive);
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
}
