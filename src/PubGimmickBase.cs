/*
 * Models one item on a table and its pickup motion. Init copies the drop position set through
 * initPos into the start position, calls SetupTargetPos to place the item and pick a clamped
 * random landing offset and launch values, then leaves it in Wait. CollectStart records the
 * current position, switches to Collect, turns a frame count into a delay and, for Money, creates
 * a hidden particle effect. Update counts that delay down and then runs PhaseCollect. PhaseCollect
 * moves the item along a falling arc until the move time passes, snaps it to the landing point and
 * sets End so the owner can call Release.
 */
using UnityEngine;

public class PubGimmickBase : GameObj
{
	//============================
	// 定数
	//============================
	static protected readonly float MOVE_TIME_MIN   =   2.0f;	// 投げ出し時のMIN
	static protected readonly float MOVE_TIME_MAX   =   2.0f;	// 投げ出し時のMAX

	static protected readonly float GRAVITY         = 14000f;	// 重力の加速度

	static protected readonly float X_MIN           =   10f;	// X座標ランダム加算値MIN
	static protected readonly float X_MAX           =  100f;	// X座標ランダム加算値MAX

	static protected readonly float Y_MIN           =   10f;	// Y座標ランダム加算値MIN
	static protected readonly float Y_MAX           =   60f;	// Y座標ランダム加算値MAX

	static protected readonly float FIRST_HEIGHT_MIN  =   0f;	// 初期高さランダムMIN
	static protected readonly float FIRST_HEIGHT_MAX  = 100f;	// 初期高さランダムMAX

	static protected readonly float COLLECT_FIRST_SPEED_ADD        =   7f;	// 吸込み時に一律上がる速度
	static protected readonly float COLLECT_FIRST_SPEED_SCALE      =  0.01f;	// 吸込み時に開始位置にかける比率

	static protected readonly float COLLECT_FIRST_SPEED_RANDOM_MIN =   7.5f;	// 吸込み時ランダム幅MIN
	static protected readonly float COLLECT_FIRST_SPEED_RANDOM_MAX =   9.0f;	// 吸込み時ランダム幅MAX
	static protected readonly float COLLECT_FIRST_SPEED_RANDOM_RATE =  0.2f;	// 吸込みランダム幅比率

	static protected readonly float COLLECT_ACCEL  =   4.0f;	// 吸込み時の加速度

	static protected readonly float COLLECT_LAST_SCALE = 0.1f;	// 吸込み時の最終状態のスケール

	/// <summary>
	/// These are bounds in the item's own plane coordinates. SetupTargetPos clamps the landing x to
	/// at least SCREEN_LEFT and the landing z (depth) between SCREEN_BOTTOM and SCREEN_TOP.
	/// </summary>
	static protected readonly float SCREEN_LEFT    = -304f;	// 画面左端
	static protected readonly float SCREEN_BOTTOM  =  -80f;	// 画面下端
	static protected readonly float SCREEN_TOP     =  260f;	// 画面上端

	/// <summary>
	/// SetPosition adds this to the displayed y after folding the plane z into it.
	/// </summary>
	static protected readonly float OFFSET_Y       =   16.0f;	// 表示用座標Y調整

	// キャラの位置を全吸い寄せ時に上げる値
	static protected readonly float COLLECT_CHARA_Y	= 60.0f;

	//============================
	// 列挙子
	//============================
	public enum Phase {
		/// <summary>
		/// Only Wait, Collect and End are set or tested here. Init sets Wait, CollectStart sets
		/// Collect and PhaseCollect sets End. isCollect also counts CollectWait as collecting.
		/// </summary>
		Occurrence = 0,
		Wait,
		CollectWait,
		Collect,
		CollectEnd,

		End,
		
		Max,
	}

	//============================
	// メンバー変数
	//============================
	GameObject c_effectTop		= null;

	protected float m_firstSpeed;	// 初速
	protected float m_moveTime;		// 移動時間
	
	protected Vector3 m_firstPos	= new Vector3(0f, 0f, 0f);	// 初位置
	/// <summary>
	/// The landing point is m_firstPos + m_targetVec. m_firstPos is the drop position after Init
	/// and the current position after CollectStart.
	/// </summary>
	protected Vector3 m_targetVec	= new Vector3(0f, 0f, 0f);	// 次位置（相対）

	protected float m_firstAngleXSin;

