/*
 * Shows one reward from the arena result as a child object. The constructor takes an index into
 * the result's rewards list, and initialize fetches the result data from the screen. update then
 * runs a step machine: it shows the UI, plays a jingle, writes the reward text, waits for the
 * bonus animation to stop, waits for the Next button, and finally asks to be removed.
 * sendButtonMessage sets the selection flag that the Wait step reads. The index must be valid for
 * rewards by the time InInit calls SetupPanel.
 */
using UnityEngine;

public class objectArenaResultBonus : Base2DObject {

    // 画面パーツ
	private enum EUiObject {
		/// <summary>
		/// Each value is an index into szUiObjectName through setupManageObjects, so entries in
		/// both lists must stay in the same order.
		/// </summary>
		Bonus = 0,
		BonusAnim,
		GetItemText,

        Max
    }
    /// <summary>
    /// Object names looked up by setupManageObjects; position here is what getManageGameObject is
    /// called with.
    /// </summary>
    private static readonly string[] szUiObjectName = {
        "bonus", 
		"bonus_font",
		"bonus_text",
    };

    // 演出ステップ
    private enum eStep {
        /// <summary>
        /// Each Init step runs once and hands over to its waiting step; update can pass through
        /// several steps in a single call.
        /// </summary>
        LoadInit = 0,
        Load,
        
        InInit,
        In,

        WaitInit,
        Wait,

        OutInit,
        Out,

        End,
    }

    private enum eSelectButton {
        None = 0,
        Next,
    }

    //ボタンID
    private enum eButtonLocalId {
        None = 0,
        /// <summary>
        /// Compared with the input's local id when the button id is 19; 3 is the value that marks
        /// the Next button of this panel.
        /// </summary>
        Next = 3,
    };

    private eStep m_Step;
    private eSelectButton m_SelectButton;
    /// <summary>
    /// Read only by the loop condition in update; while it is zero or below, the loop keeps going
    /// as long as the step changes.
    /// </summary>
    private float m_WaitTimer;

    private INetReqKenkas_calcKenkaResult.SResponce m_ResultData;
    /// <summary>
    /// Stays -1 until the constructor stores the caller's index, which SetupPanel uses directly as
    /// a list index.
    /// </summary>
    private int m_ResultIndex = -1;


    public objectArenaResultBonus(int in_ResultIndex)
    {
        // The index picks which entry of the result's rewards this panel shows.
        m_ResultIndex = in_ResultIndex;
    }

    public override void initialize()
    {
        base.initialize();

        setupManageObjects(szUiObjectName);

        // The as cast yields null if the screen returns anything other than this response type;
        // SetupPanel later reads rewards from it.
        m_ResultData = sendMessageScreen(screenArenaResult.eReceiveMessage.GetResultDataNet) as INetReqKenkas_calcKenkaResult.SResponce;

        setActiveFlag(true);

        m_SelectButton = eSelectButton.None;
        m_Step = eStep.LoadInit;
    }

    /// <summary>
    /// Picks a message id by the master table category of the reward's uid and formats it with the
    /// name and/or amount. Crystal and Story only log an error and leave the label text as it was.
    /// Unknown categories use the same Item message as Item.
    /// </summary>
    private void SetupPanel()
    {
        MessageManager msgMng = SystemManager.getMessageManager();

        UILabel GetText = getManageGameObject((int)EUiObject.GetItemText).GetComponent<UILabel>();

        // m_ResultIndex must be within the rewards list here, or the indexer throws.
        INetReqBattles_calcQuestResult.CReward item = m_ResultData.rewards[m_ResultIndex];

        string itemName = GameManager.getUniqueIdToName(item.uid, m_ResultData.rewards[m_ResultIndex].plus);
        int itemNum = item.amount;

        switch (Common.GlobalWork.GetMasterTblUniqueID(item.uid))
        {
            case Common.GlobalWork.MasterTblUniqueID.Hawk:
                GetText.text = msgMng.getFormatMessage(EResourceMessage.START_AUTO, 413, itemNum);     //ホーク
                break;

            case Common.GlobalWork.MasterTblUniqueID.Crystal:

                DebugLog.PrintError("param error : Crystal", DebugLog.Category.ALL);
                break;

            case Common.GlobalWork.MasterTblUniqueID.Money:
                GetText.text = msgMng.getFormatMessage(EResourceMessage.START_AUTO, 414, itemNum);
                break;

            case Common.GlobalWork.MasterTblUniqueID.Unit:
                // Only Unit chooses a form by amount. An amount of 3 uses message 409 with name
                // and 3, while an amount of 1 uses 408 with the name alone.
                if (1 < itemNum)
                {
                    GetText.text = msgMng.getFormatMessage(EResourceMessage.START_AUTO, 409, itemName, itemNum);
                }
                else
                {
                    GetText.text = msgMng.getFormatMessage(EResourceMessage.START_AUTO, 408, itemName);
                }
                break;

            case Common.GlobalWork.MasterTblUniqueID.Story:

                DebugLog.PrintError("param error : Story", DebugLog.Category.ALL);
                break;

            case Common.GlobalWork.MasterTblUniqueID.Friend:
                GetText.text = msgMng.getFormatMessage(EResourceMessage.START_AUTO, 415, itemNum);
                break;

            case Common.GlobalWork.MasterTblUniqueID.Key:
                GetText.text = msgMng.getFormatMessage(EResourceMessage.START_AUTO, 412, itemName, itemNum);
                break;

            case Common.GlobalWork.MasterTblUniqueID.Diamond:
                GetText.text = msgMng.getFormatMessage(EResourceMessage.START_AUTO, 410, itemNum);     //ジュエル
                break;

            case Common.GlobalWork.MasterTblUniqueID.Item:
                GetText.text = msgMng.getFormatMessage(EResourceMessage.START_AUTO, 411, itemName, itemNum);     //アイテム
                break;

            case Common.GlobalWork.MasterTblUniqueID.Equip:
                GetText.text = msgMng.getFormatMessage(EResourceMessage.START_AUTO, 407, itemName);
                break;

            default:
                GetText.text = msgMng.getFormatMessage(EResourceMessage.START_AUTO, 411, itemName, itemNum);     //アイテム
                break;
        }
    }

