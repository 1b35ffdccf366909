/*
 * Builds and drives the arena battle result panel. Initialize asks the owning screen whether this
 * is a ranking result and fetches the network result data. It then finds the title plate, its
 * label and the result window under the managed UI roots and writes the window text, then shows
 * the panel. Afterwards the screen controls the panel only through messageCallback: it can fetch
 * managed objects, set the title text, and start or query the in/out animations. Release hides the
 * panel before the base release runs.
 */
using System;
using UnityEngine;

/// <summary>
/// マイページ 戦闘結果画面.
/// </summary>
public class objectArenaResult : Base2DObject
{
	/// <summary>
	/// 受信メッセージ.
	/// </summary>
	public enum eReceiveMessage : int
	{
		GetManageGameObject = 0,
		SetTitleText,
		PlayAnimTitleIn,
		PlayAnimTitleOut,
		IsPlayAnimTitle,
		PlayAnimWindowIn,
		PlayAnimWindowOut,
		IsPlayAnimWindow,
	}

	private GameObject title_;
	private UILabel titleText_;
	private GameObject window_;

	private INetReqKenkas_calcKenkaResult.SResponce resultData_;
	private bool m_bRankingFlag = false;

	public objectArenaResult()
	{
	}
	
	
	/// <summary>
	/// 初期化.
	/// </summary>
	public override void initialize()
	{
		base.initialize();

		// The screen answers IsResultRanking with an int; only 1 selects the ranking layout, and
		// any other value selects the normal one.
		if ((int)sendMessageScreen(screenMyPage.eReceiveMessage.IsResultRanking, new object[] { }) == 1)
		{
			m_bRankingFlag = true;
		}
		else
		{
			m_bRankingFlag = false;
		}


		// Registers the managed UI objects; the Result and Window root lookups below read from
		// this set, so it has to run first.
		setupManageObjects( DefineUi.szUi15ObjectName );
		
		MessageManager pMessageManager = SystemManager.getMessageManager();

		// resultData_ supplies the win and loss counts for the normal text below, so it is fetched
		// before that text is built.
		resultData_ = sendMessageScreen( screenArenaResult.eReceiveMessage.GetResultDataNet, new object[]{} ) as INetReqKenkas_calcKenkaResult.SResponce;
		
		
		GameObject pRoot;
		GameObject pWindowRoot;
		
		pRoot = getManageGameObject( (int)EUi15Object.Result );
		pWindowRoot = getManageGameObject( (int)EUi15Object.Window );
		
		title_ = Utility.getGameObject( pRoot, "result_plate_01" );
		titleText_ = Utility.getGameObject( pRoot, "result_plate_text" ).GetComponent<UILabel>();

		window_ = Utility.getGameObject( pWindowRoot, "UI_15_result_window_01" );
		
		UILabel textObject = Utility.getGameObject(pWindowRoot, "result_sho_title_text").GetComponent<UILabel>();
		
		// Ranking results show message 405 alone; normal results add a second line from format
		// message 406, filled with the win and loss counts.
		if (m_bRankingFlag)
		{
			// ランキング用文面
			textObject.text = pMessageManager.getMessage(EResourceMessage.START_AUTO, 405);
		}
		else
		{
			// 通常文面
			textObject.text = pMessageManager.getMessage(EResourceMessage.START_AUTO, 405) + "\n" + pMessageManager.getFormatMessage(EResourceMessage.START_AUTO, 406, new object[] { GetWin(), GetLose() });
		}

		// 表示ON
		setActiveFlag( true );
	}


	/// <summary>
	/// 初期化.
	/// </summary>
	public override void _initialize()
	{
		base._initialize();
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	public override void update()
	{
		base.update();
	}
	
	/// <summary>
	/// 描画の準備.
	/// </summary>
	public override void prepareDraw()
	{
		base.prepareDraw();
	}
	
	/// <summary>
	/// 進行の準備.
	/// </summary>
	public override void prepareProg()
	{
		base.prepareProg();
	}

	/// <summary>
	/// 死んでいるか.
	/// </summary>
	/// <returns></returns>
	public override bool dead()
	{
		return base.dead();
	}
	
	/// <summary>
	/// 解放.
	/// </summary>
	public override void release()
	{
		// The panel is hidden before the base release runs.
		setActiveFlag( false );

		base.release();
	}
	
	/// <summary>
	/// ボタンメッセージの送信
	/// </summary>
	/// <param name="pParam"></param>
	/// <returns></returns>
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		return base.sendButtonMessage( pParam );
	}

	/// <summary>
	/// メッセージコールバック関数.
	/// </summary>
	/// <param name="message"></param>
	/// <param name="args"></param>
	/// <returns></returns>
	public override object messageCallback( object message, object[] args )
	{
		// Messages of any other type fall through to base.messageCallback.
		if( message is eReceiveMessage )
		{
			eReceiveMessage eMessage = (eReceiveMessage)(int)message;
			switch( eMessage )
			{
			case eReceiveMessage.GetManageGameObject:			// 管理オブジェクト取得
				// Expects exactly one EUi15Object argument; on a mismatch it logs, breaks and
				// falls through to base.messageCallback.
				if( false == Utility.typeCheck( args, new Type[]{ typeof(EUi15Object) } ) )
				{
					DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
				}
				else
				{
					return getManageGameObject( (int)args[0] );
				}
				break;
			
			case eReceiveMessage.SetTitleText:					// タイトルテキスト指定
				if( false == Utility.typeCheck( args, new Type[]{ typeof(String) } ) )
				{
					DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
				}
				else
				{
					// A null return tells the sender the message was handled here.
					titleText_.text = args[0] as String;
					return null;
				}
				break;

			case eReceiveMessage.PlayAnimTitleIn:				// タイトルアニメーション：開始
				{
					title_.animation.Play( "UI_15_high_in" );
					return null;
				}

			case eReceiveMessage.PlayAnimTitleOut:				// タイトルアニメーション：戻る
				{
					title_.animation.Play( "UI_15_high_out" );
					return null;
				}

			// Returns a boxed bool, so callers can poll it each frame until the title animation
			// stops.
			case eReceiveMessage.IsPlayAnimTitle:				// タイトルアニメーション：再生中か
				return title_.animation.isPlaying;

			case eReceiveMessage.PlayAnimWindowIn:				// ウインドウアニメーション：開始
				{
					window_.animation.Play( "UI_15_right_in" );
					return null;
				}
				
			case eReceiveMessage.PlayAnimWindowOut:				// ウインドウアニメーション：戻る
				{
					window_.animation.Play( "UI_15_right_out" );
					return null;
				}
				
			// Unlike the title query, this does not look at window_'s animation and answers false
			// at once.
			case eReceiveMessage.IsPlayAnimWindow:				// ウインドウアニメーション：再生中か
				return false;
			}
		}
		return base.messageCallback( message, args );
	}

	/// <summary>
	/// GetWin and GetLose cast the server counts to int for the format arguments of message 406.
	/// </summary>
	private int GetWin()
	{
		return (int)resultData_.result.wins;
	}
	private int GetLose()
	{
		return (int)resultData_.result.loses;
	}
	private int GetRank()
	{
		return (int)resultData_.result.rank;
	}
}
