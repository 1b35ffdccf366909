/*
 * Runs the in-battle menu overlay. Other objects send messages to messageCallback, which only
 * record a requested category and a step; update then acts on them on the next frame by releasing
 * the current category child and building the new one. The shared state is the current and next
 * category pair plus step_. A category counts as live only once the Ready step copies next into
 * current, and that is what isStandby and isActive read. Opening also fills the stage title, party
 * icons and skill labels, while a timer in update animates the battle-progress digits and marker
 * between two anchor objects.
 */
using UnityEngine;

public class objectBattleMenu : Base2DObject
{
	/*-------------------------------------------------------------------------
    * 定数宣言
    */
	private const	float		c_NotFriendSkillAlpha	= 0.5f;
	/// <summary>
	/// Depth given to both filled icons in setupParty and placeholder icons in CreateEmptyIcon, so
	/// both kinds draw at the same layer.
	/// </summary>
	private const	int			c_CharaIconDepth		= 5;

	/*-------------------------------------------------------------------------
    * 列挙型
    */
	//メッセージ用
	public enum eReceiveMessage
	{
		/// <summary>
		/// Open, Close, CloseForce and ChangeCategory carry an eCategory argument; the argument
		/// shapes of the visibility messages are checked in messageCallback.
		/// </summary>
		Open,
		Close,
		CloseForce,
		ChangeCategory,
		SetVisibleProgress,
		SetVisibleProgressTimer,
		SetVisibleBack,
		SetVisibleClose
	}

	/// <summary>
	/// createCategory has no case for None or _Max, so switching to either only releases the
	/// current child and builds nothing.
	/// </summary>
	public enum eCategory
	{
		None,
		MenuTop,
		Setup,
		BattleHelp,
		Unit,
		Material,
		GiveUp,
		Continue,
		ContinueGiveUp,
		ContinueConfirm,	// コンティニュー確認

		RaidContinue,		// Raidフレンドコンティニュー

		_Max,
	}

	/// <summary>
	/// Ready commits the pending category on the next update and moves to Idle; Idle watches for
	/// ChangeCategory requests; Open and Close are set by messages and carried out by update.
	/// </summary>
	private enum eStep
	{
		None,
		Ready,
		Idle,
		Open,
		Close,

		_Max
	}
    /// <summary>
    /// Each value is an index into szUiObjectName as registered by setupManageObjects, so adding or
    /// reordering a value needs the same change in that table; the two currently line up entry for
    /// entry, 35 names before Max.
    /// </summary>
    public enum eUiObject
    {
        Bg,
		bg,
		Title,
        Stagebar,		// メニューバー
		Button_back,

        MenuTop,
        BattleHelp,
        Unit,
        Material,
        GiveUp,

		StageNum1,		// (n-)
		StageNum2,		// (-n)
		StageNumMax1,	// (n-)
		StageNumMax2,	// (-n)
		ProgressHoke,	// 進行度ホケ

        ChapterTitle,	// チャプター名
        StageTitle,		// ステージ名

        SkillName,			//リーダースキル
		FriendSkillName,	//フレンドスキル

		NoFriend,			//フレンド同行チェックボックス

        CharaIcon0,
        CharaIcon1,
        CharaIcon2,
        CharaIcon3,
        CharaIcon4,
        CharaIcon5,
        CharaIcon6,

		HokeStart,			//ホケ進行度アニメスタート
		HokeGoal,			//ホケ進行度アニメゴール
		SubLabel01,			//サポートアイテム
		SubLabel02,
		StageGuide1,		//ステージ説明文章
		StageGuide2,
        Button_close,

		RaidContinue,		// Raidフレンドコンティニュー

        Max,
    }

	/*-------------------------------------------------------------------------
    * メンバ変数の宣言
    */
	private eCategory			iCurrentCategory_;
	/// <summary>
	/// Category requested by messages; update compares it with iCurrentCategory_ and rebuilds the
	/// child when they differ.
	/// </summary>
	private eCategory			iNextCategory_;
	/// <summary>
	/// Starts at Ready, so the first update commits the initial category and settles in Idle.
	/// </summary>
	private eStep				step_;
	private GameScreen.ButtonLocalId selectButton_;
	/// <summary>
	/// Child object for the current category; it is null after releaseCategory and while the
	/// category is None.
	/// </summary>
	private Base2DObject		categoryObj_;

	/// <summary>
	/// Set after the first full setupParty run so that reopening the menu only re-shows the icon
	/// parents; _initialize clears it.
	/// </summary>
	private bool				bSetupParty_;

