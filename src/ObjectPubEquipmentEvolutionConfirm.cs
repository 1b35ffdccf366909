/*
 * Shows a confirmation panel for evolving one piece of equipment: the resulting item's icon, name,
 * two descriptions, owned count and hawk cost, and up to five material slots with their required
 * counts, tinted when the player lacks enough. The constructor picks the equipment and its
 * evolution entry, initialize binds the named UI objects, and update then drives a step machine
 * through effect loading, the in animation, waiting for input, the network request, the effect and
 * the out animation. sendButtonMessage and messageCallback only set fields that the Select step
 * reads on a later update. release frees the icon textures and the effect resource.
 */
using UnityEngine;

//! 装備進化確認
public class objectPubEquipmentEvolutionConfirm : Base2DObject {
    /// <summary>
    /// Pairs a cached texture resource id with the icon that shows it, so release can free the
    /// texture later.
    /// </summary>
    private class IconData {
        public uint ResourceId;
        public UnitIcon Icon;
    }

    /// <summary>
    /// Icon for the evolved equipment; set by createIcon(Make) during LoadInit and null before
    /// that.
    /// </summary>
    private IconData makeIconData_ = null;
    /// <summary>
    /// One entry per material in equipEvolve_.material; entries for empty slots (uniqueId 0) stay
    /// null, which release checks for.
    /// </summary>
    private IconData[] materialIconDataList_ = null;

    //! 親に伝えるメッセージ
    public enum eReceiveMessage {
        /// <summary>
        /// Messages the parent sends in through messageCallback: RequestDead lets the panel remove
        /// itself, IsChange asks whether an evolution went through.
        /// </summary>
        RequestDead,
        IsChange
    }

    //! UIオブジェクト
    private enum eUiObject {
        /// <summary>
        /// Values double as indexes into szUiObjectName and into the table built by
        /// setupManageObjects, so both orders must stay in step. Material icons and counts are
        /// consecutive, so slot i is reached as MaterialIcon_01 + i or TextMaterialNum_01 + i.
        /// </summary>
        Main = 0,
        AnimPlate,
        AnimParts,
        ImageCategory,
        ButtonRun,
        EquipNum,
        TextEquipNum,
        TextEquipMax,
        TextHawkSprit,

        TextTitle,
        TextMake,

        MakeEquipIcon,
        TextMakeEquipName,
        TextMakeEquipPossession,
        TextMakeEquipDescripsion,
        TextMakeEquipDescripsion2,

        MaterialIcon_01,
        MaterialIcon_02,
        MaterialIcon_03,
        MaterialIcon_04,
        MaterialIcon_05,

        TextMaterialNum_01,
        TextMaterialNum_02,
        TextMaterialNum_03,
        TextMaterialNum_04,
        TextMaterialNum_05,

        TextCock
    }
    /// <summary>
    /// One name per eUiObject value, in the same order (27 each); inserting or moving an entry
    /// without the matching enum change shifts every later index onto the wrong object.
    /// </summary>
    private static readonly string[] szUiObjectName = new string[] {
        "UI_14_craftsman_make",
        "title_cra_make",
        "main_cra_make",
        "category_cra_mmB",
        "btn_cra_mm00",
        "have_equip_mm",
        "txt_equip_mm01",
        "txt_equip_mm02",
        "txt_cra_mmB00",

        "txt_cra_matitle00",
        "txt_cra_mm00",

        "icn_cra_mmA00",
        "txt_cra_mmA00",
        "txt_cra_mmA02",
        "txt_cra_mmA03",
        "txt_cra_mmA04",

        "icn_cra_mmB00",
        "icn_cra_mmB01",
        "icn_cra_mmB02",
        "icn_cra_mmB03",
        "icn_cra_mmB04",

        "txt_cra_mmB01",
        "txt_cra_mmB02",
        "txt_cra_mmB03",
        "txt_cra_mmB04",
        "txt_cra_mmB05",

        "have_cook_mm",
    };

