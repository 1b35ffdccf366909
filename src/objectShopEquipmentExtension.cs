/*
 * Shows a shop panel: the plate slides in, an equipment-space dialog opens in its Shop mode, and
 * once the player leaves, the plate slides out and the shop screen is told where to go next.
 * update advances a one-way step machine by at most one step per call. Buttons, dialog results and
 * shop-screen messages mostly just set the flags that Select polls and that Out uses to pick the
 * next screen.
 */
using UnityEngine;


public class objectShopEquipmentExtension : Base2DObject {
	//enum
	private enum eUiObject {
		Plate,
		Parts,
		Title,
	}

	private enum eStep {
		InInit,
		In,
		SelectInit,
		Select,
		OutInit,
		Out,
		End,
	}

	private enum eButtonLocalId {
		None = 0,
		Back,
	}

	//constants
	private static readonly string[] szUiObjectName = new string[]{
		"shop_top_title",
		"shop_top_button",
		"shop_title_text",
	};

	//var
	private eStep step_;
	private eButtonLocalId selectButton_;
	/// <summary>
	/// Set only by the shop screen's Close message. Out tests it first, so it overrides
	/// isDiamondPurchase_ and sends nothing.
	/// </summary>
	private bool forceClose_;
	private bool isDiamondPurchase_;

	/// <summary>
	/// Created in SelectInit. OutInit and release both skip it when it is null, which happens if
	/// SelectInit was never reached.
	/// </summary>
	private objectEquipSpaceDialog dialog_;


	//function
	//------------------------------------------------------------
	//!base
	//------------------------------------------------------------
	public override void initialize()
	{
		base.initialize();

		setActiveFlag( true );

		setupManageObjects( szUiObjectName );

		getManageGameObject((int)eUiObject.Title).GetComponent<UILabel>().text
			= SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 487 );
		
		getManageGameObject((int)eUiObject.Parts).animation.Stop();
		setManageObjectVisible((int)eUiObject.Parts, false);

