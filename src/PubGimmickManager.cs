/*
 * Owns the items on the tables. GimmickDataInit loads the drop and material prototypes, reads
 * animation lengths and builds the combine meshes. CreateGimmick then appends one PubGimmickBase
 * per slot, or null for an empty slot. Each Update ticks the timers, updates the items, releases
 * and nulls finished ones, and hands slices of the list to the meshes. CollectStart starts pickup
 * on one table in priority groups, throttled by WaitTime. DropId, MaterialId and MaterialImageId
 * must be set before GimmickDataInit and CreateGimmick use them, and release tears everything
 * down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PubGimmickManager : GameManagerBase {
	
	//============================
	// 定数
	//============================
	static readonly float					COLLECT_TIME_SHIFT_MIN       = 0f;		// 吸込み時間MIN
	static readonly float					COLLECT_TIME_SHIFT_MAX       = 0.7f;		// 吸込み時間MAX

	//============================
	// メンバー変数
	//============================
	GameObject m_top;
	
	List<PubGimmickBase> m_gimmickList = null;

	GameGimmickCombineMesh[] m_meshList = null;

	GameObject m_originalObject			= null;
	GameObject m_originalObjectMaterial	= null;
	uint DropId_ = 0;
	uint MaterialId_ = 0;
	System.Collections.Generic.Dictionary<int, uint> MaterialImageId_;

	List<GameObject> MaterialObjectList_ = null;

	uint TableNum_ = 5;
	uint LineNum_ = 3;
	uint ItemMax_ = 4;
	/// <summary>
	/// Slots per table. CollectStart uses tableNo * 10 as the first slot of a table.
	/// </summary>
	uint TableItemMax_ = 10;

	/// <summary>
	/// Indexed by GimmickType, where null means no animation. Only the first entry names one.
	/// </summary>
	static string[] ANIM_NAME = {
		"coin",
		null,	// ギミックの最大数だけ必要
		null,	// ギミックの最大数だけ必要
		null,	// ギミックの最大数だけ必要
		null,	// ギミックの最大数だけ必要
		null,	// ギミックの最大数だけ必要
		null,	// ギミックの最大数だけ必要
	};


	float[] m_animLength = new float[(int)GimmickType.Max];

	// シーケンス制御
	float WaitTime_ = 0f;

	/// <summary>
	/// Per-type sound cooldown in seconds. It counts down in Update and is set by PlayGimmickGetSe.
	/// </summary>
	float[] m_seTimer = new float[(int)GimmickType.Max];	///< SEのタイマー

	public uint DropId
	{
		set { DropId_ = value; }
	}
	
	public uint MaterialId
	{
		set { MaterialId_ = value; }
	}

	public uint TableNum
	{
		get { return TableNum_; }
		set { TableNum_ = value; }
	}

	public uint LineNum
	{
		get { return LineNum_; }
		set { LineNum_ = value; }
	}

	public uint ItemMax
	{
		get { return ItemMax_; }
		set { ItemMax_ = value; }
	}

	public System.Collections.Generic.Dictionary<int, uint> MaterialImageId
	{
		set { MaterialImageId_ = value; }
	}
	

	//============================
	//	メンバ関数
	//============================
	//============================
	/**
	 * @brief	コンストラクタ
	 */
	//============================
	public PubGimmickManager() {
		TableNum_ = 5;
		LineNum_ = 3;
	}

	public override void Init() {
		m_gimmickList = null;
		MaterialObjectList_ = new List<GameObject>();
	}

	public override void Update() {
		WaitTime_  -= Time.deltaTime;
		if( WaitTime_ < 0f ) {
			WaitTime_ = 0f;
		}

		// Nothing runs until GimmickDataInit creates the list.
		if( m_gimmickList == null ) {
			return;
		}

		// SE
		for( int i = 0; i < (int)GimmickType.Max; i ++ ) {
			if( m_seTimer[ i ] > 0f ) {
				m_seTimer[ i ] -= Time.deltaTime;
			}
		}

		// Finished items are nulled rather than removed, so a list index keeps mapping to the same
		// table slot.
		for( int i = m_gimmickList.Count - 1; i >= 0; i -- ) {
			PubGimmickBase gimmick = m_gimmickList[ i ];

			if( gimmick != null ) {
				gimmick.Update();

				if (gimmick.isEnd) {
					gimmick.Release();
					m_gimmickList[ i ] = null;
				}
			}
		}

		// ギミックのリストを一時的に別に確保してメッシュに設定する		
		int start = 0;
		// Meshes take 3, 4, 3 slots in turn, so each three meshes cover one table's 10 slots. For
		// example, mesh 0 takes slots 0-2, mesh 1 slots 3-6, mesh 2 slots 7-9 and mesh 3 slots
		// 10-12. Null slots still advance start.
		for( int i = 0; i < m_meshList.Length; i ++ ) {
			List<PubGimmickBase> list = new List<PubGimmickBase>();

			int max = ( i % 3 == 1 ) ? 4 : 3;
			for( int j = 0; j < max; j ++ ) {
				if( start >= m_gimmickList.Count ) { break; }

				if( m_gimmickList[ start ] != null ) {
					list.Add( m_gimmickList[ start ] );
				}

				start ++;
			}

			// Every mesh receives a list, even an empty one.
			m_meshList[ i ].UpdateMesh( list );
		}
	}

	//=================================================
	// ギミックデータの取得
	//=================================================
	public void GimmickDataInit() {
		m_top = GameObject.Find("MyPage_3d_Root/Anchor/ModelRoot/pubCharacter");
		// Parents each prototype under m_top, resets its local transform, scales it by 64 and sets
		// its layer.
		Action<Transform> initSetter = delegate( Transform transform ) {
			transform.parent                = m_top.transform;
			transform.localPosition         = Vector3.zero;
			transform.localRotation         = Quaternion.identity;
			
			 // この3Dは1/64縮尺
			transform.localScale            = 64 * Vector3.one;
			Utility.changeLayer( transform.gameObject, (int)Common.define.Layers._17 );
		};

		m_originalObject		= GameObject.Instantiate( ResourceManager.getPrefab( DropId_ ) ) as GameObject;
		initSetter( m_originalObject.transform );
		m_originalObjectMaterial= GameObject.Instantiate( ResourceManager.getPrefab( MaterialId_ ) ) as GameObject;
		initSetter( m_originalObjectMaterial.transform );

		// アニメーションの取得
		for( int i = 0 ; i < (int)GimmickType.Max ; i ++ ) {
			string name = GetAnimationName( (GimmickType)i );

			if( name != null ) {
				// Lengths come from the drop prototype's legacy animation component.
				m_animLength[ i ] = m_originalObject.animation[ name ].length;
			} else {
				m_animLength[ i ] = 0.0f;
			}
		}

		// The prototypes stay hidden and serve only as templates.
		m_originalObject.SetActive( false );
		m_originalObjectMaterial.SetActive( false );

		m_gimmickList        = new List<PubGimmickBase>();
		
		m_gimmickList.Clear();


		for( int i = 0 ; i < (int)GimmickType.Max ; i ++ ) {
			m_seTimer[i] = 0f;	// SEのタイマーを初期化
		}
		
		
		// ギミック描画用メッシュの生成
		m_meshList = new GameGimmickCombineMesh[ LineNum_ * TableNum_ ];
		for( int i = 0; i < m_meshList.Length; i ++ ) {
			m_meshList[ i ] = new GameGimmickCombineMesh();
			m_meshList[ i ].Init();
			m_meshList[ i ].Setup( i, m_top, m_originalObject, 0f, 0f );
		}
	}
	
	//データを指定してYガーデンオブジェクトを生成する
	public bool CreateGimmick( List<INetReqMypages_getAsyncMypageData.SItem> NetTableItems_, List<Vector3> PosList  ) {

		//テーブル上のアイテム全て描画
		for(int i=0; i<NetTableItems_.Count; i++)
		{
			//アイテムがないならnullで埋める
			if (NetTableItems_[i] == null) {
				// An empty slot still takes a list entry so later indices stay aligned with table
				// slots.
				m_gimmickList.Add( null );
				continue;
			}

			GameObject EffectObjectIcon = null;
			PubGimmickBase GimmickBase = new PubGimmickBase();
			
			GimmickBase.gimmickParams		= null;

			// アニメーション
			GimmickBase.animLength          = m_animLength[ ( (int)GimmickBase.gimmickType ) ];
			// A zero length gives a start time of 0.
			GimmickBase.animTimer			= UnityEngine.Random.Range( 0.0f, GimmickBase.animLength );


			// 位置はギミックのマネージャー側で制御する
			if( i < PosList.Count ) {
				GimmickBase.initPos				= PosList[ i ];
			} else {
				GimmickBase.initPos				= new Vector3( 0.0f,
															   0.0f,
															   0.0f );
			}

			// IDからモデルを作る
			if( Common.GlobalWork.GetMasterTblUniqueID( NetTableItems_[ i ].item_id ) == Common.GlobalWork.MasterTblUniqueID.Money ) {
				GimmickBase.gimmickType = GimmickType.Money;
			} else {
				GimmickBase.gimmickType = GimmickType.Material;

				// モデルを生成して表示位置を含めて各種初期化する
				EffectObjectIcon = GameObject.Instantiate( m_originalObjectMaterial ) as GameObject;
				// The Dictionary indexer throws if image_no has no entry in MaterialImageId_.
				EffectObjectIcon.renderer.material.mainTexture  = ResourceManager.getTexture( MaterialImageId_[ NetTableItems_[ i ].image_no ] );
				EffectObjectIcon.transform.localPosition = ( i < PosList.Count ) ? PosList[ i ] : Vector3.zero;
				EffectObjectIcon.SetActive( true );
				Utility.setGameObjectHierarchyParentFixTransform( EffectObjectIcon, m_top );
				// Tracked here so release can destroy it.
				MaterialObjectList_.Add( EffectObjectIcon );

				// 適切なスケールに変更する
				EffectObjectIcon.transform.localScale *= 2.0f;
			}
			GimmickBase.modelData			= EffectObjectIcon;
			// Init runs after initPos is set, so the start position is the slot position.
			GimmickBase.Init();

			m_gimmickList.Add( GimmickBase );
		}
		
		return true;
	}

	public float WaitTime {
		get {
			return WaitTime_;
		}

		set {
			WaitTime_ = value;
		}
	}

	/// Tableの吸い込み開始
	public List<int> CollectStart( int tableNo ) {
		// このスロットの変更されたインデックスを格納する
		List<int> changeIndex = new List<int>();

		//----------------------
		// 吸い込みを行う
		//----------------------
		int sortIndex = 0;

		//----------------------
		// シーケンス進行チェック
		//----------------------
		if( WaitTime_ <= 0 ) {
			// 上から順番に吸い込んでいく
			int[] priolity = { 0, 3, 7, 10 };

			int start = 0;
			int end = 0;

			int prioCount = 0;

			bool find = true;
			do {
				start = ( int )( tableNo * TableItemMax_ + priolity[ prioCount + 0 ] );
				end   = ( int )( tableNo * TableItemMax_ + priolity[ prioCount + 1 ] );

				for( int i = start ; i < end ; i ++ ) {
					// nullでなければ吸い込みセットに入る
					if( ( m_gimmickList[ i ] != null ) &&
						( m_gimmickList[ i ].phase == PubGimmickBase.Phase.Wait ) ) {
						
						// シーケンス制御用の間隔を入れる
						WaitTime_ = 0.2f;

						//----------------------
						// ギミックに情報を設定
						//----------------------
						// ウェイトの値でエフェクトの出現を隠す
						m_gimmickList[ i ].CollectStart( sortIndex ++ );

						// SE処理
						PlayGimmickGetSe( m_gimmickList[ i ].gimmickType );

						//----------------------
						// Indexの格納
						//----------------------
						changeIndex.Add(i);

						find = false;
					}
				}

				// The limit of 3 keeps priolity[prioCount + 1] within the four entries.
				prioCount ++;
			} while( find && ( prioCount < 3 ) );
		}

		return changeIndex;
	}

	// ギミックのタイプを見てSEの取得
	public void PlayGimmickGetSe( GimmickType type ) {
		// 0.2秒以内なら再生しない
		if( m_seTimer[ ( int )( type ) ] <= 0f ) {
			switch( type ) {
			case GimmickType.Money:
				GameManager.playSe( GameManager.eSeType.SeType_GetCoin );
				break;

			case GimmickType.Material:
				GameManager.playSe( GameManager.eSeType.SeType_GetMaterial );
				break;
			}
			m_seTimer[ ( int )( type ) ] = 0.2f;
		}
	}

	public static string GetAnimationName( GimmickType type ) {
		// type must be within ANIM_NAME's length.
		return ANIM_NAME[ ( int )( type ) ];
	}

	
	// ギミックの個数を取得する
	public int GetGimmickCount() {
		// The count includes null slots.
		return m_gimmickList.Count;
	}


	public void release()
	{
		// メッシュ
		if (m_meshList != null) {
			// Meshes are released first, then material objects, then items and finally the
			// prototypes.
			for (int i = 0; i<m_meshList.Length; i++) {
				m_meshList[i].ReleaseMesh();
			}
		}

		// マテリアルのオブジェクト
		if (MaterialObjectList_ != null) {
			for (int j = 0; j < MaterialObjectList_.Count; j ++ ) {
				GameObject.DestroyImmediate( MaterialObjectList_[ j ] );
			}
		}
		
		// ギミック
		if (m_gimmickList != null) {
			for (int i = 0; i<m_gimmickList.Count; i++) {
				PubGimmickBase gimmick = m_gimmickList[ i ];
				if( gimmick != null ) {
					gimmick.Release();
				}
			}
		}

		// オリジナルオブジェクト
		if (m_originalObject!=null) {
			GameObject.DestroyImmediate(m_originalObject);
		}

		// オリジナルオブジェクト（マテリアル）
		if( m_originalObjectMaterial != null ) {
			GameObject.DestroyImmediate( m_originalObjectMaterial );
		}
	}



	// テーブルにこのテーブル番号のアイテムが置かれている個数を返す
	public int GetTableItemNum() {
		// Counts the non-null entries across the whole list.
		int result = 0;

		for( int i = 0 ; i < m_gimmickList.Count ; i ++ ) {
			if( m_gimmickList[ i ] != null ) {
				result ++;
			}
		}

		return result;
	}
}