    //! ボタンでの入力
    private enum eButtonLocalId {
        /// <summary>
        /// Local ids compared against pParam.iLocalId_ for buttons whose unique id is Pub.
        /// </summary>
        None = 0,
        Back = 25,
        Make = 26,
    }

    //! 作るポジション
    private enum ePositionType {
        /// <summary>
        /// Material_01 to Material_05 equal 0 to 4 and are used directly as material indexes; Make
        /// selects the evolved-equipment icon instead.
        /// </summary>
        Material_01 = 0,
        Material_02,
        Material_03,
        Material_04,
        Material_05,
        Make,
    }

    //! 処理ステップ
    private enum eStep {
        /// <summary>
        /// Steps run in declared order, except that Select branches to OutInit on Back or a forced
        /// close and to NetInit on Make, and a failed or cancelled request jumps from Net to
        /// OutInit.
        /// </summary>
        LoadInit = 0,
        Load,
        InInit,
        In,
        SelectInit,
        Select,
        NetInit,
        Net,
        EffectInit,
        Effect,
        OutInit,
        Out,
        End,
        NetError,
    }
    /// <summary>
    /// Prefixed to label text as a color tag when a count is over the limit or short, e.g. 3 needed
    /// without enough gives "[ff0000]3".
    /// </summary>
    private readonly string EQUIP_OVER_COLOR = "[ff0000]"; // 必要数が足りてないときの色

    /// <summary>
    /// Set by sendButtonMessage, consumed and cleared by the Select step.
    /// </summary>
    eButtonLocalId selectButton_ = eButtonLocalId.None;
    eStep step_ = eStep.LoadInit;
    /// <summary>
    /// Set by the Close message; only the Select step acts on it, so a close asked for during
    /// loading, animation or the network step waits until Select is reached.
    /// </summary>
    bool forceClose_ = false;
    /// <summary>
    /// Holds the number that isLoadedEffect and releaseEffect cast to EEffectResource; loadEffect
    /// sets it and releaseEffect resets it to 0.
    /// </summary>
    uint effectResourceId_;  //!< エフェクトのID

    equipmentEvolutionData evolveData_ = null; //進化データ
    int index_ = 0; //進化候補有りの配列のindex
    EquipSort.DataResource equipData_ = null; //古い装備のデータ
    equipmentEvolutionData.EquipEvolve equipEvolve_ = null; // 古い装備のデータ2
    /// <summary>
    /// Becomes true only after a successful evolution; returned to the parent for IsChange.
    /// </summary>
    bool isChange_ = false;
    /// <summary>
    /// Countdown in seconds for the delays before and after the effect, reduced by Time.deltaTime
    /// each update.
    /// </summary>
    float timer_ = 0.0f;

    /// <summary>
    /// Read from evolveData_ on every access, so they follow its current counts rather than a
    /// snapshot.
    /// </summary>
    private int equipNum { get { return evolveData_.GetEquipNum(); } }
    private int equipMax { get { return evolveData_.GetEquipMax(); } }

    private INetReqBases_evolveEquipments netEvolveEquip_ = null;

    /// <summary>
    /// Requires index to be within the equipment list; the evolution entry is looked up by that
    /// equipment's equip_seq_id, and both stay fixed for the panel's life.
    /// </summary>
    public objectPubEquipmentEvolutionConfirm(equipmentEvolutionData evolveData, int index)
    {
        evolveData_ = evolveData;
        index_ = index;
        equipData_ = evolveData_.GetEquipList()[index_];
        equipEvolve_ = evolveData_.GetEvolutionData(equipData_.EquipInfo.equip_seq_id);
    }

