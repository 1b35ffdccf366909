/*
 * Drives a one-item crafting panel: it shows the item to be made, its material slots and the
 * player's currency, and lets the player craft repeatedly until they run short or close the panel.
 * The constructor stores the counts and recipe, initialize prepares the labels, and update then
 * runs a step machine: it sets up the icons and loads the effect, plays the in animation, waits
 * for button presses, then plays the out animation. sendButtonMessage and messageCallback only set
 * flags (selectButton_, forceClose_), and update acts on them during the Select step. MakeRun
 * updates the local counts and the labels in place and reports the new currency value back to the
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテム作成
/// </summary>
public class objectPubItemMake : Base2DObject
{
    /// <summary>アイテムの最大スタック</summary>
    private const int ITEM_MAX_STACK = 99;

    /// <summary>
    /// データリスト
    /// </summary>
    private List<INetReqMypages_getAsyncMypageData.SItem> itemDataList_;

    /// <summary>
    /// UiObject用ID
    /// </summary>
    private enum eUiObject
    {
        /// <summary>
        /// Each member is an index into szUiObjectName, so the enum order and the name array must
        /// stay aligned; both have 28 entries.
        /// </summary>
        Main = 0,           // メイン
        AnimPlate,          // アニメーション
        AnimParts,          // アニメーション
		ImageCategory,		// カテゴリ判定用画像
        ButtonRun,          // 作成ボタン
        ItemNum,            // アイテム数
        TextItemNum,        // アイテム数
        TextItemMax,        // アイテム最大数
        TextHawkSprit,      // 魂
        TextTitle,          // タイトル
        TextMake,           // 作成ボタン文言
        MakeItemIcon,       // 作成アイテムアイコン
        TextMakeItemName,   // 作成アイテム名
        TextMakeItemMark,   // 作成アイテム持っているかマーク
        TextMakeItemPossession,     // 作成アイテム持っている数
        TextMakeItemDescripsion,    // 作成アイテムの説明
        TextMakeItemDescripsion2,   // 作成アイテムの説明2
        /// <summary>
        /// MaterialIcon_01 to _05 must stay contiguous, because createIcon finds a slot as
        /// MaterialIcon_01 + index.
        /// </summary>
        MaterialIcon_01,    // 素材アイコン
        MaterialIcon_02,    // 素材アイコン
        MaterialIcon_03,    // 素材アイコン
        MaterialIcon_04,    // 素材アイコン
        MaterialIcon_05,    // 素材アイコン
        /// <summary>
        /// TextMaterialNum_01 to _05 must stay contiguous, because setup and MakeRun address a
        /// label as TextMaterialNum_01 + index.
        /// </summary>
        TextMaterialNum_01, // 作成アイテム必要数
        TextMaterialNum_02, // 作成アイテム必要数
        TextMaterialNum_03, // 作成アイテム必要数
        TextMaterialNum_04, // 作成アイテム必要数
        TextMaterialNum_05, // 作成アイテム必要数
		TextEquip,          // 装備マーク
    }

    //オブジェクトUiManageObjectに書いている。
    //リソースで変更されたら要修正
    private static readonly string[] szUiObjectName = new string[]
    {
        "UI_14_craftsman_make",
        "title_cra_make",
        "main_cra_make",
        "category_cra_mmB",
        "btn_cra_mm00",
        "have_cook_mm",
        "txt_cook_mm01",
        "txt_cook_mm02",
        "txt_cra_mmB00",
        "txt_cra_matitle00",
        "txt_cra_mm00",
        "icn_cra_mmA00",
        "txt_cra_mmA00",
        "txt_cra_mmA01",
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
        "have_equip_mm",
    };

    /// <summary>
    /// UIのボタンで設定したものがくるので、それを元に動作
    /// </summary>
    private enum eButtonLocalId
    {
        /// <summary>
        /// None means no press is pending; update resets selectButton_ to it after handling each
        /// press.
        /// </summary>
        None = 0,
        Back = 25,
        Make = 26,
    }

    /// <summary>
    /// 流れ
    /// </summary>
    private enum eStep
    {
        /// <summary>
        /// The order matters: update advances several steps with step_++, so each Init step must
        /// come directly before its waiting step.
        /// </summary>
        LoadInit,
        Load,
        InInit,
        In,
        SelectInit,
        Select,
        OutInit,
        Out,
        End,
        NetError,
    }

    /// <summary>
    /// Material_01 to Material_05 equal 0 to 4, the same index used in materialIconDataList_ and
    /// the material label offsets; only five material slots exist, so the recipe is expected to
    /// have at most five materials.
    /// </summary>
    private enum ePositionType
    {
        Material_01 = 0,
        Material_02,
        Material_03,
        Material_04,
        Material_05,
        Make,
    }

    /// <summary>
    /// Pairs a cached texture resource id with the icon built from it; release() frees each
    /// ResourceId kept here.
    /// </summary>
    private class IconData
    {
        public uint ResourceId;
        public UnitIcon Icon;
    }

    /// <summary>
    /// 選んだボタン
    /// </summary>
    private eButtonLocalId selectButton_;

    /// <summary>
    /// 状態
    /// </summary>
    private eStep step_;

    /// <summary>
    ///	アイテム数
    /// </summary>
    private int	makeNum_;

    /// <summary>
    ///	アイテム数
    /// </summary>
    private int itemNum_;

    /// <summary>
    ///	アイテム最大数
    /// </summary>
    private int itemMax_;

    /// <summary>
    ///	所持アイテム数
    /// </summary>
    private int possessionNum_;

    /// <summary>
    ///	必要素材数
    /// </summary>
    private int maxMaterial_;

    /// <summary>
    ///	所持素材数
    /// </summary>
    private int[] materialPossessionNumList_;

    /// <summary>
    ///	素材不足かどうか
    /// </summary>
    private bool[] isShortMaterialList_;

    /// <summary>
    ///	作成素材情報
    /// </summary>
    private INetReqBases_powerUp.SChemistItem makeItemInfo_;

    /// <summary>
    ///	プレイヤーデータ
    /// </summary>
    private INetReqMypages_getSyncMypageData.SPlayerData playerData_;

    /// <summary>
    /// Reads and writes the currency field of the player data fetched in initialize, so it can only
    /// be used after initialize has run.
    /// </summary>
    private int playerDataHawkSprit_
    {
        get { return playerData_.hawk_sprit; }
        set { playerData_.hawk_sprit = value; }
    }

    /// <summary>
    ///	作成アイコンのデータ
    /// </summary>
    private IconData makeIconData_;

    /// <summary>
    ///	素材アイコンのデータ
    /// </summary>
    private IconData[] materialIconDataList_;

    /// <summary>
    ///	親から強制的に閉じるときの処理
    /// </summary>
    private bool forceClose_;

    /// <summary>
    ///	エフェクトのリソースID
    /// </summary>
    private uint effectResourceId_;

    /// <summary>
    ///	アイテムの数を超えた場合の色
    /// </summary>
    private readonly string ITEM_OVER_COLOR = "[ff0000]";

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public objectPubItemMake( int itemNum, int itemMax, int possessionNum, INetReqBases_powerUp.SChemistItem makeItem, List<INetReqMypages_getAsyncMypageData.SItem> itemDataList )
    {
        // itemNum_ is handled as a count of occupied stacks: MakeRun lowers it when a material's
        // stack count drops and raises it when the made item first appears.
        itemNum_ = itemNum;
        itemMax_ = itemMax;
        possessionNum_ = possessionNum;
        makeItemInfo_ = makeItem;
        itemDataList_ = itemDataList;
    }

    /// <summary>
    /// 作成数を取得
    /// </summary>
    public int getMakedNumber()
    {
        // Counts the successful MakeRun calls since initialize, so the owner can learn how many
        // items were made while the panel was open.
        return( makeNum_ );
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void initialize()
	{
		base.initialize();

		// Registers the UI objects by name; every later getManageGameObject call uses an eUiObject
		// value as the index into this list.
		setupManageObjects( szUiObjectName );

		setManageObjectVisible((int)eUiObject.Main, true );

		setManageObjectVisible((int)eUiObject.TextEquip, false);
        // The player data comes from the screen by message and is cast directly, so the screen
        // must answer GetPlayerData with an SPlayerData.
        playerData_ = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen( screenMyPage.eReceiveMessage.GetPlayerData );

		// Both animations are stopped and then hidden further down, so nothing plays until the
		// InInit step shows them and starts the in animation.
		getManageGameObject( (int)eUiObject.AnimPlate ).animation.Stop();
		getManageGameObject( (int)eUiObject.AnimParts ).animation.Stop();

		getManageGameObject( (int)eUiObject.ImageCategory ).GetComponent<UISprite>().spriteName = "cra_category_img01";
		
		// A count above the maximum gets the red color prefix, e.g. itemNum 101 with max 100 shows
		// "[ff0000]101"; otherwise string.Empty + int just turns the number into text.
		getManageGameObject( (int)eUiObject.TextItemNum ).GetComponent<UILabel>().text = ( itemNum_ > itemMax_ ? ITEM_OVER_COLOR + itemNum_ : string.Empty + itemNum_ );
		getManageGameObject( (int)eUiObject.TextItemMax ).GetComponent<UILabel>().text = string.Empty + itemMax_;

		// All five material labels are cleared here because setup fills only as many as the recipe
		// has materials, so unused slots stay blank.
		getManageGameObject( (int)eUiObject.TextMaterialNum_01 ).GetComponent<UILabel>().text = string.Empty;
		getManageGameObject( (int)eUiObject.TextMaterialNum_02 ).GetComponent<UILabel>().text = string.Empty;
		getManageGameObject( (int)eUiObject.TextMaterialNum_03 ).GetComponent<UILabel>().text = string.Empty;
		getManageGameObject( (int)eUiObject.TextMaterialNum_04 ).GetComponent<UILabel>().text = string.Empty;
		getManageGameObject( (int)eUiObject.TextMaterialNum_05 ).GetComponent<UILabel>().text = string.Empty;

		getManageGameObject( (int)eUiObject.TextTitle ).GetComponent<UILabel>().text = getMessage( mypageMessage.ELabels.PUB_ITEM_MAKE_TITLE );
		getManageGameObject( (int)eUiObject.TextMake ).GetComponent<UILabel>().text = getMessage( mypageMessage.ELabels.PUB_EQUIP_MAKE_BUTTON );

		setManageObjectVisible( (int)eUiObject.ItemNum, true );

		setManageObjectVisible( (int)eUiObject.AnimPlate, false );
		setManageObjectVisible( (int)eUiObject.AnimParts, false );

		setManageObjectVisible((int)eUiObject.TextMakeItemMark, false);

		selectButton_ = eButtonLocalId.None;
		// Starting at LoadInit makes the first update call build the icons and begin loading the
		// effect.
		step_ = eStep.LoadInit;

		forceClose_ = false;

		makeNum_ = 0;
	}

    /// <summary>
    /// 後初期化
    /// </summary>
    public override void _initialize()
    {
        // The guide text is sent before the base post-initialization runs.
        sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, getMessage( mypageMessage.ELabels.PUB_ITEM_MAKE_GUIDE ) );

        base._initialize();
    }

    /// <summary>
    /// 更新
    /// </summary>
	public override void update()
    {
        // Runs once per frame; a step that waits simply breaks out and tries again on the next
        // call.
        switch( step_ )
        {
            case eStep.LoadInit:
                {
                    // 作成情報のセットアップ
                    setupMakeItemInfo();

                    // エフェクトのロード開始
                    this.loadEffect();

                    // step_++ moves from LoadInit to Load, which relies on the enum order.
                    step_++;
                }
                break;

            case eStep.Load:
                {
                    // ロード終了を検知する
                    if ( this.isLoadedEffect() == false )
                    {
                        // Stays in Load until the effect manager reports the effect as loaded, so
                        // the effect is ready before a make can happen.
                        break;
                    }

                    step_ = eStep.InInit;
                }
                break;

            case eStep.InInit:
                {
                    setManageObjectVisible((int)eUiObject.AnimPlate, true);
                    setManageObjectVisible((int)eUiObject.AnimParts, true);

                    playInAnimation();

                    step_++;
                }
                break;

            case eStep.In:
                {
                    // Waits until both the plate and the parts animation have finished before
                    // input is accepted.
                    if (isEndAnimation() == false)
                    {
                        break;
                    }

                    step_++;
                }
                break;

            case eStep.SelectInit:
                {
                    // Sent once on entering Select, before any button is handled.
                    sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Pub);

                    step_++;
                }
                break;

            case eStep.Select:
                {
                    // A close request from the parent is checked before any pending button, so it
                    // wins even if a press is waiting.
                    if (forceClose_ == true)
                    {
                        step_ = eStep.OutInit;
                        break;
                    }

                    if (selectButton_ == eButtonLocalId.None)
                    {
                        break;
                    }

                    switch (selectButton_)
                    {
                        case eButtonLocalId.Back:
                            {
                                step_ = eStep.OutInit;
                            }
                            break;

                        case eButtonLocalId.Make:
                            {
                                // Make keeps the step at Select, so the player can craft again as
                                // long as the button stays enabled.
                                MakeRun();
                            }
                            break;
                    }

                    // Clearing the selection makes each press act exactly once.
                    selectButton_ = eButtonLocalId.None;
                }
                break;

            case eStep.OutInit:
                {
                    playOutAnimation();

                    step_++;
                }
                break;

            case eStep.Out:
                {
                    if (isEndAnimation() == false)
                    {
                        break;
                    }

                    if (forceClose_ == true)
                    {
                        step_ = eStep.End;
                    }
                    else
                    {
                        step_ = eStep.End;
                    }
                }
                break;

            // End is final; the parent finds out through the IsClose message in messageCallback.
            case eStep.End:
                {
                }
                break;

            case eStep.NetError:
                {
                }
                break;
        }
    }

    /// <summary>
    /// 作成アイテムの設定
    /// </summary>
    private void setupMakeItemInfo()
    {
        //作成アイテムのアイコン
        makeIconData_ = new IconData();
        // The texture is requested into the cache and only its id is kept; that id must exist
        // before createIcon(Make) runs on the next line and is freed in release().
        makeIconData_.ResourceId = ResourceManager.requestLoadCache( GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_ItemPng, makeItemInfo_.image_no ), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false );
        createIcon( ePositionType.Make );
        //名称
        getManageGameObject( (int)eUiObject.TextMakeItemName ).GetComponent<UILabel>().text = getItemName( makeItemInfo_.item_id );

        //説明文
        getManageGameObject( (int)eUiObject.TextMakeItemDescripsion ).GetComponent<UILabel>().text = getItemDescription( makeItemInfo_.item_id );
        // Only the first description label is used; the second one is hidden.
        getManageGameObject( (int)eUiObject.TextMakeItemDescripsion2 ).SetActive( false );

        //所持数
        getManageGameObject((int)eUiObject.TextMakeItemPossession).GetComponent<UILabel>().text = objectPubCock.getAllAmountAndMarkText(possessionNum_);

        //ウチュシ数
        getManageGameObject((int)eUiObject.TextHawkSprit).GetComponent<UILabel>().text = (this.isHawkSpritShort() == true ? ITEM_OVER_COLOR : string.Empty) + makeItemInfo_.hawk_soul_cost;

        //素材アイテムの設定
        maxMaterial_ = makeItemInfo_.materials.Count;
        //所持数
        materialPossessionNumList_ = new int[ maxMaterial_ ];
        //素材不足かどうか
        isShortMaterialList_ = new bool[ maxMaterial_ ];

        // For each owned item, the first material with a matching item_id takes its amount, e.g.
        // owning 7 of a required item sets that slot to 7; materials the player does not own stay
        // at 0, and a repeated id in the list lets the later entry overwrite.
        foreach( INetReqMypages_getAsyncMypageData.SItem item in itemDataList_ )
        {
            for( int i = 0 ; i < maxMaterial_ ; i++ )
            {
                if( item.item_id != makeItemInfo_.materials[ i ].item_id )
                {
                    continue;
                }

                materialPossessionNumList_[ i ] = item.amount;

                break;
            }
        }

        // A material is short when the owned amount is below its cost, e.g. owned 3 and cost 5 is
        // short, while owned 5 and cost 5 is not.
        for( int i = 0 ; i < maxMaterial_ ; i++ )
        {
            // 所持数が足りない場合はボタンを押せないように
            if( materialPossessionNumList_[ i ] < makeItemInfo_.materials[ i ].cost  )
            {
                isShortMaterialList_[ i ] = true;
            }
            else
            {
                isShortMaterialList_[ i ] = false;
            }
        }

        // 素材アイテムのアイコン
        materialIconDataList_ = new IconData[ maxMaterial_ ];

        // The icons are built after both the owned amounts and the shortage flags are filled,
        // because createIcon reads both of them.
        for( int i = 0 ; i < materialIconDataList_.Length ; i++ )
        {
            materialIconDataList_[ i ] = new IconData();
            materialIconDataList_[ i ].ResourceId = ResourceManager.requestLoadCache( GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_ItemPng, makeItemInfo_.materials[ i ].image_no ), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false );
            createIcon( (ePositionType)i );
            //必要数
            getManageGameObject( (int)eUiObject.TextMaterialNum_01 + i ).GetComponent<UILabel>().text = ( isShortMaterialList_[ i ] == true ? ITEM_OVER_COLOR : string.Empty ) + makeItemInfo_.materials[ i ].cost;
        }

        // ボタンの制御
        getManageGameObject((int)eUiObject.ButtonRun).GetComponent<UIButton>().isEnabled = this.isButtonRunEnable();
    }

    /// <summary>
    ///	作成ボタンを押せるかどうかを見る
    /// </summary>
    private bool isButtonRunEnable()
    {
        // ハーピラスがたりないなら
        if( this.isHawkSpritShort() == true )
        {
            // The currency check comes first; with an empty material list, only the currency
            // decides whether the button is enabled.
            return false;
        }

        // 素材が足りないものがあるなら飛ばす
        for( int i = 0 ; i < isShortMaterialList_.Length ; i++ )
        {
            if( isShortMaterialList_[ i ] == true )
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    ///	合成に使うはーぴらすが足りているかどうか
    /// </summary>
    private bool isHawkSpritShort()
    {
        // Strictly less than, so holding exactly the cost counts as enough.
        return ( this.playerDataHawkSprit_ < this.makeItemInfo_.hawk_soul_cost );
    }

    /// <summary>
    ///	アイコンを生成
    /// </summary>
    private void createIcon( ePositionType type )
	{
        // Make uses makeIconData_, and any other value indexes the material arrays, so those
        // arrays must already be allocated and filled.
        if( type == ePositionType.Make )
        {
            GameObject goIcon = getManageGameObject( (int)eUiObject.MakeItemIcon );
            UIWidget iconSizeWidget = goIcon.GetComponent<UIWidget>();

            // アイコンの生成
            UnitIcon scIcon = new UnitIcon();
            scIcon.parentObject = goIcon;
            // The icon is registered as a child object of this panel, parented to the placeholder
            // widget.
            addObject( scIcon, string.Empty );

            scIcon.SetTexture( makeIconData_.ResourceId );
            scIcon.SetCategory( DataList.eCategory.Item, false );
            scIcon.SetAppend( DataList.eAppendType.None );
            scIcon.SetFilter( DataList.eFilter.None );
            scIcon.SetMark( DataList.eMarkType.None );
            scIcon.SetUpperText( string.Empty );
            scIcon.SetUnderText( string.Empty );
            scIcon.SetNewText( string.Empty );

            // The icon is sized and layered to match the placeholder widget in the UI layout.
            scIcon.setScale( new Vector3( iconSizeWidget.width, iconSizeWidget.height, 1f ) );
            scIcon.setDepthVal( iconSizeWidget.depth );

            makeIconData_.Icon = scIcon;
        }
        else
        {
            GameObject goIcon = getManageGameObject( (int)eUiObject.MaterialIcon_01 + (int)type );
            UIWidget iconSizeWidget = goIcon.GetComponent<UIWidget>();

            // アイコンの生成
            UnitIcon scIcon = new UnitIcon();
            scIcon.parentObject = goIcon;
            addObject( scIcon, string.Empty );

            scIcon.SetTexture( materialIconDataList_[ (int)type ].ResourceId );
            scIcon.SetCategory( DataList.eCategory.Item, false );
            scIcon.SetAppend( DataList.eAppendType.None );
            // Short materials are drawn half-dark so they stand out next to the red cost label.
            scIcon.SetFilter( isShortMaterialList_[ (int)type ] == true ? DataList.eFilter.HalfBlack : DataList.eFilter.None );
            scIcon.SetMark( DataList.eMarkType.None );
            // The upper text shows the owned amount; MakeRun rewrites it after every craft.
            scIcon.SetUpperText( getFormatMessage( systemMessage.ELabels.ITEM_NUM, objectPubCock.getAllAmountText( materialPossessionNumList_[ (int)type ]  ) ) );
			string name = GameManager.getItemIconName( makeItemInfo_.materials[ (int)type ].item_id );
            scIcon.SetUnderText( name );
            scIcon.SetNewText( string.Empty );

            scIcon.setScale( new Vector3( iconSizeWidget.width, iconSizeWidget.height, 1f ) );
            scIcon.setDepthVal( iconSizeWidget.depth );

            // Kept so MakeRun can update this icon's text and filter without rebuilding it.
            materialIconDataList_[ (int)type ].Icon = scIcon;
        }
	}
	
	/// <summary>
	/// 作成をする処理
	/// </summary>
	private void MakeRun()
	{
        // 素材の数を減らす
        for( int i = 0 ; i < maxMaterial_ ; i++ )
        {
            // Stack count is the ceiling of amount / 99, e.g. 100 gives (100+98)/99 = 2 stacks and
            // 0 gives 0.
            int frontStack = (materialPossessionNumList_[ i ] + ITEM_MAX_STACK - 1) / ITEM_MAX_STACK;

            // The cost is subtracted without a check; this relies on the button being disabled
            // whenever any material is short.
            materialPossessionNumList_[ i ] -= makeItemInfo_.materials[ i ].cost;

            int backStack = (materialPossessionNumList_[ i ] + ITEM_MAX_STACK - 1) / ITEM_MAX_STACK;

            materialIconDataList_[ i ].Icon.SetUpperText( getFormatMessage( systemMessage.ELabels.ITEM_NUM, objectPubCock.getAllAmountText( materialPossessionNumList_[ i ]  ) ) );

            // After a deduction a material can only turn short here; nothing in MakeRun clears a
            // shortage.
            if( materialPossessionNumList_[ i ] < makeItemInfo_.materials[ i ].cost  )
            {
                isShortMaterialList_[ i ] = true;
                materialIconDataList_[ i ].Icon.SetFilter( DataList.eFilter.HalfBlack );
                // 所持数が足りないので
                getManageGameObject( (int)eUiObject.TextMaterialNum_01 + i ).GetComponent<UILabel>().text = ITEM_OVER_COLOR + makeItemInfo_.materials[ i ].cost;
            }

            // Example: 100 owned with cost 5 leaves 95, the stack count goes from 2 to 1, so one
            // slot is freed and itemNum_ drops by one.
            if( frontStack > backStack )
            {
                // アイテム数が減る素材があったら減らす
                itemNum_--;
            }
        }

		// Making the first copy of an item occupies a new slot; this check must come before
		// possessionNum_++ so that it sees the old count.
		if ( possessionNum_ <= 0 )
		{
			// 所持数が0なら
			itemNum_++;
		}

		// アイテム数の表示
		getManageGameObject((int)eUiObject.TextItemNum).GetComponent<UILabel>().text = ( itemNum_ > itemMax_ ? ITEM_OVER_COLOR + itemNum_ : string.Empty + itemNum_ );

		possessionNum_++;
		//所持数
		getManageGameObject((int)eUiObject.TextMakeItemPossession).GetComponent<UILabel>().text = objectPubCock.getAllAmountAndMarkText( possessionNum_ );

        makeNum_++;

        // Goes through the property, so the deduction is written into the player data fetched in
        // initialize.
        this.playerDataHawkSprit_ -= makeItemInfo_.hawk_soul_cost;

        // The label only turns red once the remaining currency is below the cost of one more
        // craft.
        if( this.isHawkSpritShort() == true )
        {
            getManageGameObject((int)eUiObject.TextHawkSprit).GetComponent<UILabel>().text = ITEM_OVER_COLOR + makeItemInfo_.hawk_soul_cost;
        }

        // ボタンの制御
        getManageGameObject((int)eUiObject.ButtonRun).GetComponent<UIButton>().isEnabled = this.isButtonRunEnable();


        ComposeEffect();

		// Reports the reduced currency to the screen so that its display matches the local value.
		sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterHawk, this.playerDataHawkSprit_);
	}

    /// <summary>
    /// 入りアニメーション
    /// </summary>
    private void playInAnimation()
    {
        // Both parts are played together; isEndAnimation waits for both of them to finish.
        getManageGameObject((int)eUiObject.AnimPlate).animation.Play("ui_13_bh_title_in");
        getManageGameObject((int)eUiObject.AnimParts).animation.Play("ui_13_bh_parts_in");
    }

    /// <summary>
    /// 出りアニメーション
    /// </summary>
    private void playOutAnimation()
    {
        getManageGameObject((int)eUiObject.AnimPlate).animation.Play("ui_13_bh_title_out");
        getManageGameObject((int)eUiObject.AnimParts).animation.Play("ui_13_bh_parts_out");
    }

    /// <summary>
    /// アニメーションが終わったかどうか
    /// </summary>
    /// <returns></returns>
    private bool isEndAnimation()
    {
        // Returns false while either object is still playing, so the caller waits for the longer
        // of the two animations.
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


    #region GetTextLabel

    /// <summary>
    ///	メッセージラベルを取得
    /// </summary>
    private string getMessage(mypageMessage.ELabels label)
    {
        // Labels are looked up in the START_AUTO message resource, using the enum value as the
        // index.
        return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)label);
    }

    /// <summary>
    ///	フォーマットメッセージを取得
    /// </summary>
    private string getFormatMessage(mypageMessage.ELabels label, params object[] args)
    {
        return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)label, args);
    }

    /// <summary>
    ///	フォーマットメッセージを取得
    /// </summary>
    private string getFormatMessage(systemMessage.ELabels label, params object[] args)
    {
        // This overload uses the SYSTEM message resource, which is where the item count format
        // comes from.
        return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM, (int)label, args);
    }

    /// <summary>
    ///	アイテムの名前を取得
    /// </summary>
    private string getItemName(ulong itemId)
    {
        return GameManager.getItemName(itemId);
    }

    /// <summary>
    ///	アイテムの説明を取得
    /// </summary>
    private string getItemDescription(ulong itemId)
    {
        return GameManager.getItemDescription(itemId);
    }

    #endregion

    /// <summary>
    /// ボタンを押したことを検知する
    /// </summary>
    public override bool sendButtonMessage( InputReceiveParam pParam )
    {
        // Presses count only during Select; at any other step they fall through to the base
        // handler.
        if( step_ == eStep.Select )
        {
            if( pParam.iId_ == (int)eButtonUniqueId.Pub ) 
            {
                switch( (eButtonLocalId)pParam.iLocalId_ )
                {
                    case eButtonLocalId.Back:
                        selectButton_ = eButtonLocalId.Back;
                        GameManager.playSe( GameManager.eSeType.SeType_Cancel );
                        // Returning true marks the press as handled; update applies the stored
                        // choice on its next Select pass.
                        return true;

                    case eButtonLocalId.Make:
                        selectButton_ = eButtonLocalId.Make;
                        GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
                        return true;
                }
            }
            else if( pParam.iId_ == (int)eButtonUniqueId.System ) 
            {
                // The system back button is mapped to the same Back action as the panel's own back
                // button.
                if( (eButtonSystemLocalId)pParam.iLocalId_ == eButtonSystemLocalId.Back )
                {
                    selectButton_ = eButtonLocalId.Back;
                    GameManager.playSe( GameManager.eSeType.SeType_Cancel );
                    return true;
                }
            }
        }

        return base.sendButtonMessage( pParam );
    }
    /// <summary>
    /// 指定したデリゲートの実行
    /// </summary>
    public override object messageCallback(object message, object[] args)
    {
        if(message is screenPub.eSendMessage)
        {
            switch ((screenPub.eSendMessage)message)
            {
                case screenPub.eSendMessage.Close:
                    {
                        // Only sets a flag; update moves to the out animation the next time it
                        // reaches Select.
                        forceClose_ = true;
                    }
                    return null;

                case screenPub.eSendMessage.IsClose:
                    {
                        // The parent can poll this to find out when the out animation has finished
                        // and the panel has reached End.
                        return (step_ == eStep.End);
                    }

            }
        }

        return base.messageCallback(message, args);
    }

    /// <summary>
    /// 開放
    /// </summary>
	public override void release()
    {
        // 作成アイテムアイコンリリース
        if( makeIconData_ != null )
        {
            // The null check covers a release before the first update, since the icon data is only
            // created in setupMakeItemInfo.
            ResourceManager.release( makeIconData_.ResourceId, true );
        }

        // 素材アイコンリリース
        if( materialIconDataList_ != null )
        {
            for( int i = 0 ; i < materialIconDataList_.Length ; i++ )
            {
                // Frees each material texture that setupMakeItemInfo requested.
                ResourceManager.release( materialIconDataList_[ i ].ResourceId, true );
            }
        }

        // Passing true closes the effect resource that loadEffect opened.
        this.releaseEffect( true );

		setManageObjectVisible( (int)eUiObject.Main, false );

		base.release();
	}

    #region エフェクト管理

    private void ComposeEffect()
    {
        // Each make spawns a single one-shot effect, together with its sound.
        createEffect();
    }

	/// <summary>
	/// エフェクトのロード開始
	/// </summary>
	public void loadEffect()
	{
		// Starts an asynchronous load; isLoadedEffect is polled in the Load step until it
		// completes.
		SystemManager.getEffectManager().Load( EEffectResource.EffectEquipCreate );

		// This id is cast back to EEffectResource by isLoadedEffect and releaseEffect, so they
		// refer to whatever resource it names.
		this.effectResourceId_ = 3;
	}

	/// <summary>
	/// エフェクトのロードが終わったかどうか
	/// </summary>
	public bool isLoadedEffect()
	{
		if ( SystemManager.getEffectManager().isLoaded( (EEffectResource)this.effectResourceId_ ) == false )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// エフェクトの開放
	/// </summary>
	private void releaseEffect( bool isResource = false )
    {
        // Without true nothing is released; when it is true, the resource is closed and its id is
        // reset to 0.
        if( isResource == true )
        {
            SystemManager.getEffectManager().Close( (EEffectResource)this.effectResourceId_ );
            this.effectResourceId_ = 0;
        }
    }

	/// <summary>
	/// 作成エフェクトの生成
	/// </summary>
    private void createEffect()
    {
        int iEffectDestroyTime = 19;//エフェクトが消える時間

        if (iEffectDestroyTime != 0)
        {
            // The effect is placed under the child named "Effect" of the loaded 3D root object.
            GameObject goParent = ResourceManager.getLoadedGameObject("MyPage3dRoot");

            //回転はなし
            Quaternion q = new Quaternion();
            
            //座標は作成アイテムアイコンの位置に
            Transform trans = getManageGameObject((int)eUiObject.MakeItemIcon).transform;
            // The position is the icon's local position plus its parent's local position, which
            // puts the effect over the made-item icon.
            Vector3 v = trans.localPosition;
            v = v + trans.parent.localPosition;

            // The effect is created as a one-shot using the destroy time above, so the panel does
            // not have to remove it.
            SystemManager.getEffectManager().CreateOneShot( EEffectResource.EffectEquipCreate, v, q, iEffectDestroyTime, Utility.getGameObject(goParent, "Effect"));

            GameManager.playSe(GameManager.eSeType.SeType_MakeItem);
        }
    }
	#endregion
}
