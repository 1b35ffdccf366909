/*
 * Drives the nickname-change flow frame by frame: a one-line text-box dialog opened with the
 * current nickname, a server request sent only when the entered name differs, and a notice when
 * the server refuses it. initialize fetches the player data from the screen, and update advances
 * through the steps, one per call. After a refusal the editor reopens with the stored name. After
 * a cancel, an unchanged name, or a failed or cancelled request, the object simply requests its
 * own removal.
 */
using UnityEngine;

public class objectMenuEditPlayerName : BaseObject {

    /*==== const ====*/

    private int NAME_MAX 
    {
        get {
            return (sendMessageScreen(screenMyPage.eReceiveMessage.GetDefineData) as INetReqMypages_getSyncMypageData.SDefine).player_nickname_max;
        }
    }

    /*==== private variable ====*/

    private eStep step_;
    private INetReqMenus_setName netReq_ = null;
    /// <summary>
    /// Name being edited; it starts as the stored nickname and falls back to it after a failure or
    /// refusal.
    /// </summary>
    private string name_;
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
        // Not null-checked, so the screen must return SPlayerData for GetPlayerData by the time
        // initialize runs.
        playerData_ = sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
        name_ = playerData_.playerRef.nickname_;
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
                    // The dialog is added as a child object so it is shown and updated while this
                    // object polls its mediator.
                    addObject(commonDialog);
                    mediator_.setupDialog(
                        CommonDialog.Small,
                        messageManager.getMessage(EResourceMessage.START_AUTO, 575),
                        true,
                        false,
                        messageManager.getMessage(EResourceMessage.START_AUTO, 1),
                        messageManager.getMessage(EResourceMessage.START_AUTO, 0)
                    );
                    mediator_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
                    mediator_.setTextBoxEmptyValid(1, false);
                    mediator_.setToneDown(true);
                    mediator_.setTextBoxText(name_);
                    mediator_.setTextBoxInputMax(NAME_MAX);
                    mediator_.setTextBoxOneLine(true);
                    mediator_.setBackButton(0);
                    step_ = eStep.Dialog;
                }
                break;
            case eStep.Dialog:
                {
                    if (!mediator_.resultFix) {
                        break;
                    }
                    // Only result 1, the red-styled button, continues; any other value, including
                    // the back button's 0, ends without saving.
                    if (mediator_.result != 1) {
                        step_ = eStep.End;
                        break;
                    }
                    name_ = mediator_.inputText;
                    // A name equal to the stored nickname ends here with no request, for example
                    // when the player confirms without typing.
                    if (playerData_.playerRef.nickname != name_) {
                        step_ = eStep.NetInit;
                    } else {
                        step_ = eStep.End;
                    }
                }
                break;
            case eStep.NetInit:
                {
                    // Created once here and then polled in the Net state on each following frame.
                    netReq_ = new INetReqMenus_setName(name_);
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
                    // On failure or cancel the stored nickname is restored and no notice appears.
                    if (netReq_.isError() || netReq_.isCanceled()) {
                        name_ = playerData_.playerRef.nickname_;
                        step_ = eStep.End;
                        break;
                    }
                    // A completed request whose result is false means the name was refused, which
                    // triggers the notice dialog.
                    if (!netReq_._data.result) {
                        step_ = eStep.ErrorInit;
                        break;
                    }
                    // Stores the text the server returned rather than the typed one, so the kept
                    // name is exactly what the server accepted.
                    name_ = netReq_._data.setText_;
                    playerData_.playerRef.nickname_ = name_;
                    step_ = eStep.End;
                }
                break;
            case eStep.ErrorInit:
                {
                    MessageManager messageManager = SystemManager.getMessageManager();
                    CommonDialog commonDialog = new CommonDialog();
                    mediator_ = commonDialog.getMediator();
                    addObject(commonDialog);
                    // A single dismiss button, also reachable through the back button, so any
                    // result just closes the notice.
                    mediator_.setupDialog(
                        CommonDialog.Small,
                        messageManager.getMessage(EResourceMessage.START_AUTO, 576),
                        false,
                        false,
                        messageManager.getMessage(EResourceMessage.START_AUTO, 0)
                    );
                    mediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
                    mediator_.setTextBoxEmptyValid(0, false);
                    mediator_.setToneDown(true);
                    mediator_.setBackButton(0);
                    step_ = eStep.Error;
                }
                break;
            case eStep.Error:
                if (!mediator_.resultFix) {
                    break;
                }
                // Resets the edit text to the stored nickname and rebuilds the edit dialog on the
                // next frame.
                name_ = playerData_.playerRef.nickname_;
                step_ = eStep.DialogInit;
                break;
            case eStep.End:
                // Every path ends here, so the object is always removed once the flow finishes.
                requestDead();
                break;
        }
    }
}
