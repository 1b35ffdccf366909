/*
 * Wraps the CRI ADX2 runtime in one game-wide sound front end with four channels. BGM and jingle
 * play through two Adx2Bgm components, and sound effects and voices play through two AtomComponent
 * objects that are created on first use. Init must run once a "CriWare" GameObject exists. It
 * registers the ACF and the first cue sheets, publishes the instance for the static getters and
 * creates the BGM and jingle objects; SetupCueSheet later adds the remaining sheets through
 * ResourceManager.binder. A cue sheet's EAdx2CueSheetId is its position in m_CueSheetParamList,
 * and every name or id lookup scans the loaded ACBs in that order.
 */
using UnityEngine;
using System.Collections.Generic;

//! Adx2管理クラス
public class Adx2Manager
{
	// CueSheet構造体
	private struct CueSheetParam
	{
		/// <summary>
		/// cueSheetName is the key passed to CriAtom.AddCueSheet, RemoveCueSheet and GetAcb; the
		/// other two fields are the file names loaded for that sheet.
		/// </summary>
		public string cueSheetName;		// CueSheet名
		public string cueSheetAcbName;	// AcbName
		public string cueSheetAwbName;	// AwbName

		// コンストラクタ
		public CueSheetParam(string _cueSheetName, string _cueSheetAcbName, string _cueSheetAwbName) {
			cueSheetName = _cueSheetName;
			cueSheetAcbName = _cueSheetAcbName;
			cueSheetAwbName = _cueSheetAwbName;
		}
	};

	private static Adx2Manager m_Instance;
	private static bool m_IsInitialized = false;		// 初期化に成功しているか？
	/// <summary>
	/// A position in this list doubles as an EAdx2CueSheetId value, because GetCueNum,
	/// GetCueSheetName and the lookup methods cast between the two. Inserting or removing an entry
	/// therefore shifts the id of every later sheet.
	/// </summary>
	private List<CueSheetParam> m_CueSheetParamList = new List<CueSheetParam>();
	private Adx2Bgm m_Bgm;			// BGM
	private Adx2Bgm m_Jingle;		// ジングル
	/// <summary>
	/// Holds the handles of one-shot SEs started since the last LastUpdate. CheckSameSe scans it,
	/// so a cue requested twice in one frame plays only once.
	/// </summary>
	private List<uint> m_List = new List<uint>();
	/// <summary>
	/// Holds the handles of one-shot SEs and voices that have not stopped yet. The onStop callbacks
	/// of both AtomComponents remove them, and GetPlaySeCount reports the list's size.
	/// </summary>
	private List<uint> m_SeList = new List<uint>();
	/// <summary>
	/// Holds the handles of looping SEs that are still alive. PlayLoopSe returns a matching entry
	/// from here instead of starting a second loop of the same cue.
	/// </summary>
	private List<uint> m_LoopSeList = new List<uint>();

	private GameObject m_ObjRoot;
	private GameObject m_ObjAdx2Manager;

	private float m_VoiceVolume = 1.0f;		//! ボイスの音量 (0.0f - 1.0f)。
	private float m_SeVolume = 1.0f;		//! SEの音量 (0.0f - 1.0f)。
	private float m_BgmVolume = 1.0f;		//! BGMの音量 (0.0f - 1.0f)。

	/// <summary>
	/// Both request flags stay set only until the next LastUpdate.
	/// </summary>
	private bool m_StopAllSeFlag;			//! 全てのSE停止のリクエストフラグ
	private bool m_StopAllVoiceFlag;		//! 全てのボイス停止のリクエストフラグ
	
	/// <summary>
	/// Registers ten entries from the parallel DefineSound name tables, so each of those arrays
	/// needs at least ten elements or construction throws. No cue sheet is loaded here.
	/// </summary>
	public Adx2Manager()
	{
		// CueSheet名とACB・AWBのファイル名を登録する
		for (int i = 0; i < 10; i++)
		{
			m_CueSheetParamList.Add(new CueSheetParam(DefineSound.adx2CueSheetName[i], DefineSound.adx2AcbFileName[i], DefineSound.adx2AwbFileName[i]));
		}
	}

