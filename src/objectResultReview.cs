/*
 * Shows a review prompt over the result screen with three choices, sends the chosen one to the
 * server, and then acts on the reply. initialize hides the common main object, fills and hides the
 * common sub plate, and sets the step machine to LoadInit. update then drives that machine,
 * running several steps in one frame for as long as each pass changes the step. Button presses
 * arrive through sendButtonMessage and are only stored in selectButton_, where the Wait step reads
 * them. When the request ends, the left choice closes the dialog, the right one opens the returned
 * URL first, and the under one opens a document page and waits for its callback. Closing ends with
 * NextCategory sent to the screen.
 */
using UnityEngine;

public class objectResultReview : Base2DObject 
{
	/*-------------------------------------------------------*/
	//  Define.
	/*-------------------------------------------------------*/
	//- Const -----------------------//
	private const float IN_TIME = 0.1f;
	/// <summary>
	/// Out clips run for 0.2 / 3 ≈ 0.0667 seconds, so they are shorter than the 0.1-second In
	/// clips.
	/// </summary>
	private const float OUT_TIME = 0.2f / 3.0f;
	/// <summary>
	/// Peak alpha of the half fade: its In clip ends at this value and its Out clip starts from it.
	/// </summary>
	private const float TONE_DOWN_ALPHA = 0.5f;
	
	/// <summary>
	/// Depth given to the half fade object when ToneDown builds it.
	/// </summary>
	private const int FADE_DEPTH = 0;
	
	/*-------------------------------------------------------*/
	//  Enumerator.
	/*-------------------------------------------------------*/
	//- Ui Object -------------------//
	enum EUiObject {
		/// <summary>
		/// Members follow the order of szUiObjectName, so a manage index equals the member's value.
		/// InInit uses 1, 2, 4, 6 and 8 for the title, the text and the three button labels.
		/// </summary>
		Window,
		
		Title,
		Text,
		
		LeftButton,
		LeftButtonLabel,
		RightButton,
		RightButtonLabel,
		
		UnderButton,
		UnderButtonLabel,
		
		Max,
	}
	
	//- Define Step. ----------------//
	private enum eStep {
		/// <summary>
		/// Each Init step does one-time setup and moves on, and the step after it waits for a
		/// condition. Net can return to Wait when the request is canceled.
		/// </summary>
		LoadInit,
		Load,
		
		InInit,
		In,
		
		WaitInit,
		Wait,
		
		NetInit,

		Net,
		
		MobageWait,

		OutInit,
		Out,
		
		End,
	}

	/// <summary>
	/// Which choice the player made; None means no press is pending.
	/// </summary>
	private enum eSelectButton {
		None,	/* 何も押されていない. */
		Left,
		Right,
		Under,
	}
	
	/// <summary>
	/// Local ids of the three dialog buttons as they arrive with input id 15. None stays 0 and is
	/// never matched.
	/// </summary>
	private enum eButtonLocalId {
		None,
		Left = 4,		/* 左ボタン */
		Right = 5,		/* 右ボタン */
		Under = 6,		/* 中央ボタン */
	}
	
	/*-------------------------------------------------------*/
	//  Work.
	/*-------------------------------------------------------*/
	//- Step. -----------------------//
	private eStep step_;
	/// <summary>
	/// selectButton_ holds the latest press. selectAction_ keeps the press that Wait accepted, so
	/// presses made during the request don't change which reply branch runs.
	/// </summary>
	private eSelectButton selectButton_;
	private eSelectButton selectAction_;

	//- UiObject. -------------------//
	/* UIオブジェクトにアクセスするための文字列配列. */
	private static readonly string[] szUiObjectName = {
		"review_window",
		"review_title",
		"review_label",
		
		"review_button_after",
		"review_button_after_label",
		
		"review_button_apply",
		"review_button_apply_label",
		
		"review_button_mobage",
		"review_button_mobage_label",

		};

	/// <summary>
	/// Common sub object taken from the result screen. It is hidden in initialize and shown with
	/// its children in InInit, with its plate label set to message 203.
	/// </summary>
	private GameObject commonObjSub_;
	/// <summary>
	/// While this is above zero and no button is pending, update only counts it down. It also stops
	/// the step loop from chaining steps.
	/// </summary>
	private float waitTimer_;
	
	/// <summary>
	/// Half-transparent fade that ToneDown builds once; toneDownOn and toneDownOff do nothing while
	/// it is null.
	/// </summary>
	private Base2DObject halfFadeObject_;
	