    public override void _initialize()
    {
        base._initialize();
    }

    /// <summary>
    /// The do-while lets several steps run in one call. For example, the first call goes LoadInit,
    /// Load, InInit and In. It stops in In while the bonus animation plays, because In then leaves
    /// the step unchanged.
    /// </summary>
    public override void update()
    {
        base.update();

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
                        m_Step = eStep.Load;
                    }
                    break;
                //UIのロードまち
                case eStep.Load:
                    {
                        m_Step = eStep.InInit;
                    }
                    break;

                //初期化
                case eStep.InInit:
                    {
                        // Activates every child before SetupPanel writes the text and before In
                        // polls the animation.
                        Utility.setActiveFlagGameObjectInChildren(getGameObject(), true);
                        GameManager.playJingle(GameManager.eJingleType.JingleType_Levelup);
                        
                        SetupPanel();
                        
                        m_Step = eStep.In;
                    }
                    break;

                //インのアニメまち
                case eStep.In:
                    {
                        if (getManageGameObject((int)EUiObject.BonusAnim).animation.isPlaying)
                        {
                            // This break leaves the switch with the step unchanged, which ends the
                            // loop for this call.
                            break;
                        }
                        m_Step = eStep.WaitInit;
                    }
                    break;


                case eStep.WaitInit:
                    {
                        // Clears any Next press that arrived during the in animation, so only a
                        // press after it counts.
                        m_SelectButton = eSelectButton.None;
                        m_Step = eStep.Wait;
                    }
                    break;

                case eStep.Wait:
                    {
                        DebugNext();

                        // m_SelectButton is set by sendButtonMessage between update calls.
                        if (m_SelectButton != eSelectButton.None)
                        {
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            m_Step = eStep.OutInit;
                        }
                    }
                    break;


                //終了開始の指定
                case eStep.OutInit:
                    {
                        m_Step = eStep.Out;
                    }
                    break;
                //アウトまちアニメまち
                case eStep.Out:
                    {
                        // requestDead is followed in the same call by End, since the step changed
                        // and the loop runs again.
                        requestDead();

                        m_Step = eStep.End;
                    }
                    break;


                //終了
                case eStep.End:
                    {
                        // End keeps the step unchanged, so it stops the loop and repeats on every
                        // later update while the object still runs.
                        setActiveFlag(false);
                    }
                    break;
            }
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

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Only button id 19 with local id Next is handled. Every input is still passed to the base
		// class, and its result is returned.
		switch (pParam.iId_)
		{
			//button
			case 19:
				{
					switch ((objectArenaResultBonus.eButtonLocalId)pParam.iLocalId_)
					{
						case objectArenaResultBonus.eButtonLocalId.Next:
							m_SelectButton = eSelectButton.Next;
							break;
					}
				}
				break;
		}

		return base.sendButtonMessage(pParam);
	}

    public override void release()
    {
        // Hides the object before the base class releases it.
        setActiveFlag(false);
        base.release();
    }


    /// <summary>
    /// Has no body; the Wait step calls it on each pass.
    /// </summary>
    private void DebugNext()
    {
    }
}
