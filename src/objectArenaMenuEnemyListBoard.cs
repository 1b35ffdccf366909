/*
 * Builds and drives one row of the arena opponent list: one board per opponent, placed by its
 * LocalId and filled from that opponent's network data. initialize asks the screen whether ranking
 * mode is on, binds the named child objects, builds slide animations and picks which labels show.
 * update then runs a step machine. It starts the leader icon's texture load, waits for it and for
 * BeginInAnim, writes the labels, and slides the board in. BeginOut slides it back off. Tap and
 * long press on the icon are passed on to the parent list and the screen.
 */
using UnityEngine;

public class objectArenaMenuEnemyListBoard : Base2DObject {
	/// <summary>
	/// Setup data the parent list hands to the constructor; LocalId is the board's row index and
	/// drives its name, button value and animation delay.
	/// </summary>
	public class ReceiveInfo {
		public objectArenaMenuEnemyList		ListParent	= null;
		public GameObject					pCopy		= null;
		public GameObject					pParent		= null;
		public int							LocalId		= 0;
		public INetReqKenkas_getOpponentData.SOpponent	NetData	= null;
		public objectArenaMenuEnemyList		EnemyListScreen	= null;
	}

//--------------------------------------------------
	enum EUiObject {
	Icon	= 0,
	level,
	Name,
	Win,
	Rank,
	Point,
	RankBonusTitle,
	RankBonus,
	UserTitleIcon,
	UserTitleName,
		Max,
	}//

	/// <summary>
	/// Child object names, one per EUiObject entry before Max; for example index 8 (UserTitleIcon)
	/// binds "opp-list_degree_icon".
	/// </summary>
	static readonly string[] szUiObjectName={
	"opp-list_icon"				,
	"opp-list_lv"				,
	"opp-list_name"				,
	"opp-list_win"				,
	"opp-list_rank"				,
	"opp-list_point"			,
	"opp-list_bonus_title"		,
	"opp-list_bonus"			,
	"opp-list_degree_icon",
	"opp-list_degree"

	};//

	/// <summary>
	/// Cached child components, filled once by PickUseUi so that later steps skip lookups.
	/// </summary>
	struct UseUi {
		public Animation		Anim;
		public Vector3			IconPos;
		public UILabel			Level;
		public UILabel			Name;
		public UILabel			Win;
		public UILabel			Rank;
		public UILabel			Point;
		public UILabel			RankBonusTitle;
		public UILabel			RankBonus;
		public UILabel			UserTitleName;
		public UITexture		UserTitleIcon;
	}//

	/// <summary>
	/// Steps run in declared order; isEndIn and isEndLoad compare enum values, so reordering
	/// entries changes their results.
	/// </summary>
	enum eStep {
		LoadInit = 0,
		Load,
		InInit,
		In,
		WaitInit,
		Wait,
		OutInit,
		Out,
		
		End,
	}//

	enum eUiAnim {
		In = 0,
		Out,
	}//

	/// <summary>
	/// Clip names indexed by eUiAnim; CreateAnim registers clips under these names and
	/// PlayInAnim/PlayOutAnim play them.
	/// </summary>
	static readonly string[] szUiAnimName = {
		"In",
		"Out",
	};//

	/// <summary>
	/// Slide length in seconds, per-row start delay in seconds, and the off-screen x that boards
	/// slide from and to.
	/// </summary>
	const float MOVE_SPEED = (0.15f);
	const float TIME_OFFSET = (0.05f);
	const float MOVE_END_POS = (-640.0f);
//--------------------------------------------------

	eStep				m_Step = eStep.LoadInit;
	UseUi				m_UseUi;
	ReceiveInfo			m_ReceiveInfo = null;

	uint				m_ResourceId = 0;
	/// <summary>
	/// Set by BeginInAnim and consumed by the InInit step, so the parent chooses when the slide-in
	/// starts.
	/// </summary>
	bool				m_bBeginInAnim = false;
	
	/// <summary>
	/// True when the screen reports ranking mode; it picks the labels PickUseUi shows and the
	/// formats WriteInit uses.
	/// </summary>
	bool				m_bRankingFlag = false;


	System.Collections.Generic.List<INetReqMypages_getAsyncMypageData.SUnit> m_BoostUnitList = null;
	

//--------------------------------------------------
//--------------------------------------------------

