/// <summary>
/// Shows a menu page whose only behaviour is the shared title animation and a Back button.
/// initialize makes the plate active, sets the title text through the parent objectMenu and starts
/// at LoadInit. update passes straight through the load steps, asks for the title in animation,
/// polls IsTitleAnimPlaying until it stops, then stays in Wait until sendButtonMessage records
/// Back. After the title out animation, Back sends the menu to its top category and leaves step_ at
/// End; any other value clears the selection and replays the in animation.
/// </summary>
public class objectMenuCode : Base2DObject
{
    /// <summary>
    /// 内部処理
    /// </summary>
    private enum eStep
    {
		LoadInit,	//  リソース読み込み初期化
		Load,		//  リソース読み込み
		InInit,		//  イン初期化
		In,			//  イン
		WaitInit,	//  待機初期化
		Wait,		//  待機
		OutInit,	//  アウト初期化
		Out,		//  アウト
        End,		//  終了
    }

	/// <summary>
	/// 内部処理
	/// </summary>
	eStep step_;
	/// <summary>
	/// Stays at its default until a Menu Back press during Wait sets it; read in Wait and Out.
	/// </summary>
	screenMenu.eButtonLocalId				selectButton_;

    /**
	 * 初期化.
	 */
    public override void initialize()
    {
		base.initialize();

	    MessageManager pMessageManager = SystemManager.getMessageManager();

		//  プレートを表示.
        setActiveFlag( true );

		//  ここを表示に変更.
        sendMessageScreen( objectMenu.eReceiveMessage.SetTitleText, pMessageManager.getMessage( EResourceMessage.START_AUTO, 147 ) );

		//--------------
		//  初期化終わり
		//--------------
      	step_ = eStep.LoadInit;
    }

    public override void _initialize()
    {
		base._initialize();
    }

    public override void update()
    {
        base.update();

        switch(step_)
        {
            /// <summary>
            /// ロード初期化
            /// </summary>
		case eStep.LoadInit:
      		step_ = eStep.Load;
        	break;
	   	/// <summary>
	   	/// ロード
	   	/// </summary>
		case eStep.Load:
	       	step_ = eStep.InInit;
		    break;

        /// <summary>
	   	/// イン初期化
	   	/// </summary>
		case eStep.InInit:
            sendMessageScreen( objectMenu.eReceiveMessage.TitleIn );

            step_ = eStep.In;
            break;

		/// <summary>
		/// イン
		/// </summary>
		case eStep.In:
            // The reply is cast to bool, so the parent must answer with a boxed bool; a null reply
            // would throw.
            if(false != ((bool)sendMessageScreen( objectMenu.eReceiveMessage.IsTitleAnimPlaying ))) {
                break;
            }

            step_ = eStep.WaitInit;
            break;

        /// <summary>
		/// 待機初期化
		/// </summary>
		case eStep.WaitInit:
	        step_ = eStep.Wait;
     	    break;

        /// <summary>
	    /// 待機
	    /// </summary>
	    case eStep.Wait:
			// Nothing happens until a selection is recorded.
			if( selectButton_ == screenMenu.eButtonLocalId.None ) {
				break;
			}
	        step_ = eStep.OutInit;
		    break;

		/// <summary>
		/// スアウト初期化
		/// </summary>
		case eStep.OutInit:
            sendMessageScreen( objectMenu.eReceiveMessage.TitleOut );

            step_ = eStep.Out;
            break;

        /// <summary>
	    /// アウト
		/// </summary>
		case eStep.Out:
            if(false != ((bool)sendMessageScreen( objectMenu.eReceiveMessage.IsTitleAnimPlaying ))) {
                break;
            }

            // End is set first; only a non-Back value overwrites it to replay the in animation.
            step_ = eStep.End;
			switch(selectButton_) { // もう一度やり直し.
            case screenMenu.eButtonLocalId.Back:
                sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory,screenMenu.eCategory.Top);
                break;
			default:
				selectButton_			= screenMenu.eButtonLocalId.None;
		        step_ = eStep.InInit;
				break;
			}
			break;
		/// <summary>
		/// 終了
		/// </summary>
        case eStep.End:
            break;
        }
    }

    /// <summary>
	/// 描画前更新。
	/// </summary>
	public override void prepareDraw()
    {
        base.prepareDraw();
    }

	/// <summary>
	/// プログラムのみ更新.
	/// </summary>
    public override void prepareProg()
	{
	    base.prepareProg();
	}

    public override bool dead()
    {
        return base.dead();
    }

	/// <summary>
	/// 開放
	/// </summary>
	public override void release()
    {
        // Hides the plate made active in initialize.
        setActiveFlag( false );

		base.release();
    }



	/// <summary>
	/// ボタンプッシュ通知.
	/// </summary>
	/// <param name="pParam">パラメータ.</param>
	/// <returns>メッセージを処理したかどうか.</returns>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        //----------------
        //  入力時に送るメッセージ
        //----------------
        if(eStep.Wait != step_)
        {
            return base.sendButtonMessage(pParam);
        }

		// Input outside Wait, or from buttons other than Menu, goes straight to base.
		if( pParam.iId_ != (int)eButtonUniqueId.Menu )
        {
            return base.sendButtonMessage(pParam);
        }
			
		screenMenu.eButtonLocalId pKind = (screenMenu.eButtonLocalId)pParam.iLocalId_;
        switch(pKind)
		{
		case screenMenu.eButtonLocalId.Back:
            selectButton_        = screenMenu.eButtonLocalId.Back;
			break;
		}

        // Back is recorded, but the message still reaches base, whose result is returned.
        return base.sendButtonMessage(pParam);
    }
}
