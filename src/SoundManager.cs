/*
 * Wraps an Adx2Manager behind overloads for BGM, jingles, SE, loop SE and voice, and checks the SE
 * and voice mute flags before forwarding play and prepare calls. It creates a "SoundRoot"
 * GameObject with a child that carries an AudioListener. Update is expected every frame: it
 * advances the manager, then eases the BGM fade volume down while a jingle plays and back up
 * afterwards, or sets both fades to 0 while BgmMute is on. LateUpdate then calls the manager's
 * LastUpdate and clears the per-frame duplicate list. Playback handles are uint IDs, and muted
 * play calls return 0 without reaching the manager.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class SoundManager
{
    public struct SLoopSe
    {
        public AudioSource audio;
        public uint uiId;
        public ESeResource seId;
        public uint seNo;
    }
    
    /// <summary>
    /// ジングル再生中のBGMの音量
    /// </summary>
    private const float m_BgmVolumeJingle = 0.25f;

    /// <summary>
    /// Root object created first in the constructor; the listener is parented to it.
    /// </summary>
    private GameObject m_soundRoot;
    private GameObject m_Listener;

    /// <summary>
    /// BGM fade level eased by Update; it starts at 1 and keeps its value while BgmMute is on, so
    /// easing resumes from there after unmuting.
    /// </summary>
    private float m_fVolumeBgm;

    /// <summary>
    /// Global listener volume saved by MuteStart and restored by MuteEnd.
    /// </summary>
    private float m_audioListenerVol;
    /// <summary>
    /// BgmMute is applied only through the fade volumes in Update, while SeMute and VoiceMute stop
    /// play calls from reaching the manager.
    /// </summary>
    private bool m_audioBgmMute;
    private bool m_audioSeMute;
	private bool m_audioVoiceMute;

    private List<uint> m_bgmResourceIdList;
    private List<uint> m_seResourceIdList;

    private Adx2Manager m_adx2manager;

    private float m_volume_range_default = 8.0f;                                    // 音が聴こえなくなる距離（ａ準）
    private float m_pan_range_default = 8.0f;                                       // 完全に左右どちらかの距離（ａ準）
    /// <summary>
    /// VolumeRange and PanRange read and write these; the Reset methods copy the default fields
    /// back.
    /// </summary>
    private float m_volume_range = 8.0f;                                            // 音が聴こえなくなる距離（ａ準）
    private float m_pan_range = 8.0f;                                               // 完全に左右どちらかの距離（ａ準）

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public SoundManager()
    {
        m_soundRoot = new GameObject("SoundRoot");

        // Must follow the root creation, since the listener is parented to m_soundRoot.
        createListener                      ();
        createBgm                           ();
        createJingle                        ();

        m_fVolumeBgm                        = 1;

        // Captured here so that calling MuteEnd before any MuteStart restores the volume the game
        // started with.
        m_audioListenerVol = AudioListener.volume;
        BgmMute = false;
        SeMute = false;

        m_bgmResourceIdList         = new List<uint>();
        m_seResourceIdList          = new List<uint>();

        // adx2の初期化
        m_adx2manager = new Adx2Manager();
        // The manager is initialised before any call can be forwarded to it.
        m_adx2manager.Init();
    }

    #region BGM関数
    /// <summary>
    /// BGMを再生
    /// ゲーム開発都合の関数
    /// </summary>
    /// <param name="bgmId">BGM番号</param>
    public void PlayBgm(Adx2CueID.CueID cueID, float fTime)
    {
        // Cue IDs are cast to their int value, and every BGM play overload here loops.
        PlayBgm((int)cueID, fTime, true);
    }

    public void PlayBgm(Adx2CueID.CueID cueID)
    {
        PlayBgm((int)cueID, 0.0f, true);
    }

    public void PlayBgm(EBgmResource bgmId)
    {
        // Starts with a fade time of 0.
        PlayBgm(bgmId, 0.0f);
    }

    /// <summary>
    /// BGMを再生
    /// ゲーム開発都合の関数
    /// </summary>
    /// <param name="bgmId">BGM番号</param>
    /// <param name="fTime">フェードタイム</param>
    public void PlayBgm(EBgmResource bgmId, float fTime)
    {
        PlayBgm((int)bgmId, fTime, true);
    }

    /// <summary>
    /// BGMを再生
    /// Criミドルウェア標準の関数
    /// </summary>
    /// <param name="bgmId">BGM番号</param>
    /// <param name="fTime">フェードタイム</param>
    public void PlayBgm(int bgmId, float fTime, bool bLoop)
    {
        // All BGM play overloads end here without a mute check; while BgmMute is on the cue still
        // starts but stays silent because Update keeps its fade volume at 0.
        m_adx2manager.PlayBgm(bgmId, fTime, bLoop);
    }

    public bool IsBgmLoaded(EBgmResource bgmId)
    {
        return true;
    }

    public void PlayBgm()
    {
        PlayBgm(true);
    }

    public void PlayBgm(bool bLoop)
    {
    }

    /// <summary>
    /// BGMを停止
    /// ゲーム開発都合の関数
    /// </summary>
    public void StopBgm()
    {
        // A fade time of 0 stops at once.
        StopBgm(0.0f);
    }

    /// <summary>
    /// BGMを停止
    /// Criミドルウェア標準の関数
    /// </summary>
    /// <param name="fTime">フェードアウトタイム</param>
    public void StopBgm(float fTime)
    {
        m_adx2manager.StopBgm(fTime);
    }

    public void PauseBgm()
    {
        m_adx2manager.PauseBgm();
    }

    public bool isEndBgm()
    {
        return m_adx2manager.IsEndBgm();
    }

    public void SetMasterVolumeBgm(float volume)
    {
        // Sets the manager's master volume; the per-frame fade level written by Update is a
        // separate setting.
        m_adx2manager.SetMasterVolumeBgm(volume);
    }

    public float GetMasterVoluneBgm()
    {
        return m_adx2manager.GetMasterVolumeBgm();
    }
    #endregion

    #region ジングル関数
    /// <summary>
    /// ジングルを再生
    /// ゲーム開発都合の関数
    /// </summary>
    /// <param name="jingleId">ジングル番号</param>
    public void PlayJingle(EBgmResource jingleId)
    {
        // Jingle overloads use a fade time of 0 unless one is given.
        PlayJingle(jingleId, 0.0f);
    }
    
    
    public void PlayJingle(int jingleId)
    {
        PlayJingle(jingleId, 0.0f);
    }

    public void PlayJingle(Adx2CueID.CueID cueID)
    {
        PlayJingle((int)cueID, 0.0f);
    }

    /// <summary>
    /// ジングルを再生
    /// ゲーム開発都合の関数
    /// </summary>
    /// <param name="jingleId">ジングル番号</param>
    /// <param name="fTime">フェードタイム</param>
    public void PlayJingle(EBgmResource jingleId, float fTime)
    {
        // Jingles never loop; while one plays, Update lowers the BGM fade toward 0.25.
        m_adx2manager.PlayJingle((int)jingleId, fTime, false);
    }
    
    public void PlayJingle(int jingleId, float fTime)
    {
        m_adx2manager.PlayJingle(jingleId, fTime, false);
    }

    /// <summary>
    /// ジングルを再生
    /// Criミドルウェア標準の関数
    /// </summary>
    public void PlayJingle()
    {
    }

    /// <summary>
    /// ジングルを停止
    /// ゲーム開発都合の関数
    /// </summary>
    public void StopJingle()
    {
        // Stops with no fade.
        StopJingle(0.0f);
    }

    /// <summary>
    /// フェード付きでジングルを停止
    /// ゲーム開発都合の関数
    /// </summary>
    public void StopJingle(float fTime)
    {
        m_adx2manager.StopJingle(fTime);
    }

    public void PauseJingle()
    {
        m_adx2manager.PauseJingle();
    }

    public bool isEndJingle()
    {
        return m_adx2manager.IsEndJingle();
    }
    #endregion

    #region SE関数
    public uint PlaySe(string name)
    {
        // Returns 0 without calling the manager while SeMute is on.
        if(SeMute)
        {
            return 0;
        }
        // Overloads without a position play at Vector3.zero.
        return m_adx2manager.PlaySe(name, Vector3.zero);
    }

    public bool IsPlaySe(uint uiId)
    {
        return m_adx2manager.IsPlaySe(uiId);
    }

    public uint PlaySe(string name, Vector3 vPos)
    {
        if (SeMute)
        {
            return 0;
        }

        return m_adx2manager.PlaySe(name, vPos);
    }

    public uint PlaySe(int i_seNo)
    {
        if(SeMute)
        {
            return 0;
        }
        return m_adx2manager.PlaySe(i_seNo, Vector3.zero);
    }

    public uint PlaySe(Adx2CueID.CueID cueID)
    {
        // Goes through the int overload, so the SeMute check is applied there.
        return PlaySe((int)cueID);
    }

    public uint PlaySe(EAdx2CueSheetId cueSheetId, int seNo)
    {
        // The cue sheet ID goes to ESeResource and back to EAdx2CueSheetId at 804 by its
        // underlying int value, so the number reaching the manager is the one passed in.
        return PlaySe((ESeResource)cueSheetId, seNo);
    }
    
    public uint PlaySe(ESeResource i_seId, int i_seNo)
    {
        if(SeMute)
        {
            return 0;
        }
        return m_adx2manager.PlaySe((EAdx2CueSheetId)i_seId, i_seNo, Vector3.zero);
    }

    private AudioSource PlaySe(GameObject i_seObj)
    {
        if (SeMute)
        {
            return null;
        }

        if(i_seObj == null)
        {
            return null;
        }

        if(!CheckSameSe(i_seObj))
        {
            GameObject seObj            = Object.Instantiate(i_seObj) as GameObject;
            Utility.setPosGameObject(seObj, 0.0f, 0.0f, 0.0f);
            seObj.transform.parent      = m_soundRoot.transform;

            seObj.AddComponent<SoundSe>();

            AudioSource audio = seObj.gameObject.GetComponent<AudioSource>();
            audio.Play();

            m_sameList.Add(i_seObj);

            return audio;
        }

        return null;
    }

    /// <summary>
    /// SEを再生
    /// ゲーム開発標準の関数
    /// </summary>
    /// <param name="i_seObj">SEのオブジェクト</param>
    /// <param name="vPos">位置</param>
    private AudioSource PlaySe(GameObject i_seObj, Vector3 vPos)
    {
        if (SeMute)
        {
            return null;
        }

        if (i_seObj == null)
        {
            return null;
        }

        if(!CheckSameSe(i_seObj))
        {
            // 音が間こえるかチェック 聞こえない場合はスルーする
            float rVol = 1.0f;
            float rPan = 0.0f;
            Transform transform = m_Listener.transform;
            if (transform != null)
            {
                // 音源の位置情報
                Vector3 vDis = Utility.getPosGameObject(m_Listener);
                Vector3 vLen = vPos - vDis;
                if (vLen.x > 0.0f)
                {
                    rPan = -Mathf.Min(Mathf.Abs(vLen.x) / m_pan_range, 1.0f);
                }
                else if (vLen.x < 0.0f)
                {
                    rPan = Mathf.Min(Mathf.Abs(vLen.x) / m_pan_range, 1.0f);
                }

                vLen.z = 0.0f;
                rVol = 1.0f - Mathf.Min(vLen.magnitude / (m_volume_range), 1.0f);
            }

            if (rVol <= 0.0f)
            {
                return null;
            }

            GameObject seObj            = Object.Instantiate(i_seObj) as GameObject;
            Utility.setPosGameObject(seObj, vPos);
            seObj.transform.parent      = m_soundRoot.transform;

            seObj.AddComponent<SoundSe>();

            AudioSource audio = seObj.gameObject.GetComponent<AudioSource>();
            audio.pan      = rPan;
            audio.volume   = audio.volume * rVol;
            audio.Play();

            m_sameList.Add(i_seObj);

            return audio;
        }
        return null;
    }

    private bool CheckSameSe(GameObject i_seObj)
    {
        foreach(var obj in m_sameList)
        {
            if(obj == i_seObj)
            {
                return true;
            }
        }
        return false;
    }

    public uint PrepareSe(int i_seNo)
    {
        // Preparation is also skipped while SeMute is on, returning 0; IsReadySe polls the
        // returned ID.
        if (SeMute)
        {
            return 0;
        }
        return m_adx2manager.PrepareSe(i_seNo, Vector3.zero);
    }

    public uint PrepareSe(Adx2CueID.CueID cueID)
    {
        return PrepareSe((int)cueID);
    }

    public bool IsReadySe(uint uiId)
    {
        return m_adx2manager.IsReadySe(uiId);
    }

    public void SetPauseSe(uint uiId, bool flag)
    {
        m_adx2manager.SetPauseSe(uiId, flag);
    }

    public void StopAllSe()
    {
        // Stop, pause and volume calls have no mute check, so they still reach the manager while
        // muted.
        m_adx2manager.StopAllSe();
    }
    
    public void SetMasterVolumeSe(float volume)
    {
        m_adx2manager.SetMasterVolumeSe(volume);
    }
    
    public float GetMasterVoluneSe()
    {
        return m_adx2manager.GetMasterVolumeSe();
    }
    #endregion

    #region Voice関数
    public uint PlayVoice(int i_voiceNo)
    {
        // VoiceMute is independent of SeMute; muting SE does not silence voices.
        if (VoiceMute)
        {
            return 0;
        }
        return m_adx2manager.PlayVoice(i_voiceNo, Vector3.zero);
    }
    
    public uint PrepareVoice(int i_voiceNo)
    {
        if (VoiceMute)
        {
            return 0;
        }
        return m_adx2manager.PrepareVoice(i_voiceNo, Vector3.zero);
    }
    
    public bool IsReadyVoice(uint uiId)
    {
        return m_adx2manager.IsReadyVoice(uiId);
    }
    
    public void SetPauseVoice(uint uiId, bool flag)
    {
        m_adx2manager.SetPauseVoice(uiId, flag);
    }

    public bool IsPlayVoice(uint uiId)
    {
        return m_adx2manager.IsPlayVoice(uiId);
    }
    
    /// <summary>
    /// Stops one voice by the ID that PlayVoice or PrepareVoice returned, fading over fTime.
    /// </summary>
    public void StopVoice(uint uiId, float fTime)
    {
        m_adx2manager.StopVoice(uiId, fTime);
    }

    public void StopAllVoice()
    {
        m_adx2manager.StopAllVoice();
    }

    // ボイスのマスターボリュームを設定する
    public void SetMasterVolumeVoice(float volume)
    {
        m_adx2manager.SetMasterVolumeVoice(volume);
    }
    //指定ボイスのマスターボリュームを取得する
    public float GetMasterVolumeVoice()
    {
        return m_adx2manager.GetMasterVolumeVoice();
    }

    #endregion

    #region ループ再生用
    private SLoopSe FindLoopSe(List<SLoopSe> loopSeList, ESeResource i_seId, uint i_seNo)
    {
        return loopSeList.Find(
            delegate(SLoopSe data)
            {
                if(data.seId == i_seId && data.seNo == i_seNo)
                {
                    return true;
                }
                return false;
            }
        );
    }
    
    public uint PlayLoopSe(int seNo)
    {
        // The returned ID is the handle for StopLoopSe and SetPauseLoopSe; 0 means the call was
        // skipped because of SeMute.
        if(SeMute)
        {
            return 0;
        }
        return m_adx2manager.PlayLoopSe(seNo);
    }
    
    public uint PlayLoopSe(EAdx2CueSheetId cueSheetId, int seNo)
    {
        // seNo goes int to uint and back to int in the overload below; in the default unchecked
        // context a value such as -1 becomes 4294967295 and then -1 again.
        return PlayLoopSe((ESeResource)cueSheetId, (uint)seNo);
    }

    public uint PlayLoopSe(Adx2CueID.CueID cueID)
    {
        return PlayLoopSe((int)cueID);
    }

    /// <summary>
    /// ループSEを再生
    /// </summary>
    /// <returns>ループSEのユニークID</returns>
    /// <param name="i_seId">SEのID</param>
    /// <param name="i_seNo">SEの配列番号</param>
    public uint PlayLoopSe(ESeResource i_seId, uint i_seNo, out AudioSource audio)
    {
        if(SeMute)
        {
            audio = null;
            return 0;
        }

        // The out AudioSource is null on every path; playback is handled only inside the manager.
        audio = null;
        return m_adx2manager.PlayLoopSe((EAdx2CueSheetId)i_seId, (int)i_seNo, Vector3.zero);
    }

    /// <summary>
    /// ループSEを再生
    /// </summary>
    /// <returns>ループSEのユニークID</returns>
    /// <param name="i_seId">SEのID</param>
    /// <param name="i_seNo">SEの配列番号</param>
    public uint PlayLoopSe(ESeResource i_seId, uint i_seNo)
    {
        AudioSource audio;
        return PlayLoopSe(i_seId, i_seNo, out audio);
    }
    
    public uint PlayLoopSe(string name)
    {
        if(SeMute)
        {
            return 0;
        }
        return m_adx2manager.PlayLoopSe(name, Vector3.zero);
    }

    public uint PrepareLoopSe(int i_seNo)
    {
        if (SeMute)
        {
            return 0;
        }
        return m_adx2manager.PrepareLoopSe(i_seNo, Vector3.zero);
    }

    public uint PrepareLoopSe(Adx2CueID.CueID cueID)
    {
        return PrepareLoopSe((int)cueID);
    }

    public void StopLoopSe(uint uiId, float fTime)
    {
        m_adx2manager.StopLoopSe(uiId, fTime);
    }

    public bool IsReadyLoopSe(uint uiId)
    {
        return m_adx2manager.IsReadyLoopSe(uiId);
    }

    public void SetPauseLoopSe(uint uiId, bool flag)
    {
        m_adx2manager.SetPauseLoopSe(uiId, flag);
    }
    #endregion

    /// <summary>
    /// 更新処理．
    /// </summary>
    public void Update()
    {
        // The manager is advanced before the fade volumes for this frame are set.
        m_adx2manager.Update();

        if(BgmMute)
        {
            // Muting silences BGM and jingles through their fades alone, so both keep playing and
            // are heard again on the first Update after unmuting.
            m_adx2manager.SetFadeVolumeBgm(0.0f);
            m_adx2manager.SetFadeVolumeJingle(0.0f);
        }
        else
        {
            if(m_adx2manager.IsPlayingJingle())      // ジングル再生中
            {
                // Moves 10% of the remaining gap toward 0.25 per call: from 1 it goes to 0.925,
                // then 0.8575, approaching 0.25 without reaching it.
                m_fVolumeBgm    = m_fVolumeBgm + (m_BgmVolumeJingle - m_fVolumeBgm) * 0.1f;
            }
            else
            {
                // Eases back toward 1 the same way, e.g. from 0.25 to 0.325, then 0.3925.
                m_fVolumeBgm    = m_fVolumeBgm + (1.0f - m_fVolumeBgm) * 0.1f;
            }

            m_adx2manager.SetFadeVolumeBgm(m_fVolumeBgm);
            // Jingles always play at full fade volume unless BgmMute is on.
            m_adx2manager.SetFadeVolumeJingle(1.0f);
        }
    }

    /// <summary>
    /// 更新処理．
    /// </summary>
    public void LateUpdate()
    {
        m_adx2manager.LastUpdate();

        // Cleared once per frame, so the duplicate check only covers sounds started within the
        // same frame.
        m_sameList.Clear();
    }

    #region サウンド用のリソース関数
    /// <summary>
    /// システム用のサウンドをロード
    /// 現在使っていないのでスルー
    /// </summary>
    public void LoadSystem()
    {
    }
    
    /// <summary>
    /// BGMをロード
    /// </summary>
    /// <param name="bgmId">BGM番号</param>
    public void LoadBgm(EBgmResource bgmId)
    {
        if(bgmId >= 0)
        {
            return;
        }
        if(m_bgmResourceIdList[(int)bgmId] != 0)
        {
            return;
        }

        m_bgmResourceIdList[(int)bgmId] = ResourceManager.requestLoad(DefineSound.szBgmFileName[(int)bgmId], EResourceDataType.PREFAB, EResourceLocation.LOCAL, false);
    }

    /// <summary>
    /// BGMをフリー
    /// </summary>
    /// <param name="bgmId">BGM番号</param>
    public void CloseBgm(EBgmResource bgmId)
    {
        if(bgmId >= 0)
        {
            return;
        }
        if(m_bgmResourceIdList[(int)bgmId] == 0)
        {
            return;
        }
        ResourceManager.release(m_bgmResourceIdList[(int)bgmId], true);
        m_bgmResourceIdList[(int)bgmId] = 0;
    }

    /// <summary>
    /// SEをロード
    /// </summary>
    /// <param name="i_seId">SE番号</param>
    public void LoadSe(ESeResource i_seId, bool bResident)
    {
        if(i_seId >= 0)
        {
            return;
        }
        if(m_seResourceIdList[(int)i_seId] != 0)
        {
            return;
        }

        m_seResourceIdList[(int)i_seId] = ResourceManager.requestLoad(DefineSound.szSeFileName[(int)i_seId], EResourceDataType.PREFAB, EResourceLocation.LOCAL, bResident);
    }
    
    public void LoadSe(ESeResource i_seId)
    {
        LoadSe(i_seId, false);
    }
    
    /// <summary>
    /// SEをフリー
    /// </summary>
    /// <param name="i_seId">SE番号</param>
    public void CloseSe(ESeResource i_seId)
    {
        if(i_seId >= 0)
        {
            return;
        }
        if(m_seResourceIdList[(int)i_seId] == 0)
        {
            return;
        }
        ResourceManager.release(m_seResourceIdList[(int)i_seId], true);
        m_seResourceIdList[(int)i_seId] = 0;
    }

    public void CloseAll()
    {
    }
    #endregion

    #region カメラ関数
    private void createListener()
    {
        // The only AudioListener this class creates, placed under the sound root.
        m_Listener  = new GameObject("SoundManagerListener");
        m_Listener.AddComponent<AudioListener>();
        m_Listener.transform.parent     = m_soundRoot.transform;
    }
    #endregion

    #region クリエイト
    private void createBgm()
    {
        
   }
    private void createJingle()
    {
        
    }
    #endregion

    #region リソースの取得
    /// <summary>
    /// BGMのリソースを取得
    /// </summary>
    /// <param name="bgmId">BGM番号</param>
    private GameObject getBgmResource(EBgmResource bgmId)
    {
        if(bgmId >= 0)
        {
            return null;
        }
        if((int)m_bgmResourceIdList[(int)bgmId] == 0)
        {
            return null;
        }
        return ResourceManager.getPrefabInstance(m_bgmResourceIdList[(int)bgmId]);
    }
    
    /// <summary>
    /// SEのリソースを取得
    /// </summary>
    /// <param name="name">SE名</param>
    private GameObject getSeResource(string name)
    {
        return null;
    }

    private GameObject getSeResource(ESeResource i_seId, int i_seNo)
    {
        if(i_seId >= 0 || i_seNo < 0 || i_seNo >= 10)
        {
            return null;
        }

        GameObject obj = ResourceManager.getPrefabInstance(m_seResourceIdList[(int)i_seId]);
        if(obj)
        {
            SoundDataSetSeScript script = obj.GetComponent<SoundDataSetSeScript>();
            if(script)
            {
                return script.m_se[i_seNo];
            }
        }

        return null;
    }
    #endregion

    #region プロパティ
    public bool BgmMute
    {
        get
        {
            return m_audioBgmMute;
        }

        // Takes effect on the next Update rather than at once.
        set
        {
            m_audioBgmMute  = value;
        }
    }

    public bool SeMute
    {
        get
        {
            return m_audioSeMute;
        }

        // Only checked when a sound starts, so setting it does not stop sounds already playing.
        set
        {
            m_audioSeMute = value;
        }
    }
    
	public bool VoiceMute
	{
		get
		{
			return m_audioVoiceMute;
		}
		
		set
		{
			m_audioVoiceMute = value;
		}
	}

    public float VolumeRange
    {
        get
        {
            return m_volume_range;
        }
        // No validation is done, so a range of 0 or below is stored as given.
        set
        {
            m_volume_range = value;
        }
    }

    public void ResetVolumeRange()
    {
        // Restores the default of 8 held in m_volume_range_default.
        VolumeRange = m_volume_range_default;
    }

    public float PanRange
    {
        get
        {
            return m_pan_range;
        }
        set
        {
            m_pan_range = value;
        }
    }

    public void ResetPanRange()
    {
        // Restores the default of 8 held in m_pan_range_default.
        PanRange = m_pan_range_default;
    }

    #endregion

    #region 配置系
    private void setListenerPosition(Vector3 vPos)
    {
        Utility.setPosGameObject(m_Listener, vPos);
    }
    #endregion
    
    #region 一時停止処理
    public void MuteStart()
    {
        // Calls must pair with MuteEnd: a second MuteStart would save the 0 just set, and MuteEnd
        // would then restore 0.
        m_audioListenerVol = AudioListener.volume;
        AudioListener.volume = 0;
    }

    public void MuteEnd( )
    {
        // Restores the saved volume whether or not the listener volume was changed elsewhere in
        // between.
        AudioListener.volume = m_audioListenerVol;
    }
    #endregion

    // 同じサウンドを１フレームで複数再生しないようにする
    private List<GameObject>    m_sameList = new List<GameObject>();
}
