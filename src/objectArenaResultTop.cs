/*
 * Animates the arena result points and runs the result top panel. RenditionCountUpDown moves a
 * displayed count from old points toward the target total. objectArenaResultTop gathers the result
 * data, shared objects and labels in initialize, and its update step machine loads the character
 * image, plays the in animation and a voice, and counts the points up. After a Next press it
 * spawns one objectArenaResultBonus per reward in turn, waiting for each to die. It then plays the
 * out animation and asks the screen for the next category. Whether rewards exist decides which out
 * animation plays and which one is polled.
 */
using UnityEngine;

/// <summary>
/// Counts a displayed value from 0 to in_Target - in_Old, easing in by a share of the remaining
/// gap each Update.
/// </summary>
public class RenditionCountUpDown
{
    /// <summary>
    /// Delegates to Init, so a new instance and a reset instance start from the same state.
    /// </summary>
    public RenditionCountUpDown(int in_Target, int in_Old)
    {
        Init(in_Target, in_Old);
    }
    /// <summary>
    /// Offset from the old value that has been counted so far; SumValue adds it back to give the
    /// absolute total.
    /// </summary>
    private int m_DrawValue_;
    private int m_TargetValue_;
    private int m_OldValue_;
    private bool m_bEnd;
    /// <summary>
    /// Share of the remaining gap added per Update. Init resets it to 0.2, so a value set through
    /// Revision only lasts until the next Init.
    /// </summary>
    private float m_Revision = 0.2f;

    public int DrawValue
    {
        get
        {
            return m_DrawValue_;
        }
    }

    public int SumValue
    {
        get
        {
            return m_OldValue_ + m_DrawValue_;
        }
    }

    public float Revision
    {
        get
        {
            return m_Revision;
        }
        set
        {
            m_Revision = value;
        }
    }

    public void Init(int in_Target, int in_Old)
    {
        DebugLog.Print("Target = " + in_Target + ", Old = " + in_Old, DebugLog.Category.ALL);
        m_TargetValue_ = in_Target;
        m_OldValue_ = in_Old;
        m_DrawValue_ = 0;
        m_bEnd = false;
        m_Revision = 0.2f;
        // Equal target and old finishes at once with DrawValue 0, the same value Full gives.
        if (in_Target == in_Old)
        {
            DebugLog.Print("begin and end", DebugLog.Category.ALL);
            m_DrawValue_ = 0;
            m_bEnd = true;
        }
    }

    public void Update()
    {
        if (m_bEnd)
        {
            return;
        }

        // With target 150 and old 100, the first Update has a gap of 50 and adds (int)(50 * 0.2) =
        // 10, giving sum 110. The next adds (int)(40 * 0.2) = 8, giving 118. The cast truncates
        // toward zero, so -3 * 0.2 becomes 0 before the clamp below.
        int Gap = m_TargetValue_ - SumValue;
        int AddDispValue = (int)((float)Gap * m_Revision);
        // The minimum step of 1 keeps the count moving once the gap times Revision falls under 1;
        // with a target below old the gap is negative, so the count moves down by at least 1.
        if (Gap >= 0 && AddDispValue < 1)
        {
            AddDispValue = 1;
        }
        else if (Gap < 0 && AddDispValue > -1)
        {
            AddDispValue = -1;
        }
        DebugLog.Print("Add Value = " + AddDispValue + ", SumValue = " + SumValue, DebugLog.Category.ALL);

        m_DrawValue_ += AddDispValue;

        // Testing with >= or <= instead of equality stops the count even when a step passes the
        // target, as it can when Revision is above 1. In that case DrawValue is left past the
        // target.
        if (Gap >= 0 ? SumValue >= m_TargetValue_ : SumValue <= m_TargetValue_)
        {
            // いったん全表示を飛ばして終了。
            m_bEnd = true;
        }
    }

    public void Full()
    {
        // Makes SumValue equal the target exactly, so a later Update returns at once.
        m_DrawValue_ = m_TargetValue_ - m_OldValue_;
        m_bEnd = true;
    }

