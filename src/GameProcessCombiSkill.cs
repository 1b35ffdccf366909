/* コンビネーションスキル処理 */
using UnityEngine;

/// <summary>
/// Plays one combination-skill cut-in in three steps. In shows it, Wait plays the voice after 0.1
/// s, and Out hides it once the cockpit reports it finished, then removes this component.
/// </summary>
public class GameProcessCombiSkill : GameProcessBase {
    //--------------------------------------------------
    // ステップ定義
    enum Step
    {
        In = 0,
        Wait,
        Out ,
        Max
    };
    //------------------------------
    private Step m_step;

    //--------------------------------------------------
    // 変数

    private GamePauseManager m_pauseManager;
    private GameBattleCockpitManager m_cockpitManager;

    /// <summary>
    /// Source of the cut-in id, the partner character, sp_flag and voice_id.
    /// </summary>
    private Common.GlobalWork.CombinationSkill m_combinationSkill;
    private Common.GlobalWork.PartySideType m_partySide;
    private Common.GlobalWork.PartyCharaID m_leftPartyCharaId;

    /// <summary>
    /// Read once in Start; it decides whether the battle is paused for the cut-in and whether the
    /// voice plays, and it is passed to the cut-in display.
    /// </summary>
    private bool effectFlag = false;

    //--------------------------------------------------
    // 自形態のInit
    public void Init(   Common.GlobalWork.CombinationSkill combinationSkill,
                        Common.GlobalWork.PartySideType partySide,
                        Common.GlobalWork.PartyCharaID leftPartyCharaId )
    {
        // Init must run before the first LateUpdate, since the In step reads these fields.
        m_combinationSkill = combinationSkill;
        m_partySide = partySide;
        m_leftPartyCharaId = leftPartyCharaId;
    }
    //------------------------------

	//--------------------------------------------------
    // 自形態のInit
    protected override void Awake()
	{
        // ステップ
        m_step = Step.In;
	}

    //------------------------------

	//--------------------------------------------------
    // Use this for initialization
	protected override void Start() {
        // マネージャー取得
        m_pauseManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Pause) as GamePauseManager;
        m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameBattleCockpitManager;

        // ５個目はエフェクトを出さない
        effectFlag = Common.GlobalWork.GetBattleCombinationEffectFlag();
        // The pause count taken here is released in the Out step under the same effectFlag
        // condition, so each pause is matched by one resume.
        if( effectFlag ) { m_pauseManager.CutInPauseCount(); }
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
        // イン
        case Step.In:
            // コンビカットイン 
            m_cockpitManager.VisibleCombiCutin( m_combinationSkill.combination_id, m_partySide, m_leftPartyCharaId, m_combinationSkill.GetOtherChara(m_leftPartyCharaId), m_combinationSkill.sp_flag, effectFlag );
			// In lasts one frame and starts the Wait timer.
			m_waitTimer = 0.0f;
            m_step = Step.Wait;
			break;
        // ウェイト
        case Step.Wait:
			m_waitTimer += Time.deltaTime;
			// A voice id of -1 skips playback, as does a false effectFlag.
			if (m_waitTimer > 0.1f)
            {
				m_waitTimer = 0.0f;
                // ボイス再生
                if( effectFlag && m_combinationSkill.voice_id != -1 ) { SystemManager.getSoundManager().PlayVoice( m_combinationSkill.voice_id ); }
                m_step = Step.Out;
            }
			break;
        // アウト
        case Step.Out:
            // Out polls the cockpit each frame and stays here until the cut-in reports its end.
            // Object.Destroy then removes only this component, not its GameObject.
            if( m_cockpitManager.IsCombiCutinCutinEnd() )
            {
                // コンビカットイン
                m_cockpitManager.InvisibleCombiCutin();
                if( effectFlag ) { m_pauseManager.CutInResumeCount(); }
                // 終了
                Object.Destroy(this);
            }
			break;
        }
	}
	//------------------------------
}