	/// <summary>
	/// Non-null only while the progress animation runs; it acts first as a wait timer, then as a 0
	/// to 1 interpolator.
	/// </summary>
	private UserValue			progressTimer_;
	/// <summary>
	/// True during the wait phase and false during the move phase of the progress animation.
	/// </summary>
	private bool				bProgressWaitTimer_;
	/// <summary>
	/// Length of the move phase, handed to setInterParam when the wait ends.
	/// </summary>
	private float				progressmoveTime_;

	/// <summary>
	/// Collects texture ids loaded for placeholder icons so that release can free them together.
	/// </summary>
	private ResourceIdContainer	resourceIdContainer_	= new ResourceIdContainer();

	/// <summary>
	/// Fetched once in initialize; used for CheckMovieEffect on close and, in raid mode, cast to
	/// GameBattleCockpitManager to toggle the black background.
	/// </summary>
	private GameCockpitManager	m_cockpitManager;

	//リソーステーブル
	private static readonly string[] szUiObjectName	= 
	{
		"Bg",
		"bg",
        "Title",
        "Stagebar",
		"Button_back_anchor",

        "UI_26_menutop",
        "UI_26_battlehelp",
        "UI_26_danin",
        "UI_26_sozai",
        "UI_26_give-up",

		"num_02",
		"num_01",
		"num_04",
		"num_03",
		"hoke",

        "Labelt_title_top",
        "Labelt_title_under",

		"dc_skill_01",
		"fr_skill_01",

		"nofriend_chk",			// フレンド同行チェックボックス
		"icon-fg_chk1",
		"icon-fg_chk2",
		"icon-fg_chk3",
		"icon-fg_chk4",
		"icon-fg_chk5",
		"subicon-fg_chk1",
		"subicon-fg_chk2",

		"hoke_start",			// ホケ進行度アニメスタート
		"hoke_goal",			// ホケ進行度アニメゴール
		"sub_Label_01",			// サポートアイテム
		"sub_Label_02",
		"stagebar-guide1",		//ステージ説明文章
		"stagebar-guide2",
        "Close-button",
		"UI_26_raid_dialog",
	};

	/// <summary>
	/// Maps party slot 0 to 6, the index into party.locations, to the parent object of that slot's
	/// icon.
	/// </summary>
	private static eUiObject[]	iconPos = 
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
	/// Indexed by a single digit 0 to 9 in setProgressNum; any other value falls outside the array.
	/// </summary>
	private static readonly string[] szNumberSpriteName = 
	{
		"font_0",
		"font_1",
		"font_2",
		"font_3",
		"font_4",
		"font_5",
		"font_6",
		"font_7",
		"font_8",
		"font_9",
	};