	private AtomComponent seObj_;
	/// <summary>
	/// The SE component is created on first use. It is parented under the manager object once Init
	/// has run; before that it stays at the scene root. Its onStop callback drops finished handles
	/// from the SE lists. The component reads masterVolume every frame, so SetMasterVolumeSe also
	/// scales sounds that are already playing.
	/// </summary>
	private AtomComponent seObj {
		get {
			// Se
			if (seObj_ == null) {
				var atom = new GameObject ("Adx2Se");
				var parent = GetGameObjectAdx2Manager ();
				if (parent != null) {
					atom.transform.parent = parent.transform;
				}
				seObj_ = atom.AddComponent<AtomComponent> ();
				seObj_.onStop = (id) => {
					RemoveSeOrLoopSeList (id);
				};
				seObj_.masterVolume = () => {
					return GetMasterVolumeSe();
				};
			}
			return seObj_;
		}
	}
	private AtomComponent voiceObj_;
	/// <summary>
	/// Built the same way as seObj but scaled by the voice master volume. Voice handles are kept in
	/// m_SeList, which is why its stop callback also goes through RemoveSeOrLoopSeList.
	/// </summary>
	private AtomComponent voiceObj {
		get {
			// Voice
			if (voiceObj_ == null) {
				var atom = new GameObject ("Adx2Voice");
				var parent = GetGameObjectAdx2Manager ();
				if (parent != null) {
					atom.transform.parent = parent.transform;
				}
				voiceObj_ = atom.AddComponent<AtomComponent> ();
				voiceObj_.onStop = (id) => {
					RemoveSeOrLoopSeList (id);
				};
				voiceObj_.masterVolume = () => {
					return GetMasterVolumeVoice();
				};
			}
			return voiceObj_;
		}
	}

	// 初期化
	public void Init()
	{
		// Each early return leaves m_IsInitialized false, so a later call can try again.
		if (SystemManager.IsUnityPro() == false) {
			return;
		}

		// m_IsInitialized is static, so after one successful Init any other Adx2Manager instance
		// returns here and m_Instance keeps pointing at the first one.
		if (m_IsInitialized) {
			return;
		}

		var criwareGo = GameObject.Find("CriWare");
		m_ObjRoot = criwareGo;
		if (m_ObjRoot == null) {
			return;
		}

		m_ObjAdx2Manager = new GameObject("Adx2Manager");
		if (m_ObjAdx2Manager == null) {
			return;
		}
		if (m_CueSheetParamList.Count == 0)	{
			return;
		}

		// Parenting under the CriWare root places the manager, and through
		// GetGameObjectAdx2Manager every audio child object, beneath that object.
		m_ObjAdx2Manager.transform.parent = m_ObjRoot.transform;

		var adxAtom = m_ObjAdx2Manager.AddComponent<CriAtom>();

		// 暫定
		var acf = System.IO.Path.Combine(CriWare.streamingAssetsPath, DefineSound.adx2AcfFileName);
		// The ACF is registered directly by its full streaming-assets path and is also given to
		// the CriAtom component by file name.
		CriAtomEx.RegisterAcf (null, acf);

		adxAtom.acfFile = DefineSound.adx2AcfFileName;
		Debug.LogFormat ("[Adx2Manager] ACF path = {0}", acf);
		
		// 最初はアセットバンドル化されていないのでResources内の
		for (int i = 0; i < 3; i++)
		{
			// Only the first three registered sheets load here, with no binder; sheets from index
			// 3 on are left to SetupCueSheet. With fewer than three entries this indexing throws.
			string acbName = m_CueSheetParamList[i].cueSheetAcbName;
			string awbName = m_CueSheetParamList[i].cueSheetAwbName;
			
			CriAtom.AddCueSheet(m_CueSheetParamList[i].cueSheetName, acbName, awbName, null);
		}
		
		// m_Instance must be set before CreateBgm and CreateJingle run, because they find their
		// parent through GetGameObjectAdx2Manager, which returns null until then.
		m_IsInitialized = true;
		m_Instance = this;
		CreateBgm();
		CreateJingle();
	}