	//------------------------------------------
	public objectArenaMenuEnemyListBoard(ReceiveInfo in_Info) {
		m_ReceiveInfo = in_Info;
		// The copied prefab becomes the root, and its name is replaced with a per-row name, e.g.
		// LocalId 0 gives "enemyList_1".
		setRootGameObject(m_ReceiveInfo.pCopy);
		setUsedGameObjectName( m_ReceiveInfo.pCopy.name , "enemyList_" + (m_ReceiveInfo.LocalId+1) );
	}//

	public void TapIcon() {
		// The parent list decides what selecting a row means; the board only reports its index.
		m_ReceiveInfo.ListParent.SelectBoard( m_ReceiveInfo.LocalId);
	}

	public void LongPressIcon() {

		// Opens the character info view for this opponent's leader unit and its equipment.
		sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, new object[] {
				screenMyPage.CreateInfoCharacterParam.Create( m_ReceiveInfo.NetData.leader_unit_data , m_ReceiveInfo.NetData.equip_list , false , true )
		});

		GameManager.playSe(GameManager.eSeType.SeType_DecisionM);

	}//

	//------------------------------------------
	public void BeginIn() {
		m_Step = eStep.InInit;
	}//
	
	//------------------------------------------
	public void BeginOut() {
		m_Step = eStep.OutInit;
	}//
	
	//------------------------------------------
	public bool isEndOut() {
		return ( m_Step == eStep.End );
	}//
	
	//------------------------------------------
	public bool isEndIn() {
		// True from WaitInit onward, after the slide-in has finished.
		return ( (int)m_Step > (int)eStep.In );
	}//

	//------------------------------------------
	public bool isEndLoad() {
		// True for any step past Load, including when BeginIn or BeginOut sets the step directly.
		return ( m_Step > eStep.Load );
	}//
	
	//------------------------------------------
	public void BeginInAnim() {
		m_bBeginInAnim = true;
	}//
	
	//------------------------------------------
	public bool isEndInOutAnim() {
		// Only valid after PickUseUi has cached the Animation component.
		return ( ! m_UseUi.Anim.isPlaying );
	}//

//--------------------------------------------------

	//------------------------------------------
	public override void initialize() {
		base.initialize();
		// The ranking flag must be set before PickUseUi, which uses it to toggle the rank and
		// bonus objects.
		if ((int)sendMessageScreen(screenMyPage.eReceiveMessage.IsRanking) == 1)		m_bRankingFlag = true;
		else																			m_bRankingFlag = false;
		// Stores the row index in the button so that button messages can say which board they came
		// from.
		getGameObject().GetComponent<UIButtonMessage>().SetValue( m_ReceiveInfo.LocalId);


		setupManageObjects( szUiObjectName );

		// CreateAnim must run before PickUseUi, because it may add the Animation component that
		// PickUseUi caches.
		CreateAnim();
		PickUseUi();
		StopBeginAnim();

		// The board stays hidden until InInit shows it.
		setActiveFlag( false );

		m_Step = eStep.LoadInit;
	}//

	public override void _initialize() {
		base._initialize();
	}//

	//------------------------------------------
	public override void update() {
		// While the character info view is open, the whole board pauses, base update included.
		if ((int)sendMessageScreen(screenMyPage.eReceiveMessage.IsInfoCharacter) == 1) {
			return;
		}

		base.update();

		eStep Step;

		// Loops until a pass leaves the step unchanged, so several steps can run in one frame;
		// e.g. WaitInit moves to Wait within the same update.
		do {

			Step = m_Step;

			switch( m_Step ) {
				case eStep.LoadInit :
					m_Step = eStep.Load;
					// Starts the icon texture request whose id the Load step polls.
					CreateIcon();
				break;
				case eStep.Load :
					if (!ResourceManager.isLoaded(m_ResourceId)) {
						break;
					}//

					m_Step = eStep.InInit;

				break;

				case eStep.InInit :
					if ( ! m_bBeginInAnim ) {
						break;
					}//

					m_bBeginInAnim = false;

					{
						// Moves the board back to y = 0 before it shows, which matches the y curve
						// in both clips.
						Vector3	t_pos = getGameObject().transform.localPosition;
						t_pos.y = 0.0f;
						getGameObject().transform.localPosition = t_pos;
					}//
		
					

					setActiveFlag( true );

					// Labels are written here rather than in initialize, just before the board
					// first shows.
					WriteInit();

					PlayInAnim();

					m_Step = eStep.In;

				break;
		
				case eStep.In :
					if ( ! isEndInOutAnim() ) {
						break;
					}//

					m_Step = eStep.WaitInit;
				break;

				case eStep.WaitInit :
					m_Step = eStep.Wait;
				break;

				case eStep.Wait :

					ButtonAction();

					if ( isOut()) {
						m_Step = eStep.OutInit;
						break;
					}//

				break;
		
				case eStep.OutInit :
					PlayOutAnim();
					m_Step = eStep.Out;
				break;
				case eStep.Out :
					if ( ! isEndInOutAnim() ){
						break;
					}//

					m_Step = eStep.End;
				break;
		
				case eStep.End :
					// Runs every frame while in End, keeping the board hidden after the slide-out.
					setActiveFlag( false );
				break;

			}//

		}while( m_Step != Step );

	}//
	
	//------------------------------------------
	public override void prepareDraw() {
		base.prepareDraw();
	}//

	public override void prepareProg() {
		base.prepareProg();
	}//
	
