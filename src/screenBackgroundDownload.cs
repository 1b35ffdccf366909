/*
 * Drives background resource downloading through a state machine advanced once per update() call.
 * It registers a download entry on the resource thread, waits for the size count, checks free
 * storage, then polls ResourceManager flags until the download ends or fails. Failures either
 * retry at once or, after setDialogEnable(true), open a dialog whose answer retries or sets a
 * return to title. Not enough storage shows a dialog, then quits the app once that dialog object
 * is gone. The dialog helpers share iDialogId_ and dialogMediator_, which always refer to the most
 * recently created dialog.
 */
using UnityEngine;

/// <summary>
/// screenBackgroundDownload
/// </summary>
public class screenBackgroundDownload : BaseScreen
{
	/// <summary>
	/// Each update() call runs exactly one case. AppEnd and Max have no case, so once AppEnd is
	/// reached update() does nothing more.
	/// </summary>
	public enum eState
	{
		DownloadFileCheckStart = 0,
		DownloadFileCheck,			// バックグラウンドダウンロードのファイル有無を確認する
		Download,					// バックグラウンドでダウンロード
		DownloadError,				// ダウンロードをする
		DownloadErrorDialogInit,	// ダウンロードエラー通知
		DownloadWriteErrorDialogInit,	// ダウンロードエラー通知
		DownloadErrorDialog,		// ダウンロードエラーダイアログ
		DownloadWriteErrorDialog,	// ダウンロードエラーダイアログ
		DownloadEnd,				// 処理の終了

		// 確保ストレージで必要なサイズがない場合のダイアログ
		FreeStorageErrorDialogInit,
		FreeStorageErrorDialog,
		AppEnd,						// アプリ終了

		Max
	};

	private eState state_ = eState.DownloadFileCheckStart;
	
	private ResourceThread resourceThread_;

	// ダウンロード成功で、バックグラウンドDLを終了させるかどうかのダイアログフラグ
	private bool bDialogEnable = false;

	/// <summary>
	/// Overwritten by every create*Dialog call and read by isDialogEnd, getDialogResult and
	/// isDialogAlive.
	/// </summary>
	private CommonDialog.Mediator dialogMediator_;
	private uint iDialogId_;

	/// <summary>
	/// Captured in DownloadFileCheck from getUseMegaByteDownloadSize and
	/// FreeStoragePlugin.getMByte, then shown by the free storage dialog.
	/// </summary>
	private long useSize_;
	private long freeSize_;

	public screenBackgroundDownload() : base( false )
	{
	}

	/// <summary>
	/// Read on every frame spent in the Download state, so it only affects errors detected after it
	/// is set.
	/// </summary>
	public void setDialogEnable(bool bEnable)
	{
		bDialogEnable = bEnable;
	}

	private void createDownloadErrorDialog()
	{
		// ダイアログを作成.
		CommonDialog dialog = new CommonDialog();
		// The returned id is what isDialogAlive later checks.
		iDialogId_ = addObject(dialog, "UI_00");
		dialogMediator_ = dialog.getMediator();
		
		// ボタンメッセージを取得する.
		MessageManager pMsgMgr = SystemManager.getMessageManager();
		// Sized for both buttons, because this dialog offers a choice between title return and
		// retry.
		string[] buttonMessage = new string[(int)CommonDialog.eButtonID.Num];
		buttonMessage[(int)CommonDialog.eButtonID.Left] = pMsgMgr.getMessage(EResourceMessage.SYSTEM, 151);
		buttonMessage[(int)CommonDialog.eButtonID.Right] = pMsgMgr.getMessage(EResourceMessage.SYSTEM, 152);

		// ボタンを設定する.
		dialogMediator_.setupDialog(CommonDialog.Small,
									SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM,150), // メッセージ
									false ,// タイトルアイコン 使用しない
									false ,// 背景アイコン 使用しない
									buttonMessage);							 // ボタンメッセージ配列

		// Right is the button that triggers a retry in the DownloadErrorDialog state.
		dialogMediator_.setButtonType((int)CommonDialog.eButtonID.Right, CommonDialog.ButtonType.ColorRed );// ボタンの色を赤に