	public void SetupCueSheet()
	{
		if(!m_IsInitialized) {
			return;
		}
		
		// アセットバンドル上にあるものを削除
		for (int i = 3; i < m_CueSheetParamList.Count; i++)
		{
			// Sheets from index 3 on are removed first and then added again, so each call reloads
			// them from the binder's current contents. A sheet whose ACB size through the binder
			// is 0 or less stays unloaded, and the lookups below skip it because its GetAcb result
			// is null.
			CriAtom.RemoveCueSheet(m_CueSheetParamList[i].cueSheetName);
		}

		// アセットバンドルから
		for (int i = 3; i < m_CueSheetParamList.Count; i++)
		{
			// ファイルの存在チェック
			if(ResourceManager.binder.GetFileSize(m_CueSheetParamList[i].cueSheetAcbName) > 0) {
				string acbName = m_CueSheetParamList[i].cueSheetAcbName;
				string awbName = m_CueSheetParamList[i].cueSheetAwbName;
			
				CriAtom.AddCueSheet(m_CueSheetParamList[i].cueSheetName, acbName, awbName, ResourceManager.binder);
			}
		}
	}

	public void Update()
	{
	}

	// 各フレーム最後に呼び出される
	public void LastUpdate()
	{
		// Runs at frame end. Clearing this frame's SE handles lets the same cue play again next
		// frame. The stop-all requests also expire here, so IsStopAllSe and IsStopAllVoice report
		// them only within the frame in which they were made.
		m_List.Clear();

		m_StopAllSeFlag = false;
		m_StopAllVoiceFlag = false;
	}

	public static Adx2Manager GetInstance()
	{
		return m_Instance;
	}

	public static GameObject GetGameObjectAdx2Manager()
	{
		if(m_Instance == null) {
			return null;
		}
		return m_Instance.m_ObjAdx2Manager;
	}
		
	// 再生したBGMのIDを返す
	public static int GetPlayBgmId() {
		// Returns -1 until Init has succeeded, because m_Instance is set only at the end of Init.
		if(m_Instance == null) {
			return -1;
		}

		return m_Instance.m_Bgm.GetBgmId();
	}

	// 再生したジングルのIDを返す
	public static int GetPlayJingleId() {
		if(m_Instance == null) {
			return -1;
		}

		return m_Instance.m_Jingle.GetBgmId();
	}

	// 再生したSeの数を返す
	public static int GetPlaySeCount() {
		if(m_Instance == null) {
			return 0;
		}
		
		// Voice handles share m_SeList, so this count includes voices that are still playing.
		return m_Instance.m_SeList.Count;
	}

	// 再生したLoopSeの数を返す
	public static int GetPlayLoopSeCount() {
		if(m_Instance == null) {
			return 0;
		}
		
		return m_Instance.m_LoopSeList.Count;
	}
		
	//! CueSheet作成
	public void AddCueSheet(string cueSheetName, string cueSheetAcbName, string cueSheetAwbName, CriFsBinder binder = null)
	{
		CriAtom.AddCueSheet(cueSheetName, cueSheetAcbName, cueSheetAwbName, binder);
		
		// The new sheet is appended, so its EAdx2CueSheetId is the list count before the call.
		m_CueSheetParamList.Add(new CueSheetParam(cueSheetName, cueSheetAcbName, cueSheetAwbName));
	}

	//! CueSheet削除
	public void RemoveCueSheet(string cueSheetName)
	{
		CriAtom.RemoveCueSheet(cueSheetName);
		
		// Only the first entry with that name is removed. Every later sheet moves down one
		// position and so takes a different EAdx2CueSheetId.
		for (int i = 0; i < m_CueSheetParamList.Count; i++)
		{
			if (m_CueSheetParamList[i].cueSheetName == cueSheetName)
			{
				m_CueSheetParamList.RemoveAt(i);
				break;
			}
		}
	}

