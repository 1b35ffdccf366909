/*
 * Screen that shows one dialog per newly earned user title, in list order, while keeping the Home
 * screen's buttons disabled. When every dialog has closed, it sends a single request flagging all
 * the listed title ids, displaying the resident indicator until the request ends. It then
 * re-enables Home and requests its own death.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class screenUserTitleNotice : BaseScreen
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
	/// Starts at None. initialize switches it to CreateDialog.
	/// </summary>
	eStep step_      = eStep.None;

	CommonDialog.Mediator dialog_;
	uint Dialog_;

	List<INetReqHomes_getHomeData.STitleNotice> titleList_;
	/// <summary>
	/// Index of the title being shown. It is advanced only after its dialog closes.
	/// </summary>
	int noticeNum_;
	INetReqMissions_setTitleNoticeFlag m_netReq_;

	public screenUserTitleNotice( List<INetReqHomes_getHomeData.STitleNotice> titleList )
	{
		titleList_ = titleList;
		noticeNum_ = 0;
	}

	public override void initialize()
	{
		base.initialize();

		step_   = eStep.CreateDialog;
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
			// With 3 titles, dialogs are made for index 0 to 2, and then index 3 >= Count moves on
			// to the request.
			if( noticeNum_ >= titleList_.Count )
			{
				step_ = eStep.NoticeNetStart;
				break;
			}

			setScreenHomeEnable( false );
			createDialog( titleList_[noticeNum_] );

			step_ = eStep.WaitDialog;
		} break;

		case eStep.WaitDialog:
		{
			if( dialog_.close == false )
			{
				break;
			}
			noticeNum_ ++;
			step_ = eStep.CreateDialog;
		} break;

		case eStep.NoticeNetStart:
		{
			// An empty list sends no request and ends directly.
			if( titleList_.Count < 1 )
			{
				step_ = eStep.End;
				break;
			}

			// Collects every title id in list order, one entry per notice, for the single flag
			// request.
			List<ulong> titleList = new List<ulong>();
			foreach( INetReqHomes_getHomeData.STitleNotice notice in titleList_ )
			{
				titleList.Add( notice.title_id );
			}
		
			GameManager.getScreenResident().getIndicator().setDisp( true );
			m_netReq_ = new INetReqMissions_setTitleNoticeFlag( titleList );

			step_ = eStep.NoticeNetWait;
		} break;

		case eStep.NoticeNetWait:
		{
			// Only isEnd is checked. The indicator is hidden and the screen ends once it returns
			// true.
			if( m_netReq_.isEnd() == false )
			{
				break;
			}

			GameManager.getScreenResident().getIndicator().setDisp( false );

			step_ = eStep.End;
		} break;

		case eStep.End:
		{
			// Re-enabling Home and requestDead run only while the screen is still alive.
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

	private void createDialog( INetReqHomes_getHomeData.STitleNotice titleNotice )
	{
		string dialogMessage;

		// Only title_name is inserted into the formatted message.
		dialogMessage = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 601, titleNotice.title_name );

		CommonDialog dialog = new CommonDialog();
		dialog_ = dialog.getMediator();

		addObject( dialog, string.Empty );
		{

		
			string okMessage = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 2 );
			// A small message-only dialog with an OK label, a red button and tone-down enabled.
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


	private string getItemName( ulong     uid,
	                            int       amount )
	{
		// Joins the item name, the amount and the count text with no separators.
		string itemName = GameManager.getUniqueIdToName( uid ) + amount + GameManager.getUniqueIdToCountText(uid);
		return itemName;
	}	
}
