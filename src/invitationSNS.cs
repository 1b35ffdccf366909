/*
 * Posts an invite message to LINE, Twitter, Facebook or mail through PostMessageSNS and tracks one
 * request at a time through a lazily created single instance. Each post method runs only while
 * idle and substitutes a resource text when the message or title is null. It then inserts the
 * invite code at {0} with string.Format, and a successful hand-off starts a one-second timer. The
 * OnSuccess callback ends the request with Success; if it does not arrive, the first read of isEnd
 * after the deadline ends the request with ErrorTimeout. Callers poll isEnd, then read result.
 */
using System;

public sealed class invitationSNS
{
	private const float		TIMEOUT_SECOND = 1.0f;

	private	static invitationSNS	instance_ = null;

	private enum	PostType
	{
		Line,
		Twitter,
		Facebook,
        Mail
	}

	public enum Result
	{
		Success,
		ErrorTimeout,
		ErrorRequest,
	}

	DateTime	timeOutTime_;
	Result		result_;
	bool		isEnd_;

	private invitationSNS()
	{
		// A new object has isEnd_ false, so the constructor always marks it idle with Success
		// before any post.
		if( this.isEnd_ == false )
		{
			this.isEnd_ = true;
			this.result_ = Result.Success;
		}
	}

	public static invitationSNS instance
	{
		get
		{
			if( invitationSNS.instance_ == null )
			{
				invitationSNS.instance_ = new invitationSNS();
			}
			
			return invitationSNS.instance_;
		}
	}
	
	public void Release()
	{
		if( invitationSNS.instance_ == this )
		{
			invitationSNS.instance_ = null;
		}
	}
	
	public bool isEnd
	{
		get
		{
			// The timeout is applied only here, so result becomes ErrorTimeout only when isEnd is
			// read after the deadline.
			if( this.isEnd_ == false && DateTime.UtcNow >= this.timeOutTime_ )
			{
				this.result_ = Result.ErrorTimeout;
				this.isEnd_ = true;
			}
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
	
	public bool PostMessage2LINE( string message )
	{
		// This reads the field, not isEnd, so a request past its deadline still blocks a new post
		// until isEnd has been read.
		if( this.isEnd_ == true )
		{
            if (message == null)
            {
                message = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.FRIEND_SNS_LINE_MESSAGE);
            }

			// 招待コード入り
			message = string.Format( message, GetInviteCode( PostType.Line ) );

			if( PostMessageSNS.PostMessage2LINE( message, GameManager.getSnsAppPageUrl( "line" ), OnSuccess ) == true )
			{
				this.StartRequest();
				return true;
			}
		}
		
		// This line is reached both when a post is already running and when PostMessageSNS refuses
		// the post; in both cases the caller gets false and result reads ErrorRequest.
		this.result_ = Result.ErrorRequest;
		return false;
	}

	public bool PostMessage2Twitter( string message )
	{
		if( this.isEnd_ == true )
		{
            if (message == null)
            {
                message = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.FRIEND_SNS_TWITTER_MESSAGE);
            }

			// 招待コード入り
			message = string.Format( message, GetInviteCode( PostType.Twitter ) );

			if( PostMessageSNS.PostMessage2Twitter( message, GameManager.getSnsAppPageUrl( "twitter" ), OnSuccess ) == true )
			{
				this.StartRequest();
				return true;
			}
		}
		
		this.result_ = Result.ErrorRequest;
		return false;
	}

	public bool PostMessage2Facebook( string title, string message )
	{
		if( this.isEnd_ == true )
		{
            if (title == null)
            {
                title = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.FRIEND_SNS_FACEBOOK_TITLE);
            }
            if (message == null)
            {
                message = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.FRIEND_SNS_FACEBOOK_MESSAGE);
            }

			// 招待コード入り
			message = string.Format( message, GetInviteCode( PostType.Facebook ) );

			if( PostMessageSNS.PostMessage2Facebook( title, message, GameManager.getSnsAppPageUrl( "facebook" ), GameManager.facebookAppId, OnSuccess ) == true )
			{
				this.StartRequest();
				return true;
			}
		}

		this.result_ = Result.ErrorRequest;
		return false;
	}

	public bool PostMessage2Mail( string title, string message )
	{
		if( this.isEnd_ == true )
		{
            if (title == null)
            {
                title = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.FRIEND_SNS_MAIL_TITLE);
            }
            if (message == null)
            {
                message = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.FRIEND_SNS_MAIL_MESSAGE);
            }

			// 招待コード入り
			message = string.Format( message, GetInviteCode( PostType.Mail ) );

			if( PostMessageSNS.PostMessage2Mail( title, message, GameManager.getSnsAppPageUrl( "mail" ), OnSuccess ) == true )
			{
				this.StartRequest();
				return true;
			}
		}
		
		this.result_ = Result.ErrorRequest;
		return false;
	}

	private void OnSuccess()
	{
		this.isEnd_		= true;
		this.result_	= Result.Success;
	}
	
	private void StartRequest()
	{
		this.isEnd_ = false;
		// The deadline is TIMEOUT_SECOND, one second, from now in UTC, which matches the UtcNow
		// comparison in isEnd.
		this.timeOutTime_ = DateTime.UtcNow.AddSeconds( TIMEOUT_SECOND );
	}

	private string GetInviteCode( PostType type )
	{
		// The post type is not used, so every network gets the same code.
		return GameManager.inviteCode;
	}
}
