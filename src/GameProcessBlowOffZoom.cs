/* 吹っ飛ばし用ズームエフェクトプロセス */
using UnityEngine;

/// <summary>
/// Camera-tracking process for a blown-off enemy. During the Zoom step it follows the enemy model
/// with the character camera. It then eases all three cameras back to where they were in Start and
/// restores the stage. ZoomEnd (or ZoomEndEffect followed by ZoomEndProc) moves it from Zoom to
/// ZoomEnd, and IsEnd reports the End step.
/// </summary>
public class GameProcessBlowOffZoom : GameProcessBase {
    //--------------------------------------------------
    // ステップ定義

    enum Step
    {
        /// <summary>
        /// Zoom lasts until ZoomEndProc is called; nothing in LateUpdate leaves this step by
        /// itself.
        /// </summary>
        Zoom = 0,
        ZoomEnd = 1,    // キャラ表示メイン帯に戻る
        End ,
        Max
    };
    //------------------------------
    private Step m_step;

    //--------------------------------------------------
    // 変数

    private Vector3 m_cameraOffset;
    /// <summary>
    /// Enemy-side party slot whose model is followed; it stays None unless SetParam runs before
    /// Start reads it.
    /// </summary>
    private Common.GlobalWork.PartyCharaID m_zoomCharaId = Common.GlobalWork.PartyCharaID.None;
    /// <summary>
    /// Chooses the axis the camera follows, the stage variant set in Start, the easing curve and
    /// the stage-restore timings. Vertical and Vertical_Type100 share every branch in this class
    /// and differ only in that SetParam clears m_stageReset for Vertical_Type100.
    /// </summary>
    public enum ZoomType
    {
        Horizontal,     // 横から＜吹っ飛ばし共通
        Vertical,       // 追跡から
        Vertical_Type100 // ＴＹＰＥ１００専用　横スライド直後から縦スライドに変更になるタイプ
    }
    private ZoomType m_zoomType;
    /// <summary>
    /// When true, the ZoomEnd step also asks the character manager to switch to the default stage.
    /// </summary>
    private bool m_stageReset;

    private GameCharaManager m_charaManager;
    private GameEffectManager m_effectManager;
    private GameStageManager m_stageManager;
    
    private GameObject m_charaCamera;
    private GameObject m_effectCamera;
    private GameObject m_stageCamera;
    private GameCharaBase m_zoomTargetChara;
    private GameObject m_zoomTargetCharaModel;
    /// <summary>
    /// Camera positions captured in Start; the ZoomEnd step, its final snap and OnDestroy all
    /// return the cameras to these.
    /// </summary>
    private Vector3 m_charaCameraStartPos;
    private Vector3 m_effectCameraStartPos;
    private Vector3 m_stageCameraStartPos;

    /// <summary>
    /// Make each timed stage change in the ZoomEnd step fire once; ZoomEndProc clears them when
    /// entering that step.
    /// </summary>
    private bool m_stageResetFlag1;
    private bool m_stageResetFlag2;

    /// <summary>
    /// Keeps ZoomEndEffect from switching the stage and spawning the closing line effect more than
    /// once.
    /// </summary>
    private bool m_zoomEndEffectFlag;


    /// <summary>
    /// Fraction passed to Vector3.Lerp each frame: 1 snaps the camera onto its target, and 0 leaves
    /// it where it is.
    /// </summary>
    private float m_cameraLerpRate; // カメラのLerp率
    private float m_cameraLerpWaitTimer;   // カメラのY値ずらしウェイト時間
    private float m_cameraLerpYOffset;     // カメラのY値ずらし値

    // コンストラクタ
    public GameProcessBlowOffZoom () {
	}

	//--------------------------------------------------
    // 自形態のInit
    protected override void Awake() {
        // ステップ
        m_step = Step.Zoom;
        // タイプ
        m_zoomType = ZoomType.Horizontal;
        // ウェイトタイマー
        m_waitTimer = 0.0f;
	}

    //------------------------------