    /*-------------------------------------------------------------------------
    * 継承メソッド
    */
    public override void initialize()
	{
		base.initialize();

		//リソースの登録
		setupManageObjects(szUiObjectName);

		//自身の設定
		setActiveFlag(true);
		// Everything registered starts hidden; the Open and visibility messages turn individual
		// parts on.
		setManageObjectVisible(false);

		// Both categories start at None, which puts the menu in standby until an Open message
		// arrives.
		iCurrentCategory_	= eCategory.None;
		iNextCategory_		= iCurrentCategory_;
		step_				= eStep.Ready;
		progressTimer_		= null;

		// With iNextCategory_ at None this builds no child and leaves categoryObj_ null.
		createCategory();

		m_cockpitManager	= Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Cockpit ) as GameCockpitManager;
	}

	public override void _initialize()
	{
		base._initialize();

		// Only the party flag is reset here, so the next Open rebuilds labels and icons from fresh
		// party data.
		bSetupParty_ = false;
	}

	//カテゴリ処理
	private void createCategory()
	{
		// Builds the child for iNextCategory_, not the current category; callers run
		// releaseCategory first so the previous child is gone.
		switch(iNextCategory_)
		{
		case eCategory.MenuTop:
			categoryObj_ = new objectBattleMenuTop();
			addObject(categoryObj_, getManageGameObject((int)eUiObject.MenuTop));
			break;
		case eCategory.Setup:
			categoryObj_ = new objectBattleMenuSetUp(true);
			// Setup is the only category attached to an object found by name in the scene rather
			// than to one of this object's managed UI objects.
			addObject(categoryObj_, Utility.getGameObject(GameObject.Find("UI_setup_Root"),"UI_00_setup"));
			break;
		case eCategory.BattleHelp:
			categoryObj_ = new objectBattleMenuHelp();
			addObject(categoryObj_, getManageGameObject((int)eUiObject.BattleHelp));
			break;
		case eCategory.Unit:
			categoryObj_ = new objectBattleMenuUnit();
			addObject(categoryObj_, getManageGameObject((int)eUiObject.Unit));
			break;
		case eCategory.Material:
			categoryObj_ = new objectBattleMenuMaterial();
			addObject(categoryObj_, getManageGameObject((int)eUiObject.Material));
			break;
		case eCategory.GiveUp:
			// GiveUp, Continue, ContinueGiveUp and ContinueConfirm share one class and one parent
			// object and differ only by the mode passed in.
			categoryObj_ = new objectBattleMenuGiveUp(objectBattleMenuGiveUp.eCategory.GiveUp);
			addObject(categoryObj_, getManageGameObject((int)eUiObject.GiveUp));
			break;
		case eCategory.Continue:
			categoryObj_ = new objectBattleMenuGiveUp(objectBattleMenuGiveUp.eCategory.Continue);
			addObject(categoryObj_, getManageGameObject((int)eUiObject.GiveUp));
			break;
		case eCategory.ContinueGiveUp:
			categoryObj_ = new objectBattleMenuGiveUp(objectBattleMenuGiveUp.eCategory.ContinueGiveUp);
			addObject(categoryObj_, getManageGameObject((int)eUiObject.GiveUp));
			break;
		case eCategory.ContinueConfirm:
			categoryObj_ = new objectBattleMenuGiveUp(objectBattleMenuGiveUp.eCategory.ContinueConfirm);
			addObject(categoryObj_, getManageGameObject((int)eUiObject.GiveUp));
			break;
		case eCategory.RaidContinue:
			categoryObj_ = new objectBattleMenuRaidContinue();
			addObject(categoryObj_, getManageGameObject((int)eUiObject.RaidContinue));
			break;
		}
	}

	//カテゴリ開放処理
	private void releaseCategory()
	{
		// With no child this does nothing; clearing the field means a second call does not request
		// death again.
		if(categoryObj_ != null)
		{
			categoryObj_.requestDead();
			categoryObj_ = null;
		}
	}

	//ステージ名セット
	private void setupStageTitle()
	{
		// Raid play hides both title labels and reads no stage data.
		if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid ) {
			setManageObjectVisible( (int)eUiObject.ChapterTitle, false );
			setManageObjectVisible( (int)eUiObject.StageTitle, false );
		} else {
			//表示するか
			MessageManager msgMan = SystemManager.getMessageManager();
			GameScreen gameScreen = Game.Utility.s_gameScreen;
			INetReqQuests_decideQuest.SStageData stage = gameScreen.GetResponceNormalData().stageData;
			setManageObjectVisible( (int)eUiObject.ChapterTitle, true );
			setManageObjectVisible( (int)eUiObject.StageTitle, true );

			//ステージ名に反映される文字
			string chapterTitle = null;
			// The chapter line's format depends on the story type derived from quest_id; a type
			// not listed leaves chapterTitle null, and that null is written to the label as is.
			switch( Common.GlobalWork.GetStoryIDType(stage.quest_id) )
			{
			// Main and Sub use the same story-name lookup and differ only in the format entry;
			// Event and Side fetch their title from GameManager instead.
			case Common.GlobalWork.StoryIDType.Main:
				string mainTitle = msgMan.getMessageCode( EResourceMessage.STORY_NAME, Common.GlobalWork.ConvertQuestIdToStoryId(stage.quest_id) );
				chapterTitle = msgMan.getFormatMessage( EResourceMessage.BATTLE, 1, stage.story_chapter_no, mainTitle );
				break;

			case Common.GlobalWork.StoryIDType.Sub:
				string subTitle = msgMan.getMessageCode( EResourceMessage.STORY_NAME, Common.GlobalWork.ConvertQuestIdToStoryId(stage.quest_id) );
				chapterTitle = msgMan.getFormatMessage( EResourceMessage.BATTLE, 2, stage.story_chapter_no, subTitle );
				break;

			case Common.GlobalWork.StoryIDType.Event:
				string eventTitle = GameManager.getEventStoryTitle( Common.GlobalWork.ConvertQuestIdToStoryId(stage.quest_id) );
				chapterTitle = msgMan.getFormatMessage( EResourceMessage.BATTLE, 3, eventTitle );
				break;

			case Common.GlobalWork.StoryIDType.Side:
				string sideTitle = GameManager.getSideStoryName( Common.GlobalWork.ConvertQuestIdToStoryId(stage.quest_id) );
				chapterTitle = msgMan.getFormatMessage( EResourceMessage.BATTLE, 72, stage.story_chapter_no, sideTitle );
				break;
			}
			SetText( eUiObject.ChapterTitle, chapterTitle );
		
			//ステージ名
			string stageTitle = msgMan.getMessageCode( EResourceMessage.QUEST_NAME, stage.quest_id );
			SetText( eUiObject.StageTitle, stageTitle );
		}
	}

	//戦闘カウント表示・非表示
	private void setVisibleProgress( bool visible, bool bMenu )
	{
		// Hiding turns off only the stage bar; the digits and marker keep their last values.
		setManageObjectVisible( (int)eUiObject.Stagebar, visible );
		if ( visible )
		{
			Vector3 pos;
			// bMenu picks which of the two guide anchors the bar is moved to.
			if ( bMenu ) {
				pos = getManageGameObject( (int)eUiObject.StageGuide1 ).transform.localPosition;
			} else {
				pos = getManageGameObject( (int)eUiObject.StageGuide2 ).transform.localPosition;
			}
			getManageGameObject( (int)eUiObject.Stagebar ).transform.localPosition = pos;
		
			GameScreen gameScreen = Game.Utility.s_gameScreen;
			// The battle number is used zero-based: the digits show num+1 while the marker uses
			// num. Example: battle 0 of 3 shows 1 and 3, and the marker rate is 0/2, which places
			// it at HokeStart.
			int num		= gameScreen.GetEnemyBattleNo();
			int maxNum	= gameScreen.GetEnemyBattleMax();
			setProgressNum( num+1, maxNum );
			setProgressHokePosition( num, maxNum );
		}
	}

	//戦闘カウント表示数字
	private void setProgressNum( int num, int maxNum )
	{
		// A negative value leaves those digit objects untouched.
		if ( num>=0 )
		{
			// Entry i is written to StageNum1 + i, which relies on StageNum2 directly following
			// StageNum1 in eUiObject; StageNumMax1 and StageNumMax2 below work the same way.
			int[] numList = Utility.numberSplit( num, 2 );
			for ( int i=0; i<numList.Length; ++i )
			{
				setProgressNum( numList[i], getManageGameObject((int)eUiObject.StageNum1 + i) );
			}
		}

		if ( maxNum>=0 )
		{
			int[] maxNumList = Utility.numberSplit( maxNum, 2 );
			for ( int i=0; i<maxNumList.Length; ++i )
			{
				setProgressNum( maxNumList[i], getManageGameObject((int)eUiObject.StageNumMax1 + i) );
			}
		}
	}

	//表示数字セット
	private void setProgressNum( int num, GameObject obj )
	{
		// -1 hides the digit object; any other value must be 0 to 9 to index szNumberSpriteName.
		if ( num != -1 )
		{
			obj.SetActive( true );
			Utility.setSpriteNo( obj, szNumberSpriteName[num] );
		}
		else
		{
			obj.SetActive( false );
		}
	}
	
	//表示数字アニメセットアップ
	private void setupProgressTimer( float wait, float timer )
	{
		// A timer of zero or less does nothing, leaving on screen the values just set by
		// setVisibleProgress.
		if ( timer > 0.0f )
		{
			// The bar stays hidden during the wait phase; update shows it again when the wait
			// ends.
			setManageObjectVisible( (int)eUiObject.Stagebar, false );
			GameScreen gameScreen = Game.Utility.s_gameScreen;
			int num		= gameScreen.GetEnemyBattleNo();
			int maxNum	= gameScreen.GetEnemyBattleMax();
			progressmoveTime_	= timer;
			bProgressWaitTimer_	= true;
			progressTimer_		= new UserValue();
			progressTimer_.setTimer( wait );

			// Shows the previous battle, with the count lacking the +1 and the marker one step
			// back. Example: num 2 of 3 shows 2 and a rate of 1/2; the move phase then slides the
			// rate from 1/2 to 2/2, and the count ends at 3.
			setProgressNum( num, maxNum );
			setProgressHokePosition( num-1, maxNum );
		}
	}

	//戦闘カウントのホケ位置
	private void setProgressHokePosition( int num, int max, float offset = 0.0f )
	{
		setManageObjectVisible( (int)eUiObject.ProgressHoke, true );
		float rate = 0.0f;
		// With one battle or fewer the divisor would be zero or negative, so the marker stays at
		// HokeStart.
		if ( max > 1 )
		{
			// num+offset is a float, so this is float division. The rate is not clamped, so a num
			// of -1 with offset 0 places the marker before HokeStart.
			rate = (num+offset) / (max-1);
		}
		GameObject hoke = getManageGameObject( (int)eUiObject.ProgressHoke );
		Vector3 pos = hoke.transform.localPosition;
		Vector3 sPos = getManageGameObject( (int)eUiObject.HokeStart ).transform.localPosition;
		Vector3 gPos = getManageGameObject( (int)eUiObject.HokeGoal ).transform.localPosition;
		// Linear interpolation between the two anchor positions: rate 0 lands on HokeStart and
		// rate 1 on HokeGoal.
		pos = sPos + rate * (gPos - sPos);
		hoke.transform.localPosition = pos;
	}

	//戻るボタン
	private void setVisibleBack( bool visible )
	{
		setManageObjectVisible( (int)eUiObject.Button_back, visible );
	}

	//コックピット表示時に出す閉じるボタン
	private void setVisibleClose( bool visible )
	{
		setManageObjectVisible( (int)eUiObject.Button_close, visible );
	}

	//パーティアイコン
	private void setupParty()
	{
		// The seven icon parents are shown on every open, even when the rest of the method is
		// skipped below.
		for ( int i=0; i<7; ++i )
		{
			setManageObjectVisible( (int)iconPos[i], true );
		}

		// Labels and icons are built only once until _initialize resets the flag, so repeated
		// opens do not add icons again.
		if ( bSetupParty_ )
		{
			return;
		}

		MessageManager msgMan = SystemManager.getMessageManager();
		INetReqQuests_decideQuest.SParty party = Game.Utility.s_gameScreen.GetResponceNormalData().party;

		// SCを挟んだ不正防止のため、ここでも検査
		if ( party.leader_location == -1 )
		{
			// リーダーが存在しない
			SetText( eUiObject.SkillName, msgMan.getFormatMessage( EResourceMessage.BATTLE, 4, "!!ERROR!! " + "Leader does not exist" ) );
		}
		else
		{
			// リーダー発見。スキルセットアップ処理
			INetReqQuests_decideQuest.SLSkill leaderSkill = null;
			// The leader is found by matching each unit's location with leader_location, and
			// entries without unit data are skipped; if none match, the label gets an empty skill
			// text.
			foreach ( INetReqQuests_decideQuest.SPartyUnit partyunit in party.unitForms )
			{
				if ( partyunit.unit != null && partyunit.unit.location == party.leader_location )
				{
					leaderSkill = partyunit.leader_skill;
					break;
				}
			}

			if ( leaderSkill != null )
			{
				string slsString = msgMan.getMessageCode( EResourceMessage.LEADER_SKILL_DESCRIPTION, leaderSkill.leader_skill_id );
				SetText( eUiObject.SkillName, msgMan.getFormatMessage( EResourceMessage.BATTLE, 4, slsString ) );
			}
			else
			{
				SetText( eUiObject.SkillName, msgMan.getFormatMessage( EResourceMessage.BATTLE, 4, "" ) );
			}
		}

		setManageObjectVisible( (int)eUiObject.SkillName, true );

		// フレンドスキル設定
		if ( party.locations[4] != -1 )
		{
			// フレンドスキルあり
			INetReqQuests_decideQuest.SLSkill friendSkill = party.unitForms[party.locations[4]].leader_skill;

			// Slot 4 holds the friend, and locations[4] indexes unitForms; a friend without a
			// leader skill gets an empty skill text.
			if ( friendSkill != null )
			{
				string slsString = msgMan.getMessageCode( EResourceMessage.LEADER_SKILL_DESCRIPTION, friendSkill.leader_skill_id );
				SetText( eUiObject.FriendSkillName, msgMan.getFormatMessage( EResourceMessage.BATTLE, 5, slsString ) );
			}
			else
			{
				SetText( eUiObject.FriendSkillName, msgMan.getFormatMessage( EResourceMessage.BATTLE, 5, "" ) );
			}

            // 一緒に来たフレンドかどうかでチェックマーク表示を変更
			if ( party.is_bring_friend == true )
			{
				// ギルドから同行したフレンドなのでチェックマーク無し
                setManageObjectVisible( (int)eUiObject.NoFriend, false );
			}
			else
			{
                setManageObjectVisible( (int)eUiObject.NoFriend, true );
                // A friend that was not brought along is shown with the check box, and its skill
                // label is dimmed to c_NotFriendSkillAlpha.
                getManageGameObject( (int)eUiObject.FriendSkillName ).GetComponent<UIWidget>().alpha = c_NotFriendSkillAlpha;
			}
		}
		else
		{
			// With no friend, the label gets an error text through a different message resource
			// than the normal friend line uses.
			SetText( eUiObject.FriendSkillName, msgMan.getFormatMessage( EResourceMessage.START_AUTO, 162, "!!ERROR!! " + "Supporter does not exist" ) );
		}

		//サポート設定
		setManageObjectVisible( (int)eUiObject.FriendSkillName, true );
		// Slots 5 and 6 are support slots; each filled one gets its support-type label set and
		// shown, and an empty one leaves its label as it was.
		if ( party.locations[5] != -1 )
		{
			Common.GlobalWork.SupportType type = (Common.GlobalWork.SupportType)(party.unitForms[party.locations[5]].support_type);
			SetText( eUiObject.SubLabel01, msgMan.getMessage( EResourceMessage.SYSTEM, (int)Common.GlobalWork.GetSupportTypeMessageLabel(type) ) );
			setManageObjectVisible( (int)eUiObject.SubLabel01, true );
		}
		if ( party.locations[6] != -1 )
		{
			Common.GlobalWork.SupportType type = (Common.GlobalWork.SupportType)(party.unitForms[party.locations[6]].support_type);
			SetText( eUiObject.SubLabel02, msgMan.getMessage( EResourceMessage.SYSTEM, (int)Common.GlobalWork.GetSupportTypeMessageLabel(type) ) );
			setManageObjectVisible( (int)eUiObject.SubLabel02, true );
		}

		// Every slot gets an icon: empty slots (-1) get a placeholder from CreateEmptyIcon, and
		// filled ones get a UnitIcon parented to the matching iconPos object.
		for( int i = 0; i < 7; i++ )
		{
			int pos = party.locations[i];
			if( pos == -1 )
			{
				//置かれてないので空キャラ設定
				CreateEmptyIcon( i );
				continue;	
			}
			INetReqQuests_decideQuest.SPartyUnit unit = party.unitForms[pos];

			UnitIcon icon = new UnitIcon();
			GameObject parentObject = getManageGameObject( (int)iconPos[i] );

			icon.parentObject = parentObject;
			addObject( icon );

			GameResourceManager gameResourceMan = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Resource ) as GameResourceManager;
			// The face texture is looked up by the slot index i, cast straight to PartyCharaID,
			// rather than by the unit entry.
			uint textureID = gameResourceMan.GetCharaData(  Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)i ).faceIconId;
			icon.SetUnitData( unit, "", "" );
			icon.SetTexture( textureID );
			icon.setScale( UnitIcon.sizeNormal );
            icon.setDepthVal(c_CharaIconDepth);

            // リーダー、サポートチェック
            if (i == 5)
            {
                // Marks are chosen in this order: support slots 5 and 6, then the leader slot,
                // then slot 4 as Friend or Helper depending on is_bring_friend. A leader placed in
                // slot 4 therefore gets the Leader mark.
                icon.SetMark( DataList.eMarkType.Sub1 );
            }
            else if (i == 6)
            {
                icon.SetMark( DataList.eMarkType.Sub2 );
			}
			else if ( i == party.leader_location ) {
                icon.SetMark( DataList.eMarkType.Leader );
            } 
			else if ( i == 4 && party.is_bring_friend == true ) {
				// フレンド同行
				icon.SetMark( DataList.eMarkType.Friend );
			}
			else if ( i == 4 && party.is_bring_friend != true ) {
				// フレンド助っ人
				icon.SetMark( DataList.eMarkType.Helper );
			} else {
                icon.SetMark( DataList.eMarkType.None );
            }
		}
        
		bSetupParty_ = true;
	}

	private void SetText( eUiObject obj, string text )
	{
		// The target object must carry a UILabel; otherwise GetComponent yields null and the
		// assignment throws.
		getManageGameObject((int)obj).GetComponent<UILabel>().text = text;
	}

	//更新
	public override void update()
	{
		base.update();

		// The progress animation runs before the step machine each frame, whatever the menu's step
		// is.
		if ( progressTimer_ != null )
		{
			progressTimer_.update();
			if ( bProgressWaitTimer_ )
			{
				// When the wait ends, the same timer is reused as a 0 to 1 interpolation over
				// progressmoveTime_, and the bar is shown.
				if ( progressTimer_.isEnd() )
				{
					bProgressWaitTimer_ = false;
					progressTimer_.setInterParam( 0.0f, 1.0f, progressmoveTime_ );
					setManageObjectVisible( (int)eUiObject.Stagebar, true );
				}
			}
			else
			{

				GameScreen gameScreen = Game.Utility.s_gameScreen;
				int num		= gameScreen.GetEnemyBattleNo();
				int maxNum	= gameScreen.GetEnemyBattleMax();
				progressTimer_.update();
				// At the end the timer is dropped and the final values are shown, with count num+1
				// and the marker at num, matching setVisibleProgress.
				if ( progressTimer_.isEnd() )
				{
					progressTimer_ = null;
					setProgressNum( num+1, maxNum );
					setProgressHokePosition( num, maxNum );
				}
				else
				{
					// The interpolated 0 to 1 value is added to num-1, so the marker slides from
					// the previous battle's spot to the current one.
					float offset = progressTimer_.get();

					setProgressNum( num, maxNum );
					setProgressHokePosition( num-1, maxNum, offset );
				}
			}
		}

		GameCockpitManager t_cockpit = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Cockpit ) as GameCockpitManager;

		switch(step_)
		{
		case eStep.Ready:
			// Commits the pending category; after a Close this makes the current category None,
			// which isStandby reports.
			iCurrentCategory_	= iNextCategory_;
			step_	= eStep.Idle;
			break;
		case eStep.Idle:
			// ChangeCategory only writes iNextCategory_, so the swap happens here; going back to
			// Ready lets the next frame commit it.
			if(iNextCategory_ != iCurrentCategory_)
			{
				releaseCategory();
				createCategory();
				step_ = eStep.Ready;
			}
			break;
		case eStep.Open:
			// Acts only when the requested category differs from the current one; opening the
			// category that is already current leaves step_ at Open.
			if(iNextCategory_ != iCurrentCategory_)
			{
				if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid )
				{
					setManageObjectVisible( (int)eUiObject.Bg, false );
					setManageObjectVisible( (int)eUiObject.bg, false );
					setManageObjectVisible( (int)eUiObject.Title, false );
					( m_cockpitManager as GameBattleCockpitManager ).VisibleRaidBlackBg( true );
				}
				else
				{
					setManageObjectVisible( (int)eUiObject.Bg, true );
					setManageObjectVisible( (int)eUiObject.bg, true );
					// Casting to float makes this a fractional alpha; with integer division the
					// value would be 0.
					Utility.setAlphaGameObject( getManageGameObject( (int)eUiObject.bg ), (0xDC/(float)0xFF) );
					setManageObjectVisible( (int)eUiObject.Title, true );
				}
				// Titles and party are filled before the new category child is created.
				setupStageTitle();
				setupParty();
				releaseCategory();
				createCategory();
				step_ = eStep.Ready;

				//戦闘メニュー出したらコックピットを元に戻す処理
				if ( t_cockpit != null ) {
					// The cockpit is switched only when it reports being set up; Close below
					// switches it back to NORMAL under the same check.
					if ( t_cockpit.isSetup == true ) {
						t_cockpit.ChangeCockpitMode( CockpitMode.MENU );
					}
				}
			}
			break;
		case eStep.Close:
			// The child is released first, then the shared frame and the category parents listed
			// here are hidden.
			releaseCategory();
			setManageObjectVisible( (int)eUiObject.Bg, false );
			setManageObjectVisible( (int)eUiObject.bg, false );
			setManageObjectVisible( (int)eUiObject.Title, false );
			setManageObjectVisible( (int)eUiObject.Stagebar, false );
			setManageObjectVisible( (int)eUiObject.Button_back, false );
			setManageObjectVisible( (int)eUiObject.MenuTop, false );
			setManageObjectVisible( (int)eUiObject.BattleHelp, false );
			setManageObjectVisible( (int)eUiObject.Unit, false );
			setManageObjectVisible( (int)eUiObject.Material, false );
			setManageObjectVisible( (int)eUiObject.Button_close, false );
			if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid )
			{
				( m_cockpitManager as GameBattleCockpitManager ).VisibleRaidBlackBg( false );
			}
			// Resetting to None and Ready makes the next update commit None, which puts the menu
			// back in standby.
			iNextCategory_	= eCategory.None;
			step_			= eStep.Ready;

			//戦闘メニュー閉じた時にコックピットを元に戻す処理
			if ( t_cockpit != null ) {
				if ( t_cockpit.isSetup == true ) {
					t_cockpit.ChangeCockpitMode( CockpitMode.NORMAL );
				}
			}
			break;
		}
	}

	//破棄
	public override void release()
	{
		//リソース自身関連の解放
		setActiveFlag(false);

		//リソースの解放
		resourceIdContainer_.ReleaseResourceAll();

		// Base release runs last, after this object's active flag and the placeholder textures
		// have been dealt with.
		base.release();
	}

	//メッセージ処理
	public override object messageCallback(object message, object[] args)
	{
		// Messages only record requests; the visible change happens in the next update.
		switch((eReceiveMessage)message)
		{
			//オープンメッセージ
		case eReceiveMessage.Open:
			if (!Utility.typeCheck(args, new System.Type[]{typeof(eCategory)}))
			{
				DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				break;
			}
			iNextCategory_	= (eCategory)args[0];
			step_			= eStep.Open;
			break;
		case eReceiveMessage.ChangeCategory:
			if (!Utility.typeCheck(args, new System.Type[]{typeof(eCategory)}))
			{
				DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				break;
			}
			// Only the target changes here, so the switch takes effect from the Idle step; Open
			// also sets step_.
			iNextCategory_ = (eCategory)args[0];
			break;
			//クローズメッセージ
		case eReceiveMessage.Close:
			if (!Utility.typeCheck(args, new System.Type[]{typeof(eCategory)}))
			{
				DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				break;
			}
			// While Setup is current, Close is passed to the children as RequestDead instead of
			// closing the menu; CloseForce below has no such exception.
			if( iCurrentCategory_ == eCategory.Setup )
			{
				sendMessageObjectChildren( objectBattleMenuSetUp.eReceiveMessage.RequestDead );
			}
			else
			{
				iNextCategory_	= (eCategory)args[0];
				// CheckMovieEffect runs when the close is requested, before update carries out the
				// Close step.
				m_cockpitManager.CheckMovieEffect();
				step_			= eStep.Close;
			}
			break;
			//強制クローズメッセージ
		case eReceiveMessage.CloseForce:
			if (!Utility.typeCheck(args, new System.Type[]{typeof(eCategory)}))
			{
				DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				break;
			}
			iNextCategory_	= (eCategory)args[0];
			m_cockpitManager.CheckMovieEffect();
			step_			= eStep.Close;
			break;

		//進行読度表示
		case eReceiveMessage.SetVisibleProgress:
			// args is indexed directly: entry 0 is the visibility flag and entry 1 is bMenu.
			if (!Utility.typeCheck(args[0], typeof(bool), false))
			{
				DebugLog.PrintError("argument 0 error", DebugLog.Category.ALL);
				break;
			}
			if (!Utility.typeCheck(args[1], typeof(bool), false))
			{
				DebugLog.PrintError("argument 1 error", DebugLog.Category.ALL);
				break;
			}
			setVisibleProgress( (bool)args[0], (bool)args[1] );
			break;
		//進行読度表示次の戦闘をちょっと待って表示
		case eReceiveMessage.SetVisibleProgressTimer:
			// The arguments are, in order, the wait time, the move time and bMenu.
			if (!Utility.typeCheck(args[0], typeof(float), false))
			{
				DebugLog.PrintError("argument 0 error", DebugLog.Category.ALL);
				break;
			}
			if (!Utility.typeCheck(args[1], typeof(float), false))
			{
				DebugLog.PrintError("argument 1 error", DebugLog.Category.ALL);
				break;
			}
			if (!Utility.typeCheck(args[2], typeof(bool), false))
			{
				DebugLog.PrintError("argument 2 error", DebugLog.Category.ALL);
				break;
			}
			// Order matters: setVisibleProgress places the bar and writes final values, then
			// setupProgressTimer hides the bar and rewinds the values for the animation. With a
			// move time of 0 or less, the final values stay.
			setVisibleProgress(true, (bool)args[2]);
			setupProgressTimer( (float)args[0], (float)args[1] );
			break;

		case eReceiveMessage.SetVisibleBack:
			if (!Utility.typeCheck(args, new System.Type[]{typeof(bool)}))
			{
				DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				break;
			}
			setVisibleBack((bool)args[0]);
			break;
			
		case eReceiveMessage.SetVisibleClose:
			if (!Utility.typeCheck(args, new System.Type[]{typeof(bool)}))
			{
				DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				break;
			}
			setVisibleClose((bool)args[0]);
			break;
		}

        // Every message returns null.
        return null;
	}

	public bool isStandby()
	{
		// True before the first Open and once a Close has gone through update; it changes one
		// frame after the message, because Ready commits the category.
		return iCurrentCategory_ == eCategory.None;
	}

	public bool isActive()
	{
		return !isStandby();
	}

	public bool isStepIdle()
	{
		// Idle is reached one update after a category commits, so this is false on the frames
		// handling Open, Close or a pending commit.
		return step_ == eStep.Idle;
	}

	/*--------------------------------------------------------------------------
    * アイコンを作る
    */
    //空キャラアイコンを作る
    private UnitIcon CreateEmptyIcon(int location)
    {
        // Builds a placeholder icon with empty texts, zero rarity, no append and the Empty
        // category.
        UnitIcon icon = new UnitIcon();
        icon.SetUpperText("");
        icon.SetUnderText("");
        icon.SetUpperTextCount(0);
        icon.SetUnderTextCount(0);
        icon.SetRarity(0);
        icon.SetAppend(DataList.eAppendType.None);
        icon.SetCategory(DataList.eCategory.Empty);

        //親のはっつけ、管理者への登録
        GameObject parentObject = getManageGameObject((int)iconPos[location]);
        icon.parentObject = parentObject;
        addObject(icon);

        //テクスチャー指定
        string path = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, 0);
        // The texture id is kept in resourceIdContainer_, so release frees each placeholder
        // texture loaded here.
        uint texture = resourceIdContainer_.Add(ResourceManager.requestLoadCache(path, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE));
        icon.SetTexture(texture);
        icon.setScale(UnitIcon.sizeNormal);
        icon.setDepthVal(c_CharaIconDepth);

        return icon;
    }

}
