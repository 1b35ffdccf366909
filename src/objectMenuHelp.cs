/*
 * Shows the help menu page: it sets the title text, plays the shared title's in-animation through
 * the menu object, and then waits. When the Back button is pressed it plays the title's
 * out-animation and returns the screen to the top category. The loading steps just pass through
 * one frame each.
 */
using UnityEngine;

/// <summary>
/// ヘルプ表示
/// </summary>
public class objectMenuHelp : Base2DObject 
{
	private const int INPUT_ID_LOCAL_BUTTON = 14;		//ローカルボタン

	/// <summary>
	/// ステップ
	/// </summary>
    private enum eStep
    {        
        LoadInit,			//ロード開始
        Load,				//ロード中
        InInit,				//IN演出開始
        In,					//IN演出中
        WaitInit,			//ユーザからの指示待ち開始
        Wait,				//ユーザからの指示待ち中
        OutInit,			//OUT演出開始
        Out,				//OUT演出中
        End,				//終了
    };

	/// <summary>
	/// Stays None until Back is pressed in Wait; update() polls it to start the out-animation.
	/// </summary>
	private eStep												step_;
	private screenMenu.eButtonLocalId							selectButton_;



	/// <summary>
	/// 初期化
	/// </summary>
    public override void initialize()
    {
        base.initialize();

		MessageManager messageManager = SystemManager.getMessageManager();

		setActiveFlag(true);

		sendMessageScreen( objectMenu.eReceiveMessage.SetTitleText, messageManager.getMessage( EResourceMessage.START_AUTO, 147 ) );  // 遊び方
		
		// The first update() moves on to Load, so the title in-animation starts on the third
		// frame.
		step_ = eStep.LoadInit;
    }


	/// <summary>
	/// 初期化(1フレーム目)
	/// </summary>
	public override void _initialize()
	{
		base._initialize();
	}


	/// <summary>
	/// 更新
	/// </summary>
	public override void update()
	{
		base.update();

		switch( step_ )
		{
			case eStep.LoadInit:		// ロード開始
				step_ = eStep.Load;
				break;

			case eStep.Load:			// ロード中
				step_ = eStep.InInit;
				break;

			case eStep.InInit:			// IN演出開始
				// タイトル
				sendMessageScreen( objectMenu.eReceiveMessage.TitleIn );
				
				step_ = eStep.In;
				break;

			case eStep.In:				// IN演出中
				// The title animation is owned by the menu object, and this step polls it until it
				// stops playing.
				if( (bool)sendMessageScreen( objectMenu.eReceiveMessage.IsTitleAnimPlaying ) != false )
				{
					break;
				}
				step_ = eStep.WaitInit;
				break;

			case eStep.WaitInit:		// ユーザからの指示待ち開始
				step_ = eStep.Wait;
				break;

			case eStep.Wait:			// ユーザからの指示待ち中
				// Only Back is ever recorded, so leaving Wait always means Back was pressed.
				if( selectButton_ == screenMenu.eButtonLocalId.None )
				{
					break;
				}
				step_ = eStep.OutInit;
				break;

			case eStep.OutInit:			// OUT演出開始
				sendMessageScreen( objectMenu.eReceiveMessage.TitleOut );
				
				step_ = eStep.Out;
				break;

			case eStep.Out:				// OUT演出中
				if( (bool)sendMessageScreen( objectMenu.eReceiveMessage.IsTitleAnimPlaying ) != false )
				{
					break;
				}
				step_ = eStep.End;
				// Back sends the screen to the top category and leaves this object in End; any
				// other value would clear the choice and replay the title in-animation.
				switch( selectButton_ )
				{
				case screenMenu.eButtonLocalId.Back:
					sendMessageScreen( screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Top );
					break;
				
				default:
					selectButton_ = screenMenu.eButtonLocalId.None;
					step_ = eStep.InInit;
					break;
				}
				break;

			case eStep.End:				// 終了
				break;
		}
	}


	/// <summary>
	/// 描画前更新
	/// </summary>
	public override void prepareDraw()
	{
		base.prepareDraw();
	}


	/// <summary>
	/// 描画
	/// </summary>
	public override void prepareProg()
	{
		base.prepareProg();
	}


	/// <summary>
	/// Dead判定.
	/// </summary>
	/// <returns></returns>
	public override bool dead()
	{
		return base.dead();
	}


	/// <summary>
	/// 開放.
	/// </summary>
	public override void release()
	{
		// アクティブフラグ
		setActiveFlag(false);

		base.release();
	}


	/// <summary>
	/// ボタンメッセージ送信
	/// </summary>
	/// <param name="pParam"></param>
	/// <returns></returns>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Only local Back presses made while waiting are recorded.
		if( step_ == eStep.Wait && pParam.iId_ == INPUT_ID_LOCAL_BUTTON )	// 待機中
		{
			if( (screenMenu.eButtonLocalId)pParam.iLocalId_ == screenMenu.eButtonLocalId.Back )
			{
				selectButton_ = screenMenu.eButtonLocalId.Back;
			}
		}
		
		// Every press is also passed to the base class, including the Back press recorded above.
		return base.sendButtonMessage(pParam);
	}
}
