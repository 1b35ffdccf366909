/*
 * Builds and runs the floating combat text layer of a battle cockpit: damage numbers, critical,
 * combo, guard and miss popups, per-character heal hearts, and a cut-in background driven by a
 * small phase machine. SetupDamage creates a scroll root under m_panelObj and five growable pools
 * whose callbacks clone the prefab that the virtual GetObject returns and register every clone in
 * m_cockpitList. CreateDamage and CreateDamageEffect draw objects from those pools, place them,
 * and raise rising depth counters that TurnInit resets. Update expires damage bundles and returns
 * finished objects to their pools. Subclasses supply GetObject, cutInObject, GetCockpitChara and
 * most hooks; here they return null, zero or do nothing, so m_panelObj and the prefabs must exist
 * before SetupDamage runs.
 */
using System.Collections.Generic;
using UnityEngine;
using PartyCharaID = Common.GlobalWork.PartyCharaID;
using PartySideType = Common.GlobalWork.PartySideType;
using CharaAttr = Common.GlobalWork.CharaAttr;

public class GameCockpitManager : GameManagerBase
{
	/// <summary>
	/// Duration and strength passed to SetQuake when CreateDamage shows a hit that IsDamage reports
	/// as damage.
	/// </summary>
	protected const float CHARA_QUAKE_TIME					= 0.3f;			// キャラ震え(time)
	protected const float CHARA_QUAKE_FORCE				= 5.0f;			// キャラ震え(force)
	protected const float GIMMICK_COUNT_APPROACH_IDEAL_RATE	= 0.2f;			// ギミック勝利度数接近割合

	// ダメージ表示位置関連
	protected const int DAMAGE_DEPTH_START				= 20;			// ダメージ表示デプスの開始値
	/// <summary>
	/// Keeps effect depths in their own band 1000 above the damage-number band; both counters climb
	/// as objects are shown and are reset to these starts by TurnInit.
	/// </summary>
	protected const int DAMAGE_EFFECT_DEPTH_START		= 1000 + 20;	// ダメージエフェクト表示デプスの開始値
	// ダメージバッファ関連
	protected const int DAMAGE_BUFFER_NUM				= 200;			// ダメージ最大数
	/// <summary>
	/// Each *_NUM is a pool cap that IncreaseObject checks before growing, and each *_ADD is the
	/// growth step; every cap here is a whole multiple of its step, so, for example, the damage
	/// pool stops at exactly 200 after 20 steps of 10.
	/// </summary>
	protected const int DAMAGE_BUFFER_ADD				= 10;			// ダメージ増加単位
	protected const int CRITICAL_BUFFER_NUM			= 50;			// クリティカル最大数
	protected const int CRITICAL_BUFFER_ADD			= 5;			// クリティカル増加単位
	protected const int COMBO_BUFFER_NUM				= 50;			// コンボ最大数
	protected const int COMBO_BUFFER_ADD				= 5;			// コンボ増加単位
	protected const int GUARD_BUFFER_NUM				= 15;			// ガード最大数
	protected const int GUARD_BUFFER_ADD				= 1;			// ガード増加単位
	protected const int MISS_BUFFER_NUM				= 60;			// ミス最大数
	protected const int MISS_BUFFER_ADD				= 3;			// ミス増加単位
	// ダメージ表示初期位置
	protected const float DAMAGE_POS_LEFT				= -50;		// ダメージ発生位置：左
	protected const float DAMAGE_POS_RIGHT			=  50;		// ダメージ発生位置：右
	protected const float DAMAGE_POS_TOP				=  100;		// ダメージ発生位置：上
	protected const float DAMAGE_POS_BOTTOM			=  0;			// ダメージ発生位置：下
	// ダメージエフェクト表示初期位置
	protected const float DAMAGE_EFFECT_POS_LEFT		= -50;		// ダメージエフェクト発生位置：左
	/// <summary>
	/// Effect popups use x in [-50, 50] and y in [100, 180], a band above the damage numbers.
	/// </summary>
	protected const float DAMAGE_EFFECT_POS_RIGHT	=  50;		// ダメージエフェクト発生位置：右
	protected const float DAMAGE_EFFECT_POS_TOP		=  180;		// ダメージエフェクト発生位置：上
	protected const float DAMAGE_EFFECT_POS_BOTTOM	=  100;		// ダメージエフェクト発生位置：下
	// ダメージエフェクト被り防止関連
	protected const float DAMAGE_EFFECT_OVERLAP_POS_Y  = 32;
	/// <summary>
	/// Used on x by CalcNextDamageEffectPos: a new x within 16 (half of 32) of the last x for the
	/// same character is pushed 35 further in the same direction.
	/// </summary>
	protected const float DAMAGE_EFFECT_OVERLAP_OFFSET_Y = 35;

	protected const float MAX_GUIDE_BOTTOM_POSITION = -270.0f;		// ガイド最大下位置
	protected const float CONDITION_CHANGE_TIME = 2.0f;				// 状態画像切り替えタイム

	// エフェクト
	protected const int ITEM_FORMATION_MAX = 5;						// アイテム陣形数

	public static readonly string[] elementName = new string[] { "element-red", "element-blue", "element-green", "element-yellow", "element-purple", };

	/// <summary>
	/// Every pooled object, heart and heart damage object is added here; CutInPause and CutInResume
	/// walk the whole list, and nothing in this class removes entries.
	/// </summary>
	protected List< GameCockpitBase > m_cockpitList;				// 更新するオブジェクトリスト

	// オブジェクト
	protected GameCockpitComboCount m_comboCount;					// コンボカウント
	/// <summary>
	/// Indexed by character slot; the sync animation helpers cast each entry to the battle or arena
	/// subtype and skip entries of the other kind.
	/// </summary>
	protected GameCockpitChara[] m_cockpitChara;					// キャラクター
	protected GameCockpitCharaCondition[] m_conditionChara;			// キャラクター状態把握
	protected GameObject[] m_conditionObject;						// キャラクター状態把握GameObject
	protected UserValue  m_conditionTimer;							// 状態タイマー
	protected GameObject[] m_cockpitCharaObject;					// キャラクターGameObject
	protected GameObject[] m_cockpitCharaPosObject;					// キャラ位置GameObject
	protected Camera m_uiCamera;									// UIカメラ
	protected static float HP_BAR_MIN_RATE					= 0.005f;		// 最低限表示するHPバーの割合
	protected static float TALK_SKIP_TIME					= 4.0f;
	/// <summary>
	/// Fixed depth that CreateRecover gives its number; unlike CreateDamage it does not advance
	/// m_damageDepth.
	/// </summary>
	protected static int RECOVER_DEPTH						= 2109;
	/// <summary>
	/// The Create* callbacks and SetupDamage call Init on new objects only while this is true.
	/// </summary>
	protected bool  m_isInit;										// 初期化完了したか？
	protected bool	m_isEnd;										// シーン終了したか？
	protected CockpitMode m_cockpitMode;							// コックピットの状態

	// マネージャー
	protected GameCharaManager	  m_charaManager;					// キャラマネージャ
	protected GameResourceManager m_resourceManager;				// リソースマネージャ
	protected GameEffectManager	  m_effectManager;					// エフェクトマネージャ
	protected Sofdec2Manager	  m_sofdec2Manager;					// Sofdec2マネージャ
	protected MessageManager	  m_messageMgr;						// MessageMgr

	protected GameGimmickManager  m_gimmickManager;					// GimmickMgr
	protected screenTutorial      m_screenTutorial = null;          // チュートリアルスクリーン
	