	/// <summary>
	/// Request created in NetInit and polled in Net; the right choice opens the URL from its
	/// response.
	/// </summary>
	private INetReqBattles_sendReviewResult netData_;

	/*-------------------------------------------------------*/
	//  Prototype Declaration.
	/*-------------------------------------------------------*/
	// Override Function.
	public override void initialize()
	{
		base.initialize();
		
		setupManageObjects(szUiObjectName);
		
		// Asks the result screen for its common main object and hides it.
		GameObject retObj = sendMessageScreen( (object)objectResult.eReceiveMessage.GetManageGameObject, new object[]{ EUi08Object.Common_Main }) as GameObject;
		retObj.SetActive(false);

		commonObjSub_ = sendMessageScreen( (object)objectResult.eReceiveMessage.GetManageGameObject, new object[] {EUi08Object.Common_Sub}) as GameObject;
		GameObject resultPlate = getGameObject (commonObjSub_, "result_plate_text");
		resultPlate.GetComponent<UILabel> ().text = SystemManager.getMessageManager ().getMessage (EResourceMessage.START_AUTO, 203);

		// Both this object and the sub plate start hidden; InInit turns them on after the labels
		// are filled.
		setActiveFlag(false);
		commonObjSub_.SetActive (false);

		selectButton_ = eSelectButton.None;
		step_ = eStep.LoadInit;
	}
	
	public override void _initialize()
	{
		base._initialize();
	}

