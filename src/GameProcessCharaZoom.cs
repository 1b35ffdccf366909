/* キャラズーム */
using UnityEngine;

/// <summary>
/// Zooms the camera onto one character for a skill, in four steps. ZoomStart plays the opening
/// effect and cut-ins for one frame. ZoomPause eases the camera and its orthographic size in for
/// 1.2 s. ZoomPlay follows the character with an X offset until AttackMotionStart has been called
/// and m_zoomEndTime more seconds have passed. ZoomEnd eases back, then snaps to the saved camera
/// state.
/// </summary>
public class GameProcessCharaZoom : GameProcessBase {
    //--------------------------------------------------
    // ステップ定義
    private const float m_lerpRate = 5.0f;

    enum Step
    {
        ZoomStart = 0,
        ZoomPause,
        ZoomPlay,
        ZoomEnd,        // キャラ表示メイン帯に戻る
        End ,
        Max
    };
    //------------------------------
    private Step m_step;

    //--------------------------------------------------
    // 変数

    private float m_zoomEndTime;    // ズーム解除までの時間
    /// <summary>
    /// Side and slot of the target, set by SetParam; Start reads them, so SetParam must come before
    /// Start.
    /// </summary>
    private Common.GlobalWork.PartySideType m_zoomSide = Common.GlobalWork.PartySideType.None;
    private Common.GlobalWork.PartyCharaID m_zoomCharaId = Common.GlobalWork.PartyCharaID.None;
    /// <summary>
    /// Extra X added to the camera target in ZoomPlay only.
    /// </summary>
    private float m_pauseEndOffSetX;
    private Game.Utility.SkillNum5Type m_skillType;

    /// <summary>
    /// Stays false until AttackMotionStart; ZoomPlay does not count toward m_zoomEndTime before
    /// then, so without that call the process never leaves ZoomPlay.
    /// </summary>
    private bool m_attackMotionStart;

    private GameCharaManager m_charaManager;
    private GameEffectManager m_effectManager;
    private GameBattleCockpitManager m_cockpitManager;
    
    private GameObject m_charaCamera;
    private GameObject m_effectCamera;
    private GameCharaBase m_zoomTargetChara;
    private GameObject m_zoomTargetCharaModel;
    private Vector3 m_charaCameraStartPos;
    /// <summary>
    /// Saved orthographic size; ZoomEnd eases the character camera back to it and then sets both
    /// cameras' sizes exactly.
    /// </summary>
    private float m_charaCameraStartSize;
    private Vector3 m_effectCameraStartPos;
    private float m_effectCameraStartSize;

    /// <summary>
    /// Target orthographic size of the character camera and the height above the model's origin
    /// that the camera aims at, both chosen in Start.
    /// </summary>
    private float m_zoomOrthographicSize;
    private float m_zoomCharaOffsetY;

    /// <summary>
    /// Used only for Type100, which also scales the model up to twice its start scale and back.
    /// </summary>
    private Vector3 m_zoomCharaStartScale;
    private Vector3 m_zoomCharaTargetScale;

    // コンストラクタ
    public GameProcessCharaZoom () {
	}

	//--------------------------------------------------
    // 自形態のInit
    protected override void Awake()
	{
        // ステップ
        m_step = Step.ZoomStart;
	}

    //------------------------------

	//--------------------------------------------------
    // Use this for initialization
	protected override void Start() {
        // マネージャー取得
        m_charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
        m_effectManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Effect) as GameEffectManager;
        m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameBattleCockpitManager;

        // カメラ取得
        m_charaCamera = m_charaManager.GetCharaCameraObj();
        m_charaCameraStartPos = new Vector3(m_charaCamera.transform.localPosition.x,
                                                m_charaCamera.transform.localPosition.y,
                                                m_charaCamera.transform.localPosition.z);
        m_charaCameraStartSize = m_charaCamera.camera.orthographicSize;
        m_effectCamera = m_effectManager.GetEffectCameraObj();
        m_effectCameraStartPos = new Vector3(m_effectCamera.transform.localPosition.x,
                                                m_effectCamera.transform.localPosition.y,
                                                m_effectCamera.transform.localPosition.z);
        m_effectCameraStartSize = m_effectCamera.camera.orthographicSize;