    public bool isEnd()
    {
        return m_bEnd;
    }
}


public class objectArenaResultTop : Base2DObject {

    // 色
    private const string LEVEL_DIFF_MINUS_COLOR = "[ff0000]";

    // 画面パーツ
	private enum EUiObject
	{
		/// <summary>
		/// Each value is an index into szUiObjectName, so entries in both lists must stay in the
		/// same order.
		/// </summary>
		CharaTexture = 0,
		BasisPointText,
		BasisPointNum,
		SurvivalBonusText,
		SurvivalBonusNum,
		HPBonusText,
		HPBonusNum,
		DamageBonusText,
		DamageBonusNum,
		LevelDiffBonusText,
		LevelDiffBonusNum,
		AcquisitionPointText,
		AcquisitionPointNum,
		NowPointText,
		NowPointNum,
		
		Visible,
		WindowAndTextAnim,
		WindowOnlyAnim,
		TextAnim,

		Max,
	}
	
    /// <summary>
    /// Object names registered through setupManageObjects in initialize; position here is the index
    /// used by getManageGameObject.
    /// </summary>
    private static readonly string[] szUiObjectName = {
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
		"result_pt_count_06_text",
		"result_get_count_text",
		"result_pt_count_07_text",
		"result_now_count_text",

		"visible",

		"UI_15_resuit_win",
		"result_window_02",
		"result_pt_dispiay",
    };
    

    /// <summary>
    /// Clip names indexed by eUiAnim through GetAnimName, so both lists must keep the same order.
    /// </summary>
    static readonly string[] szUiAnimName = {
        "UI_15_right_in", 
        "UI_15_right_out", 
        "UI_ita_out",
        "UI_15_text_out",
    };


    private enum eUiAnim
    {
        WindowAndTextIn,
        WindowAndTextOut,
        WindowOnlyOut,
        TextOut,
    }

    // 演出ステップ
    private enum eStep
    {
        /// <summary>
        /// Order matters beyond the flow: sendButtonMessage accepts Next only while m_Step compares
        /// below BonusInit.
        /// </summary>
        LoadInit = 0,
        Load,
        
        InInit,
        In,
        
        VoiceInit,
        Voice,

        PointInit,
        Point,

        WaitInit,
        Wait,

        BonusInit,
        Bonus,
        
        OutInit,
        Out,

        End,
    }


    private enum eSelectButton
    {
        None = 0,
        Next,
    }

    //ボタンID.
    private enum eButtonLocalId
    {
        None = 0,
        /// <summary>
        /// Compared with the input's local id when the button id is 19.
        /// </summary>
        Next = 2,
    };

    private eStep m_Step;
    private eSelectButton m_SelectButton;
	/// <summary>
	/// Objects owned by the parent result screen. initialize hides them and InInit shows them
	/// again.
	/// </summary>
	private UnityEngine.GameObject m_CommonObjSub;
	private UnityEngine.GameObject m_WindowObj;

    private INetReqKenkas_calcKenkaResult.SResponce m_ResultData;
    private INetReqMypages_getSyncMypageData.SPlayerData m_PlayerData;

    /// <summary>
    /// Zero means no texture was requested; release frees the texture only when this is non-zero.
    /// </summary>
    private uint m_CharaTextureId;

    private int m_DrawValue;

    /// <summary>
    /// While it is positive and no button is pending, update only counts it down by Time.deltaTime
    /// and returns. VoiceInit sets it to 0.5 and BonusInit clears it.
    /// </summary>
    private float m_WaitTimer;
    /// <summary>
    /// Id returned by addObject for the current bonus child; isEndBonus polls the screen with it.
    /// </summary>
    private uint m_ChildObj;

    // アニメオブジェクト。
	private System.Collections.Generic.List<UnityEngine.GameObject> animationObjects_;
    private UseUi m_UseUi;

    /// <summary>
    /// Null until BeginPoint, so the point getters fall back to 0 and the old points before then.
    /// </summary>
    private RenditionCountUpDown m_RenditionPoint;