	//! BGM作成
	public void CreateBgm()
	{
		// When this runs before Init has published m_Instance, no parent is found and the object
		// stays at the scene root.
		GameObject obj = new GameObject("Adx2Bgm");			
		m_Bgm = obj.AddComponent<Adx2Bgm>();
		GameObject parent = GetGameObjectAdx2Manager();
		if (parent != null)
		{
			obj.transform.parent = parent.transform;
		}
		
	}
	
	//! Jingle作成
	public void CreateJingle()
	{
		GameObject obj = new GameObject("Adx2Jingle");			
		m_Jingle = obj.AddComponent<Adx2Bgm>();
		GameObject parent = GetGameObjectAdx2Manager();
		if (parent != null)
		{
			obj.transform.parent = parent.transform;
		}
		
	}

	//-------------
	// BGM
	//-------------
	public void PlayBgm(int bgmId, float fTime, bool bLoop)
	{
		// Picks the first loaded sheet whose ACB contains bgmId. PlayJingle returns early when
		// this lookup gives MAX; PlayBgm hands that case to Adx2Bgm.
		PlayBgm(GetCueSheetId(bgmId), bgmId, fTime, bLoop);
	}
	//! 再生
	public void PlayBgm(EAdx2CueSheetId cueSheetId, int bgmId, float fTime, bool bLoop)
	{
		if ( m_Bgm == null ) {
			return;
		}
		m_Bgm.Play(cueSheetId, bgmId, fTime, bLoop);
	}
	
	//! 停止
	public void StopBgm(float fTime) 			// フェードアウトタイムを指定
	{
		if ( m_Bgm == null ) {
			return;
		}

		m_Bgm.Stop(fTime);
	}
	
	//! 一時停止　フェードアウトはせず停止
	public void PauseBgm()
	{
		if ( m_Bgm == null ) {
			return;
		}
		m_Bgm.Pause();
	}

	//! 終了したかどうか
	public bool IsEndBgm()
	{
		if ( m_Bgm == null ){
			return true;
		}
		return m_Bgm.IsEnd();
	}

	//! ボリュームを設定 (psVita向け。0.0f-1.0f)。
	public void SetVolumeBgm( float fVolume )
	{
		if( m_Bgm == null ) {
			return;
		}
		m_Bgm.SetVolume( fVolume );
	}

	//! フェードボリュームを設定 (psVita向け。0.0f-1.0f)。
	public void SetFadeVolumeBgm( float fVolume )	// 鳴っている音量に追加でかけられる値を設定
	{
		if( m_Bgm == null ) {
			return;
		}

		m_Bgm.SetFadeVolume( fVolume );
	}

	//! マスター音量を設定。(0.0f-1.0f)。
	public void SetMasterVolumeBgm( float volume )
	{
		// Clamps the value to [0, 1]: 1.5 is stored as 1.0 and -0.2 as 0.0.
		m_BgmVolume = Mathf.Max( volume, 0.0f );
		m_BgmVolume = Mathf.Min( m_BgmVolume, 1.0f );
	}
	
	//! マスター音量を取得 (0.0f-1.0f)。
	public float GetMasterVolumeBgm()
	{
		return m_BgmVolume;
	}
	//-------------
	// Jingle
	//-------------
	//! 再生
	public void PlayJingle(int jingleId, float fTime, bool bLoop)
	{
		PlayJingle(GetCueSheetId(jingleId), jingleId, fTime, bLoop);
	}

	public void PlayJingle(EAdx2CueSheetId cueSheetId, int jingleId, float fTime, bool bLoop)
	{
		// MAX is what GetCueSheetId returns when no loaded sheet holds the id.
		if ( m_Jingle == null || cueSheetId == EAdx2CueSheetId.MAX) {
			return;
		}
		m_Jingle.Play(cueSheetId, jingleId, fTime, bLoop);
	}

