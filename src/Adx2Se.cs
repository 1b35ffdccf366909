/*
 * Plays one sound-effect cue through a CriAtomSource that it adds to its own GameObject, and
 * removes that GameObject when playback is over. Play, PlayLoop and the Prepare variants resolve
 * the cue through Adx2Manager, move the object to the given position and return a nonzero id, or 0
 * on failure. Each Update sets the source volume to fade factor times own volume times master
 * volume and steps any fade. Once the source stops, ends, errors or the manager reports stop-all,
 * it removes the id from the manager's loop or one-shot list and destroys the object.
 */
using UnityEngine;

public class Adx2Se : MonoBehaviour {
	// UIDファクトリー用　クリエイトID
	static uint					m_uiCreateId = 0;
	
	uint						m_Id;					// ユニークID(0は未使用)
	EAdx2CueSheetId				m_CueSheetId;			// キューシートID
	int							m_SeId;					// キューシートのセルID
	float						m_Volume;				// SEのボリューム
	/// <summary>
	/// Counts down by Time.deltaTime during a fade, while m_fTotalTime keeps the starting value, so
	/// their ratio falls from 1 to 0.
	/// </summary>
	float						m_fTime;				// SEの停止秒数
	float						m_fTotalTime;			// SEの停止秒数合計
	int							m_iFade;				// 0:未使用 1:フェードイン 2:フェードアウト
	float						m_fadeVolume;			// フェードインアウトのボリューム
	float						m_fadeRate;				// フェードの比率
	
	CriAtomSource				m_AtomSource;
	protected Adx2Manager		m_Adx2Manager;

	public void Awake() {

		// Without a manager the object is destroyed at once and no CriAtomSource is added.
		m_Adx2Manager = Adx2Manager.GetInstance();
		if (m_Adx2Manager == null) {
			DestroyImmediate(this.gameObject);
			return;
		}
		
		m_AtomSource = gameObject.AddComponent<CriAtomSource>(); 
		m_Id = 0;
		m_CueSheetId = EAdx2CueSheetId.BUILT_IN;
		m_Volume = 1.0f;
		m_iFade = 0;
		m_fadeVolume = 1.0f;
		m_fadeRate = 1.0f;
	}

	public void Update() {
		
		float volume = m_fadeVolume * m_Volume * this.GetMasterVolume();
		
		if (m_iFade > 0) {
			// The ratio is taken before the decrement, so it reaches 0 only on the frame after
			// m_fTime hits 0. Example: StopLoop(2) with 0.5 s frames gives 1.0, 0.75, 0.5, 0.25
			// and then 0, and at 0 a fade-out calls Stop. A total of 0 or less gives 0 on the
			// first frame.
			m_fadeRate = (m_fTotalTime > 0.0f) ? (m_fTime / m_fTotalTime) : (0.0f);
			m_fTime -= Time.deltaTime;
			m_fTime = Mathf.Max(m_fTime, 0.0f);
			if (m_iFade == 1) {
				volume *= 1.0f - m_fadeRate;
			}
			else {
				volume *= m_fadeRate;
			}
			
			if (m_fadeRate <= 0.0f) {
				if (m_iFade == 2) {
					m_AtomSource.Stop();
				}
				m_iFade = 0;
			}
		}
		m_AtomSource.volume = volume;
		
		// The list the id leaves must match how the cue was started: PlayLoop sets loop, so looped
		// cues leave the loop list and all others leave the one-shot list.
		if (m_AtomSource.status == CriAtomSource.Status.Stop
			|| m_AtomSource.status == CriAtomSource.Status.PlayEnd
			|| m_AtomSource.status == CriAtomSource.Status.Error
			|| this.IsStopAll()) {
			if (m_AtomSource.loop) {
				m_Adx2Manager.RemoveLoopSeList(m_Id);
			}
			else {
				m_Adx2Manager.RemoveSeList(m_Id);
			}
			DestroyImmediate(this.gameObject);
		}
	}
		
	/*
	 * UIDファクトリー メソッド
	 * return 登録済みID
	 */
	public static uint GetCreateId() {
		
		// 次に割り当てるCreateIDを決める
		m_uiCreateId++;
		// After uint.MaxValue the counter wraps to 0, which is skipped, so 0 is never handed out
		// and stays free to mean failure.
		if( 0 == m_uiCreateId ) m_uiCreateId = 1;
		
		return m_uiCreateId;
	}

	public uint GetId() {
		return m_Id;
	}

