/**
 * objectShopDiamondPurchase.cs
 * ダイヤ購入クラス
 */
using UnityEngine;
using Mobage;

/**********************************************************************************************************************
-- ダイヤ購入クラス
【説明】ダイヤ購入画面の管理を行う
***********************************************************************************************************************/
public class objectShopDiamondPurchase : Base2DObject
{
    // コンストラクタ.
    public objectShopDiamondPurchase(GameObject parentObject = null)	
    { 
        // A null parent means standalone mode, which uses the resident shop root directly. A
        // non-null parent means embedded mode, in which initialize builds a private copy of the
        // shop tree under this object.
        parentObject_ = parentObject;
        // Cleared so that InitSellLabel(true), which update calls every frame, returns early until
        // the first full InitSellLabel call has built the discount banner clones.
        m_textDiscountInit = false;
    }

    /// <summary>
    /// Page that SettlementProc loads into a web view when the Settlement button is chosen.
    /// </summary>
    const string SETTLEMENT_URL = "https://production.shop.example/Server/v13010/Webviews/settlement";

    /// <summary>
    /// Purchase request for the chosen pack. It is non-null only between NetBuyStart and NetBuyEnd,
    /// and NetBuyWait polls it each frame until it reports completion.
    /// </summary>
    INetReqShops_buyStone NetBuyStone_;

    /// <summary>
    /// Read once in initialize. While its stone_close_flag is set, sendButtonMessage still plays
    /// the sound for a buy button but does not record the selection, so no purchase starts.
    /// </summary>
    private INetReqMypages_getSyncMypageData.SModeCloseFlags modeCloseFlags_;

    //------------------------------------------------------------------------------------------------------
    // UIオブジェクトテーブル..
    //------------------------------------------------------------------------------------------------------
    private enum EUiObject
    {
        /// <summary>
        /// Member order must match szUiObjectName entry for entry, because each member's integer
        /// value indexes that table and the managed-object list built from it. Code also adds a
        /// loop counter to Diamond_01, Buy_001_Root, NumLabel_001 and PriceLabel_001, so each group
        /// of six must stay consecutive.
        /// </summary>
        Shop_buy,
        Shop_buy_diamond,
        Buy_catalog,
        Diamond_01,
        Diamond_02,
        Diamond_03,
        Diamond_04,
        Diamond_05,
        Diamond_06,
        Back,
        Back_dialog,
        Possession,
        Possession_dialog,

        Buy_001_Root,
        Buy_005_Root,
        Buy_012_Root,
        Buy_024_Root,
        Buy_050_Root,
        Buy_100_Root,
        Buy_001,
        Buy_005,
        Buy_012,
        Buy_024,
        Buy_050,
        Buy_100,
        Mobacoin,
        TradingAct,
        Law_moba_button,
        Settlement,

        NumLabel_001,
        NumLabel_005,
        NumLabel_012,
        NumLabel_024,
        NumLabel_050,
        NumLabel_100,

        PriceLabel_001,
        PriceLabel_005,
        PriceLabel_012,
        PriceLabel_024,
        PriceLabel_050,
        PriceLabel_100,

        ShopUnder,

        MobaCoinNum,
        MobaCoinText,

        DiamondCount,

        ToneDown,

        TextDiscountRoot,

        /// <summary>
        /// Sets the length of szUiObjectName. With 47 members before it, the name table must hold
        /// exactly 47 strings, or the array initializer fails to compile.
        /// </summary>
        Max

    };
    /// <summary>
    /// Local button ids as they arrive in InputReceiveParam.iLocalId_. The explicit 8 makes
    /// Possession 9, Buy_001 to Buy_100 10 to 15, Mobacoin 16, TradingAct 17 and Settlement 18, so
    /// reordering changes which button maps to which action.
    /// </summary>
    private enum eButtonLocalId
    {
        None = 0,

        Back = 8,
        Possession = 9,

        Buy_001,
        Buy_005,
        Buy_012,
        Buy_024,
        Buy_050,
        Buy_100,

        Mobacoin,
        TradingAct,
        Settlement,

        Max,
    };
    /// <summary>
    /// Sub-states that WaitProc runs only while step_ is Wait. WaitProc is the idle state in which
    /// button input is accepted.
    /// </summary>
    private enum ePhase
    {
        WaitProc,
        PossessionProc,
        SettlementProc,
        MobacoinProc,
        TradingActProc,
        AgeConfirmationProc,

        NetBuyStart,
        NetBuyWait,
        NetBuyEnd,
        NetBuyEndWait,
    }
    //送信メッセージ.
    public enum eSendMessage
    {
        End,
    }

    //内部使用変数.  
    // ステップ.
    private enum eStep
    {
        /// <summary>
        /// update advances these steps: load, play the in animations, wait for input, then play the
        /// out animations and finish. The two load steps take one frame each.
        /// </summary>
        LoadInit,  //初期化情報読み込み
        Load,

        InInit,
        In,

        WaitInit,
        Wait,   //通常処理中

        /// <summary>
        /// NetInit and NetWait each spend one frame and then pass control on toward OutInit; no
        /// request is made in either.
        /// </summary>
        NetInit,
        NetWait,
        
        OutInit,
        Out,
        
        End,
    };

    private eStep step_;
    /// <summary>
    /// Sub-state inside eStep.Wait. sendButtonMessage accepts presses only when this is WaitProc.
    /// </summary>
    private ePhase phase_;
    /// <summary>
    /// Last press recorded by sendButtonMessage and consumed by WaitMainProc. Back is left set
    /// because the Out step reads it to choose where to go.
    /// </summary>
    private eButtonLocalId selectButton_;

    /// <summary>
    /// Pack chosen for purchase. WaitMainProc copies it from selectButton_, and NetBuyStart maps it
    /// to a list index.
    /// </summary>
    private eButtonLocalId BuyDiamondNum = eButtonLocalId.Buy_001;
    /// <summary>
    /// Mediator of the age-confirmation dialog, non-null only while that dialog is open.
    /// </summary>
    private CommonDialog.Mediator BuyDialog;