        // 敵キャラ
        m_zoomTargetChara = m_charaManager.GetCharaBaseObjectLocation( m_zoomSide, m_zoomCharaId );
        // The model transform is read every frame for the camera target and, for Type100, scaled.
        m_zoomTargetCharaModel = m_zoomTargetChara.GetModelData();
        // モデル攻撃モーションスタートフラグ
        m_attackMotionStart = false;

        //--------------------------------------------------
        INetReqQuests_decideQuest.SBattleUnit m_unitData;
        MessageData.UnitModelDataMaster m_unitModelDataMaster;

        // TYPE100は固定とする
        if( m_skillType == Game.Utility.SkillNum5Type.Type100 )
        {
            // Type100 ignores the model size and uses a fixed, larger orthographic size of 0.77
            // with a 50-unit aim offset.
            m_zoomOrthographicSize = 0.77f;
            m_zoomCharaOffsetY = 50.0f;
            m_zoomCharaStartScale = new Vector3(m_zoomTargetCharaModel.transform.localScale.x,
                                                m_zoomTargetCharaModel.transform.localScale.y,
                                                m_zoomTargetCharaModel.transform.localScale.z);
            // Twice the start scale on each axis, for example (1, 1, 1) becomes (2, 2, 2).
            m_zoomCharaTargetScale = m_zoomCharaStartScale * 2.0f;
        }
        else
        {
            // キャラ情報から最適なズーム値にする
            m_unitData = m_zoomTargetChara.GetCharaParam().GetResponceUnit();  // キャラパラムから取得
            // Other skill types look up the target's unit model in the master data and pick the
            // size and aim offset from its model size category; unknown categories fall back to
            // 0.28 and 32.
            m_unitModelDataMaster = GameManager.getUnitModelDataMaster( m_unitData.model_unit_id );
            switch( (Common.GlobalWork.ModelSizeType)m_unitModelDataMaster.model_size )
            {
            case Common.GlobalWork.ModelSizeType.Minimum:
                m_zoomOrthographicSize = 0.21f;
                m_zoomCharaOffsetY = 17.0f;
                break;
            case Common.GlobalWork.ModelSizeType.Small:
                m_zoomOrthographicSize = 0.28f;
                m_zoomCharaOffsetY = 25.0f;
                break;
            case Common.GlobalWork.ModelSizeType.Medium:
                m_zoomOrthographicSize = 0.33f;
                m_zoomCharaOffsetY = 30.0f;
                break;
            case Common.GlobalWork.ModelSizeType.Large:
                m_zoomOrthographicSize = 0.36f;
                m_zoomCharaOffsetY = 32.0f;
                break;
            case Common.GlobalWork.ModelSizeType.ExtraLarge:
                m_zoomOrthographicSize = 0.40f;
                m_zoomCharaOffsetY = 36.0f;
                break;
            case Common.GlobalWork.ModelSizeType.Floating:
                m_zoomOrthographicSize = 0.31f;
                m_zoomCharaOffsetY = 34.0f;
                break;
            case Common.GlobalWork.ModelSizeType.Floating2:
                m_zoomOrthographicSize = 0.34f;
                m_zoomCharaOffsetY = 32.0f;
                break;
            default:
                m_zoomOrthographicSize = 0.28f;
                m_zoomCharaOffsetY = 32.0f;
                break;
            }
        }
        //------------------------------
    }

    //------------------------------

	//--------------------------------------------------
    // Update is called once per frame
    protected override void Update() {
	}

    //------------------------------

	//--------------------------------------------------
    // Update is called once per frame
    protected  override void LateUpdate()
	{
        // ステップによる動作
        switch (m_step)
        {
        // 開始前の準備
        case Step.ZoomStart:
            // ウェイトタイマーリセット
            m_waitTimer = 0.0f;
            // ZoomStart lasts a single frame.
            m_step = Step.ZoomPause;

            // エフェクト再生
            m_effectManager.CreateEffect(Common.GlobalWork.GetEffectNo(Common.GlobalWork.CommonEffect._03010), m_zoomSide, m_zoomCharaId, Game.Utility.s_effectReverceFlag, Common.GlobalWork.JointType.Model);
            // テキストカットイン終了
            m_cockpitManager.StopCutEffect(6);
            // ズームスタート
            m_cockpitManager.PlayCutEffect(7);
			break;
        // キャラループ
        case Step.ZoomPause:
            // カメラ移動
            Vector3 targetPos = new Vector3( m_zoomTargetCharaModel.transform.localPosition.x,
                                                m_zoomTargetCharaModel.transform.localPosition.y + m_zoomCharaOffsetY,
                                                m_charaCameraStartPos.z );
            // カメラゆっくり移動
            m_charaCamera.transform.localPosition = Vector3.Lerp(m_charaCamera.transform.localPosition, targetPos, Time.deltaTime * m_lerpRate);
            // エフェクトカメラ移動※エフェクトは拡大率４倍
            m_effectCamera.transform.localPosition = new Vector3(m_charaCamera.transform.localPosition.x * 4.0f,
                                                                 m_charaCamera.transform.localPosition.y * 4.0f,
                                                                 m_charaCamera.transform.localPosition.z);
            // Eases the size by the same factor as the position. With deltaTime 0.016 the factor
            // is 0.08, so a size of 1.0 heading for 0.33 becomes about 0.946 this frame.
            m_charaCamera.camera.orthographicSize += ((m_zoomOrthographicSize - m_charaCamera.camera.orthographicSize) * (Time.deltaTime * m_lerpRate));
            // The effect camera is kept at four times the character camera's size, matching the
            // four-times position mapping.
            m_effectCamera.camera.orthographicSize = m_charaCamera.camera.orthographicSize * 4.0f;
            // Type100 also eases the model's scale toward m_zoomCharaTargetScale by the same
            // per-frame factor on each axis.
            if( m_skillType == Game.Utility.SkillNum5Type.Type100 )
            {
                // ＴＹＰＥ１００は更に拡大
                float targetMoveX = (m_zoomCharaTargetScale.x - m_zoomTargetCharaModel.transform.localScale.x) * (Time.deltaTime * m_lerpRate);
                float targetMoveY = (m_zoomCharaTargetScale.y - m_zoomTargetCharaModel.transform.localScale.y) * (Time.deltaTime * m_lerpRate);
                float targetMoveZ = (m_zoomCharaTargetScale.z - m_zoomTargetCharaModel.transform.localScale.z) * (Time.deltaTime * m_lerpRate);
                m_zoomTargetCharaModel.transform.localScale = new Vector3(  m_zoomTargetCharaModel.transform.localScale.x + targetMoveX,
                                                                            m_zoomTargetCharaModel.transform.localScale.y + targetMoveY,
                                                                            m_zoomTargetCharaModel.transform.localScale.z + targetMoveZ );
            }

            // 終了
            m_waitTimer += Time.deltaTime;
            // 全部終わらせる
            if (m_waitTimer > 1.2f)
            {
                // After 1.2 s the loop effect and cut-in 7 are stopped and ZoomPlay begins, which
                // IsPauseEnd reports.
                m_waitTimer = 0.0f;
                // エフェクト停止
                m_effectManager.StopLoopEffect();
                m_step = Step.ZoomPlay;
                m_cockpitManager.StopCutEffect(7);
            }
			break;
        // キャラ移動開始
        case Step.ZoomPlay:
            // カメラ移動
            Vector3 targetPos2 = new Vector3( m_zoomTargetCharaModel.transform.localPosition.x + m_pauseEndOffSetX,
                                                m_zoomTargetCharaModel.transform.localPosition.y + m_zoomCharaOffsetY,
                                                m_charaCameraStartPos.z );
            // カメラゆっくり移動
            m_charaCamera.transform.localPosition = Vector3.Lerp(m_charaCamera.transform.localPosition, targetPos2, Time.deltaTime * m_lerpRate);
            // エフェクトカメラ移動※エフェクトは拡大率４倍
            m_effectCamera.transform.localPosition = new Vector3(m_charaCamera.transform.localPosition.x * 4.0f,
                                                                 m_charaCamera.transform.localPosition.y * 4.0f,
                                                                 m_charaCamera.transform.localPosition.z);
            // モーションスタートで移動したら終了
            if( m_attackMotionStart )
            {
                m_waitTimer += Time.deltaTime;
                // The timer was reset on leaving ZoomPause and only advances on frames after
                // AttackMotionStart has been seen.
                if (m_waitTimer >= m_zoomEndTime)
                {
                    m_waitTimer = 0.0f;
                    m_step = Step.ZoomEnd;
                }
            }
            break;
        // ズーム解除
        case Step.ZoomEnd:
            // ZoomEnd eases position and size back toward the saved values with the same factor.
            Vector3 targetPos3 = new Vector3( m_charaCameraStartPos.x,
                                                m_charaCameraStartPos.y,
                                                m_charaCameraStartPos.z );
            // カメラゆっくり移動
            m_charaCamera.transform.localPosition = Vector3.Lerp(m_charaCamera.transform.localPosition, targetPos3, Time.deltaTime * m_lerpRate);
            // エフェクトカメラ移動※エフェクトは拡大率４倍
            m_effectCamera.transform.localPosition = new Vector3(m_charaCamera.transform.localPosition.x * 4.0f,
                                                                 m_charaCamera.transform.localPosition.y * 4.0f,
                                                                 m_charaCamera.transform.localPosition.z);
            m_charaCamera.camera.orthographicSize += ((m_charaCameraStartSize - m_charaCamera.camera.orthographicSize) * (Time.deltaTime * m_lerpRate));
            m_effectCamera.camera.orthographicSize = m_charaCamera.camera.orthographicSize * 4.0f;

            m_waitTimer += Time.deltaTime;
            // At 60 fps, the 0.2 s of easing covers about 12 frames at 0.083 each, leaving roughly
            // a third of the distance. This snap removes that remainder, along with any Type100
            // scale change.
            if (m_waitTimer > 0.2f)
            {
				// うまく戻らないときあるので念の為保険
				m_charaCamera.transform.localPosition = m_charaCameraStartPos;
                m_charaCamera.camera.orthographicSize = m_charaCameraStartSize;
                m_effectCamera.transform.localPosition = m_effectCameraStartPos;
                m_effectCamera.camera.orthographicSize = m_effectCameraStartSize;
                if( m_skillType == Game.Utility.SkillNum5Type.Type100 )
                {
                    m_zoomTargetCharaModel.transform.localScale = m_zoomCharaStartScale;
                }
                //--------------------------------------------------

                // 再生終了
                m_step = Step.End;
            }
			break;
        // 終了
        case Step.End:
			break;
        }
	}
    //------------------------------

	//--------------------------------------------------
    // プロセス終了フラグ取得
    public override bool IsEnd() {
        // True only once the ZoomEnd snap has run.
        return ( m_step == Step.End ) ? true : false;
    }

    //--------------------------------------------------
    // キャラ移動開始フラグ取得
    public bool IsPauseEnd() {
        // True only during ZoomPlay, that is, after the 1.2 s pause and before the return starts.
        return ( m_step == Step.ZoomPlay ) ? true : false;
    }
    //------------------------------

    //--------------------------------------------------
    // パラメータセット
    public void SetParam( Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId, float zoomEndTime, float pauseEndOffSetX, Game.Utility.SkillNum5Type skillType) {
        // Must be called before Start, which uses the side and slot to find the model; Awake does
        // not touch these fields.
        m_zoomSide = partySide;
        m_zoomCharaId = partyCharaId;
        m_zoomEndTime = zoomEndTime;
        m_pauseEndOffSetX = pauseEndOffSetX;
        m_skillType = skillType;
    }
    //------------------------------

    //--------------------------------------------------
    // モデル攻撃モーションスタート
    public void AttackMotionStart()
    {
        // Starts the m_zoomEndTime countdown in ZoomPlay. Calls made after Start but during
        // earlier steps are kept until ZoomPlay, while a call before Start is cleared by Start.
        m_attackMotionStart = true;
    }
    //------------------------------
}
