/*
 * Drives resource work from coroutines on a layer object. Start launches two endless coroutines:
 * one loads queued scenes additively, the other processes load work in time slices of about one
 * sixtieth of a second. Update starts fnLoad when an entry has been requested, and starts
 * fnDownload when the download state is READY and the space check passes. fnLoad rebuilds the
 * asset lists and sizes the download; fnDownload keeps up to four fnReqDownload coroutines
 * running, each installing one file with a 300-second no-progress timeout. State is shared through
 * static ResourceManager fields, and a three-phase machine in Update shows the load error dialog
 * and waits for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Common;
using System.IO;

/// <summary>
/// リソーススレッド
/// </summary>
public class ResourceThread : BaseLayer
{
	private enum ePhase
	{
		IDLE,						// アイドル
		ERROR_INIT,					// エラーの手続き中
		ERROR_WAIT,					// エラー結果待ち
	}

	/// <summary>
	/// Upper bound on fnReqDownload coroutines in flight; fnDownload waits while reqList holds this
	/// many.
	/// </summary>
	private const int listMax = 4;
	/// <summary>
	/// Seconds without any change in progress before a download counts as timed out; the deadline
	/// is pushed back on every progress change.
	/// </summary>
	private const int m_c_downloadTimeOutTime = 300;

	/// <summary>
	/// Set by StartDownloadEntry; Update consumes it by starting fnLoad and clearing it.
	/// </summary>
	private bool bDownloadEndtry;
	private bool bTutorialDownloadEndtry;

	/// <summary>
	/// fnDownload sets the maximum to the download list's count and waits until reqListNum reaches
	/// it. Every object, whether finished, failed or skipped, adds exactly one to reqListNum.
	/// </summary>
	private int reqListNumMax;
	private int reqListNum;

	/// <summary>
	/// In-flight requests; their nowDownLoadByte values are summed into
	/// ResourceManager.lNowDownLoadByte.
	/// </summary>
	private List<RequestListParam>	reqList	= new List<RequestListParam>();
	private ePhase m_phase = ePhase.IDLE;

	private class RequestListParam
	{
		public CriFsInstallRequest req;
		public long nowDownLoadByte;
	}

	private IEnumerator fnLoadingScene()
	{
		while (true)
		{
			// Called with false to get the next scene name; called with true once the additive
			// load of that scene has finished.
			string szName = ResourceManager.pollingLoadScene(false);
			// forceWait is reset to 10 on each pass, so the check below always passes and yields
			// one frame before the operation is polled.
			int forceWait = 10;
			if (string.IsNullOrEmpty(szName) == false)
			{
				AsyncOperation sync = Application.LoadLevelAdditiveAsync(szName);

				if (0 < forceWait--) {
					yield return null;
				}

				while(!sync.isDone) yield return sync;

				ResourceManager.pollingLoadScene(true);
			}

            yield return null;
		}
	}

	private IEnumerator fnLoadingResource()
	{
		// Per-frame budget of 1/60 s (about 16.7 ms). The inner loop repeats work steps until the
		// budget runs out or there is nothing to do.
		float fWaitTime = 1f / 60;
		bool bLoadError = false;
		string errorFilePath = string.Empty;
		bool bAddLoadWork = false;
		while (true)
		{
			float fTime = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < fTime + fWaitTime)
			{
				if (ResourceManager.bErrorLoad)
				{
					ResourceManager.clearRequestList();
				}
				
				ResourceManager.bRetryLoad = false;

				bLoadError = false;

				bAddLoadWork = false;
				// The inner loop ends early when no new work was created and nothing is loading,
				// or when no work finished and none was added.
				if (ResourceManager.createLoadWork())
				{
					bAddLoadWork = true;
				}
				else if (!ResourceManager.isLoadingWorkList())
				{
					break;
				}
				
				if (ResourceManager.checkLoadWorkEnd(ref bLoadError, ref errorFilePath))
				{
					if (!bLoadError)
					{
						ResourceManager.resetErrorLoadCount();
					}
					else
					{
						// When increaseErrorLoadCount returns true, this branch deletes data named
						// by the error file, clears requests and sets bErrorLoad. Update's IDLE
						// phase turns bErrorLoad into the error dialog. Otherwise the step waits
						// one frame and restarts the time budget before retrying.
						if (ResourceManager.increaseErrorLoadCount())
						{
							System.Collections.IEnumerator itr = ResourceManager.deleteCpkFromErrorFile(errorFilePath);
							while(itr.MoveNext()) yield return null;

							ResourceManager.clearRequestList();
							ResourceManager.bErrorLoad = true;
						}
						else
						{
							Debug.Log("Load Retry");
							yield return null;

							fTime = Time.realtimeSinceStartup;
						}
					}
				}
				else if (!bAddLoadWork)
				{
					break;
				}
			}

			yield return null;
		}
	}

	private IEnumerator fnLoad()
	{
		// Bind data is released here, and cpks are bound below, only when the background download
		// id is 0.
		if (GameManager.getScreenBackgroundDownloadId() == 0)
		{
			ResourceManager.releaseBindData();
		}

		string[] assetList;
		int[] assetListVer;
		// The tutorial flag is consumed here, so the next entry uses the normal lists unless it is
		// set again.
		if (this.bTutorialDownloadEndtry)
		{
			assetList = Common.GlobalWork.tutorialAssetListPathList;
			assetListVer = Common.GlobalWork.tutorialAssetListVersionList;
			this.bTutorialDownloadEndtry = false;
		}
		else
		{
			assetList = Common.GlobalWork.assetListPathList;
			assetListVer = Common.GlobalWork.assetListVersionList;
		}

		ResourcePath.ClearAssetList();	// ロードしたアセットリスト情報クリア.

		// Entries equal to this exact name are skipped and never added. assetListVer is read with
		// the same index, so it must be at least as long as assetList.
		string assetMessageTextString = "AssetMessageList_Android.txt";

		if (assetList != null)
		{
			for (int i = 0; i < assetList.Length; i++)
			{
				if (assetList[i] == assetMessageTextString)
				{
					continue;
				}

				ResourcePath.AddAssetList(assetList[i], assetListVer[i]);
			}
		}

		// Each stage polls one frame at a time: lists loaded, then the version list, then path
		// setup. Only after all three is the download size computed.
		while (!ResourcePath.isDone)
		{
			yield return null;
		}

		// アセットリストのバージョンを読み込む
		ResourcePath.LoadVersionList();

		// アセットリストのバージョン読み込みが終わるまで待つ
		while (!ResourcePath.IsDoneLoadVersionList())
		{
			yield return null;
		}

		System.Collections.IEnumerator itrSetUp = null;
		
		// パス取得準備
		itrSetUp = ResourcePath.SetUp();
		while( itrSetUp.MoveNext() ) yield return null;

		// ダウンロードリクエスト
		ResourceManager.requestDownLoad();
		ResourceManager.lDownLoadRequestByte = ResourceManager.GetDownLoadRequestByte();
		// Keeps a copy of the initial request size.
		ResourceManager.lRetryDownLoadRequestByte = ResourceManager.lDownLoadRequestByte;

		// A positive size makes Update run the space check and then start fnDownload. Zero binds
		// everything now (when the background id is 0) and ends in NONE.
		if (ResourceManager.lDownLoadRequestByte > 0)
		{
			ResourceManager.eDownloadState = ResourceManager.EDownloadState.READY;
		}
		else
		{
			if (GameManager.getScreenBackgroundDownloadId() == 0)
			{
				ResourceManager.bindAllCpk();

				while(ResourceManager.RequestExist()) yield return null;

				ResourceManager.setBindListPriority();
			}
			ResourceManager.eDownloadState = ResourceManager.EDownloadState.NONE;
		}
		yield return null;
	}
	
	private IEnumerator fnReqDownload(ResourceManager.SDownLoadObj obj)
	{
		DebugLog.Print(obj.downLoadPath + " Download", DebugLog.Category.ALL);
		// A failure to create the directory is logged and swallowed, so the install is still
		// attempted.
		String dirName = Path.GetDirectoryName(obj.savePath);
		try
		{
			if (!Directory.Exists(dirName))
			{
				Directory.CreateDirectory(dirName);
			}
		}
		catch (Exception e)
		{
			DebugLog.PrintError(e.Message, DebugLog.Category.ALL);
			DebugLog.CrittercismLogHandledException(e);
		}
		
		int downloadTimeOutTime = m_c_downloadTimeOutTime;
		bool timeOut = false;
		// The same deadline covers both the retries that create the install request and the wait
		// for progress.
		DateTime timeOutTime = DateTime.Now + TimeSpan.FromSeconds(downloadTimeOutTime);
		
		float downloadProgress = 0f;

		RequestListParam reqParam = new RequestListParam();

		CriFsInstallRequest req = null;

		// ローカルキャッシュ
		Exception lastException = null;
		do
		{
			try
			{
				// Any previous file and its .tmp sibling are removed before each install attempt.
				string tmpFile = obj.savePath + ".tmp";
				if (File.Exists(obj.savePath))
				{
					File.Delete(obj.savePath);
				}
				if (File.Exists(tmpFile))
				{
					File.Delete(tmpFile);
				}
			}
			catch (System.Exception ex)
			{
				Debug.Log(ex.Message);
			}

			// ダウンロードリクエスト
			try
			{
				// Install is retried once per frame while it throws or returns null, until the
				// deadline. On timeout req stays null, and the null check below keeps it from
				// being disposed.
				req = CriFsUtility.Install(null, obj.downLoadPath, obj.savePath);
			}
			catch (Exception e)
			{
				lastException = e;
				req = null;
			}

			// 正しく生成できているか
			if (req == null)
			{
				if (DateTime.Now >= timeOutTime)
				{
					// タイムアウト
					if (lastException == null)
					{
						lastException = new Exception("CriFsUtility.Install timeout");
					}
					DebugLog.CrittercismLogHandledException(lastException);
					timeOut = true;
					break;
				}
				yield return null;
			}
		} while(req == null);
		
		reqParam.req = req;
		reqParam.nowDownLoadByte = 0;
		reqList.Add(reqParam);
		while (!timeOut && req.isDone == false)
		{
			float _tmp_progress = req.progress;
			if (downloadProgress != _tmp_progress)
			{
				downloadProgress = _tmp_progress;
				// Estimated bytes done so far; for example, progress 0.25 of a 4,000,000-byte file
				// gives 1,000,000.
				reqParam.nowDownLoadByte = (long)(downloadProgress * obj.fileSize);
				timeOutTime = DateTime.Now + TimeSpan.FromSeconds(downloadTimeOutTime);
			}
						
			if (downloadTimeOutTime > 0 && DateTime.Now >= timeOutTime)
			{
				timeOut = true;
				break;
			}
			yield return null;
		}
		
		// On failure the object goes to the retry list. bErrorDownload then makes fnDownload defer
		// every remaining object. reqListNum is incremented on both paths so fnDownload's wait can
		// end.
		if (timeOut || req.error != null)
		{
			if ((req != null) && (req.error != null))
			{
				DebugLog.PrintError("DownLoad Error " + req.error + "(" + obj.downLoadPath + ")", DebugLog.Category.ALL);
			}
			else
			{
				DebugLog.PrintError("DownLoad Error Timeout(" + obj.downLoadPath + ")", DebugLog.Category.ALL);
			}

			ResourceManager.AddDownLoadRetryList(obj);
			ResourceManager.bErrorDownload = true;
			if (req != null)
			{
				req.Dispose();
			}
			reqList.Remove(reqParam);
			reqListNum++;
		}
		else
		{
			req.Dispose();
			reqList.Remove(reqParam);
			reqListNum++;

			// バージョン情報書き込み
			try
			{
				string versionPath = obj.savePath;
				if (!ResourceManager.bErrorDownloadWrite)
				{
					// Builds the version file path from the save path with its extension replaced:
					// "dir/data.cpk" becomes "dir/data.v", and "dir/data" becomes "dir/data.v".
					// The file holds checkId and is written only if the saved file exists and no
					// write error has occurred yet.
					if (!String.IsNullOrEmpty(Path.GetExtension(versionPath)))
					{
						versionPath = dirName + "/" + Path.GetFileNameWithoutExtension(versionPath);
					}
					versionPath = versionPath + ".v";
					if (File.Exists(obj.savePath))
					{
						File.WriteAllText(versionPath, obj.checkId.ToString());
					}
				}
			}
			catch (Exception e)
			{
				DebugLog.PrintError(e.Message, DebugLog.Category.ALL);
				// A write failure sets bErrorDownloadWrite, which sends this object and all later
				// ones to the retry list.
				ResourceManager.bErrorDownloadWrite = true;
			}
			
			if (!ResourceManager.bErrorDownloadWrite)
			{
				DebugLog.Print(obj.downLoadPath + " Download Done", DebugLog.Category.ALL);
				// Recomputes in-flight bytes after this request was removed, and adds the whole
				// file size to the completed total.
				ResourceManager.lNowDownLoadByte = 0;
				foreach (RequestListParam param in reqList)
				{
					ResourceManager.lNowDownLoadByte += param.nowDownLoadByte;
				}
				ResourceManager.lDownLoadByte += obj.fileSize;
				ResourceManager.AddDownLoadFileCount();
			}
			else
			{
				DebugLog.PrintError("Download Write Error: " + obj.savePath, DebugLog.Category.ALL);
				ResourceManager.AddDownLoadRetryList(obj);
			}
		}
	}

	private IEnumerator fnDownload()
	{

		// リトライ対象のリストをダウンロードリストに戻す
		List<ResourceManager.SDownLoadObj> downLoadRetryList = ResourceManager.GetDownLoadRetryList();

		// A pending retry moves the retry list into the download list before that list is read.
		if (ResourceManager.bRetryDownLoad)
		{
			ResourceManager.bRetryDownLoad = false;

			foreach (ResourceManager.SDownLoadObj obj in downLoadRetryList)
			{
				ResourceManager.AddDownLoadList(obj);
			}
			ResourceManager.ClearDownRetryLoadList();
		}
		
		List<ResourceManager.SDownLoadObj> downLoadList = ResourceManager.GetDownLoadList();

		reqList.Clear();
		reqListNumMax = downLoadList.Count;
		reqListNum = 0;

		foreach (ResourceManager.SDownLoadObj obj in downLoadList)
		{
			// Once either error flag is set, each remaining object is deferred to the retry list
			// and counted as finished without being started.
			if (ResourceManager.bErrorDownload || ResourceManager.bErrorDownloadWrite)
			{
				ResourceManager.AddDownLoadRetryList(obj);
				reqListNum++;
				continue;
			}

			while (reqList.Count >= listMax)
			{
				ResourceManager.lNowDownLoadByte = 0;
				foreach (RequestListParam param in reqList)
				{
					ResourceManager.lNowDownLoadByte += param.nowDownLoadByte;
				}
				yield return null;
			}

			// The per-file coroutine runs on its own. A one-frame yield separates each start.
			StartCoroutine(fnReqDownload(obj));

			yield return null;
		}

		if (ResourceManager.bErrorDownload || ResourceManager.bErrorDownloadWrite)
		{
			DebugLog.CrittercismLogHandledException(new Exception("Download Error"));
		}

		while (reqListNum < reqListNumMax)
		{
			ResourceManager.lNowDownLoadByte = 0;
			foreach (RequestListParam param in reqList)
			{
				ResourceManager.lNowDownLoadByte += param.nowDownLoadByte;
			}
			yield return null;
		}

		// Only a fully successful, non-empty run saves the asset list and binds the cpks. The
		// count is read before ClearDownLoadList empties the list.
		if (!ResourceManager.bErrorDownload && !ResourceManager.bErrorDownloadWrite && ResourceManager.GetDownLoadListCount() > 0)
		{
			ResourcePath.Save();
			DebugLog.Print("Save Local AssetList", DebugLog.Category.ALL);

			ResourceManager.bindAllCpk();

			while(ResourceManager.RequestExist()) yield return null;

			ResourceManager.setBindListPriority();
		}

		ResourceManager.ClearDownLoadList();

		// On error, eDownloadState and lDownLoadByte are left unchanged; StartDownloadRetry resets
		// them when it starts a retry.
		if (!ResourceManager.bErrorDownload && !ResourceManager.bErrorDownloadWrite)
		{
			ResourceManager.lDownLoadByte = 0;
			ResourceManager.eDownloadState = ResourceManager.EDownloadState.NONE;
		}

		yield return null;
	}

	/// <summary>
	/// Only records the request; fnLoad picks the tutorial or normal lists when Update starts it.
	/// </summary>
	public void StartDownloadEntry(bool bTutorial)
	{
		bDownloadEndtry = true;
		bTutorialDownloadEndtry = bTutorial;
	}

	/// <summary>
	/// Sets DOWNLOADING directly, skipping Update's space check. bRetryDownLoad makes fnDownload
	/// re-queue the retry list.
	/// </summary>
	public void StartDownloadRetry()
	{
		ResourceManager.eDownloadState = ResourceManager.EDownloadState.DOWNLOADING;

		ResourceManager.bRetryDownLoad = true;
		ResourceManager.ClearErrorDownload();
		ResourceManager.ClearErrorDownloadWrite();
		ResourceManager.lDownLoadByte = 0;
		ResourceManager.lNowDownLoadByte = 0;

		StartCoroutine(fnDownload());
	}

	/// <summary>
	/// Clears the same flags and counters as a retry, cancels any pending retry, and starts
	/// nothing.
	/// </summary>
	public void ResetDownloadError()
	{
		ResourceManager.bRetryDownLoad = false;
		ResourceManager.ClearErrorDownload();
		ResourceManager.ClearErrorDownloadWrite();
		ResourceManager.lDownLoadByte = 0;
		ResourceManager.lNowDownLoadByte = 0;
	}

	public bool GetDownloadEntry()
	{
		return bDownloadEndtry;
	}

	public bool GetTutorialDownloadEntry()
	{
		return bTutorialDownloadEndtry;
	}

	// 開始
	protected override void Start()
	{
		StartCoroutine(fnLoadingScene());
		StartCoroutine(fnLoadingResource());
	}

	// オーバーライド	更新
	protected override void Update()
	{
		// The flag is cleared after fnLoad starts, so each entry runs fnLoad once.
		if (bDownloadEndtry)
		{
			StartCoroutine(fnLoad());
			bDownloadEndtry = false;
			
		}

		if (ResourceManager.eDownloadState == ResourceManager.EDownloadState.READY)
		{
			// READY always leaves this branch in a new state. Too little space drops it to NONE
			// without downloading.
			if (!ResourceManager.isAliveDownloadSpace(ResourceManager.GetDownLoadRequestByte()))
			{
				ResourceManager.eDownloadState = ResourceManager.EDownloadState.NONE;
			}
			else
			{
				ResourceManager.eDownloadState = ResourceManager.EDownloadState.DOWNLOADING;
				StartCoroutine(fnDownload());
			}
		}

		// メインステート
		switch (m_phase)
		{
			case ePhase.IDLE:		{
				if (ResourceManager.bErrorLoad)
				{
					m_phase = ePhase.ERROR_INIT;
				}
				break;
			}
			case ePhase.ERROR_INIT:	{
				if (ResourceManager.RequestExistNoError() == false)
				{
					ResourceManager.createLoadErrorDialog();
					m_phase = ePhase.ERROR_WAIT;
				}
				break;
			}
			case ePhase.ERROR_WAIT:	{
				if (ResourceManager.errorDialogCheck())
				{
					m_phase = ePhase.IDLE;
				}
				break;
			}
		}
	}
}
