using UnityEngine;

/// <summary>
/// Shows the bonus reward window on the quest result screen as a step machine run from update. The
/// machine loads two character textures, plays the window and character intro, shows the effect
/// text, waits for the Next button, plays the outro, and then either runs a second pass or tells
/// the screen to move to the next category. When first-time rewards exist, the first pass lists
/// them and a second pass follows for the normal rewards, if there are any. When there are no
/// first-time rewards, only normal rewards are shown and the NEW mark is hidden. The panel has four
/// slots, so any rewards beyond the fourth are not shown.
/// </summary>
public class objectResultBonus : Base2DObject
{
    /// <summary>
    /// getManageGameObject is called with these values as indices into the objects set up from
    /// szUiObjectName, so this enum and that array must stay in the same order.
    /// </summary>
    private enum EUiObject
    {
        Window,
        EffectText,
        New,
        Title_00,
        Value_00,
        Count_00,
        Title_01,
        Value_01,
        Count_01,
        Title_02,
        Value_02,
        Count_02,
        Title_03,
        Value_03,
        Count_03,
        CharaTextureL,
        CharaTextureR,

        Max,
    }

    /// <summary>
    /// Column index into one row of ITEM_TEXT.
    /// </summary>
    private enum ItemText
    {
        Title,
        Value,
        Count,

        Max,
    }

    /// <summary>
    /// Each row holds the title, value and count labels of one panel slot. The number of rows
    /// (four) caps how many rewards SetupPanel writes.
    /// </summary>
    private static readonly EUiObject[][] ITEM_TEXT = new EUiObject[][]{
        new EUiObject[]{EUiObject.Title_00, EUiObject.Value_00, EUiObject.Count_00},
        new EUiObject[]{EUiObject.Title_01, EUiObject.Value_01, EUiObject.Count_01},
        new EUiObject[]{EUiObject.Title_02, EUiObject.Value_02, EUiObject.Count_02},
        new EUiObject[]{EUiObject.Title_03, EUiObject.Value_03, EUiObject.Count_03},
    };

    /// <summary>
    /// By position, CharaTextureL maps to "bonus_chara_02" and CharaTextureR maps to
    /// "bonus_chara_01".
    /// </summary>
    private static readonly string[] szUiObjectName = new string[]{
        "UI_08_bonus_win",
        "bonus_font",
        "bonus_font_00",
        "bonus_window_01_text",
        "bonus_window_01_count_text",
        "bonus_window_01_tani_text",
        "bonus_window_02_text",
        "bonus_window_02_count_text",
        "bonus_window_02_tani_text",
        "bonus_window_03_text",
        "bonus_window_03_count_text",
        "bonus_window_03_tani_text",
        "bonus_window_04_text",
        "bonus_window_04_count_text",
        "bonus_window_04_tani_text",
        "bonus_chara_02",
        "bonus_chara_01",
    };

    /// <summary>
    /// Each Init step starts something and moves on at once. The step after it polls and keeps
    /// step_ unchanged until the work is done.
    /// </summary>
    private enum eStep
    {
        LoadInit,
        Load,
        InInit,
        In,
        WaitInit,
        Wait,
        OutInit,
        Out,
        End,
    }

    private enum eSelectButton
    {
        None,
        Next,
    }

    private const int CHARA_IMAGE_NO_L = 50022;
    private const int CHARA_IMAGE_NO_R = 510;

    private eStep step_;
    private eSelectButton selectButton_;
    private float waitTimer_;

    /// <summary>
    /// Fetched once in initialize and read again for each pass.
    /// </summary>
    private INetReqBattles_calcQuestResult.CResponce resultData_;

    private uint charaTextureIdL_;
    private uint charaTextureIdR_;

    /// <summary>
    /// Next must equal the local id that the Next button reports in iLocalId_.
    /// </summary>
    private enum eButtonLocalId
    {
        None,
        Next = 3,
    }
    
    private class Item
    {
        public string caption;
        public int value;
        public string count;
    }

    private enum eRewardStep
    {
        NewBonus,
        Bonus
    }
    /// <summary>
    /// Selects which reward list the current pass shows. Out changes it from NewBonus to Bonus when
    /// a second pass is needed.
    /// </summary>
    private eRewardStep rewardStep_;

    public objectResultBonus()
    {
    }
    