	//! 停止
	public void StopJingle(float fTime) 			// フェードアウトタイムを指定
	{
		if ( m_Jingle == null ) {
			return;
		}
		
		m_Jingle.Stop(fTime);
	}
	
	//! 一時停止　フェードアウトはせず停止
	public void PauseJingle()
	{
		if ( m_Jingle == null ) {
			return;
		}
		m_Jingle.Pause();
	}
	
	//! 終了したかどうか
	public bool IsEndJingle()
	{
		if ( m_Jingle == null ){
			return true;
		}
		return m_Jingle.IsEnd();
	}

	public bool IsPlayingJingle()
	{
		if ( m_Jingle == null ){
			return false;
		}
		return m_Jingle.IsPlaying();
	}
	
	//! ボリュームを設定 (psVita向け。0.0f-1.0f)。
	public void SetVolumeJingle( float fVolume )
	{
		if( m_Jingle == null ) {
			return;
		}
		m_Jingle.SetVolume( fVolume );
	}
	
	//! フェードボリュームを設定 (psVita向け。0.0f-1.0f)。
	public void SetFadeVolumeJingle( float fVolume )	// 鳴っている音量に追加でかけられる値を設定
	{
		if( m_Jingle == null ) {
			return;
		}
		
		m_Jingle.SetFadeVolume( fVolume );
	}
	//-------------
	
	//-------------
	// SE
	//-------------
	// 再生(ワンショット)再生終了後IDは無効
	// 名前で再生
	public uint PlaySe( string name, Vector3 vPos )
	{
		EAdx2CueSheetId acueSheetId;
		int seId;
		// The name is searched in every loaded ACB in list order. On a miss nothing plays and 0 is
		// returned, the same value the other refusals give.
		if(GetCueSheetInfo(name, out acueSheetId, out seId)) {
			return PlaySe (acueSheetId, seId, vPos);
		}

		return 0;
	}
	// Idで再生
	public uint PlaySe(int seId, Vector3 vPos)
	{
		return PlaySe(GetCueSheetId(seId), seId, vPos);
	}
	public uint PlaySe(EAdx2CueSheetId cueSheetId, int seId, Vector3 vPos)
	{
		return PlaySe(cueSheetId, seId, vPos, false);
	}

	private uint PlaySe(EAdx2CueSheetId cueSheetId, int seId, Vector3 vPos, bool prepareFlag)
	{
		// 0 means "no sound": the SE master volume is muted, the sheet is unknown, or the same cue
		// already started this frame. AtomComponent handles start at 1, so 0 never matches a real
		// one.
		if (m_SeVolume <= 0.0f) {
			return 0;
		}

		if (cueSheetId == EAdx2CueSheetId.MAX) {
			return 0;
		}
		
		if (CheckSameSe(cueSheetId, seId)) {
			return 0;
		}

		uint handle = 0;
		// Prepare starts the player paused so its data can load. The caller polls IsReadySe and
		// then unpauses it with SetPauseSe(handle, false).
		if (prepareFlag == true) {
			handle = seObj.Prepare (cueSheetId, seId);
		}
		else {
			handle = seObj.Play (cueSheetId, seId);
		}
		// The handle goes into both lists: m_SeList until the stop callback removes it, and m_List
		// until LastUpdate clears it.
		m_SeList.Add(handle);
		m_List.Add(handle);
		return handle;
	}

	public bool IsPlaySe(uint handle)
	{
		return seObj.IsPlaying(handle);
	}
		

	// 再生(Isを用いる場合)
	public uint PrepareSe(int seId, Vector3 vPos)
	{
		return PlaySe(GetCueSheetId(seId), seId, vPos, true);
	}
	public bool IsReadySe(uint id)
	{
		return seObj.IsReady(id);		// 準備完了
	}

	//! 全てのSE停止
	public void StopAllSe()
	{
		// Nothing here stops players; this only sets the flag that IsStopAllSe reports until
		// LastUpdate clears it.
		m_StopAllSeFlag = true;
	}

	//! 全てのSE停止のリクエストフラグも取得
	public bool IsStopAllSe()
	{
		return m_StopAllSeFlag;
	}