	/// <summary>
	/// Set by SetTargetChara from the enemy side; cleared to null when the target is
	/// PartyCharaID.None.
	/// </summary>
	protected GameCharaStatus.ParamData m_targetParam = null;
	protected bool m_bVisibleTarget = false;
	protected bool m_bTarget = false;

	// メニュー
	protected bool					m_isMenuOut;					// メニュー表示中か？
	protected bool					m_isAllowMenuIn;				// メニュー表示許可中か？
	// ダメージ表示関連
	protected int					m_damageDepth;					// ダメージ表示Depth
	protected int					m_damageEffectDepth;			// ダメージエフェクト表示Depth
	/// <summary>
	/// Indexed [target slot, attacker slot]; each cell hands out the next position for numbers from
	/// one attacker on one target, and TurnInit resets every cell.
	/// </summary>
	protected GameCockpitDamageGroupPos[,] m_damageGroup;	// ダメージグループ
	/// <summary>
	/// Per character slot: the last effect x and whether one has been recorded since
	/// ResetDamageEffectPos.
	/// </summary>
	protected float[]				m_damageEffectLastPos;			// 前回ダメージエフェクト発生位置x座標
	protected bool[]				m_bDamageEffectLastPosReset;	// 前回ダメージエフェクト発生リセットフラグ
	// ダメージバッファ関連
	protected DamageBufferObject<GameCockpitDamage> m_damageBuffer;			// ダメージ用
	protected DamageBufferObject<GameCockpitDamageEffect> m_criticalBuffer;	// クリティカル用
	protected DamageBufferObject<GameCockpitDamageEffect> m_comboBuffer;	// コンボ用
	protected DamageBufferObject<GameCockpitDamageEffect> m_guardBuffer;	// ガード用
	protected DamageBufferObject<GameCockpitDamageEffect> m_missBuffer;		// ミス用

	/// <summary>
	/// One heart per character slot, each with its own damage object kept outside the pools.
	/// </summary>
	protected GameCockpitCharaHeart[] m_charaHeart;				// 心臓
	/// <summary>
	/// Set by AddRecover; Update then applies the pending recovery once the gimmick count is zero.
	/// </summary>
	protected bool					m_charaHeartDisp;			// 回復表示フラグ

	// 背景
	protected int					cutinBackCount;					// カットイン背景の表示数

	// ダメージバンドル
	protected DamageBundle[]		m_damagePlayerBundles			= null;
	/// <summary>
	/// One bundle per slot and side; used when battle effects are off so repeated hits on a
	/// character share one damage object.
	/// </summary>
	protected DamageBundle[]		m_damageEnemyBundles			= null;

	// カットイン
	protected bool					m_cutInPause = false;			// カットインポーズ中か？
	/// <summary>
	/// Advanced only by UpdateCutIn and entered by PlayCutIn: NONE, then IN while the background
	/// enter animation plays, LOOP while the cut-in plays, OUT while the exit animation plays, then
	/// NONE.
	/// </summary>
	protected enum CutInPhase { 
		NONE, 
		IN, 
		LOOP, 
		OUT 
	}
	protected CutInPhase			m_cutInPhase;					// カットインのフェイズ
	protected int					m_cutInNowChainCount;			// 現在のチェイン数
	protected PartyCharaID			m_cutInCharaId  = PartyCharaID.None;	// 防御以外のキャラID
	protected int					m_cutInCount    = 0;			// カットインカウント

	protected GameCockpitChainEffect[] m_chainEffect;				// チェインエフェクト

	/// <summary>
	/// Destroyed by Release; GetSkillMaxMovieMaterial and IsSkillMaxMovieReady return null or false
	/// while it is null.
	/// </summary>
	protected GameObject			m_skillMaxMovieObj;				// アビリティカード限界突破ムービー
	protected bool					m_skillMaxMoviePlayFlag = false;// アビリティカード限界突破ムービー再生中フラグ

	// ルートオブジェクト
	protected GameObject			m_panelObj;						// パネルオブジェクト
	/// <summary>
	/// Parent of every pool and heart; created by SetupDamage, so SetOffset, GetScrollOffset and
	/// SetVisibleDamageEffect need SetupDamage to have run first.
	/// </summary>
	protected GameObject			m_cockpitScrollObject;			// コックピット用スクロールオブジェクト
	protected bool					m_bVisibleDamageEffect = true;	// ダメージエフェクトの表示フラグ

	// パッケージモード用データ
	protected GameObject[]			m_cockpitObjBase;				// オブジェクト

	/// <summary>
	/// Keys passed to GetObject to fetch prefab or scene objects; MAX is the count of real entries.
	/// </summary>
	public enum CockpitType {
		NONE		= -1,
		COCKPIT		= 0,
		COMBO,
		CRITICAL,
		GUARD,
		MISS,
		DAMAGE,
		CUT_IN_BACK_ROOT,
		CUT_IN_BACK,
		PLAYER_CONDITION,
		ENEMY_CONDITION,
		HEART,
		MAX,
	}

	/// <summary>
	/// Menus start out, so isMenuEnable is false until m_isMenuOut is cleared.
	/// </summary>
	public GameCockpitManager() : base() {
		m_cockpitList = new List< GameCockpitBase >();
		m_cockpitList.Clear();

		m_targetParam = null;
		m_bVisibleTarget = false;

		m_isMenuOut = true;
		m_isAllowMenuIn = false;
		m_damageDepth = DAMAGE_DEPTH_START;
		m_damageEffectDepth = DAMAGE_EFFECT_DEPTH_START;

		m_cutInPause = false;
		m_cutInCharaId  = PartyCharaID.None;
		m_cutInCount    = 0;
	}

