/*
 * Runs a per-frame step machine for a friend invitation started from a web view. The constructor's
 * result code picks the first step: wait for the SNS flow, wait for the Mobage flow, or end at
 * once. Each wait polls the matching invitation singleton's isEnd flag and then releases it. When
 * the Mobage flow returns an invite list, StartRequest sends an invite request while a loading
 * indicator is shown. On success a one-button dialog appears, and the object requests its own
 * death once that dialog has a result.
 */
using System.Collections.Generic;

public class objectFriendInvite : BaseObject
{
	private enum eStep
	{
		SNSWait = 0,
		MobageWait,
		MobageInviteWait,
		MobageDialogWait,
		End
	}

	private GameManager.WebViewMessageResult webViewMessageCode_;

	private objectFriendInvite.eStep step_;

	private CommonDialog.Mediator dialog_;

	private INetReqHomes_reqMobageInvite mobage;

	public objectFriendInvite(GameManager.WebViewMessageResult webViewMessageCode)
	{
		this.webViewMessageCode_ = webViewMessageCode;
	}

	public override void initialize()
	{
		base.initialize();
		// Any result code other than SNS or MobageInvite requests death here and goes straight to
		// End, so update has nothing left to do.
		switch (this.webViewMessageCode_)
		{
		case GameManager.WebViewMessageResult.SNS:
			this.step_ = objectFriendInvite.eStep.SNSWait;
			break;
		case GameManager.WebViewMessageResult.MobageInvite:
			this.step_ = objectFriendInvite.eStep.MobageWait;
			break;
		default:
			base.requestDead();
			this.step_ = objectFriendInvite.eStep.End;
			break;
		}
	}

	public override void update()
	{
		base.update();
		switch (this.step_)
		{
		case objectFriendInvite.eStep.SNSWait:
			if (!invitationSNS.instance.isEnd)
			{
				break;
			}
			invitationSNS.instance.Release();
			base.requestDead();
			this.step_ = objectFriendInvite.eStep.End;
			break;
		case objectFriendInvite.eStep.MobageWait:
			if (!invitationMobage.instance.isEnd)
			{
				break;
			}
			// A null invite list means no request is made; the flow is released and the object
			// ends.
			if (invitationMobage.instance.invite == null)
			{
				invitationMobage.instance.Release();
				base.requestDead();
				this.step_ = objectFriendInvite.eStep.End;
				break;
			}
			// StartRequest reads the invite list before the singleton is released. It must also
			// run before the MobageInviteWait step, because that step polls the mobage field it
			// creates.
			this.StartRequest(invitationMobage.instance.invite);
			invitationMobage.instance.Release();
			GameManager.getScreenResident().getIndicator().setDisp(true);
			this.step_ = objectFriendInvite.eStep.MobageInviteWait;
			break;
		case objectFriendInvite.eStep.MobageInviteWait:
			if (!this.mobage.isEnd())
			{
				break;
			}
			GameManager.getScreenResident().getIndicator().setDisp(false);
			// The indicator is hidden whatever the outcome. On error or cancel the object ends
			// without showing the dialog.
			if (this.mobage.isError() || this.mobage.isCanceled())
			{
				base.requestDead();
				this.step_ = objectFriendInvite.eStep.End;
				break;
			}
			this.getMobageInviteDialog();
			this.step_ = objectFriendInvite.eStep.MobageDialogWait;
			break;
		case objectFriendInvite.eStep.MobageDialogWait:
			// The object stays in this step until the dialog reports a fixed result.
			if (!this.dialog_.resultFix)
			{
				break;
			}
			base.requestDead();
			this.step_ = objectFriendInvite.eStep.End;
			break;
		}
	}

	private void getMobageInviteDialog()
	{
		string message = this.GetMessage(mypageMessage.ELabels.FRIEND_MOBAGE_INVITE);
		CommonDialog commonDialog = new CommonDialog();
		this.dialog_ = commonDialog.getMediator();
		this.addObject(commonDialog, string.Empty);
		// OK is the only button, at index 0; the colour and back-button calls below use that same
		// index.
		this.dialog_.setupDialog(CommonDialog.Midium, message, false, false, new string[]
		{
			this.GetMessage(mypageMessage.ELabels.OK_BUTTON)
		});
		this.dialog_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
		this.dialog_.setToneDown(true);
		this.dialog_.setBackButton(0);
	}

	private string GetMessage(mypageMessage.ELabels label)
	{
		return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)label);
	}

	public void StartRequest(List<string> userIds)
	{
		List<ulong> list = new List<ulong>();
		// Each id string is converted to a ulong and added in input order, then the whole list
		// goes into one invite request.
		foreach (string current in userIds)
		{
			ulong item;
			if (!ulong.TryParse(current, out item))
			{
			}
			list.Add(item);
		}
		this.mobage = new INetReqHomes_reqMobageInvite(list);
	}
}
