/*
 * Defines the default behaviour shared by battle presentation processes: Unity lifecycle overrides
 * with empty bodies, plus virtual hooks that derived processes replace. Callers can query any
 * process through this type. Without an override, IsEnd reports finished, the battle-number and
 * turn getters return -1, the continue count returns 0, and the zoom, auto and speed-up queries
 * return false. Setters and requests do nothing.
 */
using UnityEngine;

public class GameProcessBase : BaseLayer {

	// コンストラクタ
	public GameProcessBase () {
	}

	//--------------------------------------------------
    // 自形態のInit
    protected override void Awake() {
	}

    //------------------------------

	//--------------------------------------------------
    // Use this for initialization
	protected override void Start() {
	}

    //------------------------------

	//--------------------------------------------------
    // Update is called once per frame
    protected override void Update() {
	}

    //------------------------------

    //--------------------------------------------------
    // アプリケーション終了時に呼ばれるコールバック
    protected override void OnDestroy() {
	}

    //------------------------------

    //--------------------------------------------------
    // OnGUI関数
	protected override void OnGUI() {
	}

    //------------------------------

	//--------------------------------------------------
	// デバッグ情報表示
	public virtual void SetDebugOnGUI(string str) {
		// 中の処理はChildで記述
	}
	//--------------------------------------------------
	public virtual void SetDebugOnGUI_2(string str) {
		// 中の処理はChildで記述
	}
	//------------------------------


    public virtual bool IsEnd() {
        // Returning true by default means a process that does not override this is treated as
        // already finished.
        return true;
    }

    public virtual void SetEnemyBattleNo( int battleNo )
    {
    }

    public virtual int GetEnemyBattleNo()
    {
        // -1 is the "no value" result shared by this getter, GetEnemyBattleMax and GetTurnNow when
        // they are not overridden.
        return -1;
    }

    public virtual int GetEnemyBattleMax()
    {
        return -1;
    }

    public virtual void SetTurnNow(int turn)
    {
    }

    public virtual int GetTurnNow()
    {
        return -1;
    }

    /// <summary>
    /// Request hook with no default action; its arguments match the parameters
    /// GameProcessCharaZoom.SetParam takes.
    /// </summary>
    public virtual void CharaZoomRequest(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyId, float zoomEndTime, float pauseEndOffSetX,Game.Utility.SkillNum5Type skillType) { }

    public virtual bool IsCharaZoom() { return false; }

    public virtual void CharaZoomAttackMotionStart() { }

    public virtual void CharaZoomEnemyBlowOffStart(Common.GlobalWork.PartyCharaID partyId, GameProcessBlowOffZoom.ZoomType type) { }

    /// <summary>
    /// Runs the effect half before the processing half, so overrides of the two hooks are called in
    /// that order; callers can also invoke either half on its own.
    /// </summary>
    public virtual void CharaZoomEnemyBlowOffEnd() {
        CharaZoomEnemyBlowOffEffectEnd();
        CharaZoomEnemyBlowOffProcEnd();
    }
    public virtual void CharaZoomEnemyBlowOffEffectEnd() { }
    public virtual void CharaZoomEnemyBlowOffProcEnd() { }

    public virtual bool IsCharaZoomEnemyBlowOff() { return false; }

    public virtual void SetBattleAutoFlag(bool flag) { }

    public virtual bool IsBattleAuto() { return false; }

    public virtual void SetContinueNum(int num) { }

    public virtual int GetContinueNum() { return 0; }

    public virtual void PerformanceSkillNum5(Game.Utility.SkillNum5Type type) { }

    public virtual void PerformanceComboSkill(Common.GlobalWork.CombinationSkill combinationSkill, Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID leftPartyCharaId) { }


    public virtual void SetBattleSpeedUpFlag( bool flag )
    {
    }

    public virtual bool GetBattleSpeedUpFlag()
    {
        return false;
    }
}
