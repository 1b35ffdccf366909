/*
 * Opens a player-invite dialog through a lazily created single instance and records the outcome so
 * callers can poll it. OpenPlayerInviter formats the invite message with GameManager.inviteCode,
 * calls GameManager.StopNormalSe, clears isEnd and passes InviteSent and CloseRequest to
 * MobageService as callbacks. InviteSent stores the list it receives in invite, and CloseRequest
 * sets isEnd again. Callers poll isEnd and then read invite.
 */
using System;
using System.Collections.Generic;

public sealed class invitationMobage
{
	public enum Result
	{
		Success,
		ErrorTimeout,
		ErrorRequest,
	}

	private const float		TIMEOUT_SECOND = 30.0f;

	private	static invitationMobage	instance_ = null;

	DateTime	timeOutTime_;
	Result		result_;
	bool		isEnd_;
    INetReqHomes_reqMobageInvite.SResponce flag;

    INetReqMypages_getSyncMypageData netSyncReq_;

	private List<string>    inviteSentUserIds;

	private	List<string>	invite_ = null;

	/// <summary>
	/// Starts idle: isEnd is true and result is Success until an inviter is opened.
	/// </summary>
	private invitationMobage()
	{
		this.isEnd_		= true;
		this.result_	= Result.Success;
	}

	public static invitationMobage instance
	{
		get
		{
			if( invitationMobage.instance_ == null )
			{
				invitationMobage.instance_ = new invitationMobage();
			}
			
			return invitationMobage.instance_;
		}
	}
	
	public void Release()
	{
		// Clears the static slot only when it still holds this object, so releasing a stale
		// instance leaves a newer one in place.
		if( invitationMobage.instance_ == this )
		{
			invitationMobage.instance_ = null;
		}
	}
	
	public bool isEnd
	{
		get
		{
			return this.isEnd_;
		}
	}
	
	public Result result
	{
		get
		{
			return this.result_;
		}
	}

	//　モバゲー招待
	public void OpenPlayerInviter()
	{
		isEnd_ = false;

		string mobagePromoCode = GameManager.inviteCode;

		string promoMessage = this.GetMessage( mypageMessage.ELabels.FRIEND_MOBAGE_MESSAGE, mobagePromoCode );

		UnityEngine.Debug.Log("OpenPlayerInviter: " + promoMessage);

		string customInviteTitle = null;

		GameManager.StopNormalSe();

		MobageService.openPlayerInviter(promoMessage, customInviteTitle, this.InviteSent, this.CloseRequest);
	}

	private void OnSuccess()
	{
		this.isEnd_		= true;
		this.result_	= Result.Success;
	}

	private void CloseRequest()
	{
		isEnd_ = true;
	}

	//　招待結果取得
	public List<string> invite 
	{
		get
		{
			return invite_;
		}
	}						

	//　招待結果を受け取る
	void InviteSent(List<string> invite)
	{
		// Replaces any earlier list, which stays null until the dialog reports a send.
		invite_ = invite;
	}

	private string GetMessage( mypageMessage.ELabels label )
	{
		return SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, (int)label );
	}

	private string GetMessage( mypageMessage.ELabels label, params string [] msg )
	{
		return SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, (int)label, msg );
	}
}