	//! 一時停止
	public void SetPauseSe(uint id, bool flag)
	{
		seObj.SetPause (id, flag);
	}

	//-------------
	// LoopSE
	//-------------
	public uint PlayLoopSe(string name, Vector3 vPos)
	{
		EAdx2CueSheetId acueSheetId;
		int seId;
		if(GetCueSheetInfo(name, out acueSheetId, out seId)) {
			return PlayLoopSe(acueSheetId, seId, vPos);
		}

		return 0;
	}
	public uint PlayLoopSe(int seId)
	{
		return PlayLoopSe(seId, Vector3.zero);
	}
	public uint PlayLoopSe(int seId, Vector3 vPos)
	{
		return PlayLoopSe(GetCueSheetId(seId), seId, vPos);
	}
	public uint PlayLoopSe(EAdx2CueSheetId cueSheetId, int seId, Vector3 vPos)
	{
		return PlayLoopSe(cueSheetId, seId, vPos, false);
	}

	private uint PlayLoopSe(EAdx2CueSheetId cueSheetId, int seId, Vector3 vPos, bool prepareFlag)
	{
		if (m_SeVolume <= 0.0f) {
			return 0;
		}

		if (cueSheetId == EAdx2CueSheetId.MAX) {
			return 0;
		}
		
		// If a loop for the same sheet and cue is already running, its handle is returned instead
		// of starting another. Two callers of one looping cue then share a handle, and a
		// StopLoopSe from either one ends it for both.
		if (m_LoopSeList.Count > 0) {
			foreach (uint id in m_LoopSeList) {
				if (seObj.GetCueSheetId (id) == cueSheetId && seObj.GetSeId (id) == seId) {
					return id;
				}
			}
		}
		uint handle = 0;
		if (prepareFlag == true) {
			handle = seObj.PrepareLoop (cueSheetId, seId);
		}
		else {
			handle = seObj.PlayLoop (cueSheetId, seId);
		}
		m_LoopSeList.Add(handle);
		return handle;
	}
		

	// 再生(Isを用いる場合)
	public uint PrepareLoopSe(int seId, Vector3 vPos)
	{
		return PlayLoopSe(GetCueSheetId(seId), seId, vPos, true);
	}
		
	public void StopLoopSe(uint id, float fTime)
	{
		seObj.StopLoop(id, fTime);
		// The handle is removed at once rather than when the fade ends and onStop fires. A
		// PlayLoopSe of the same cue during the fade therefore starts a fresh loop.
		m_LoopSeList.Remove(id);

	}

	public void SetPauseLoopSe(uint id, bool flag)
	{
		seObj.SetPause(id, flag);

	}
	public bool IsReadyLoopSe(uint id)
	{
		// Handle 0 means the loop was never started, for example when muted or when the sheet is
		// unknown. Reporting it as ready keeps callers that wait on it from waiting forever.
		if(id == 0) {
			return true;
		}
		return seObj.IsReady(id);		// 準備完了
	}

	//! マスター音量を設定 (0.0-1.0f)
	public void SetMasterVolumeSe(float volume)
	{
		// Clamps the value to [0, 1]. At 0, PlaySe and PlayLoopSe refuse to start anything, and
		// sounds already playing are scaled to silence through the masterVolume delegate.
		m_SeVolume = Mathf.Max(volume, 0.0f);
		m_SeVolume = Mathf.Min(m_SeVolume, 1.0f);
	}

	//! マスター音量を取得 (0.0-1.0f)
	public float GetMasterVolumeSe()
	{
		return m_SeVolume;
	}
		
	//! 同じ情報のSEが既に再生中かどうか調べる
	private bool CheckSameSe(EAdx2CueSheetId cueSheetId, int seId)
	{
		// m_List holds only SE handles from the current frame, so a cue counts as "same" only when
		// it was requested earlier in this frame, not while an older copy is still sounding.
		foreach (uint id in m_List) {
			if (seObj.GetCueSheetId (id) == cueSheetId && seObj.GetSeId (id) == seId) {
				return true;
			}
		}

		return false;
	}