		step_ = eStep.InInit;
		selectButton_ = eButtonLocalId.None;
		isDiamondPurchase_ = false;

	}



	//------------------------------------------------------------
	//!base
	//------------------------------------------------------------
	public override void _initialize()
	{
		base._initialize();
	}
	

	
	//------------------------------------------------------------
	//!update
	//------------------------------------------------------------
	public override void update()
	{
		// Every case breaks after its work, so one call runs one step. For example, InInit starts
		// the clip and In first tests it on the next call.
		switch ( step_ ){
		case eStep.InInit:
			playInAnimation();
			
			step_ = eStep.In;
			break;
			
		case eStep.In:
			if( isEndAnimation() == false ){ break; }
			

			step_ = eStep.SelectInit;
			break;



		case eStep.SelectInit:
			// SelectInit runs once per pass, so the my-page screen gets a single
			// SetOnceShortcutEnable request before the dialog is created.
			sendMessageScreen( screenMyPage.eReceiveMessage.SetOnceShortcutEnable, new object[]{screenMyPage.eShortcut.Shop});

			createDialog();

			step_ = eStep.Select;
			break;


		case eStep.Select:
			// A Close received during the in-animation does not skip SelectInit: the dialog is
			// still created, and this step exits on the following call.
			if( SelectWait() ){ break; }



			step_ = eStep.OutInit;
			break;


			
		case eStep.OutInit:
			if( dialog_ != null ){
				dialog_.closeDialog();
			}

			playOutAnimation();

			step_ = eStep.Out;
			break;
			
		case eStep.Out:
			// The route is chosen only after the out-clip ends, in the order forceClose_,
			// isDiamondPurchase_, normal. For example, GoShop followed by a Close before the clip
			// ends sends no message.
			if( isEndAnimation() == false ){ break; }
			
			if( forceClose_ != false ){
				//強制終了

				step_ = eStep.End;
			}
			else if( isDiamondPurchase_ != false ){
				//課金へ


				sendMessageScreen( screenShop.eReceiveMessage.JumpDiamondPurchase, null);
				step_ = eStep.End;
			}
			else{
				//正常終了

				sendMessageScreen( screenShop.eReceiveMessage.ChangeCategory, new object[]{screenShop.eCategory.Top} );

				//flag
				step_ = eStep.End;
			}
			break;
			
		case eStep.End:
			break;
		}

		//親アップデート
		base.update();
	}


	//------------------------------------------------------------
	//!top wait
	//------------------------------------------------------------
	private bool SelectWait()
	{
		if( forceClose_ ){ return false;}
		if( isDiamondPurchase_ ){ return false;}
		
		if( selectButton_ != eButtonLocalId.None ){ return false; }
		
		return true;
	}



	//------------------------------------------------------------
	//!dialog
	//------------------------------------------------------------
	private void createDialog()
	{
		if( dialog_ != null ){ return ;}

		dialog_ = new objectEquipSpaceDialog( objectEquipSpaceDialog.eCallType.Shop );
		addObject( dialog_ );
	}


	//------------------------------------------------------------
	//!流入アニメをセット
	//------------------------------------------------------------
	private void playInAnimation()
	{
		getManageGameObject((int)eUiObject.Plate).animation.Play("ui_17_shop_in");
	}

	//------------------------------------------------------------
	//!流出アニメをセット
	//------------------------------------------------------------
	private void playOutAnimation()
	{
		getManageGameObject((int)eUiObject.Plate).animation.Play("ui_17_shop_out");
	}

	//------------------------------------------------------------
	//!アニメが終わったかどうか
	//------------------------------------------------------------
	private bool isEndAnimation()
	{
		if( getManageGameObject((int)eUiObject.Plate).animation.isPlaying != false ){ return false; }

		return true;
	}
	


	//------------------------------------------------------------
	//!リリース
	//------------------------------------------------------------
	public override void release()
	{
		if( dialog_ != null ){
			dialog_.requestDead();
		}

		base.release();
	}
	

	//------------------------------------------------------------
	//!ボタンメッセージ
	//------------------------------------------------------------
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		// Buttons are handled only during Select. During the in and out animations every button
		// goes straight to the base class.
		if( step_ == eStep.Select ){
			//選択受付中
			
			switch( pParam.iId_ ){
			//----------
			case (int)eButtonUniqueId.Shop:
				// This path reads the local id as eButtonSystemLocalId and matches its Back value.
				// It plays no sound, unlike the System case.
				eButtonSystemLocalId btnLocal = (eButtonSystemLocalId)pParam.iLocalId_;
				
				switch( btnLocal ){
				case eButtonSystemLocalId.Back:
					selectButton_ = eButtonLocalId.Back;
					
					return true;
				}
				break;
				
				//----------
			case (int)eButtonUniqueId.System:
				{
					if( ((eButtonSystemLocalId)pParam.iLocalId_) == eButtonSystemLocalId.Back ){
						GameManager.playSe( GameManager.eSeType.SeType_Cancel );
						
						selectButton_ = eButtonLocalId.Back;
						
						return true;
					}
				}
				break;
			}
		}
		
		
		
		return base.sendButtonMessage( pParam );
	}




	//------------------------------------------------------------
	//メッセージ
	//------------------------------------------------------------
	public override System.Object messageCallback(System.Object message, System.Object[] args)
	{
		// IsClose answers with a boxed bool that is true only once step_ is End. Other shop
		// messages fall through to the base class.
		if( message is screenShop.eSendMessage ){
			//ShopScreen

			switch( (screenShop.eSendMessage)message ){
				//----------
			case screenShop.eSendMessage.Close:
	
				forceClose_ = true;
				return null;
				
				
				//----------
			case screenShop.eSendMessage.IsClose:
				
				return step_ == eStep.End;
			}
		}
		//----------
		else
		if( message is objectEquipSpaceDialog.eSendMessage ){
			objectEquipSpaceDialog.eSendMessage btnLocal = (objectEquipSpaceDialog.eSendMessage)message;
			switch( btnLocal ){
				//----------
			case objectEquipSpaceDialog.eSendMessage.Result:
				// On a failed type check the error is logged and the message falls through to the
				// base class.
				if( Utility.typeCheck( args, new System.Type[]{typeof( objectEquipSpaceDialog.eResult )}) == false ){
					DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
				}
				else{
					objectEquipSpaceDialog.eResult result = (objectEquipSpaceDialog.eResult)args[0];
					switch( result ){
					case objectEquipSpaceDialog.eResult.Back:
						selectButton_ = eButtonLocalId.Back;
						break;

					case objectEquipSpaceDialog.eResult.GoShop:
						isDiamondPurchase_ = true;
						break;

					case objectEquipSpaceDialog.eResult.GoHome:
						// GoHome only asks the my-page screen to switch to Home and sets no flag,
						// so SelectWait keeps this panel in Select.
						sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, new object[]{ screenMyPage.eCategory.Home });
						
						break;
					}					
					
					
					return null;
				}
				break;
			}
		}
		
		
		
		return base.messageCallback( message, args );
	}
	
}
