/*
 * Manages the footprint comment input on a profile, as a child of objectProfile. Setup reads the
 * profile data and the player ID from the parent and builds an input only when the profile carries
 * comment_data. update then runs a step machine: enable and clear the input, track the text to
 * update the counter and the OK button, send the text when OK is pressed, push the returned
 * comment list and telop back to the parent, show a one-button result dialog, and go back to
 * input. Broadcasts from the parent drive closing, fade in and out, input enabling and a full
 * Setup again when the shown user changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectProfileFootprintInput : Base2DObject
{
	#region enum
	/// <summary>
	/// Names of the fade-in and fade-out clips; ANIM_TABLE entries drive AnimIn and AnimOut and the
	/// check for the end of the fade.
	/// </summary>
	private struct AnimTable
	{
		public string inAnim;
		public string outAnim;
	}

	private enum eStep
	{
		WaitInit = 0,
		Wait,
		NetInit,
		Net,
		DialogInit,
		Dialog,
		EndInit, 
		End
	}

	private enum EUiObject
	{
		UI_32_footprint_input = 0,
		text_count,
		footprint_text,
		footprint_edit_button,
		OK_button,
		Max
	}
	#endregion

	#region const
	/// <summary>
	/// Registered by setupManageObjects and looked up by the integer value of EUiObject, so the
	/// order must match that enum.
	/// </summary>
	private static readonly string[] szUiObjectName = new string[]{
		"UI_32_footprint_input",
		"text_count",
		"footprint_text",
		"footprint_edit_button",
		"OK_button"
	};

	private Dictionary<EUiObject, AnimTable> ANIM_TABLE = new Dictionary<EUiObject, objectProfileFootprintInput.AnimTable>()
	{
		{
			EUiObject.UI_32_footprint_input, 
			new AnimTable()
			{
				inAnim = "UI_32_fade_in",
				outAnim = "UI_32_fade_out"
			} 
		}
	};
	#endregion

	#region menber assertion
	// 足跡入力ステップ
	private eStep					step_;
	
	// 画面情報
	private INetReqMenus_getProfileData.SResponce profileData_;
	
	// プレイヤーID
	private ulong					playerId_;

	// テキスト入力
	private UIInput					inputFootprint_;
	/// <summary>
	/// Last text seen in the input; Wait compares it each frame to spot edits, and NetInit sends
	/// it.
	/// </summary>
	private string					inputFootprintText_;

	// 文字の入力数
	private UILabel 				countText_;
	
	// 決定ボタン
	private UIButton				okButton_;

	// 入力文字の最大数
	private int						INPUT_MAX{ get{return (sendMessageScreen(screenMyPage.eReceiveMessage.GetDefineData) as INetReqMypages_getSyncMypageData.SDefine).foot_print_comennt_max;} }

	// 足跡入力終わったか？
	private bool					okInput_;

	// ネットリクエスト
	private INetReqMenus_setFootPrintData net_;

	// ダイアログのメディエータ
	private CommonDialog.Mediator	mediator_;

	// 閉じる
	private bool close_ = false;
	
	// 入力がないときの文字
	private UILabel defaultText_;

	// 表示しているか
	private bool visible_ = false;

	// クローズのアニメーション中か
	private bool outAnim_;

	#endregion

	#region override methods

	//------------------------------------------------------------------
	/// @brief 初期化
	//------------------------------------------------------------------
	public override void initialize()
	{
		setupManageObjects(szUiObjectName);

		// Placeholder label that DefaultTextVisible shows only while the input is empty.
		defaultText_ = getManageGameObject((int)EUiObject.footprint_text).GetComponent<UILabel>();
		
		Setup();
	}

	private void Setup()
	{
		// プロフィール時点でこのオブジェクトは生成されないので、プレイヤーID取得
		profileData_ = sendMessageParent(objectProfile.eReceiveMessage.GetProfileData) as INetReqMenus_getProfileData.SResponce;
		// The parent answers with the head player ID, boxed as ulong.
		playerId_ = (ulong)sendMessageParent(objectProfile.eReceiveMessage.GetProfileUserId);

		// The panel stays hidden until AnimIn, which shows it according to visible_.
		setManageObjectVisible((int)EUiObject.UI_32_footprint_input, false);
		
		// Without comment_data the input stays hidden and inputFootprint_ stays null, so update()
		// only handles a close request for this user.
		if(this.profileData_.comment_data == null) {
			// コメントが表示されていなければ、表示しない。
			this.visible_ = false;
			this.inputFootprint_ = null;
			// Only the first Setup finds this null; the empty string lets the counter below read
			// Length.
			if (this.inputFootprintText_ == null) {
				this.inputFootprintText_ = string.Empty;
			}
		}else{
			this.visible_ = true;
			
			defaultText_.text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_INPUT_NOTEXT, INPUT_MAX);
			
			inputFootprint_ = getManageGameObject((int)EUiObject.footprint_edit_button).GetComponent<UIInput>();
			inputFootprint_.characterLimit = INPUT_MAX;
			inputFootprint_.defaultText = string.Empty;
			inputFootprint_.value = string.Empty; /* 前回のオブジェクトを生成をしている時間が短いとき、前回のデータが残ってしまってた
												   インスペクターからdefaultTextを削除して、	inputFootprintText_に値を設定しないことで解消 */ 
			inputFootprintText_ = string.Empty;
			inputFootprint_.enabled = false;
			// Returning '\0' rejects the typed character, so surrogate halves and line breaks
			// never enter the text, which keeps it to a single line.
			inputFootprint_.onValidate = delegate(string text, int charIndex, char addedChar) 
			{
				// ペアのない文字は受け付けない
				if (char.IsSurrogate(addedChar)) {
					return '\0';
				}
				switch (addedChar) {
				case '\n':
				case '\r':
					return '\0';
				}
				return addedChar;
			};
		}

		countText_ = getManageGameObject((int)EUiObject.text_count).GetComponent<UILabel>();
		// The counter shows the current length against INPUT_MAX.
		countText_.text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_INPUT_COUNT, inputFootprintText_.Length, INPUT_MAX);

		okButton_ = getManageGameObject((int)EUiObject.OK_button).GetComponent<UIButton>();
		// The button stays disabled until Wait finds some non-whitespace text.
		okButton_.isEnabled = false;
		Utility.findChildObjectPath(getManageGameObject((int)EUiObject.OK_button), "button_label").GetComponent<UILabel>().text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_INPUT_SUBMIT_BUTTON);
		
		// クローズのアニメーションが終わっているかのフラグ
		outAnim_ = false;
		
		step_ = eStep.WaitInit;		
	}


	//------------------------------------------------------------------
	/// @brief アップデート
	//------------------------------------------------------------------
	public override void update()
	{

		// 破棄が呼ばれていたら更新しない
		if (inputFootprint_ == null)	{
			// With no input, only a close matters; setting End lets IsClose answer true.
			if (close_) {
				step_ = eStep.End;
			}
			return;
		}
		
		// After AnimOut, the panel is hidden on the first frame on which no object in ANIM_TABLE
		// is still playing.
		if (outAnim_ == true) {
			bool flag = true;
			foreach (KeyValuePair<EUiObject, AnimTable> pair in ANIM_TABLE) {
				if (getManageGameObject((int)pair.Key).animation.isPlaying == true) {
					flag = false;
					break;
				}
			}
			if (flag == true) {
				setManageObjectVisible((int)EUiObject.UI_32_footprint_input, false);
				outAnim_ = false;
			}
		}
		
		
		switch (step_)
		{

			case eStep.WaitInit:
				// Every return here, including after an error or a dialog, clears the typed text
				// and re-arms the OK flag.
				okInput_ = false;
				inputFootprint_.enabled = true;
				inputFootprint_.value = string.Empty;
				step_ = eStep.Wait;
				break;
			case eStep.Wait:
				if (close_) {
					step_ = eStep.EndInit;
				} else {
				// 現在の入力文字の確認。文字が入力されているときは決定ボタンが使えるようにする。
					if (inputFootprintText_ != inputFootprint_.value) {
						inputFootprintText_ = inputFootprint_.value;
						countText_.text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_INPUT_COUNT, inputFootprintText_.Length, INPUT_MAX);
						
						bool b = false;
						foreach(char Char in inputFootprintText_) {
							if (! char.IsWhiteSpace(Char)) {
								// スペースだけじゃなかったら、OKボタンを押せるフラグをtrueに
								b = true;
								break;
							}
						}
						okButton_.isEnabled = b;
					}
					DefaultTextVisible();
					// 決定ボタンが押されたら
					if (okInput_) {
						step_ = eStep.NetInit;
						// 入力許可を止める
						inputFootprint_.enabled = false;
					}
				}
				break;
			case eStep.NetInit:
				{
				// ここで足跡ページの表示状態を確認して送信者が正しくなるようにする
				UIProfile.View view = UIProfile.View.Close;
				object obj;
				// The page check only logs; the request is sent whatever page is shown.
				obj = sendMessageParent(objectProfile.eReceiveMessage.GetView);
				if(obj is UIProfile.View) view = (UIProfile.View)obj;
				if(view != UIProfile.View.Footprints) {
					DebugLog.Print("Not Footprints page");
				}
				}
				
				net_ = new INetReqMenus_setFootPrintData(playerId_, inputFootprintText_);
				GameManager.getScreenResident().getIndicator().setDisp(true);
				
				step_ = eStep.Net;
				break;
			case eStep.Net:
				// リクエスト完了待ち
				if (net_.isEnd() == false) {
					break;
				}
				GameManager.getScreenResident().getIndicator().setDisp(false);
				// An error or a cancel skips the dialog and returns to input, which clears the
				// text.
				if ((net_.isError() == true) || (net_.isCanceled() == true)) {
					step_ = eStep.WaitInit;
				} else {
					// Only an OK result updates the parent; NG results still go on to the dialog.
					if (net_._data.eResult == INetReqMenus_setFootPrintData.RESULT.OK) {
						sendMessageParent(objectProfile.eReceiveMessage.ChangeFootprints, net_._data.comment_list);
						sendMessageParent(objectProfile.eReceiveMessage.ChangeFootprintsTelop, net_._data.comment_data);
					}
					step_ = eStep.DialogInit;
				}
				break;
			case eStep.DialogInit:
				// 送信成功のお知らせ
				CommonDialog cCommonDialog = new CommonDialog();
				mediator_ = cCommonDialog.getMediator();
				addObject(cCommonDialog);
				
				string msg;
				switch (net_._data.eResult) {
				case INetReqMenus_setFootPrintData.RESULT.OK:
					msg = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_INPUT_SUCCESS);
					break;
				case INetReqMenus_setFootPrintData.RESULT.NG_NG_WORD:
					msg = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_INPUT_FAILURE_NG_WORD);
					break;
				case INetReqMenus_setFootPrintData.RESULT.NG_BLACK_LIST:
					msg = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_INPUT_FAILURE_REFUSE);
					break;
				default:
					{				
						// An unknown result logs its type name and shows a dialog with empty text.
						DebugLog.PrintError(net_._data.eResult.GetType().FullName);
						msg = string.Empty;
						break;
					}
				}
				
				// One OK button, colored red; the back button maps to button 0.
				mediator_.setupDialog(CommonDialog.GetAutoSize(msg), msg, false, false, new string[] { GameManager.GetMessage( mypageMessage.ELabels.OK_BUTTON ) });
				mediator_.setButtonType((int)0, CommonDialog.ButtonType.ColorRed);
				mediator_.setToneDown(true);
				mediator_.setBackButton( 0 );
				step_ = eStep.Dialog;
				break;
			case eStep.Dialog:
				
				// ダイアログが閉じたときにクローズ
				if (mediator_.resultFix == true) {
					step_ = eStep.WaitInit;
				}
				break;
			case eStep.EndInit:
				step_ = eStep.End;
				break;
			case eStep.End:
				
				break;
			default:
				break;
		}
	}

	//------------------------------------------------------------------
	/// @brief Buttonメッセージ処理
	//------------------------------------------------------------------
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		if (step_ == eStep.Wait) {
			// Only the Profile button group's Ok button counts, and the press is still passed on
			// to the base handler.
			if (pParam.iId_ == (int)eButtonUniqueId.Profile) 
			{
				switch ((UIProfile.ButtonId)pParam.iLocalId_)
                {
					case UIProfile.ButtonId.Ok:
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						okInput_ = true;
						break;
				}
			}
        }
        return (base.sendButtonMessage(pParam));
	}


	//------------------------------------------------------------------
	/// @brief オブジェクト間通信
	//------------------------------------------------------------------
	public override object messageCallback(object message, object[] args)
	{
		if (message is UIProfile.Message) {
			switch ((UIProfile.Message)message) {
				case UIProfile.Message.Close: {
						close_ = true;
					}
					return null;
				case UIProfile.Message.IsClose: {

						// Reports closed only at End, which Wait reaches through EndInit or update
						// reaches when there is no input.
						return step_ == eStep.End;
					}
				case UIProfile.Message.AnimIn:
					setManageObjectVisible((int)EUiObject.UI_32_footprint_input, visible_);
					foreach (KeyValuePair<EUiObject, AnimTable> pair in ANIM_TABLE) {
						getManageGameObject((int)pair.Key).animation.Play(pair.Value.inAnim);
					}
					return null;
				case UIProfile.Message.AnimOut:
					foreach (KeyValuePair<EUiObject, AnimTable> pair in ANIM_TABLE) {
						getManageGameObject((int)pair.Key).animation.Play(pair.Value.outAnim);
					}
					outAnim_ = true;
					return null;
				case UIProfile.Message.ChangePlayerId:
					// Runs Setup again, so the new user's profile data and comment_data decide
					// whether the input shows.
					Setup();
					return null;
				case UIProfile.Message.IsInputEnable:
					{
						// NetRequestをメディエータでラッピングしているのでその分入力を防ぐ
						if(null != mediator_ && ! mediator_.close)
							return (false);
					}
					return null;
				case UIProfile.Message.SetInputEnable:
					// Expects a single bool that switches both the button and the UIInput
					// component, then updates the placeholder.
					if (Utility.typeCheck(args, new System.Type[] { typeof(bool)}) == false) {
						DebugLog.PrintError("argument error");
					} else {
						bool b = (bool)args[0];
						getManageGameObject((int)EUiObject.footprint_edit_button).GetComponent<UIButton>().isEnabled = b;
						getManageGameObject((int)EUiObject.footprint_edit_button).GetComponent<UIInput>().enabled = b;
						DefaultTextVisible();
					}
					return null;
			}

		}

		return base.messageCallback(message, args);
	}

	private void DefaultTextVisible()
	{
		// Does nothing when there is no input; SetActive is called only when the state actually
		// changes.
		if(inputFootprint_ != null) {
			if(0 < inputFootprint_.value.Length) {
				if(defaultText_.gameObject.activeSelf)
					defaultText_.gameObject.SetActive(false);
				
			}else{
				if(!defaultText_.gameObject.activeSelf)
					defaultText_.gameObject.SetActive(true);
			}
		}
	}
	#endregion
}