	//! SeリストからIDを削除
	public bool RemoveSeList(uint id)
	{
		return m_SeList.Remove(id);
	}
	//! SeかLoopのリストからIDを削除
	public void RemoveSeOrLoopSeList(uint id)
	{
		// Tries the one-shot list first and falls back to the loop list only when the handle was
		// not found there.
		if (!RemoveSeList(id)) {
			RemoveLoopSeList(id);
		}
	}

	//! LoopSeリストからIDを削除
	public bool RemoveLoopSeList(uint id)
	{
		return m_LoopSeList.Remove(id);
	}

	//-------------
	// Voice
	//-------------
	//! 再生(ワンショット)再生終了後IDは無効
	public uint PlayVoice(int voiceId, Vector3 vPos)
	{
		return PlayVoice (GetCueSheetId(voiceId), voiceId, vPos);
	}
	public uint PlayVoice(EAdx2CueSheetId cueSheetId, int voiceId, Vector3 vPos)
	{
		return PlayVoice(cueSheetId, voiceId, vPos, false);
	}

	private uint PlayVoice(EAdx2CueSheetId cueSheetId, int voiceId, Vector3 vPos, bool prepareFlag)
	{
		if (m_VoiceVolume <= 0.0f) {
			return 0;
		}

		if (cueSheetId == EAdx2CueSheetId.MAX) {
			return 0;
		}
		
		// Compared against this frame's SE handles in m_List. Voice handles are never added there,
		// so the same voice requested twice in one frame plays twice.
		if (CheckSameSe(cueSheetId, voiceId)) {
			return 0;
		}

		uint handle = 0;
		if (prepareFlag == true) {
			handle = voiceObj.Prepare (cueSheetId, voiceId);
		}
		else {
			handle = voiceObj.Play (cueSheetId, voiceId);
		}

		// Voices share m_SeList with SEs, so GetPlaySeCount includes them, and the voice
		// component's onStop removes them from this list.
		m_SeList.Add(handle);
		return handle;
	}
	
	//! 再生(Isを用いる場合)
	public uint PrepareVoice(int voiceId, Vector3 vPos)
	{
		return PlayVoice(GetCueSheetId(voiceId), voiceId, vPos, true);
	}

	public bool IsReadyVoice(uint id)
	{
		return voiceObj.IsReady(id);		// 鳴らせる
	}
	
	//! 一時停止
	public void SetPauseVoice(uint id, bool flag)
	{
		voiceObj.SetPause (id, flag);
	}

	//! 再生中かどうかを取得
	public bool IsPlayVoice(uint id)
	{
		return voiceObj.IsPlaying (id);
	}

	//! 停止
	public void StopVoice(uint id, float fTime)
	{
		// StopLoop accepts any handle: it asks the iterator to fade over fTime seconds and then
		// release the player. The handle leaves m_SeList immediately rather than at the end of the
		// fade.
		voiceObj.StopLoop(id, fTime);
		m_SeList.Remove(id);
	}

	//! 全てのボイス停止
	public void StopAllVoice()
	{
		// Like StopAllSe, this only raises a flag that lasts until LastUpdate.
		m_StopAllVoiceFlag = true;
	}

	//! 全てのボイス停止のリクエストフラグも取得
	public bool IsStopAllVoice()
	{
		return m_StopAllVoiceFlag;
	}
		
	//! マスター音量を設定 (0.0-1.0f)
	public void SetMasterVolumeVoice(float volume)
	{
		m_VoiceVolume = Mathf.Max(volume, 0.0f);
		m_VoiceVolume = Mathf.Min(m_VoiceVolume, 1.0f);
	}
		
	//! マスター音量を取得 (0.0-1.0f)
	public float GetMasterVolumeVoice()
	{
		return m_VoiceVolume;
	}
		
