/*
 * Plays ADX2 cues through a pool of CriAtomExPlayer objects, giving each playback a numeric handle
 * and driving it as an iterator. Play runs PlayFunc up to its first yield, which sets the cue,
 * volume, loop and pause state and starts the player. The iterator is then stored in
 * atomDataList_, and LateUpdate advances every iterator once per frame. Each iterator handles
 * pausing, the fade after a stop request and master-volume changes, then returns its player to
 * freePlayerList_ and reports the handle through onStop. Handle lookups scan atomDataList_, so a
 * handle stops resolving once its iterator has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AtomComponent : MonoBehaviour
{
	/// <summary>
	/// Holds the state of one playback. It is shared between its PlayFunc iterator and the public
	/// handle methods, which only change pause_, stopRequest_ and stopTime_ for the iterator to act
	/// on.
	/// </summary>
	private class AtomData
	{
		public IEnumerator<AtomData> e_;
		public CriAtomExPlayer player_;
		public uint handle_;
		public EAdx2CueSheetId cueSheetId_;	// 再生中のCueSheetId
		public int seId_;					// 再生中のID
		public bool play_;					// 再生中かどうか

		public float volume_;				// キューの音量
		public bool stopRequest_;			// 停止をリクエストしているかどうか
		public float stopTime_;				// 停止時間
		public bool pause_;
	}

	/// <summary>
	/// Shared by all instances and starts at 1, so the first handle issued is 1, not the 0 that the
	/// manager uses for "not played".
	/// </summary>
	private static uint handleBase_ = 1;
	
	private Adx2Manager m_Adx2Manager;
	/// <summary>
	/// Pool of idle players. Awake fills it with 64, CreatePlayer takes from the front or builds a
	/// new player when it is empty, and ReleasePlayer appends finished players, so the pool can
	/// grow past its initial size.
	/// </summary>
	private LinkedList<CriAtomExPlayer> freePlayerList_ = new LinkedList<CriAtomExPlayer>();	//! 未使用リスト
	private LinkedList<AtomData> atomDataList_ = new LinkedList<AtomData>();

	/// <summary>
	/// Goes through the static instance, so PlayFunc relies on Adx2Manager.Init having published it
	/// before any cue is played.
	/// </summary>
	private static Adx2Manager adx2Manager {
		get {
			return Adx2Manager.GetInstance ();
		}
	}

	// 一度に再生できるPlayer数(初めに何個作りたいか)
	private static uint FIRST_BUFFER_COUNT = 64;
	
	#region 外部用関数
	/// <summary>
	/// 再生
	/// </summary>
	/// <param name="cueSheetId">CueSheetのID</param>
	/// <param name="seId">SeのID</param>
	/// <returns>ハンドル</returns>
	public uint Play(EAdx2CueSheetId cueSheetId, int seId)
	{
		if(cueSheetId == EAdx2CueSheetId.MAX) {
			return 0;
		}
		return Play(cueSheetId, seId, false, false);
	}

	/// <summary>
	/// 再生準備
	/// </summary>
	/// <param name="cueSheetId">CueSheetのID</param>
	/// <param name="seId">SeのID</param>
	/// <returns>ハンドル</returns>
	public uint Prepare(EAdx2CueSheetId cueSheetId, int seId)
	{
		if(cueSheetId == EAdx2CueSheetId.MAX) {
			return 0;
		}
		return Play(cueSheetId, seId, false, true);
	}	

	/// <summary>
	/// 再生(無限ループ)
	/// </summary>
	/// <param name="cueSheetId">CueSheetのID</param>
	/// <param name="seId">SeのID</param>
	/// <returns>ハンドル</returns>
	public uint PlayLoop(EAdx2CueSheetId cueSheetId, int seId)
	{
		if(cueSheetId == EAdx2CueSheetId.MAX) {
			return 0;
		}
		return Play(cueSheetId, seId, true, false);
	}	
	
	/// <summary>
	/// 再生準備(ループ)
	/// </summary>
	/// <param name="cueSheetId">CueSheetのID</param>
	/// <param name="seId">SeのID</param>
	/// <returns>ハンドル</returns>
	public uint PrepareLoop(EAdx2CueSheetId cueSheetId, int seId)
	{
		if(cueSheetId == EAdx2CueSheetId.MAX) {
			return 0;
		}
		return Play(cueSheetId, seId, true, true);
	}	

	/// <summary>
	/// 次ループで再生を停止
	/// </summary>
	/// <param name="handle">ハンドル</param>
	/// <param name="fTime">フェードタイム</param>
	public void StopLoop(uint handle, float fTime)
	{
		// Only records the request; the PlayFunc iterator performs the fade on later frames. With
		// fTime 0, playback ends at the next LateUpdate.
		var result = GetAtomData(handle);
		if(result == null) {
			return;
		}
		result.stopTime_ = fTime;
		result.stopRequest_ = true;
	}

	/// <summary>
	/// 再生準備完了かどうかを判定
	/// </summary>
	/// <param name="handle">ハンドル</param>
	/// <return>判定</return>
	public bool IsReady(uint handle)
	{
		var result = GetAtomData(handle);
		if(result == null) {
			return false;
		}
		return result.player_.GetStatus() == CriAtomExPlayer.Status.Playing;
	}

	/// <summary>
	/// ポーズを設定
	/// </summary>
	/// <param name="handle">ハンドル</param>
	/// <param name="flag">フラグ</param>
	public void SetPause(uint handle, bool flag)
	{
		var result = GetAtomData(handle);
		if(result == null) {
			return;
		}

		// Only the flag changes here; PlayFunc pauses or resumes the player on its next step.
		result.pause_ = flag;
	}

	/// <summary>
	/// CueSheetIdを取得
	/// </summary>
	/// <param name="handle">ハンドル</param>
	/// <returns>CueSheetId</returns>
	public EAdx2CueSheetId GetCueSheetId(uint handle)
	{
		var result = GetAtomData(handle);

		if(result == null) {
			// An unknown or finished handle yields BUILT_IN, and GetSeId yields 0 for the same
			// case.
			return EAdx2CueSheetId.BUILT_IN;
		}

		return result.cueSheetId_;
	}

	/// <summary>
	/// IDを取得
	/// </summary>
	/// <param name="handle">ハンドル</param>
	/// <returns>ID</returns>
	public int GetSeId(uint handle)
	{
		var result = GetAtomData(handle);
		
		if(result == null) {
			return 0;
		}

		return result.seId_;
	}

	/// <summary>
	/// 再生中かどうか
	/// </summary>
	/// <param name="handle">ハンドル</param>
	/// <returns>判定</returns>
	public bool IsPlaying(uint handle)
	{
		var result = GetAtomData(handle);
		
		if(result == null) {
			return false;
		}

		return result.play_;
	}
	#endregion

	private void StopAll()
	{
		foreach (var atomData in atomDataList_)
		{
			if (atomData == null)
			{
				continue;
			}
			atomData.stopRequest_ = true;
			atomData.stopTime_ = 0;
		}
	}

	private void LateUpdate()
	{
		// 全てのプレイヤー更新
		var node = atomDataList_.First;
		while (node != null)
		{
			// e_(IEnumerator).MoveNext()がfalseを返したら再生終了
			if (node.Value.e_.MoveNext())
			{
				node = node.Next;
			}
			else
			{
				// Next must be read before Remove, because a LinkedListNode that has been removed
				// no longer links to its neighbour.
				var tmpNode = node;
				tmpNode.Value.e_.Dispose();
				node = node.Next;
				atomDataList_.Remove(tmpNode);

			}
		}
	}

	#region private関数
	/**
	 * @event
	 * @see http://docs.unity3d.com/ja/current/Manual/ExecutionOrder.html  
	 */
	private void Awake()
	{
		CriAtomPlugin.InitializeLibrary ();

		// Playerインスタンスのストック
		for (int i = 0; i < FIRST_BUFFER_COUNT; ++i)
		{
			freePlayerList_.AddLast(new CriAtomExPlayer());
		}
	}

	/// <summary>
	/// Disposes both the pooled and the active players, then finalizes the plugin library that
	/// Awake initialized.
	/// </summary>
	private void OnDestroy()
	{
		// Playerインスタンスのdispose
		foreach (var player in freePlayerList_)
		{
			if(player != null)
			{
				player.Dispose();
			}
		}
		freePlayerList_ = null;

		foreach (var atomData in atomDataList_)
		{
			if (atomData != null)
			{
				atomData.player_.Dispose();
				atomData.e_.Dispose();
			}
		}
		atomDataList_ = null;
		
		CriAtomPlugin.FinalizeLibrary ();
	}

	private AtomData GetAtomData(uint handle)
	{
		foreach (var atomData in atomDataList_)
		{
			if(atomData.handle_ == handle) {
				return atomData;
			}
		}

		return null;
	}

	private CriAtomExPlayer CreatePlayer()
	{
		CriAtomExPlayer tmp;
		if (freePlayerList_.Count > 0)
		{
			// 再利用
			tmp = freePlayerList_.First.Value;
			freePlayerList_.RemoveFirst();
		} else {
			// 新規作成
			tmp = new CriAtomExPlayer ();
		}

		return tmp;
	}

	/// <summary>
	/// Stop, PlayEnd and Error all count as finished, so a cue that fails to start releases its
	/// player just like one that played to the end.
	/// </summary>
	private bool IsEndStatus(CriAtomExPlayer.Status status) {
		return status == CriAtomExPlayer.Status.Stop ||
			   status == CriAtomExPlayer.Status.PlayEnd ||
			   status == CriAtomExPlayer.Status.Error;
	}

	/// <summary>
	/// Runs as an iterator so that stopping a player that is still sounding never blocks. It mutes
	/// the player, requests a stop and yields frames until the status is final. Only then are
	/// parameters reset and the player pooled, so a reused player starts from defaults.
	/// </summary>
	private IEnumerable ReleasePlayer(CriAtomExPlayer player)
	{
		if(!IsEndStatus(player.GetStatus())) {
			player.SetVolume(0.0f);
			player.UpdateAll();
			player.Stop(true);
			
			while(!IsEndStatus(player.GetStatus())) {
				yield return null;
			}
		}
		else {
			player.Stop(true);
		}
		
		player.ResetParameters();
		freePlayerList_.AddLast(player);		
	}

	/// <summary>
	/// 再生
	/// </summary>
	/// <param name="cueSheetId">CueSheetのID</param>
	/// <param name="seId">SeのID</param>
	/// <returns>ハンドル</returns>
	private uint Play(EAdx2CueSheetId cueSheetId, int seId, bool loop, bool pause)
	{
		// Running to the first yield does all the setup and Start synchronously, so the handle
		// exists and the sound has started before Play returns. Later steps run in LateUpdate.
		var e = PlayFunc(cueSheetId, seId, loop, pause);
		var ie = e.GetEnumerator();
		ie.MoveNext();
		var atomData = ie.Current;
		atomData.e_ = ie;
		atomDataList_.AddLast(atomData);
		return atomData.handle_;
	}

	public delegate float GetMasterVolume();
	public GetMasterVolume masterVolume;
	public delegate void OnStop(uint id);
	public OnStop onStop;
	private IEnumerable<AtomData> PlayFunc(EAdx2CueSheetId cueSheetId, int seId, bool loop, bool pause)
	{
		// 引数の情報をセット
		var atomData = new AtomData ();
		atomData.player_ = CreatePlayer ();
		atomData.handle_ = handleBase_;
		++handleBase_;
		atomData.cueSheetId_ = cueSheetId;
		atomData.seId_ = seId;
		atomData.stopTime_ = 0;
		atomData.stopRequest_ = false;
		atomData.pause_ = pause;
		atomData.volume_ = 1.0f;
		atomData.play_ = false;

		// 3dSound用の設定
		atomData.player_.Set3dSource(null);

		var acb = (CriAtomExAcb) null;

		// cueSheetIdからCueSheet名を取得セットする
		var cueSheet = adx2Manager.GetCueSheetName(cueSheetId);
		if(!string.IsNullOrEmpty(cueSheet))
		{
			acb = CriAtom.GetAcb(cueSheet);
		}

		atomData.player_.SetCue(acb, seId);

		{
			var setVolume = atomData.volume_;
			if (masterVolume != null) {
				setVolume *= masterVolume();
			}
			atomData.player_.SetVolume(setVolume);
		}

		atomData.player_.SetSoundRendererType(CriAtomEx.SoundRendererType.Asr);
		atomData.player_.Loop(loop);

		// SE
		if (pause) {
			atomData.player_.Pause();
		}

		atomData.player_.Start();
		// If the player still reports paused although no pause was asked for, it is resumed so the
		// sound is heard.
		if (!pause && atomData.player_.IsPaused()) {
			atomData.player_.Resume(CriAtomEx.ResumeMode.AllPlayback);
		}
		atomData.play_ = true;
		yield return atomData;

		// oldVolume starts at 1.0. SetVolume and UpdateAll then run only on frames where volume_
		// times the master volume differs from the value last sent.
		var oldVolume = 1.0f;
		var forceEnd = false;
		while(!IsEndStatus(atomData.player_.GetStatus())) {
			// ポーズ中
			if(atomData.pause_) {
				// まだポーズ中でない
				if(!atomData.player_.IsPaused()) {
					atomData.player_.Pause();
				}
				while(atomData.pause_) {
					// While paused, a stop request or a finished player ends playback at once,
					// skipping the fade.
					if(atomData.stopRequest_ || IsEndStatus(atomData.player_.GetStatus())) {
						forceEnd = true;
						break;
					}
					yield return atomData;
				}
				if (forceEnd) {
					break;
				}
				if (atomData.player_.IsPaused()) {
					atomData.player_.Resume(CriAtomEx.ResumeMode.PausedPlaybackOnly);
				}
			}
			
			// 停止中
			if(atomData.stopRequest_) {
				// 音量を下げる
				var deltaTime = Time.deltaTime;
				
				var stopTime = atomData.stopTime_;
				atomData.stopTime_ -= deltaTime;
				if(atomData.stopTime_ <= 0f) {
					break;
				}
				
				// The rate uses the time left before this frame, which gives a linear fade.
				// Example: with stopTime_ 0.5 and frames of 0.1, volume goes 1.0 → 0.8 (×0.8) →
				// 0.6 (×0.75) and so on, ending when the remaining time reaches 0.
				var rate = 1.0f - (deltaTime / stopTime);
				atomData.volume_ *= rate;
			}

			// 音量変化あったか？
			var setVolume = atomData.volume_;
			if (masterVolume != null) {
				setVolume *= masterVolume();
			}
			if(setVolume != oldVolume) {
				oldVolume = setVolume;
				atomData.player_.SetVolume(setVolume);
				atomData.player_.UpdateAll();
			}
			
			yield return atomData;
		}

		// 停止してPlayerを解放する
		atomData.stopTime_ = 0.0f;
		atomData.volume_ = 0.0f;
		// Each step of ReleasePlayer counts as one frame of this iterator, which keeps the entry
		// in atomDataList_ until the player is back in the pool.
		foreach(var tmp in ReleasePlayer(atomData.player_)) {
			yield return atomData;
		}
		
		atomData.play_ = false;
		if (onStop != null) {
			// onStop runs while this entry is still in atomDataList_, so handle lookups inside the
			// callback still find it. LateUpdate removes the entry right after.
			onStop(atomData.handle_);
		}
	}
	#endregion
}