	/// <summary>
	/// Display-space position. SetPosition folds the plane z into y and derives depth from it,
	/// while PhaseCollect moves it directly.
	/// </summary>
	Vector3 m_position      = new Vector3(0f, 0f, 0f);			// 位置
	/// <summary>
	/// Per-step velocity used by PhaseCollect. Every SetPosition call resets it to zero.
	/// </summary>
	Vector3 m_vector        = new Vector3(0f, 0f, 0f);			// 移動ベクトル

	protected float m_collectFirstSpeed = 0f;
	/// <summary>
	/// Delay in seconds that must run out before PhaseCollect starts moving the item. It is set
	/// from a frame count at 30 per second.
	/// </summary>
	float m_CollectWait = 0f;	//！< 吸い込みまでのウェイト

	Phase 			m_phase;			// 現在のPhase
	protected float m_time = 0f;					// 時間
	protected Vector3 m_dropPos;
	protected Vector3 m_collectPos;
	protected Vector3 m_settingPos;

	int[] m_gimmickParams = null;

	GameObject m_effectObj = null;
	GimmickType m_gimmickType = GimmickType.Money;
	int m_drawMesh;	// 描画するメッシュ番号
	int m_drawIndex;	// 描画するインデックス番号

	// アニメーション
	float		m_animTimer;		///< アニメーションタイマー

	//! アニメーションの再生時間
	float		m_animLength;

	//============================
	// プロパティ等（基本的に外部からノータッチで）
	//============================
	GameObject effectTop {
		get {
			// The lookup runs on first access and the result is cached. A null result is looked up
			// again on the next access.
			if(c_effectTop == null) {
				GameObject backGround = ResourceManager.getLoadedGameObject( "MyPage3dRoot" );
				c_effectTop = Utility.getGameObject( backGround, "Effect" );
			}

			return c_effectTop;
		}
	}
	
	public Vector3 position {
		get { return m_position; }
		set { m_position = value; }
	}
	
	protected Vector3 firstPos {
		get { return m_firstPos; }
		set { m_firstPos = value; }
	}

	public Phase phase {
		get { return m_phase; }
		set { m_phase = value; }
	}

	public Vector3 initPos {
		set { m_dropPos = value; }
	}
	
	//============================
	// 外部公開Public関数
	//============================
	public int[] gimmickParams {
		get {
			return m_gimmickParams;
		}

		set {
			m_gimmickParams = value;
		}
	}

	// EndフェーズになったかのBool値を返すプロパティ
	public bool isEnd {
		get {
			return ( m_phase == Phase.End );
		}
	}

	// 吸い込みフェーズかのBool値を返すプロパティ
	public bool isCollect {
		get {
			return ( m_phase == Phase.CollectWait || m_phase == Phase.Collect );
		}
	}

	// ギミックのタイプ
	public GimmickType gimmickType {
		get {
			return m_gimmickType;
		}

		set {
			m_gimmickType = value;
		}
	}

	// 描画するメッシュ番号
	public int drawMesh {
		get {
			return m_drawMesh;
		}

		set {
			m_drawMesh = value;
		}
	}

	// 描画するインデックス
	public int drawIndex {
		get {
			return m_drawIndex;
		}

		set {
			m_drawIndex = value;
		}
	}

	// 位置が変わったかどうか
	bool m_updateTransform = false;
	public bool updateTransform {
		get {
			return m_updateTransform;
		}

		set {
			m_updateTransform = value;
		}
	}

	// 表示用にY座標に応じたZ座標を返す
	public float itemZ {
		get {
			// Depth is derived from the landing z, not from the current position.
			return Game.Utility.GetPosZfromY( m_firstPos.z + m_targetVec.z );
		}
	}

	/*****************************************
	 * アニメーション用のアクセサ
	 */
	// タイマー
	public float animTimer {
		get {
			return m_animTimer;
		}
		set {
			m_animTimer = value;
		}
	}

	// アニメーションの再生時間
	public float animLength {
		get {
			return m_animLength;
		}
		set {
			m_animLength = value;
		}
	}

	// Animを動くか
	public virtual bool isCombine {
		// Returns true in this class, and subclasses may override it.
		get {
			return true;
		}
	}

	UnityEngine.GameObject modelData_ = null;
	public virtual UnityEngine.GameObject modelData {
		get {
			return modelData_;
		}
		set {
			modelData_ = value;
		}
	}


