/*
 * Runs the top panel of the battle result screen. It counts up the money, soul and experience that
 * a quest earned, shows a level-up child object when one is due, waits for the Next button, plays
 * the out animation and then tells the result screen to move on. initialize reads the result,
 * player and define data from the screens through sendMessageScreen, sets the labels and gauge to
 * their pre-quest values and hides the panel. After that, update runs the eStep state machine once
 * per frame. waitTimer_ pauses the machine between phases, and selectButton_, which
 * sendButtonMessage sets, either skips a count to its end or confirms the final wait.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
/**
 *
 *	バトル結果のトップ表示オブジェクトのクラス.
 *
 */
//=============================================================================
public class objectResultTop : Base2DObject
{
    //=========================================================================
    //	定数・定義.
    //=========================================================================
    // UIオブジェクト.
    private enum EUiObject
    {
        /// <summary>
        /// These values are indexes into szUiObjectName, which setupManageObjects receives, so the
        /// enum order must stay in line with the array order.
        /// </summary>
        Window = 0,			// ウィンドウ.
        CharaTexture,		// キャラクター画像.
        MoneyText,			// 所持生命力.
        HawkText,			// 所持魂.
        ExpText,			// 所持経験値.
        ExpGauge,			// 経験値ゲージ.
        NextExpText,		// 所持ALL経験値.
        Visible,            // 表示制御用.

        /// <summary>
        /// Max equals the number of names in szUiObjectName, which is eight.
        /// </summary>
        Max,				// 最大.
    };
    // マネージメント対象オブジェクト.
    private static readonly string[] szUiObjectName = {
		"UI_08_resuit_win",
        "result_chara_01",
		"result_window_01_count_text",
		"result_window_02_count_text",
		"result_exp_count_text",
		"result_gauge_line",
		"result_gauge_count_text",
        "visible",
	};
    // ボタンデータ.
    private enum eButtonLocalId
    {
        None = 0,
        /// <summary>
        /// Next is compared with pParam.iLocalId_ in sendButtonMessage, and only when the button's
        /// iId_ is the Result id.
        /// </summary>
        Next = 3,	// 次へリザルト.
    }
    // 選択ボタン.
    private enum eSelectButton
    {
        None = 0,
        /// <summary>
        /// In the Money, Hawk and Exp steps, Next snaps the running count to its final value. In
        /// the Wait step it starts the out animation.
        /// </summary>
        Next,		// 次へ.
    }
    // 操作ステップ.
    private enum eStep
    {
        /// <summary>
        /// Each Init step does one-off setup and moves to its paired step. The paired step polls
        /// until its work is done. The loop in update can pass through several steps within a
        /// single frame.
        /// </summary>
        LoadInit = 0,	// ロード初期化.
        Load,			// ロード.
        InInit,			// インアニメ初期化.
        In,				// インアニメ.
        VoiceInit,		// ボイス初期化.
        Voice,			// ボイス.
        MoneyInit,		// 所持金初期化.
        Money,			// 所持金.
        HawkInit,		// 所持魂初期化.
        Hawk,			// 所持魂.
        ExpInit,		// 経験値初期化.
        Exp,			// 経験値.
        LvUpInit,		// レベルアップ初期化.
        LvUp,			// レベルアップ.
        WaitInit,		// 待ち初期化.
        Wait,			// 待ち.
        OutInit,		// アウトアニメ初期化.
        Out,			// アウトアニメ.
        End,			// 終了.
    }

    //=========================================================================
    //	変数.
    //=========================================================================
    // 操作的ステップ.
    private eStep step_;
    // 選択されたボタン.
    private eSelectButton selectButton_;
    // 共通オブジェクト.
    private GameObject commonObjMain_;
    /// <summary>
    /// The Main and Sub common objects come from the parent result object. They are hidden in
    /// initialize and shown again, children included, in InInit.
    /// </summary>
    private GameObject commonObjSub_;