    /// <summary>
    /// Each flag records that its external view has already been opened. The matching Proc method
    /// runs every frame, so without the flag it would open the view again on each frame.
    /// </summary>
    bool bPossessionOpen;
    bool bMobacoinOpen;
    bool bTradingActOpen;
    bool bAgeConfirmationOpen;
    bool bSettlementOpen;

    /// <summary>
    /// Balance last written to the MobaCoinNum label; set to 0 after a balance error.
    /// </summary>
    int mobaCointNum_;

    GameObject parentObject_;

    /// <summary>
    /// Sellable items fetched from the screen. Entry i is the pack shown in row i of the six buy
    /// rows.
    /// </summary>
    System.Collections.Generic.List<INetReqShops_getItemDisplayList.CShopItem> shop_item_list_;
    bool m_textDiscountInit;
    /// <summary>
    /// Per-row clones of the TextDiscountRoot template, with each clone's two message labels held
    /// in the next two arrays. InitSellLabel creates them once and release destroys them.
    /// </summary>
    GameObject[] m_textDiscountRoot;
    GameObject[] m_textDiscount1;
    GameObject[] m_textDiscount2;

    /// <summary>
    /// Names that setupManageObjects uses to look up each UI object; entry n belongs to EUiObject
    /// member n.
    /// </summary>
    static readonly string[] szUiObjectName = new string[ (int)EUiObject.Max ] 
    {
        "shop_buy",
        "shop_buy_diamond",
        "buy_catalog",
        "diamond_01",
        "diamond_02",
        "diamond_03",
        "diamond_04",
        "diamond_05",
        "diamond_06",
        "buy_button_back",
        "buy_button_back_dialog",
        "possession",
        "possession_dialog",

        "catalog_buy100",
        "catalog_buy400",
        "catalog_buy800",
        "catalog_buy1500",
        "catalog_buy3000",
        "catalog_buy5800",

        "catalog_buy100_button",
        "catalog_buy400_button",
        "catalog_buy800_button",
        "catalog_buy1500_button",
        "catalog_buy3000_button",
        "catalog_buy5800_button",
 
        "law_moba_button",
        "law_trade_button",
        "law_moba_button",
 
        "law_fund_button",
 
        "1_sey",
        "5_sey",
        "12_sey",
        "24_sey",
        "50_sey",
        "100_sey",
 
        "100_price",
        "400_price",
        "800_price",
        "1500_price",
        "3000_price",
        "5800_price",
 
        "shop_under",

        "moba_button_count",
        "moba_button_text",

        "diamond_count",

        "shop_buy_t-down",

        "appeal_text_pos",

    };

    //----------------------------------------------
    // アイコンクラス.
    UnitIcon[] DiamondIcon_;

    //----------------------------------------------
    // 生成処理
    private void CreateDiamondIcon()
    {
        // 宝石.
        DiamondIcon_ = new UnitIcon[6];
        // Builds six icons, one on each of Diamond_01 to Diamond_06. All show the same diamond
        // texture, each sized to its slot widget's width and height and placed at that widget's
        // depth.
        for (int i = 0; i < 6; i++)
        {
            GameObject targetObj = getManageGameObject((int)(EUiObject.Diamond_01 + i));
            UIWidget widget = targetObj.GetComponent<UIWidget>();
            string resName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_DiamondPng, 1);
            //------------------------------------------
            UnitIcon icon = new UnitIcon();
            icon.parentObject = targetObj;
            icon.SetCategory(DataList.eCategory.Item, false);
            uint tTexture = ResourceManager.requestLoadCache(resName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
            icon.SetTexture(tTexture);
            icon.setScale(new Vector3(widget.width, widget.height, 1.0f));
            icon.setDepthVal(widget.depth);
            icon.SetAppend(DataList.eAppendType.None);
            icon.SetUnderText(string.Empty);
            icon.SetUpperText(string.Empty);
            // Added through addObject and kept in DiamondIcon_ so that release can release each
            // one.
            addObject(icon);
            DiamondIcon_[i] = icon;
        }
    }

    /// <summary>
    /// Fills the six buy rows from the shop item list: an amount label, a price label and a
    /// discount banner per row. With update false, the first call from initialize, it also creates
    /// the banner clones and sets the coin caption. With update true, every frame from update, it
    /// only refreshes the text and may post a one-off campaign hint.
    /// </summary>
    private void InitSellLabel(bool update = false)
    {
        // Fetched again on every call, so the rows follow the list the screen currently holds. A
        // null list leaves every label unchanged.
        this.shop_item_list_ = (System.Collections.Generic.List<INetReqShops_getItemDisplayList.CShopItem>)this.sendMessageScreen(screenMyPage.eReceiveMessage.GetShopStoneItemList, new object[] { });
        if (this.shop_item_list_ == null)
        {
            return;
        }

        int itemMax = this.shop_item_list_.Count;
        INetReqShops_getItemDisplayList.CShopItem data;
        INetReqShops_getItemDisplayList.CShopItem dataCampaign = null;

        string dia = string.Empty;

        // Only the first pass creates the clones. The null check stops a repeated first pass from
        // cloning a row twice.
        if (update == false)
        {
            for (int i = 0; i < 6; i++)
            {
                // 割引テキスト用
                if (this.m_textDiscountRoot[i] == null)
                {
                    // Each clone is parented under the row root for slot i and copies the
                    // template's local position and scale, so every banner sits at the same spot
                    // in its own row.
                    this.m_textDiscountRoot[i] = Utility.cloneGameObject(this.getManageGameObject((int)(EUiObject.TextDiscountRoot)), "textDiscountRoot_" + i, true);
                    Utility.setGameObjectHierarchyParent(this.m_textDiscountRoot[i], this.getManageGameObject((int)(EUiObject.Buy_001_Root + i)));
                    this.m_textDiscountRoot[i].transform.localPosition = this.getManageGameObject((int)(EUiObject.TextDiscountRoot)).transform.localPosition;
                    this.m_textDiscountRoot[i].transform.localScale = this.getManageGameObject((int)(EUiObject.TextDiscountRoot)).transform.localScale;

                    this.m_textDiscount1[i] = Utility.findChildObjectPath(m_textDiscountRoot[i], "text_appeal/sales_message1");
                    this.m_textDiscount2[i] = Utility.findChildObjectPath(m_textDiscountRoot[i], "text_appeal/sales_message");
                    // Hidden until the campaign check below decides whether to show it.
                    this.m_textDiscountRoot[i].SetActive(false);
                }
                this.m_textDiscountInit = true;
            }
        }
        else
        {
            // A refresh before the first full pass would index clone arrays that are still empty,
            // so it stops here.
            if (this.m_textDiscountInit==false)
            {
                return;
            }
        }

        // Unit suffix appended to each amount label.
        dia = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 9/* 個] */);

