/*
 * Screen that shows a list of limited-time login notices one dialog at a time, stepping through a
 * state machine in update. Each notice gets a CommonDialog with an icon or a banner and an
 * optional voice, and the Home screen's buttons stay disabled while dialogs are up. When the list
 * runs out, or a dialog's link is followed, the screen sends a clear message to the MyPage screen,
 * re-enables Home and requests its own death. Following a link can change Home's category, open an
 * external URL, or open a WebView, which may start a friend-invite object that has to finish
 * first. initialize requests a fade-out and release requests a fade-in.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class screenLimitedTimeLoginNotice : BaseScreen
{
	enum eStep
	{
		None        = 0,
		CreateDialog,       // ダイアログの生成
		WaitDialog,         // ダイアログの終了を待つ
		End,                // お知らせ表示終了
		GoLink,             // 遷移先へ
		WebViewWait,        // WebView終了を待つ
		InviteWait,         // 招待処理
	}

	/// <summary>
	/// Current state. initialize sets it to CreateDialog, and every path later ends in End.
	/// </summary>
	private eStep					m_step;
	/// <summary>
	/// Mediator of the dialog now on screen. It is replaced for each notice, and update polls its
	/// goLink and close flags.
	/// </summary>
	private CommonDialog.Mediator	m_dialog;

	private List<INetReqMypages_getSyncMypageData.SLimitedTimeLoginData>	m_noticeList;
	/// <summary>
	/// Index of the notice being shown. GoLink reads the link from this same index, which is why it
	/// is not advanced when a link is followed.
	/// </summary>
	private int					m_noticeNum;
	/// <summary>
	/// Screen that receives ClearLimitedTimeLoginList when the notices are done.
	/// </summary>
	private uint				m_iMyPageScreenId;
	/// <summary>
	/// Looked up in initialize. setScreenHomeEnable and every ChangeCategory message use it.
	/// </summary>
	private uint				m_iHomeScreenId;
	/// <summary>
	/// Id returned by addObject for the friend-invite object. InviteWait polls it until the object
	/// is gone.
	/// </summary>
	private uint				m_inviteWait;

	/// <summary>
	/// The list is kept by reference and must not be null, because CreateDialog reads its Count.
	/// </summary>
	public screenLimitedTimeLoginNotice(List<INetReqMypages_getSyncMypageData.SLimitedTimeLoginData> noticeList, uint iMyPageScreenId)
	{
		m_noticeList = noticeList;
		m_noticeNum = 0;
		m_iMyPageScreenId = iMyPageScreenId;
	}

	public override void initialize()
	{
		base.initialize();

		m_iHomeScreenId = SystemManager.getScreenId<screenHome>();

		m_step = eStep.CreateDialog;

		GameManager.requestFadeOut( 1, 0.1f );
	}

	private void Setup()
	{
	}

	public override void update()
	{
		base.update();

		switch( m_step )
		{
		case eStep.None:
		{} break;

		// ダイアログの生成
		case eStep.CreateDialog:
		{
			// With an empty list the first update goes straight to End. With 2 notices, dialogs
			// are made for index 0 and 1, and then index 2 >= Count leads to End.
			if( m_noticeNum >= m_noticeList.Count )
			{
				m_step = eStep.End;
				break;
			}

			setScreenHomeEnable( false );
			createDialog( m_noticeList[m_noticeNum] );
			// A negative voice_id means the notice plays no voice.
			if( m_noticeList[m_noticeNum].voice_id >= 0 )
			{
				SystemManager.getSoundManager().PlayVoice( m_noticeList[m_noticeNum].voice_id );
			}

			m_step = eStep.WaitDialog;
		} break;

		// ダイアログの終了をまつ
		case eStep.WaitDialog:
		{
			// goLink is checked before close. Once a link is followed, the remaining notices are
			// never shown, because GoLink and all of its follow-up steps end in End.
			if( m_dialog.goLink == true )
			{
				m_step = eStep.GoLink;
				break;
			}

			if( m_dialog.close == false )
			{
				break;
			}

			// Advances only after a plain close, then loops back to create the next dialog.
			m_noticeNum++;
			m_step = eStep.CreateDialog;
		} break;

		// お知らせ表示終了
		case eStep.End:
		{
			// The clear message is sent before the alive check, so it goes out on every update
			// that reaches End. Re-enabling Home and requestDead run only while the screen is
			// still alive.
			sendMessage( m_iMyPageScreenId, screenMyPage.eReceiveMessage.ClearLimitedTimeLoginList );
			if( isAlive() == true )
			{
				setScreenHomeEnable( true );

				requestDead();
			}
		} break;

		// 遷移先へ
		case eStep.GoLink:
		{
			// link_type is a uint cast to BunnerGoto. A value matching no case does nothing, and
			// the step then drops to End below.
			uint gotoType = m_noticeList[m_noticeNum].link_type;

			switch( (Common.GlobalWork.BunnerGoto)gotoType )
			{
			case Common.GlobalWork.BunnerGoto.None:
				{
					// Only this case opens an in-game WebView, by appending banner_link to a fixed
					// base path. With a null banner_link nothing opens and the step goes to End.
					if( m_noticeList[m_noticeNum].banner_link != null )
					{
						string url = "http://server.example/Server/v13010/Webviews/" + m_noticeList[m_noticeNum].banner_link;
						WebView.create( url, true, 0, 0, 0, 0 );
						m_step = eStep.WebViewWait;
					}
				} break;

			case Common.GlobalWork.BunnerGoto.GachaRare:
				{
					// Category links just send ChangeCategory to the Home screen with the matching
					// category. The screen then ends, and Home handles the switch.
					sendMessage( m_iHomeScreenId, screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.GachaRare );
				} break;
			case Common.GlobalWork.BunnerGoto.GachaRare10:
				{
					sendMessage( m_iHomeScreenId, screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.GachaRare10 );
				} break;
			case Common.GlobalWork.BunnerGoto.GachaNormal:
				{
					sendMessage( m_iHomeScreenId, screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.GachaNormal );
				} break;
			// Home needs no message, because closing this screen already returns to Home.
			case Common.GlobalWork.BunnerGoto.Home:
				{
				} break;
			case Common.GlobalWork.BunnerGoto.Menu:
				{
					sendMessage( m_iHomeScreenId, screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Menu );
				} break;
			case Common.GlobalWork.BunnerGoto.Unit:
				{
					sendMessage( m_iHomeScreenId, screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Unit );
				} break;
			case Common.GlobalWork.BunnerGoto.Shop:
				{
					sendMessage( m_iHomeScreenId, screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Shop );
				} break;
			case Common.GlobalWork.BunnerGoto.Friend:
				{
					sendMessage( m_iHomeScreenId, screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Friend );
				} break;
			case Common.GlobalWork.BunnerGoto.StoryNormal:
				{
					sendMessage( m_iHomeScreenId, screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Quest );
				} break;
			case Common.GlobalWork.BunnerGoto.StorySub:
				{
					sendMessage( m_iHomeScreenId, screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.SubQuest );
				} break;
			case Common.GlobalWork.BunnerGoto.StoryEvent:
				{
					sendMessage( m_iHomeScreenId, screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.CityOfTheDead );
				} break;
			case Common.GlobalWork.BunnerGoto.Arena:
				{
					sendMessage( m_iHomeScreenId, screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Arena );
				} break;
			case Common.GlobalWork.BunnerGoto.Pub:
				{
					sendMessage( m_iHomeScreenId, screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Pub );
				} break;
			case Common.GlobalWork.BunnerGoto.Present:
				{
					sendMessage( m_iHomeScreenId, screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Present );
				} break;
				case Common.GlobalWork.BunnerGoto.Raid:
				{
					sendMessage( m_iHomeScreenId, screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Raid );
				} break;
			case Common.GlobalWork.BunnerGoto.Browser100:
				{
					// The Browser cases open fixed external pages with GameManager.OpenURL.
					// BrowserFree opens the notice's own banner_link exactly as given.
					GameManager.OpenURL( "http://portal.example/_game_intro?game_id=GAME_ID" );// 公式の説明ページ
				}  break;
			case Common.GlobalWork.BunnerGoto.Browser101:
				{
					GameManager.OpenURL( "https://wiki.example/game/wiki/top" );// ゲームWiki
				}  break;
			case Common.GlobalWork.BunnerGoto.Browser102:
				{
					GameManager.OpenURL( "http://www.official.example/" );// 公式WEBサイト
				}  break;
			case Common.GlobalWork.BunnerGoto.Browser103:
				{
					GameManager.OpenURL( "https://twitter.com/example_account" );// フォロー促進　Twitter
				}  break;
			case Common.GlobalWork.BunnerGoto.Browser104:
				{
					GameManager.OpenURL( "https://www.intern.facebook.com/example_page" );// フォロー促進　Facebook
				}  break;
			case Common.GlobalWork.BunnerGoto.Browser105:
				{
					GameManager.OpenURL( "https://portal.example/_game_pre_register?gid=GAME_ID" );// pre_register
				}  break;
			case Common.GlobalWork.BunnerGoto.BrowserFree:
				{
					if( m_noticeList[m_noticeNum].banner_link != null )
					{
						GameManager.OpenURL( m_noticeList[m_noticeNum].banner_link );
					}
				}  break;
			}

			// Every branch except a WebView that opened leaves the step at GoLink, so it becomes
			// End here, while WebViewWait is kept.
			if( m_step == eStep.GoLink )
			{
				m_step = eStep.End;
			}
		} break;

		// WebView終了を待つ
		case eStep.WebViewWait:
		{
			// The WebView is detected by a GameObject named "WebView". If that object no longer
			// exists, the view was closed and the screen ends.
			GameObject obj = Utility.getGameObject( null, "WebView" );
			if( obj == null )
			{
				m_step = eStep.End;
				break;
			}

			// A null message means there is nothing to handle this frame, so the screen keeps
			// waiting.
			WebMediatorMessage webMessage = WebView.message;
			if( webMessage != null )
			{
				// GameManager.setWebViewMessageJump classifies the message. A None result only
				// ends the screen when the path starts with "/close", and any other None message
				// is ignored.
				GameManager.WebViewMessageResult ret = GameManager.setWebViewMessageJump( webMessage );
				switch( ret )
				{
				case GameManager.WebViewMessageResult.None:
				{
					if( webMessage.path.StartsWith( "/close" ) == true )
					{
						WebView.release();
						m_step = eStep.End;
					}
				} break;

				case GameManager.WebViewMessageResult.Jump:
				{
					WebView.release();
					m_step = eStep.End;
				} break;
				// SNS and MobageInvite both create an objectFriendInvite for the result and
				// initialize it immediately. The WebView is left as it is here.
				case GameManager.WebViewMessageResult.SNS:
				case GameManager.WebViewMessageResult.MobageInvite:
				{
					m_inviteWait = addObject( new objectFriendInvite( ret ), string.Empty );
					initializeImmediate( m_inviteWait );

					m_step = eStep.InviteWait;
				} break;

				}
			}
		} break;

		// 招待処理
		case eStep.InviteWait:
		{
			// Waits until the invite object is no longer alive, then releases the invitationSNS
			// instance before ending.
			if( isObjectAlive( m_inviteWait ) == true )
			{
				break;
			}

			invitationSNS.instance.Release();

			m_step = eStep.End;

		} break;
		}
	}

	public override void release()
	{
		GameManager.requestFadeIn( 1, 1 / 15.0f );
		base.release();
	}

	protected override object messageCallback(object message, object[] args)
	{
		return base.messageCallback(message, args);
	}

	// HomeのScreenを操作可能な状態にする
	private void setScreenHomeEnable( bool enable )
	{
		// HOME画面のボタンを操作できる状態にする
		uint iScreeenId = m_iHomeScreenId;
		// If the Home screen cannot be found, the buttons are not touched.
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

	// ダイアログ生成
	private void createDialog( INetReqMypages_getSyncMypageData.SLimitedTimeLoginData notice )
	{
		// ダイアログに表示するメッセージを作る

		string title = notice.dialog_title;
		string msg = notice.dialog_msg;
		
		// ダイアログ作成
		CommonDialog dialog = new CommonDialog();
		// The mediator is kept so update can poll it, and the previous notice's mediator is
		// replaced.
		m_dialog = dialog.getMediator();

		addObject( dialog, string.Empty );
		{
			// The OK button label comes from the SYSTEM message resource.
			string okMessage = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, 2 );
			m_dialog.setupDialog
			(
			 CommonDialog.LimitedTimeLoginNotice,
			 title,
			 msg,
			 false,
			 false,
			 okMessage
			 );

			// 戻るボタンを使用不可にする
			m_dialog.setButtonType( 0, CommonDialog.ButtonType.Default );

			// Passes false for tone-down, unlike the other notice screens, which pass true.
			m_dialog.setToneDown( false );

			m_dialog.setBackButton( 0 );
		}

		// layout_type 1 shows an icon. Any other value shows a banner and passes layout_type to it
		// as the banner layout.
		if( notice.layout_type == 1 )
		{
			m_dialog.setIcon( (CommonDialog.eImageType)notice.img_type, (uint)notice.img_no );
			m_dialog.setIconPos( new Vector2( 0, 100 ) );
		}
		else
		{
			bool isButton = true;
			// The banner acts as a button unless link_type is 0 and banner_link is null. For
			// example, link_type 0 with a link set still gives a button, which leads to the
			// WebView branch in GoLink.
			if( notice.link_type == 0 && notice.banner_link == null )
			{
				isButton = false;
			}
			m_dialog.setBanner( (CommonDialog.eImageType)notice.img_type, (uint)notice.img_no, (CommonDialog.eLayoutType)notice.layout_type, isButton );
			m_dialog.setBannerPos( new Vector2( 0, 100 ) );
		}
	}
}