//-------------------------------------------------------
	public override bool dead() {
		// Destroys the used object before the base teardown.
		Utility.DestroyImmediate( pUsedObject_ );
		return base.dead();
	}//

	public override void release() {
		setActiveFlag( false );
		base.release();
	}//

	public override bool sendButtonMessage( InputReceiveParam pParam ){
			return base.sendButtonMessage( pParam );
	}//

	//------------------------------------------
	int GetLevel() {
		return m_ReceiveInfo.NetData.lv;
	}//
	
	//------------------------------------------
	string	GetName() {
		return m_ReceiveInfo.NetData.nickname;
	}//
	
	//------------------------------------------
	int GetNumBattle() {
		return (int)m_ReceiveInfo.NetData.entry_cnt;
	}//
	
	//------------------------------------------
	int GetNumWin() {
		return (int)m_ReceiveInfo.NetData.win_cnt;
	}//
	
	//------------------------------------------
	int GetRank() {
		return (int)m_ReceiveInfo.NetData.rank;
	}//
	
	//------------------------------------------
	int GetPoint() {
		return (int)m_ReceiveInfo.NetData.point;
	}//
	
	//------------------------------------------
	int GetRankBonus() {
		return (int)m_ReceiveInfo.NetData.pt_bonus;
	}//
	



	//------------------------------------------
	void CreateAnim() {
		// The In and Out clips are built from the board's current x, so that x is taken as the
		// resting position and this must run before any animation moves the board.
		GameObject pMainObject_ =getGameObject();

		if( ! pMainObject_.animation) {
			pMainObject_.AddComponent<Animation>();
		}//

		AnimationClip		clip;
		AnimationCurve		anim;


		// Each row starts later; e.g. LocalId 3 gives ofs 0.15, so the x curve runs from -640 at
		// 0.15s to the resting x at 0.30s.
		float					ofs = TIME_OFFSET * m_ReceiveInfo.LocalId;
		float					pos = pMainObject_.transform.localPosition.x;
		float					y_pos = 0;

		// Removes any clip with the same name first, so a second initialize replaces the clip
		// rather than clashing with it.
		if( pMainObject_.animation.GetClip( GetAnimName( eUiAnim.In ))!=null ) {
			pMainObject_.animation.RemoveClip( GetAnimName( eUiAnim.In ) );
		}//
		clip = new AnimationClip();
		anim = AnimationCurve.EaseInOut(ofs, MOVE_END_POS, MOVE_SPEED+ofs, pos );
		clip.SetCurve( "" , typeof( Transform ) , "localPosition.x" , anim );
		// Holds y at 0 for the whole clip, from time 0, including the delay before x starts
		// moving.
		anim = AnimationCurve.Linear(0, y_pos, MOVE_SPEED+ofs, y_pos );
		clip.SetCurve( "" , typeof( Transform ) , "localPosition.y" , anim );
		pMainObject_.animation.AddClip( clip , GetAnimName( eUiAnim.In ));



		ofs = TIME_OFFSET * m_ReceiveInfo.LocalId;
		pos = pMainObject_.transform.localPosition.x;
		y_pos = 0;

		if( pMainObject_.animation.GetClip( GetAnimName( eUiAnim.Out ))!=null ) {
			pMainObject_.animation.RemoveClip( GetAnimName( eUiAnim.Out ) );
		}//
		clip = new AnimationClip();
		// The reverse of the In curve: it leaves the resting x after the same per-row delay and
		// ends at -640.
		anim = AnimationCurve.EaseInOut(ofs, pos, MOVE_SPEED+ ofs, MOVE_END_POS);
		clip.SetCurve( "" , typeof( Transform ) , "localPosition.x" , anim );
		anim = AnimationCurve.Linear(0, y_pos, MOVE_SPEED+ofs, y_pos );
		clip.SetCurve( "" , typeof( Transform ) , "localPosition.y" , anim );
		pMainObject_.animation.AddClip( clip , GetAnimName( eUiAnim.Out ));


	}//

	//------------------------------------------
	void PickUseUi() {
		m_UseUi = new UseUi();
		m_UseUi.Anim = getGameObject().GetComponent<Animation>();
		m_UseUi.IconPos = getManageGameObject( (int)EUiObject.Icon ).transform.localPosition;
		m_UseUi.Level = getManageGameObject( (int)EUiObject.level ).GetComponent<UILabel>();
		m_UseUi.Name = getManageGameObject( (int)EUiObject.Name ).GetComponent<UILabel>();
		m_UseUi.Win = getManageGameObject( (int)EUiObject.Win ).GetComponent<UILabel>();
		m_UseUi.Rank = getManageGameObject( (int)EUiObject.Rank ).GetComponent<UILabel>();
		m_UseUi.Point = getManageGameObject( (int)EUiObject.Point ).GetComponent<UILabel>();
		m_UseUi.RankBonusTitle = getManageGameObject( (int)EUiObject.RankBonusTitle ).GetComponent<UILabel>();
		m_UseUi.RankBonus = getManageGameObject( (int)EUiObject.RankBonus ).GetComponent<UILabel>();
		m_UseUi.UserTitleName = getManageGameObject( (int)EUiObject.UserTitleName).GetComponent<UILabel>();
		m_UseUi.UserTitleIcon = getManageGameObject( (int)EUiObject.UserTitleIcon ).GetComponent<UITexture>();
		// Ranking mode shows the point bonus in place of the rank; the other mode does the
		// reverse.
		if( m_bRankingFlag )
		{
			this.getManageGameObject( (int)EUiObject.Rank ).SetActive( false );
			this.getManageGameObject( (int)EUiObject.RankBonusTitle ).SetActive( true );
			this.getManageGameObject( (int)EUiObject.RankBonus ).SetActive( true );
		}
		else
		{
			this.getManageGameObject( (int)EUiObject.Rank ).SetActive( true );
			this.getManageGameObject( (int)EUiObject.RankBonusTitle ).SetActive( false );
			this.getManageGameObject( (int)EUiObject.RankBonus ).SetActive( false );
		}
	}//
	

	//------------------------------------------
	void StopBeginAnim() {

	}//
	
	//------------------------------------------
	void WriteInit(){
		m_UseUi.Level.text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO , (int)mypageMessage.ELabels.LV , new System.Object[]{ GetLevel() } );
		
		// toname
		m_UseUi.Name.text = GetName();
		
		
		// A rank of 0 or below uses the no-rank label, which takes no arguments.
		int	Rank = GetRank();
		// torank
		if( ! m_bRankingFlag )
		{
			if( 0 < Rank ){m_UseUi.Rank.text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO , (int)mypageMessage.ELabels.ARENA_MENU_ENEMY_LIST_RANK , new System.Object[]{ GetRank() } );}
			else					 {m_UseUi.Rank.text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO , (int)mypageMessage.ELabels.ARENA_MENU_ENEMY_LIST_NO_RANK , new System.Object[]{} );}
		}
		// Ranking mode shows battles and wins in one label; the other mode shows wins only.
		if( m_bRankingFlag )	
			m_UseUi.Win.text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO , (int)mypageMessage.ELabels.ARENA_MENU_RANKING_ENEMY_LIST_BATTLE_WIN , new System.Object[]{ GetNumBattle() , GetNumWin() } );
		else
			m_UseUi.Win.text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO , (int)mypageMessage.ELabels.ARENA_MENU_ENEMY_LIST_WIN , new System.Object[]{ GetNumWin() } );
		
	
	
		
		if( m_bRankingFlag )
			m_UseUi.Point.text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO , (int)mypageMessage.ELabels.ARENA_MENU_RANKING_ENEMY_LIST_POINT , new System.Object[]{ GetPoint() } );
		else
			m_UseUi.Point.text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO , (int)mypageMessage.ELabels.ARENA_MENU_ENEMY_LIST_POINT , new System.Object[]{ GetPoint() } );

		
	
		
		if( m_bRankingFlag ){
			m_UseUi.RankBonusTitle.text = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO , (int)mypageMessage.ELabels.ARENA_MENU_RANKING_ENEMY_LIST_RANK_BONUS_TITLE );
			m_UseUi.RankBonus.text      = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO , (int)mypageMessage.ELabels.ARENA_MENU_RANKING_ENEMY_LIST_RANK_BONUS , new System.Object[]{ GetRankBonus() } );
		}
		
		
		
		
		// A title is shown only when title data exists and its id is positive; otherwise the name
		// and icon are cleared so no earlier values remain.
		if( ( m_ReceiveInfo.NetData.title_data != null ) && ( 0 < m_ReceiveInfo.NetData.title_data.title_id ) ) {
			// set title icon
			m_UseUi.UserTitleName.text = m_ReceiveInfo.NetData.title_data.title_name;
			m_UseUi.UserTitleIcon.mainTexture = ResourceManager.getTexture(Common.GlobalWork.GetDegreeTitleIconResId(m_ReceiveInfo.NetData.title_data.title_rank));
		} else {
			// no title. clear texture
			m_UseUi.UserTitleName.text = string.Empty;
			m_UseUi.UserTitleIcon.mainTexture = null;
		}

	}//

	//------------------------------------------
	void CreateIcon() {
		// The texture file name comes from the leader unit's image number.
		string	FileName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_CharaUnitPng , (int)m_ReceiveInfo.NetData.leader_unit_data.image_no );
		
		GameObject			pIconGameObject_ = getManageGameObject( (int)EUiObject.Icon );


		UnitIcon			pIcon_ = new UnitIcon();
		// Both callbacks carry the row index so that the icon's input can be traced back to this
		// board.
		pIcon_.SetTapCallback( m_ReceiveInfo.LocalId );
		pIcon_.SetLongPressCallback( m_ReceiveInfo.LocalId );
		
		pIcon_.parentObject = pIconGameObject_;
		addObject( pIcon_ );
		pIcon_.SetUnitData(m_ReceiveInfo.NetData.leader_unit_data, "", "");
		pIcon_.SetAppend(DataList.eAppendType.None);
		// The returned id goes both to the icon and to m_ResourceId, which the Load step waits on.
		m_ResourceId = ResourceManager.requestLoadCache(
			FileName , 
			EResourceDataType.TEXTURE , 
			EResourceLocation.OVER_RIDE ,
			false
		);
		pIcon_.SetTexture(m_ResourceId);
		UIWidget	pWidget			=  pIconGameObject_.GetComponent< UIWidget >();
		// The icon takes the size and depth of the placeholder widget when it has one; otherwise
		// it uses 94x94 and depth 50.
		if( null != pWidget )
		{
			pIcon_.setScale(new Vector3((float)pWidget.width , 
										(float)pWidget.height , 
										1.0f));
			pIcon_.setDepthVal( pWidget.depth );
		}
		else
		{
			pIcon_.setScale(new Vector3(94.0f , 
										94.0f , 
										1.0f));
			pIcon_.setDepthVal( 50 );
		}
		pIcon_.SetBoost(m_ReceiveInfo.NetData.leader_unit_data.unit_id);
	}
	
	//------------------------------------------
	void ButtonAction() {
		
	}//

	//------------------------------------------
	bool isOut() {
		return false;
	}//
//--------------------------------------------------
	string GetAnimName( eUiAnim in_Anim ) {
		// Indexes szUiAnimName directly, so a value outside the eUiAnim entries would throw.
		return szUiAnimName[ (int)in_Anim ];
	}//

	//------------------------------------------
	void PlayInAnim() {
		m_UseUi.Anim.Play( GetAnimName( eUiAnim.In ) );
	}//
	
	//------------------------------------------
	void PlayOutAnim() {
		m_UseUi.Anim.Play( GetAnimName( eUiAnim.Out ) );
	}//

	//------------------------------------------
	bool isEndAnim( GameObject in_Obj ) {
		// A missing object or Animation component counts as finished.
		if ( null != in_Obj && null != in_Obj.animation ) {
			return ( ! in_Obj.animation.isPlaying );
		}//
	
		return true;
	}//
}//
