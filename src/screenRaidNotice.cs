/*
 * Screen that shows a single raid notice dialog built from the notice's rank value while the Home
 * screen's buttons are disabled. After the dialog closes, it sends a request to flag the raid
 * notice, displaying the resident indicator until that request ends. Then it re-enables Home and
 * requests its own death.
 */
using UnityEngine;

public class screenRaidNotice : BaseScreen
{
	enum eStep
	{
		None        = 0,
		CreateDialog,       //ダイアログの生成
		WaitDialog,         //ダイアログの終了を待つ
		NoticeNetStart,     //お知らせ削除通信
		NoticeNetWait,      //お知らせ削除待ち
		End,
	}
	/// <summary>
	/// Starts at None. initialize moves it to CreateDialog.
	/// </summary>
	eStep step_      = eStep.None;

	CommonDialog.Mediator dialog_;
	uint Dialog_;

	/// <summary>
	/// Notice shown by this screen. A null value skips the dialog and the request and goes straight
	/// to End.
	/// </summary>
	INetReqHomes_getHomeData.SRaidNotice raidNotice_;
	INetReqRaids_setRaidNoticeFlag m_netReq_;

	public screenRaidNotice( INetReqHomes_getHomeData.SRaidNotice raidNotice )
	{
		raidNotice_ = raidNotice;
	}

	public override void initialize()
	{
		base.initialize();
		step_ = eStep.CreateDialog;
	}

	private void Setup()
	{
	}
	
	public override void update()
	{
		base.update();

		switch( step_ )
		{
			case eStep.None:
			{} break;
			case eStep.CreateDialog:
			{
				// With no notice, Home's buttons are never disabled, and End only re-enables them
				// and dies.
				if(raidNotice_ == null )
				{
					step_ = eStep.End;
					break;
				}
				setScreenHomeEnable( false );
				createDialog(raidNotice_);
				step_ = eStep.WaitDialog;
			} break;
			case eStep.WaitDialog:
			{
				if( dialog_.close == false )
				{
					break;
				}
				// Unlike the list-based screens, there is only one dialog, so closing it goes
				// directly to the request.
				step_ = eStep.NoticeNetStart;
			} break;
			case eStep.NoticeNetStart:
			{
				GameManager.getScreenResident().getIndicator().setDisp( true );
				// The request takes no arguments. Only isEnd is polled in the next step.
				m_netReq_ = new INetReqRaids_setRaidNoticeFlag();
				step_ = eStep.NoticeNetWait;
			} break;
			case eStep.NoticeNetWait:
			{
				if( m_netReq_.isEnd() == false )
				{
					break;
				}
				GameManager.getScreenResident().getIndicator().setDisp( false );
				step_ = eStep.End;
			} break;
			case eStep.End:
			{
				// Home's buttons are re-enabled and the screen dies, only while it is still alive.
				if( isAlive() == true )
				{
					setScreenHomeEnable( true );
					requestDead();
				}
			} break;
		}
	}

	public override void release()
	{
		base.release();
	}

	private void setScreenHomeEnable( bool enable )
	{
		uint iScreeenId = SystemManager.getScreenId<screenHome>();
		BaseScreen screen = SystemManager.getScreen( iScreeenId );
		if( screen != null )
		{
			if( enable == true )
			{
				screen.setButtonEnable();
			}
			else
			{
				screen.setButtonDisable();
			}
		}
	}

	private void createDialog( INetReqHomes_getHomeData.SRaidNotice raid )
	{
		// rank_notice is converted with ToString and inserted into the formatted message.
		string dialogMessage = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 600, raid.rank_notice.ToString() );
		CommonDialog dialog = new CommonDialog();
		dialog_ = dialog.getMediator();

		addObject( dialog, string.Empty );
		{		
			string okMessage = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 2 );
			dialog_.setupDialog
			(
				CommonDialog.Small,
				dialogMessage,
				false,
				false,
				okMessage
			);
			dialog_.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			dialog_.setToneDown( true );
			dialog_.setBackButton( 0 );
		}
	}
}