	//--------------------------------------------------
    // Use this for initialization
	protected override void Start() {
        // マネージャー取得
        m_charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
        m_effectManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Effect) as GameEffectManager;
        m_stageManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Stage) as GameStageManager;
        // カメラ取得
        m_charaCamera = m_charaManager.GetCharaCameraObj();
        // Vector3 is a struct, so these copies stay fixed while the cameras move.
        m_charaCameraStartPos = new Vector3( m_charaCamera.transform.localPosition.x,
                                                m_charaCamera.transform.localPosition.y,
                                                m_charaCamera.transform.localPosition.z );
        m_effectCamera = m_effectManager.GetEffectCameraObj();
        m_effectCameraStartPos = new Vector3(m_effectCamera.transform.localPosition.x,
                                                m_effectCamera.transform.localPosition.y,
                                                m_effectCamera.transform.localPosition.z);
        m_stageCamera = m_stageManager.GetStageCameraObj();
        m_stageCameraStartPos = new Vector3(m_stageCamera.transform.localPosition.x,
                                                m_stageCamera.transform.localPosition.y,
                                                m_stageCamera.transform.localPosition.z);

        // 敵キャラ
        m_zoomTargetChara = m_charaManager.GetCharaBaseObjectLocation( Common.GlobalWork.PartySideType.Enemy, m_zoomCharaId );
        // Only the model's local position is read during the Zoom step, so the model is cached
        // here once.
        m_zoomTargetCharaModel = m_zoomTargetChara.GetModelData();
        // カメラリップ初期値
        switch( m_zoomType )
        {
        case ZoomType.Horizontal:
        default:
            m_stageManager.ChangeSkill5Stage(1);
            // Horizontal starts at rate 1, so the camera is on the target from the first Zoom
            // frame.
            m_cameraLerpRate = 1.0f;
            m_cameraLerpYOffset = 0.0f;
            break;
        case ZoomType.Vertical:
        case ZoomType.Vertical_Type100:
            m_stageManager.ChangeSkill5Stage(3);
            // Vertical starts at rate 0 with a 200-unit Y offset: the camera holds still at first,
            // then both the offset and the hold release during the Zoom step.
            m_cameraLerpRate = 0.0f;
            m_cameraLerpYOffset = 200.0f;
            break;
        }
        // カメラずらしウェイト
        m_cameraLerpWaitTimer = 0.0f;

        // 線のエフェクト生成
        CreateEffectLine(0);

        // エンドエフェクト再生フラグ
        m_zoomEndEffectFlag = false;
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
        // 開始～
        case Step.Zoom:
            // キャラ
            Vector3 charaPos;
            // Horizontal tracks only the model's X plus the offset. The vertical types track only
            // Y, plus the shrinking extra offset. Each keeps the start values for the other axes.
            switch( m_zoomType )
            {
            case ZoomType.Horizontal:
            default:
                charaPos = new Vector3( m_zoomTargetCharaModel.transform.localPosition.x + m_cameraOffset.x,
                                                m_charaCameraStartPos.y,
                                                m_charaCameraStartPos.z );
                break;
            case ZoomType.Vertical:
            case ZoomType.Vertical_Type100:
                charaPos = new Vector3( m_charaCameraStartPos.x,
                                                m_zoomTargetCharaModel.transform.localPosition.y + m_cameraOffset.y + m_cameraLerpYOffset,
                                                m_charaCameraStartPos.z );
                m_cameraLerpWaitTimer += Time.deltaTime;
                // After a 0.05 s hold, the extra offset falls 200 units per second and the rate
                // rises 1 per second, both clamped. At 60 fps that is about 3.3 units and 0.017
                // per frame, so the offset reaches 0 and the rate reaches 1 roughly a second
                // later.
                if( m_cameraLerpWaitTimer > 0.05f )
                {
                    m_cameraLerpYOffset -= (200.0f * Time.deltaTime);
                    if( m_cameraLerpYOffset < 0.0f ) { m_cameraLerpYOffset = 0.0f; }
                    m_cameraLerpRate += (1.0f * Time.deltaTime);
                    if( m_cameraLerpRate > 1.0f ) { m_cameraLerpRate = 1.0f; }
                }
                break;
            }
            // カメラ移動
            m_charaCamera.transform.localPosition = Vector3.Lerp(   m_charaCamera.transform.localPosition,
                                                                    charaPos,
                                                                    m_cameraLerpRate);
            // エフェクトカメラ移動※エフェクトは拡大率４倍
            m_effectCamera.transform.localPosition = new Vector3(m_charaCamera.transform.localPosition.x * 4.0f,
                                                                 m_charaCamera.transform.localPosition.y * 4.0f,
                                                                 m_charaCamera.transform.localPosition.z);

            // ステージカメラ移動
            m_stageCamera.transform.localPosition = new Vector3(m_charaCamera.transform.localPosition.x + 0.0f,
                                                                 m_charaCamera.transform.localPosition.y + 0.0f,
                                                                 m_charaCamera.transform.localPosition.z);
			break;
        // ズーム解除
        case Step.ZoomEnd:
            // The ZoomEnd step eases the character camera back to its start position and keeps the
            // effect camera (four times X and Y) and the stage camera tied to it, as in Zoom. It
            // also counts m_waitTimer to drive the stage changes and the finish.
            Vector3 targetPos = new Vector3( m_charaCameraStartPos.x,
                                                m_charaCameraStartPos.y,
                                                m_charaCameraStartPos.z );
            switch( m_zoomType )
            {
            case ZoomType.Horizontal:
            default:
                // Horizontal keeps the 0.2 set by ZoomEndProc, so each frame covers a fifth of the
                // remaining distance whatever the frame time.
                break;
            case ZoomType.Vertical:
            case ZoomType.Vertical_Type100:
                // The vertical types start from 0 and gain 0.5 per second up to 0.3, so the return
                // begins slowly and reaches the cap after 0.6 s.
                m_cameraLerpRate += (0.5f * Time.deltaTime);
                if( m_cameraLerpRate > 0.3f ) { m_cameraLerpRate = 0.3f; }
                break;
            }
            // カメラ移動
            m_charaCamera.transform.localPosition = Vector3.Lerp(   m_charaCamera.transform.localPosition,
                                                                    targetPos,
                                                                    m_cameraLerpRate);
            // エフェクトカメラ移動※エフェクトは拡大率４倍
            m_effectCamera.transform.localPosition = new Vector3(m_charaCamera.transform.localPosition.x * 4.0f,
                                                                 m_charaCamera.transform.localPosition.y * 4.0f,
                                                                 m_charaCamera.transform.localPosition.z);
            // ステージカメラ移動
            m_stageCamera.transform.localPosition = new Vector3(m_charaCamera.transform.localPosition.x + 0.0f,
                                                                 m_charaCamera.transform.localPosition.y + 0.0f,
                                                                 m_charaCamera.transform.localPosition.z);
            // 加算
            m_waitTimer += Time.deltaTime;

            // ステージ戻す
            switch( m_zoomType )
            {
            case ZoomType.Horizontal:
            default:
                // Horizontal restores stage variant 0 and, if m_stageReset is set, the default
                // stage, together once more than 0.7 s have passed.
                if( m_stageResetFlag1 == false && m_waitTimer > 0.7f )
                {
                    m_stageManager.ChangeSkill5Stage(0);
                    if( m_stageReset ) { m_charaManager.SetChangeStageNo(GameStageManager.StageList.Default); }
                    m_stageResetFlag1 = true;
                }
                break;
            case ZoomType.Vertical:
            case ZoomType.Vertical_Type100:
                // The vertical types split the restore: stage variant 0 after 0.8 s and the
                // default stage after 1.7 s, each guarded by its own flag.
                if( m_stageResetFlag1 == false && m_waitTimer > 0.8f )
                {
                    m_stageManager.ChangeSkill5Stage(0);
                    m_stageResetFlag1 = true;
                }
                if( m_stageResetFlag2 == false && m_waitTimer > 1.7f )
                {
                    if( m_stageReset ) { m_charaManager.SetChangeStageNo(GameStageManager.StageList.Default); }
                    m_stageResetFlag2 = true;
                }
                break;
            }

            // 終了
            switch( m_zoomType )
            {
            case ZoomType.Horizontal:
            default:
                // Horizontal finishes after 1.0 s and the vertical types after 2.0 s. End makes
                // IsEnd true and stops all further camera movement from LateUpdate.
                if( m_waitTimer > 1.0f )
                {
                    m_waitTimer = 0.0f;
                    // うまく戻らないときあるので念の為保険
                    m_charaCamera.transform.localPosition = m_charaCameraStartPos;
                    m_effectCamera.transform.localPosition = m_effectCameraStartPos;
                    m_stageCamera.transform.localPosition = m_stageCameraStartPos;
                    m_step = Step.End;
                }
                break;
            case ZoomType.Vertical:
            case ZoomType.Vertical_Type100:
                if( m_waitTimer > 2.0f )
                {
                    m_waitTimer = 0.0f;
                    // うまく戻らないときあるので念の為保険
                    m_charaCamera.transform.localPosition = m_charaCameraStartPos;
                    m_effectCamera.transform.localPosition = m_effectCameraStartPos;
                    m_stageCamera.transform.localPosition = m_stageCameraStartPos;
                    m_step = Step.End;
                }
                break;
            }

            break;
        // 終了
        case Step.End:
            // End does nothing; the process stays until something destroys it, and OnDestroy then
            // restores the cameras.
            break;
        }
	}
    //------------------------------

	//--------------------------------------------------
    // アプリケーション終了時に呼ばれるコールバック
    protected override void OnDestroy()
	{
        // カメラ戻す
        m_charaCamera.transform.localPosition = m_charaCameraStartPos;
        // Uses the references and positions cached in Start, so it depends on Start having run.
        m_effectCamera.transform.localPosition = m_effectCameraStartPos;
        m_stageCamera.transform.localPosition = m_stageCameraStartPos;
    }
    //------------------------------


	//--------------------------------------------------
	// エフェクト線生成
    private void CreateEffectLine(int type)
    {
        // Type 0 spawns the opening line effect from Start, and any other value spawns the closing
        // one from ZoomEndEffect. The vertical types use a 90-degree Z rotation so the lines run
        // along the other axis. All effects are parented to the effect camera at (0, 320, 0).
        switch (m_zoomType)
        {
        case ZoomType.Horizontal:
        default:
            {
                Vector3 pos = new Vector3(0.0f, 320.0f, 0.0f);
                Vector3 rot = new Vector3(0.0f, 0.0f, 0.0f);
                if( type == 0 )
                {
                    m_effectManager.CreateEffect(Common.GlobalWork.GetEffectNo(Common.GlobalWork.CommonEffect._03012), pos, rot, GameEffectManager.ParentType.EffectCamera);
                }
                else
                {
                    m_effectManager.CreateEffect(Common.GlobalWork.GetEffectNo(Common.GlobalWork.CommonEffect._03015), pos, rot, GameEffectManager.ParentType.EffectCamera);
                }
            }
            break;
        case ZoomType.Vertical:
        case ZoomType.Vertical_Type100:
            {
                Vector3 pos = new Vector3(0.0f, 320.0f, 0.0f);
                Vector3 rot = new Vector3(0.0f, 0.0f, 90.0f);
                if( type == 0 )
                {
                    m_effectManager.CreateEffect(Common.GlobalWork.GetEffectNo(Common.GlobalWork.CommonEffect._03016), pos, rot, GameEffectManager.ParentType.EffectCamera);
                }
                else
                {
                    m_effectManager.CreateEffect(Common.GlobalWork.GetEffectNo(Common.GlobalWork.CommonEffect._03015), pos, rot, GameEffectManager.ParentType.EffectCamera);
                }
            }
            break;
        }
    }

	//--------------------------------------------------
	// パラメータセット
	public void SetParam( Common.GlobalWork.PartyCharaID partyId, Vector3 offset, ZoomType zoomType )
    {
        // Must be called after Awake, which resets m_zoomType to Horizontal, and before Start,
        // which reads the target id and type.
        m_zoomCharaId = partyId;
        // カメラオフセット
        m_cameraOffset = offset;
        // タイプ
        m_zoomType = zoomType;
        // ステージ戻すフラグ
        m_stageReset = true;
        // Vertical_Type100 never switches to the default stage at the end.
        if( m_zoomType == ZoomType.Vertical_Type100 ) { m_stageReset = false; }
    }

	//--------------------------------------------------
	// ズーム解除
	public void ZoomEnd()
    {
        // Order matters: ZoomEndEffect only acts while still in the Zoom step, and ZoomEndProc
        // leaves that step.
        ZoomEndEffect();
        ZoomEndProc();
    }
	//--------------------------------------------------
	// ズーム解除エフェクト
	public void ZoomEndEffect()
    {
        // Acts once and only during Zoom: it switches to stage variant 2 and spawns the closing
        // line effect.
        if( m_step == Step.Zoom && m_zoomEndEffectFlag == false )
        {
            m_stageManager.ChangeSkill5Stage(2);
            CreateEffectLine(1);
            m_zoomEndEffectFlag = true;
        }
    }
	//--------------------------------------------------
	// ズーム解除処理
	public void ZoomEndProc()
    {
        // Ignored outside Zoom, so repeated calls do not reset the stage flags or the rate
        // mid-return.
        if( m_step == Step.Zoom )
        {
            m_stageResetFlag1 = false;
            m_stageResetFlag2 = false;
            m_step = Step.ZoomEnd;
            switch( m_zoomType )
            {
            case ZoomType.Horizontal:
            default:
                // Sets the initial ZoomEnd rates: horizontal uses a fixed 0.2, while the vertical
                // types restart at 0 and ease up in LateUpdate.
                m_cameraLerpRate = 0.2f;
                break;
            case ZoomType.Vertical:
            case ZoomType.Vertical_Type100:
                m_cameraLerpRate = 0.0f;
                break;
            }
        }
    }

	//--------------------------------------------------
	// プロセス終了フラグ取得
	public override bool IsEnd() {
        // Reports only the End step; the process does not destroy itself.
        return ( m_step == Step.End ) ? true : false;
    }

}