	/*****************************************
	 * 外部公開Public関数
	 */
	protected virtual void SetupTargetPos()
	{
		// SetPosition zeroes m_vector, so the velocity assignments below must come after this
		// call.
		SetPosition(m_firstPos);						// 位置設定

		m_moveTime = Random.Range(MOVE_TIME_MIN, MOVE_TIME_MAX);
		
		// With int arguments, Random.Range returns an integer from -10 to 9.
		m_vector.x = Random.Range(-10, 10);				// X座標オフセット
		m_vector.y = 30f;								// y座標オフセット(上空で爆ぜるように20以上に設定する)

		float scale = Random.Range(5.0f, 10.0f);
		// The range 0 to 10π covers the full circle several times, so cos and sin below give any
		// direction.
		float angle = Random.Range(0, Mathf.PI * 10.0f);


		// The x reach runs from 460 to 910 as scale goes from 5 to 10, and the z reach runs from
		// 260 to 510.
		m_targetVec.x = Mathf.Cos( angle ) * ( scale * 90.0f + 10.0f );
		
		// For example, a first x of -200 with an offset of -300 would land at -500, past -304, so
		// the offset becomes -104.
		if( m_firstPos.x + m_targetVec.x < SCREEN_LEFT ) {
			m_targetVec.x = SCREEN_LEFT - m_firstPos.x;
		}

		m_targetVec.y = 0f;

		// （手前３０レベルまで移動する予定）
		m_targetVec.z = Mathf.Sin( angle ) * ( scale * 50.0f + 10.0f );
		// The z clamps work the same way as the x clamp, keeping the landing depth within the top
		// and bottom bounds.
		if( m_firstPos.z + m_targetVec.z > SCREEN_TOP ) {
			// 上（奥）で止める
			m_targetVec.z = SCREEN_TOP - m_firstPos.z;
		}
		if( m_firstPos.z + m_targetVec.z < SCREEN_BOTTOM ) {
			// 下（手前）で止める
			m_targetVec.z = SCREEN_BOTTOM - m_firstPos.z;
		}

		/* それぞれの距離を出す */
		float length = m_targetVec.magnitude;

		// length was taken while y was 0, so it is the horizontal distance only. Setting y to
		// -firstPos.y makes the landing height 0.
		m_targetVec.y = -m_firstPos.y;


		/** Tの倍から重力を計算 */
		float lengthPow		= length * length;
		float heightPow		= m_firstPos.y * m_firstPos.y;

		float timePow		= m_moveTime * m_moveTime;
		// This evaluates to 196,000,000.
		float gravPow		= 2.0f * 2.0f * 10.0f * 10.0f * 10.0f * 10.0f * 10.0f * 10.0f * 7 * 7;

		// With a move time of 2, timePow is 4 and the last term is 196,000,000, so the speed is
		// the square root of (length² + height²)/4 - 11200 + 196,000,000.
		m_firstSpeed = Mathf.Sqrt( ( lengthPow + heightPow ) / timePow - 11200f +  gravPow * timePow / 4.0f );

		// Sin計算
		float moveAngleSin = length / ( m_firstSpeed * m_moveTime );

		// Cos計算
		m_firstAngleXSin   = Mathf.Sqrt( ( 1 - moveAngleSin * moveAngleSin ) );

	}
	/*****************************************
	 * Public関数
	 */
	public virtual void Release() {
		// For Money, only the particle effect is destroyed (deferred Destroy) and its reference
		// cleared. For Material, the model is destroyed at once.
		switch( m_gimmickType ) {
		case GimmickType.Money:
			if( m_effectObj != null ) {
				GameObject.Destroy( m_effectObj );
				m_effectObj = null;
			}
			break;

		case GimmickType.Material:
			GameObject.DestroyImmediate( modelData_ );
			break;
		}
	}

	
	public override void Init() {
		// initPos must be set before Init is called, otherwise the item starts at the default zero
		// vector.
		m_firstPos   = m_dropPos;
		SetupTargetPos();

		m_phase      = Phase.Wait;
		m_time       = 0f;
		// A value of -1 marks the item as not yet assigned a mesh slot.
		m_drawMesh	 = -1;
		m_drawIndex	 = -1;
	}

	//--------------------------------------------------
	//!< @brief		位置の変更
	//! @param[in]	pos:	変更先の位置
	//--------------------------------------------------
	protected void SetPosition(Vector3 pos)
	{
		m_settingPos = pos;

		// For example, pos (10, 5, 20) gives a display position of (10, 41, GetPosZfromY(20)).
		m_position = new Vector3( pos.x,
		                          pos.y + pos.z + OFFSET_Y,
		                          Game.Utility.GetPosZfromY(pos.z) );


		
		// 再配置してアニメ影響地をリセットする
		m_vector = new Vector3(0f,0f,0f);
		// Marks the transform as changed for whatever reads updateTransform.
		m_updateTransform = true;
	}

