/*
 * Runs the support page inside the menu. There is nothing to load, so update goes from LoadInit
 * through Load into the title in-animation, then waits for a Back choice, plays the title
 * out-animation and switches the menu to its Top category. update advances at most one step per
 * call, so reaching Wait takes several frames. sendButtonMessage records Back only while in Wait
 * and always passes the input on to the base handler.
 */
using UnityEngine;

/// <summary>
/// サポート
/// </summary>
public class objectMenuSupport : Base2DObject
{
	/// <summary>
	/// ステップ
	/// </summary>
	private enum eStep
	{
		LoadInit = 0,
		Load,

		InInit,
		In,		// アニメーション中.

		WaitInit,
		Wait,	// ユーザー命令待ち.

		OutInit,
		Out,			// 終了アニメーション中.

		End,
	};

	/// <summary>
	/// sendButtonMessage records a choice only while this equals Wait.
	/// </summary>
	eStep step_;
	/// <summary>
	/// Defaults to None, which keeps Wait polling; set to Back by sendButtonMessage.
	/// </summary>
	screenMenu.eButtonLocalId selectButton_;

	//--------------------------------------------------------------------------------
	/*!
		@breif	初期化.

		@param[in]	なし
		
		@retval	なし
	 */
	//--------------------------------------------------------------------------------
	public override void initialize()
	{
		base.initialize();

		// メッセージデータ取得.
		MessageManager msgmng = SystemManager.getMessageManager();

		// Activated immediately, since no data step comes before display.
		setActiveFlag(true);

		// メニュー右のタイトル.
		sendMessageScreen(objectMenu.eReceiveMessage.SetTitleText, msgmng.getMessage(EResourceMessage.START_AUTO, 147));

		// ステップ初期化.
		step_ = eStep.LoadInit;
	}
	
	//--------------------------------------------------------------------------------
	/*!
		@breif	2次初期化.

		@param[in]	なし
		
		@retval	なし
	 */
	//--------------------------------------------------------------------------------
	public override void _initialize()
	{
		base._initialize();
	}

	//--------------------------------------------------------------------------------
	/*!
		@breif	更新.

		@param[in]	なし
		
		@retval	なし
	 */
	//--------------------------------------------------------------------------------
	public override void update()
	{
		base.update();

		// ここに更新系を記述.

		switch(step_)
		{
			// ロード開始.
			case eStep.LoadInit:
			{
				// 今は何もロードしません.
				step_ = eStep.Load;
			}
			break;
			
			// ロード中.
			case eStep.Load:
			{
				step_ = eStep.InInit;
			}
			break;
			
			// Inアニメーション初期化.
			case eStep.InInit:
			{
				sendMessageScreen(objectMenu.eReceiveMessage.TitleIn);
				
				step_ = eStep.In;
			}
			break;
			
			// Inアニメーション中.
			case eStep.In:
			{
				// Stays in In until the title animation reports it has stopped.
				if((bool)sendMessageScreen(objectMenu.eReceiveMessage.IsTitleAnimPlaying))
					break;
				
				// ここでアニメーション終了を待つ.
				// 終了したらWaitへ.
				
				step_ = eStep.WaitInit;
			}
			break;
			
			
			// メニューTOP選択待ち初期化.
			case eStep.WaitInit:
			{
				step_ = eStep.Wait;
			}
			break;
			
			// メニューTOP選択待ち.
			case eStep.Wait:
			{
				// ボタンを押したら抜ける.
				if(selectButton_ == screenMenu.eButtonLocalId.None)
					break;
				
				// Reached only after a button choice has been recorded.
				step_ = eStep.OutInit;
			}
			break;
			
			
			// Outアニメーション初期化.
			case eStep.OutInit:
			{
				sendMessageScreen(objectMenu.eReceiveMessage.TitleOut);
				
				step_ = eStep.Out;
			}
			break;
			
			// Outアニメーション中.
			case eStep.Out:
			{
				// Stays in Out until the title animation finishes.
				if((bool)sendMessageScreen(objectMenu.eReceiveMessage.IsTitleAnimPlaying))
					break;
				
				// ここでアニメーション終了を待つ.
				// 終了したらEndへ.
				step_ = eStep.End;
				// Back switches the menu to Top; any other value clears the choice and replays the
				// in animation.
				switch(selectButton_)
				{
				case screenMenu.eButtonLocalId.Back:
					sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Top);
					break;
				
				default:
					{
						selectButton_ = screenMenu.eButtonLocalId.None;
						
						step_ = eStep.InInit;
					}
					break;
				}
			}
			break;
			
			// 終了.
			case eStep.End:
			// End is final; no case leaves it.
			break;
		}
	}

	//--------------------------------------------------------------------------------
	/*!
		@breif	描画前処理.

		@param[in]	なし
		
		@retval	なし
	 */
	//--------------------------------------------------------------------------------
	public override void prepareDraw()
	{
		base.prepareDraw();
	}

	//--------------------------------------------------------------------------------
	/*!
		@breif	実行前処理.

		@param[in]	なし
		
		@retval	なし
	 */
	//--------------------------------------------------------------------------------
	public override void prepareProg()
	{
		base.prepareProg();
	}

	//--------------------------------------------------------------------------------
	/*!
		@breif	消滅前処理.

		@param[in]	なし
		
		@retval	true 消滅可.
	 */
	//--------------------------------------------------------------------------------
	public override bool dead()
	{
		return base.dead();
	}

	//--------------------------------------------------------------------------------
	/*!
		@breif	解放.

		@param[in]	なし
		
		@retval	なし
	 */
	//--------------------------------------------------------------------------------
	public override void release()
	{
		setActiveFlag(false);
		
		base.release();
	}

	//-------------------------------------------------------------------
	/*!
	@breif	ボタンメッセージ送信.

	@param[in]	pParam パラメータ.
	
	@retval	true 送信完了.
*/
	//-------------------------------------------------------------------
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// A Back press in Wait is recorded without a sound and is still forwarded to the base
		// handler.
		if(step_ == eStep.Wait)
		{
			if(pParam.iId_ == (int)eButtonUniqueId.Menu)
			{
				screenMenu.eButtonLocalId localId = (screenMenu.eButtonLocalId)pParam.iLocalId_;
				switch(localId)
				{
				case screenMenu.eButtonLocalId.Back:
					selectButton_ = screenMenu.eButtonLocalId.Back;
					break;
				}
			}
		}
		return   base.sendButtonMessage(pParam);
	}
}
