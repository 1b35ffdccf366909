/*
 * Base type for one network request: the constructor registers it with NetworkManager, request()
 * runs the subclass's OnRequest hook, and responce() passes an OK reply to OnResponce. Callers
 * poll isRequested, isEnd, isCanceled and isError to follow its state. When isResponseOtherThread
 * is true, parsing runs on a worker thread and m_end is set only after it finishes.
 */
using UnityEngine;
using System;
using LitJson;


public class INetBase
{
	public RESPONSE_CALLBACK_ID m_response_callback_id;
	public ResponseHeader m_ret_header;
	protected string m_url = "";
	protected const string serverURL = NetworkManager.URL_BASE;		// 通常のAPIサーバ
	protected const string EventServerURL = "";						// serverURL の後ろに付けるイベント用の振り分け(今は無し)
	private bool m_end = false;
	private bool m_canceled = false;
	private bool m_reqested = false;
	private bool m_responce_failed = false;
	private Action<ResponseHeader, string> m_threadMethod = null;

	private INetBase(){}
	public INetBase( RESPONSE_CALLBACK_ID id, string url )
	{
		DebugLog.CrittercismLeaveBreadcrumb("Net Request \"" + url + "\"");
		m_url = url;

		m_response_callback_id = id;

		NetworkManager.Instance.AddINetLink( this );
	}
	public bool isRequested ()
	{
		return	m_reqested;
	}

	public bool isEnd()
	{
		return	m_end;
	}

	public bool isCanceled()
	{
		return	m_canceled;
	}

	public bool isError()
	{
		// A failed parse always counts as an error; with no header yet the request is not in
		// error, otherwise any status other than RESPONSE_OK is.
		if( m_responce_failed )
		{
			return	true;
		}
		if( m_ret_header == null )
		{
			return	false;
		}
		else
		{
			return ( m_ret_header.status != NETWORK_RESPONSE_ID.RESPONSE_OK );
		}
	}

	public void setCanceled()
	{
		m_canceled = true;
		m_end = true;
	}

	protected virtual bool OnResponce( ResponseHeader header, string dataText ) { return true; }
	protected virtual void OnRequest() {}

	public bool responce( ResponseHeader header, string dataText )
	{
		
		// The header is stored before the OK check so isError can report a failed status; a null
		// or not-OK header returns false and leaves m_end unchanged.
		m_ret_header	= header;

		if( header != null &&
		   header.isResponseOK() )
		{
			bool success;
			if(isResponseOtherThread)
			{
				m_threadMethod = new Action<ResponseHeader, string>(threadResponce);
				// threadEnd runs once the worker finishes, so true here only means parsing has
				// started.
				m_threadMethod.BeginInvoke(header, dataText, threadEnd, null);
				success = true;
			}
			else
			{
				// m_end is set before parsing, so the request is still ended if the exception
				// below is rethrown.
				m_end = true;
				try{
					success =  OnResponce(header, dataText);
					success = true;
				}
				catch(Exception e)
				{
					exceptionLogOutput(e, dataText);
					throw;
				}
			}
			
			return success;
		}
		
		return false;
	}

	private void exceptionLogOutput(Exception e, string dataText)
	{
		DebugLog.CrittercismLeaveBreadcrumb("OnResponce:"+m_url);
		// Splits the body into breadcrumb-sized pieces, at most 50; with a maximum of 100, a
		// 250-character body logs 100, 100 and 50 characters.
		var start = 0;
		var length = dataText.Length;
		for(int i = 0; i < 50; i++)
		{
			string dataAbstract = dataText.Substring(start, Mathf.Min(DebugLog.CRITTERCISM_BREADCRUMB_TEXT_MAX, length));
			DebugLog.CrittercismLeaveBreadcrumb(dataAbstract);
			start += DebugLog.CRITTERCISM_BREADCRUMB_TEXT_MAX;
			length -= DebugLog.CRITTERCISM_BREADCRUMB_TEXT_MAX;
			if(length <= 0)break;
		}

		DebugLog.CrittercismLogHandledException(e);
	}

	/// <summary>
	/// レスポンスを解析する。
	/// レスポンスはマルチスレッド上での解析となるので注意
	/// </summary>
	private void threadResponce(ResponseHeader header, string dataText)
	{
		try
		{
			OnResponce(header, dataText);
		}
		catch(Exception e)
		{
			// The exception cannot be rethrown across threads, so it is recorded for isError and
			// its logging is queued onto the main thread.
			m_responce_failed = true;
			SystemManager.addMainThreadCallback(delegate()
			{
				exceptionLogOutput(e, dataText);
			});
		}
		// Set whether or not parsing threw, so pollers see the end only after OnResponce returns.
		m_end = true;
	}

	private void threadEnd(IAsyncResult result)
	{
		if(m_threadMethod != null)
		{
			m_threadMethod.EndInvoke(result);
			m_threadMethod = null;
		}
	}

	//-------------------------------------------------

	public void request()
	{
		// Publishes this request's cancel setting before OnRequest starts sending.
		NetBaseObject.dialogCancelEnable = isCancelEnable;
		
		OnRequest();
		
		m_reqested	= true;
	}
	
	
	/// <summary>
	/// キャンセルできるかどうか(通信中画面等)
	/// </summary>
	public virtual bool isCancelEnable
	{
		get { return true; }
	}

	//レスポンスは、Unity側から見て直列に行うが、KopiLuaは別スレッドで動作させる事が可能
	public virtual bool isResponseOtherThread
	{
		get { return false; }
	}
}