	public override void update()
	{
		base.update();

		// While the timer runs and nothing is pending, the frame only counts down and skips the
		// steps.
		if( selectButton_==eSelectButton.None && waitTimer_>0 ){
			waitTimer_-=Time.deltaTime;
			return;
		}

		eStep step;
		// Steps chain inside one frame, and the loop repeats while the last pass changed step_.
		// The first frame runs LoadInit, Load and InInit and reaches In, then stops once a pass
		// leaves step_ unchanged, as In does while its clip is still playing.
		do{
			step = step_;
			switch( step_ )
			{
			case eStep.LoadInit:
				step_ = eStep.Load;
				// The In and Out clips must exist before InInit plays "In".
				CreateAnim();
				break;

			case eStep.Load:
				step_ = eStep.InInit;
				break;

			case eStep.InInit:
			{
				getManageGameObject(1).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 204);
				getManageGameObject(2).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 205);
				getManageGameObject(4).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 206);
				getManageGameObject(6).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 207);
				getManageGameObject(8).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 208);
			
				// Turns on this object's children and the sub plate's children together with the
				// scale-in.
				Utility.setActiveFlagGameObjectInChildren( getGameObject(), true );
				Utility.setActiveFlagGameObjectInChildren(commonObjSub_, true);

				PlayInAnimation();
				
				step_ = eStep.In;
			}
				break;
				
			case eStep.In:
				if( isEndInAnimation() == false )
				{
					break;
				}
				step_ = eStep.WaitInit;
				break;
				
			case eStep.WaitInit:
			{
				// Drops any press made during the in animation, so only presses made after the
				// dialog is shown count.
				selectButton_ = eSelectButton.None;

				step_ = eStep.Wait;
				break;
			}

			case eStep.Wait:
			{
				if (selectButton_ == eSelectButton.None)
				{
					break;
				}

				// Snapshot of the press that NetInit and Net branch on.
				selectAction_ = selectButton_;

				switch (selectAction_)
				{
					case eSelectButton.Left:
						GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
						step_ = eStep.NetInit;
						break;
					
					case eSelectButton.Right:
						GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
						step_ = eStep.NetInit;
						break;
					
					case eSelectButton.Under:
						GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
						step_ = eStep.NetInit;
						break;
				}
			}

				break;
				
			case eStep.NetInit:
			{
				VisibleLoadHawk(true);

				// Left maps to Later, Right to Preview and Under to BugReport. Any other action
				// logs an error and keeps Later.
				INetReqBattles_sendReviewResult.EPreviewType selectType = INetReqBattles_sendReviewResult.EPreviewType.Later;
				switch( selectAction_ ){
					case eSelectButton.Left:
						selectType = INetReqBattles_sendReviewResult.EPreviewType.Later;
						break;
					case eSelectButton.Right:
						selectType = INetReqBattles_sendReviewResult.EPreviewType.Preview;
						break;
					case eSelectButton.Under:
						selectType = INetReqBattles_sendReviewResult.EPreviewType.BugReport;
						break;
					default:
						DebugLog.PrintError("error!! not select action", DebugLog.Category.ALL);
						break;
				}
				// Constructing the request with the chosen type starts it; Net polls isEnd on the
				// next pass.
				netData_ = new INetReqBattles_sendReviewResult( selectType);

				step_ = eStep.Net;
			}	
				
				break;
			case eStep.Net:
				if( netData_.isEnd()==false ){
					break;
				}

				// A canceled request returns to Wait with both selections cleared. With
				// selectAction_ None the switch below matches no case, so the step stays Wait
				// after the indicator is hidden.
				if( netData_.isCanceled() ){
					step_ = eStep.Wait;

					selectAction_ = eSelectButton.None;
					selectButton_ = eSelectButton.None;
				}

				VisibleLoadHawk(false);

				switch( selectAction_ ){
					case eSelectButton.Left:
						step_ = eStep.OutInit;
						break;
					
					case eSelectButton.Right:
						//URLにアクセスする
						GameManager.OpenURL(netData_._data.url);
						step_ = eStep.OutInit;
						break;
					
					case eSelectButton.Under:
						// The step then idles until the callback EndMobageSupport moves it to
						// OutInit.
						GameManager.openMobageDocument(2, this.EndMobageSupport);
						step_ = eStep.MobageWait;
						break;
				}
				break;

			case eStep.MobageWait:
			break;

			case eStep.OutInit:				
				PlayOutAnimation();
				
				step_ = eStep.Out;
				break;
				
			case eStep.Out:
				if( isOutInAnimation() == false )
				{
					break;
				}
				// Hands control back to the result screen; End then hides this object.
				sendMessageScreen((object)screenResult.eReceiveMessage.NextCategory, new object[]{});

				step_ = eStep.End;
				break;
				
			case eStep.End:
				setActiveFlag(false);
				break;
			}
		}while( waitTimer_<=0 && step!=step_ );
	}
	
	public override void prepareDraw()
	{
		base.prepareDraw();
	}
	
	public override void prepareProg()
	{
		base.prepareProg();
	}
	
	public override bool dead()
	{
		return base.dead();
	}
	
	public override void release()
	{
		setActiveFlag(false);

		base.release();
	}
	
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		
		// Input id 15 carries the dialog buttons. Presses are only stored here, and the Wait step
		// acts on them.
		if( pParam.iId_ == 15 ){
			switch( (eButtonLocalId)pParam.iLocalId_ ){
			case eButtonLocalId.Left:
				selectButton_ = eSelectButton.Left;
				break;
				
			case eButtonLocalId.Right:
				selectButton_ = eSelectButton.Right;
				break;
				
			case eButtonLocalId.Under:
				selectButton_ = eSelectButton.Under;
				break;
				
			default:
				break;
			}
		}
		else if( pParam.iId_ == 1 ){
			// Under input id 1, the system Back button counts as the left choice and returns true
			// without reaching the base handler.
			eButtonSystemLocalId retSystemButtonId = (eButtonSystemLocalId)pParam.iLocalId_;
			switch( retSystemButtonId ){
			case eButtonSystemLocalId.Back:
				selectButton_ = eSelectButton.Left;
				return true;

			default:
				break;
			}
		}

		return base.sendButtonMessage(pParam);
	}

	/*-------------------------------------------------------*/
	//  Member Function.
	/*-------------------------------------------------------*/
	private void CreateAnim()
	{
		// Builds the In and Out scale clips on the used object; LoadInit calls it once.
		this.pUsedObject_.AddComponent<Animation>();		
		{
			AnimationClip clip = new AnimationClip();
			
			AnimationCurve curveX;
			// In: width eases from 0 to 1 in 0.05 s and height in IN_TIME, 0.1 s, so the window
			// reaches full width first and then finishes growing tall.
			curveX = AnimationCurve.EaseInOut(0, 0, 0.05f, 1.0f);
			clip.SetCurve("", typeof(Transform), "localScale.x", curveX);
			
			AnimationCurve curveY;								
			curveY = AnimationCurve.EaseInOut(0, 0, IN_TIME, 1.0f);			
			clip.SetCurve("", typeof(Transform), "localScale.y", curveY);
			
			this.pUsedObject_.animation.AddClip(clip, "In");
		}
		{
			AnimationClip clip = new AnimationClip();
			
			AnimationCurve curveX;
			// Out: width holds for 1/30 ≈ 0.033 s and reaches 0 at OUT_TIME ≈ 0.067 s, while
			// height shrinks from time 0, so height leads.
			curveX = AnimationCurve.EaseInOut(1.0f/30, 1, OUT_TIME, 0);
			clip.SetCurve("", typeof(Transform), "localScale.x", curveX);
			
			AnimationCurve curveY;								
			curveY = AnimationCurve.EaseInOut(0, 1, OUT_TIME, 0);			
			clip.SetCurve("", typeof(Transform), "localScale.y", curveY);
			
			this.pUsedObject_.animation.AddClip(clip, "Out");
		}
	}
	
	private void PlayInAnimation()
	{
		this.pUsedObject_.animation.Play("In");

		//暗くする
		toneDownOn();
	}
	
	private void PlayOutAnimation()
	{
		this.pUsedObject_.animation.Play("Out");
		//元に戻す
		toneDownOff();
	}
	
	private bool isEndInAnimation()
	{
		// True once the In clip has stopped; isOutInAnimation does the same check for the Out
		// clip.
		return (this.pUsedObject_.animation.isPlaying == false);
	}
	
	private bool isOutInAnimation()
	{
		return (this.pUsedObject_.animation.isPlaying == false);
	}

	private void EndMobageSupport(){
		// Completion callback for the document page; it resumes the machine at the out animation.
		step_ = eStep.OutInit;
	}

	/// <summary>
	/// Shows or hides the loading indicator when the resident screen has one, and disables screen
	/// shortcuts while it is shown.
	/// </summary>
	private void VisibleLoadHawk(bool in_bActive){
		objectIndicator indi = GameManager.getScreenResident().getIndicator();
		if (indi != null) {
			indi.setDisp ( in_bActive );
		}
		
		if (in_bActive) {
			sendMessageScreen ((object)screenMyPage.eReceiveMessage.SetShortcutDisable, new object [] {});
		} else {
			sendMessageScreen ((object)screenMyPage.eReceiveMessage.SetShortcutEnable, new object [] {});
		}

	}

	private void toneDownOn(){
		if (halfFadeObject_ != null) {
			halfFadeObject_.getGameObject ().animation.Play ("In");
		}
	}

	private void toneDownOff(){
		if (halfFadeObject_ != null) {
			halfFadeObject_.getGameObject ().animation.Play ("Out");
		}
	}
	
	//暗くする細工
	private void ToneDown()
	{
		if (halfFadeObject_ == null) {
			CommonDialogManageObject retObject = GameManager.getScreenResident ().getUi00Dialog();
			// Takes a fade object named with this object's id from the resident dialog manager. It
			// is registered and initialized on the current screen, then parented under manage
			// object 8.
			halfFadeObject_ = retObject.getManageObject (4, "FadeHalf_" + iObjectId_.ToString () );
			uint retObjectId = 0;
			BaseScreen pActiveScreen = SystemManager.getCurrentScreen();
		
			retObjectId = addObject(halfFadeObject_, halfFadeObject_.getRootGameObject(), true);
			pActiveScreen.initializeImmediate(retObjectId);
			Utility.setGameObjectHierarchyParentFixTransform(halfFadeObject_.getGameObject(), getManageGameObject(8), true);
			
			AnimationClip clip;
			AnimationCurve curve;
			Animation anim = halfFadeObject_.getGameObject().AddComponent<Animation>();
			
			//In.
			clip = new AnimationClip();
			
			// In fades alpha from 0 to TONE_DOWN_ALPHA, 0.5, over 0.1 s. Out fades from 0.5 back
			// to 0 over about 0.067 s.
			curve = AnimationCurve.EaseInOut(0f,0f,IN_TIME,TONE_DOWN_ALPHA);			
			clip.SetCurve(string.Empty, typeof(UIWidget), "mColor.a", curve);
			
			anim.AddClip(clip,"In");
			
			//Out.
			clip = new AnimationClip();
			
			curve = AnimationCurve.EaseInOut(0f,TONE_DOWN_ALPHA,OUT_TIME,0f);
			clip.SetCurve(string.Empty, typeof(UIWidget), "mColor.a", curve);
			
			anim.AddClip(clip,"Out");
			
			//初期のalphaは0.
			halfFadeObject_.setAlpha(0f);
			halfFadeObject_.setDepth(FADE_DEPTH);
		}
	}
}