    public override void initialize()
    {
        base.initialize();
        setupManageObjects(szUiObjectName);
        resultData_ = sendMessageScreen(screenResult.eReceiveMessage.GetResultData) as INetReqBattles_calcQuestResult.CResponce;
        // For example, a first list with 2 entries starts on NewBonus, while a null or empty first
        // list starts directly on Bonus.
        if (resultData_.rewards.first != null && resultData_.rewards.first.Count > 0)
        {
            rewardStep_ = eRewardStep.NewBonus;
        }
        else
        {
            rewardStep_ = eRewardStep.Bonus;
        }

        // The object stays hidden until both textures are loaded; InInit makes it visible.
        setActiveFlag(false);
        selectButton_ = eSelectButton.None;
        step_ = eStep.LoadInit;
    }

    private void SetupPanel(System.Collections.Generic.List<INetReqBattles_calcQuestResult.CReward> rewards)
    {
        // First builds display rows from the rewards, then writes them into the fixed label slots.
        System.Collections.Generic.List<Item> bonus = new System.Collections.Generic.List<Item>(rewards.Count);
        Item item;
        foreach (INetReqBattles_calcQuestResult.CReward reward in rewards)
        {
            item = new Item();
            // The reward's unit level is passed along with its uid when the name is looked up.
            item.caption = GameManager.getUniqueIdToName(reward.uid, (int)reward.unit_lv);
            item.value = reward.amount;
            item.count = GameManager.getUniqueIdToCountText(reward.uid);
            bonus.Add(item);
        }

        // With 2 rewards, slots 0 and 1 are filled and all three labels of slots 2 and 3 are
        // cleared. Because of this, a second pass with fewer rewards leaves no text from the first
        // pass.
        for (int i = 0; i < ITEM_TEXT.Length; ++i)
        {
            if (i < bonus.Count)
            {
                getManageGameObject((int)ITEM_TEXT[i][(int)ItemText.Title]).GetComponent<UILabel>().text = bonus[i].caption;
                getManageGameObject((int)ITEM_TEXT[i][(int)ItemText.Value]).GetComponent<UILabel>().text = bonus[i].value.ToString();
                getManageGameObject((int)ITEM_TEXT[i][(int)ItemText.Count]).GetComponent<UILabel>().text = bonus[i].count;
            }
            else
            {
                for (int j = 0; j < ITEM_TEXT[i].Length; ++j)
                {
                    getManageGameObject((int)ITEM_TEXT[i][j]).GetComponent<UILabel>().text = string.Empty;
                }
            }
        }
    }

    public override void _initialize()
    {
        base._initialize();
    }