    // リザルトデータ.
    private INetReqBattles_calcQuestResult.CResponce resultData_;
    // プレイヤーデータ.
    private INetReqMypages_getSyncMypageData.SPlayerData playerData_;
    // 定数マスタ.
    private INetReqMypages_getSyncMypageData.SDefine defineData_;

    // キャラクター画像.
    private uint charaTextureId_;
    // 経験値SE.
    private uint seIdGaugeup = 0;
    // 描画量.
    private int drawValue_;
    // ウエイトタイマー.
    private float waitTimer_;
    // LvUP判定.
    private bool isLevelUp_;
    //最大レベルに到達しているか
    private bool isLevelMax_;

    // 子供のオブジェクト.
    private uint childObj_;

    /// <summary>
    /// This list stays null until PlayOutAnimation fills it in OutInit, and isOutInAnimation walks
    /// it.
    /// </summary>
    private List<GameObject> animationObjects_;

    //=========================================================================
    /**
	 *	初期化.
	 */
    //=========================================================================
    public override void initialize() {
        // The base setup runs before setupManageObjects, and getManageGameObject is used only
        // after setupManageObjects has run.
        base.initialize();

        // マネージメント対象のUIを設定.
        setupManageObjects(szUiObjectName);

        // リザルトデータを取得.
        this.resultData_ = this.sendMessageScreen(screenResult.eReceiveMessage.GetResultData) as INetReqBattles_calcQuestResult.CResponce;
        // 共通オブジェクトを取得.
        this.commonObjMain_ =  this.sendMessageScreen(objectResult.eReceiveMessage.GetManageGameObject, EUi08Object.Common_Main) as GameObject;
        // Both common objects are dereferenced further down without a null check, so the parent
        // must supply them.
        this.commonObjSub_ =  this.sendMessageScreen(objectResult.eReceiveMessage.GetManageGameObject, EUi08Object.Common_Sub) as GameObject;
        // プレイヤーデータを取得.
        this.playerData_ = this.sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
        // 定数マスタを取得.
        this.defineData_ = this.sendMessageScreen(screenMyPage.eReceiveMessage.GetDefineData) as INetReqMypages_getSyncMypageData.SDefine;

        //経験値テキストを初期化
        this.getManageGameObject((int)EUiObject.MoneyText).GetComponent<UILabel>().text = "0";
        this.getManageGameObject((int)EUiObject.HawkText).GetComponent<UILabel>().text = "0";
        this.getManageGameObject((int)EUiObject.ExpText).GetComponent<UILabel>().text = "0";

        // 経験値ゲージを更新.
        this.isLevelMax_ = false;
        // up_exp[1] is the threshold for the next level. A list with one entry or fewer has no
        // next threshold, so the player is treated as already at the maximum level.
        if(this.resultData_.level_up.up_exp.Count <= 1)
        {
            this.isLevelMax_ = true;
        }
        if(false == this.isLevelMax_)
        {
            // Remaining experience is up_exp[1] minus old_exp. For example, 1000 - 750 shows 250
            // left.
            this.getManageGameObject((int)EUiObject.NextExpText).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.RESULT_EXP_REST, (this.resultData_.level_up.up_exp[1] - this.resultData_.player_data.old_exp));
        }
        else
        {
            this.getManageGameObject((int)EUiObject.NextExpText).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.RESULT_EXP_REST, 0);
        }

        // The panel and the common objects stay hidden until the character texture has loaded, and
        // the InInit step shows them.
        this.setActiveFlag(false);
        this.commonObjMain_.SetActive(false);
        this.commonObjSub_.SetActive(false);
        // 選択的ボタンをクリア.
        this.selectButton_ = eSelectButton.None;

        // レベルアップするかどうか判断.
        this.isLevelUp_ = false;
        if(false == this.isLevelMax_)
        {
            // A level-up is due when old_exp plus the quest's experience reaches up_exp[1]. For
            // example, 750 + 300 = 1050 ≥ 1000 is true. This flag picks LvUpInit or WaitInit after
            // the Exp step.
            this.isLevelUp_ = ((this.resultData_.player_data.old_exp + this.resultData_.quest.exp) >= this.resultData_.level_up.up_exp[1]);
        }

        // The page header gets the pre-quest amounts, so that the Money and Hawk steps can raise
        // it by the counted value.
        this.sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterMoney, this.resultData_.player_data.old_money);
        this.sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterHawk, this.resultData_.player_data.old_hawk);
        int nowValue;
        int maxValue;
        if(false == this.isLevelMax_)
        {
            nowValue = this.resultData_.player_data.old_exp;
            maxValue = this.resultData_.level_up.up_exp[1];
        }
        else
        {
            nowValue = 0;
            // At the maximum level the gauge is shown as 0 out of 1, which is empty and never
            // divides by zero.
            maxValue = 1;
        }
        this.sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterExp, nowValue, maxValue);
        this.sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterLevel, this.resultData_.level_up.start_lv);

        // The gauge fill is set here to its start ratio, for example 750/1000 = 0.75.
        setExpGauge(nowValue, maxValue);

        // Resetting the step makes the first update start by loading the texture.
        this.step_ = eStep.LoadInit;
    }
    //=========================================================================
    /**
	 *	初期化.
	 */
    //=========================================================================
    public override void _initialize()
    {
        base._initialize();
    }
    //=========================================================================
	/**
	 *	更新.
	 */
    //=========================================================================
    public override void update() {
        // The base update runs first, every frame, even while this panel is waiting.
        base.update();
        if ((this.selectButton_ == eSelectButton.None) &&
			(0.0f < this.waitTimer_)) {
                // While no button has been pressed, a positive timer spends the frame counting
                // down. A press stops this check, so the timer is skipped.
                this.waitTimer_ -= Time.deltaTime;
                return;
		}

		eStep nowStep;
		// Steps keep running in one frame while the step changes and no wait has been set. The
		// loop ends when a step polls without advancing or when it sets waitTimer_ above zero.
		do {
			nowStep = this.step_;
            switch (this.step_) {
                // ロード初期化.
                case eStep.LoadInit:
                    // キャラクター画像を読み込み.
                    this.charaTextureId_ = ResourceManager.requestLoad(GameManager.getDownLoadResourceName((GameManager.eDownLoadResourceType.UI_CharaBustUpPng), playerData_.playerRef.image_no), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
                    // The load id is kept so that Load can poll it and release can free the
                    // texture.
                    this.step_ = eStep.Load;
                    break;
                // ロード.
                case eStep.Load:
                    // Until the texture has loaded, the step stays the same, so the loop ends and
                    // the same check runs next frame.
                    if (ResourceManager.isLoaded(this.charaTextureId_) == false) {
                        break;
                    }
                    // キャラクター画像を設定.
                    this.getManageGameObject((int)EUiObject.CharaTexture).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(this.charaTextureId_);
                    // 操作的ステップを更新.
                    this.step_ = eStep.InInit;
                    break;
                // インアニメ初期化.
                case eStep.InInit:
                    // 表示ON.
                    Utility.setActiveFlagGameObjectInChildren(this.getGameObject(), true);
                    Utility.setActiveFlagGameObjectInChildren(this.commonObjMain_, true);
                    Utility.setActiveFlagGameObjectInChildren(this.commonObjSub_, true);

                    // 表示OFFならNextCurrent~を上書きする
                    if (!this.isLevelMax_)
                    {
                        // The remaining-experience label is shown only below the maximum level,
                        // because at the maximum there is no next threshold.
                        this.getManageGameObject((int)EUiObject.NextExpText).SetActive(true);
                    }
                    else
                    {
                        this.getManageGameObject((int)EUiObject.NextExpText).SetActive(false);
                    }

                    this.PlayInAnimation();
                    // 操作的ステップを更新.
                    this.step_ = eStep.In;
                    break;
                // インアニメ.
                case eStep.In:
                    // The In step waits for the window animation and for the title and window
                    // animations of the parent object.
                    if (this.isEndInAnimation() == false) {
                        break;
                    }
                    // 操作的ステップを更新.
                    this.step_ = eStep.VoiceInit;
                    break;
                // ボイス初期化.
                case eStep.VoiceInit:
                    {
                        // The list stays empty when the leader unit has no voice master, and then
                        // no voice plays.
                        List<int> id = new List<int>();
                        MessageData.UnitVoiceMaster VoiceMasterData = GameManager.getUnitVoiceMaster(this.playerData_.playerRef.leader_unit_data.unit_id);
                        if (VoiceMasterData != null)
                        {
                            id = new List<int>(VoiceMasterData.btl_result_leader);
                        }
                        if (id.Count > 0)
                        {
                            // Random.Range with int arguments excludes the upper bound, so the
                            // index falls in 0 to Count - 1.
                            GameManager.playVoice(id[UnityEngine.Random.Range(0, id.Count)]);
                        }

                        id.Clear();
                        // A half-second pause after the voice. This nonzero timer also ends this
                        // frame's loop.
                        this.waitTimer_ = 0.5f;
                        // 操作的ステップを更新.
                        this.step_ = eStep.Voice;
                    }
                    break;
                // ボイス.
                case eStep.Voice:
                    // The Voice step only passes control on, because the pause already ran before
                    // it.
                    this.step_ = eStep.MoneyInit;
                    break;
                // 所持金初期化.
                case eStep.MoneyInit:
                    // 選択的ボタンをクリア.
                    this.selectButton_ = eSelectButton.None;
                    // 描画量をクリア.
                    this.drawValue_ = 0;
                    // 操作的ステップを更新.
                    this.step_ = eStep.Money;
                    break;
                // 所持金.
                case eStep.Money:
                    {
                        int quest_money = this.resultData_.quest.money;
                        int player_money = this.resultData_.player_data.old_money;
                        // Each frame the count moves 20% of the remaining distance, and at least
                        // 1. For example, with 100 to count it goes 20, then 36 (20 + 16), and so
                        // on, so it slows down near the end.
                        int move = (int)((quest_money - this.drawValue_) * 0.2f);
                        if (move < 1) {
                            move = 1;
                        }
                        this.drawValue_ += move;
                        // Pressing Next snaps the count to the quest total, which ends the step on
                        // this frame.
                        if (this.selectButton_ == eSelectButton.Next) {
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            this.drawValue_ = quest_money;
                        }
                        this.getManageGameObject((int)EUiObject.MoneyText).GetComponent<UILabel>().text=drawValue_.ToString();
                        // The header shows the old money plus the amount counted so far.
                        this.sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterMoney, player_money + drawValue_);
                        if (this.drawValue_ < quest_money) {
                            break;
                        }
                        // The count has reached the total, so the wait starts before the soul
                        // count.
                        this.waitTimer_ = 0.5f;
                        // 操作的ステップを更新.
                        this.step_ = eStep.HawkInit;
                    }
                    break;
                // 所持魂初期化.
                case eStep.HawkInit:
                    // 描画量をクリア.
                    this.drawValue_ = 0;
                    // 操作的ステップを更新.
                    this.step_ = eStep.Hawk;
                    break;
                // The soul count works like the money count. HawkInit does not clear
                // selectButton_, so a press that snapped the money count also snaps this one.
                case eStep.Hawk:
                    {
                        int quest_hawk_soul = this.resultData_.quest.hawk_soul;
                        int player_hawk_soul = this.resultData_.player_data.old_hawk;
                        int move = (int)((quest_hawk_soul - this.drawValue_) * 0.2f);
                        if (move < 1) {
                            move = 1;
                        }
                        this.drawValue_ += move;
                        if (this.selectButton_ == eSelectButton.Next) {
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            this.drawValue_ = quest_hawk_soul;
                        }
                        this.getManageGameObject((int)EUiObject.HawkText).GetComponent<UILabel>().text = drawValue_.ToString();
                        this.sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterHawk, player_hawk_soul + drawValue_);
                        if (this.drawValue_ < quest_hawk_soul) {
                            break;
                        }
                        this.waitTimer_ = 0.5f;
                        // 操作的ステップを更新.
                        this.step_ = eStep.ExpInit;
                    }
                    break;
                // 経験値初期化.
                case eStep.ExpInit:
                    // 選択的ボタンをクリア.
                    this.selectButton_ = eSelectButton.None;
                    // 描画量をクリア.
                    this.drawValue_ = this.resultData_.player_data.old_exp;

                    // 経験値ゲージることのSE.
                    this.seIdGaugeup = GameManager.playSe(GameManager.eSeType.SeType_GaugeUp);

                    // 操作的ステップを更新.
                    this.step_ = eStep.Exp;
                    break;
                // 経験値.
                case eStep.Exp:
                    {
                        int quest_exp = this.resultData_.player_data.old_exp + this.resultData_.quest.exp;
                        int player_exp = this.resultData_.player_data.old_exp;
                        // Experience eases at 10% of the remaining amount per frame, with a
                        // minimum of 1, so it rises more slowly than money.
                        int move = (int)((quest_exp - this.drawValue_) * 0.1f);
                        if (move < 1) {
                            move = 1;
                        }
                        this.drawValue_ += move;
                        if (this.selectButton_ == eSelectButton.Next) {
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            this.drawValue_ = quest_exp;
                        }

                        int lv = this.resultData_.level_up.start_lv;
                        int now = this.drawValue_;
                        // max starts as up_exp[0], or 1 when the list is empty. The loop below
                        // replaces it as it walks the thresholds.
                        int max = (this.resultData_.level_up.up_exp.Count > 0) ? this.resultData_.level_up.up_exp[0] : 1;
                        if(false == this.isLevelMax_)
                        {
                            // Each threshold reached adds a level and subtracts that threshold
                            // from now. For example, start_lv 5, up_exp [x, 1000, 1200] and count
                            // 1500 go 1500 ≥ 1000, then lv 6 and now 500, then 500 < 1200 stops.
                            // The gauge shows 500/1200.
                            for (int i = 1; i < this.resultData_.level_up.up_exp.Count; ++i) 
                            {
                                max = this.resultData_.level_up.up_exp[i];
                                if (now < max) 
                                {
                                    break;
                                }
                                ++lv;
                                // Reaching player_lv_max zeroes now, quest_exp, drawValue_ and
                                // player_exp. The check below then sees 0 < 0 as false, so the
                                // step finishes on this frame, and the remaining label is hidden.
                                if (lv < this.defineData_.player_lv_max)
                                {
                                    now -= max;
                                }
                                else 
                                {
                                    now = 0;
                                    max = 1;
                                    quest_exp = 0;
                                    this.drawValue_ = 0;
                                    player_exp = 0;
                                    this.getManageGameObject((int)EUiObject.NextExpText).SetActive(false);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A player already at the maximum gets the same zeros, so the Exp step
                            // ends on its first frame and the gained label shows 0.
                            now = 0;
                            max = 1;
                            quest_exp = 0;
                            this.drawValue_ = 0;
                            player_exp = 0;
                        }
                        // The gained label is the counted value minus the old experience. For
                        // example, 1500 - 750 shows 750.
                        this.getManageGameObject((int)EUiObject.ExpText).GetComponent<UILabel>().text=(drawValue_ - player_exp).ToString();
                        // The label shows how much is left in the current level. In the example
                        // above that is 1200 - 500 = 700.
                        this.getManageGameObject((int)EUiObject.NextExpText).GetComponent<UILabel>().text =SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.RESULT_EXP_REST, (max - now));
                        this.sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterExp, now, max);
                        this.sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterLevel, lv);

                        setExpGauge(now, max);
                        // While the count is below the target, the loop ends and counting goes on
                        // next frame.
                        if (this.drawValue_ < quest_exp) {
                            break;
                        }
                        // 経験値ゲージがのびるSEを止める
                        GameManager.stopSe(this.seIdGaugeup, 0.5f);
                        this.waitTimer_ = 0.5f;
                        // The flag worked out in initialize picks the branch, not the levels
                        // counted in this step.
                        if (this.isLevelUp_) {
                            // 操作的ステップを更新.
                            this.step_ = eStep.LvUpInit;
                        }
                        else {
                            // 操作的ステップを更新.
                            this.step_ = eStep.WaitInit;
                        }
                    }
                    break;
                // レベルアップ初期化.
                case eStep.LvUpInit:
                    // 子供のオブジェクトを追加.
                    this.childObj_ = this.addObject(new objectResultLevelUp(), this.sendMessageScreen(objectResult.eReceiveMessage.GetManageGameObject, EUi08Object.LevelUp_Sub) as GameObject);
                    // 選択的ボタンをクリア.
                    this.selectButton_ = eSelectButton.None;

                    // 待ち時間を設定.
                    this.waitTimer_ = 0;

                    // 操作的ステップを更新.
                    this.step_ = eStep.LvUp;
                    break;
                // レベルアップ.
                case eStep.LvUp:
                    // 子供のオブジェクトを待つ.
                    if (SystemManager.getScreen(this.getScreenId(), true).isObjectAlive(this.childObj_) != false) {
                        break;
                    }
                    // 操作的ステップを更新.
                    this.step_ = eStep.WaitInit;
                    break;
                // 待ち初期化.
                case eStep.WaitInit:
                    // 選択的ボタンをクリア.
                    this.selectButton_ = eSelectButton.None;

                    // 操作的ステップを更新.
                    this.step_ = eStep.Wait;
                    break;
                // 待ち.
                case eStep.Wait:
                    // 次へ決定待ち.
                    if (this.selectButton_ == eSelectButton.None) {
                        break;
                    }

                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

                    // 操作的ステップを更新.
                    this.step_ = eStep.OutInit;
                    break;
                // アウトアニメ初期化.
                case eStep.OutInit:
                    // PlayOutAnimation fills animationObjects_, and the Out step depends on that
                    // list.
                    this.PlayOutAnimation();
                    // 操作的ステップを更新.
                    this.step_ = eStep.Out;
                    break;
                // アウトアニメ.
                case eStep.Out:
                    // Despite its name, this check waits for the window's out animation and for
                    // every object returned by AddOutAnimation.
                    if (this.isOutInAnimation() == false) {
                        break;
                    }
                    // リザルト次へ.
                    sendMessageScreen(screenResult.eReceiveMessage.NextCategory);
                    // 操作的ステップを更新.
                    this.step_ = eStep.End;
                    break;
                // 終了.
                case eStep.End:
                    // 非表示.
                    this.setActiveFlag(false);
                    break;
			}
		} while ((this.waitTimer_ <= 0) &&
			(nowStep != this.step_));
	}


    //=========================================================================
    /**
	 *	描画.
	 */
    //=========================================================================
    public override void prepareDraw() {
        base.prepareDraw();
    }
    //=========================================================================
    /**
	 *	制御.
	 */
    //=========================================================================
    public override void prepareProg() {
        base.prepareProg();
    }
    //=========================================================================
    /**
	 *	破棄チェック.
	 *
	 *	@retval	true	破棄OK.
     *	@retval false	破棄NG.
     *	
	 */
    //=========================================================================
    public override bool dead() {
        return base.dead();
    }
    //=========================================================================
    /**
	 *	解放.
	 *
	 *	@retval	none.
     *	
	 */
    //=========================================================================
    public override void release() {
        // キャラクター画像を解放.
        if (this.charaTextureId_ != 0) {
            // Only a texture load that was started, with a nonzero id, is released.
            ResourceManager.release(this.charaTextureId_, true);
        }
        this.setActiveFlag(false);
        if (this.animationObjects_ != null) {
            // Clearing the list handles the case where the out animation never ran and the list is
            // still null.
            this.animationObjects_.Clear();
        }
        base.release();
    }
    //=========================================================================
    /**
	 *	ボタンのメッセージを送る.
	 *
	 *  
	 *	@param	pParam	入力情報.
	 *
	 *	@retval	true	送れた.
     *	
	 */
    //=========================================================================
    public override bool sendButtonMessage(InputReceiveParam pParam) {
        switch (pParam.iId_) {
            // Only the Result button with local id Next is recorded here. Every message, this one
            // included, is still passed to the base class.
            case (int)eButtonUniqueId.Result:
                switch ((eButtonLocalId)(int)pParam.iLocalId_) {
                    case eButtonLocalId.Next:
                        this.selectButton_ = eSelectButton.Next;
                        break;
                }
                break;
        }
        return base.sendButtonMessage(pParam);
    }

    private void setExpGauge(int now, int max)
    {
        // A zero max is skipped, so there is no division by zero. The gauge then keeps its earlier
        // fill.
        if (0 != max) {
            GameObject mileGage = this.getManageGameObject((int)EUiObject.ExpGauge);
            float rate = (float)now / (float)max;
            // The ratio is capped at 1 so the gauge never overfills. A negative ratio is not
            // clamped.
            if (1.0f < rate) {
                rate = 1.0f;
            }
            UISprite sprite = mileGage.GetComponent<UISprite>();
            if (null != sprite) {
                sprite.fillAmount = rate;
            }
            else {
                // A missing UISprite is logged, and the fill is left unchanged.
                DebugLog.PrintError("UISprite none", DebugLog.Category.ALL);
            }
        }
    }

    //アニメーション処理
    private void PlayInAnimation()
    {
        //在各オブジェクトの親にAnimationを設定してアニメーションを実行
        this.getManageGameObject((int)EUiObject.Window).animation.Play("result_in");

        //外部処理
        this.sendMessageScreen(objectResult.eReceiveMessage.PlayAnimTitleIn);
        // The title and window in animations of the parent object are started through screen
        // messages, and isEndInAnimation polls them the same way.
        this.sendMessageScreen(objectResult.eReceiveMessage.PlayAnimWindowIn);
    }
    //前処理を実行すると、Character画像がないので
    //Resultのにもう一個関数を作って対応
    private void PlayOutAnimation()
    {
        this.getManageGameObject((int)EUiObject.Window).animation.Play("result_out");

        //Characterマスクが無かったので
        List<GameObject> pLaySetObjects = new List<GameObject>();
        // The character texture is added on its own to the objects that get an out animation.
        pLaySetObjects.Add(this.getManageGameObject((int)EUiObject.CharaTexture));

        // AddOutAnimation gets the list and the visibility object and returns the objects whose
        // "Out" clip is played. isOutInAnimation later polls that list.
        this.animationObjects_ = screenResult.AddOutAnimation(pLaySetObjects, this.getManageGameObject((int)EUiObject.Visible));

        for (int i = 0; i < this.animationObjects_.Count; ++i)
        {
            // Each returned object must have an Animation component with an "Out" clip.
            this.animationObjects_[i].animation.Play("Out");
        }
    }
    //アニメーションが終了しているかどうかを判断する
    private bool isEndInAnimation()
    {
        // The in animation counts as finished only when the window, title and window animations
        // are all idle, and the first busy one returns false.
        if (this.getManageGameObject((int)EUiObject.Window).animation.isPlaying)
        {
            return false;
        }
        //外部判定
        if ((bool)this.sendMessageScreen(objectResult.eReceiveMessage.IsPlayAnimTitle))
        {
            return false;
        }
        if ((bool)this.sendMessageScreen(objectResult.eReceiveMessage.IsPlayAnimWindow))
        {
            return false;
        }
        return true;
    }

    private bool isOutInAnimation()
    {
        if (this.getManageGameObject((int)EUiObject.Window).animation.isPlaying)
        {
            return false;
        }
        GameObject pObj;
        // This loop needs animationObjects_ to have been set by PlayOutAnimation, which OutInit
        // runs before Out.
        for (int i = 0; i < this.animationObjects_.Count; ++i)
        {
            pObj = animationObjects_[i];
            if (pObj.animation.isPlaying)
            {
                return false;
            }
        }
        return true;
    }
}