	//--------------------------------------------------
	//!< @brief		更新関数
	//--------------------------------------------------
	public override void Update() {
		// コインならば
		if( gimmickType == GimmickType.Money ) {
			switch( m_phase ) {
			case Phase.Wait:
				PhaseWait();
				break;

			case Phase.Collect:
				// Movement starts only once the staggered delay set in CollectStart has run out.
				if( m_CollectWait > 0f ) {
					m_CollectWait -= Time.deltaTime;
				} else {
					PhaseCollect();
				}
				break;

			case Phase.End:
				break;
			}
			
			// The timer wraps into [0, animLength). The loop handles frames longer than one cycle,
			// and the > 0 guard keeps a zero length from looping forever.
			if( animLength > 0.0f ) {
				m_animTimer += Time.deltaTime;
				while( m_animTimer >= animLength ) {
					m_animTimer -= animLength;
				}
			}
		} else if( m_gimmickType == GimmickType.Material ) {
			// Only Material items run the base GameObj update.
			base.Update();	// マテリアル落下

			// Material items stay frozen in every phase until a model is assigned.
			if( modelData_ != null ) {
				switch( m_phase ) {
				case Phase.Wait:
					{
						Vector3 vPos = position;
						// The model is drawn one unit below the logical position while it waits.
						vPos.y --;
						modelData_.transform.localPosition = vPos;
					}
					break;

				case Phase.Collect:
					if( m_CollectWait > 0f ) {
						m_CollectWait -= Time.deltaTime;
					} else {
						PhaseCollect();
					}
					break;

				case Phase.End:
					break;
				}
			}
		}
	}

	//! Occurence時の挙動
	protected virtual void PhaseOccurrence() {
	}

	//! Wait時の挙動
	protected virtual void PhaseWait() {
	}

	//! Collect時の挙動
	protected virtual void PhaseCollect() {
		// Time accumulates only on frames after the delay has run out.
		m_time += Time.deltaTime;

		// Once the accumulated time reaches the move time, the item is snapped to the landing
		// point.
		if ( m_time >= m_moveTime ) {
			// 終了地点に仮止め（Particleの処理待ち）
			SetPosition( m_firstPos + m_targetVec );

			// 終了時のみなので、Endに行く
			m_phase = Phase.End;

			// Particleしているのならば
			if( m_effectObj != null ) {
				// Particleを終了させる
				GameObject.Destroy( m_effectObj );
				m_effectObj = null;
			}
		} else {
			// 時間の経過分だけ進める
			m_position.x += m_vector.x * 30 * Time.deltaTime;
			m_position.y += m_vector.y * 30 * Time.deltaTime;

			// 落下加速度
			m_vector.y += -10 * 15 * Time.deltaTime;

			switch( m_gimmickType ) {
			case GimmickType.Money:
				break;
					
			case GimmickType.Material:
				// Update reaches this point for Material only when modelData_ is set.
				modelData.transform.localPosition = m_position;
				break;

			}
			m_updateTransform = true;

			// Particleしているのならば
			if( m_effectObj != null ) {
				// Particleの位置を更新して表示する
				m_effectObj.transform.localPosition = new Vector3( m_position.x, m_position.y, 0f );
				m_effectObj.SetActive( true );
			}
		}
	}

	//--------------------------------------------------
	//!< @brief		終了地点の取得
	//! @return		位置
	//--------------------------------------------------
	virtual protected Vector3 GetCollectPos() {
		// The base implementation returns the zero vector.
		return new Vector3();
	}

	//--------------------------------------------------
	//!< @brief		トドマリからの開始
	//! @param[in]	終了地点
	//--------------------------------------------------
	public void CollectStart(int wait) {

		// The current display position becomes the start of the collect move.
		m_firstPos    = m_position;

		m_phase      = Phase.Collect;

		// For example, a wait of 3 frames gives 0.1 seconds.
		m_CollectWait = (float)wait / 30.0f;

		if( m_gimmickType == GimmickType.Money ) {
			// The effect starts hidden and PhaseCollect shows it once the item moves.
			m_effectObj = GameObject.Instantiate( ResourceManager.getPrefab( Common.GlobalWork.GetCommonEffectResId( Common.GlobalWork.CommonEffect._02007 ) ) ) as GameObject;
			m_effectObj.SetActive( false );
			m_effectObj.transform.parent = effectTop.transform;
			Utility.changeLayer( m_effectObj, (int)Common.define.Layers._19 );
		}
	}
}