        //------------------------------------------
        for (int i = 0; i < itemMax; i++)
        {
            // Item i is shown in row i. The same index addresses the six-element banner arrays and
            // the six label groups.
            data = this.shop_item_list_[i];

            // 割引テキスト
            if (data.res_campaign_end_sec > 0)
            {
                string text = string.Empty;

                // The first item in list order with a running campaign is kept for the hint
                // message at the end.
                if (dataCampaign == null)
                {
                    dataCampaign = data;
                }

                // Campaign types 1 and 3 show a countdown banner, type 2 shows a fixed message,
                // and 0 or any other value hides the banner.
                switch (data.campaign_type)
                {
                    case 0:     // キャンペーンなし
                    default:
                        this.m_textDiscountRoot[i].SetActive(false);
                        break;

                    case 1:     // 新規購入限定
                    case 3:     // 通常割引(購入回数に関わらず)
                        if (data.campaign_end_sec == 0)    
                        {
                            this.m_textDiscountRoot[i].SetActive(false);
                        }
                        else
                        {
                            // Whole days left, rounded down. For example, 200000 seconds gives 2
                            // and the day-count message, while anything under 86400 gives 0 and
                            // the today-only message.
                            int sec = (int)data.campaign_end_sec / (24 * 60 * 60);
                            this.m_textDiscountRoot[i].SetActive(true);
                            if (sec == 0)
                            { 
                                // Types 1 and 3 each use their own message id, for both the
                                // today-only text and the day-count text.
                                text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, data.campaign_type == 1 ? 756/*本日限定SALE中！*/: 759/*本日限定SALE中！*/);
                            }
                            else
                            {
                                text = GameManager.GetMessage(data.campaign_type == 1 ? mypageMessage.ELabels.DIAMOND_DISCOUNT_TITLE_1 : mypageMessage.ELabels.DIAMOND_DISCOUNT_TITLE_4, sec);
                            }

                            // Both labels under text_appeal receive the same text.
                            this.m_textDiscount1[i].GetComponent<UILabel>().text = text;
                            this.m_textDiscount2[i].GetComponent<UILabel>().text = text;
                        }
                        break;

                    case 2:     // その他キャンペーン
                        this.m_textDiscountRoot[i].SetActive(true);
                        text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 757);
                        this.m_textDiscount1[i].GetComponent<UILabel>().text = text;
                        this.m_textDiscount2[i].GetComponent<UILabel>().text = text;
                        break;
                }
            }
            else
            {
                // Items without a running campaign hide their banner.
                this.m_textDiscountRoot[i].SetActive(false);
            }

            // 個数
            getManageGameObject((int)(EUiObject.NumLabel_001 + i)).GetComponent<UILabel>().text = data.amount.ToString() + dia;
            // 価格
            if (data.price == data.old_price)
            {
                // When the two price strings match, only the current price is shown. Otherwise the
                // old and new prices are both passed to the discount price message.
                getManageGameObject((int)(EUiObject.PriceLabel_001 + i)).GetComponent<UILabel>().text = data.price;
            }
            else
            {
                getManageGameObject((int)(EUiObject.PriceLabel_001 + i)).GetComponent<UILabel>().text = GameManager.GetMessage(mypageMessage.ELabels.DIAMOND_DISCOUNT_PRICE, data.old_price, data.price);
            }
        }

        // 外部
        if (update == false)
        {
            // Set only on the first pass. Market code 0 selects one system message, and every
            // other code selects the other.
            switch (MobagePlatform.getMarketCode())
            {
                case 1:
                default:
                    getManageGameObject((int)(EUiObject.MobaCoinText)).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 174);
                    break;

                case 0:
                    getManageGameObject((int)(EUiObject.MobaCoinText)).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 4);
                    break;
            }
        }

        // ヒント表示.
        if (update && dataCampaign!=null && (bool)this.sendMessageScreen(screenMyPage.eReceiveMessage.GetShopItemListRenewFlag, new object[] { }))
        {
            // The renew flag is cleared before the hint is sent. As a result, the hint appears
            // once per list renewal, and only when some item has a campaign.
            this.sendMessageScreen(screenMyPage.eReceiveMessage.ResetShopItemListRenewFlag, new object[] { });
            // Campaign type 3 picks the second info message and any other type picks the first.
            // The end time is converted from a Unix timestamp and formatted with the timestamp
            // message as its format string.
            string hint = GameManager.GetMessage(dataCampaign.campaign_type == 3 ? mypageMessage.ELabels.DIAMOND_DISCOUNT_INFO_2 : mypageMessage.ELabels.DIAMOND_DISCOUNT_INFO_1, Utility.dateTimeFromUnixTimeStamp(dataCampaign.campaign_end_view).ToString(GameManager.GetMessage(mypageMessage.ELabels.DIAMOND_DISCOUNT_TIMESTAMP)));
            this.sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, new object[] { hint });
        }
    }

    //------------------------------------------
    // 初期化.
    public override void initialize()
    {
        base.initialize();

        // A null list is only logged. InitSellLabel then returns early, and the rows keep their
        // template text.
        this.shop_item_list_ = (System.Collections.Generic.List<INetReqShops_getItemDisplayList.CShopItem>)this.sendMessageScreen(screenMyPage.eReceiveMessage.GetShopStoneItemList, new object[] { });
        if (this.shop_item_list_ == null)
        {
            DebugLog.PrintError("shop_item_list is null");
        }

        // ---- 常駐したままルートだけ変えて使う時はここで.
        if( parentObject_ != null )
        {
            // Embedded mode clones the resident shop tree under this object's own game object,
            // after resetting that object to an identity local transform. The resident tree itself
            // is not reparented.
            GameObject instance = Utility.cloneGameObject(GameManager.getScreenResident().getShopBuy(), szUiObjectName[0], true );
            getGameObject().transform.localPosition = Vector3.zero;
            getGameObject().transform.localRotation = Quaternion.identity;
            getGameObject().transform.localScale = Vector3.one;
            Utility.setGameObjectHierarchyParentFixTransform(instance, getGameObject());
        }
        // Moves the whole tree onto the parent's layer.
        Utility.changeLayer(getGameObject(), getGameObject().transform.parent.gameObject.layer);

        // Must run after the clone above so that the names are looked up in the tree this object
        // will use. Every getManageGameObject call below depends on it.
        setupManageObjects(szUiObjectName);

        // Embedded mode shows the plate and hides the footer, the dialog buttons and the diamond
        // counter. Standalone mode does the opposite.
        if (parentObject_ != null)
        {
            setManageObjectVisible((int)EUiObject.Shop_buy_diamond, true);
            setManageObjectVisible((int)EUiObject.ShopUnder, false);
            setManageObjectVisible((int)EUiObject.Back_dialog, false);
            setManageObjectVisible((int)EUiObject.Possession_dialog, false);
            setManageObjectVisible((int)EUiObject.DiamondCount, false);
        }
        else
        {
            setManageObjectVisible((int)EUiObject.Shop_buy_diamond, false);
            setManageObjectVisible((int)EUiObject.ShopUnder, true);
            setManageObjectVisible((int)EUiObject.Back_dialog, true);
            setManageObjectVisible((int)EUiObject.Possession_dialog, true);
            setManageObjectVisible((int)EUiObject.DiamondCount, true);
        }

        // animation.
        getManageGameObject((int)EUiObject.Shop_buy_diamond).GetComponent<Animation>().Stop();       //プレートアニメ
        // Both in animations are stopped so that nothing plays until the InInit step starts them.
        getManageGameObject((int)EUiObject.Buy_catalog).GetComponent<Animation>().Stop();    //購入カタログアニメ

        // 初期状態.
        setActiveFlag(false);

        // Close flags are taken once here and not refreshed while the screen is open.
        this.modeCloseFlags_ = (INetReqMypages_getSyncMypageData.SModeCloseFlags)this.sendMessageScreen(screenMyPage.eReceiveMessage.GetModeCloseFlags, new object[] { });
        
        // The icons and labels rely on the managed objects set up above.
        CreateDiamondIcon( );
        // The banner arrays must exist before InitSellLabel fills them.
        this.m_textDiscountRoot = new GameObject[6];
        this.m_textDiscount1 = new GameObject[6];
        this.m_textDiscount2 = new GameObject[6];
        InitSellLabel( );
        // Hides the template itself; the per-row clones were made from it just before this.
        this.setManageObjectVisible((int)(EUiObject.TextDiscountRoot), false);

        mobaCointNum_ = 0;
        // Shows 0 until the balance request made in the InInit step returns.
        update_mobacoin_num(mobaCointNum_);
        update_diamond_num();

        NetBuyStone_ = null;

        BuyDialog = null;
        // Purchase state starts empty, with the first pack as the default choice.
        BuyDiamondNum = eButtonLocalId.Buy_001;

        // コールバック登録
        GameManager.onApplicationPauseFalseFuncSet(onApplicationPauseFalseFunc);

        // Registered here and reset in the Out step. While registered, a resume from pause runs
        // onApplicationPauseFalseFunc.
        step_ = eStep.LoadInit;
        phase_ = ePhase.WaitProc;
    }
    //------------------------------------------
    // 非同期初期化.
    public override void _initialize()
    {
        // Chooses the root before base._initialize runs. Embedded mode uses the parent passed in.
        // Standalone mode uses the resident shop-buy object and activates the shop root, which
        // release deactivates again.
        if(parentObject_ != null )
        {
            setRootGameObject(parentObject_);
            setUsedGameObjectName("shop_buy_top", true);
        }
        else
        { 
            GameObject objRoot = GameManager.getScreenResident().getShopBuy();
            GameObject baseroot = GameManager.getScreenResident().getShopRoot();
            setRootGameObject(objRoot);
            setUsedGameObjectName("shop_buy");
            baseroot.SetActive(true);
        }
        base._initialize();
    }
    
    //------------------------------------------
    // 更新.
    public override void update()
    {
        base.update();

        // Refreshes the labels every frame. This returns at once until the first full
        // InitSellLabel call in initialize has run.
        InitSellLabel(true);
        
        switch( step_ )
        {
        case eStep.LoadInit:
            step_ = eStep.Load;
            break;
            
        //------------------------
        //ロードデータ待ち
        case eStep.Load:
            step_ = eStep.InInit;
            break;
            
        //------------------------
        case eStep.InInit:
            //モバコイン残高取得
            Mobage.Bank.Account.GetBalance(update_mobacoin_num, error_mobacoin_num);

            //animation.(プレート)
            if( parentObject_ != null )
            {
                // The plate animation runs only in embedded mode, where the plate is visible.
                getManageGameObject((int)EUiObject.Shop_buy_diamond).GetComponent<Animation>().Play("UI_shop_plate_in");
            }

            //animation.(購入カタログ)
            getManageGameObject( (int)EUiObject.Buy_catalog ).GetComponent<Animation>().Play( "buy_catalog_in" );

            // 初期状態.
            setActiveFlag(true);

            // Buttons become active while the in animations play, but sendButtonMessage still
            // ignores presses until the Wait step.
            step_ = eStep.In;
            break;

        //------------------------
        case eStep.In:
            // Stays in In until the in animations finish. The plate is checked only in embedded
            // mode.
            if( (parentObject_ != null) && getManageGameObject( (int)EUiObject.Shop_buy_diamond ).animation.isPlaying == true )
            {
                break;
            }

            if( getManageGameObject( (int)EUiObject.Buy_catalog ).animation.isPlaying == true )
            {
                break;
            }

            step_ = eStep.WaitInit;
            break;

        //------------------------
        case eStep.WaitInit:

            // 襲撃系ショートカットは押せなくする(状態のみ復帰).
            if( null != this.parentObject_ )
            {
                // Embedded mode only: sends SetOnceShortcutEnable with the Shop shortcut to the
                // screen before input is accepted.
                this.sendMessageScreen( screenMyPage.eReceiveMessage.SetOnceShortcutEnable, new object[] { screenMyPage.eShortcut.Shop } );
            }

            // Discards any press recorded during the intro.
            selectButton_ = eButtonLocalId.None;
            step_ = eStep.Wait;
            break;

        //------------------------
        //メイン処理中
        case eStep.Wait:
            // All idle work runs through the phase switch in WaitProc.
            WaitProc();
            break;
            
        case eStep.NetInit:
            // Reached only from a Back press.
            step_ = eStep.NetWait;
            break;
        case eStep.NetWait:
            step_ = eStep.OutInit;
            break;

        //------------------------
        case eStep.OutInit:
            //プレートアニメ
            if( parentObject_ != null )
            {
                // Starts the out animations; the plate one plays only in embedded mode.
                getManageGameObject( (int)EUiObject.Shop_buy_diamond ).GetComponent<Animation>().Play( "UI_shop_plate_out" );
            }

            //購入カタログアニメ
            getManageGameObject( (int)EUiObject.Buy_catalog ).GetComponent<Animation>().Play( "buy_catalog_out" );
            step_ = eStep.Out;
            break;

        //------------------------
        case eStep.Out:

            // Waits for the out animations the same way the In step waits for the in animations.
            if( (parentObject_ != null) && getManageGameObject( (int)EUiObject.Shop_buy_diamond ).animation.isPlaying == true )
            {
                break;
            }

            if( getManageGameObject( (int)EUiObject.Buy_catalog ).animation.isPlaying == true )
            {
                break;
            }


            //遷移先
            GameManager.onApplicationPauseFalseFuncReset();
            // Back returns the shop screen to its top category. Any other selection only ends this
            // object.
            switch( selectButton_ )
            {
            case eButtonLocalId.Back:
                {
                    sendMessageScreen( screenShop.eReceiveMessage.ChangeCategory, 
                        new object[] 
                        { 
                            screenShop.eCategory.Top,       
                        }      
                    );   
                }
                break;
            }
            // The parent is always told End, and then this object asks to be removed.
            sendMessageParent( eSendMessage.End, new object[]{} );

            requestDead();
            step_ = eStep.End;
            break;

        //------------------------
        case eStep.End:
            break;
        }
    }
    //------------------------------------------
    // 描画準備.
    public override void prepareDraw()
    {
        base.prepareDraw();
    }

    //------------------------------------------
    // チェック
    public override void prepareProg()
    {
        base.prepareProg();
    }

    //------------------------------------------
    // 死亡チェック.
    public override bool dead()
    {
        return base.dead();
    }

    //------------------------------------------
    // ワークの開放.
    public override void release()
    {
        // Releases the six icons created in CreateDiamondIcon.
        for (int i = 0; i < DiamondIcon_.Length; i++)
        {
            DiamondIcon_[i].release();
        }

        setActiveFlag(false);

        // Only standalone mode activated the shop root in _initialize, so only standalone mode
        // deactivates it.
        if (parentObject_ == null)
        {
            GameObject baseroot = GameManager.getScreenResident().getShopRoot();
            baseroot.SetActive(false);
        }

        for (int i = 0; i < 6; i++)
        {
            if (this.m_textDiscountRoot[i] != null)
            {
                // Banner clones are destroyed immediately and their slots set to null.
                Utility.DestroyImmediate(this.m_textDiscountRoot[i]);
                this.m_textDiscountRoot[i] = null;
            }
        }
        base.release();
    }
    /**********************************************************************************************************************
    -- draw.
    -- 【説明】
        描画を行います。
    -- 【引数】
        無し
    -- 【戻値】
        無し
    ***********************************************************************************************************************/
    public override void draw()
    {
        base.draw();
    }

    /**********************************************************************************************************************
    -- sendButtonMessage.
    -- 【説明】
        ボタンからメッセージが送られてきた時の動作を記述します。
    -- 【引数】

    -- 【戻値】
        なし
    ***********************************************************************************************************************/
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // タイトルスキップが尽きていたら、ボタン操作不能.
        if (GameManager.getReturnTitleSkipEndFlag() == true)
        {
            // While the title-skip end flag is set, every press is consumed here and none reaches
            // the base handler.
            return true;
        }

        // Presses are handled here only while idle. During the intro, the outro, an open view or a
        // purchase, they go straight to the base handler.
        if (step_ == eStep.Wait && phase_ == ePhase.WaitProc)
        {
            // Values compared with iId_: 7 for this object's own buttons and 1 for system buttons.
            const int ID_SELF = 7;
            const int ID_SYSTEM_SELF = 1;
            if( ID_SELF == pParam.iId_ )
            {
                switch( (eButtonLocalId)pParam.iLocalId_ )
                {
                    // Back breaks instead of returning, so after the choice is recorded the press
                    // also goes on to base.sendButtonMessage.
                    case eButtonLocalId.Back:
                        GameManager.playSe( GameManager.eSeType.SeType_Cancel );
                        selectButton_ = (eButtonLocalId)pParam.iLocalId_;
                        break;

                    case eButtonLocalId.Buy_001:
                    case eButtonLocalId.Buy_005:
                    case eButtonLocalId.Buy_012:
                    case eButtonLocalId.Buy_024:
                    case eButtonLocalId.Buy_050:
                    case eButtonLocalId.Buy_100:

                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        // With stone sales closed, the sound still plays and the press is
                        // consumed, but no purchase is selected.
                        if (!modeCloseFlags_.stone_close_flag) {
							selectButton_ = (eButtonLocalId)pParam.iLocalId_;
						}
                        return true;

                    default:
                            GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
                        // Every other local id, such as Possession, Mobacoin, TradingAct or
                        // Settlement, is recorded unchanged for WaitMainProc.
                        selectButton_ = (eButtonLocalId)pParam.iLocalId_;
                        return true;
                }
            }
            else if( pParam.iId_ == ID_SYSTEM_SELF )
            {
                switch( (eButtonSystemLocalId)pParam.iLocalId_ )
                {
                    // The system Back button acts like the local Back, except that the press is
                    // consumed here.
                    case eButtonSystemLocalId.Back:
                        GameManager.playSe( GameManager.eSeType.SeType_Cancel );
                        selectButton_ = eButtonLocalId.Back;
                        return true;
                }
            }
        }
      
        return base.sendButtonMessage( pParam );
    }
    
    /**********************************************************************************************************************
    -- messageCallback.
    -- 【説明】
        外部から送られてくるメッセージを受取るのに使用する。
        戻り値が引数の型と違っていても動作する。
    -- 【引数】
            message:相手から送られてくるメッセージの種類を取得。
            args:メッセージに付加して送られてくるデータ。配列で渡される。
    -- 【戻値】
        メッセージによって、処理を行います。
    ***********************************************************************************************************************/
    public override object messageCallback(object message, object[] args)
    {
        return base.messageCallback(message, args);
    }

    //------------------------------------------
    // WaitProc
    private void WaitProc()
    {
        // Runs every frame during eStep.Wait. NetBuyEndWait does nothing; the balance callbacks
        // started in NetBuyEnd set the phase back to WaitProc.
        switch (phase_)
        {
            case ePhase.WaitProc:
                WaitMainProc();
                break;

            case ePhase.PossessionProc:
                PossessionProc();
                break;

            case ePhase.SettlementProc:
                SettlementProc();
                break;

            case ePhase.MobacoinProc:
                MobacoinProc();
                break;

            case ePhase.TradingActProc:
                TradingActProc();
                break;

            case ePhase.AgeConfirmationProc:
                AgeConfirmationProc();
                break;

            case ePhase.NetBuyStart:
                NetBuyStart();
                break;

            case ePhase.NetBuyWait:
                NetBuyWait();
                break;

            case ePhase.NetBuyEnd:
                NetBuyEnd();
                break;

            case ePhase.NetBuyEndWait:
                break;
        }
    }

    //トップ画面へ
    private void WaitMainProc()
    {
        // Turns a recorded press into a step or phase change. Back is left set for the Out step,
        // and every other handled press is cleared so that it acts only once.
        switch (selectButton_)
        {
            case eButtonLocalId.Back:
                step_ = eStep.NetInit;
                break;

            case eButtonLocalId.Possession:
                phase_ = ePhase.PossessionProc;
                selectButton_ = eButtonLocalId.None;
                break;

            case eButtonLocalId.Settlement:
                phase_ = ePhase.SettlementProc;
                selectButton_ = eButtonLocalId.None;
                break;

            case eButtonLocalId.Mobacoin:
                phase_ = ePhase.MobacoinProc;
                selectButton_ = eButtonLocalId.None;
                break;

            case eButtonLocalId.TradingAct:
                phase_ = ePhase.TradingActProc;
                selectButton_ = eButtonLocalId.None;
                break;

            case eButtonLocalId.Buy_001:
            case eButtonLocalId.Buy_005:
            case eButtonLocalId.Buy_012:
            case eButtonLocalId.Buy_024:
            case eButtonLocalId.Buy_050:
            case eButtonLocalId.Buy_100:
                // For example, pressing Buy_024 (local id 13) stores it here, and NetBuyStart
                // later turns it into list index 3.
                BuyDiamondNum = selectButton_;

                phase_ = ePhase.NetBuyStart; 
                selectButton_ = eButtonLocalId.None;
                break;
        }
    }

    /// <summary>
    /// Called every frame. It opens the web view once with buttons and shortcuts disabled, then
    /// looks for a scene object named WebView; once none is found, it restores input and returns to
    /// idle.
    /// </summary>
    private void PossessionProc()
    {
        if (bPossessionOpen == false)
        {
            WebView.create("https://production.shop.example/Server/v13010/Webviews/possession", true, 0, 0, 0, 0);

            ButtonEnable(false);
            ShortcutEnable(false);
            bPossessionOpen = true;
        }

        // Searched every frame; when no such object exists, the view is treated as closed.
        GameObject obj = Utility.getGameObject(null, "WebView");
        if (obj == null)
        {
            ButtonEnable(true);
            ShortcutEnable(true);
            bPossessionOpen = false;
            phase_ = ePhase.WaitProc;
        }

        // Clears any press that reached here, so it cannot act once the phase returns to idle.
        selectButton_ = eButtonLocalId.None;
    }

    /// <summary>
    /// Follows the same open-once and poll pattern as PossessionProc, with the settlement page.
    /// </summary>
    private void SettlementProc()
    {
        if (bSettlementOpen == false)
        {
            WebView.create(SETTLEMENT_URL, true, 0, 0, 0, 0);

            ButtonEnable(false);
            ShortcutEnable(false);
            bSettlementOpen = true;
        }

        GameObject obj = Utility.getGameObject(null, "WebView");
        if (obj == null)
        {
            ButtonEnable(true);
            ShortcutEnable(true);
            bSettlementOpen = false;
            phase_ = ePhase.WaitProc;
        }

        selectButton_ = eButtonLocalId.None;
    }

    /// <summary>
    /// Opens the bank UI once with input disabled. Input is restored by EndMobacoin, the dismiss
    /// callback, or by onApplicationPauseFalseFunc if the app resumes while still in this phase.
    /// </summary>
    private void MobacoinProc()
    {
        if (bMobacoinOpen == false)
        {
            ButtonEnable(false);
            ShortcutEnable(false);
            bMobacoinOpen = true;

            GameManager.StopNormalSe();
            MobageService.showBankUI(new DialogCompleteCallBackLib.onDismiss(EndMobacoin));
        }
        
        selectButton_ = eButtonLocalId.None;
    }

    /// <summary>
    /// Requests a fresh balance so the label shows coins bought in the bank UI, then re-enables
    /// input and returns to idle.
    /// </summary>
    private void EndMobacoin()
    {
        Mobage.Bank.Account.GetBalance(update_mobacoin_num, error_mobacoin_num);
        ButtonEnable(true);
        ShortcutEnable(true);
        bMobacoinOpen = false;
        phase_ = ePhase.WaitProc;
    }

    /// <summary>
    /// Opens the specified-commercial-law document once with input disabled. EndTradingAct, its
    /// dismiss callback, restores input.
    /// </summary>
    private void TradingActProc()
    {
        if (bTradingActOpen == false)
        {
            ButtonEnable(false);
            ShortcutEnable(false);
            bTradingActOpen = true;

            GameManager.openMobageDocument(GameManager.eMobageDocUrl.eSpecifiedCommercialLaw, new DialogCompleteCallBackLib.onDismiss(EndTradingAct));
        }

        selectButton_ = eButtonLocalId.None;
    }

    private void EndTradingAct()
    {
        ButtonEnable(true);
        ShortcutEnable(true);
        bTradingActOpen = false;
        phase_ = ePhase.WaitProc;
    }

    /// <summary>
    /// Builds a two-button dialog once, then polls it each frame. Result 1 continues to NetBuyStart
    /// with the pack already stored in BuyDiamondNum; any other result returns to idle. Buttons are
    /// not disabled in this phase.
    /// </summary>
    private void AgeConfirmationProc()
    {
        if (bAgeConfirmationOpen == false)
        {
            bAgeConfirmationOpen = true;

            CommonDialog dialog = new CommonDialog();
            BuyDialog = dialog.getMediator();
            string[] buttonDatas = new string[2];
            buttonDatas[0] = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 81);  // はい
            buttonDatas[1] = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 31);  // いいえ

            // The dialog is added as a child before it is set up through its mediator.
            addObject(dialog);
            BuyDialog.setupDialog(
                  CommonDialog.Small
                , "未成年者の場合、ダイヤの購入にはなんたらかんたら・・・"
                , false
                , false
                , buttonDatas
                );
            BuyDialog.setToneDown(false);
            // Button index 1 is drawn in red.
            BuyDialog.setButtonType(1, CommonDialog.ButtonType.ColorRed);
        }

        if (BuyDialog.close)
        {
            if (BuyDialog.result == 1)
            {
                phase_ = ePhase.NetBuyStart;
            }
            else
            {
                phase_ = ePhase.WaitProc; 
            }

            bAgeConfirmationOpen = false;
            // Cleared together with the flag, so the next entry into this phase builds a new
            // dialog.
            BuyDialog = null;
        }

        selectButton_ = eButtonLocalId.None;
    }

    /// <summary>
    /// Starts a purchase by mapping the chosen pack to list index 0 to 5. The indicator is shown
    /// and input disabled only when a request is actually created.
    /// </summary>
    private void NetBuyStart()
    {
        NetBuyStone_ = null;
        // Stays at -1 when BuyDiamondNum is none of the six packs. In that case no request is made
        // and NetBuyWait moves straight on.
        int num = -1;

        switch (BuyDiamondNum)
        {
            case eButtonLocalId.Buy_001: num = 0; break;
            case eButtonLocalId.Buy_005: num = 1; break;
            case eButtonLocalId.Buy_012: num = 2; break;
            case eButtonLocalId.Buy_024: num = 3; break;
            case eButtonLocalId.Buy_050: num = 4; break;
            case eButtonLocalId.Buy_100: num = 5; break;
        }

        if (num >= 0)
        {
            GameManager.getScreenResident().getIndicator().setDisp(true);
            // The item's si_uid is sent, so row i must show item i, as InitSellLabel arranges.
            NetBuyStone_ = new INetReqShops_buyStone(this.shop_item_list_[num].si_uid);
        }

        if (NetBuyStone_ != null)
        {
            ButtonEnable(false);
            ShortcutEnable(false);
        }
  
        DebugLog.Print("current phase : " + (int)phase_ + "\n");
        // Always advances, whether or not a request exists.
        phase_ = ePhase.NetBuyWait;
    }

    /// <summary>
    /// Polls the request each frame and hides the indicator once isEnd reports true. A missing
    /// request ends the wait immediately.
    /// </summary>
    private void NetBuyWait()
    {
        if( NetBuyStone_ != null )
        {
            if (NetBuyStone_.isEnd() == true) 
            {
                GameManager.getScreenResident().getIndicator().setDisp(false);
                DebugLog.Print("Purchase process termination.\n");
                phase_ = ePhase.NetBuyEnd;
            }
        }
        else
        {
            DebugLog.Print("Purchase process termination.\n");
            phase_ = ePhase.NetBuyEnd;
        }
    }

    private void NetBuyEnd()
    {
        // Both the success and error balance callbacks restore input and set the phase back to
        // idle. Until one of them arrives, the phase waits in NetBuyEndWait.
        Mobage.Bank.Account.GetBalance((Balance) => buy_update_mobacoin_num(Balance), (Balance) => buy_error_mobacoin_num(Balance));
        // The diamond counter is refreshed immediately, without waiting for the balance.
        update_diamond_num();
        NetBuyStone_ = null;
        phase_ = ePhase.NetBuyEndWait;
    }


    //------------------------------------------
    private void ButtonEnable( bool flg )
    {
        // Toggles only the UIButton components; the objects stay visible. Each listed button is
        // switched together so that no input leaks through while a view or purchase is open.
        getManageGameObject( (int)EUiObject.Back ).GetComponent<UIButton>().enabled = flg;
        getManageGameObject( (int)EUiObject.Back_dialog ).GetComponent<UIButton>().enabled = flg;
        getManageGameObject( (int)EUiObject.Possession ).GetComponent<UIButton>().enabled = flg;
        getManageGameObject( (int)EUiObject.Possession_dialog ).GetComponent<UIButton>().enabled = flg;

        getManageGameObject( (int)EUiObject.Buy_001 ).GetComponent<UIButton>().enabled = flg;
        getManageGameObject( (int)EUiObject.Buy_005 ).GetComponent<UIButton>().enabled = flg;
        getManageGameObject( (int)EUiObject.Buy_012 ).GetComponent<UIButton>().enabled = flg;
        getManageGameObject( (int)EUiObject.Buy_024 ).GetComponent<UIButton>().enabled = flg;
        getManageGameObject( (int)EUiObject.Buy_050 ).GetComponent<UIButton>().enabled = flg;
        getManageGameObject( (int)EUiObject.Buy_100 ).GetComponent<UIButton>().enabled = flg;

        getManageGameObject( (int)EUiObject.Mobacoin ).GetComponent<UIButton>().enabled = flg;
        getManageGameObject( (int)EUiObject.TradingAct ).GetComponent<UIButton>().enabled = flg;
        getManageGameObject( (int)EUiObject.Settlement ).GetComponent<UIButton>().enabled = flg;
    }

    //------------------------------------------
    private void ShortcutEnable( bool flg )
    {
        // Only embedded mode touches the screen's shortcuts. Disabling first backs up the current
        // state and then turns shortcuts off; enabling restores the backed-up state.
        if( null != this.parentObject_ )
        {
            // バックアップ＆オフ.
            if( flg )
            {
                this.sendMessageScreen( screenMyPage.eReceiveMessage.RestoreShortcut, new object[] { 0 } );
            }
            else
            {
                this.sendMessageScreen( screenMyPage.eReceiveMessage.BackupShortcut, new object[] { 0 } );
                this.sendMessageScreen( screenMyPage.eReceiveMessage.SetShortcutDisable, new object[] { 0 } );
            }
        }
    }

    //------------------------------------------
    private void update_mobacoin_num( int balance )
    {
        // Success callback for a balance request; it stores the balance and shows it.
        mobaCointNum_ = balance;
        getManageGameObject((int)EUiObject.MobaCoinNum).GetComponent<UILabel>().text = mobaCointNum_.ToString();
    }

    /// <summary>
    /// Balance callback used after a purchase. Besides showing the balance, it ends the purchase
    /// flow by restoring input and the idle phase.
    /// </summary>
    private void buy_update_mobacoin_num( int balance )
    {
        update_mobacoin_num(balance);
        ButtonEnable(true);
        ShortcutEnable(true);
        phase_ = ePhase.WaitProc;
        
        DebugLog.Print("buy_update_mobacoin_num : balance -> " + balance);
    }


    /// <summary>
    /// On error the label shows 0; the error code is only logged.
    /// </summary>
    private void error_mobacoin_num( MobageError err_code )
    {
        mobaCointNum_ = 0;
        getManageGameObject((int)EUiObject.MobaCoinNum).GetComponent<UILabel>().text = mobaCointNum_.ToString();
        
        DebugLog.Print("error_mobacoin_num : MobageError -> " + err_code);
    }
	
	/// <summary>
	/// Error callback after a purchase. It also ends the purchase flow, so input is never left
	/// disabled.
	/// </summary>
	private void buy_error_mobacoin_num( MobageError err_code )
    {
		error_mobacoin_num( err_code );
		ButtonEnable(true);
        ShortcutEnable(true);
        phase_ = ePhase.WaitProc;
    }

    //------------------------------------------
    private void update_diamond_num()
    {
        // Stays 0 when neither screen is found.
        int val = 0;

        // Legacy MyPage.
        uint id = SystemManager.getScreenId<screenMyPage>();
        if( id != 0 )
        {
            // The legacy screen's stone_total is used when that screen exists and returns player
            // data.
            INetReqMypages_getSyncMypageData.SPlayerData cPlayerData = BaseScreen.sendMessage(
                id, 
                screenMyPage.eReceiveMessage.GetPlayerData, 
                new object[]{ }
            ) as INetReqMypages_getSyncMypageData.SPlayerData;
            
            if (cPlayerData != null)
            {
                val = cPlayerData.stone_total;
            }
		}

        // NEXT MyPage.
        id = SystemManager.getScreenId<GameScreen>();
        // When GameScreen exists, its count wins, because it is read second.
        if( id != 0 )
        {
            val = (int)BaseScreen.sendMessage(
                id, 
                GameScreen.eReceiveMessage.GetDiaCount, 
                new object[]{ }
            );
        }

		// Clamps the count: any value above STONE_DISPLAY_MAX shows the maximum instead.
		if (val > Common.GlobalWork.STONE_DISPLAY_MAX)
		{
			val = Common.GlobalWork.STONE_DISPLAY_MAX;
		}
	
		// The number goes into the child named Label under the DiamondCount object.
		Utility.getGameObject(getManageGameObject((int)EUiObject.DiamondCount), "Label").GetComponent<UILabel>().text = val.ToString();
    }

    public void SetToneDown(bool tonedown)
    {
        // Shows or hides the ToneDown object.
        getManageGameObject((int)EUiObject.ToneDown).SetActive(tonedown);
    }

    //------------------------------------------
    // コールバック
    public void onApplicationPauseFalseFunc()
    {
        DebugLog.Print("objectShopDiamondPurchase.onApplicationPauseFalseFunc");
        DebugLog.Print("phase -> " + phase_);

        // Acts only while the bank UI phase is open. It restores input and the idle phase as
        // EndMobacoin does, but does not request a balance.
        if (phase_ == ePhase.MobacoinProc)
        {
            ButtonEnable(true);
            ShortcutEnable(true);
            bMobacoinOpen = false;
            phase_ = ePhase.WaitProc;

            DebugLog.Print("objectShopDiamondPurchase.onApplicationPauseFalseFuncNetBuyEndWait");
        }
    }
}