    /// <summary>
    /// Components cached once in initialize so update and WriteInit don't look them up again.
    /// </summary>
    private struct UseUi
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
        public UILabel AcquisitionPointText;
        public UILabel AcquisitionPointNum;
        public UILabel NowPointText;
        public UILabel NowPointNum;

        public Animation WindowAndTextAnim;
        public Animation WindowOnlyAnim;
        public Animation TextAnim;
    }

    /// <summary>
    /// True only when rewards is non-empty, which is also when the TextOut animation runs in Wait.
    /// </summary>
    private bool m_bBonus;
    /// <summary>
    /// Rewards still to show; it counts down after each bonus child dies.
    /// </summary>
    private int m_BonusRestCount;
    /// <summary>
    /// Index into rewards for the next bonus child, counting up from 0.
    /// </summary>
    private int m_BonusIndex;

    /// <summary>
    /// Fetches the result data, the shared objects and the player data, caches the labels and
    /// animations, and counts the rewards. It hides itself and the shared objects so nothing shows
    /// before the character texture has loaded.
    /// </summary>
    public override void initialize()
    {
        base.initialize();

        setupManageObjects(szUiObjectName);

        m_ResultData = sendMessageScreen(screenArenaResult.eReceiveMessage.GetResultDataNet) as INetReqKenkas_calcKenkaResult.SResponce;
		m_CommonObjSub = sendMessageScreen(objectArenaResult.eReceiveMessage.GetManageGameObject, EUi15Object.Common_Sub) as UnityEngine.GameObject;
        m_WindowObj = sendMessageScreen(objectArenaResult.eReceiveMessage.GetManageGameObject, EUi15Object.Window) as UnityEngine.GameObject;
        m_PlayerData = sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;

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
        m_UseUi.AcquisitionPointText = getManageGameObject((int)EUiObject.AcquisitionPointText).GetComponent<UILabel>();
        m_UseUi.AcquisitionPointNum = getManageGameObject((int)EUiObject.AcquisitionPointNum).GetComponent<UILabel>();
        m_UseUi.NowPointText = getManageGameObject((int)EUiObject.NowPointText).GetComponent<UILabel>();
        m_UseUi.NowPointNum = getManageGameObject((int)EUiObject.NowPointNum).GetComponent<UILabel>();
        m_UseUi.WindowAndTextAnim = getManageGameObject((int)EUiObject.WindowAndTextAnim).GetComponent<Animation>();
        m_UseUi.WindowOnlyAnim = getManageGameObject((int)EUiObject.WindowOnlyAnim).GetComponent<Animation>();
        m_UseUi.TextAnim = getManageGameObject((int)EUiObject.TextAnim).GetComponent<Animation>();
        
        // Stops the three animations so none plays before InInit starts the in animation.
        m_UseUi.WindowAndTextAnim.Stop();
        m_UseUi.WindowOnlyAnim.Stop();
        m_UseUi.TextAnim.Stop();
        


        // Reward count; any value above zero makes this a bonus run.
        m_BonusRestCount = GetNumBonus();
        if (m_BonusRestCount > 0)
        {
            m_bBonus = true;
        }
        m_BonusIndex = 0;




        setActiveFlag(false);
		m_CommonObjSub.SetActive(false);
        m_WindowObj.SetActive(false);
        m_SelectButton = eSelectButton.None;
        m_Step = eStep.LoadInit;
    }

    public override void _initialize()
    {
        base._initialize();
    }

    /// <summary>
    /// A pending Next press bypasses the countdown for this update only, and the timer is not
    /// cleared here. The loop below still ends after its first pass while the timer stays positive.
    /// </summary>
    public override void update()
    {
        base.update();

        if (m_SelectButton == eSelectButton.None && m_WaitTimer > 0)
        {
            m_WaitTimer -= Time.deltaTime;
            return;
        }

        eStep OldStep = m_Step;

        do
        {
            // 状態チェック
            OldStep = m_Step;

            switch (m_Step)
            {
                //初期化開始の指定
                case eStep.LoadInit:
                    {
                        // キャラ画像
                        m_CharaTextureId = ResourceManager.requestLoad(GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaFullPng, m_PlayerData.playerRef.image_no), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);

                        m_Step = eStep.Load;
                    }
                    break;
                //UIのロードまち
                case eStep.Load:
                    {
                        if (!ResourceManager.isLoaded(m_CharaTextureId))
                        {
                            // Leaves the step unchanged, ending the loop until a later update
                            // finds the texture loaded.
                            break;
                        }
                        getManageGameObject((int)EUiObject.CharaTexture).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(m_CharaTextureId);

                        m_Step = eStep.InInit;
                    }
                    break;

                //初期化
                case eStep.InInit:
                    {
                        // ラベル
                        sendMessageScreen(objectArenaResult.eReceiveMessage.SetTitleText, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 400));        //アリーナ

                        // Undoes the hiding done in initialize; the animations are stopped again
                        // so the in animation starts from its beginning.
                        Utility.setActiveFlagGameObjectInChildren(getGameObject(), true);
						Utility.setActiveFlagGameObjectInChildren(m_CommonObjSub, true);
                        Utility.setActiveFlagGameObjectInChildren(m_WindowObj, true);
						m_UseUi.WindowAndTextAnim.Stop();
						m_UseUi.WindowOnlyAnim.Stop();
						m_UseUi.TextAnim.Stop();
                        // Runs before BeginPoint, so the point labels show 0 acquired and the old
                        // points as the current total.
                        WriteInit();

                        // アニメ
                        PlayInAnim();



                        m_Step = eStep.In;
                    }
                    break;

                //インのアニメまち
                case eStep.In:
                    {
                        // Waits for the window animation chosen by m_bBonus and for the screen's
                        // title animation.
                        if (!isEndInOutAnim())
                        {
                            break;
                        }
                        m_Step = eStep.VoiceInit;
                    }
                    break;


                case eStep.VoiceInit:
                    {
                        // A positive timer stops the loop right after this step, so the count
                        // waits for about 0.5 seconds of update time after the voice starts.
                        m_WaitTimer = 0.5f;
                        PlayVoice();
                        m_Step = eStep.Voice;
                    }
                    break;

                case eStep.Voice:
                    {
                        m_Step = eStep.PointInit;
                    }
                    break;

                case eStep.PointInit:
                    {
                        BeginPoint();
                        m_Step = eStep.Point;
                    }
                    break;


                case eStep.Point:
                    {
                        // A Next press skips the count. UpdatePoint after Full only rewrites the
                        // labels, because Update returns at once once the count has ended.
                        if(m_SelectButton == eSelectButton.Next)
                        {
                            // スキップさせる。
                            m_RenditionPoint.Full();
                            UpdatePoint();
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            m_Step = eStep.WaitInit;
                        }
                        else
                        {
                            UpdatePoint();
                            if(isEndPoint())
                            {
                              // 終わったら次へ。
                              m_Step = eStep.WaitInit;
                            }
                        }
                    }
                    break;



                //待ちの指定
                case eStep.WaitInit:
                    {
                        m_Step = eStep.Wait;
                    }
                    break;
                //待ち
                case eStep.Wait:
                    {
                        DebugNext();

                        // Waits with the step unchanged until a Next press arrives.
                        if (m_SelectButton == eSelectButton.None)
                        {
                            break;
                        }

                        //ボーナスが無い場合、outへ、
                        if (m_BonusRestCount <= 0)
                        {
                            m_Step = eStep.OutInit;
                        }
                        //ボーナスがあるので、テキスト出現を演出して、ボーナスへ
                        else
                        {
							// With rewards, the text block animates out here, and PlayOutAnim
							// later plays only the window part.
							m_UseUi.TextAnim.Play(GetAnimName(eUiAnim.TextOut));
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            m_Step = eStep.BonusInit;
                        }
                    }
                    break;


                case eStep.BonusInit:
                    {
                        // Spawns the child for the reward at m_BonusIndex. The selection and timer
                        // are cleared so nothing pending carries into the bonus steps.
                        BeginBonus();
                        m_SelectButton = eSelectButton.None;
                        m_WaitTimer = 0.0f;


                        m_Step = eStep.Bonus;
                    }
                    break;



                case eStep.Bonus:
                    {
                        UpdateBonus();

                        // ボーナスが進行中なら抜ける。
                        if (!isEndBonus())
                        {
                            break;
                        }

                        // With two rewards, index 0 runs first, then index becomes 1 and the rest
                        // count 1, so BonusInit runs again. After the second child, the rest count
                        // is 0 and the machine goes to OutInit.
                        m_BonusIndex++;
                        m_BonusRestCount--;

                        if (m_BonusRestCount > 0)
                        {
                            m_Step = eStep.BonusInit;
                        }
                        else
                        {
                            m_Step = eStep.OutInit;
                        }
                    }
                    break;

                //終了開始の指定
                case eStep.OutInit:
                    {
                        // アニメ
                        PlayOutAnim();
                        m_Step = eStep.Out;
                    }
                    break;
                //アウトまちアニメまち
                case eStep.Out:
                    {
                        if (!isEndInOutAnim())
                        {
                            break;
                        }
                        // Tells the screen to move on only after all out animations tracked by
                        // isEndInOutAnim have stopped.
                        sendMessageScreen(screenArenaResult.eReceiveMessage.NextCategory);
                        m_Step = eStep.End;
                    }
                    break;


                //終了
                case eStep.End:
                    {
                        // Stops the loop because the step is unchanged; it repeats on each later
                        // update.
                        setActiveFlag(false);
                    }
                    break;
            }
            // Every pass clears the selection, so a Next press is used by the first step that runs
            // after it. For example, a press during the in animation is dropped when In runs.
            m_SelectButton = eSelectButton.None;
        } while (!(m_WaitTimer > 0) && OldStep != m_Step);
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
        // Frees the texture requested in LoadInit only if one was requested.
        if (m_CharaTextureId != 0)
        {
            ResourceManager.release(m_CharaTextureId);
        }

        setActiveFlag(false);

		if (animationObjects_ != null)
		{
			animationObjects_.Clear();
		}
		
		base.release();
    }

	/// <summary>
	/// From BonusInit onward, Next is refused with false and the input is not passed to the base
	/// class. Other inputs, and Next before that point, reach the base class.
	/// </summary>
	public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        switch (pParam.iId_)
        {
            //button
            case 19:
                {
                    switch ((objectArenaResultTop.eButtonLocalId)pParam.iLocalId_)
                    {
                        case objectArenaResultTop.eButtonLocalId.Next:
                            if(m_Step < eStep.BonusInit)
                            {
								m_SelectButton = eSelectButton.Next;
							}
							else
							{
								return false;
							}
                            break;
                    }
                }
                break;
        }

        return base.sendButtonMessage(pParam);
    }

    // ボーナス個数
    private int GetNumBonus()
    {
        // Number of reward entries, each shown by one bonus child.
        return m_ResultData.rewards.Count;
    }

    // 基本点
    private int GetBasisPoint()
    {
        // Each score getter casts the result field to int.
        return (int)m_ResultData.result.p_base;
    }
    // 生存ボーナス
    private int GetSurvivalBonus()
    {
        return (int)m_ResultData.result.p_alive;
    }
    // HPボーナス
    private int GetHpBonus()
    {
        return (int)m_ResultData.result.p_hp;
    }
    // ダメージボーナス
    private int GetDamageBonus()
    {
        return (int)m_ResultData.result.p_turn;
    }
    // レベル差ボーナス
    private int GetLevelDiffBonus()
    {
        return (int)m_ResultData.result.p_ds;
    }
    // 獲得ポイント(目標)
    private int GetAcquisitionPointTarget()
    {
        DebugLog.Print("p_now =" + (int)m_ResultData.result.p_now, DebugLog.Category.ALL);
        // Used as the target total for the count, with oldPoints as the start. With oldPoints 1200
        // and p_now 1260, the acquired label ends at 60 and the current label at 1260.
        return (int)m_ResultData.result.p_now;
    }
    // 獲得ポイント(表示中)
    private int GetAcquisitionPointNow()
    {
        // Falls back to 0 before BeginPoint creates the counter.
        if (m_RenditionPoint != null)
        {
            return m_RenditionPoint.DrawValue;
        }

        return 0;
    }
    // 過去ポイント
    private int GetOldPoint()
    {
        return (int)m_ResultData.result.oldPoints;
    }
    // 現在ポイント(表示中)
    private int GetNowPoint()
    {
        if (m_RenditionPoint != null)
        {
            return m_RenditionPoint.SumValue;
        }

        // Before BeginPoint, the current total shown is the old points.
        return GetOldPoint();
    }

    private void WriteInit()
    {
		MessageManager mm = SystemManager.getMessageManager();
        //text
        m_UseUi.BasisPointText.text             = mm.getMessage(EResourceMessage.START_AUTO, 416);     //基礎ポイント
        m_UseUi.BasisPointNum.text              = GetBasisPoint().ToString();

        m_UseUi.SurvivalBonusText.text          = mm.getMessage(EResourceMessage.START_AUTO, 417);     //生存ボーナス
        m_UseUi.SurvivalBonusNum.text           = GetSurvivalBonus().ToString();

        m_UseUi.HPBonusText.text                = mm.getMessage(EResourceMessage.START_AUTO, 418);     //撃破ボーナス
        m_UseUi.HPBonusNum.text                 = GetHpBonus().ToString();

        m_UseUi.DamageBonusText.text            = mm.getMessage(EResourceMessage.START_AUTO, 420);     //超短期決戦ボーナス
        m_UseUi.DamageBonusNum.text             = GetDamageBonus().ToString();

        m_UseUi.LevelDiffBonusText.text         = mm.getMessage(EResourceMessage.START_AUTO, 421);     //実力差ボーナス
		int num = GetLevelDiffBonus();
        m_UseUi.LevelDiffBonusNum.text          = num.ToString();
		// A value of -5 becomes "[ff0000]-5[-]", so only negative values get the color tag.
		if (num < 0)
		{
			m_UseUi.LevelDiffBonusNum.text = LEVEL_DIFF_MINUS_COLOR + m_UseUi.LevelDiffBonusNum.text + "[-]";
		}

        m_UseUi.AcquisitionPointText.text       = mm.getMessage(EResourceMessage.START_AUTO, 423);     //獲得ポイント
        m_UseUi.AcquisitionPointNum.text        = GetAcquisitionPointNow().ToString();

        m_UseUi.NowPointText.text               = mm.getMessage(EResourceMessage.START_AUTO, 424);     //現在ポイント
        m_UseUi.NowPointNum.text                = GetNowPoint().ToString();
    }

    private void PlayVoice()
    {
        // Looks up voice data for the player's leader unit; no voice plays if there is none or if
        // arena_win is -1.
        MessageData.UnitVoiceMaster in_Voice = GameManager.getUnitVoiceMaster(m_PlayerData.playerRef.leader_unit_data.unit_id);
        if (in_Voice != null)
        {
            int soundId = in_Voice.arena_win;
            if(soundId != -1)
            {
                SystemManager.getSoundManager().PlayVoice(soundId);
            }
        }
    }


    private void BeginPoint()
    {
        DebugLog.Print("Begin Point", DebugLog.Category.ALL);
        // Builds the counter fresh each time, starting its drawn value at 0.
        m_RenditionPoint = new RenditionCountUpDown(GetAcquisitionPointTarget(), GetOldPoint());
    }


    private void UpdatePoint()
    {
        // Advances the count first and then writes both labels from it, so the labels always match
        // the counter.
        m_RenditionPoint.Update();

        m_UseUi.AcquisitionPointNum.text = m_RenditionPoint.DrawValue.ToString();
        m_UseUi.NowPointNum.text = m_RenditionPoint.SumValue.ToString();
    }


    private bool isEndPoint()
    {
        return m_RenditionPoint.isEnd();
    }


    private void BeginBonus()
    {
        // The child is parented under the screen's Bonus object and gets the current reward index;
        // its id is kept for isEndBonus.
        GameObject parent = sendMessageScreen(objectArenaResult.eReceiveMessage.GetManageGameObject, EUi15Object.Bonus) as GameObject;
        m_ChildObj = addObject(new objectArenaResultBonus(m_BonusIndex), parent);
    }

    private void UpdateBonus()
    {
    }

    private bool isEndBonus()
    {
        // The bonus counts as finished once the screen no longer has the child alive.
        if (SystemManager.getScreen(getScreenId()).isObjectAlive(m_ChildObj))
        {
            return false;
        }
        return true;
    }


    private string GetAnimName(eUiAnim in_Anim)
    {
        // Indexes szUiAnimName by enum value.
        return szUiAnimName[(int)in_Anim];
    }

    private void PlayInAnim()
    {
        // Plays the panel's in animation and asks the parent screen to play its title and window
        // in animations.
        m_UseUi.WindowAndTextAnim.Play(GetAnimName(eUiAnim.WindowAndTextIn));
		sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimTitleIn);
        sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimWindowIn);
    }

    private void PlayOutAnim()
    {
        // With rewards, the text has already left through TextOut in Wait, so only the window
        // animates out.
        if (m_bBonus)
        {
            m_UseUi.WindowOnlyAnim.Play(GetAnimName(eUiAnim.WindowOnlyOut));
            sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimTitleOut);
			sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimWindowOut);
        }
        else
        {
            m_UseUi.WindowAndTextAnim.Play(GetAnimName(eUiAnim.WindowAndTextOut));
			sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimTitleOut);
            sendMessageScreen(objectArenaResult.eReceiveMessage.PlayAnimWindowOut);
        }

		// The character image is appended to the objects the screen returns; each returned object
		// plays its "Out" clip.
		System.Collections.Generic.List<UnityEngine.GameObject> out_append = new System.Collections.Generic.List<UnityEngine.GameObject>();
		out_append.Add(getManageGameObject((int)EUiObject.CharaTexture));
		animationObjects_ = screenArenaResult.AddOutAnimation(out_append, getManageGameObject((int)EUiObject.Visible));
		
		for(int pos = 0; pos < animationObjects_.Count; pos++)
		{
			animationObjects_[pos].animation.Play("Out");
		}
    }

    private bool isEndInOutAnim()
    {
        // Polls the same animation that PlayInAnim or PlayOutAnim chose, then the screen's title
        // animation; the objects in animationObjects_ are not checked here.
        if (m_bBonus)
        {
            if (m_UseUi.WindowOnlyAnim.isPlaying)
            {
                return false;
            }
        }
        else
        {
            if (m_UseUi.WindowAndTextAnim.isPlaying)
            {
                return false;
            }
        }

        if ((bool)sendMessageScreen(objectArenaResult.eReceiveMessage.IsPlayAnimTitle))
        {
            return false;
        }
        return true;

    }

    /// <summary>
    /// Checks the given object's animation when it has one; otherwise reports done only when no
    /// object in animationObjects_ is playing.
    /// </summary>
    private bool isEndAnim(GameObject in_Obj)
    {
        if (null != in_Obj && null != in_Obj.animation)
        {
            return !in_Obj.animation.isPlaying;
        }

		for(int pos = 0; pos < animationObjects_.Count;++pos)
		{
			GameObject o = animationObjects_[pos];
			if (o.animation.isPlaying)
			{
			    return false;
			}
        }
		
		return true;
    }


    /// <summary>
    /// Has no body; the Wait step calls it on each pass.
    /// </summary>
    private void DebugNext()
    {
    }
}
