/*
 * Drives one dropped pickup through a ballistic scatter from its drop point, an idle wait, then a
 * flight to a target picked by the subclass, and ends with the subclass's reward step. Update
 * dispatches on m_phase each frame, and CollectStart is the outside call that moves a waiting item
 * into collection. Subclasses override GetCollectPos and PhaseCollectEnd. Logical positions (x,
 * height, depth) are projected into position, which the combined-mesh renderer reads together with
 * updateTransform, drawMesh and drawIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameGimmickBase : GameObj {
	protected const float MOVE_TIME_MIN					= 0.4f;	//飛び去るモーションの時間の最短時間
	protected const float MOVE_TIME_MAX					= 0.6f;	//飛び去るモーションの時間の最高時間

	protected const float GRAVITY						= 4000.0f;	//飛び去るモーションの重力

	protected const float X_MIN							= 10.0f;	//飛び去る位置の最短位置
	protected const float X_MAX							= 100.0f;	//飛び去る位置の最高位置
	protected const float Y_MIN							= 10.0f;	//飛び去る位置の最短位置
	protected const float Y_MAX							= 60.0f;	//飛び去る位置の最高位置
	protected const float FIRST_HEIGHT_MIN				= 0.0f;	//飛び去る高さの最短高さ
	protected const float FIRST_HEIGHT_MAX				= 100.0f;	//飛び去る高さの最高高さ

	protected const float COLLECT_FIRST_SPEED_ADD		= 7.0f;
	protected const float COLLECT_FIRST_SPEED_SCALE		= 0.01f;

	protected const float COLLECT_FIRST_SPEED_RANDOM_MIN = 7.5f;
	protected const float COLLECT_FIRST_SPEED_RANDOM_MAX = 9.0f;
	protected const float COLLECT_FIRST_SPEED_RANDOM_RATE = 0.2f;
	protected const float COLLECT_ACCEL					= 4.0f;
	protected const float COLLECT_LAST_SCALE			= 0.1f;

	protected const float SCREEN_LEFT					= -304.0f;		//画面左基準位置
	protected const float SCREEN_BOTTOM					= -100.0f;		//画面下基準位置
	protected const float SCREEN_TOP					= 260.0f;		//画面上基準位置
	
	//位置ずれ用のオフセット値(Y方向にオフセット)
	protected const float OFFSET_Y						= 16.0f;

	//キャラへの収集か自機座標への収集で決まるY座標値
	protected const float COLLECT_CHARA_Y				= 60.0f;

	//魔法陣が隠れないように念の為想定最大Zより大きい値を指定
	protected const float OBJECT_Z_MAX					= 11000.0f;
	
	private Vector3 m_position;					//位置情報
	protected float m_firstSpeed;					//飛び去る際の初速度
	protected float m_moveTime;					//飛び去る時間
	/// <summary>
	/// Start of the current motion: the launch point while scattering, then the point where
	/// collection began.
	/// </summary>
	protected Vector3 m_firstPos;					//初期位置
	/// <summary>
	/// Holds the scatter offset until collection starts, and after that the unit horizontal
	/// direction of that scatter.
	/// </summary>
	protected Vector3 m_targetVec;					//飛び去る距離
	protected float m_firstAngleXSin;				//初速度のXのサイン値	
	protected float m_collectFirstSpeed;
	private Phase m_phase;					//状態フラグ
	/// <summary>
	/// Counts up while scattering and collecting, but counts down during CollectWait.
	/// </summary>
	protected float m_time;					//時間
	protected Vector3 m_dropPos;					//ドロップの位置
	protected Vector3 m_collectPos;				//収集位置
	protected Vector3 m_settingPos;				//設定されている位置
	private int[] m_gimmickParams;				//ギミック固有パラメータ
	private Common.GlobalWork.PartySideType 	m_partySide;				//キャラクター所属ParticType
	private Common.GlobalWork.PartyCharaID		m_partyId;					//取得対象ID

	private GimmickType							m_gimmickType;				//ギミック種類
	private GameCharaManager					m_charaManager;				//キャラマネージャ
	private GameCockpitManager					m_cockpitManager;			//コックピットマネージャ
	private int									m_drawMesh;						//何番目のメッシュとして描かれているか
	private int									m_drawIndex;					//描かれているメッシュの見つけたインデックス番号
	private bool								m_updateTransform;				//座標が変更されているか
	private bool								m_fromTreasure;					//宝箱から?
	private float								m_animTimer;					//アニメーション再生時間
	private float								m_animLength;					//アニメーションの長さ
	private int									m_collectIndex;					//収集index
	protected Vector3							m_explosionAcc;					//爆発加速度
	protected float								m_absorptionAcc;				//吸収加速度


	private bool								m_settingVisibleFlag = true;	//配置表示フラグ
	private bool								m_visible = true;				//表示フラグ
	private float								m_explosionSpeed;				//爆発加速
	private float								m_absorptionSpeed;				//吸収減速


	public Vector3 position {
		get { return m_position; }
		set { m_position = value; }
	}
		
	protected Vector3 firstPos {
		get { return m_firstPos; }
		set { m_firstPos = value; }
	}

	protected Phase phase {
		get { return m_phase; }
		set { m_phase = value; }
	}
	
	public Vector3 initPos {
		set { m_dropPos = value; }
	}

	public int[] gimmickParams {
		get { return m_gimmickParams; }
		set { m_gimmickParams = value; }
	}
	
	public Common.GlobalWork.PartySideType partySide {
		get { return m_partySide; }
		set { m_partySide = value; }
	}
	
	public Common.GlobalWork.PartyCharaID partyId {
		get { return m_partyId; }
		set { m_partyId = value; }
	}
	
	/// <summary>
	/// Items are collected by the side opposite partySide: Enemy maps to Player, and any other
	/// value maps to Enemy.
	/// </summary>
	public Common.GlobalWork.PartySideType partySideReverse {
		get { return (m_partySide == Common.GlobalWork.PartySideType.Enemy) ? Common.GlobalWork.PartySideType.Player : Common.GlobalWork.PartySideType.Enemy; }
	}
	
	public bool isEnd {
		get { return (m_phase == Phase.End); }
	}

	public bool isCollect {
		get { return (m_phase == Phase.CollectWait || m_phase == Phase.Collect); }
	}
	
	public GimmickType gimmickType {
		get { return m_gimmickType; }
		set { m_gimmickType = value; }
	}
	
	public GameCharaManager charaManager {
		get { return m_charaManager; }
		set { m_charaManager = value; }
	}
		
	public GameCockpitManager cockpitManager {
		get { return m_cockpitManager; }
		set { m_cockpitManager = value; }
	}

	public int drawMesh {
		get { return m_drawMesh; }
		set { m_drawMesh = value; }
	}
	
	public int drawIndex {
		get { return m_drawIndex; }
		set { m_drawIndex = value; }
	}
	
	public bool updateTransform {
		get { return m_updateTransform; }
		set { m_updateTransform = value; }
	}
	
	public bool fromTreasure {
		get { return m_fromTreasure; }
		set { m_fromTreasure = value; }
	}

	public float itemZ {
		get { return Game.Utility.GetPosZfromY (m_firstPos.z + m_targetVec.z); }
	}

	public float animTimer {
		get { return m_animTimer; }
		set { m_animTimer = value; }
	}
	
	public float animLength {
		get { return m_animLength; }
		set { m_animLength = value; }
	}

	public virtual bool isCombine {
		get { return true; }
	}

	public virtual GameObject modelData {
		get { return null; }
		set { }
	}
	
	public int collectIndex {
		get { return m_collectIndex; }
		set { m_collectIndex = value; }
	}
	
	public bool settingVisibleFlag {
		get { return m_settingVisibleFlag; }
		set { m_settingVisibleFlag = value; }
	}

	public bool visible {
		get { return m_visible; }
		set { m_visible = value; }
	}
	
	protected float GetDeltaTime() {
		return Time.deltaTime;
	}

	protected virtual bool IsFrontOnly() {
		return false;
	}
	
	//	ターゲット座標を求める
	protected virtual void SetupTargetPos() {
		
		// Places the item at its launch point, then draws a flight time of 0.4 to 0.6 s and a
		// random direction and reach. The reach spans 10 to 100 along x and 10 to 60 along depth,
		// both scaled by one shared random length.
		SetPosition(m_firstPos);
		
		//飛び去る時間を求める
		m_moveTime = UnityEngine.Random.Range(MOVE_TIME_MIN, MOVE_TIME_MAX);
		
		// 飛散位置距離
		float length = UnityEngine.Random.Range(0.0f, 1.0f);
		// 飛散位置方向
		float angleXZ = UnityEngine.Random.Range(0.0f, Mathf.PI*2.0f);

		//消滅しないように補正値
		m_targetVec.x = Mathf.Cos(angleXZ) * (length * (X_MAX - X_MIN) + X_MIN);
		if (m_firstPos.x + m_targetVec.x < SCREEN_LEFT) {
			m_targetVec.x = SCREEN_LEFT - m_firstPos.x;
		}
		m_targetVec.y = 0;
		m_targetVec.z = Mathf.Sin(angleXZ) * (length * (Y_MAX - Y_MIN) + Y_MIN);
		// Front-only items flip a non-negative depth offset to negative, and the next clamps keep
		// the landing depth between SCREEN_BOTTOM and SCREEN_TOP.
		if (IsFrontOnly() && (m_targetVec.z >= 0.0f)) {
			m_targetVec.z = -m_targetVec.z;
		}
		if (m_firstPos.z + m_targetVec.z > SCREEN_TOP) {
			m_targetVec.z = SCREEN_TOP - m_firstPos.z;	
		}
		if (m_firstPos.z + m_targetVec.z < SCREEN_BOTTOM) {
			m_targetVec.z = SCREEN_BOTTOM - m_firstPos.z;	
		}
		
		//飛び去る距離
		float distance0 = m_targetVec.magnitude;
		
		// The item lands at height zero, so the vertical offset is minus the launch height.
		m_targetVec.y = -m_firstPos.y;

		float distance = distance0*distance0;
		float height = m_firstPos.y*m_firstPos.y;
		float time = m_moveTime*m_moveTime;
		float length2 = 40.0f*400.0f*1000.0f;
		
		// length2 equals GRAVITY squared, so speed² is (d/t)² plus (G·t/2 − h/t)², the vertical
		// speed that brings height h back to zero after time t. Example: d = 50, h = 0 and t = 0.5
		// give 10000 + 1000000, a speed of about 1005.
		m_firstSpeed = Mathf.Sqrt((distance + height)/time - (GRAVITY * m_firstPos.y) + length2*time/4);

		// The cosine is the horizontal share of the speed, so speed times the sine is the vertical
		// speed, 1000 in the example.
		float cos = distance0/(m_firstSpeed * m_moveTime);
		m_firstAngleXSin =Mathf.Sqrt(1.0f - cos*cos);
	}
	
	public virtual void Release() { }
	
	//	初期化
	public override void Init() {
		// 落とす場合はリストにあります
		if( m_partyId != Common.GlobalWork.PartyCharaID.None ) {
			// With a party ID set, the item drops from that character's start position, whose 2D y
			// becomes depth, at a random height of 0 to 100. Otherwise it starts at initPos.
			m_dropPos = charaManager.GetCharaStartPosVector3(m_partySide, m_partyId, false);
			m_firstPos.x = m_dropPos.x;
			m_firstPos.y = UnityEngine.Random.Range( 0.0f, 100.0f);
			m_firstPos.z = m_dropPos.y;
		} else {
			m_firstPos = m_dropPos;
		}
		SetupTargetPos();
		m_phase = Phase.Occurrence;
		m_time = 0.0f;

		// -1 means the item is not yet placed in a combined mesh, so the first mesh update writes
		// its vertices.
		m_drawMesh			= -1;
		m_drawIndex			= -1;
	}

    protected void SetPosition(Vector3 pos )
    {
        // Height and depth both raise the shown y, plus OFFSET_Y. Depth alone sets the shown z
        // through GetPosZfromY, capped at OBJECT_Z_MAX.
        m_settingPos = pos;
        float z = Game.Utility.GetPosZfromY(pos.z);
		if( z > OBJECT_Z_MAX ) {
			z = OBJECT_Z_MAX;
		}
		m_position = new Vector3(pos.x, pos.y + pos.z + OFFSET_Y, z);
		m_updateTransform   = true;
	}
	
	public override void Update() {
		switch(m_phase) {
		case Phase.Occurrence	: PhaseOccurrence(); break;
		case Phase.Wait			: PhaseWait(); break;
		case Phase.CollectWait	: PhaseCollectWait(); break;
		case Phase.Collect		: PhaseCollect(); break;
		case Phase.CollectEnd	: PhaseCollectEnd(); break;
		}
		
		if (animLength > 0) {
			animTimer += GetDeltaTime();
			// Wraps the timer back into the range 0 to animLength, even after a long frame.
			while (animTimer >= animLength) {
				animTimer -= animLength;
			}
		}
	}

	// 出現フェイズ
	protected virtual void PhaseOccurrence() {
		m_time += GetDeltaTime();
		
		// Once the flight time is reached, the item snaps to firstPos plus targetVec, whose height
		// is zero.
		if(m_time >= m_moveTime) {
			SetPosition(m_firstPos + m_targetVec);
			m_phase = Phase.Wait;
		}else {
			float t = m_time/m_moveTime;
			Vector3 pos;
			// Height follows the ballistic curve, while x and depth move linearly. In the example,
			// y = 1000·0.5 − 2000·0.25 = 0 at the end.
			pos.y = m_firstPos.y + (m_firstSpeed*m_firstAngleXSin)*m_time - (GRAVITY/2.0f)*m_time*m_time;
			pos.x = m_firstPos.x + (m_targetVec.x * t);
			pos.z = m_firstPos.z + (m_targetVec.z * t);
			
			SetPosition(pos);
		}
	}
	
	// 落下待ち
	protected virtual void PhaseWait() {
	}
	
	// 収集待ち
	protected virtual void PhaseCollectWait() {
		
		m_time -= GetDeltaTime();
		
		// Runs once the countdown reaches zero, or at once when CollectStart passes a non-positive
		// wait.
		if( m_time <= 0.0f ) {
			// 開始位置を保存して方向を出します(Yは使用しない)
			m_targetVec = m_settingPos-m_firstPos;
			m_targetVec.y = 0.0f;
			m_targetVec.Normalize();
			m_firstPos = m_settingPos;
			
			// ターゲット位置取得
			m_collectPos = GetCollectPos();
			
			Vector3 targetVec = m_collectPos - m_settingPos;
			targetVec.y = 0.0f;

			float explosionTimer = UnityEngine.Random.Range(4.0f, 6.0f);
			// The burst speed is 1100 plus the projection of the path to the target onto the
			// scatter direction, so a target further along that direction gives a faster burst.
			m_explosionSpeed = 1100.0f + Vector3.Dot(m_targetVec, targetVec);
			// This deceleration opposes the burst and would bring its speed to zero after 4 to 6
			// s. For example, 1100 over 5 s gives 220 per second squared.
			m_explosionAcc = (-(m_targetVec * m_explosionSpeed) / explosionTimer);
			m_absorptionSpeed = 0.0f;

			float absorptionAcc = 1900.0f;

			m_absorptionAcc = absorptionAcc;

			m_time = 0;
			m_phase = Phase.Collect;
		}
	}


	// 収集待ち
	protected void DefaultCollectWait() {
		m_time -= GetDeltaTime();
		
		if( m_time <= 0.0f) {
			m_firstPos = m_settingPos;
			m_time = 0.0f;
			
			m_collectPos = GetCollectPos();
			
			// Speed is 7 plus one hundredth of the distance, blended 80/20 with a random 7.5 to 9.
			// Example: a distance of 200 gives 9, and a draw of 8 gives 9·0.8 + 8·0.2 = 8.8.
			m_collectFirstSpeed = COLLECT_FIRST_SPEED_ADD + (m_collectPos - m_firstPos).magnitude * COLLECT_FIRST_SPEED_SCALE;
			float ran = UnityEngine.Random.Range(COLLECT_FIRST_SPEED_RANDOM_MIN, COLLECT_FIRST_SPEED_RANDOM_MAX);
			m_collectFirstSpeed = m_collectFirstSpeed * (1.0f - COLLECT_FIRST_SPEED_RANDOM_RATE) + ran * COLLECT_FIRST_SPEED_RANDOM_RATE;
			
			m_phase = Phase.Collect;
		}
	}
	
	// 収集
	protected virtual float PhaseCollect() {
		
		//爆発処理(少し隙間が開く)
		m_time += GetDeltaTime();
		// Each frame adds only this frame's burst and pull displacements, because SetPosition
		// keeps m_settingPos current.
		if( m_time > 0.0f ) {
			Vector3 pos0 = Vector3.zero;

			Vector3 vec3 = Vector3.zero;
			if (m_explosionSpeed > 0.0f) {
				Vector3 explosionPos = m_targetVec * m_explosionSpeed;
				// Burst speed is kept only as a magnitude and is rebuilt along m_targetVec each
				// frame.
				pos0 = GetDeltaAccelPos( m_explosionAcc, ref explosionPos);
				m_explosionSpeed = explosionPos.magnitude;
			}

			// The pull points from the current position to the target and is recomputed each
			// frame, with its speed rising by m_absorptionAcc per second.
			Vector3 absorptionVec = m_collectPos - m_settingPos;
			absorptionVec.Normalize();
			Vector3 absorption = absorptionVec * m_absorptionSpeed;
			Vector3 absorptionAcc = absorptionVec * m_absorptionAcc;
			vec3 = GetDeltaAccelPos( absorptionAcc, ref absorption);
			m_absorptionSpeed = absorption.magnitude;

			Vector3 setPos = m_settingPos + pos0 + vec3;
			// A negative dot product means this step passed the target, so the item is snapped
			// there, hidden and ended.
			if (Vector3.Dot(absorptionVec, m_collectPos - setPos) < 0.0f) {
				setPos = m_collectPos;
				m_visible = false;
				m_phase = Phase.CollectEnd;	
			}
			SetPosition( setPos);
		}

		return 1.0f;
	}
	
	// デフォルト収集
	protected float DefaultCollect(float accel=COLLECT_ACCEL) {
		m_time += GetDeltaTime();
		
		// Progress is (speed·time + (accel·time)²/2)·0.1, used as a fraction of the straight path.
		// Example: speed 8.8, accel 4 and time 0.5 give (4.4 + 2)·0.1 = 0.64.
		float t = (accel*m_time);
		float length = ((m_collectFirstSpeed*m_time) + (t*t/2.0f)) * COLLECT_LAST_SCALE;
		if( length < 1.0f) {
			SetPosition(m_firstPos + (m_collectPos - m_firstPos)*length);
		}else {
			SetPosition(m_collectPos);
			m_phase = Phase.CollectEnd;
		}
		return length;
	}

	private Vector3 GetDeltaAccelPos(Vector3 accelSpeed, ref Vector3 speed)
	{
		// Applies uniform acceleration over one frame: it returns v·dt + a·dt²/2 and advances the
		// caller's speed by a·dt.
		float delta = GetDeltaTime();
		Vector3 pos = (speed * delta) + (accelSpeed * 0.5f * delta * delta);

		speed = (accelSpeed * delta) + speed;
		
		return pos;
	}

	protected virtual void PhaseCollectEnd() { 
		phase = Phase.End;
	}
	
	// 収集先
	protected virtual Vector3 GetCollectPos() {
		return new Vector3();
	}
	
	// 演出待ち開始
	// [in] wait : 待ち時間
	public void CollectStart( float wait) {
		// Relies on the Phase order: items already waiting, collecting or finished ignore the
		// call, so repeated calls change nothing.
		if( (int)m_phase >= (int)Phase.CollectWait ) {
			return;
		}
		
		m_time = wait;
		if( wait <= 0.0f ) {
			PhaseCollectWait();
		} else {
			m_phase = Phase.CollectWait;
		}
	}
	
	protected Common.GlobalWork.PartyCharaID GetAliveRandomPlayer()
	{
		List<Common.GlobalWork.PartyCharaID> validPlayerList = new List<Common.GlobalWork.PartyCharaID>();
		
		// Checks slots 0 to 4 of the collecting side and skips empty, disabled, dead or
		// zero-virtual-HP members. Each remaining member is equally likely, and None is returned
		// when no member remains.
		for(int i = 0; i < 5; ++i ) {
			
			GameCharaStatus.ParamData param = charaManager.GetCharaParam( partySideReverse, (Common.GlobalWork.PartyCharaID)i );
			if( param == null ) {
				continue;
			}
			if( param.enable == false ) {
				continue;
			}
			if( param.dead == true ) {
				continue;
			}
			if( param.virtualHp <= 0 ) {
				continue;
			}
			
			validPlayerList.Add( (Common.GlobalWork.PartyCharaID)i );
		}
		
		if( validPlayerList.Count <= 0 ) {
			return Common.GlobalWork.PartyCharaID.None;
		}
		
		int r = UnityEngine.Random.Range( 0, validPlayerList.Count );
		return validPlayerList[r];
	}
	
	//奥義ゲージが満タンなキャラを他キャラより優先して取得する
	protected Common.GlobalWork.PartyCharaID GetAliveRandomPlayerSpMaxLow()
	{
		List<Common.GlobalWork.PartyCharaID> validPlayerList = new List<Common.GlobalWork.PartyCharaID>();
		for(int i = 0; i < 5; ++i ) {
			GameCharaStatus.ParamData param = charaManager.GetCharaParam( partySideReverse, (Common.GlobalWork.PartyCharaID)i );
			if( param == null ) {
				continue;
			}
			if( param.enable == false ) {
				continue;
			}
			if( param.dead == true ) {
				continue;
			}
			if( param.virtualHp <= 0 ) {
				continue;
			}
			// Members whose gauge is not full get two entries, so with one full member and one
			// not, the member that is not full is picked two times in three.
			if( param.IsSpMax()){
				validPlayerList.Add( (Common.GlobalWork.PartyCharaID)i );
			} else {
				validPlayerList.Add( (Common.GlobalWork.PartyCharaID)i );
				validPlayerList.Add( (Common.GlobalWork.PartyCharaID)i );
			}
		}
		
		if( validPlayerList.Count <= 0 ) {
			return Common.GlobalWork.PartyCharaID.None;
		}
		
		int r = UnityEngine.Random.Range( 0, validPlayerList.Count );
		return validPlayerList[r];
	}
	
	protected void PlayGimmickGetSe() {
		GameGimmickManager gimmickManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Gimmick ) as GameGimmickManager;
		gimmickManager.PlayGimmickGetSe( m_gimmickType );
	}

	//--------------------------------------------------------
	protected enum Phase {
		Occurrence		= 0,		//出現
		Wait			,			//待ち
		CollectWait		,			// 演出待ち	
		Collect			,			//収集
		CollectEnd		,			// 演出終了
		End				,				//終了
		Max				,
	}
}
