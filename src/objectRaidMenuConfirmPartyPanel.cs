/*
 * Builds one party's confirmation panel for a raid menu. It pulls player data, the deck at this
 * panel's party index, the supporter, the unit list and the equipment dictionary from the owning
 * screen through sendMessageScreen, then turns them into labels and seven unit icons. GetPartyList
 * assembles a PartyData with slots 0–3 for own members, slot 4 for the supporter and slots 5–6 for
 * sub units, and sets the cost-over flag and deck number as side effects. setupParty then fills
 * the skill, cost and party labels and creates one icon per slot, either empty or filled.
 * initialize must run first because it creates the managed objects and fetches equipList_, which
 * setupParty's equipment lookup reads. Textures loaded for the icons are held in
 * resourceIdContainer_ until release.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectRaidMenuConfirmPartyPanel : Base2DObject
{
	//定数
	private const float NOT_FRIEND_SKILL_ALPHA = 0.5f;

	//外から入れられるもの
	int	partyId_;	//自分が何番目のパーティかわかるように
	/// <summary>
	/// Set by GetPartyList, so it reflects the party only after setupParty has run; true when the
	/// summed cost is above the player's cost limit.
	/// </summary>
	public bool isCostOver{ get{ return isCostOver_; } }
	bool	isCostOver_;//コストオーバーしたか
	/// <summary>
	/// Copied from the deck's deck_no each time GetPartyList runs.
	/// </summary>
	public int	deckNo{ get{ return deckNo_; } }
	int deckNo_;
	/// <summary>
	/// Slot layout used throughout: 0–3 are own members, 4 is the supporter (SUPPORTER_PLACE), 5
	/// and 6 are the subs, 7 slots in all (NUM_CHARA).
	/// </summary>
	public static int NUM_MY_CHARA{ get{ return 4; } }
	public static int NUM_FRIEND_CHARA{ get{ return 1; } }
	public static int NUM_CHARA{ get{ return 7; } }
	public static int SUPPORTER_PLACE{ get{ return 4; } }
	public static int NUM_ITEM{ get{ return 5; } }
	public static int CHARA_ICON_DEPTH{ get{ return 20; } }
	public static int NUM_SUB_CHARA{ get{ return 2; } }//サブキャラ数
	public static int SUB_PLACE_NO1{ get{ return 5; } }//サブキャラ１の場所番号
	public static int SUB_PLACE_NO2{ get{ return 6; } }//サブキャラ２の場所番号

	/// <summary>
	/// Collects every texture id requested for icons, including those from repeated setupParty
	/// calls, so release can free them together.
	/// </summary>
	private ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();
	UnitIcon[] unitIconList_;//ユニットアイコンリスト

	//呼び出し側で一時スコープで使ってもらっていいオブジェクト
	static readonly string[] szUiObjectName = new string[]
	{
		"dcskill-expla_chk",
		"frskill-expla_chk",
		"cost_chk",
		"cost-pt_chk",
		"party_chk",
		"party-nb_chk",
		"nofriend_chk",
		"nofriend-telop_chk",

		"chara1",
		"chara2",
		"chara3",
		"chara4",
		"chara5",
		"chara6",
		"chara7",

		"support1-expla_chk",
		"support2-expla_chk"
	};
	/// <summary>
	/// Values double as indexes into szUiObjectName, so both lists must keep the same order;
	/// SubLabel01 is 15 and SubLabel02 is 16, the raw numbers setupParty passes to
	/// setManageObjectVisible.
	/// </summary>
	enum eUiObject
	{
		SkillText= 0,
		FriendSkillText,
		PartyCostText,
		PartyCost,
		PartyIdText,
		PartyId,
		NoFriend,
		NoFriendSkillText,

		CharaIcon0,
		CharaIcon1,
		CharaIcon2,
		CharaIcon3,
		CharaIcon4,
		CharaIcon5,
		CharaIcon6,

		SubLabel01,
		SubLabel02,

		Max
	}
	/// <summary>
	/// Maps slot index 0–6 to the managed object that parents that slot's icon; its length has to
	/// cover NUM_CHARA.
	/// </summary>
	static eUiObject[]	iconPos = 
	{
		eUiObject.CharaIcon0,
		eUiObject.CharaIcon1,
		eUiObject.CharaIcon2,
		eUiObject.CharaIcon3,
		eUiObject.CharaIcon4,
		eUiObject.CharaIcon5,
		eUiObject.CharaIcon6
	};

	/// <summary>
	/// Equipment keyed by equip sequence id, fetched in initialize; getSEquip indexes it directly.
	/// </summary>
	Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> equipList_;
	/// <summary>
	/// Total party count, shown as the second number in the party label next to partyId_+1.
	/// </summary>
	int NUM_PARTY;
	//コンストラクタ
	public objectRaidMenuConfirmPartyPanel( GameObject original, int partyId, int numParty )
	{
		partyId_ = partyId;
		NUM_PARTY = numParty;
		setRootGameObject( original );
		// The name is suffixed with the party index so each party panel is registered under its
		// own name.
		setUsedGameObjectName( original.name, "partyList_" + partyId_ );
	}

	//初期化
	public override void initialize()
	{
		MessageManager	mesMan = SystemManager.getMessageManager();
		
		base.initialize();
		//ゲームオブジェクトの生成
		setupManageObjects( szUiObjectName );

		// Must be fetched before setupParty runs below, because its equipment lookups read this
		// dictionary.
		equipList_ = sendMessageScreen( screenMyPage.eReceiveMessage.GetEquipmentList ) as Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>;	//装備リストを渡す

		SetText( eUiObject.PartyCostText, mesMan.getMessage( EResourceMessage.START_AUTO , 163 ) );
		SetText( eUiObject.PartyIdText, mesMan.getMessage( EResourceMessage.START_AUTO , 165 ) );
		//パーティセットアップ
		setupParty();
	}

	public override void _initialize()
	{
		base._initialize();
	}

	//ボタン
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		return base.sendButtonMessage( pParam );

	}

	//更新
	public override void update()
	{
		base.update();
	}

	//メッセージ
	public override object messageCallback( object message , object[] args )
	{
		return base.messageCallback( message , args );
	}


	//リリース
	public override void release()
	{
		resourceIdContainer_.ReleaseResourceAll();
	}

	//------------------------------------

	//セットアップ
	public void setupParty()
	{
		// Lets setupParty run again: previous icons are asked to die and the array is dropped
		// before new ones are made; null entries are skipped.
		if( unitIconList_ != null)
		{
			foreach( UnitIcon unit in unitIconList_ )
			{
				if( unit == null )
				{
					continue;
				}
				unit.requestDead();
			}
			unitIconList_ = null;
		}

		MessageManager	mesMan = SystemManager.getMessageManager();
		// Also updates isCostOver_ and deckNo_, and the cost colouring below depends on that flag.
		PartyData partyData = GetPartyList();

		
		if (partyData.leader != null) {
			SetText (eUiObject.SkillText, mesMan.getFormatMessage( EResourceMessage.START_AUTO , 161 , GameManager.getLeaderSkillDescription( partyData.leader.leader_skill_id )));
		} else {
			SetText(eUiObject.SkillText, "!!ERROR!! Leader does not exist");
		}

		if (partyData.supporter != null) {
			SetText (eUiObject.FriendSkillText, mesMan.getFormatMessage( EResourceMessage.START_AUTO , 162 , GameManager.getLeaderSkillDescription( partyData.supporter.leader_unit_data.leader_skill_id )));
			// A nonzero is_friend shows the friend skill fully opaque with the no-friend marker
			// hidden; zero shows the marker, fades the skill text to NOT_FRIEND_SKILL_ALPHA and
			// fills the marker's label.
			if (partyData.supporter.is_friend != 0) {
			// フレンド識別
			getManageGameObject ((int)eUiObject.NoFriend).SetActive (false);
			getManageGameObject ((int)eUiObject.FriendSkillText).GetComponent<UIWidget>().alpha = 1.0f;
			} else {
			// 支援識別
			getManageGameObject ((int)eUiObject.NoFriend).SetActive (true);
			getManageGameObject ((int)eUiObject.FriendSkillText).GetComponent<UIWidget>().alpha = NOT_FRIEND_SKILL_ALPHA;	// アルファ値

			// 支援キャラクター識別文字設定
			SetText (eUiObject.NoFriendSkillText, mesMan.getFormatMessage( EResourceMessage.START_AUTO , 167));	
			}
		} else {
			SetText(eUiObject.FriendSkillText, "!!ERROR!! Supporter does not exist");
		}
		//サブが表示出来るかチェック
		if( partyData.unitList[5] != null ){//５番目は必ず入っている（サブ１）
			INetReqMypages_getAsyncMypageData.SUnit unit = partyData.unitList[5].unit;
			if( unit == null ){
				setManageObjectVisible ( 15, false );
			}else{
				Common.GlobalWork.SupportType supportType = ( Common.GlobalWork.SupportType )unit.support_type;
				SetText ( eUiObject.SubLabel01, mesMan.getMessage( EResourceMessage.SYSTEM, (int)Common.GlobalWork.GetSupportTypeMessageLabel( supportType )));
				setManageObjectVisible ( 15, true );
			}
		}
		// Same handling for slot 6, using SubLabel02, which is 16.
		if( partyData.unitList[6] != null ){//６番目は必ず入っている（サブ２）
			INetReqMypages_getAsyncMypageData.SUnit unit = partyData.unitList[6].unit;
			if( unit == null ){
				setManageObjectVisible ( 16, false );
			}else{
				Common.GlobalWork.SupportType supportType = ( Common.GlobalWork.SupportType )unit.support_type;
				SetText ( eUiObject.SubLabel02, mesMan.getMessage( EResourceMessage.SYSTEM, (int)Common.GlobalWork.GetSupportTypeMessageLabel( supportType )));
				setManageObjectVisible ( 16, true );
			}
		}

		string cost = partyData.cost.ToString();

		// The cost is wrapped in colour tags, red when over the limit and another colour
		// otherwise; [-] closes the tag.
		if (isCostOver_) {
			cost = "[ff0000]" + cost + "[-]";
		} else {
			cost = "[320000]" + cost + "[-]";
		}

		SetText(eUiObject.PartyCost, mesMan.getFormatMessage( EResourceMessage.START_AUTO , 164 , cost , partyData.costMax ));
		SetText(eUiObject.PartyId, mesMan.getFormatMessage( EResourceMessage.START_AUTO , 164 , partyId_+1 , NUM_PARTY ));

		// Slots without a unit get a placeholder from CreateEmptyIcon; filled slots get their
		// callback data for long presses, the unit image texture, an equipment count, a mark and a
		// boost.
		unitIconList_ = new UnitIcon[NUM_CHARA];
		for (int i = 0; i < NUM_CHARA; i++) {
			INetReqMypages_getAsyncMypageData.SUnit unit = partyData.unitList[i].unit;
			if( unit == null )
			{
				unitIconList_[i] = CreateEmptyIcon(i);
				continue;
			}
			UnitIcon unitIcon = new UnitIcon();
			unitIcon.SetLongPressCallback(new object[]{partyData.unitList[i]});
			GameObject obj = getManageGameObject((int)iconPos[i]);
			unitIcon.parentObject = obj;
			addObject(unitIcon, string.Empty);
			unitIconList_[i] = unitIcon;

			string path = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, unit.image_no);
			uint textureId = resourceIdContainer_.Add(
				ResourceManager.requestLoadCache(
				path,
				EResourceDataType.TEXTURE,
				EResourceLocation.OVER_RIDE,
				false
				));
			unitIcon.SetUnitData( unit , string.Empty, string.Empty, true );
			unitIcon.SetTexture(textureId);
			unitIcon.setScale( UnitIcon.sizeNormal );
			unitIcon.setDepthVal(CHARA_ICON_DEPTH);
			// The supporter's equipment count comes from its own equip_list; other slots look
			// theirs up in the deck, and SetEquip is skipped when the unit has no deck entry.
			if( i == SUPPORTER_PLACE )//サポーター
			{
				unitIcon.SetEquip( partyData.supporter.equip_list.Length ); //レンタ
			}
			else
			{
				//装備リストからlength算出
				INetReqMypages_getAsyncMypageData.SEquip[] equipList = getSEquip( partyData , unit.unit_seq_id );
				if( equipList != null )
				{
				unitIcon.SetEquip( equipList.Length ); //レンタ
				}
			}
			// The checks run in this order, so sub slots get sub marks even if leader_location
			// points at them, and a leader mark takes precedence over the supporter marks at slot
			// 4.
			if( i == SUB_PLACE_NO1 )//サブ１
			{
				unitIcon.SetMark( DataList.eMarkType.Sub1 );
			}
			else
			if( i == SUB_PLACE_NO2 )//サブ２
			{
				unitIcon.SetMark( DataList.eMarkType.Sub2 );
			}
			else
			if( i == partyData.deck.leader_location )//リーダー
			{
				unitIcon.SetMark( DataList.eMarkType.Leader );
			}
			else
			if( i == SUPPORTER_PLACE && partyData.supporter.is_friend != 0)//フレンド支援
			{
				unitIcon.SetMark( DataList.eMarkType.Friend );
			}
			else
			if( i == SUPPORTER_PLACE && partyData.supporter.is_friend == 0)//ランダム支援
			{
				unitIcon.SetMark( DataList.eMarkType.Helper );
			}
			else
			{
				unitIcon.SetMark( DataList.eMarkType.None );
			}

			switch( i )
			{
			// Slot 4 reads the supporter's leader unit id, the same unit GetPartyList placed in
			// that slot.
			case 4:	unitIcon.SetBoost( partyData.supporter.leader_unit_data.unit_id );	break;
			default:				unitIcon.SetBoost( unit.unit_id );	break;
			}
		}
	}
	/// <summary>
	/// Two-step lookup: it finds the first deck entry at the given location to get its unit
	/// sequence id, then the first unit in unitList with that id; -1 marks that no entry was found,
	/// and null is returned when either step finds nothing.
	/// </summary>
	private INetReqMypages_getAsyncMypageData.SUnit GetUnit( List<INetReqMypages_getAsyncMypageData.SUnit> unitList , List<INetReqMypages_getSyncMypageData.SParty> partyDeckList, int location )
	{
		long unitId = -1;
		//location指定のユニットid
		foreach( INetReqMypages_getSyncMypageData.SParty party in partyDeckList )
		{
			if( party.location == location )
			{
				unitId = party.unit_seq_id;
				break;
			}
		}
		//ユニットidからユニットデータを取得
		if( unitId != -1 )
		{
			foreach( INetReqMypages_getAsyncMypageData.SUnit unit in unitList )
			{
				if( unit.unit_seq_id == unitId )
				{
					return unit;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Collects the equipment of the deck entry whose unit_seq_id matches, skipping equip ids of -1
	/// as empty; returns an empty array when that entry has none, and null when the party is null,
	/// the id is -1 or no entry matches.
	/// </summary>
	private INetReqMypages_getAsyncMypageData.SEquip[] getSEquip( PartyData partyData , long unit_seq_id )
	{
		if( partyData ==null || unit_seq_id == -1 ){
			return null;
		}

		List<INetReqMypages_getAsyncMypageData.SEquip> list = new List<INetReqMypages_getAsyncMypageData.SEquip>();
		for( int i = 0 ; i < partyData.deck.partyList.Count ; i++ )
		{
			if( partyData.deck.partyList[i].unit_seq_id == unit_seq_id )
			{
				for( int j = 0 ; j < partyData.deck.partyList[i].equip_seq_id.Length ; j++ ){
					if( partyData.deck.partyList[i].equip_seq_id[j] != -1 ){
						list.Add( equipList_[ partyData.deck.partyList[i].equip_seq_id[j] ] );
					}
				}
				return list.ToArray();
			}
		}
		return null;
	}
	/// <summary>
	/// unitList is indexed by panel slot rather than deck location, and cost leaves out the
	/// supporter.
	/// </summary>
	private class PartyData
	{
		public INetReqMypages_getAsyncMypageData.SUnit leader;
		public objectRaidMenuConfirm.UnitIconCallbackData[] unitList;
		public INetReqMypages_getSyncMypageData.SPartyDeck deck;
		public INetReqMypages_getAsyncMypageData.SSupporter supporter;
		public int cost;
		public int costMax;
	}
	private PartyData GetPartyList()
	{
		INetReqMypages_getSyncMypageData.SPlayerData playerData = sendMessageScreen( screenMyPage.eReceiveMessage.GetPlayerData ) as INetReqMypages_getSyncMypageData.SPlayerData;
		PartyData partyData = new PartyData();
		// partyId_ selects which deck from the screen's list this panel shows.
		partyData.deck = (sendMessageScreen(screenMyPage.eReceiveMessage.GetPartyDeckList) as List<INetReqMypages_getSyncMypageData.SPartyDeck>)[partyId_];
		partyData.supporter = sendMessageScreen( screenRaidMenu.eReceiveMessage.GetSupporter ) as INetReqMypages_getAsyncMypageData.SSupporter;
		//リクエストをかけたユニットリスト
		List<INetReqMypages_getAsyncMypageData.SUnit>	unitList	= sendMessageScreen( screenMyPage.eReceiveMessage.GetUnitList ) as List<INetReqMypages_getAsyncMypageData.SUnit>;
		partyData.cost = 0;
		//UnitIcon用のデータを作成
		partyData.unitList = new objectRaidMenuConfirm.UnitIconCallbackData[NUM_CHARA];
		for (int i = 0; i < NUM_CHARA; i++) {
			if( i == SUPPORTER_PLACE )//サポート
			{
				partyData.unitList[SUPPORTER_PLACE] = new objectRaidMenuConfirm.UnitIconCallbackData();
				partyData.unitList[SUPPORTER_PLACE].unit = partyData.supporter.leader_unit_data;
				partyData.unitList[SUPPORTER_PLACE].isOwn = false;
			}else{
				// Deck locations are shifted by one because panel slot 4 is the supporter: slot 5
				// reads deck location 4 + 5 - 5 = 4, and slot 6 reads 4 + 6 - 5 = 5.
				if( i == SUB_PLACE_NO1 || i == SUB_PLACE_NO2 ){//サブ
					//サポート分ずらっている
					INetReqMypages_getAsyncMypageData.SUnit tUnit = GetUnit( unitList , partyData.deck.partyList , SUPPORTER_PLACE + i - SUB_PLACE_NO1);
					partyData.unitList[i] = new objectRaidMenuConfirm.UnitIconCallbackData();
					partyData.unitList[i].unit = tUnit;
					partyData.unitList[i].isOwn = true;
				}else{//メンバー
					INetReqMypages_getAsyncMypageData.SUnit unit = GetUnit( unitList, partyData.deck.partyList, i );
					partyData.unitList[i] = new objectRaidMenuConfirm.UnitIconCallbackData();
					partyData.unitList[i].unit = unit;
					partyData.unitList[i].isOwn = true;
				}
				// The supporter branch never reaches this sum, so its cost is not counted; empty
				// slots add nothing.
				if( partyData.unitList[i].unit != null )
				{
					partyData.cost += partyData.unitList[i].unit.cost;
				}
			}
		}
		
		// leader_location is used directly as a panel slot index.
		partyData.leader = partyData.unitList[partyData.deck.leader_location].unit;
		partyData.costMax = playerData.cost;
		deckNo_ = partyData.deck.deck_no;
		//コストオーバー
		if (partyData.cost > partyData.costMax) 
		{
			// A cost equal to the limit does not count as over; for example, cost 40 with costMax
			// 40 leaves the flag false.
			isCostOver_ = true;
		}
		else
		{
			isCostOver_ = false;
		}
		return partyData;
	}

	//テキストの設定
	private void SetText(eUiObject obj, string text)
	{
		// Writes to the UILabel component on the managed object for that enum value.
		getManageGameObject((int)obj).GetComponent<UILabel>().text = text;
	}
	
	//未所属、空白
	private UnitIcon CreateEmptyIcon(int location )
	{
		// Builds a blank icon with no text, rarity 0 and the Empty category, with image number 0
		// as its texture, and places it under the slot's parent the same way a filled icon is
		// placed.
		UnitIcon unitIcon = new UnitIcon();
		unitIcon.SetUpperText(string.Empty);
		unitIcon.SetUnderText(string.Empty);
		unitIcon.SetUpperTextCount(0);
		unitIcon.SetUnderTextCount(0);
		unitIcon.SetRarity(0);
		unitIcon.SetAppend(DataList.eAppendType.None);
		unitIcon.SetCategory(DataList.eCategory.Empty, false);
		GameObject obj = getManageGameObject((int)iconPos[location]);
		unitIcon.parentObject = obj;
		addObject(unitIcon, string.Empty);
		string path = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, 0);
		uint textureId = resourceIdContainer_.Add(
			ResourceManager.requestLoadCache(
			path,
			EResourceDataType.TEXTURE,
			EResourceLocation.OVER_RIDE,
			false
			));
		unitIcon.SetTexture(textureId);
		unitIcon.setScale( UnitIcon.sizeNormal );
		unitIcon.setDepthVal(CHARA_ICON_DEPTH);
		return unitIcon;
	}
}
