/*
 * Runs the top panel of the arena result screen as a step machine that update advances each frame.
 * The panel loads the player's character image and slides the board in. It then plays a win or
 * lose voice and counts the earned points onto the old total. After that it waits for the Next
 * button, runs one bonus child object per reward entry, and slides out before asking the screen
 * for the next category. initialize pulls the result, player and arena data from the parent
 * screens with sendMessageScreen and caches the labels and animations in UseUi. sendButtonMessage
 * only records a press in m_SelectButton, which update reads and then clears after each pass.
 * release frees the loaded texture.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectArenaResultTopEvent : Base2DObject
{
    /// <summary>
    /// Current state of the step machine; update moves it forward and sendButtonMessage compares it
    /// against eStep.BonusInit to decide whether Next is accepted.
    /// </summary>
    private eStep m_Step;
    /// <summary>
    /// Set by sendButtonMessage and reset to None after every pass of the update loop, so a press
    /// is seen by only one step.
    /// </summary>
    private eSelectButton m_SelectButton;

    private GameObject m_CommonObjSub;
    private GameObject m_WindowObj;

    /// <summary>
    /// Battle result fetched once in initialize; every point getter and the reward count read it,
    /// so it must be set before WriteInit or BeginPoint run.
    /// </summary>
    private INetReqKenkas_calcKenkaResult.SResponce m_ResultData;
    private INetReqMypages_getSyncMypageData.SPlayerData m_PlayerData;
    private screenArenaResult.ArenaResultData m_ArenaInfo;
    /// <summary>
    /// Id returned by ResourceManager.requestLoad in the LoadInit step; zero means no request was
    /// made, which release checks before freeing.
    /// </summary>
    private uint m_CharaTextureId;

    private int m_DrawValue;                // 描画上の値.
    /// <summary>
    /// Seconds left before update may run steps again; while positive and no button is pending,
    /// update only counts it down.
    /// </summary>
    private float m_WaitTimer;
    /// <summary>
    /// Handle of the bonus child object added by BeginBonus; isEndBonus polls whether it is still
    /// alive.
    /// </summary>
    private uint m_ChildObj;

    /// <summary>
    /// Objects returned by screenArenaResult.AddOutAnimation in PlayOutAnim, each played with the
    /// "Out" clip.
    /// </summary>
    private List<GameObject> animationObjects_;

    /// <summary>
    /// Components cached in initialize so the per-frame steps do not look them up again.
    /// </summary>
    private UseUi m_UseUi;

    private RenditionCountUpDown m_RenditionPoint;  // ポイントのカウント演出.
    private bool m_bBonus;                          // ボーナスが有りかどうか.
    /// <summary>
    /// Count of bonus entries not yet shown; starts at the reward count and drops by one each time
    /// a bonus child ends.
    /// </summary>
    private int m_BonusRestCount;                   // 残りボーナス数.
    /// <summary>
    /// Zero-based reward index passed to each new objectArenaResultBonus; rises in step with the
    /// drop in m_BonusRestCount.
    /// </summary>
    private int m_BonusIndex;                       // 現在のボーナスのインデックス.

    /// <summary>
    /// Values are positions in szUiObjectName, because the code looks objects up with
    /// getManageGameObject on the value cast to int. Inserting or reordering a member without
    /// changing the name array would bind the wrong object.
    /// </summary>
    private enum EUiObject
    {
        CharaTexture,						// キャラテクスチャ.
        BasisPointText,						// 基本獲得pt.
        BasisPointNum,						// 基本獲得pt.
        SurvivalBonusText,					// 生き残ってるボーナス.
        SurvivalBonusNum,					// 生き残ってるボーナス.
        HPBonusText,						// 残りHPボーナス.
        HPBonusNum,							// 残りHPボーナス.
        DamageBonusText,					// ダメージ量ボーナス.
        DamageBonusNum,						// ダメージ量ボーナス.
        LevelDiffBonusText,					// レベル差ボーナス.
        LevelDiffBonusNum,					// レベル差ボーナス.
        RankBonusText,						// 順位ボーナス.
        RankBonusNum,						// 順位ボーナス.
        AcquisitionPointText,				// 獲得ポイント.
        AcquisitionPointNum,				// 獲得ポイント.
        NowPointText,						// 現在のポイント.
        NowPointNum,						// 現在のポイント.
        TimeBonusText,						// 短時間ボーナス.
        WinBonusText,						// 勝利ボーナス.

        Visible,                            // 装備
        WindowAndTextAnim,
        WindowOnlyAnim,
        TextAnim,

        Max,
    };
    struct UseUi
    {
        public UILabel BasisPointText;
        public UILabel BasisPointNum;
        public UILabel SurvivalBonusText;
        public UILabel SurvivalBonusNum;
        public UILabel HPBonusText;
        public UILabel HPBonusNum;
        public UILabel DamageBonusText;
        public UILabel DamageBonusNum;
        public UILabel LevelDiffBonusText;
        public UILabel LevelDiffBonusNum;
        public UILabel RankBonusText;
        public UILabel RankBonusNum;
        public UILabel AcquisitionPointText;
        public UILabel AcquisitionPointNum;
        public UILabel NowPointText;
        public UILabel NowPointNum;
        public UILabel WinBonusText;

        public Animation WindowAndTextAnim;
        public Animation WindowOnlyAnim;
        public Animation TextAnim;
    }
    /// <summary>
    /// Passed to setupManageObjects in initialize; its 23 entries line up by position with
    /// EUiObject up to Max.
    /// </summary>
    static readonly string[] szUiObjectName =
	{
		"result_chara_01",
        "result_pt_01_text",
        "result_pt_count_01_text",
        "result_pt_02_text",
        "result_pt_count_02_text",
        "result_pt_03_text",
        "result_pt_count_03_text",
        "result_pt_04_text",
        "result_pt_count_04_text",
        "result_pt_05_text",
        "result_pt_count_05_text",
        "result_rb_06_text",
        "result_rb_count_06_text",
        "result_pt_count_06_text",
        "result_get_count_text",
        "result_pt_count_07_text",
        "result_now_count_text",
        "result_time_count_text",
        "result_win_count_text",
        "visible",                       // 装備.
        "UI_15_resuit_win",
        "result_window_02",
        "result_pt_dispiay",
    };

    /// <summary>
    /// Indexed by eUiAnim through GetAnimName, so the four entries must stay in the same order as
    /// that enum.
    /// </summary>
    static readonly string[] szUiAnimName =
	{
        "UI_15_right_in",               // 外から渡ってきて座るアニメ.
        "UI_15_right_out",              // 立って外に出て行くアニメ.
        "UI_ita_out",                   // 板だけが渡って外に行くアニメ.
        "UI_15_text_out",               // テキストのアニメ.
    };

    /// <summary>
    /// Local id carried by the button message; only Next (2) is handled in sendButtonMessage.
    /// </summary>
    enum eButtonLocalId
    {
        None,
        Next = 2,
    }

    /// <summary>
    /// Order matters: sendButtonMessage accepts Next only while m_Step is below BonusInit, so every
    /// step declared before BonusInit can receive the button.
    /// </summary>
    enum eStep
    {
        LoadInit,
        Load,

        InInit,
        In,         // アリーナから渡っての表示.

        VoiceInit,  // ボイスを再生.
        Voice,

        PointInit,  // 獲得ポイントのカウント準備開始.
        Point,      // 獲得ポイントのカウント.

        WaitInit,   // 次へ遷移待ち.
        Wait,

        BonusInit,  // ボーナス1
        Bonus,

        OutInit,    // 終了開始.
        Out,        // 終了.

        End,        // 終了.
    }

    enum eUiAnim
    {
        WindowAndTextIn,    // 板テキスト両方で座った状態でスタート.
        WindowAndTextOut,   // 板とテキストが渡って去っていく.

        WindowOnlyOut,      // 板だけが渡って去る.
        TextOut,            // テキストだけ単体で左に流れていく.
    }

    enum eSelectButton
    {
        None,
        Next,
    }

    const string LEVEL_DIFF_MINUS_COLOR = "[ff0000]";

    // 取得値======================
    int GetNumBonus()
    {
        // Number of reward entries; initialize turns a positive count into m_bBonus and the
        // starting m_BonusRestCount.
        return m_ResultData.rewards.Count;
    }

    int GetBasisPoint()
    {
        return (int)m_ResultData.result.p_base;
    }

    int GetSurvivalBonus()
    {
        return (int)m_ResultData.result.p_alive;
    }

    int GetHpBonus()
    {
        return (int)m_ResultData.result.p_hp;
    }

    int GetDamageBonus()
    {
        return (int)m_ResultData.result.p_turn;
    }

    int GetLevelDiffBonus()
    {
        return (int)m_ResultData.result.p_ds;
    }

    int GetRankBonus()
    {
        return (int)m_ResultData.result.p_potential;
    }

    float GetWinBonus() 
    {
        return m_ResultData.result.p_battle;
    }

    float GetRankingLimitedBonus()
    {
        return m_ResultData.result.p_limited;
    }

    /// <summary>
    /// Target passed to BeginPoint as the amount to count up; the server value is truncated to int.
    /// </summary>
    int GetAcquisitionPointTarget()
    {
		DebugLog.Print("p_now =" + (int)m_ResultData.result.p_now, DebugLog.Category.ALL);
        return (int)m_ResultData.result.p_now;
    }

    /// <summary>
    /// Before BeginPoint creates the counter this returns 0, so WriteInit in the InInit step shows
    /// the earned points as 0.
    /// </summary>
    int GetAcquisitionPointNow()
    {
        if (m_RenditionPoint != null)
        {
            return m_RenditionPoint.DrawValue;
        }

        return 0;
    }

    int GetOldPoint()
    {
        return (int)m_ResultData.result.oldPoints;
    }

    /// <summary>
    /// Falls back to the old total until counting starts. For example, with oldPoints 1200 the
    /// panel shows 1200 until BeginPoint runs, after which the counter's SumValue is shown.
    /// </summary>
    int GetNowPoint()
    {
        if (m_RenditionPoint != null)
        {
            return m_RenditionPoint.SumValue;
        }

        return GetOldPoint();
    }
    //==============================

    void WriteInit()
    {
        // ここであらかじめ文字列も入れておく.
        MessageManager messageManager = SystemManager.getMessageManager();
        m_UseUi.BasisPointText.text = messageManager.getMessage(EResourceMessage.START_AUTO, 416); // "基本獲得Pt.";
        m_UseUi.BasisPointNum.text = GetBasisPoint().ToString();

        m_UseUi.SurvivalBonusText.text = messageManager.getMessage(EResourceMessage.START_AUTO, 417); // "生存ボーナス";
        m_UseUi.SurvivalBonusNum.text = GetSurvivalBonus().ToString();

        m_UseUi.HPBonusText.text = messageManager.getMessage(EResourceMessage.START_AUTO, 418); // "残りHPボーナス";
        m_UseUi.HPBonusNum.text = GetHpBonus().ToString();

        m_UseUi.DamageBonusText.text = messageManager.getMessage(EResourceMessage.START_AUTO, 420); // "ダメージボーナス";
        m_UseUi.DamageBonusNum.text = GetDamageBonus().ToString();

        m_UseUi.LevelDiffBonusText.text = messageManager.getMessage(EResourceMessage.START_AUTO, 421); // "レベル差ボーナス";
        int ixLevelDiffBonus = GetLevelDiffBonus();
        m_UseUi.LevelDiffBonusNum.text = ixLevelDiffBonus.ToString();
        // A negative bonus such as -3 becomes "[ff0000]-3[-]", wrapping the number in the color
        // constant and the closing "[-]" tag; zero and positive values stay plain.
        if (ixLevelDiffBonus < 0)
        {   // マイナスだったら赤くする.
            m_UseUi.LevelDiffBonusNum.text =
                LEVEL_DIFF_MINUS_COLOR + m_UseUi.LevelDiffBonusNum.text + "[-]";
        }

        m_UseUi.RankBonusText.text = messageManager.getMessage(EResourceMessage.START_AUTO, 427); // "順位ボーナス";
        m_UseUi.RankBonusNum.text = GetRankBonus().ToString();

        m_UseUi.AcquisitionPointText.text = messageManager.getMessage(EResourceMessage.START_AUTO, 428); // "獲得ポイント";
        m_UseUi.AcquisitionPointNum.text = GetAcquisitionPointNow().ToString();

        m_UseUi.NowPointText.text = messageManager.getMessage(EResourceMessage.START_AUTO, 429); // "現在のポイント";
        m_UseUi.NowPointNum.text = GetNowPoint().ToString();

        // ドラゴン.
        m_UseUi.WinBonusText.text =
            messageManager.getFormatMessage(EResourceMessage.START_AUTO, 431, GetWinBonus()); // "勝利ボーナス";
    }

    /// <summary>
    /// Looks up the voice master of the player's leader unit and plays its arena_win or arena_lose
    /// entry. Nothing plays if the master is missing or the chosen id is -1.
    /// </summary>
    void PlayVoice(bool bWinFlag)
    {
        int iMstId = -1;
        // マスタ情報からボイスを取得する.
        MessageData.UnitVoiceMaster mst =
            GameManager.getUnitVoiceMaster((int)m_PlayerData.playerRef.leader_unit_data.unit_id);
        if (mst != null)
        {
            if (bWinFlag)
            {
                iMstId = (int)mst.arena_win;
            }
            else
            {
                iMstId = (int)mst.arena_lose;
            }

            if (iMstId != -1)
            {
                SoundManager soundManager = SystemManager.getSoundManager();
                soundManager.PlayVoice(iMstId);
            }
        }
    }

    // ポイント関連=================

    // ポイント開始.
    void BeginPoint()
    {
		DebugLog.Print("Begin Point", DebugLog.Category.ALL);

        // The counter starts from the earned target and the old total; UpdatePoint and the getters
        // read its DrawValue and SumValue from then on.
        m_RenditionPoint = new RenditionCountUpDown(GetAcquisitionPointTarget(), GetOldPoint());
    }

    /// <summary>
    /// Steps the counter once and copies both values into the labels; the Point step calls it every
    /// frame, and once more after Full when Next is pressed.
    /// </summary>
    void UpdatePoint()
    {
        m_RenditionPoint.Update();

        m_UseUi.AcquisitionPointNum.text =
            m_RenditionPoint.DrawValue.ToString();

        m_UseUi.NowPointNum.text =
            m_RenditionPoint.SumValue.ToString();
    }

    /// <summary>
    /// ポイントが終わったかどうか.
    /// </summary>
    /// <returns></returns>
    bool isEndPoint()
    {
        // Only valid after BeginPoint; the Point step calls it only after PointInit has created
        // the counter.
        return m_RenditionPoint.isEnd();
    }

    // ボーナス関連============================

    void BeginBonus()
    {
        // Adds the child under the Bonus object obtained from the screen and stores the returned
        // handle for isEndBonus.
        m_ChildObj = addObject(new objectArenaResultBonus(m_BonusIndex), sendMessageScreen(objectArenaResult.eReceiveMessage.GetManageGameObject, EUi15Object.Bonus) as GameObject);
    }

    void UpdateBonus()
    {
    }

    /// <summary>
    /// The bonus counts as finished as soon as the top screen no longer reports the child object as
    /// alive.
    /// </summary>
    bool isEndBonus()
    {
        BaseScreen pTopScreen = SystemManager.getScreen(getScreenId(), true);
        if (pTopScreen.isObjectAlive(m_ChildObj))
        {
            return false;
        }

        return true;
    }
    //==========================

    // アニメへのポーターメソッド===============
    string GetAnimName(eUiAnim in_Anim)
    {
        // Casts the enum to an index into szUiAnimName; the two must keep matching lengths and
        // order.
        return szUiAnimName[(int)in_Anim];
    }

    /// <summary>
    /// Starts the board animation here and asks the parent screen to start its title and window
    /// in-animations; isEndInOutAnim later waits for the title part.
    /// </summary>
    void PlayInAnim()
    {
        m_UseUi.WindowAndTextAnim.Play(
            GetAnimName(eUiAnim.WindowAndTextIn));

        // タイトルを動かす.
        sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimTitleIn);
        // ウィンドウも動かす.
        sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimWindowIn);
    }

    /// <summary>
    /// With bonuses, only the board leaves, because the text was already sent out by TextOut in the
    /// Wait step. Without bonuses, board and text leave together. The title and window
    /// out-animations are requested in both cases.
    /// </summary>
    void PlayOutAnim()
    {
        if (m_bBonus == true)
        {   // ボーナスが有りだったら、ボードだけを外に動かす.
            m_UseUi.WindowOnlyAnim.Play(
                GetAnimName(eUiAnim.WindowOnlyOut));

            // タイトルを動かす.
            sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimTitleOut);
            // ウィンドウも動かす.
            sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimWindowOut);
        }
        else
        {   // ボーナスがなければ、ボードとテキストを一緒に外に動かす.
            m_UseUi.WindowAndTextAnim.Play(
                GetAnimName(eUiAnim.WindowAndTextOut));

            // タイトルを動かす.
            sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimTitleOut);
            // ウィンドウも動かす.
            sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimWindowOut);
        }

        // 外に出るアニメ.
        List<GameObject> main_anim_objs = new List<GameObject>();

        // 獲得ポイントの文字は動いていて欲しくないので、除外、利得ポイント.
        main_anim_objs.Add(getManageGameObject(0) as GameObject);

        // Index 0 is the CharaTexture object, per EUiObject. The Visible object is passed
        // separately, and the returned list is stored so release can clear it.
        animationObjects_ = screenArenaResult.AddOutAnimation(
            main_anim_objs, getManageGameObject((int)EUiObject.Visible) as GameObject);

        for (int i = 0; i < animationObjects_.Count; i++)
        {
            animationObjects_[i].animation.Play("Out");
        }
    }
    // =================================

    public override void initialize()
    {
        // Calls the base first, then registers the managed objects; every getManageGameObject call
        // below depends on setupManageObjects having run.
        base.initialize();
        setupManageObjects(szUiObjectName);

        // 戦闘のリザルトデータをとってくる.
        m_ResultData = sendMessageScreen(
            screenArenaResult.eReceiveMessage.GetResultDataNet) as INetReqKenkas_calcKenkaResult.SResponce;
        
        // ウィンドウのオブジェクトをとってくる.
        // ウィンドウ関連のモノが、common_subなのでそこから取得する.
        m_CommonObjSub = sendMessageScreen(
            objectArenaResult.eReceiveMessage.GetManageGameObject, 
                EUi15Object.Common_Sub) as GameObject;
        // The window objects belong to the common sub screen, so they are requested from the
        // parent rather than from this object's managed list.
        m_WindowObj = sendMessageScreen(
            objectArenaResult.eReceiveMessage.GetManageGameObject,
                EUi15Object.Window) as GameObject;

        // プレイヤーデータを取得.
        m_PlayerData = sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData)
            as INetReqMypages_getSyncMypageData.SPlayerData;

        // アリーナの情報を取得.
        m_ArenaInfo = sendMessageScreen(screenArenaResult.eReceiveMessage.GetResultData)
            as screenArenaResult.ArenaResultData;

        // 使うUIのキャッシュ.
        m_UseUi.BasisPointText = getManageGameObject((int)EUiObject.BasisPointText).GetComponent<UILabel>();
        m_UseUi.BasisPointNum = getManageGameObject((int)EUiObject.BasisPointNum).GetComponent<UILabel>();
        m_UseUi.SurvivalBonusText = getManageGameObject((int)EUiObject.SurvivalBonusText).GetComponent<UILabel>();
        m_UseUi.SurvivalBonusNum = getManageGameObject((int)EUiObject.SurvivalBonusNum).GetComponent<UILabel>();
        m_UseUi.HPBonusText = getManageGameObject((int)EUiObject.HPBonusText).GetComponent<UILabel>();
        m_UseUi.HPBonusNum = getManageGameObject((int)EUiObject.HPBonusNum).GetComponent<UILabel>();
        m_UseUi.DamageBonusText = getManageGameObject((int)EUiObject.DamageBonusText).GetComponent<UILabel>();
        m_UseUi.DamageBonusNum = getManageGameObject((int)EUiObject.DamageBonusNum).GetComponent<UILabel>();
        m_UseUi.LevelDiffBonusText = getManageGameObject((int)EUiObject.LevelDiffBonusText).GetComponent<UILabel>();
        m_UseUi.LevelDiffBonusNum = getManageGameObject((int)EUiObject.LevelDiffBonusNum).GetComponent<UILabel>();
        m_UseUi.RankBonusText = getManageGameObject((int)EUiObject.RankBonusText).GetComponent<UILabel>();
        m_UseUi.RankBonusNum = getManageGameObject((int)EUiObject.RankBonusNum).GetComponent<UILabel>();
        m_UseUi.AcquisitionPointText = getManageGameObject((int)EUiObject.AcquisitionPointText).GetComponent<UILabel>();
        m_UseUi.AcquisitionPointNum = getManageGameObject((int)EUiObject.AcquisitionPointNum).GetComponent<UILabel>();
        m_UseUi.NowPointText = getManageGameObject((int)EUiObject.NowPointText).GetComponent<UILabel>();
        m_UseUi.NowPointNum = getManageGameObject((int)EUiObject.NowPointNum).GetComponent<UILabel>();


        m_UseUi.WinBonusText = getManageGameObject((int)EUiObject.WinBonusText).GetComponent<UILabel>();

        m_UseUi.WindowAndTextAnim = getManageGameObject((int)EUiObject
            .WindowAndTextAnim).GetComponent<Animation>();
        m_UseUi.WindowOnlyAnim = getManageGameObject((int)EUiObject
            .WindowOnlyAnim).GetComponent<Animation>();
        m_UseUi.TextAnim = getManageGameObject((int)EUiObject
            .TextAnim).GetComponent<Animation>();

        // アニメを停止しておく.
        m_UseUi.WindowAndTextAnim.Stop();
        // All three board animations are stopped so nothing plays before the InInit step starts
        // them.
        m_UseUi.WindowOnlyAnim.Stop();
        m_UseUi.TextAnim.Stop();

        // ボーナスの数を見る.
        m_BonusRestCount = GetNumBonus();
        // m_bBonus is only ever set to true here; it chooses which out-animation PlayOutAnim plays
        // and which animation isEndInOutAnim checks.
        if (m_BonusRestCount > 0)
        {   // ボーナスが有りかどうか.
            m_bBonus = true;
        }
        // ボーナスのインデックスを見ておく.
        m_BonusIndex = 0;

        // 非表示状態にしておく.
        setActiveFlag(false);
        // The panel and the shared window stay hidden through loading; the InInit step turns them
        // on again.
        m_CommonObjSub.SetActive(false);
        m_WindowObj.SetActive(false);

        m_SelectButton = eSelectButton.None;
        // The next update starts the texture load.
        m_Step = eStep.LoadInit;
    }

    public override void _initialize()
    {
        base._initialize();
    }
    /// <summary>
    /// Each frame either counts down m_WaitTimer or runs steps in a loop until the step stops
    /// changing or a wait is set. This lets several quick steps complete in one frame.
    /// </summary>
    public override void update()
    {
        base.update();

        // A pending button press skips the countdown for this frame, but the loop below still
        // stops after one pass while the timer is positive.
        if (m_SelectButton == eSelectButton.None)
        {   // ボタン選択がなく
            if (m_WaitTimer > 0)
            {   // ウェイトがあったら.
                m_WaitTimer -= Time.deltaTime;
                return;
                // ウェイト中は以下を動かない.
            }
        }

        eStep backup;
        // Trace with Next pressed during Point: Full and UpdatePoint run and the step becomes
        // WaitInit. The button is cleared, WaitInit becomes Wait, and Wait sees no button, so the
        // loop stops. The count is completed, but a second press is needed to leave Wait.
        do
        {
            backup = m_Step;
            switch (m_Step)
            {
                case eStep.LoadInit:
                    // ディレクトリを指定して、テクスチャをロードさせる.
                    m_CharaTextureId = ResourceManager.requestLoad(
                        GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaFullPng,
                        m_PlayerData.playerRef.image_no),
                        EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
                    m_Step = eStep.Load;
                    break;

                case eStep.Load:
                    // While the texture is loading the step does not change, so the loop exits and
                    // this check repeats next frame.
                    if (ResourceManager.isLoaded(m_CharaTextureId) == false)
                    {   // ロード中.
                        break;
                    }
                    // テクスチャを当てる.
                    getManageGameObject((int)EUiObject.CharaTexture).GetComponent<UITexture>().
                        mainTexture = ResourceManager.getTexture(m_CharaTextureId); 
                    m_Step = eStep.InInit;
                    break;

                case eStep.InInit:
                    // アリーナキャプションを変更.
                    sendMessageScreen(objectArenaResult.eReceiveMessage.SetTitleText,
                        SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 425)); // "アリーナ";

                    // Turns on the whole panel hierarchy and the shared sub screen and window that
                    // initialize hid.
                    Utility.setActiveFlagGameObjectInChildren(getGameObject(), true);

                    Utility.setActiveFlagGameObjectInChildren(m_CommonObjSub, true);
                    Utility.setActiveFlagGameObjectInChildren(m_WindowObj, true);

                    // ランキングボーナスが1より大きいかどうか.
                    if (GetRankingLimitedBonus() > 1)
                    {   // アクティブにして、値を入れる.
                        getManageGameObject((int)EUiObject.TimeBonusText).SetActive(true);

                        getManageGameObject((int)EUiObject.TimeBonusText).GetComponent<UILabel>().
                            text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 430,
                            GetRankingLimitedBonus());
                    }
                    else
                    {
                        getManageGameObject((int)EUiObject.TimeBonusText).SetActive(false);
                    }
                    // 勝利ボーナスが1以下だったら非表示.
                    if (GetWinBonus() <= 1.0f)
                    {
                        getManageGameObject((int)EUiObject.WinBonusText).SetActive(false);
                    }

                    // イン状態のアニメを再生.
                    m_UseUi.WindowAndTextAnim.Stop();
                    m_UseUi.WindowOnlyAnim.Stop();
                    m_UseUi.TextAnim.Stop();

                    WriteInit();

                    // アニメ再生.
                    PlayInAnim();

                    m_Step = eStep.In;
                    break;

                case eStep.In:
                    // Waits on the board animation chosen by m_bBonus and on the parent's title
                    // animation.
                    if (isEndInOutAnim() == false)
                    {
                        break;
                    }
                    // 終わったらポイント開始準備.
                    m_Step = eStep.VoiceInit;
                    break;

                case eStep.VoiceInit:   // ポイント開始.
                    // The half-second wait starts with the voice, so the loop exits here and the
                    // Voice step runs only after the timer runs out.
                    m_WaitTimer = 0.5f;
                    PlayVoice(m_ArenaInfo.Local.isWin);
                    m_Step = eStep.Voice;
                    break;

                case eStep.Voice:
                    m_Step = eStep.PointInit;
                    break;

                case eStep.PointInit:   // ポイント開始.
                    BeginPoint();
                    m_Step = eStep.Point;
                    break;

                case eStep.Point:   // ポイント中.
                    // Next jumps the counter to its end value, then updates the labels once so
                    // they show the final numbers.
                    if (m_SelectButton == eSelectButton.Next)
                    {   // 促すボタンを押されたら.
                        m_RenditionPoint.Full();
                        UpdatePoint();
                        // SE再生.
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

                        m_Step = eStep.WaitInit;
                    }
                    else
                    {
                        UpdatePoint();
                        if (isEndPoint() == false)
                        {   // 終了してなければ.
                            break;
                        }
                        m_Step = eStep.WaitInit;
                    }
                    break;

                case eStep.WaitInit:
                    m_Step = eStep.Wait;
                    break;

                // Stays here each frame until Next is pressed; with rewards left the text slides
                // out first, otherwise the panel goes straight to leaving.
                case eStep.Wait:
                    DebugNext();
                    if (m_SelectButton == eSelectButton.None)
                    {   // ボタン押されてなければ終了.
                        break;
                    }
                    if (m_BonusRestCount > 0)
                    {   // ボーナス残ってたら.
                        // テキストを外に出すアニメは遷移前に流す.
                        m_UseUi.TextAnim.Play(GetAnimName(eUiAnim.TextOut));

                        // SE再生.
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

                        m_Step = eStep.BonusInit;
                    }
                    else
                    {   // 終了.
                        m_Step = eStep.OutInit;
                    }
                    break;

                case eStep.BonusInit:   // ボーナス開始.
                    BeginBonus();
                    // Clears any press and any leftover wait so the bonus begins without delay;
                    // from here on sendButtonMessage refuses Next.
                    m_SelectButton = eSelectButton.None;
                    m_WaitTimer = 0;
                    m_Step = eStep.Bonus;
                    break;

                case eStep.Bonus:   // ボーナス中.
                    UpdateBonus();
                    // 終了したかどうか.
                    if (isEndBonus() == false)
                    {
                        break;
                    }
                    // 終了したら.
                    // インデックス加算.
                    m_BonusIndex++;
                    // 残り回数減らす.
                    m_BonusRestCount--;
                    if (m_BonusRestCount > 0)
                    {   // ボーナス残っていたら.
                        // 次のボーナスへ.
                        m_Step = eStep.BonusInit;
                    }
                    else
                    {
                        // 終了.
                        m_Step = eStep.OutInit;
                    }
                    break;

                case eStep.OutInit:    // 終了への処理開始.
                    // 外に出ていくアニメを再生.
                    PlayOutAnim();

                    m_Step = eStep.Out;
                    break;

                case eStep.Out:    // 終了への処理開始.
                    // 終了するのを見る.
                    if (isEndInOutAnim() == false)
                    {   // アニメが終わっているかどうか.
                        break;
                    }
                    // 終了する.
                    sendMessageScreen(screenArenaResult.eReceiveMessage.NextCategory);

                    m_Step = eStep.End;
                    break;

                case eStep.End:
                    // 非表示.
                    setActiveFlag(false);
                    break;
            }
            // 選択をリセットする.
            m_SelectButton = eSelectButton.None;
        } while ((m_WaitTimer <= 0) && (backup != m_Step));
    }

    /// <summary>
    /// Returns false while the relevant board animation or the parent's title animation is playing.
    /// </summary>
    bool isEndInOutAnim()
    {
        if (m_bBonus)
        {
            if (m_UseUi.WindowOnlyAnim.isPlaying)
            {   // ボーナスが有りだったら、ボードだけのアニメ.
                return false;
            }
        }
        else
        {
            if (m_UseUi.WindowAndTextAnim.isPlaying)
            {   // ボーナスなしだったら、ボードとテキストのアニメ.
                return false;
            }
        }
        // アニメ途中.
        if ((bool)sendMessageScreen(objectArenaResult.eReceiveMessage.IsPlayAnimTitle))
        {   // タイトルアニメ.
            return false;
        }

        return true;
    }

    /// <summary>
    /// アニメが終了しているかどうか.
    /// </summary>
    /// <returns></returns>
    bool isEndAnim(GameObject in_Obj)
    {
        if ((null != in_Obj) && (null != in_Obj.animation))
        {   // InObjにアニメーションがあったら.
            return !(in_Obj.animation.isPlaying);
        }

        for (int i = 0; i < animationObjects_.Count; i++)
        {
            GameObject anim_obj = animationObjects_[i];
            // 一つでも再生中なら終了.
            if (anim_obj.animation.isPlaying == true)
            {
                return false;
            }
        }

        return true;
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
        // Frees the character texture only if LoadInit requested it.
        if (m_CharaTextureId != 0)
        {
            ResourceManager.release(m_CharaTextureId, true);
        }

        // 非表示にする.
        setActiveFlag(false);
        // Clear runs only when animationObjects_ exists. It is only set in PlayOutAnim.
        if (animationObjects_ != null)
        {
            animationObjects_.Clear();
        }

        base.release();
    }

    // デバッグ用の次へ進める.
    void DebugNext()
    {
    }

    /// <summary>
    /// For button id 19 with local id Next, a press is recorded only before BonusInit. From
    /// BonusInit on, it returns false without reaching the base handler. Every other message goes
    /// to the base.
    /// </summary>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        switch (pParam.iId_)
        {
            case 19:
                switch ((eButtonLocalId)pParam.iLocalId_)
                {
                    case eButtonLocalId.Next:
                        // ボーナス開始前なら、次へ行ける.
                        if (m_Step < eStep.BonusInit)
                        {   // 次へ行ける.
                            m_SelectButton = eSelectButton.Next;
                        }
                        else
                        {	// ボーナス以降はボタンを受けつけない.
                            return false;
                        }
                        break;
                }
                break;
        }

        return base.sendButtonMessage(pParam);
    }
}