    public override void update()
    {
        base.update();

        eStep stepOld;
        // The loop runs again while step_ changed in this pass and waitTimer_ is not positive.
        // Steps that finish at once chain within one frame, and a step that waits leaves step_
        // unchanged, which ends the loop until the next update.
        do
        {
            stepOld = step_;

            switch (step_)
            {
                case eStep.LoadInit:
                    // Both loads are requested together; the Load step polls them on later frames.
                    charaTextureIdL_ = ResourceManager.requestLoad(GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaBustUpPng,CHARA_IMAGE_NO_L), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
                    charaTextureIdR_ = ResourceManager.requestLoad(GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaBustUpPng,CHARA_IMAGE_NO_R), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);

                    step_ = eStep.Load;
                    break;
                case eStep.Load:
                    if (ResourceManager.isLoaded(charaTextureIdL_) == false)
                    {
                        // Breaking here leaves step_ as Load, so the do-while ends and the check
                        // repeats next frame.
                        break;
                    }
                    if (ResourceManager.isLoaded(charaTextureIdR_) == false)
                    {
                        break;
                    }

                    getManageGameObject((int)EUiObject.CharaTextureL).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(charaTextureIdL_);
                    getManageGameObject((int)EUiObject.CharaTextureR).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(charaTextureIdR_);

                    step_ = eStep.InInit;
                    break;

                case eStep.InInit:
                    {
                        setActiveFlag(true);
                        // Every child is reactivated, including the New object that an earlier
                        // Bonus pass hid. The else branch hides it again when needed.
                        Utility.setActiveFlagGameObjectInChildren(getGameObject(), true);

                        if (rewardStep_ == eRewardStep.NewBonus)
                        {
                            SetupPanel(resultData_.rewards.first);
                            GameManager.playVoice(11583);
                        }
                        else
                        {
                            //NEWの文字を隠して位置を調整
                            GameObject newObj = getManageGameObject((int)EUiObject.New);
                            GameObject fontObj = getManageGameObject((int)EUiObject.EffectText);
                            Vector3 pos = fontObj.transform.localPosition;
                            // For example, if the New widget is 80 wide, the effect text moves 40
                            // to the left to fill the gap. This shift is applied each time a Bonus
                            // pass enters InInit.
                            pos.x -= (newObj.GetComponent<UIWidget>().width * 0.5f);
                            fontObj.transform.localPosition = pos;
                            newObj.SetActive(false);

                            SetupPanel(resultData_.rewards.normal);
                            GameManager.playVoice(11582);
                        }
                        getManageGameObject((int)EUiObject.Window).animation.Play("result_in");
                        getManageGameObject((int)EUiObject.CharaTextureL).animation.Play("ui_08_bonus_chara_in");
                        getManageGameObject((int)EUiObject.CharaTextureR).animation.Play("ui_08_bonus_chara_in");
                        // The effect text stays hidden during the intro and is shown again in
                        // WaitInit.
                        getManageGameObject((int)EUiObject.EffectText).SetActive(false);
                        step_ = eStep.In;
                    }
                    break;
                case eStep.In:
                    // Waits until the window and both character intro animations have stopped.
                    if (getManageGameObject((int)EUiObject.Window).animation.isPlaying)
                    {
                        break;
                    }
                    if (getManageGameObject((int)EUiObject.CharaTextureL).animation.isPlaying)
                    {
                        break;
                    }
                    if (getManageGameObject((int)EUiObject.CharaTextureR).animation.isPlaying)
                    {
                        break;
                    }
                    step_ = eStep.WaitInit;
                    break;

                case eStep.WaitInit:
                    getManageGameObject((int)EUiObject.EffectText).SetActive(true);
                    getManageGameObject((int)EUiObject.EffectText).animation.Play("bonus_font_01");
                    // Clears any press made before the window finished entering, so only a press
                    // made during Wait advances the step.
                    selectButton_ = eSelectButton.None;
                    step_ = eStep.Wait;
                    break;
                case eStep.Wait:
                    if (selectButton_ != eSelectButton.None)
                    {
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

                        step_ = eStep.OutInit;
                    }
                    break;

                case eStep.OutInit:
                    getManageGameObject((int)EUiObject.Window).animation.Play("result_out");
                    getManageGameObject((int)EUiObject.CharaTextureL).animation.Play("ui_08_bonus_chara_out");
                    getManageGameObject((int)EUiObject.CharaTextureR).animation.Play("ui_08_bonus_chara_out");
                    step_ = eStep.Out;
                    break;

                case eStep.Out:
                    // Waits until the window and left character outro animations have stopped.
                    if (getManageGameObject((int)EUiObject.Window).animation.isPlaying)
                    {
                        break;
                    }
                    if (getManageGameObject((int)EUiObject.Window).animation.isPlaying)
                    {
                        break;
                    }
                    if (getManageGameObject((int)EUiObject.CharaTextureL).animation.isPlaying)
                    {
                        break;
                    }

                    // For example, after a NewBonus pass with 3 normal rewards, the window runs
                    // again from InInit for the normal list. Otherwise the screen is told to move
                    // to the next category.
                    if ((rewardStep_ == eRewardStep.NewBonus) && (resultData_.rewards.normal != null) && (resultData_.rewards.normal.Count > 0))
                    {
                        rewardStep_ = eRewardStep.Bonus;
                        step_ = eStep.InInit;
                    }
                    else
                    {
                        sendMessageScreen(screenResult.eReceiveMessage.NextCategory);
                        step_ = eStep.End;
                    }
                    break;
                case eStep.End:
                    // End keeps the object inactive on every later update.
                    setActiveFlag(false);
                    break;
            }
        }
        while (waitTimer_ <= 0f && stepOld != step_);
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
        return (base.dead());
    }

    public override void release()
    {
        // A texture id of 0 means nothing was requested, so only ids set in LoadInit are released.
        if (charaTextureIdL_ != 0)
        {
            ResourceManager.release(charaTextureIdL_, true);
        }
        if (charaTextureIdR_ != 0)
        {
            ResourceManager.release(charaTextureIdR_, true);
        }

        setActiveFlag(false);
        base.release();
    }
    
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // A press is recorded only when its iId_ is 15 and its local id is Next. Every press is
        // still passed on to the base class.
        switch(pParam.iId_)
        {
            case 15:
            {
                switch((eButtonLocalId)pParam.iLocalId_)
                {
                    case eButtonLocalId.Next:
                        selectButton_ = eSelectButton.Next;
                        break;
                }
            }
            break;
        }

        return (base.sendButtonMessage(pParam));
    }
}
