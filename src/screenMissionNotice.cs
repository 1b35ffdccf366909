/*
 * Screen that shows one dialog per mission notice in list order while keeping the Home screen's
 * buttons disabled. It then sends a single request that flags every shown notice, displaying the
 * resident indicator until that request ends. Finally it re-enables Home and requests its own
 * death. The dialog text combines the mission title, taken from a resource chosen by mission type,
 * with the reward name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


// ゲーム進行に影響するお知らせ画面
public class screenMissionNotice : BaseScreen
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
	/// State of the update loop. It starts at None, so nothing happens until initialize sets
	/// CreateDialog.
	/// </summary>
	eStep step_      = eStep.None;

	/// <summary>
	/// Mediator of the dialog currently open, replaced by createDialog for each notice.
	/// </summary>
	CommonDialog.Mediator dialog_;
	uint Dialog_;

	List<INetReqHomes_getHomeData.SMissionNotice> missionList_;
	/// <summary>
	/// Index of the notice being shown. It is advanced only after its dialog closes.
	/// </summary>
	int noticeNum_;
	/// <summary>
	/// Flag request created in NoticeNetStart and polled in NoticeNetWait.
	/// </summary>
	INetReqMissions_setNoticeFlag m_netReq_;

	public screenMissionNotice( List<INetReqHomes_getHomeData.SMissionNotice> missionList )
	{
		missionList_ = missionList;
		noticeNum_   = 0;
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

		//ダイアログの生成
		case eStep.CreateDialog:
		{
			//表示数分作成したら終わり
			if( noticeNum_ >= missionList_.Count )
			{
				// After the last dialog the screen moves to the network step, not End, so the
				// notices are flagged only after all of them have been seen.
				step_ = eStep.NoticeNetStart;
				break;
			}

			setScreenHomeEnable( false );
			createDialog( missionList_[noticeNum_] );

			step_ = eStep.WaitDialog;
		} break;

		//ダイアログの終了をまつ
		case eStep.WaitDialog:
		{
			if( dialog_.close == false )
			{
				break;
			}
			noticeNum_ ++;
			step_ = eStep.CreateDialog;
		} break;

		//お知らせ削除通信
		case eStep.NoticeNetStart:
		{
			// An empty list sends no request and ends directly.
			if( missionList_.Count < 1 )
			{
				step_ = eStep.End;
				break;
			}

			// The two lists are index-aligned. For example, notices with ids 5 and 8 give ids [5,
			// 8] and their types in the same order.
			List<int>          missionIdList   = new List<int>();
			List<int>          missionTypeList = new List<int>();
			foreach( INetReqHomes_getHomeData.SMissionNotice notice in missionList_ )
			{
				missionIdList.Add( (int)notice.mission_id );
				missionTypeList.Add( notice.mission_type );
			}
		
			GameManager.getScreenResident().getIndicator().setDisp( true );
			m_netReq_ = new INetReqMissions_setNoticeFlag( missionIdList, missionTypeList );

			step_ = eStep.NoticeNetWait;
		} break;

		//お知らせ削除待ち
		case eStep.NoticeNetWait:
		{
			// Only isEnd is checked, and no result of the request is read here.
			if( m_netReq_.isEnd() == false )
			{
				break;
			}

			GameManager.getScreenResident().getIndicator().setDisp( false );

			step_ = eStep.End;
		} break;

		//お知らせ表示終了
		case eStep.End:
		{
			// Re-enabling Home and requestDead run only while the screen is alive.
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


	//HomeのScreenを操作可能な状態にする
	private void setScreenHomeEnable( bool enable )
	{
		//HOME画面のボタンを操作できる状態にする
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


	//ダイアログ生成
	private void createDialog( INetReqHomes_getHomeData.SMissionNotice missionNotice )
	{
		//ダイアログに表示するメッセージを作る
		string missionName;
		string dialogMessage;

		// The reward text is the item name, the amount and the count text joined with no
		// separators.
		string rewardItemName = getItemName( missionNotice.reward_uid, missionNotice.reward_amount );
		//デイリーの場合(mission_type=0)
		if( missionNotice.mission_type == 0 )
		{
			// Type 0 takes its title from MISSION_TITLE. Every other type, not just 1, uses
			// LIMITED_MISSION_TITLE and a different format message.
			missionName = SystemManager.getMessageManager().getMessageCode( EResourceMessage.MISSION_TITLE, (uint)missionNotice.mission_id );
			dialogMessage = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 597, missionName, rewardItemName );
		}
		//季節(mission_type=1)
		else
		{
			missionName = SystemManager.getMessageManager().getMessageCode( EResourceMessage.LIMITED_MISSION_TITLE, (uint)missionNotice.mission_id );
			dialogMessage = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 598, missionName, rewardItemName );
		}

		//ダイアログ作成
		CommonDialog dialog = new CommonDialog();
		dialog_ = dialog.getMediator();

		addObject( dialog, string.Empty );
		{

		
			string okMessage = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 2 );
			// A small dialog with only the message and an OK label, a red button and tone-down
			// enabled.
			dialog_.setupDialog
			(
				CommonDialog.Small,
				dialogMessage,
				false,
				false,
				okMessage
			);
			//もどるボタンを使用不可にする
			dialog_.setButtonType( 0, CommonDialog.ButtonType.ColorRed );

			dialog_.setToneDown( true );

			dialog_.setBackButton( 0 );
		}
	}


	private string getItemName( ulong     uid,
	                            int       amount )
	{
		string itemName = GameManager.getUniqueIdToName( uid ) + amount + GameManager.getUniqueIdToCountText(uid);
		return itemName;
	}	
}
