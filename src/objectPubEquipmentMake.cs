/*
 * Shows a pub crafting panel for one piece of equipment: its icon and texts, the cost in
 * hawk_sprit, up to one slot per material with the owned amount, and a run button that stays
 * enabled only while every cost is covered. The constructor takes counts and item data from the
 * caller, and initialize builds the UI. update then steps through loading the effect, the in
 * animation, input selection and the out animation, reaching End. Button presses and screen
 * messages only set flags (selectButton_, forceClose_), and update acts on them. Each run
 * subtracts the costs from local copies, refreshes labels, plays an effect, and reports the new
 * hawk_sprit back to the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectPubEquipmentMake : Base2DObject
{
    // =============================================================
    /** 外部から設定されるパラメータ */
	private List<INetReqMypages_getAsyncMypageData.SItem> itemDataList_;
	/** それ以外のパラメータ */
	private eButtonLocalId		selectButton_;
	/// <summary>
	/// Current state of the update state machine; set to LoadInit by initialize and stays at End
	/// once the out animation finishes.
	/// </summary>
	private eStep				step_;
	/// <summary>
	/// Number of successful runs since initialize; the caller reads it through getMakedNumber.
	/// </summary>
	private int					makeNum_;
	/// <summary>
	/// Number of entries in makeEquipInfo_.materials; it sizes every per-material array built in
	/// setupMakeEquipInfo.
	/// </summary>
	private int maxMaterial_;
	private int equipNum_;
	private int equipMax_;
	private int possessionNum_;
	/// <summary>
	/// Owned amount of each material, at the same index as makeEquipInfo_.materials; it is 0 for
	/// materials missing from itemDataList_.
	/// </summary>
	private int[] materialPossessionNumList_;
	/// <summary>
	/// True at index i while the owned amount is below that material's cost; it drives the dimmed
	/// filter, the colored cost text and the run button.
	/// </summary>
	private bool[] isShortMaterialList_;
	private INetReqBases_powerUp.SSmithyEquip makeEquipInfo_;
	private INetReqMypages_getSyncMypageData.SPlayerData playerData_;
	/// <summary>
	/// Reads and writes hawk_sprit directly on playerData_, so it needs initialize to have fetched
	/// playerData_ first.
	/// </summary>
	private int playerDataHawkSprit_
	{
		get {
			return playerData_.hawk_sprit;
		}
		set {
			playerData_.hawk_sprit = value;
		}
	}
	private IconData makeIconData_;
	private IconData[] materialIconDataList_;
	/// <summary>
	/// Set by the Close screen message; the Select step turns it into the out animation.
	/// </summary>
	private bool forceClose_;
	/// <summary>
	/// Color markup put in front of a label's number to mark an over-limit count or an unaffordable
	/// cost.
	/// </summary>
	private readonly string EQUIP_OVER_COLOR = "[ff0000]";

	private uint effectResourceId_;

    /** オブジェクトのコンストラクタ */
    public  objectPubEquipmentMake(int equipNum, int equipMax, int possessionNum, INetReqBases_powerUp.SSmithyEquip makeEquip, List<INetReqMypages_getAsyncMypageData.SItem> itemDataList)
    {
		// Stores only the caller's values here; all UI work waits for initialize and the first
		// update.
		equipNum_ = equipNum;
		equipMax_ = equipMax;
		possessionNum_ = possessionNum;
		makeEquipInfo_ = makeEquip;
		itemDataList_ = itemDataList;
	}

    // =============================================================
    /** UIの定義 */
    private static readonly string[] szUiObjectName =
	{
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
	/** UI部品の参照番号を定義 */
	private enum eUiObject
	{
		/// <summary>
		/// Each member's value is the index of the same-position name in szUiObjectName, so both
		/// lists must keep the same order.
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
		/// <summary>
		/// MaterialIcon_01 to _05 and TextMaterialNum_01 to _05 are addressed by adding a material
		/// index to the first member, so each group must stay consecutive.
		/// </summary>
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
		TextCock,
	};

    // =============================================================
    /** 各ボタンから送られてくる操作局所番号を定義 */
	private enum eButtonLocalId
	{
		/// <summary>
		/// Back and Make must match the local ids sent by the Pub buttons in sendButtonMessage.
		/// </summary>
		None = 0,
		Back = 25,
		Make = 26,
	};

    // =============================================================
    /** ステップを定義 */
	private enum eStep
	{
		LoadInit = 0,
		Load,
		InInit,
		In,
		SelectInit,
		Select,
		OutInit,
		Out,
		End,
		NetError,
	};

    // =============================================================
    /** 制作モードを定義 */
    private enum ePositionType
    {
		/// <summary>
		/// Material_01 to _05 equal indexes 0 to 4, so a material index cast to this type selects
		/// its slot, and Make is the only value not treated as a material.
		/// </summary>
		Material_01,
		Material_02,
		Material_03,
		Material_04,
		Material_05,
		Make,
	};

	// =====================================================================
	/** 制作数を返す */
	public int getMakedNumber()
	{
		return makeNum_;
	}

    // =============================================================
    /** アイコンのデータ */
    private class IconData
    {
		/** 画像 */
		public uint ResourceId;
		/** パーツの情報 */
		public UnitIcon Icon;
    };

    // =============================================================
    /** 関数 */

    // =============================================================
    /* 初期化。 */
    public override void initialize()
    {
        // setupManageObjects must run before any getManageGameObject call below, because those
        // lookups index the objects it registers from szUiObjectName.
        base.initialize();

		// UIの設定。
        setupManageObjects( szUiObjectName );
		setManageObjectVisible((int)eUiObject.Main, true);
		setManageObjectVisible((int)eUiObject.TextCock, false);

		// The player data comes from the owning screen; hawk_sprit is read from it and later
		// written back through playerDataHawkSprit_.
		playerData_ = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);

		// Both animations are stopped and their objects hidden here; InInit shows them again and
		// starts the in animation once the effect has loaded.
		getManageGameObject((int)eUiObject.AnimPlate).animation.Stop();
		getManageGameObject((int)eUiObject.AnimParts).animation.Stop();
		getManageGameObject((int)eUiObject.ImageCategory).GetComponent<UISprite>().spriteName = "cra_category_img00";

		// The count is prefixed with the color markup only when it exceeds the maximum, e.g. 101
		// owned with a max of 100; at exactly 100 it shows plain.
		getManageGameObject((int)eUiObject.TextEquipNum).GetComponent<UILabel>().text = equipNum_ > equipMax_ ? EQUIP_OVER_COLOR + equipNum_ : "" + equipNum_;
		getManageGameObject((int)eUiObject.TextEquipMax).GetComponent<UILabel>().text = "" + equipMax_;

		// Cost labels are cleared here and filled by setupMakeEquipInfo on the first update.
		getManageGameObject((int)eUiObject.TextMaterialNum_01).GetComponent<UILabel>().text = "";
		getManageGameObject((int)eUiObject.TextMaterialNum_02).GetComponent<UILabel>().text = "";
		getManageGameObject((int)eUiObject.TextMaterialNum_03).GetComponent<UILabel>().text = "";
		getManageGameObject((int)eUiObject.TextMaterialNum_04).GetComponent<UILabel>().text = "";
		getManageGameObject((int)eUiObject.TextMaterialNum_05).GetComponent<UILabel>().text = "";

		//テキスト表示
		getManageGameObject((int)eUiObject.TextTitle).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.PUB_EQUIP_MAKE_TITLE);
		getManageGameObject((int)eUiObject.TextMake).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.PUB_EQUIP_MAKE_BUTTON);

		//パーツ表示
		setManageObjectVisible((int)eUiObject.EquipNum, true);
		setManageObjectVisible((int)eUiObject.AnimPlate, false);
		setManageObjectVisible((int)eUiObject.AnimParts, false);

		// 操作してないからNone
		selectButton_ = eButtonLocalId.None;

		// 開始 : このオブジェクトが起動されると今回のコードが起動される。
		step_ = eStep.LoadInit;
		
		// 強制閉じ
		forceClose_ = false;

        // 制作数
        makeNum_ = 0;
	}

    // =============================================================
    /* 設定 */
    public override void _initialize()
    {
		// Sends the guide text to the screen before the base setup runs.
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, getMessage(mypageMessage.ELabels.PUB_EQUIP_MAKE_GUIDE));
        base._initialize();
    }

    // =============================================================
    /* 更新。 */
    public override void update()
    {
		// Runs once per frame; each Init step does its one-time work and moves to the matching
		// waiting step, which moves on once its condition holds.
		switch (step_)
		{
		// 開始
		case eStep.LoadInit:
			// Requests the icon textures and fills every label before the effect is requested.
			setupMakeEquipInfo();
			loadEffect();
			step_ = eStep.Load;
			break;

			
		case eStep.Load:
			// Stays in Load, checking each frame, until the effect manager reports the effect
			// loaded.
			if (isLoadedEffect() == false)
		  	{
		  		break;
		  	}
			step_ = eStep.InInit;
			break;
			
		// 演出の終了を待つ。
		// 必要なら演出の待ち時間を作って、そして待機。
		case eStep.InInit:
			// パーツ表示
			setManageObjectVisible((int)eUiObject.AnimPlate, true);
			setManageObjectVisible((int)eUiObject.AnimParts, true);
			playInAnimation();
			step_ = eStep.In;
			break;
			
		case eStep.In:
			if (isEndAnimation() == false)
			{
				break;
			}
			step_ = eStep.SelectInit;
			break;
			
		// 操作可能になったから、選択されし。
		case eStep.SelectInit:
			// Input is enabled only on reaching Select; sendButtonMessage ignores Pub and System
			// buttons in every other step.
			sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Pub);
			step_ = eStep.Select;
			break;
			
		case eStep.Select:
			// 強制的に先へ。
			if (forceClose_ == true)
			{
				step_ = eStep.OutInit;
				break;
			}
			
			// 操作がなければ戻る。
			if (selectButton_ == eButtonLocalId.None)
			{
				break;
			}
			
			switch (selectButton_)
			{
			case eButtonLocalId.Back:
				step_ = eStep.OutInit;
				break;

			case eButtonLocalId.Make:
				// Make leaves the step at Select, so the panel stays open for further runs while
				// the button is enabled.
				MakeRun();
				break;
			}
			// Clearing the choice after handling makes one press act exactly once.
			selectButton_ = eButtonLocalId.None;
			break;
			
		case eStep.OutInit:
			playOutAnimation();
			step_ = eStep.Out;
			break;
			
		case eStep.Out:
			if (isEndAnimation() == false)
			{
				break;
			}

			// Both branches lead to End, where messageCallback's IsClose starts returning true.
			if (forceClose_)
			{
				// update文を抜ける。
				step_ = eStep.End;
			}else{
				step_ = eStep.End;
			}
			break;
			
		case eStep.End:
			// プログラム上の終了待機。
			break;
			
		case eStep.NetError:
			break;
		}
    }
    
    /// <summary>
    /// 製作情報をセットアップします。
    /// </summary>
    private void setupMakeEquipInfo()
    {
		makeIconData_ = new IconData();
		// The texture load is only requested here and its id is kept in makeIconData_ so release
		// can free it.
		string img = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_EquipPng, makeEquipInfo_.image_no);
		makeIconData_.ResourceId = ResourceManager.requestLoadCache(img, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
		createIcon(ePositionType.Make, (int)makeEquipInfo_.rarity);
		getManageGameObject((int)eUiObject.TextMakeEquipName).GetComponent<UILabel>().text = getEquipmentName(makeEquipInfo_.equip_id);
		getManageGameObject((int)eUiObject.TextMakeEquipDescripsion).GetComponent<UILabel>().text = getEquipmentDescription(makeEquipInfo_.equip_id);
		getManageGameObject((int)eUiObject.TextMakeEquipDescripsion2).GetComponent<UILabel>().text = getEquipmentDescription2(makeEquipInfo_.equip_id);
		// Owned count is capped for display, e.g. 120 shows as 99.
		getManageGameObject((int)eUiObject.TextMakeEquipPossession).GetComponent<UILabel>().text = "" + Mathf.Min(possessionNum_, 99);

		getManageGameObject((int)eUiObject.TextHawkSprit).GetComponent<UILabel>().text = (isHawkSpritShort() ? EQUIP_OVER_COLOR : "") + makeEquipInfo_.hawk_soul_cost;
		
		// 素材数
		maxMaterial_ = makeEquipInfo_.materials.Count;
		materialPossessionNumList_ = new int[maxMaterial_];
		isShortMaterialList_ = new bool[maxMaterial_];
		
		// 所持数判定
		foreach (INetReqMypages_getAsyncMypageData.SItem item in itemDataList_)
		{
			for (int i = 0; i < maxMaterial_; i++)
			{
				if (item.item_id != makeEquipInfo_.materials[i].item_id)
				{
					continue;
				}
				materialPossessionNumList_[i] = item.amount;
				break;
			}
		}
		for (int i = 0; i < maxMaterial_; i++)
		{
			// A material counts as short when owned is below cost, e.g. 2 owned against a cost of
			// 3; an equal amount is enough.
			if (materialPossessionNumList_[i] < makeEquipInfo_.materials[i].cost)
			{
				isShortMaterialList_[i] = true;
			}
			else{
				isShortMaterialList_[i] = false;
			}
		}

		// 素材アイコン
		materialIconDataList_ = new IconData[maxMaterial_];
		for (int i = 0; i < materialIconDataList_.Length; i++)
		{
			materialIconDataList_[i] = new IconData();
			img = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_ItemPng, makeEquipInfo_.materials[i].image_no);
			materialIconDataList_[i].ResourceId = ResourceManager.requestLoadCache(img, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
			// createIcon reads materialIconDataList_[i] and isShortMaterialList_[i], so both must
			// already be set for index i.
			createIcon((ePositionType)i, -1);
			getManageGameObject((int)eUiObject.TextMaterialNum_01 + i).GetComponent<UILabel>().text = (isShortMaterialList_[i] ? EQUIP_OVER_COLOR : "") + makeEquipInfo_.materials[i].cost;
		}
		
		// ボタン
		getManageGameObject((int)eUiObject.ButtonRun).GetComponent<UIButton>().isEnabled = isButtonRunEnable();
    }
    
	/// <summary>
	/// 製作ボタンが有効か。
	/// </summary>
    private bool isButtonRunEnable() {
    	//コック数不足
    	if (isHawkSpritShort())
    	{
    		return false;
    	}
    	//素材不足
    	for (int i = 0; i < isShortMaterialList_.Length; i++)
    	{
    		if (isShortMaterialList_[i])
    		{
    			return false;
    		}
    	}
    	return true;
    }
	
	/// <summary>
	/// コック数が足りているのか。
	/// </summary>
	private bool isHawkSpritShort()
	{
		// Short only when the current amount is strictly below the cost, so an exact match still
		// allows a run.
		return playerDataHawkSprit_ < makeEquipInfo_.hawk_soul_cost;
	}
    
    /// <summary>
    /// アイコンを作成します。
    /// </summary>
    private void createIcon(ePositionType type, int rarity)
    {
		// The Make slot uses makeIconData_ with the given rarity, while material slots use their
		// own IconData and a dimmed filter when short.
		if (type == ePositionType.Make)
		{
			GameObject obj = getManageGameObject((int)eUiObject.MakeEquipIcon);
			UIWidget widget = obj.GetComponent<UIWidget>();
			
			UnitIcon uniticon = new UnitIcon();
			uniticon.parentObject = obj;
			// The icon is registered as a child object before it is configured, and its size and
			// depth are taken from the placeholder widget.
			addObject(uniticon, "");
			uniticon.SetTexture(makeIconData_.ResourceId);
			uniticon.SetCategory(DataList.eCategory.Equip, false);
			uniticon.SetAppend(DataList.eAppendType.None);
			uniticon.SetFilter(DataList.eFilter.None);
			uniticon.SetMark(DataList.eMarkType.None);
			uniticon.SetUpperText("");
			uniticon.SetUnderText("");
			uniticon.SetNewText("");
			uniticon.SetRarity(rarity);
			uniticon.setScale(new Vector3(widget.width, widget.height, 1));
			uniticon.setDepthVal(widget.depth);
			makeIconData_.Icon = uniticon;
		}else{
			GameObject obj = getManageGameObject((int)eUiObject.MaterialIcon_01 + (int)type);
			UIWidget widget = obj.GetComponent<UIWidget>();
			
			UnitIcon uniticon = new UnitIcon();
			uniticon.parentObject = obj;
			addObject(uniticon, "");
			uniticon.SetTexture(materialIconDataList_[(int)type].ResourceId);
			uniticon.SetCategory(DataList.eCategory.Item, false);
			uniticon.SetAppend(DataList.eAppendType.None);
			uniticon.SetFilter(isShortMaterialList_[(int)type] ? DataList.eFilter.HalfBlack : DataList.eFilter.None);
			uniticon.SetMark(DataList.eMarkType.None);
			// Upper text shows the owned amount capped at 99, and the under text shows the item's
			// icon name.
			uniticon.SetUpperText(getFormatMessage(systemMessage.ELabels.ITEM_NUM, Mathf.Min(materialPossessionNumList_[(int)type], 99)));
			string iconName = GameManager.getItemIconName(makeEquipInfo_.materials[(int)type].item_id);
			uniticon.SetUnderText(iconName);
			uniticon.SetNewText("");
			uniticon.setScale(new Vector3(widget.width, widget.height, 1));
			uniticon.setDepthVal(widget.depth);
			materialIconDataList_[(int)type].Icon = uniticon;
		}
    }
    
    /// <summary>
    /// 製作を行う。
    /// </summary>
    private void MakeRun()
    {
		//所持数データの更新
		for (int i = 0; i < maxMaterial_; i++)
		{
			// Costs are subtracted from the local copies only; the run button is disabled whenever
			// any amount is short, so this runs only while every cost is covered.
			materialPossessionNumList_[i] -= makeEquipInfo_.materials[i].cost;
			materialIconDataList_[i].Icon.SetUpperText(getFormatMessage(systemMessage.ELabels.ITEM_NUM, Mathf.Min(materialPossessionNumList_[i], 99)));
			// Shortness is only ever switched on here because amounts only fall, e.g. 5 owned
			// minus a cost of 3 leaves 2, below the cost of 3, so the icon dims and the cost turns
			// colored.
			if (materialPossessionNumList_[i] < makeEquipInfo_.materials[i].cost)
			{
				isShortMaterialList_[i] = true;
				materialIconDataList_[i].Icon.SetFilter(DataList.eFilter.HalfBlack);
				getManageGameObject((int)eUiObject.TextMaterialNum_01 + i).GetComponent<UILabel>().text = EQUIP_OVER_COLOR + makeEquipInfo_.materials[i].cost;
			}
		}

		// 画面内にあるプレイヤー情報を更新する
        makeNum_++;
        equipNum_++;
        possessionNum_++;
		getManageGameObject((int)eUiObject.TextEquipNum).GetComponent<UILabel>().text = equipNum_ > equipMax_ ? EQUIP_OVER_COLOR + equipNum_ : "" + equipNum_;
		getManageGameObject((int)eUiObject.TextMakeEquipPossession).GetComponent<UILabel>().text = "" + Mathf.Min(possessionNum_, 99);
		// Subtracts through the property, so the new value is written into playerData_.
		playerDataHawkSprit_ -= makeEquipInfo_.hawk_soul_cost;

		// コックが足りなくなったか?
		if (isHawkSpritShort())
		{
			getManageGameObject((int)eUiObject.TextHawkSprit).GetComponent<UILabel>().text = EQUIP_OVER_COLOR + makeEquipInfo_.hawk_soul_cost;
		}

		// Recomputed after the subtractions so the button disables as soon as another run cannot
		// be afforded.
		getManageGameObject((int)eUiObject.ButtonRun).GetComponent<UIButton>().isEnabled = isButtonRunEnable();

		getManageGameObject((int)eUiObject.TextEquipNum).GetComponent<UILabel>().text = equipNum_ > equipMax_ ? EQUIP_OVER_COLOR + equipNum_ : "" + equipNum_;

		ComposeEffect();

		//ここだけプレイヤーデータ更新
		sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterHawk, playerDataHawkSprit_);
    }
    
    /// <summary>
    /// IN演出を再生します。
    /// </summary>
    private void playInAnimation()
    {
		getManageGameObject((int)eUiObject.AnimPlate).animation.Play("ui_13_bh_title_in");
		getManageGameObject((int)eUiObject.AnimParts).animation.Play("ui_13_bh_parts_in");
    }
    /// <summary>
    /// OUT演出を再生します。
    /// </summary>
    private void playOutAnimation()
    {
		getManageGameObject((int)eUiObject.AnimPlate).animation.Play("ui_13_bh_title_out");
		getManageGameObject((int)eUiObject.AnimParts).animation.Play("ui_13_bh_parts_out");
    }
    /// <summary>
    /// 演出が終了したかどうかを返します。
    /// </summary>
    private bool isEndAnimation()
    {
		// Both animations must have stopped before the In or Out step may advance.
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
    
	/// <summary>
	/// メッセージを取得します。
	/// </summary>
	private string getMessage(mypageMessage.ELabels label)
	{
		// Labels from mypageMessage are read from the START_AUTO message resource.
		return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)label);
	}
	private string getFormatMessage(mypageMessage.ELabels label, params object[] args)
	{
		return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)label, args);
	}
	/// <summary>
	/// メッセージを取得します。
	/// </summary>
	private string getFormatMessage(systemMessage.ELabels label, params object[] args)
	{
		// systemMessage labels come from the SYSTEM resource; this overload formats the item-count
		// text on material icons.
		return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM, (int)label, args);
	}
    
	/// <summary>
	/// 武器名を返します。
	/// </summary>
	private string getEquipmentName(ulong equipId)
	{
		return GameManager.getEquipName(equipId);
	}
	/// <summary>
	/// 武器の説明を返します。
	/// </summary>
	private string getEquipmentDescription(ulong equipId)
	{
		return GameManager.getEquipDescription(equipId);
	}
	private string getEquipmentDescription2(ulong equipId)
	{
		// Fills the second description label from the equipment's sacred description.
		return GameManager.getEquipSacredDescription(equipId);
	}

    // =============================================================
    /** 通知関数 */

    // =============================================================
    /* ボタンが押されたことを知らせる。 */
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
		//画面ボタンメッセージ
		//ボタンシステムメッセージ
		if (step_ == eStep.Select)
		{
			if (pParam.iId_ == (int)eButtonUniqueId.Pub)
			{
				switch ((eButtonLocalId)pParam.iLocalId_)
				{
				//Label_戻る
				case eButtonLocalId.Back:
					// Only the choice and a sound happen here; update carries out the action on
					// its next frame.
					selectButton_ = eButtonLocalId.Back;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					return true;

				//Label_実行
				case eButtonLocalId.Make:
					selectButton_ = eButtonLocalId.Make;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
				}
			}
			
			if (pParam.iId_ == (int)eButtonUniqueId.System)
			{
				switch ((eButtonSystemLocalId)pParam.iLocalId_)
				{
				//SystemButton_戻る
				case eButtonSystemLocalId.Back:
					// The system back button is handled the same way as the panel's own Back
					// button.
					selectButton_ = eButtonLocalId.Back;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					return true;
				}
			}
		}
        return base.sendButtonMessage(pParam);
    }
    
    public override object messageCallback(object message, object[] args)
    {
    	if (message is screenPub.eSendMessage)
    	{
    		// Close only raises a flag, and the close runs through the Select and Out steps;
    		// IsClose lets the screen wait until End.
    		switch ((screenPub.eSendMessage)(int)message)
    		{
    		case screenPub.eSendMessage.Close:
    			forceClose_ = true;
    			return null;
    		
    		case screenPub.eSendMessage.IsClose:
				return (step_ == eStep.End);
    		}
    	}
    	return base.messageCallback(message, args);
    }
    
    // =============================================================
    /* 開放処理。 */
    public override void release()
    {
		// Null checks cover a release before the first update, when setupMakeEquipInfo has not yet
		// allocated the icon data.
		if (makeIconData_ != null)
		{
			ResourceManager.release(makeIconData_.ResourceId, true);
		}
		if (materialIconDataList_ != null)
		{
			for (int i = 0; i < materialIconDataList_.Length; i++)
			{
				ResourceManager.release(materialIconDataList_[i].ResourceId, true);
			}
		}
		
		// Passing true closes the loaded effect resource and resets its stored id.
		releaseEffect(true);

        // 装飾品を消す。
        setManageObjectVisible((int)eUiObject.Main, false);
        
        base.release();
    }
    
    
    /// <summary>
    /// 製作エフェクトを再生する。
    /// </summary>
    private void ComposeEffect()
    {
    	createEffect();
    }
    
    /// <summary>
    /// エフェクトの読み込み
    /// </summary>
    public void loadEffect()
    {
    	SystemManager.getEffectManager().Load(EEffectResource.EffectEquipCreate);
    	// Stores the id that isLoadedEffect and releaseEffect later cast back to an effect
    	// resource.
    	effectResourceId_ = 3u;
    }
    /// <summary>
    /// エフェクトの読み込み完了
    /// </summary>
    public bool isLoadedEffect()
    {
    	if (SystemManager.getEffectManager().isLoaded((EEffectResource)effectResourceId_) == false)
    	{
    		return false;
    	}
    	return true;
    }
    //エフェクトの開放
    private void releaseEffect(bool isResource = false)
    {
    	// Without the flag nothing is released and the stored id is kept.
    	if (isResource)
    	{
    		//これが呼ばれたらクローズ
			SystemManager.getEffectManager().Close((EEffectResource)effectResourceId_);
    		//IDを0にしておく
    		effectResourceId_ = 0;
    	}
    }
    
    private void createEffect()
    {
		int effectIndex = 19;
    	if (effectIndex != 0)
    	{
    		GameObject effectRoot = ResourceManager.getLoadedGameObject("MyPage3dRoot");
    		Quaternion quaternion;
    		quaternion = new Quaternion();
    		Transform parent = getManageGameObject((int)eUiObject.MakeEquipIcon).transform;
    		// The play position adds the icon's local position to its parent's local position,
    		// placing the effect at the crafted item's icon.
    		Vector3 playPos = parent.localPosition;
    		playPos += parent.parent.localPosition;
    		//パーティクルの作成
    		SystemManager.getEffectManager().CreateOneShot(EEffectResource.EffectEquipCreate, playPos, quaternion, effectIndex, Utility.getGameObject(effectRoot, "Effect"));
    		GameManager.playSe(GameManager.eSeType.SeType_MakeEquip);
    	}
    }
    
};