		dialogMediator_.setToneDown(true);								// 後ろを暗くする.
		// Back reports Left, so pressing back leads to the return-to-title branch rather than a
		// retry.
		dialogMediator_.setBackButton((int)CommonDialog.eButtonID.Left);	// バックボタンでキャンセルボタンが押された時と同じ反応
	}

	private void createDownloadWriteErrorDialog()
	{
		// ダイアログを作成.
		CommonDialog dialog = new CommonDialog();
		iDialogId_ = addObject(dialog, "UI_00");
		dialogMediator_ = dialog.getMediator();
		
		// ボタンメッセージを取得する.
		MessageManager pMsgMgr = SystemManager.getMessageManager();
		// Only Left is filled, so the dialog has a single button and any close is treated the
		// same.
		string[] buttonMessage = new string[(int)CommonDialog.eButtonID.Num-1];	// この処理では、１つしか使わないので
		buttonMessage[(int)CommonDialog.eButtonID.Left] = pMsgMgr.getMessage(EResourceMessage.SYSTEM, 154);	// キャンセル

		// ボタンを設定する.
		dialogMediator_.setupDialog(CommonDialog.Small,
									SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM,153), // メッセージ
									false ,// タイトルアイコン 使用しない
									false ,// 背景アイコン 使用しない
									buttonMessage);							 // ボタンメッセージ配列

		dialogMediator_.setButtonType((int)CommonDialog.eButtonID.Left, CommonDialog.ButtonType.ColorRed );// ボタンの色を赤に

		dialogMediator_.setToneDown(true);								// 後ろを暗くする.
		dialogMediator_.setBackButton((int)CommonDialog.eButtonID.Left);	// バックボタンでキャンセルボタンが押された時と同じ反応
	}

	private void createFreeStorageErrorDialog(long useSize, long freeSize)
	{
		// ダイアログを作成.
		CommonDialog dialog = new CommonDialog();
		iDialogId_ = addObject(dialog, "UI_00");
		dialogMediator_ = dialog.getMediator();
		
		// ボタンメッセージを取得する.
		MessageManager pMsgMgr = SystemManager.getMessageManager();
		string[] buttonMessage = new string[(int)CommonDialog.eButtonID.Num-1];	// この処理では、１つしか使わないので
		buttonMessage[(int)CommonDialog.eButtonID.Left] = pMsgMgr.getMessage(EResourceMessage.SYSTEM, 173);	// OK

		// ボタンを設定する.
		dialogMediator_.setupDialog(CommonDialog.Small,
									SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM,172, useSize, freeSize), // メッセージ
									false ,// タイトルアイコン 使用しない
									false ,// 背景アイコン 使用しない
									buttonMessage);							 // ボタンメッセージ配列

		dialogMediator_.setButtonType((int)CommonDialog.eButtonID.Left, CommonDialog.ButtonType.ColorRed );// ボタンの色を赤に

		dialogMediator_.setToneDown(true);								// 後ろを暗くする.
		dialogMediator_.setBackButton((int)CommonDialog.eButtonID.Left);	// バックボタンでキャンセルボタンが押された時と同じ反応
	}

	/// <summary>
	/// Checks whether the dialog object still exists rather than its close flag. Only the free
	/// storage dialog uses this check.
	/// </summary>
	private bool isDialogAlive()
	{
		return isObjectAlive(iDialogId_);
	}

	private bool isDialogEnd()
	{
		// A missing mediator counts as ended, so a dialog state with no dialog moves on right
		// away.
		if(dialogMediator_ == null) return true;
		if(dialogMediator_.close) return true;
		return false;
	}

	private int getDialogResult()
	{
		if(dialogMediator_ != null) return dialogMediator_.result;
		// -1 matches no button index, so DownloadErrorDialog takes the retry branch when there is
		// no mediator.
		return -1;
	}

	public override void update()
	{
		switch(state_)
		{
			// ダウンロードのエントリーだけして終了
			case eState.DownloadFileCheckStart:
				resourceThread_ = SystemManager.getResourceThread();
				// If the thread is missing, no entry is started here, but the state still advances
				// and DownloadFileCheck fetches the thread again on each frame.
				if(resourceThread_ != null)
				{
					DebugLog.Print("!!! BackgroundDownload Start !!!", DebugLog.Category.ALL);
					// バックグラウンドでファイルダウンロードをして起動時間をさらに短縮する
					resourceThread_.StartDownloadEntry(false);
					// Set right after the entry so that DownloadFileCheck waits until the thread
					// replaces it with a count result.
					ResourceManager.eDownloadState = ResourceManager.EDownloadState.COUNT_WAIT;
				}
				state_ = eState.DownloadFileCheck;
				break;

			// ファイルのチェック中なので待機
			case eState.DownloadFileCheck:
				if(null != resourceThread_)
				{
					// COUNT_WAIT here means no count result has arrived yet, so the screen waits; the
					// size check below runs only once a result is in.
					if(ResourceManager.eDownloadState == ResourceManager.EDownloadState.COUNT_WAIT)
					{
						break;
					}
					long downLoadRequestByte = ResourceManager.GetDownLoadRequestByte();
					useSize_ = ResourceManager.getUseMegaByteDownloadSize(downLoadRequestByte);
					freeSize_ = FreeStoragePlugin.getMByte();

					// Not enough space skips the download entirely and goes to the storage dialog,
					// which ends with Application.Quit.
					if(!ResourceManager.isAliveDownloadSpace(downLoadRequestByte))
					{
						state_ = eState.FreeStorageErrorDialogInit;
					}
					else
					{
						state_ = eState.Download;
					}
				}
				else
				{
					// Fetched again on each frame until it becomes available.
					resourceThread_ = SystemManager.getResourceThread();
				}
				break;

			// バックグラウンドでダウンロード中
			case eState.Download:
				// エラーダウンロード
				if(ResourceManager.bErrorDownload)
				{
					if(bDialogEnable)
					{
						state_ = eState.DownloadErrorDialogInit;
					}
					else
					{
						state_ = eState.DownloadError;
					}
				}
				// エラーダウンロード解凍・コピー
				else if (ResourceManager.bErrorDownloadWrite)
				{
					if(bDialogEnable)
					{
						state_ = eState.DownloadWriteErrorDialogInit;
					}
					else
					{
						state_ = eState.DownloadError;
					}
				}
				// ダウンロードが成功
				else if(ResourceManager.eDownloadState == ResourceManager.EDownloadState.NONE)
				{
					state_ = eState.DownloadEnd;
				}

				break;
			case eState.DownloadError:
				// This is the path without a dialog: the download is retried and polling resumes
				// on the next frame.
				resourceThread_.StartDownloadRetry();
				state_ = eState.Download;
				break;

			case eState.DownloadErrorDialogInit:
				createDownloadErrorDialog();
				state_ = eState.DownloadErrorDialog;
				break;

			// ダウンロードエラーダイアログ
			case eState.DownloadErrorDialog:
				if(isDialogEnd())
				{
					// Left is the cancel choice. It flags a return to title and clears the error
					// before ending.
					if(getDialogResult() == (int)CommonDialog.eButtonID.Left)
					{
						DebugLog.CrittercismLeaveBreadcrumb(GetType().Name + " setReturnTitle --- DownloadErrorDialog");
						GameManager.setReturnTitle(true);
						resourceThread_.ResetDownloadError();
						state_ = eState.DownloadEnd;
					}
					else
					{
						// リトライする
						resourceThread_.StartDownloadRetry();
						state_ = eState.Download;
					}
				}
				break;
			case eState.DownloadWriteErrorDialogInit:
				// The error is cleared before the dialog is shown and again after it closes.
				resourceThread_.ResetDownloadError();
				createDownloadWriteErrorDialog();
				state_ = eState.DownloadWriteErrorDialog;
				break;

			// ダウンロードエラーダイアログ
			case eState.DownloadWriteErrorDialog:
				// Any close leads to title return, because the dialog has only one button.
				if(isDialogEnd())
				{
					DebugLog.CrittercismLeaveBreadcrumb(GetType().Name + " setReturnTitle --- DownloadWriteErrorDialog");
					GameManager.setReturnTitle(true);
					resourceThread_.ResetDownloadError();
					state_ = eState.DownloadEnd;
				}
				break;

			// ダウンロードが終了したのでこの画面を終了する
			case eState.DownloadEnd:
				DebugLog.Print("!!! BackgroundDownload End !!!", DebugLog.Category.ALL);
				// この画面が必要なくなるので、リリースする
				requestDead();
				break;


			// 容量不足ダイアログ
			case eState.FreeStorageErrorDialogInit:
				createFreeStorageErrorDialog(useSize_, freeSize_);
				state_ = eState.FreeStorageErrorDialog;
				break;

			case eState.FreeStorageErrorDialog:
				// Waits for the dialog object to be removed, not just closed, before quitting.
				// AppEnd then stops further processing.
				if(!isDialogAlive()) {
					Application.Quit();
					state_ = eState.AppEnd;
				}
				break;
		}
	}

	public override void end() 
	{
	}

	public override bool readywait()
	{
		return false;
	}
	
	public override void start()
	{
	}
	
	public override bool loadwait()
	{	
		return false;
	}
	
	public override void load()
	{
	}

	public override void release()
	{
		// Clears the id GameManager keeps for this screen by setting it to 0.
		GameManager.setScreenBackgroundDownloadId(0);
	}
}