	//! キュー数を取得
	public int GetTotalCueNum()
	{
		int cueNum = 0;
		// ファイルが存在しないSheetがあるとエラーが起こるようになったので、それを回避する形に…
		for (int i = 0; i < m_CueSheetParamList.Count; i++)
		{
			// Sheets whose ACB is not loaded add 0 through GetCueNum instead of failing, so the
			// total counts only loaded sheets.
			cueNum += GetCueNum((EAdx2CueSheetId)i);
		}

		return cueNum;
	}
		
	//! キュー数を取得
	public int GetCueNum(EAdx2CueSheetId cueSheetId)
	{
		int index = (int)cueSheetId;
		// Out-of-range positions are treated as empty, for example a negative value, or position
		// 12 when the list holds only 10 sheets.
		if (index < 0 || m_CueSheetParamList.Count <= index)
		{
			return 0;
		}
			
		CriAtomExAcb acb = CriAtom.GetAcb(m_CueSheetParamList[index].cueSheetName);
		if (acb == null)
		{
			return 0;
		}
			
		CriAtomEx.CueInfo[] cueInfoList = acb.GetCueInfoList();
		return cueInfoList.Length;
	}
		
	//! CueSheet名を取得
	public string GetCueSheetName(EAdx2CueSheetId cueSheetId)
	{
		int index = (int)cueSheetId;
		if (index < 0 || m_CueSheetParamList.Count <= index)
		{
			return string.Empty;
		}

		return m_CueSheetParamList[index].cueSheetName;
	}
		
	//! 情報取得
	public bool GetCueSheetInfo(string name, out EAdx2CueSheetId cueSheetId, out int seId)
	{
		for (int i = 0; i < m_CueSheetParamList.Count; i++)
		{
			CriAtomExAcb acb = CriAtom.GetAcb(m_CueSheetParamList[i].cueSheetName);
			if (acb == null)
			{
				continue;
			}
			CriAtomEx.CueInfo[] cueInfoList = acb.GetCueInfoList();
			for (int j = 0; j < cueInfoList.Length; j++)
			{
				if (cueInfoList[j].name == name)
				{
					cueSheetId = (EAdx2CueSheetId)i;
					// seId is the cue's id, not its position in the sheet's cue list.
					seId = cueInfoList[j].id;
					return true;
				}
			}
		}

		cueSheetId = EAdx2CueSheetId.BUILT_IN;
		seId = 0;
		return false;
	}
		
	/// <summary>
	/// Treats every loaded sheet's cues as one flat sequence. For example, if sheet 0 has 5 cues
	/// and sheet 1 has 3, index 6 falls in sheet 1 at offset 5 and returns that sheet's cue at
	/// position 1. Sheets without a loaded ACB add nothing to the offset.
	/// </summary>
	public bool GetCueSheetInfo(int index, out string cueName, out int cueId)
	{
		int offset = 0;
		for (int i = 0; i < m_CueSheetParamList.Count; i++)
		{
			CriAtomExAcb acb = CriAtom.GetAcb(m_CueSheetParamList[i].cueSheetName);
			if (acb == null)
			{
				continue;
			}
				
			CriAtomEx.CueInfo[] cueInfoList = acb.GetCueInfoList();
			if (offset <= index && index < offset + cueInfoList.Length)
			{
				cueId = cueInfoList[index - offset].id;
				cueName = cueInfoList[index - offset].name;
				return true;
			}
			else
			{
				offset += cueInfoList.Length;
			}
		}

		cueName = string.Empty;
		cueId = 0;
		return false;
	}
		
	public EAdx2CueSheetId GetCueSheetId(int cueId)
	{
		// The first match wins: if two loaded sheets both contain cueId, the one earlier in the
		// list is chosen.
		for (int i = 0; i < m_CueSheetParamList.Count; i++)
		{
			CriAtomExAcb acb = CriAtom.GetAcb(m_CueSheetParamList[i].cueSheetName);
			if (acb != null && acb.Exists(cueId))
			{
				return (EAdx2CueSheetId)i;
			}
		}
			
		return EAdx2CueSheetId.MAX;
	}
}
