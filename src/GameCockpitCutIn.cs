using Common;
using UnityEngine;

/// <summary>
/// カットイン.
/// </summary>
public class GameCockpitCutIn : GameCockpitBase {
	// 再生時間.
	protected const float				CUT_IN_TIME = 1.5f;

	// コンボカットインのサイズ.
	protected static float ORIGINAL_TEXTURE_SIZE = 512;						// オリジナルのサイズ.

	// パネル情報.
	protected enum Phase
	{
		NONE = 0,
		IN,
		LOOP,
		OUT,
		OUT_WAIT,
	}

	protected GameObject[]				m_objList;
	protected float						m_cutinTimer;
	protected bool						m_bCutIn;
	protected Phase						m_bFramePhase;
	protected int						m_cutInNowChainCount;
	protected bool						m_bCutInPause;
	protected GameCockpitManager		m_cockpitManager;

	public GameCockpitCutIn() {
		// The cockpit manager must already be registered on the game screen before a cut-in is
		// created, because its panel is used at once.
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;
		m_object = m_cockpitManager.GetPanelObject();
		m_bCutIn = false;
		m_cutinTimer = 0.0f;
		m_bCutInPause = false;
		m_bFramePhase = Phase.NONE;
		m_cutInNowChainCount = 0;
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	public override void Init() {
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	public override void Update() {
	}

	/// <summary>
	/// カットイン再生
	/// </summary>
	/// <param name="count">数値</param>
	/// <param name="partyType">味方か敵</param>
	/// <param name="charaId">キャラナンバー</param>
	/// <param name="text">武器名</param>
	/// <param name="rubi">武器名(フリガナ)</param>
	public virtual void PlayCutIn(int count, GlobalWork.PartySideType partyType, GlobalWork.PartyCharaID charaId, string text, string rubi) {
	}
	/// <summary>
	/// 合撃カットイン再生
	/// </summary>
	/// <param name="text">合撃名</param>
	/// <param name="text2">合撃名(参加者)</param>
	/// <param name="sp">SPかどうか</param>
	public virtual void PlayCutInCombi(string text, string text2, bool sp) {
	}

	/// <summary>
	/// カットイン再生中ステート取得
	/// </summary>
	/// <returns>カットイン再生中であればTrue</returns>
	public bool IsPlayCutIn() {
		return m_bCutIn;
	}

	/// <summary>
	/// カットイン再生停止.
	/// </summary>
	public void PauseCutIn() {
		// These only set a flag, so derived classes decide what stops while the flag is set.
		m_bCutInPause = true;
	}
	
	/// <summary>
	/// カットイン再生再開.
	/// </summary>
	public void ResumeCutIn() {
		m_bCutInPause = false;
	}

	/// <summary>
	/// カットイン停止中ステート取得
	/// </summary>
	/// <returns>カットイン再生停止中であればTrue</returns>
	public bool IsPauseCutIn() {
		return m_bCutInPause;
	}
}
