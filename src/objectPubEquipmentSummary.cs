/*
 * Shows the player's owned equipment as a scrolling icon grid with an owned and maximum count, and
 * opens a detail popup when an icon is tapped. update runs a step machine once per frame: it
 * builds and sorts the list, waits for resources, plays the in animation, then in Select reacts to
 * a tapped icon or the Back button. After the out animation it switches to the Craftsman category
 * unless a forced close was requested. Input handlers only set selectButton_, selectEquipNum_ and
 * forceClose_, which update reads later. initialize must run before update and release, because
 * release depends on the flags it sets up.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectPubEquipmentSummary : Base2DObject
{
	//=========================================================================
	//		定数.
	//=========================================================================
	private const float ICON_SIZE = 96.0f;
	private const float ICON_OFFSET = 5.0f;

	private const int	 NUM_ICON_COLUMN = 5;
	/// <summary>
	/// 5 columns times 4 rows is 20 icons; a list with more than 20 entries shows the vertical
	/// scroll bar.
	/// </summary>
	private const int	 SCROLL_ACTIVE_NUM = NUM_ICON_COLUMN * 4;
	private static readonly Vector2 SCROLL_VIEW_LEFT_TOP = new Vector2(-280.0f,  20);
	/// <summary>
	/// Evaluates to 20 - 72 = -52, the starting vertical offset passed to the data list.
	/// </summary>
	private static readonly float START_OFFSET_Y = (SCROLL_VIEW_LEFT_TOP.y - 72);
	/// <summary>
	/// Spans x from -320 to 320 and y from -400 to 400; createIconList extends the bottom edge
	/// based on screen height.
	/// </summary>
	private static readonly Rect SCROLL_VIEW_USE_RECT = new Rect(-320, -400,  640, 800);

	private static readonly Vector2 SCROLL_VIEW_POS = new Vector2(0, 0);

	/// <summary>
	/// NGUI colour prefix added to the owned count label when owned equipment exceeds the maximum.
	/// </summary>
	public const  string EQUIP_OVER_COLOR	= "[ff0000]";

	//演出停止フラグに使う定数.
	public const  long NO_UNIT_SEQ_ID = -1;

	//=========================================================================
	//		管理変数.
	//=========================================================================
	private eButtonLocalId				selectButton_;

	/// <summary>
	/// Values are cast directly from the incoming local button id, so they must match the ids the
	/// buttons send.
	/// </summary>
	private enum eButtonLocalId
	{
		None = 0,

		Back		= 23,

		Descripsion = 39,
	}

	private enum eStep
	{
		LoadInit,
		Load,
		InInit,
		In,
		SelectInit,
		Select,
		Descripsion,
		OutInit,
		Out,
		End,
		NetError,
	}
	
	/// <summary>
	/// Starts at LoadInit in initialize, and each update call moves it forward by at most one step.
	/// </summary>
	private eStep step_;

	//=========================================================================
	//		UIオブジェクト関係.
	//=========================================================================
	private enum eUiObject
	{
		Main,
		
		AnimPlate,
		AnimParts,
		
		ScrollView,
		ScrollViewHit,
		ScrollBar,
		
		ScrollBarBg,
		ScrollBarBlock,
		
		EquipNum,

		Fade,

		//詳細.
		Descripsion,
		AnimDescripsion,
		
		IconDescripsion,
		
		TextDescripsionName,
		TextDescripsion,
		TextDescripsion2,
		
		TextTitle,

		TextEquipNum,
		TextEquipMax, 

		TextCock,
	}

	//=========================================================================
	//		更新.(Base2DObject)
	//=========================================================================
	public override void update()
	{
		// Waiting steps break without changing step_, so the same check repeats on the next frame.
		switch(step_)
		{
			case eStep.LoadInit:
				// This must run before createIconList, which reads equipDataList_ to build the
				// icon array.
				setupDataList();

				createIconList();

				step_ = eStep.Load;
			break;

			case eStep.Load:
				//データがそろうまでまつ.
				if(dataList_.IsResourceLoaded() == false)
				{
					break;
				}
				
				step_ = eStep.InInit;
			break;

			case eStep.InInit:
				//初期の演出.
				playInAnimation();

				setActiveFlag(true);

				//スクロールの初期設定.
				uiScrollView_.ResetPosition();

				// Example: 21 owned items make the bar visible (alpha 1), while 20 or fewer hide
				// it (alpha 0).
				if(equipDataList_.Count > SCROLL_ACTIVE_NUM)
				{
					uiScrollView_.verticalScrollBar.alpha = 1.0f;
				}
				else
				{
					uiScrollView_.verticalScrollBar.alpha = 0;
				}
				
				uiScrollView_.UpdateScrollbars();

				step_ = eStep.In;
			break;
			
			case eStep.In:
				if(isEndAnimation() == false)
				{
					break;
				}
				
				step_ = eStep.SelectInit;
			break;

			case eStep.SelectInit:
				//１週目にスクロールできなくなるので、スクロールの内部値リセット.
				selectInit();


				// Sent each time SelectInit runs, which happens once per entry into Select from
				// In.
				sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Pub);

				//スクロールの設定変更.
				uiScrollView_.UpdateScrollbars();

				step_ = eStep.Select;
			break;

			case eStep.Select:
				//スクロール値をリセット.
				if (null != dataList_)
				{
					dataList_.SetScrollPos(Vector2.zero);
				}

				// A forced close wins over a pending icon tap, and a tap wins over a button press.
				if(forceClose_ == true)
				{
					step_ = eStep.OutInit;
				}
				else if(isEquipSelect() == true)
				{
					step_ = eStep.Descripsion;

					descripsionStep_ = eDescripsionStep.Init;
				}
				else
				{
					// Only Back changes the step here; any other value, such as Descripsion, is
					// simply cleared to None below.
					if(selectButton_ == eButtonLocalId.None)
					{
						break;
					}

					switch(selectButton_)
					{
						case eButtonLocalId.Back:
						{
							step_ = eStep.OutInit;
						}
						break;
					}

					selectButton_ = eButtonLocalId.None;
				}
			break;

			case eStep.Descripsion:
				// descripsionProc returns true only after its own steps reach End, so the popup's
				// animations finish before control returns here.
				if(descripsionProc() == false)
				{
					break;
				}

				//ガイド文言を戻す.
				sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, getMessage(mypageMessage.ELabels.PUB_EQUIP_SUMMARY_GUIDE));


				// Clears the selection so isEquipSelect becomes false; otherwise the next Select
				// frame would reopen the popup for the same item.
				selectEquipNum_ = (-1);

				step_ = eStep.Select;
			break;
			
			case eStep.OutInit:
				playOutAnimation();

				step_ = eStep.Out;
			break;
			
			case eStep.Out:
				if(isEndAnimation() == false)
				{
					break;
				}
				
				// A forced close ends without asking for a category change; messageCallback's
				// IsClose reports true once step_ reaches End.
				if(forceClose_ == true)
				{
					step_ = eStep.End;
				}
				else
				{
					sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Craftsman);

					step_ = eStep.End;
				}
			break;

			case eStep.End:
			break;

			case eStep.NetError:
			break;
		}
	}

	/// <summary>
	/// Resets the scroll view position and refreshes its bars again after the in animation has
	/// finished.
	/// </summary>
	private void selectInit()
	{
		//スクロールバー.
		uiScrollView_.ResetPosition();

		uiScrollView_.UpdateScrollbars();
	}

	//=========================================================================
	//		内部処理.
	//=========================================================================
	private UIScrollView			uiScrollView_;
	/// <summary>
	/// Created in createIconList and released with AllRelease in release.
	/// </summary>
	private DataList				dataList_;
	private UnitIconList			equipIconList_;

	//全データ.
	private List<EquipSort.DataResource> equipDataList_;

	/// <summary>
	/// Taken from the size of the equipment dictionary in initialize; it is not updated afterwards.
	/// </summary>
	private int	equipNum_;					//所持装備の数.
	private int	equipMax_;					//所持装備の最大数.

	/// <summary>
	/// A value of -1 means nothing is selected. Any value of 0 or more is used by descripsionInit
	/// as an index into equipDataList_, so the id from OnTap must be a position in that list.
	/// </summary>
	private int selectEquipNum_;			//選択している装備.

	//詳細説明.
	private enum eDescripsionStep
	{
		Init,
		FadeInInit,
		FadeInWait,
		AnimInInit,
		AnimInWait,
		Wait,
		AnimOutInit,
		AnimOutWait,
		FadeOutInit,
		FadeOutWait,
		End,
	}
	/// <summary>
	/// Starts at End so that, until a popup opens, the Wait condition in sendButtonMessage stays
	/// false.
	/// </summary>
	private eDescripsionStep descripsionStep_;			//説明のステップ.
	private UnitIcon		 descripsionEquipIcon_;			//説明に使う装備アイコン.
	/// <summary>
	/// Resource id from requestLoadCache; it is released together with descripsionEquipIcon_ when
	/// the icon is replaced or in release.
	/// </summary>
	private uint			 descripsionEquipIconId_;
	/// <summary>
	/// Set only by the Close message; Select, isDescripsionEnd and Out each check it.
	/// </summary>
	private bool			 forceClose_;						//強制的に閉じる.
	/// <summary>
	/// Three flags for Fade, Descripsion and AnimPlate. Each is true only when initialize had to
	/// add that UIPanel, so release destroys only the panels this object created.
	/// </summary>
	private bool[]			 isDestroyPanel_;

	//暫定
	private static readonly string[] szUiObjectName =
	{
		"UI_14_craftsman_list",

		"title_cra_list",
		"main_cra_list",
		
		"scroll_view_cra_listmain",
		
		"scroll_view_hit_cra_lm",

		"scroll_cra_lm",

		"scroll_bg_cra_lm",
		"scroll_biock_cra_lm",
		
		"have_equip_lm",

		"UI_14_craftsman_fade",

		"UI_14_craftsman_details",
		"main_cra_details",
		"icn_cra_dm00",
		"txt_cra_dm00",
		"txt_cra_dm01",
		"txt_cra_dm02",

		"txt_cra_listtitle00",
		"txt_equip_lm01",
		"txt_equip_lm02",

		"have_cook_lm",
	};

	//=========================================================================
	//		初期化.
	
	//=========================================================================
	public override void initialize()
	{
		// base.initialize runs first, before setupManageObjects and the getManageGameObject
		// lookups below.
		base.initialize();

		//UI読み込み.
		setupManageObjects(szUiObjectName);

		//UIは最初は見せない.
		setManageObjectVisible((int)eUiObject.Main, true);
		setManageObjectVisible((int)eUiObject.Fade, false);
		setManageObjectVisible((int)eUiObject.Descripsion, false);
		setManageObjectVisible((int)eUiObject.TextCock, false);

		// プレイヤーデータ.
		INetReqMypages_getSyncMypageData.SPlayerData rPlayerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
		//ゲットしているアイテムデータ.
		Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> rEquipDictionary = (Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>)sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList);

		// Writes NO_UNIT_SEQ_ID into each fetched entry before setupDataList reads the same
		// dictionary through isEquiped.
		foreach(KeyValuePair<long, INetReqMypages_getAsyncMypageData.SEquip> rValue in rEquipDictionary)
		{
			INetReqMypages_getAsyncMypageData.SEquip rItem = rValue.Value;

			rItem.unit_seq_id = NO_UNIT_SEQ_ID;
		}

		//装備数・最大装備数.
		equipNum_ = rEquipDictionary.Count;
		// The maximum comes from the player data, and the owned count from the dictionary size.
		equipMax_ = rPlayerData.equip_max;

		//演出はのこったら全部とめておく.
		getManageGameObject((int)eUiObject.AnimPlate).animation.Stop();
		getManageGameObject((int)eUiObject.AnimParts).animation.Stop();

		//数を反映.
		getManageGameObject((int)eUiObject.TextEquipNum).GetComponent<UILabel>().text = equipNum_ > equipMax_ ? EQUIP_OVER_COLOR + equipNum_ : "" + equipNum_;
		getManageGameObject((int)eUiObject.TextEquipMax).GetComponent<UILabel>().text = "" + equipMax_;

		//タイトル.
		getManageGameObject((int)eUiObject.TextTitle).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.PUB_EQUIP_SUMMARY_TITLE);

		// 装備数は見せる.
		setManageObjectVisible((int)eUiObject.EquipNum, true);
		
		//スクロールリスト関係.
		getManageGameObject((int)eUiObject.ScrollViewHit).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;

		GameObject uiScrollViewObj = getManageGameObject((int)eUiObject.ScrollView);

		uiScrollView_ = uiScrollViewObj.GetComponent<UIScrollView>();
		uiScrollView_.dragEffect = UIScrollView.DragEffect.Momentum;

		uiScrollView_.ResetPosition();
		
		getManageGameObject((int)eUiObject.ScrollBarBg).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		getManageGameObject((int)eUiObject.ScrollBarBlock).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;


		//詳細説明.
		isDestroyPanel_ = new bool[3];

		for (int i = 0; i < isDestroyPanel_.Length; ++i)
		{
			isDestroyPanel_[i] = false;
		}

		// Each panel is added only when the object has none, with depths 2, 3 and 4 for fade,
		// details and title plate, and its flag is set for release.
		if(null == getManageGameObject((int)eUiObject.Fade).GetComponent<UIPanel>())
		{
			getManageGameObject((int)eUiObject.Fade).AddComponent<UIPanel>().depth = 2;
			isDestroyPanel_[0] = true;
		}
		if(null == getManageGameObject((int)eUiObject.Descripsion).GetComponent<UIPanel>())
		{
			getManageGameObject((int)eUiObject.Descripsion).AddComponent<UIPanel>().depth = 3;
			isDestroyPanel_[1] = true;
		}
		if(null == getManageGameObject((int)eUiObject.AnimPlate).GetComponent<UIPanel>())
		{
			getManageGameObject((int)eUiObject.AnimPlate).AddComponent<UIPanel>().depth = 4;
			isDestroyPanel_[2] = true;
		}

		//各種変数の初期化.
		selectButton_	= eButtonLocalId.None;
		step_			= eStep.LoadInit;

		forceClose_			= false;

		// equipDataList_ stays null here so that the step count check in InInit only runs after
		// setupDataList has built the list.
		equipDataList_		= null;		//リストは取得するまで消したままにしたい.
		descripsionEquipIcon_ = null;

		selectEquipNum_ = -1;

		descripsionStep_ = eDescripsionStep.End;
	}
	
	/// <summary>
	/// Sets the summary guide text before the base initialisation runs; the Descripsion step
	/// restores the same text when the popup closes.
	/// </summary>
	public override void _initialize()
	{
		//メッセージをセットしておく.
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, getMessage(mypageMessage.ELabels.PUB_EQUIP_SUMMARY_GUIDE));

		base._initialize();
	}

	//データリストのセットアップ.
	private void setupDataList()
	{
		// Each call builds a new list from the current equipment dictionary.
		equipDataList_ = new List<EquipSort.DataResource>();
		DataListTemp	aTemp;
		
		//装備取得.
		Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> rEquipDictionary = (Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>)sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList);
		
		foreach(KeyValuePair<long, INetReqMypages_getAsyncMypageData.SEquip> rValue in rEquipDictionary)
		{
			EquipSort.DataResource	rResource	= new EquipSort.DataResource();
			rResource.EquipInfo = rValue.Value;

			// The equipped flag is passed as 1 or 0, and the upper and under text types come from
			// the helper methods below.
			aTemp = new DataListTemp(rValue.Value, DataList.eFilter.None,
									isEquiped(rResource.EquipInfo) ? 1 : 0,
									getIconUpperTextType(rResource.EquipInfo),
									getIconUnderTextType(rResource.EquipInfo));

			// Replaces the first under text with the equipment's icon name.
			aTemp.underText_[0] = GameManager.getEquipIconName(rValue.Value.equipment_id);


			rResource.Obj = aTemp;
			equipDataList_.Add(rResource);
		}

		EquipSort sort = new EquipSort();
		sort.SetEquipList(equipDataList_);
		sort.SortPub();
		// The list is replaced by EquipSort's output, so the later icon order and tap indexes
		// follow SortPub's order.
		equipDataList_ = sort.GetEquipList();
	}

	//アイコンリストの生成.
	private void createIconList()
	{
		// Copies each entry's DataListTemp into an array in the sorted order of equipDataList_.
		DataListTemp[] setTemp = new DataListTemp[equipDataList_.Count];
		for (int i = 0; i < equipDataList_.Count; i++)
		{
			setTemp[i] = (DataListTemp)equipDataList_[i].Obj;
		}

		dataList_ = new DataList();


		// 下方向がマイナスになるようにRectを逆転させておくので、デバイスがiPhoneXのような長方形の時、
		// それに合わせた形に変更することが必要
		// この処理が必要な理由は装飾スクロールの上下に配置されているものの関係
		// SCROLL_VIEW_USE_RECT.heightが縦方向のサイズ
		Rect UseRect = SCROLL_VIEW_USE_RECT;
		// heightの分だけ足すことで、縮めれば下方向に、伸ばせば、上方向にコールタスポットが合わさる
		UseRect.yMin = UseRect.yMax - (SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize() );
		dataList_.SetupInfoSummary(getManageGameObject((int)eUiObject.ScrollView),
		                    START_OFFSET_Y,
		                    UseRect,
		                    true
		                   );

		dataList_.SetDataList(setTemp,
							  10);

		dataList_.SetScrollViewAndCollider(getManageGameObject((int)eUiObject.ScrollView),
		                            getManageGameObject((int)eUiObject.ScrollViewHit),
		                            SCROLL_VIEW_POS,
		                            (int)eUiObject.ScrollBarBlock);
		
		
		
		// 装備アイコンリストのセットアップ.
		
		equipIconList_ = new UnitIconList();
		
		equipIconList_.setParent(getManageGameObject((int)eUiObject.ScrollView));
		
		// Icons are sized ICON_SIZE by ICON_SIZE, which is 96 by 96.
		equipIconList_.Setup(dataList_,
		                   new Vector2(ICON_SIZE, ICON_SIZE));
		
		equipIconList_.SetupInput(true, false);
		
		addObject(equipIconList_, "UI_00");
	}

	//=========================================================================
	//		詳細説明処理.
	//=========================================================================
	private bool descripsionProc()
	{
		// Steps run Init, fade in, details in, Wait, details out, fade out, End. Each call
		// advances at most one step, and the method returns true only once End is reached.
		switch(descripsionStep_)
		{
			case eDescripsionStep.Init:
				//説明初期化処理.
				descripsionInit();

				descripsionStep_ = eDescripsionStep.FadeInInit;
			break;

			case eDescripsionStep.FadeInInit:
				getManageGameObject((int)eUiObject.Fade).animation.Play("ui_14_cra_fade_in");
				descripsionStep_ = eDescripsionStep.FadeInWait;
			break;

			case eDescripsionStep.FadeInWait:
				if (getManageGameObject((int)eUiObject.Fade).animation.isPlaying == true)
				{
					break;
				}
				descripsionStep_ = eDescripsionStep.AnimInInit;
			break;

			case eDescripsionStep.AnimInInit:
				getManageGameObject((int)eUiObject.AnimDescripsion).animation.Play("ui_14_cra_details_in");
				descripsionStep_ = eDescripsionStep.AnimInWait;
			break;

			case eDescripsionStep.AnimInWait:
				if (getManageGameObject((int)eUiObject.AnimDescripsion).animation.isPlaying == true)
				{
					break;
				}
				descripsionStep_ = eDescripsionStep.Wait;
			break;

			case eDescripsionStep.Wait:
				//戻るまで待ち.
				if(isDescripsionEnd() == false)
				{
					break;
				}

				// Clears the button that closed the popup, so a Back press used here does not also
				// leave the list when update returns to Select.
				descripsionStep_ = eDescripsionStep.AnimOutInit;
				selectButton_ = eButtonLocalId.None;
			break;

			case eDescripsionStep.AnimOutInit:
				getManageGameObject((int)eUiObject.AnimDescripsion).animation.Play("ui_14_cra_details_out");
				descripsionStep_ = eDescripsionStep.AnimOutWait;
			break;

			case eDescripsionStep.AnimOutWait:
				if (getManageGameObject((int)eUiObject.AnimDescripsion).animation.isPlaying == true)
				{
					break;
				}
				descripsionStep_ = eDescripsionStep.FadeOutInit;
			break;

			case eDescripsionStep.FadeOutInit:
				getManageGameObject((int)eUiObject.Fade).animation.Play("ui_14_cra_fade_out");
				descripsionStep_ = eDescripsionStep.FadeOutWait;
			break;

			case eDescripsionStep.FadeOutWait:
				if (getManageGameObject((int)eUiObject.Fade).animation.isPlaying == true)
				{
					break;
				}

				// Both objects are hidden only after the fade out finishes; descripsionInit shows
				// them again on the next open.
				setManageObjectVisible((int)eUiObject.Descripsion, false);
				setManageObjectVisible((int)eUiObject.Fade, false);
				
				descripsionStep_ = eDescripsionStep.End;
			break;

			case eDescripsionStep.End:
			return true;
		}
		
		return false;
	}

	//説明の初期化.
	private void descripsionInit()
	{
		//既存のアイコン消去.
		if(descripsionEquipIcon_ != null)
		{
			descripsionEquipIcon_.requestDead();
			ResourceManager.release(descripsionEquipIconId_);
			descripsionEquipIcon_ = null;
		}

		setManageObjectVisible((int)eUiObject.Fade, true);
		setManageObjectVisible((int)eUiObject.Descripsion, true);

		//装備アイコン.
		string		resourceName;


		// The texture resource is chosen by the selected equipment's image_no.
		resourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_EquipPng, equipDataList_[selectEquipNum_].EquipInfo.image_no);

		descripsionEquipIconId_ = ResourceManager.requestLoadCache(resourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE);

		//装備レベルの取得.
		int strengthenLevel = equipDataList_[selectEquipNum_].EquipInfo.plus; 

		//レベルの文字取得.
		string equipLevelFormat = (strengthenLevel > 0) ? getFormatMessage(systemMessage.ELabels.EQUIP_LEVEL, strengthenLevel) : "";

		descripsionEquipIcon_ = createEquipIcon(getManageGameObject((int)eUiObject.IconDescripsion),
		                                        descripsionEquipIconId_,
		                                        equipLevelFormat,
		                                        equipDataList_[selectEquipNum_].EquipInfo.rarity);

		//装備アイテム名.
		getManageGameObject((int)eUiObject.TextDescripsionName).GetComponent<UILabel>().text = (getEquipmentName(equipDataList_[selectEquipNum_].EquipInfo.equipment_id) + equipLevelFormat);

		//装備説明文.
		getManageGameObject((int)eUiObject.TextDescripsion).GetComponent<UILabel>().text = getEquipmentDescription(equipDataList_[selectEquipNum_].EquipInfo.equipment_id);
		getManageGameObject((int)eUiObject.TextDescripsion2).GetComponent<UILabel>().text = getEquipmentDescription2(equipDataList_[selectEquipNum_].EquipInfo.equipment_id);

		//ガイド.
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, getMessage(mypageMessage.ELabels.PUB_EQUIP_SUMMARY_DETAIL_GUIDE));
	}

	//説明が終了してよいか.
	private bool isDescripsionEnd()
	{
		// The popup closes on a forced close or on any pending button, whether Back or
		// Descripsion.
		if(forceClose_ == true)
		{
			return true;
		}

		if(selectButton_ != eButtonLocalId.None)
		{
			return true;
		}
		return false;
	}

	//装備アイコン生成.
	private UnitIcon createEquipIcon(GameObject parent, uint resourceId, string strPlus, int rarity)
	{
		// The icon copies the width, height and depth of the parent's UIWidget, so the parent
		// object needs that component.
		UIWidget  parentSize = parent.GetComponent<UIWidget>();
		
		UnitIcon icon = new UnitIcon();
		
		icon.parentObject = parent;
		
		addObject(icon);
		
		icon.SetTexture(resourceId);
		icon.SetCategory(DataList.eCategory.Equip);
		icon.SetAppend(DataList.eAppendType.None);
		icon.SetFilter(DataList.eFilter.None);
		icon.SetMark(DataList.eMarkType.None);
		
		icon.SetUpperText(strPlus);
		
		icon.SetRarity(rarity);
		icon.SetUnderText("");
		icon.SetNewText("");
		
		//サイズ.
		icon.setScale(new Vector3(parentSize.width, parentSize.height, 1));
		icon.setDepthVal(parentSize.depth);

		return icon;
	}

	private bool isEquiped(INetReqMypages_getAsyncMypageData.SEquip equip)
	{
		// Any id of 0 or more counts as equipped, and NO_UNIT_SEQ_ID (-1) counts as not equipped.
		if(equip.unit_seq_id >= 0) return true;
		return false;
	}

	//アイコンの上部分のテキスト種類.
	private DataListTemp.eTextType[] getIconUpperTextType(INetReqMypages_getAsyncMypageData.SEquip equip)
	{
		// Example: a new item with plus 3 gives New then Level; an item with neither gives a
		// single None, so the array is never empty.
		List<DataListTemp.eTextType> aType = new List<DataListTemp.eTextType>();

		if(equip.is_new == 1)
		{
			aType.Add(DataListTemp.eTextType.New);
		}

		if(equip.plus > 0)
		{
			aType.Add(DataListTemp.eTextType.Level);
		}

		if(aType.Count == 0)
		{
			aType.Add(DataListTemp.eTextType.None);
		}

		return aType.ToArray();
	}
	
	//アイコンの下部分のテキスト種類.
	private DataListTemp.eTextType[] getIconUnderTextType(INetReqMypages_getAsyncMypageData.SEquip equip)
	{
		// The list is always empty at the check, so the result is always a single None.
		List<DataListTemp.eTextType> aType = new List<DataListTemp.eTextType>();
		
		if(aType.Count == 0)
		{
			aType.Add(DataListTemp.eTextType.None);
		}
		
		return aType.ToArray();
	}

	private bool isEquipSelect()
	{
		if(-1 < selectEquipNum_) return true;
		return false;
	}

	//演出.
	private void playInAnimation()
	{
		//インアニメ.
		getManageGameObject((int)eUiObject.AnimPlate).animation.Play("ui_13_bh_title_in");
		getManageGameObject((int)eUiObject.AnimParts).animation.Play("ui_13_bh_parts_in");
	}

	private void playOutAnimation()
	{
		//アウトアニメ.
		getManageGameObject((int)eUiObject.AnimPlate).animation.Play("ui_13_bh_title_out");
		getManageGameObject((int)eUiObject.AnimParts).animation.Play("ui_13_bh_parts_out");
	}
	
	/// <summary>
	/// Returns true only when neither the title plate nor the parts animation is still playing.
	/// </summary>
	private bool isEndAnimation()
	{
		if(getManageGameObject((int)eUiObject.AnimPlate).animation.isPlaying == true)
		{
			return false;
		}
		
		if(getManageGameObject((int)eUiObject.AnimParts).animation.isPlaying == true)
		{
			return false;
		}
		
		return true;
	}

	//メッセージ取得.
	private	string	getMessage(mypageMessage.ELabels label)
	{
		// mypage labels are read from START_AUTO messages, while systemMessage labels use the
		// SYSTEM overload below.
		return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)label);
	}

	//フォーマットつきのメッセージ取得.
	private	string	getFormatMessage(mypageMessage.ELabels label, params object[] args)
	{
		return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)label, args);
	}

	//メッセージ取得.
	private	string	getFormatMessage(systemMessage.ELabels label, params object[] args)
	{
		return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM, (int)label, args);
	}
	
	//装備名の取得.
	private string getEquipmentName(ulong equipId)
	{
		return GameManager.getEquipName(equipId);
	}

	//装備説明文の取得.
	private string getEquipmentDescription(ulong equipId)
	{
		return GameManager.getEquipDescription(equipId);
	}
	//聖なる装備説明文の取得.
	private string getEquipmentDescription2(ulong equipId)
	{
		return GameManager.getEquipSacredDescription(equipId);
	}

	//=========================================================================
	//		ボタンの入力.
	//=========================================================================
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Input is accepted only in Select or while the popup is waiting. During the popup step_
		// is Descripsion, so the second condition is what allows input then.
		if(step_ == eStep.Select ||
		   descripsionStep_ == eDescripsionStep.Wait)
		{
			//技アイコンからの入力.
			if(pParam.iId_ == (int)eButtonUniqueId.Pub)
			{
				switch((eButtonLocalId)pParam.iLocalId_)
				{
					//「戻る」.
					case eButtonLocalId.Back:
					{
						//フラグを立てて.
						selectButton_ = eButtonLocalId.Back;

						// Every accepted button only records selectButton_ and plays the cancel
						// sound; update and isDescripsionEnd act on it later.
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					}
					return true;

					case eButtonLocalId.Descripsion:
					{
						//フラグを立てて.
						selectButton_ = eButtonLocalId.Descripsion;
						
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					}
					return true;
				}
			}
			//screenLayoutButtonからの入力 .
			else if( pParam.iId_ == (int)eButtonUniqueId.System )
			{
				switch( ( eButtonSystemLocalId )pParam.iLocalId_ )
				{
				case eButtonSystemLocalId.Back:
					//フラグを立てて.
					selectButton_ = eButtonLocalId.Back;
					
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					return true;
				}
			}
		}

		// Unhandled ids, and any input outside the accepting states, go to the base class.
		return base.sendButtonMessage(pParam);
	}

	//アイコンのコールバック.
	public override object messageCallback(object message,
	                                      object[] args)
	{
		if(message is UnitIcon.eMessage)
		{
			switch ((UnitIcon.eMessage)message)
			{
				//タップ.
				case UnitIcon.eMessage.OnTap:
				{
					// On bad arguments, break leaves the switch, and the message then reaches
					// base.messageCallback.
					if(Utility.typeCheck(args, typeof(uint)) == false)
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
						break;
					}
					
					uint uiTargetId = (uint)args[0];
					DebugLog.Print("OnTap ID(" + uiTargetId + ")", DebugLog.Category.ALL);

					// Taps are recorded only in Select, so a tap during the popup or the
					// animations is ignored apart from the log.
					if(step_ == eStep.Select)
					{
						//選択している装備.
						selectEquipNum_ = (int)uiTargetId;

						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					}
				}
				return null;

				//長押し.
				case UnitIcon.eMessage.OnLongPress:
				{
					if(Utility.typeCheck(args, typeof(uint)) == false)
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
						break;
					}
					
					uint uiTargetId = (uint)args[0];
					DebugLog.Print("OnLongPress ID(" + uiTargetId + ")", DebugLog.Category.ALL);

					// A long press only plays a sound; it does not change the selection.
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
				}
				return null;
			}
		}

		if(message is screenPub.eSendMessage)
		{
			switch((screenPub.eSendMessage)message)
			{
				//強制的に閉じる.
				case screenPub.eSendMessage.Close:
				{
					forceClose_ = true;
				}
				return null;

				//画面が閉じきったかどうか.
				case screenPub.eSendMessage.IsClose:
				{
					//成功.
					if(step_ == eStep.End)
					{
						return true;
					}
					
					//失敗.
					return false;
				}
			}
		}

		return base.messageCallback(message, args);
	}

	//=========================================================================
	//		解放.
	//=========================================================================
	public override void release()
	{
		// Depends on initialize having run, because isDestroyPanel_ is read below without a null
		// check.
		if(dataList_ != null)
		{
			dataList_.AllRelease(true);
			dataList_ = null;
		}
		
		//データは完全消去.
		if(equipDataList_ != null)
		{
			equipDataList_.Clear();
			equipDataList_ = null;
		}
		
		if(descripsionEquipIcon_ != null)
		{
			descripsionEquipIcon_.requestDead();
			ResourceManager.release(descripsionEquipIconId_);
			descripsionEquipIcon_ = null;
		}

		setManageObjectVisible((int)eUiObject.Main, false);
		
		// Only panels that initialize added are destroyed; panels that already existed are left in
		// place.
		if(isDestroyPanel_[0] == true)
		{
			UnityEngine.Object.Destroy(getManageGameObject((int)eUiObject.Fade).GetComponent<UIPanel>());
		}
		if(isDestroyPanel_[1] == true)
		{
			UnityEngine.Object.Destroy(getManageGameObject((int)eUiObject.Descripsion).GetComponent<UIPanel>());
		}
		if(isDestroyPanel_[2] == true)
		{
			UnityEngine.Object.Destroy(getManageGameObject((int)eUiObject.AnimPlate).GetComponent<UIPanel>());
		}

		base.release();
	}
}
