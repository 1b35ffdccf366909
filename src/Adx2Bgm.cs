using UnityEngine;

/// <summary>
/// Bgmクラス
/// </summary>
public class Adx2Bgm : MonoBehaviour {

	/// <summary>
	/// Awake内の処理
	/// </summary>
	public void Awake ()
	{	
		//Adx2Managerインスタンス取得
		m_Adx2Manager = Adx2Manager.GetInstance();
		// Without the manager there is no cue sheet or master volume, so this object destroys
		// itself.
		if (m_Adx2Manager == null)
		{
			DestroyImmediate (gameObject);
			return;
		}
		//CriAtomSouceコンポーネント追加
		CriAtomSource atomsource = gameObject.AddComponent<CriAtomSource>();
		m_AtomSource = atomsource;
		//各種変数初期化
		m_BgmId          = -1;
		m_Volume         = 1.0f;
		m_iFade			 = 0;
		m_fadeVolume	 = 1.0f;
		m_fadeRate		 = 1.0f;
	}
	/// <summary>
	/// Update内の処理
	/// </summary>
	public void Update () 
	{
		if (m_BgmId >= 0)
		{
			//再生終了したら実行
			if (m_AtomSource.status == CriAtomSource.Status.PlayEnd ||
			    m_AtomSource.status == CriAtomSource.Status.Error   ||
			    m_AtomSource.status == CriAtomSource.Status.Stop    )
			{
				// Once playback has ended, stopped or failed, the id is cleared, so Play may start
				// the same id again.
				m_BgmId = -1;
			}
			else
			{
				//音量設定
				float vol = m_fadeVolume * m_Volume * m_Adx2Manager.GetMasterVolumeBgm();
				if (m_iFade > 0)
				{
					// The rate is read before the time is reduced, so it falls from 1 to 0. With a
					// 2 s fade at 0.5 s per frame the rate goes 1, 0.75, 0.5, 0.25, 0. A zero
					// total time ends the fade on the first frame.
					m_fadeRate = (m_fTotalTime > 0.0f) ? (m_fTime / m_fTotalTime) : 0.0f;
					m_fTime -= Time.deltaTime;
					m_fTime = Mathf.Max(m_fTime, 0.0f);
					if (m_iFade == 1)
					{
						// Fade in: the volume scales by 1 - rate, so it goes from silent to full.
						vol *= 1.0f - m_fadeRate;
					}
					else
					{
						vol *= m_fadeRate;
					}
					// The playback stops only after an out fade reaches zero; an in fade just
					// ends.
					if (m_fadeRate <= 0.0f)
					{
						if (m_iFade == 2)
						{
							m_AtomSource.Stop();
							m_BgmId = -1;
						}
						m_iFade = 0;
					}
				}
				m_AtomSource.volume = vol;
			}
		}
	}

	/// <summary>
	/// Bgmの再生
	/// </summary>
	/// <param name="cueSheetId">キューシートID</param>
	/// <param name="bgmId">BgmID</param>
	/// <param name="fTime">フェードイン時間</param>
	/// <param name="bLoop">ループフラグ</param>
	public void Play(EAdx2CueSheetId cueSheetId, int bgmId, float fTime, bool bLoop)
	{
		// Asking for the id already playing (and not fading out) changes nothing, so the track
		// does not restart; the MAX cue sheet value is rejected too.
		if (bgmId < 0 || (m_BgmId == bgmId && m_iFade != 2) || cueSheetId == EAdx2CueSheetId.MAX)
		{
			return;
		}
		//現在の再生停止
		m_AtomSource.Stop();
		//キューシート設定
		m_AtomSource.cueSheet = m_Adx2Manager.GetCueSheetName(cueSheetId);
		//音量設定
		m_AtomSource.volume = m_fadeVolume * m_Volume * m_Adx2Manager.GetMasterVolumeBgm();
		if (fTime > 0.0f)
		{
			// With a fade time, playback starts silent and Update brings it up.
			m_AtomSource.volume = 0.0f;
		}
		m_AtomSource.loop	   = bLoop;

		m_BgmId = bgmId;
		// 再生
		m_AtomSource.Play(bgmId);

		m_fTime = fTime;
		m_fTotalTime = m_fTime;
		// A fade in is always set up; with fTime 0 Update ends it on the first frame at full
		// volume.
		m_iFade = 1;
		m_fadeRate = 1.0f;
	}
	
	/// <summary>
	/// Bgmの停止
	/// </summary>
	public void Stop(float fTime)
	{
		m_fTime      = fTime;
		m_fTotalTime = m_fTime;
		m_iFade      = 2;
		m_fadeRate   = 1.0f;
	}
	
	/// <summary>
	/// Bgmの一時停止
	/// </summary>
	public void Pause()
	{
		// Each call switches between paused and playing.
		m_AtomSource.Pause(!m_AtomSource.IsPaused());
	}

	/// <summary>
	/// 再生終了判定
	/// </summary>
	public bool IsEnd()
	{
		return (m_AtomSource.status == CriAtomSource.Status.PlayEnd);
	}
	
	/// <summary>
	/// 音楽が再生中かどうか
	/// </summary>
	public bool IsPlaying()
	{
		return (m_AtomSource.status == CriAtomSource.Status.Playing || 
				m_AtomSource.status == CriAtomSource.Status.Prep    	);
	}

	/// <summary>
	/// Bgm音量設定
	/// </summary>
	public void SetVolume(float fVolume)
	{
		m_Volume = fVolume;
	}

	public void SetFadeVolume(float fVolume) {
		m_fadeVolume = fVolume;
	}

	/// <summary>
	/// Aisac設定(コントロール名から)
	/// </summary>
	/// <param name="controlName">コントロールパラメータ名</param>
	/// <param name="value">値</param>
	public void SetAisac(string controlName, float value)
	{
		m_AtomSource.SetAisac(controlName, value);
	}
	/// <summary>
	/// Aisac設定(直接コントロールIDを指定)
	/// </summary>
	/// <param name="controlId">コントロールID</param>
	/// <param name="value">値</param>
	public void SetAisac(uint controlId, float value)
	{
		m_AtomSource.SetAisac(controlId, value);
	}

	/// <summary>
	/// BgmID取得
	/// </summary>
	public int GetBgmId()
	{
		return m_BgmId;
	}

	//--------------------------------------
	// メンバ変数
	//--------------------------------------

	/// <summary>
	/// BgmId
	/// </summary>
	private int                   m_BgmId;
	/// <summary>
	/// 基本音量
	/// </summary>
	private float                 m_Volume;
	/// <summary>
	/// フェード時間
	/// </summary>
	private float                 m_fTime;
	/// <summary>
	/// フェードタイプ総合時間
	/// </summary>
	private float                 m_fTotalTime;
	/// <summary>
	/// フェードタイプ(1:IN, 2:OUT)
	/// </summary>
	private int                 m_iFade;
	/// <summary>
	/// フェード時のボリューム
	/// </summary>
	private float				m_fadeVolume;
	/// <summary>
	/// フェード時の割合
	/// </summary>
	private float				m_fadeRate;
	/// <summary>
	/// CriAtomSource
	/// </summary>
	private CriAtomSource		  m_AtomSource;
	/// <summary>
	/// Adx2Manager
	/// </summary>
	private Adx2Manager           m_Adx2Manager;
}
