/*
 * Holds the records for a loaded scene and for input reception, plus the first screen. That screen
 * runs GameManager.initialize, keeps waiting while the SYSTEM message resource is not ready, and,
 * once GameManager reports ready, creates the SYSTEM message data and ends itself, queueing the
 * title screen on release.
 */
using UnityEngine;

public class LoadedSceneParam
{
	public string				szSceneName_;
	public string				szObjName_;
	public uint					iUniqueId_;
	public	int					iReferenceCount_;						// 参照カウント
	public	uint				iValue_;
	public GameObject			pRootObj_;
	public GameObject[]			pManageObjects_;
}

//----------------------------------------------------------------
//	入力受付パラメータ
//----------------------------------------------------------------
public class InputReceiveParam
{
	public	eInputType	iInputType_;			// 入力受付種類.
	public	int			iId_;					// 入力受付対象ID.
	public	int			iLocalId_;				// 入力識別用ID.
	public int			iUserValue_;			//ユーザー用の値.

	public enum eId	// 入力受付対象ID (iId_).
	{
		Screen			= eButtonUniqueId.Result,			// 画面タッチ (リザルト).
		MessageWindow	= eButtonUniqueId._Max + 2,		// メッセージウィンドウ: どの画面のボタンにも無いID
	}

	public InputReceiveParam()
	{
		iInputType_		= eInputType.None;
		iId_			= 0;
		iLocalId_		= 0;
		iUserValue_		= 0;
	}
	/// <summary>
	/// 有効かどうか.
	/// </summary>
	public	bool	isValid()
	{
		if( iInputType_ == eInputType.None ){
			return	false;
		}
		if( iId_ == 0 ){
			return false;
		}
	
		return true;
	}
}

public class screenInit : BaseScreen
{
	public screenInit() : base(false) {
	}
	
	public override void end ()
	{
		GameManager.requestFadeIn(1);
	}
	
	public override void update ()
	{
		// Until GameManager reports ready, each update does nothing.
		if( GameManager.isWasReady() )
		{
			SystemManager.getMessageManager().createData(EResourceMessage.SYSTEM);
			requestDead();
		}
	}
	
	public override bool readywait ()
	{
		return( false );
	}
	
	public override void start ()
	{
	}
	
	public override bool loadwait ()
	{
		// True means still loading; a null message manager ends the wait at once.
		if( SystemManager.getMessageManager() != null &&
		    SystemManager.getMessageManager().isWasReadyMessage(EResourceMessage.SYSTEM) == false )
		{
			return(true);
		}
		return( false );
	}
	
	public override void load ()
	{
	}

	public override void initialize ()
	{
		GameManager.initialize();
	}

	public override void release ()
	{
		// Requests the title screen under the name "Title".
		BaseScreen pNext = new screenTitle(false);
		requestNextScreen( ref pNext, "Title" );
	}
}