    //! 初期化.
    public override void initialize() {
        // Resets the UI and step state so the panel starts again from loading; the guide text is
        // sent to the screen as its help message.
        base.initialize();

        // Binds the szUiObjectName entries to managed objects; every getManageGameObject call
        // depends on this running first.
        setupManageObjects(szUiObjectName);
        setManageObjectVisible((int)eUiObject.Main, true);
        setManageObjectVisible((int)eUiObject.TextCock, false);

        // Animations are stopped and their objects hidden here, then shown and played only in
        // InInit once the effect has loaded.
        getManageGameObject((int)eUiObject.AnimPlate).animation.Stop();
        getManageGameObject((int)eUiObject.AnimParts).animation.Stop();

        getManageGameObject((int)eUiObject.ImageCategory).GetComponent<UISprite>().spriteName = "cra_category_img00";
        // Owned equipment over the maximum gets the color prefix, e.g. 101 of 100 is tinted while
        // 100 of 100 is plain.
        getManageGameObject((int)eUiObject.TextEquipNum).GetComponent<UILabel>().text = (equipNum > equipMax ? EQUIP_OVER_COLOR + equipNum : "" + equipNum);
        getManageGameObject((int)eUiObject.TextEquipMax).GetComponent<UILabel>().text = "" + equipMax;

        // Cleared because setupMakeEquipInfo fills only the slots that hold a material.
        getManageGameObject((int)eUiObject.TextMaterialNum_01).GetComponent<UILabel>().text = "";
        getManageGameObject((int)eUiObject.TextMaterialNum_02).GetComponent<UILabel>().text = "";
        getManageGameObject((int)eUiObject.TextMaterialNum_03).GetComponent<UILabel>().text = "";
        getManageGameObject((int)eUiObject.TextMaterialNum_04).GetComponent<UILabel>().text = "";
        getManageGameObject((int)eUiObject.TextMaterialNum_05).GetComponent<UILabel>().text = "";
        getManageGameObject((int)eUiObject.TextTitle).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.PUB_EQUIP_EVOLUTION_CONFIRM_TITLE);
        getManageGameObject((int)eUiObject.TextMake).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.PUB_EQUIP_EVOLUTION_BUTTON);

        setManageObjectVisible((int)eUiObject.EquipNum, true);
        setManageObjectVisible((int)eUiObject.AnimPlate, false);
        setManageObjectVisible((int)eUiObject.AnimParts, false);

        selectButton_ = eButtonLocalId.None;
        step_ = eStep.LoadInit;
        forceClose_ = false;

        //説明文セット
        sendMessageScreen(
            screenMyPage.eReceiveMessage.HelpMessage,
            new object[1] {
                getMessage( mypageMessage.ELabels.PUB_EQUIP_EVOLUTION_GUIDE )
            }
        );
    }

    //! 更新.
    public override void update() {
        // Runs one step per call; waiting steps break without changing step_, so they are polled
        // each frame.
        switch (step_) {
            case eStep.LoadInit:
            {
                // Builds icons and labels, requesting their textures, before the effect starts
                // loading.
                setupMakeEquipInfo();

                loadEffect();
                step_ = eStep.Load;
            } break;

            case eStep.Load:
            {
                // Waits each frame until the effect manager reports the effect loaded.
                if (isLoadedEffect() == false)
                {// なんか読み込み待ち
                    break;
                }

                step_ = eStep.InInit;
            } break;

            case eStep.InInit:
            {
                setManageObjectVisible((int)eUiObject.AnimPlate, true);
                setManageObjectVisible((int)eUiObject.AnimParts, true);

                playInAnimation();
                
                step_ = eStep.In;
            } break;
            
            case eStep.In:
            {
                // Waits until both panel animations finish before accepting input.
                if (isEndAnimation() == false)
                {
                    break;
                }

                step_ = eStep.SelectInit;
            } break;

            case eStep.SelectInit:
            {
                // Passes the Pub shortcut to the screen with SetOnceShortcutEnable as the panel
                // becomes interactive.
                sendMessageScreen(
                    screenMyPage.eReceiveMessage.SetOnceShortcutEnable,
                    new object[1] {
                        screenMyPage.eShortcut.Pub
                    }
                );

                step_ = eStep.Select;
            } break;

            case eStep.Select:
            {
                // A forced close wins over any pending press, which is then left in selectButton_.
                if (forceClose_ == true)
                {
                    step_ = eStep.OutInit;
                    break;
                }

                if (selectButton_ == eButtonLocalId.None)
                {// 入力なし
                    break;
                }

                switch (selectButton_) {
                    case eButtonLocalId.Back:
                    {// 戻る
                        step_ = eStep.OutInit;
                    } break;

                    case eButtonLocalId.Make:
                    {// 作る
                        step_ = eStep.NetInit;
                    } break;
                }

                // Cleared so one press is handled only once.
                selectButton_ = eButtonLocalId.None;
            } break;

            case eStep.NetInit:
            {
                // Shows the busy indicator while the request runs; Net hides it again whatever the
                // result.
                GameManager.getScreenResident().getIndicator().setDisp(true);

                // Builds the evolve request for the selected equipment's equip_seq_id; Net polls
                // it with isEnd each frame.
                netEvolveEquip_ = new INetReqBases_evolveEquipments(equipData_.EquipInfo.equip_seq_id);

                step_ = eStep.Net;
            } break;

            case eStep.Net:
            {
                if (netEvolveEquip_.isEnd() == false)
                {
                    break;
                }

                GameManager.getScreenResident().getIndicator().setDisp(false);
                // On error or cancel the panel goes straight to the out animation, leaving
                // evolveData_ untouched and isChange_ false.
                if(netEvolveEquip_.isError() || netEvolveEquip_.isCanceled())
                {
                    step_ = eStep.OutInit;
                    break;
                }

                // Applies the response to the shared evolution data, then pushes the new hawk
                // count to the screen.
                evolveData_.Evolution(netEvolveEquip_);

                sendMessageScreen(
                    screenMyPage.eReceiveMessage.SetParameterHawk,
                    new object[1] {
                        evolveData_.GetHawkNum()
                    }
                );
                isChange_ = true;

                // 0.2 s pause before the effect plays, then 0.5 s after it before the out
                // animation, counted down in EffectInit and Effect.
                timer_ = 0.2f;
                step_ = eStep.EffectInit;
            } break;

            case eStep.EffectInit:
            {
                // The timer is checked before it is reduced, so the step moves on the first frame
                // after it reaches zero or below; at 60 fps the 0.2 s wait lasts about 13 frames.
                if (timer_ > 0.0f) {
                    timer_ -= Time.deltaTime;
                    break;
                }

                MakeRun();

                timer_ = 0.5f;
                step_ = eStep.Effect;
            } break;

            case eStep.Effect:
            {
                if (timer_ > 0.0f) {
                    timer_ -= Time.deltaTime;
                    break;
                }

                step_ = eStep.OutInit;
            } break;

            case eStep.OutInit:
            {
                playOutAnimation();

                step_ = eStep.Out;
            } break;

            case eStep.Out:
            {
                if( isEndAnimation() == false )
                {
                    break;
                }

                if (forceClose_ == true)
                {// 強制終了
                    step_ = eStep.End;
                    break;
                }

                step_ = eStep.End;
            } break;

            case eStep.End:
            {

            } break;

            case eStep.NetError:
            {
            } break;
        }
    }

    //! 作る装備を設定する.
    private void setupMakeEquipInfo() {
        // master describes the evolved equipment; its equip_id supplies name and both
        // descriptions, with equipEvolve_.plus added to the name.
        MessageData.EquipmentMaster equip = equipEvolve_.master;

        createIcon(ePositionType.Make);

        getManageGameObject((int)eUiObject.TextMakeEquipName).GetComponent<UILabel>().text = getEquipmentName(equip.equip_id, equipEvolve_.plus);
        getManageGameObject((int)eUiObject.TextMakeEquipDescripsion).GetComponent<UILabel>().text = getEquipmentDescription(equip.equip_id);
        getManageGameObject((int)eUiObject.TextMakeEquipDescripsion2).GetComponent<UILabel>().text = getEquipmentDescription2(equip.equip_id);
        // Owned count is capped for display, e.g. 150 shows as 99.
        getManageGameObject((int)eUiObject.TextMakeEquipPossession).GetComponent<UILabel>().text = "" + Mathf.Min(equipEvolve_.possessionNum, 99);
        
        // Hawk cost gets the color prefix when isHaveEnoughHawk is false.
        getManageGameObject((int)eUiObject.TextHawkSprit).GetComponent<UILabel>().text = (isHawkSpritShort() ? EQUIP_OVER_COLOR : "") + equipEvolve_.hawk;

        // Sized to the material list so indexes match equipEvolve_.material.
        materialIconDataList_ = new IconData[equipEvolve_.material.Length];

        for (int i = 0; i < materialIconDataList_.Length; ++i)
        {
            // Slots with uniqueId 0 get no icon and keep their cleared count label and a null list
            // entry.
            if (equipEvolve_.material[i].uniqueId == 0)
            {// ないやん
                continue;
            }

            createIcon((ePositionType)i);
            // Count label shows needNum, tinted when isHaveEnough is false, e.g. needing 5 without
            // enough gives the color prefix followed by 5.
            getManageGameObject((int)eUiObject.TextMaterialNum_01 + i).GetComponent<UILabel>().text = (!equipEvolve_.material[i].isHaveEnough ? EQUIP_OVER_COLOR : "") + equipEvolve_.material[i].needNum;
        }
        
        // Run button is enabled only when the entry's isEvolve flag is set.
        getManageGameObject((int)eUiObject.ButtonRun).GetComponent<UIButton>().isEnabled = isButtonRunEnable();
    }

    private bool isButtonRunEnable()
    {
        return equipEvolve_.isEvolve;
    }

    private bool isHawkSpritShort()
    {
        return (equipEvolve_.isHaveEnoughHawk == false);
    }

    //! アイコンを作成する.
    private struct CreateIconRet
    {
        public uint resourceId;
        public UnitIcon icon;
    }
    /// <summary>
    /// Builds an equipment icon under parent, sized and layered from parent's UIWidget. The texture
    /// is requested through the resource cache and its id returned so the caller can release it;
    /// the icon is registered with addObject, and rarity comes from the equipment master found via
    /// the unique id.
    /// </summary>
    private CreateIconRet createIconEquip(GameObject parent, bool name, ulong uniqueId, int plus, bool isHaveEnough)
    {
        CreateIconRet cret = new CreateIconRet();

        MessageData.EquipmentMaster masterData = GameManager.getEquipmentMaster(Common.GlobalWork.GetUnitItemEquipId(uniqueId));

        UIWidget widget = parent.GetComponent<UIWidget>();

        UnitIcon icon = new UnitIcon();
        icon.parentObject = parent;
        addObject(icon);

        string uniqueIdImg = GameManager.getUniqueIdToImage(uniqueId);
        cret.resourceId = ResourceManager.requestLoadCache(uniqueIdImg, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE);
        icon.SetTexture(cret.resourceId);
        icon.SetCategory(DataList.eCategory.Equip, false);
        icon.SetAppend(DataList.eAppendType.None);
        // Materials the player lacks are drawn with the Blackout filter.
        icon.SetFilter(isHaveEnough ? DataList.eFilter.None : DataList.eFilter.Blackout);
        icon.SetMark(DataList.eMarkType.None);
        
        // Level text appears only for plus above zero, e.g. plus 3 formats EQUIP_LEVEL with 3
        // while plus 0 leaves it blank.
        if (plus <= 0)
        {
            icon.SetUpperText("");
        }
        else
        {
            icon.SetUpperText(getFormatMessage(systemMessage.ELabels.EQUIP_LEVEL, plus));
        }

        // The evolved-item icon passes false because its name has its own label; material icons
        // pass true.
        if (name == false)
        {
            icon.SetUnderText("");
        }
        else
        {
            string nameText = GameManager.getUniqueIdToIconName(uniqueId, 0);
            icon.SetUnderText(nameText);
        }
        icon.SetNewText("");
        icon.SetRarity(masterData.rarity);

        // Icon takes the parent widget's width, height and depth, so it fills the placeholder
        // slot.
        icon.setScale(new Vector3(widget.width, widget.height, 1.0f));
        icon.setDepthVal(widget.depth);

        cret.icon = icon;

        return cret;
    }

    /// <summary>
    /// Item counterpart of createIconEquip: same texture and sizing steps, but the upper text is
    /// the owned count, the name label is always set and no rarity is applied.
    /// </summary>
    private CreateIconRet createIconItem(GameObject parent, ulong uniqueId, int possessionNum, bool isHaveEnough)
    {
        CreateIconRet cret = new CreateIconRet();

        UIWidget widget = parent.GetComponent<UIWidget>();

        UnitIcon icon = new UnitIcon();
        icon.parentObject = parent;
        addObject(icon);

        string uniqueIdImg = GameManager.getUniqueIdToImage(uniqueId);
        cret.resourceId = ResourceManager.requestLoadCache(uniqueIdImg, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE);
        icon.SetTexture(cret.resourceId);
        icon.SetCategory(DataList.eCategory.Item, false);
        icon.SetAppend(DataList.eAppendType.None);
        icon.SetFilter(isHaveEnough ? DataList.eFilter.None : DataList.eFilter.Blackout);
        icon.SetMark(DataList.eMarkType.None);

        // Owned count capped at 999 for display, e.g. 1500 shows as 999.
        icon.SetUpperText(getFormatMessage(systemMessage.ELabels.ITEM_NUM, Mathf.Min(possessionNum, 999)));

        string nameText = GameManager.getUniqueIdToName(uniqueId, 0);
        icon.SetUnderText(nameText);
        icon.SetNewText("");

        icon.setScale(new Vector3(widget.width, widget.height, 1.0f));
        icon.setDepthVal(widget.depth);

        cret.icon = icon;

        return cret;
    }
    
    /// <summary>
    /// Creates the icon for one position and records it so release can free its texture.
    /// </summary>
    private void createIcon(ePositionType type)
    {
        if (type == ePositionType.Make)
        {
            GameObject icnBasePanel = getManageGameObject((int)eUiObject.MakeEquipIcon);

            // The evolved-item icon is never blacked out and uses evolveEquipId as its unique id.
            var icon_make = createIconEquip(icnBasePanel, false, equipEvolve_.evolveEquipId, equipEvolve_.plus, true);
            makeIconData_ = new IconData();
            makeIconData_.ResourceId = icon_make.resourceId;
            makeIconData_.Icon = icon_make.icon;
        }
        else
        {
            int idx = (int)type;
            ulong uniqueId = equipEvolve_.material[idx].uniqueId;

            GameObject icnBasePanel = getManageGameObject((int)eUiObject.MaterialIcon_01 + idx);

            CreateIconRet cret;

            // The unique id's master table decides whether the material is drawn as an item or an
            // equipment icon.
            switch (Common.GlobalWork.GetMasterTblUniqueID(uniqueId))
            {
                case Common.GlobalWork.MasterTblUniqueID.Item:
                    {
                        cret = createIconItem(icnBasePanel, uniqueId, equipEvolve_.material[idx].possessionNum, equipEvolve_.material[idx].isHaveEnough);
                    }
                    break;

                case Common.GlobalWork.MasterTblUniqueID.Equip:
                    {
                        cret = createIconEquip(icnBasePanel, true, uniqueId, equipEvolve_.material[idx].plus, equipEvolve_.material[idx].isHaveEnough);
                    }
                    break;

                // Unknown table types are still recorded, with no icon.
                default:
                    {// 不明なのでnull
                        cret = new CreateIconRet();
                        cret.icon = null;
                        cret.resourceId = 0;
                    }
                    break;
            }

            materialIconDataList_[idx] = new IconData();
            materialIconDataList_[idx].ResourceId = cret.resourceId;
            materialIconDataList_[idx].Icon = cret.icon;
        }
    }

    //! 作る
    private void MakeRun()
    {
        ComposeEffect();
    }

    //! 開始アニメーション開始
    private void playInAnimation()
    {
        // Both animations start together; isEndAnimation waits for both.
        getManageGameObject((int)eUiObject.AnimPlate).animation.Play("ui_13_bh_title_in");
        getManageGameObject((int)eUiObject.AnimParts).animation.Play("ui_13_bh_parts_in");
    }

    //! 終了アニメーション開始
    private void playOutAnimation()
    {
        getManageGameObject((int)eUiObject.AnimPlate).animation.Play("ui_13_bh_title_out");
        getManageGameObject((int)eUiObject.AnimParts).animation.Play("ui_13_bh_parts_out");
    }

    //! アニメーションが終了したか
    private bool isEndAnimation()
    {
        // Returns true only when neither animation is playing, so it also returns true at once if
        // no clip started.
        if (getManageGameObject((int)eUiObject.AnimPlate).animation.isPlaying == true)
        {
            return false;
        }

        if (getManageGameObject((int)eUiObject.AnimParts).animation.isPlaying == true)
        {
            return false;
        }

        return true;
    }

    //! メッセージ取得.
    private string getMessage(mypageMessage.ELabels label) {
        // Page messages come from the START_AUTO group; the overloads pick the group by the
        // label's enum type.
        return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)label);
    }

    //! フォーマット付きメッセージ取得.
    private string getFormatMessage(mypageMessage.ELabels label, params object[] args) {
        return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)label, args);
    }

    /// <summary>
    /// Labels of type systemMessage.ELabels resolve from the SYSTEM group.
    /// </summary>
    private string getFormatMessage(systemMessage.ELabels label, params object[] args)
    {
        return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM, (int)label, args);
    }

    //! 装備名取得.
    private string getEquipmentName(ulong equipId, int plus)
    {
        return GameManager.getEquipName(equipId, plus);
    }

    //! 装備説明文取得.
    private string getEquipmentDescription(ulong equipId)
    {
        return GameManager.getEquipDescription(equipId);
    }

    private string getEquipmentDescription2(ulong equipId)
    {
        // Second description line is GameManager's sacred description for the equipment.
        return GameManager.getEquipSacredDescription(equipId);
    }

    //! ボタンでの入力を送る.
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Accepts input only during Select; presses at other steps or with unhandled ids go to the
        // base class. Pub Back and System Back both become Back, and each handled press plays its
        // sound and returns true.
        if (step_ == eStep.Select)
        {
            if (pParam.iId_ == (int)eButtonUniqueId.Pub)
            {
                switch ((eButtonLocalId)pParam.iLocalId_)
                {
                    case eButtonLocalId.Back:
                        {//とじる
                            selectButton_ = eButtonLocalId.Back;
                            GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        }
                        return true;

                    case eButtonLocalId.Make:
                        {// 進化
                            selectButton_ = eButtonLocalId.Make;
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        }
                        return true;
                }
            }
            else if (pParam.iId_ == (int)eButtonUniqueId.System)
            {
                switch ((eButtonSystemLocalId)pParam.iLocalId_)
                {
                    case eButtonSystemLocalId.Back:
                        {//とじる
                            selectButton_ = eButtonLocalId.Back;
                            GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        }
                        return true;
                }
            }
        }
        return base.sendButtonMessage(pParam);
    }

    //! コールバック.
    public override object messageCallback(object message, object[] args) {
        // IsChange returns the boxed isChange_, IsClose returns whether step_ has reached End, and
        // Close only flags forceClose_ for update to act on; other messages go to the base class.
        if (message is eReceiveMessage) {
            switch ((eReceiveMessage)message) {
                case eReceiveMessage.RequestDead:
                {// 消去して良い
                    requestDead();
                }
                return null;

                case eReceiveMessage.IsChange:
                {// 更新があるか
                    return isChange_;
                }
            }
        }
        else if (message is screenPub.eSendMessage) {
            switch ((screenPub.eSendMessage)message) {
                case screenPub.eSendMessage.Close:
                {// メニュー閉じる
                    forceClose_ = true;
                }
                return null;

                case screenPub.eSendMessage.IsClose:
                {// 閉じる所まで終了したかどうか
                    return (step_==eStep.End);
                }
            }
        }
        return base.messageCallback(message, args);
    }

    //! ウィンドウが持っているリソースを解放する.
    public override void release()
    {
        // Textures are released only for icons that were created; the icon objects themselves are
        // not touched here.
        if (makeIconData_ != null)
        {
            ResourceManager.release(makeIconData_.ResourceId, true);
        }

        if (materialIconDataList_ != null)
        {
            for (int i = 0; i < materialIconDataList_.Length; ++i) {
                if (materialIconDataList_[i] != null)
                {
                    ResourceManager.release(materialIconDataList_[i].ResourceId, true);
                }
            }
        }

        // Closes the effect resource before hiding the main object and letting the base class
        // release the rest.
        releaseEffect(true);

        setManageObjectVisible((int)eUiObject.Main, false);

        base.release();
    }

    //! エフェクト　作成
    private void ComposeEffect()
    {
        createEffect();    
    }

    //! エフェクトのLOAD
    public void loadEffect()
    {
        // Starts loading the equip-create effect and stores the id that isLoadedEffect polls and
        // release closes.
        SystemManager.getEffectManager().Load(EEffectResource.EffectEquipCreate);
        // The number stored here, not the enum passed to Load, is what the later checks and
        // closing use.
        effectResourceId_ = 3;
    }

    //! エフェクトのLOADが完了したか判定.
    public bool isLoadedEffect()
    {
        if( SystemManager.getEffectManager().isLoaded( (EEffectResource)effectResourceId_ ) == false ) return false;

        return true;
    }

    //! エフェクトの解放
    private void releaseEffect(bool isResource = false)
    {
        // Closes the effect only when isResource is true; with the default false it does nothing.
        if (isResource)
        {
            SystemManager.getEffectManager().Close((EEffectResource)effectResourceId_);
            effectResourceId_ = 0;
        }
    }

    //! エフェクトの生成
    private void createEffect()
    {
        // Plays the equip-create effect once at the evolved-item icon, under the "Effect" child of
        // the loaded "MyPage3dRoot" object, and plays the make sound.
        GameObject parentObj;
        Quaternion Rotation;

        // Passed to CreateOneShot along with the effect.
        const int cEffectSeId = 19;
        if (cEffectSeId != 0)
        {
            //エフェクトパネル取ってくる
            parentObj = ResourceManager.getLoadedGameObject("MyPage3dRoot");
            Rotation = new Quaternion();

            var pos = getManageGameObject((int)eUiObject.MakeEquipIcon).transform;
            // Position adds the icon's local position to its parent's, e.g. an icon at (10, 20, 0)
            // in a parent at (100, 0, 0) gives (110, 20, 0); ancestors above the parent are not
            // added.
            var posV3 = pos.localPosition;
            posV3 += pos.parent.localPosition;

            SystemManager.getEffectManager().CreateOneShot(EEffectResource.EffectEquipCreate, posV3, Rotation, cEffectSeId, Utility.getGameObject(parentObj, "Effect"));
            GameManager.playSe(GameManager.eSeType.SeType_MakeEquip);
        }
    }
}