	public bool isSetup {
		get {
			return m_isInit;
		}
	}
	public bool isEnd {	
		get {
			return m_isEnd;
		}
		set {
			m_isEnd = value;
		}
	}
	public GameCharaStatus.ParamData targetParam
	{
		get{
			return m_targetParam;
		}
	}
	public bool isVisibleTarget
	{
		get{
			return m_bVisibleTarget;
		}
	}
	public bool isTarget
	{
		get{
			return m_bTarget;
		}
	}
	/// <summary>
	/// True when the menu is not out.
	/// </summary>
	public bool isMenuEnable {
		get {
			return !m_isMenuOut;
		}
	}
	/// <summary>
	/// Null in this class, so PlayCutIn does nothing and IsPlayCutIn returns false unless a
	/// subclass supplies an object.
	/// </summary>
	protected virtual GameCockpitCutIn cutInObject
	{
		get{
			return null;
		}
	}
	public override void Init()
	{
	}
	/// <summary>
	/// Caches the gimmick manager that Update reads whenever a recovery is pending, so Setup must
	/// run before AddRecover.
	/// </summary>
	public virtual void Setup()
	{
		m_gimmickManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Gimmick) as GameGimmickManager;
	}
	/// <summary>
	/// Builds the scroll root, the five pools, the 5x5 damage group grid, the effect overlap state,
	/// the hearts and the bundles; GetObject must already return the DAMAGE, CRITICAL, COMBO,
	/// GUARD, MISS and HEART prefabs.
	/// </summary>
	protected void SetupDamage()
	{
		GameObject add = null;

		m_cockpitScrollObject = new GameObject( "scroll_object" );
		global::Game.Utility.setGameObjectHierarchyParent( m_cockpitScrollObject, m_panelObj );
		m_cockpitScrollObject.transform.localPosition = Vector3.zero;
		m_cockpitScrollObject.transform.localScale = Vector3.one;

		m_bVisibleDamageEffect = true;

		// ダメージ
		m_damageBuffer = new DamageBufferObject< GameCockpitDamage >( DAMAGE_BUFFER_NUM, DAMAGE_BUFFER_ADD, CreateGameCockpitDamage, m_cockpitScrollObject, "damageParent" );
		// Each pool is pre-filled with its first batch (10 damage numbers, 5 criticals, 5 combos,
		// 1 guard, 3 misses); later batches are created on demand by GetNextObject.
		m_damageBuffer.IncreaseObject();

		// クリティカル
		m_criticalBuffer = new DamageBufferObject< GameCockpitDamageEffect >( CRITICAL_BUFFER_NUM, CRITICAL_BUFFER_ADD, CreateGameCockpitCritical, m_cockpitScrollObject, "criticalParent" );
		m_criticalBuffer.IncreaseObject();
		
		// コンボ
		m_comboBuffer = new DamageBufferObject< GameCockpitDamageEffect >( COMBO_BUFFER_NUM, COMBO_BUFFER_ADD, CreateGameCockpitCombo, m_cockpitScrollObject, "comboParent" );
		m_comboBuffer.IncreaseObject();
		
		// ガード
		m_guardBuffer = new DamageBufferObject< GameCockpitDamageEffect >( GUARD_BUFFER_NUM, GUARD_BUFFER_ADD, CreateGameCockpitGuard, m_cockpitScrollObject, "guardParent" );
		m_guardBuffer.IncreaseObject();
		
		// ミス
		m_missBuffer = new DamageBufferObject< GameCockpitDamageEffect >( MISS_BUFFER_NUM, MISS_BUFFER_ADD, CreateGameCockpitMiss, m_cockpitScrollObject, "missParent" );
		m_missBuffer.IncreaseObject();

		// ダメージグループ初期化
		m_damageGroup = new GameCockpitDamageGroupPos[ 5, 5 ];
		for( int p1=0 ; p1<m_damageGroup.GetLength(0) ; ++p1 )
		{
			for( int p2=0 ; p2<m_damageGroup.GetLength(1) ; ++p2 )
			{
				m_damageGroup[ p1, p2 ] = new GameCockpitDamageGroupPos();
			}
		}

		// ダメージエフェクト表示位置関連初期化
		m_damageEffectLastPos = new float[ 5 ];
		m_bDamageEffectLastPosReset = new bool[ 5 ];
		ResetDamageEffectPos();

		// 心臓
		m_charaHeart = new GameCockpitCharaHeart[ 5 ];
		for( int i=0 ; i<m_charaHeart.Length ; ++i )
		{
			GameObject baseObject = new GameObject("heart-damageParent"+i);
			Utility.setGameObjectHierarchyParent( baseObject, m_cockpitScrollObject );
			baseObject.transform.localPosition = Vector3.zero;
			baseObject.transform.localScale = Vector3.one;

			// The cloned damage prefab sits under a per-heart parent, the same nesting that
			// CreateGameCockpitDamage uses for pooled numbers.
			add = Utility.cloneGameObject( GetObject(CockpitType.DAMAGE), "damage", true );
			Utility.setGameObjectHierarchyParent( add, baseObject );
			GameCockpitDamage damage = new GameCockpitDamage(baseObject);
			m_cockpitList.Add(damage);
			if( m_isInit )
			{
				damage.Init();
			}

			add = Utility.cloneGameObject( GetObject(CockpitType.HEART), "heart"+i, true );
			Utility.setGameObjectHierarchyParent( add, m_cockpitScrollObject );
			m_charaHeart[ i ] = new GameCockpitCharaHeart( add, damage );
			m_cockpitList.Add( m_charaHeart[ i ] );
			if( m_isInit )
			{
				m_charaHeart[ i ].Init();
			}
		}

		// ダメージバンドル
		m_damagePlayerBundles = new DamageBundle[5];
		m_damageEnemyBundles = new DamageBundle[5];
		for (int i = 0; i < 5; ++i)
		{
			m_damagePlayerBundles[i] = new DamageBundle();
			m_damageEnemyBundles[i] = new DamageBundle();
		}
	}
	/// <summary>
	/// Only the skill max movie object is destroyed here; pooled objects are left to their parents.
	/// </summary>
	public override void Release()
	{
		if( m_skillMaxMovieObj != null )
		{
			GameObject.Destroy( m_skillMaxMovieObj );
			m_skillMaxMovieObj = null;
		}
	}
	public override void Update()
	{
		// ダメージ描画
		if ( m_charaHeartDisp )
		{
			// Recovery stays pending while any gimmick count remains, and ApplyRecover clears the
			// flag once it runs.
			if ( m_gimmickManager.GetGimmickCount() == 0 ) { 
				ApplyRecover();
			}
		}

		// ダメージバンドルタイマーの更新
		foreach (var bundle in m_damagePlayerBundles)
		{
			// A bundle counts down only while it holds a damage object; when the timer ends, the
			// object gets EndRecover and the slot is emptied so the next bundled hit takes a fresh
			// pool object.
			if (bundle.damgeObj != null)
			{
				bundle.timer.update();
				if (bundle.timer.isEnd())
				{
					bundle.damgeObj.EndRecover();
					bundle.damgeObj = null;
				}
			}
		}

		foreach (var bundle in m_damageEnemyBundles)
		{
			if (bundle.damgeObj != null)
			{
				bundle.timer.update();
				if (bundle.timer.isEnd())
				{
					bundle.damgeObj.EndRecover();
					bundle.damgeObj = null;
				}
			}
		}


		// ダメージ更新
		m_damageBuffer.Update();
		// クリティカル更新
		m_criticalBuffer.Update();
		// コンボ更新
		m_comboBuffer.Update();
		// ガード更新
		m_guardBuffer.Update();
		// ミス更新
		m_missBuffer.Update();
	}

	/// <summary>
	/// Returns the time from the first battle cockpit character whose IsAnimationEnabled accepts
	/// the card object, or 0 when none does.
	/// </summary>
	public float GetSyncAnimationTime( GameBattleCockpitChara.CardObject cardObject, string animName )
	{
		for( int i=0 ; i<m_cockpitChara.Length ; ++i )
		{
			GameBattleCockpitChara chara = m_cockpitChara[ i ] as GameBattleCockpitChara;
			if( chara != null && chara.IsAnimationEnabled( cardObject ) )
			{
				return chara.GetAnimationTime( cardObject, animName );
			}
		}

		return 0.0f;
	}
	/// <summary>
	/// Arena counterpart of the method above; entries of the battle subtype are skipped by the
	/// cast.
	/// </summary>
	public float GetSyncAnimationTime( GameArenaCockpitChara.CardObject cardObject, string animName )
	{
		for( int i=0 ; i<m_cockpitChara.Length ; ++i )
		{
			GameArenaCockpitChara chara = m_cockpitChara[ i ] as GameArenaCockpitChara;
			if( chara != null && chara.IsAnimationEnabled( cardObject ) )
			{
				return chara.GetAnimationTime( cardObject, animName );
			}
		}

		return 0.0f;
	}

	/// <summary>
	/// Unlike the getter, this sets the time on every enabled character, which keeps all of them in
	/// step.
	/// </summary>
	public void SetSyncAnimationTime( GameBattleCockpitChara.CardObject cardObject, string animName, float time )
	{
		for( int i=0 ; i<m_cockpitChara.Length ; ++i )
		{
			GameBattleCockpitChara chara = m_cockpitChara[ i ] as GameBattleCockpitChara;
			if( chara != null && chara.IsAnimationEnabled( cardObject ) )
			{
				chara.SetAnimationTime( cardObject, animName, time );
			}
		}
	}
	public void SetSyncAnimationTime( GameArenaCockpitChara.CardObject cardObject, string animName, float time )
	{
		for( int i=0 ; i<m_cockpitChara.Length ; ++i )
		{
			GameArenaCockpitChara chara = m_cockpitChara[ i ] as GameArenaCockpitChara;
			if( chara != null && chara.IsAnimationEnabled( cardObject ) )
			{
				chara.SetAnimationTime( cardObject, animName, time );
			}
		}
	}

	public virtual void	ChangeCockpitMode( CockpitMode mode ) {}
	public virtual void	PushItemButton( ) {}
	public virtual void	SelectItem( int selectItem ) {}
	public virtual void	SelectCockpitItem( int selectChara ) {}
	public virtual void PushSupportRequest() {}
	public virtual void PushSupportGiveUpRequest() {}

	/// <summary>
	/// Does nothing when GetObject returns null; GetObjectVisible below has no such check.
	/// </summary>
	protected void SetObjectVisible( CockpitType type, bool flag ){
		GameObject obj = GetObject( type );
		if( obj == null ){ return; }

		obj.SetActive( flag );
	}
	
	protected bool GetObjectVisible( CockpitType type ){
		return GetObject( type ).activeSelf;
	}
	
	protected virtual GameObject GetObject( CockpitType type ){
		return null;
	}
	
	/// <summary>
	/// Polled each frame by subclasses; IN and OUT wait for the background animation to stop, and
	/// LOOP waits for the cut-in to stop, then releases one background reference and shows chain
	/// count 0.
	/// </summary>
	protected void UpdateCutIn()
	{
		switch( m_cutInPhase )
		{
		case CutInPhase.IN:
			if( !GetObject( CockpitType.CUT_IN_BACK ).animation.IsPlaying( "cut-back-in" )){
				m_cutInPhase = CutInPhase.LOOP;
			}
			break;

		case CutInPhase.LOOP:
			if( !IsPlayCutIn() ){
				EndCutinBack();
				DispCutInChain(0);
				m_cutInPhase = CutInPhase.OUT;
			}
			break;

		case CutInPhase.OUT:
			if( !GetObject( CockpitType.CUT_IN_BACK ).animation.IsPlaying( "cut-back-out" ) ){
				SetObjectVisible( CockpitType.CUT_IN_BACK, false );
				m_cutInPhase = CutInPhase.NONE;
			}
			break;
		}
	}
	protected GameCockpitDamage GetNextDamageObject()
	{
		return m_damageBuffer.GetNextObject( m_cutInPause );
	}

	/// <summary>
	/// baseIndex is the pool size before growth, so names keep counting across batches: the second
	/// damage batch is named damageParent10 to damageParent19.
	/// </summary>
	private void CreateGameCockpitDamage( ref GameCockpitDamage[] addList, int baseIndex, GameObject parent )
	{
		GameObject add = null;
		for( int i=0 ; i<addList.Length ; ++i )
		{
			// The pooled object wraps this empty parent, and the cloned prefab is nested inside
			// it.
			GameObject baseObject = new GameObject("damageParent"+(baseIndex+i));
			Utility.setGameObjectHierarchyParent( baseObject, parent );
			baseObject.transform.localPosition = Vector3.zero;
			baseObject.transform.localScale = Vector3.one;
			
			add = Utility.cloneGameObject( GetObject(CockpitType.DAMAGE), "damage", true );
			Utility.setGameObjectHierarchyParent( add, baseObject );
			
			addList[ i ] = new GameCockpitDamage( baseObject );
			m_cockpitList.Add( addList[ i ] );
			if( m_isInit ){
				addList[ i ].Init();
			}
		}
	}
	protected GameCockpitDamageEffect GetNextCriticalObject()
	{
		return m_criticalBuffer.GetNextObject( m_cutInPause );
	}
	/// <summary>
	/// Same pattern as the damage callback, but the clone itself is wrapped and tagged with the
	/// critical effect type.
	/// </summary>
	protected void CreateGameCockpitCritical(ref GameCockpitDamageEffect[] addList, int baseIndex, GameObject parent)
	{
		GameObject add = null;
		for( int i=0 ; i<addList.Length ; ++i )
		{
			add = Utility.cloneGameObject( GetObject(CockpitType.CRITICAL), "critical"+(baseIndex+i), true );
			Utility.setGameObjectHierarchyParent( add, parent );
			addList[ i ] = new GameCockpitDamageEffect( add, DamageEffectType.EFFECT_CRITICAL );
			m_cockpitList.Add( addList[ i ] );
			
			if( m_isInit ){
				addList[ i ].Init();
			}
		}
	}
	protected GameCockpitDamageEffect GetNextComboObject()
	{
		return m_comboBuffer.GetNextObject( m_cutInPause );
	}
	/// <summary>
	/// Combo popup callback; objects are tagged EFFECT_COMBO.
	/// </summary>
	protected void CreateGameCockpitCombo(ref GameCockpitDamageEffect[] addList, int baseIndex, GameObject parent)
	{
		GameObject add = null;
		for( int i=0 ; i<addList.Length ; ++i )
		{
			add = Utility.cloneGameObject( GetObject(CockpitType.COMBO), "combo"+(baseIndex+i), true );
			Utility.setGameObjectHierarchyParent( add, parent );
			addList[ i ] = new GameCockpitDamageEffect( add, DamageEffectType.EFFECT_COMBO );
			m_cockpitList.Add( addList[ i ] );
			
			if( m_isInit ){
				addList[ i ].Init();
			}
		}
	}
	protected GameCockpitDamageEffect GetNextGuardObject()
	{
		return m_guardBuffer.GetNextObject( m_cutInPause );
	}
	/// <summary>
	/// Guard popup callback; the guard pool grows one object at a time up to 15.
	/// </summary>
	protected void CreateGameCockpitGuard(ref GameCockpitDamageEffect[] addList, int baseIndex, GameObject parent)
	{
		GameObject add = null;
		for( int i=0 ; i<addList.Length ; ++i )
		{
			add = Utility.cloneGameObject( GetObject(CockpitType.GUARD), "guard"+(baseIndex+i), true );
			Utility.setGameObjectHierarchyParent( add, parent );
			addList[ i ] = new GameCockpitDamageEffect( add, DamageEffectType.EFFECT_GUARD );
			m_cockpitList.Add( addList[ i ] );
			
			if( m_isInit ){
				addList[ i ].Init();
			}
		}
	}
	protected GameCockpitDamageEffect GetNextMissObject()
	{
		return m_missBuffer.GetNextObject( m_cutInPause );
	}
	/// <summary>
	/// Miss popup callback; objects are tagged EFFECT_MISS.
	/// </summary>
	protected void CreateGameCockpitMiss(ref GameCockpitDamageEffect[] addList, int baseIndex, GameObject parent)
	{
		GameObject add = null;
		for( int i=0 ; i<addList.Length ; ++i )
		{
			add = Utility.cloneGameObject( GetObject(CockpitType.MISS), "miss"+(baseIndex+i), true );
			Utility.setGameObjectHierarchyParent( add, parent );
			addList[ i ] = new GameCockpitDamageEffect( add, DamageEffectType.EFFECT_MISS );
			m_cockpitList.Add( addList[ i ] );
			
			if( m_isInit ){
				addList[ i ].Init();
			}
		}
	}
	/// <summary>
	/// Picks a random point in the effect band, then pushes it away from the last x used for the
	/// same character so consecutive popups do not stack.
	/// </summary>
	protected Vector3 CalcNextDamageEffectPos( PartyCharaID charaId ) {
		Vector3 next = new Vector3(
										Random.Range( DAMAGE_EFFECT_POS_LEFT, DAMAGE_EFFECT_POS_RIGHT ),
										Random.Range( DAMAGE_EFFECT_POS_BOTTOM, DAMAGE_EFFECT_POS_TOP ),
										0.0f
									);

		// ダメージエフェクト表示の被り防止処理
		if( m_bDamageEffectLastPosReset[ (int)charaId ] )
		{
			// Example: last x is 10 and the new x is 20, so diffX is 10, which is below 16, and x
			// becomes 55; a new x of -3 gives diffX -13 and becomes -38.
			float diffX = next.x - m_damageEffectLastPos[ (int)charaId ];
			if( diffX > 0.0f )
			{
				// 右側に生成
				if( diffX < DAMAGE_EFFECT_OVERLAP_POS_Y / 2 )
				{
					next.x += DAMAGE_EFFECT_OVERLAP_OFFSET_Y;
				}
			}
			else
			{
				// 左側に生成
				if( diffX > -(DAMAGE_EFFECT_OVERLAP_POS_Y / 2) )
				{
					next.x -= DAMAGE_EFFECT_OVERLAP_OFFSET_Y;
				}
			}
		}
		
		// The shifted x is stored, so the next popup is compared against where this one actually
		// appears.
		m_bDamageEffectLastPosReset[ (int)charaId ] = true;
		m_damageEffectLastPos[ (int)charaId ] = next.x;

		return next;
	}
	/// <summary>
	/// Clears the overlap history so the next effect for each slot is placed without a shift.
	/// </summary>
	protected void ResetDamageEffectPos()
	{
		// ダメージエフェクト表示の被り防止処理
		for( int i=0; i<5; i++ )
		{
			m_damageEffectLastPos[ i ] = 0;
			m_bDamageEffectLastPosReset[ i ] = false;
		}
	}

	public void CreateDamage( PartyCharaID charaId, PartySideType partyType, int damage, DamageType type, PartyCharaID atkCharaId = PartyCharaID.None )
	{
		// Damage numbers are switched off for the screen; no number and no quake.
		if( Game.Utility.s_gameScreen.IsCockpitDamageOff() ){ return; }
		
		// 回復かどうか判断
		bool isRecover = false;
		switch( type )
		{
		case DamageType.RECOVER_WEAK:
		case DamageType.RECOVER_NORMAL:
		case DamageType.RECOVER_STRONG:
			isRecover = true;
			break;
		}

		GameCockpitDamage damageObject = null;
		// Pooled numbers are used when battle effects are on and always for recovery types;
		// otherwise damage goes through the per-character bundle.
		if( Common.GlobalWork.GetBattleEffectFlag() || isRecover )
		{
			damageObject = GetNextDamageObject();
			if( damageObject != null )
			{
				Vector3 pos;
				if( atkCharaId != PartyCharaID.None )
				{
					// With a known attacker, the group cell for this target and attacker supplies
					// the position, using the damage value and the side and type scale.
					pos = m_damageGroup[ (int)charaId, (int)atkCharaId ].GetNextPos( damage, GameCockpitDamage.GetScaleRate( partyType, type ) );
				}
				else
				{
					pos = new Vector3( Random.Range( DAMAGE_POS_LEFT, DAMAGE_POS_RIGHT ),
									   Random.Range( DAMAGE_POS_BOTTOM, DAMAGE_POS_TOP ),
									   0.0f );
				}

				damageObject.Play( charaId, partyType, damage, type, pos, false );
				// The depth counter advances by whatever SetDepth returns, so the next number gets
				// a higher depth.
				m_damageDepth += damageObject.SetDepth( m_damageDepth );
			}
		}
		else
		{
			DamageBundle bundle = null;
			if (partyType == PartySideType.Player)
				bundle = m_damagePlayerBundles[(int)charaId];
			else
				bundle = m_damageEnemyBundles[(int)charaId];
			
			// The bundle keeps its object while it is live, so repeated hits update one object
			// instead of taking more from the pool.
			if (bundle.damgeObj == null)
				bundle.damgeObj = GetNextDamageObject();

			// Restarting the timer on each hit keeps the bundle alive while hits arrive faster
			// than DamageBundle.time.
			bundle.setTimer();

			damageObject = bundle.damgeObj;
			damageObject.PlayDamageBundle(partyType, charaId, damage, type);
			m_damageDepth += damageObject.SetDepth(m_damageDepth);
		}

		// The quake runs on both paths, but only for objects that report IsDamage and only when a
		// subclass supplies the cockpit character.
		if( damageObject != null && damageObject.IsDamage() )
		{
			GameCockpitChara chara = GetCockpitChara( charaId, partyType );
			
			if( chara != null )
			{
				chara.SetQuake( CHARA_QUAKE_TIME, CHARA_QUAKE_FORCE );
			}
		}
	}

	/// <summary>
	/// Always shown on the player side as RECOVER_NORMAL at the zero position with the fixed
	/// RECOVER_DEPTH; it does not check IsCockpitDamageOff.
	/// </summary>
	public void CreateRecover( PartyCharaID charaId, int damage )
	{
		GameCockpitDamage recoverDamageObject = GetNextDamageObject();
		PartySideType    recoverDamagePartyType = PartySideType.Player;
		DamageType       recoverDamageType = DamageType.RECOVER_NORMAL;
		if( recoverDamageObject != null ){
			Vector3 recoverDamagePos = Vector3.zero;
			
			recoverDamageObject.Play( charaId, recoverDamagePartyType, damage, recoverDamageType, recoverDamagePos, true );
			recoverDamageObject.SetDepth( RECOVER_DEPTH );
		}
	}

	public void CreateDamageEffect( PartyCharaID charaId, PartySideType partyType, DamageEffectType type, bool bCountUp = false )
	{
		if( Game.Utility.s_gameScreen.IsCockpitDamageEffectOff() ){ return; }
		
		GameCockpitDamageEffect addObject = null;
		
		// Combo and critical popups need battle effects on, while guard and miss always take an
		// object; the combo count still rises when bCountUp is set even if no popup is shown.
		switch( type )
		{
		case DamageEffectType.EFFECT_COMBO:		// コンボはBattle演出ONの時は動作
			if( Common.GlobalWork.GetBattleEffectFlag() )
			{
				addObject = GetNextComboObject();
			}

			if( bCountUp )
			{
				CountUp( partyType );
			}

			break;
		case DamageEffectType.EFFECT_CRITICAL:	// クリティカルもBattle演出ONの時は動作
			if( Common.GlobalWork.GetBattleEffectFlag() )
			{
				addObject = GetNextCriticalObject();
			}
			break;
		case DamageEffectType.EFFECT_GUARD:
			addObject = GetNextGuardObject();
			break;
		case DamageEffectType.EFFECT_MISS:
			addObject = GetNextMissObject();
			break;
		}

		// Nothing to place, so no overlap history is recorded.
		if( addObject == null ){ return; }

		// The position is computed before SetupCharaPositioning, and the effect's left and right
		// bounds are passed along with the character.
		Vector3 pos = CalcNextDamageEffectPos( charaId );
		
		addObject.SetupCharaPositioning( charaId, partyType, DAMAGE_EFFECT_POS_LEFT, DAMAGE_EFFECT_POS_RIGHT );
		addObject.Play ( pos );
		m_damageEffectDepth += addObject.SetDepth( m_damageEffectDepth );
	}

	public void AddComboDamage( int damage )
	{
		m_comboCount.comboDamage( damage );
	}

	/// <summary>
	/// Counts up with the enemy flag set to true and adds the damage to the combo total.
	/// </summary>
	public void CountUp( int damage ) 
	{ 
		m_comboCount.countUp( true );
		m_comboCount.comboDamage( damage );
	}

	/// <summary>
	/// The flag passed to countUp is true only for the enemy side.
	/// </summary>
	public virtual void CountUp( PartySideType partyType )
	{
		m_comboCount.countUp( partyType == PartySideType.Enemy );
	}

	public virtual void  ComboReset( )
	{
		m_comboCount.countReset( );
	}

	/// <summary>
	/// partyType is ignored here; there is a single combo count.
	/// </summary>
	public virtual int	  GetComboCount( PartySideType partyType ) 
	{ 
		return m_comboCount.getCount(); 
	}

	/// <summary>
	/// Looks up the parameter on the enemy side only; on None, m_bTarget keeps its previous value.
	/// </summary>
	public virtual void SetTargetChara( PartyCharaID charaId, bool bVisibleTarget, bool bTarget )
	{
		if( charaId != PartyCharaID.None )
		{
			m_targetParam = m_charaManager.GetCharaParam(  PartySideType.Enemy, charaId );
			m_bVisibleTarget = bVisibleTarget;
			m_bTarget = bTarget;
		}
		else
		{
			m_targetParam = null;
			m_bVisibleTarget = false;
		}
	}

	/// <summary>
	/// Returns the movie material only while the movie object has a CriManaPlayer and
	/// Sofdec2Manager reports it as Playing.
	/// </summary>
	public UnityEngine.Material GetSkillMaxMovieMaterial()
	{
		if( m_skillMaxMovieObj == null ){
			return null;
		}
		
		CriManaPlayer mana = m_skillMaxMovieObj.GetComponent<CriManaPlayer>();
		if( mana == null ){
			return null;
		}

		var status = m_sofdec2Manager.GetStatus( m_skillMaxMovieObj );
		if( status != CriManaPlayer.Status.Playing ){
			return null;
		}

		return mana.movieMaterial;
	}

	public bool IsSkillMaxMovieReady()
	{
		if( m_skillMaxMovieObj == null ){
			return false;
		}

		CriManaPlayer mana = m_skillMaxMovieObj.GetComponent<CriManaPlayer>();
		if( mana == null ){
			return false;
		}

		var status = m_sofdec2Manager.GetStatus( m_skillMaxMovieObj );
		if( status == CriManaPlayer.Status.Playing )
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Falls back to CharaAttr.None when there is no target or no response unit; otherwise casts
	/// the unit's attribute value.
	/// </summary>
	public CharaAttr  GetTargetAttr()
	{
		if( m_targetParam == null ) { return CharaAttr.None; }
		INetReqQuests_decideQuest.SBattleUnit warParty = m_targetParam.GetResponceUnit();
		if( warParty == null ) { return CharaAttr.None; }
		return (CharaAttr)warParty.attribute;
	}

	/// <summary>
	/// Returns null when there is no target or no enemy unit data.
	/// </summary>
	public List<INetReqQuests_decideQuest.SWeaknessData> GetTargetWeaknessList()
	{
		if( m_targetParam == null ) { return null; }
		var data = m_targetParam.GetResponceEnemyUnit();
		if( data != null )
		{
			return data.weakness;
		}
		return null;
	}

	// ギミックカウント追加
	public virtual void AddGimmickCount( GimmickType type, int value ){}

	// ギミックカウント設定
	public virtual void SetGimmickCount( GimmickType type, int value ){}

	// ギミック取得
	public virtual int GetGimmickCount( GimmickType type )
	{
		return 0;
	}

	// ギミックカウントリセット
	public virtual void ResetGimmickCount(){}

	// ギミックカウント出現
	public virtual void GimmickCountIn() {}

	// ギミックカウント退場
	public virtual void GimmickCountOut() {}

	public virtual Vector3 GetGimmickIconPos( GimmickType type ) { return Vector3.zero; }

	protected void SetVisibleCharaCondition( bool bVisible )
	{
		foreach( var s in m_conditionChara )
		{
			s.setVisible( bVisible );
		}
	}

	// ガイドを表示する　キャラクターのポジションを渡すと、キャラを受け取る位置になる
	public virtual void DispGuide( GuideType type, PartyCharaID charaId ){}

	// ガイドのY座標を変更
	public virtual void SetGuidePos( float y ){}

	// 指定したガイドを決定する
	public virtual void DecideGuide( GuideType type ){}

	// ガイドキャンセル
	public virtual void CancelGuide() { }

	// 指定したガイドのプレ決定演出（キャラがそこへ移動したらガイドが消える演出になることを期待）
	public virtual void PlayPreDecideGuide( GuideType type ){}

	/// <summary>
	/// Along with pausing every registered object, the flag makes GetNextObject pause objects taken
	/// during the cut-in.
	/// </summary>
	public virtual void CutInPause()
	{
		m_cutInPause = true;

		// カットインポーズ
		foreach( var s in m_cockpitList )
		{
			s.CutInPause();
		}
	}
	public virtual void CutInResume()
	{
		m_cutInPause = false;

		// カットインレジューム
		foreach( var s in m_cockpitList )
		{
			s.CutInResume();
		}
	}
	public bool IsCutInPause()
	{
		return m_cutInPause;
	}
	/// <summary>
	/// Runs only for counts 1 to 5 and only when a subclass supplies a cut-in object.
	/// </summary>
	public void PlayCutIn( PartySideType partyType, PartyCharaID charaId, int count)
	{
		if( cutInObject == null ) { return; }
		if( 0 < count && count <= 5 )                              // 防御は発動しない
		{
			m_cutInCharaId = charaId;
			m_cutInCount = count;
			GameCharaStatus.ParamData param = m_charaManager.GetCharaParam( partyType, charaId );	// 現在のキャラ情報取得
			uint skillNo;
			// The special skill name is used when spAttackNum is at least 5 and the current attack
			// is the special; for example spAttackNum 4 with a special attack still shows the
			// normal skill.
			if( 5 <= param.attackData.spAttackNum && param.attackData.attackId == Game.Utility.AttackId.Special )
			{
				skillNo = param.GetResponcePartyUnit().special_skill.skill_id;
			}
			else
			{
				skillNo = param.GetResponcePartyUnit().skill.skill_id;
			}
			string skillName = m_messageMgr.getMessageCode( EResourceMessage.SKILL_NAME, skillNo ); // カットイン入れるスキル名取得
			string skillRubi = m_messageMgr.getMessageCode( EResourceMessage.SKILL_RUBI, skillNo ); // カットイン入れるスキル名取得
			cutInObject.PlayCutIn( count, partyType, charaId, skillName, skillRubi );
			// The background starts only from NONE or OUT, so a cut-in arriving during IN or LOOP
			// reuses the running background without taking another reference.
			if( m_cutInPhase == CutInPhase.NONE || m_cutInPhase == CutInPhase.OUT )
			{
				StartCutinBack();
				m_cutInPhase = CutInPhase.IN;
			}

			DispCutInChain( count );									// COCKPIT_CHAIN_NUMのアニメーション設定

			// 連続技の時は必殺、終結は発動しない
			if( count < 5 ) {
				param.GetCharaBaseObj().PlayCharaVoice( GameCharaBase.VoiceType.Skill2d );
			}
		}
	}

	/// <summary>
	/// Plays the special voice for each of the five player slots that is enabled and not dead.
	/// </summary>
	public void PlayCutInVoice()
	{
		for( int i=0; i<5; i++ ){
			GameCharaStatus.ParamData param = m_charaManager.GetCharaParam( PartySideType.Player, (PartyCharaID)i );
			if( param.enable && !param.dead ) {
				param.GetCharaBaseObj().PlayCharaVoice( GameCharaBase.VoiceType.Special2d );
			}
		}
	}

	protected virtual void DispCutInChain( int count )
	{
	}

	public bool IsPlayCutIn()
	{
		if( cutInObject == null ) { return false; }

		return cutInObject.IsPlayCutIn();
	}

	/// <summary>
	/// Restarts both depth counters, the damage group positions and the effect overlap history;
	/// SetupDamage must have created them first.
	/// </summary>
	public void TurnInit()
	{
		m_damageDepth = DAMAGE_DEPTH_START;
		m_damageEffectDepth = DAMAGE_EFFECT_DEPTH_START;
		// ダメージグループ初期化
		foreach( var damagegroup in m_damageGroup )
		{
			damagegroup.Reset();
		}
		// ダメージエフェクト表示位置関連初期化
		ResetDamageEffectPos();
	}
	
	/// <summary>
	/// Converts a world point to screen space through the character manager, back to world space
	/// through the UI camera, then divides by the panel's world scale to get panel units with z set
	/// to 0.
	/// </summary>
	public Vector3 CharaGlobalToUIPoint( Vector3 pos )
	{
		pos = m_charaManager.WorldToScreenPoint( pos );
		pos = m_uiCamera.camera.ScreenToWorldPoint( pos );
		pos.x /= m_panelObj.transform.lossyScale.x;
		pos.y /= m_panelObj.transform.lossyScale.y;
		pos.z = 0.0f;
		return pos;
	}

	public GameObject GetPanelObject()
	{
		return m_panelObj;
	}

	/// <summary>
	/// Maps charaId to its current location before looking up character data; GetCardTextureOrigin
	/// below skips this mapping.
	/// </summary>
	public Texture GetCutInTexture( PartySideType partyType, PartyCharaID charaId )
	{
		PartyCharaID location = m_charaManager.GetCharaLocation( partyType, charaId );
		return ResourceManager.getTexture( m_resourceManager.GetCharaData( partyType, location ).cutInId );
	}

	public Texture GetCardTexture( PartySideType partyType, PartyCharaID charaId )
	{
		PartyCharaID location = m_charaManager.GetCharaLocation( partyType, charaId );
		return ResourceManager.getTexture( m_resourceManager.GetCharaData( partyType, location ).cockpitIconId );
	}

	public Texture GetCardTextureOrigin( PartySideType partyType, PartyCharaID charaId )
	{
		return ResourceManager.getTexture( m_resourceManager.GetCharaData( partyType, charaId ).cockpitIconId );
	}

	public Texture GetFaceTexture( PartySideType partyType, PartyCharaID charaId )
	{
		PartyCharaID location = m_charaManager.GetCharaLocation( partyType, charaId );
		return ResourceManager.getTexture( m_resourceManager.GetCharaData( partyType, location ).faceIconId );
	}

	/// <summary>
	/// z is forced to 0 so scrolling never moves the layer in depth.
	/// </summary>
	public void SetOffset( Vector3 offset )
	{
		offset.z = 0.0f;
		m_cockpitScrollObject.transform.localPosition = offset;
	}

	public Vector3 GetScrollOffset()
	{
		return m_cockpitScrollObject.transform.localPosition;
	}

	/// <summary>
	/// Spawns the effect at the character's slot position with zero rotation, parented to the
	/// cockpit.
	/// </summary>
	public void CreateEffect( PartyCharaID charaId, int effectNo )
	{
		Vector3 pos = m_cockpitCharaPosObject[ (int)charaId ].transform.localPosition;
		Vector3 rotate = new Vector3( 0.0f, 0.0f, 0.0f );

		m_effectManager.CreateEffect( effectNo, pos, rotate, GameEffectManager.ParentType.Cockpit );
	}

	/// <summary>
	/// The slot position is local to the cockpit, so the COCKPIT object's local position is added
	/// to express it in the cockpit's parent space.
	/// </summary>
	public Vector3 GetCockpitCharaPos( PartyCharaID charaId )
	{
		// キャラ位置の座標を
		Vector3 pos = m_cockpitCharaPosObject[ (int)charaId ].transform.localPosition;
		// コックピット全体の座標を足して、それをコックピットのキャラ位置とする
		pos += GetObject(GameCockpitManager.CockpitType.COCKPIT).transform.localPosition;

		return pos;
	}

	/// <summary>
	/// Hiding moves the scroll root two screen widths to the right instead of disabling it; showing
	/// restores the zero offset and repositions live numbers.
	/// </summary>
	public void SetVisibleDamageEffect( bool bVisible )
	{
		m_bVisibleDamageEffect = bVisible;

		if( m_bVisibleDamageEffect )
		{
			SetOffset( Vector3.zero );
			RecalculateDamagePosition();
		}		
		else
		{
			// 表示のままにしておくと残骸が残るので画面外に飛ばす
			SetOffset( new Vector3( Screen.width * 2, 0.0f, 0.0f ) );
		}

		// ダメージエフェクトだけではなく、ダメージ数値も非表示にするので追加
		m_comboCount.SetVisible( m_bVisibleDamageEffect );
	}

	/// <summary>
	/// Walks only numbers still in the active list and skips null entries.
	/// </summary>
	public void RecalculateDamagePosition()
	{		
		m_damageBuffer.ForEachActive( delegate( GameCockpitDamage damage )
		                             {
			if( damage != null )
			{
				damage.RecalculatePosition();
			}
		} );
	}

	public bool GetVisibleDamageEffect()
	{
		return m_bVisibleDamageEffect;
	}

	public virtual void DispEnemySkillName( uint skillNo )
	{
	}

	public virtual void DebugReset() {}

	public virtual void ScreenTouch() {}

	public virtual void BattleTalkAllSkip() { }

	/// <summary>
	/// Null here, so quakes and HP update blocking are skipped unless a subclass supplies
	/// characters.
	/// </summary>
	protected virtual GameCockpitChara GetCockpitChara( PartyCharaID charaId, PartySideType partyType )
	{
		return null;
	}

	// 回復の追加
	public void AddRecover( PartySideType partyType, PartyCharaID charaId, int point ) {
		// Hearts are indexed by slot alone, so player and enemy recoveries for the same slot share
		// one heart.
		m_charaHeart[ (int)charaId ].AddRecover( partyType, charaId, point );

		GameCockpitChara chara = GetCockpitChara( charaId, partyType );
		if( chara != null )
		{
			// HP bar updates stay blocked until ApplyRecover clears the flag.
			chara.bUpdateHpProhibition = true;
		}
		m_charaHeartDisp = true;
	}
	/// <summary>
	/// Applies every heart's pending recovery, unblocks HP updates on all non-null characters, and
	/// clears the pending flag.
	/// </summary>
	public void ApplyRecover()
	{
		foreach( var chara in m_charaHeart ){
			chara.ApplyRecover();
		}
		foreach( var chara in m_cockpitChara )
		{
			if( chara != null )
			{
				chara.bUpdateHpProhibition = false;
			}
		}
		m_charaHeartDisp = false;
	}

	public virtual void SetAutoFlag( bool flag ) {}
	public virtual void CheckMovieEffect() {}

	public virtual void SetBattleSpeedUpIcon( bool flag ) {}

	// サポートリクエスト
	public virtual void SetActiveRequestButton( bool active ) {}
	public virtual void RaidCockpitStart( ) { }
	
	// サポートリクエスト中か判断する
	public bool IsSupportRequestWindowActive()
	{
		// SUPPORT, SUPPORT_NET and SUPPORT_WAIT count as the request window being open.
		switch ( m_cockpitMode )
		{
			case CockpitMode.SUPPORT:
			case CockpitMode.SUPPORT_NET:
			case CockpitMode.SUPPORT_WAIT:
				return true;
			
			default:
				return false;
		}
	}
	
	/// <summary>
	/// Reference counted: only the first caller shows the background and plays its enter animation.
	/// </summary>
	public void StartCutinBack()
	{
		// 背景のアニメ
		if( cutinBackCount == 0 ){
			SetObjectVisible( CockpitType.CUT_IN_BACK, true );
			GetObject( CockpitType.CUT_IN_BACK ).animation.Play( "cut-back-in" );
		}
		cutinBackCount ++;
	}

	/// <summary>
	/// The exit animation plays only when the last reference is released.
	/// </summary>
	public void EndCutinBack()
	{
		cutinBackCount --;
		
		// 背景のアニメ
		if( cutinBackCount == 0 ){
			GetObject( CockpitType.CUT_IN_BACK ).animation.Play( "cut-back-out" );
		}
	}

	/// <summary>
	/// ダメージバンドル
	/// </summary>
	protected class DamageBundle
	{
		/// <summary>
		/// The damage object this slot is reusing, or null when the bundle is idle.
		/// </summary>
		public GameCockpitDamage damgeObj;
		public UserValue timer;

		public DamageBundle()
		{
			damgeObj = null;
			timer = new UserValue();
			setTimer();
		}

		/// <summary>
		/// Shared by every bundle; a change takes effect at each bundle's next setTimer.
		/// </summary>
		public static float time = 1.0f;
		public void setTimer()
		{
			timer.initialize();
			timer.setTimer(time);
		}
	}

	/// <summary>
	/// ダメージ数値のバッファ
	/// </summary>
	/// <typeparam name='TCockpitObject'>
	/// 数値フォーマットのタイプ
	/// </typeparam>
	protected class DamageBufferObject<TCockpitObject>
		where TCockpitObject : GameCockpitBase
	{
		/// <summary>
		/// Active objects in acquisition order, so the oldest is first; free objects are kept in a
		/// list used as a stack.
		/// </summary>
		private LinkedList<TCockpitObject> m_bufferActive;
		private List<TCockpitObject> m_bufferFree;
		private int m_bufferMax;
		private int m_bufferAdd;
		private CreateFunction m_createFunction;
		private GameObject m_parent;

		/// <summary>
		/// Must fill every element of addList; baseIndex is the pool size before the call.
		/// </summary>
		public delegate void CreateFunction(ref TCockpitObject[] addList, int baseIndex, GameObject parent);
		
		/// <param name='bufferMax'>
		/// オブジェクトの最大数
		/// </param>
		/// <param name='bufferAdd'>
		/// オブジェクトの増加量
		/// </param>
		/// <param name='createFunction'>
		/// オブジェクトの生成処理
		/// </param>
		public DamageBufferObject(
			int bufferMax, 
			int bufferAdd, 
			CreateFunction createFunction, 
			GameObject root,
			string parentName = null)
		{
			m_bufferMax = bufferMax;
			m_bufferAdd = bufferAdd;
			m_createFunction = createFunction;
			
			// アクティブなバッファ
			m_bufferActive = new LinkedList<TCockpitObject>();
			// 未使用バッファ
			m_bufferFree = new List<TCockpitObject>();
			
			// Without a name, objects go straight under root; otherwise under a new child reset to
			// identity position, scale and rotation.
			if( parentName == null ){
				m_parent = root;
			}else{
				m_parent = new GameObject( parentName );
				global::Game.Utility.setGameObjectHierarchyParent( m_parent, root );
				m_parent.transform.localPosition = Vector3.zero;
				m_parent.transform.localScale = Vector3.one;
				m_parent.transform.localRotation = Quaternion.identity;
			}
		}
		
		// 未使用バッファからオブジェクトを一つ取り、アクティブバッファに繋ぐ
		public TCockpitObject GetNextObject( bool cutInPause ) {
			// 残りが一つもなければ増加量分追加
			if( m_bufferFree.Count <= 0 )
			{
				// Grows by one step when nothing is free; at the cap IncreaseObject does nothing
				// and the free list stays empty.
				IncreaseObject();
			}
			
			TCockpitObject ret = default(TCockpitObject);

			// 全部アクティブなら一番古いオブジェクトを使い回す
			if (m_bufferFree.Count <= 0)
			{
				// At the cap, the oldest active object is taken and moved to the end, so it
				// restarts as the newest popup.
				ret = m_bufferActive.First.Value;
				m_bufferActive.RemoveFirst();
				m_bufferActive.AddLast(ret);
			}
			// 未使用バッファから取り出す
			else
			{
				// Taking from the end of the list keeps the removal cheap.
				int last = m_bufferFree.Count - 1;
				ret = m_bufferFree[last];
				m_bufferFree.RemoveAt( last );
				m_bufferActive.AddLast( ret );
			}
			
			// カットイン停止演出ならポーズ、そうでなければレジューム
			if( cutInPause )
			{
				// Pause state is set on every fetch, so a recycled object matches the current
				// cut-in state.
				ret.CutInPause();
			}
			else
			{
				ret.CutInResume();
			}
			
			return ret;
		}
		
		// オブジェクトの増加量
		public void IncreaseObject() {
			// Example: the damage pool first holds 0 objects and creates 10 named from index 0;
			// once it reaches 200 it no longer grows.
			int count = this.m_bufferActive.Count + this.m_bufferFree.Count;
			
			// 最大数を超えていれば動作しない
			if( count >= this.m_bufferMax ){ 
				return; 
			}
			
			// 指定量分増やす
			TCockpitObject[] add = new TCockpitObject[ this.m_bufferAdd ];
			this.m_createFunction.Invoke(ref add, count, this.m_parent);
			m_bufferFree.AddRange(add);
		}

		// ダメージのUpdate処理
		public void Update()
		{
			// アクティブバッファをすべて回す（終わったダメージが消えていく）
			LinkedListNode<TCockpitObject> node = this.m_bufferActive.First;
			// Only finished objects at the head are freed; the loop stops at the first active one,
			// so a finished object behind it waits for a later frame.
			while( node != null ){
				TCockpitObject obj = node.Value;
				if( obj.isActive ){ break; }

				LinkedListNode<TCockpitObject> rm = node;
				// The next node is read before removal, since a removed node no longer links to
				// its neighbour.
				node = node.Next;	// 次のリスト取得しておかないと不正アクセスになる

				// アクティブバッファから外して、未使用バッファに追加
				m_bufferActive.Remove( rm );
				m_bufferFree.Add( obj );
			}
		}

		public void ForEachActive( System.Action< TCockpitObject > func )
		{
			// アクティブバッファをすべて回す
			foreach( var obj in m_bufferActive ){
				// Calls the action on active objects only, oldest first.
				func.Invoke( obj );
			}
		}
	}
}
