/*
 * Lets the player edit a profile comment in a one-line text-box dialog and sends it to the server
 * only when it differs from the stored comment. initialize loads the player data and the starting
 * text. update then runs a state machine through the edit dialog, the request, an error notice and
 * the end, doing one step per call. If the server refuses the text, a notice is shown and the
 * editor reopens; a failed or cancelled request ends without a notice. The object removes itself
 * with requestDead once finished.
 */
using UnityEngine;

public class objectMenuEditComment : BaseObject {

    /*==== const ====*/

    private int COMMENT_MAX 
    {
        get {
            return (sendMessageScreen(screenMyPage.eReceiveMessage.GetDefineData) as INetReqMypages_getSyncMypageData.SDefine).player_comment_max;
        }
    }

    /*==== private variable ====*/

    private eStep step_;
    private INetReqMenus_setComment netReq_ = null;
    /// <summary>
    /// Working copy of the text shown in the dialog and read back from it; it is reset from the
    /// player data whenever an edit is abandoned or refused.
    /// </summary>
    private string comment_;
    /// <summary>
    /// Points at whichever dialog is currently open; the error notice replaces it, so later result
    /// checks refer to that notice.
    /// </summary>
    private CommonDialog.Mediator mediator_ = null;
    private INetReqMypages_getSyncMypageData.SPlayerData playerData_ = null;
    private enum eStep : int {
        DialogInit = 0,
        Dialog,
        NetInit,
        Net,
        ErrorInit,
        Error,
        End,
    }

    /*==== public method ====*/

    public override void initialize() {
        base.initialize();
        // The cast result is used without a null check, so the screen must answer GetPlayerData
        // with this type before this object is initialized.
        playerData_ = sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
        comment_ = playerData_.playerRef.comment_;
        step_  = eStep.DialogInit;
    }

    public override void update() {
        base.update();
        switch (step_) {
            case eStep.DialogInit:
                {
                    MessageManager messageManager = SystemManager.getMessageManager();
                    CommonDialog commonDialog = new CommonDialog();
                    mediator_ = commonDialog.getMediator();
                    // Two-button dialog: button 1 is styled red and is the only result that leads
                    // to saving, and the back button maps to 0, so backing out cancels.
                    addObject(commonDialog);
                    mediator_.setupDialog(
                        CommonDialog.Small,
                        messageManager.getMessage(EResourceMessage.START_AUTO, 577),
                        true,
                        false,
                        messageManager.getMessage(EResourceMessage.START_AUTO, 1),
                        messageManager.getMessage(EResourceMessage.START_AUTO, 0)
                    );
                    mediator_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
                    mediator_.setTextBoxEmptyValid(1, false);
                    mediator_.setToneDown(true);
                    mediator_.setTextBoxText(comment_);
                    mediator_.setTextBoxInputMax(COMMENT_MAX);
                    mediator_.setTextBoxOneLine(true);
                    mediator_.setBackButton(0);
                    step_ = eStep.Dialog;
                }
                break;
            case eStep.Dialog:
                {
                    // Polled every frame until the player closes the dialog.
                    if (!mediator_.resultFix) {
                        break;
                    }
                    if (mediator_.result != 1) {
                        step_ = eStep.End;
                        break;
                    }
                    comment_ = mediator_.inputText;
                    // Unchanged text skips the request: for example, confirming with the stored
                    // text left as it is goes straight to End.
                    if (playerData_.playerRef.comment != comment_) {
                        step_ = eStep.NetInit;
                    } else {
                        step_ = eStep.End;
                    }
                }
                break;
            case eStep.NetInit:
                {
                    netReq_ = new INetReqMenus_setComment(comment_);
                    // The indicator stays visible while the request is pending and is hidden as
                    // soon as it ends, whatever the outcome.
                    GameManager.getScreenResident().getIndicator().setDisp(true);
                    step_ = eStep.Net;
                }
                break;
            case eStep.Net:
                {
                    if (!netReq_.isEnd()) {
                        break;
                    }
                    GameManager.getScreenResident().getIndicator().setDisp(false);
                    // A transport failure or a cancel restores the original text and closes with
                    // no dialog, unlike the refused case below.
                    if (netReq_.isError() || netReq_.isCanceled()) {
                        comment_ = playerData_.playerRef.comment_;
                        step_ = eStep.End;
                        break;
                    }
                    // The server answered but refused the text, which leads to the error notice
                    // and then back to the editor.
                    if (!netReq_._data.result) {
                        step_ = eStep.ErrorInit;
                        break;
                    }
                    // The server's echoed text is what gets stored, not the typed input, so any
                    // change the server made to it is kept.
                    comment_ = netReq_._data.setText_;
                    playerData_.playerRef.comment = comment_;

                    step_ = eStep.End;
                }
                break;
            case eStep.ErrorInit:
                {
                    MessageManager messageManager = SystemManager.getMessageManager();
                    CommonDialog commonDialog = new CommonDialog();
                    mediator_ = commonDialog.getMediator();
                    addObject(commonDialog);
                    // One-button notice; both its only button and the back button just dismiss it.
                    mediator_.setupDialog(
                        CommonDialog.Small,
                        messageManager.getMessage(EResourceMessage.START_AUTO, 578),
                        false,
                        false,
                        messageManager.getMessage(EResourceMessage.START_AUTO, 0)
                    );
                    mediator_.setTextBoxEmptyValid(0, false);
                    mediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
                    mediator_.setToneDown(true);
                    mediator_.setBackButton(0);
                    step_ = eStep.Error;
                }
                break;
            case eStep.Error:
                if (!mediator_.resultFix) {
                    break;
                }
                // Any answer dismisses the notice; the editor reopens with the text from the
                // player data, discarding the refused input.
                comment_ = playerData_.playerRef.comment;
                step_ = eStep.DialogInit;
                break;
            case eStep.End:
                // Reached on every way out: cancel, unchanged text, failed request or success.
                requestDead();
                break;
        }
    }
}