	public EAdx2CueSheetId GetCueSheetId() {
		return m_CueSheetId;
	}

	public int GetSeId() {
		return m_SeId;
	}

	/* キュー名から再生 */
	public uint Play(string name, Vector3 vPos) {

		EAdx2CueSheetId cueSheetId;
		int seId;
		if (m_Adx2Manager.GetCueSheetInfo(name, out cueSheetId, out seId) == false) {
			return 0;
		}
		
		return this.Play(cueSheetId, seId, vPos);
	}

	/* 再生 */
	public uint	Play(EAdx2CueSheetId cueSheetId, int seId, Vector3 vPos) {
		if (cueSheetId == EAdx2CueSheetId.MAX) {
			return 0;
		}
		m_CueSheetId = cueSheetId;
		m_SeId = seId;
		m_AtomSource.cueSheet = m_Adx2Manager.GetCueSheetName(m_CueSheetId);
		m_AtomSource.volume = m_fadeVolume * m_Volume * this.GetMasterVolume();
		m_AtomSource.use3dPositioning = true;
		
		this.gameObject.transform.position = vPos;
		m_AtomSource.Play(m_SeId); 
		
		// Starting playback cancels any fade in progress.
		m_iFade = 0;
		m_fadeRate = 1.0f;
			
		// The id is taken only after the cue has started, so m_Id stays 0 on every rejected path.
		m_Id = GetCreateId();
		
		return m_Id;
	}
	
	/* 事前準備 */
	public uint	Prepare(EAdx2CueSheetId cueSheetId, int seId, Vector3 vPos) {
		// Pausing first makes the cue start paused, to be released later with SetPause(false); on
		// a 0 id the pause is undone so the source is not left paused.
		m_AtomSource.Pause(true);
		uint id = this.Play(cueSheetId, seId, vPos);
		if (id == 0) {
			m_AtomSource.Pause(false);
		}
		return id;
	}

	/* ループ再生 */
	public uint	PlayLoop(string name, Vector3 vPos) {

		EAdx2CueSheetId cueSheetId;
		int seId;

		if (m_Adx2Manager.GetCueSheetInfo(name, out cueSheetId, out seId) == false) {
			return 0;
		}
		
		return this.PlayLoop(cueSheetId, seId, vPos);
	}

	/* ループ再生 */
	public uint	PlayLoop(EAdx2CueSheetId cueSheetId, int seId, Vector3 vPos) {
		if (cueSheetId == EAdx2CueSheetId.MAX) {
			return 0;
		}
		m_AtomSource.loop = true;
		return this.Play(cueSheetId, seId, vPos);
	}
	
	/* ループ終了 */
	public void StopLoop(float fTime) {
		m_fTime = fTime;
		m_fTotalTime = m_fTime;
		m_iFade = 2;
		m_fadeRate = 1f;
	}
	
	/* ループ再生事前準備 */
	public uint	PrepareLoop(EAdx2CueSheetId cueSheetId, int seId, Vector3 vPos) {
		m_AtomSource.Pause(true);
		uint id = this.PlayLoop(cueSheetId, seId, vPos);
		if (id == 0) {
			m_AtomSource.Pause(false);
		}
		return id;
	}
	
	/* 再生中か */
	public bool	IsPlaying() {
		return ( m_AtomSource.status == CriAtomSource.Status.Playing
				|| m_AtomSource.status == CriAtomSource.Status.Prep ) ;
	}
	
	/* 再生準備完了状態か */
	public bool	IsReady() {
		// Unlike IsPlaying, the Prep status does not count here.
		return m_AtomSource.status == CriAtomSource.Status.Playing;
	}

	/* ボリューム設定 */
	public void	SetVolume(float volume) {
		// Takes effect on the next Update, not immediately.
		m_Volume = volume;
	}

	/* マスターボリュームを得る */
	public virtual float GetMasterVolume() {
		return m_Adx2Manager.GetMasterVolumeSe();
	}

	/* 全て停止中か */
	public virtual bool IsStopAll() {
		return m_Adx2Manager.IsStopAllSe();
	}
	
	/* 値設定 */
	public void	SetAisac(string controlName, float value) {
		m_AtomSource.SetAisac(controlName, value);
	}
	
	public void	SetAisac(uint controlId, float value) {
		m_AtomSource.SetAisac(controlId, value);
	}
	
	// ポーズ
	public void	SetPause( bool flag )
	{
		m_AtomSource.Pause( flag );
	}
	
	public bool	IsPause()
	{
		return m_AtomSource.IsPaused();
	}
}
