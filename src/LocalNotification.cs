/*
 * Schedules and cancels local notifications through LocalNotificationPlugin, with one fixed slot
 * per Type. A static table, indexed by the Type value, holds each slot's id and its ticker, title
 * and body texts taken from system messages. set first cancels the slot's pending notification, so
 * scheduling a type again replaces it instead of adding a second one.
 */
using System;
using UnityEngine;

public class LocalNotification
{
	public enum Type
	{
		stamina = 0,	// スタミナ回復.
		ticket,			// チケット回復.
		instAfter3Days,	// インストール3日後(強くなったかな？).
		loginAfter7Days,	// 最終ログイン.
	}

	private class CData
	{
		// コンストラクタ.
		public CData( int id, string ticker, string title, string text )
		{
			m_id     = id;
			m_ticker = ticker;
			m_title  = title;
			m_text   = text;
		}
		public int    m_id;	// 識別ID.
		public string m_ticker;		// ステータスバーのやつ.
		public string m_title;		// 通知バーの時のタイトル.
		public string m_text;		// その時の本文.
	}

	/// <summary>
	/// Entries must stay in Type order, since the enum value is the index; ids 100 to 103 identify
	/// each slot to the plugin. The texts are fetched during type initialization, before set or
	/// unset first reads the table, so the message manager must be ready by then.
	/// </summary>
	static private CData[] m_tbl = new CData[]{
		new CData(100,
				  GetMessage(systemMessage.ELabels.LOCAL_NOTIFICATION_STAMINA_TICKER),
				  GetMessage(systemMessage.ELabels.LOCAL_NOTIFICATION_TITLE),
				  GetMessage(systemMessage.ELabels.LOCAL_NOTIFICATIN_STAMINA_TEXT)
				  ),
		new CData(101,
				  GetMessage(systemMessage.ELabels.LOCAL_NOTIFICATION_TICKET_TICKER),
				  GetMessage(systemMessage.ELabels.LOCAL_NOTIFICATION_TITLE),
				  GetMessage(systemMessage.ELabels.LOCAL_NOTITICATION_TICKET_TEXT)
				  ),
		new CData(102,
				  GetMessage(systemMessage.ELabels.LOCAL_NOTIFICATION_INSTALL_3DAYS_TICKER),
				  GetMessage(systemMessage.ELabels.LOCAL_NOTIFICATION_TITLE),
				  GetMessage(systemMessage.ELabels.LOCAL_NOTIFICATION_INSTALL_3DAYS_TEXT)
				  ),
		new CData(103,
				  GetMessage(systemMessage.ELabels.LOCAL_NOTIFICATION_LOGIN_7DAYS_TICKER),
				  GetMessage(systemMessage.ELabels.LOCAL_NOTIFICATION_TITLE),
				  GetMessage(systemMessage.ELabels.LOCAL_NOTIFICATION_LOGIN_7DAYS_TEXT)
				  ),
	};


	/// <summary>
	/// 通知セット.
	/// </summary>
	/// <param name="time">現在時間及びUPからの経過時間秒単位ので通知を発行したい残りの時刻.</param>
	/// <param name="type">何の通知か.</param>
	/// <returns>指定時間を超えていたらfalse</returns>
	public static bool set( int time, Type type )
	{
		unset( type );	// セットしない場合はこれでおしまい.
		// Zero or a negative time only cancels, e.g. set(0, Type.ticket) clears slot 101 and
		// returns true.
		if( time <= 0 ) {
			return true;
		}

		LocalNotificationPlugin plugin = new LocalNotificationPlugin();
		if( plugin == null ) {
			return false;
		}

		int index = (int)type;
		// Guards against casts to values outside the declared Type members.
		if( m_tbl.Length <= index ) {
			return false;
		}

		plugin.sendNotification( m_tbl[index].m_id,
								 m_tbl[index].m_ticker,
								 m_tbl[index].m_title,
								 m_tbl[index].m_text,
								 time );
		return true;
	}
	/// <summary>
	///  通知の取り消し.
	/// </summary>
	public static bool unset( Type type )
	{
		LocalNotificationPlugin plugin = new LocalNotificationPlugin();
		if( plugin == null ) {
			return false;
		}

		int index = (int)type;
		if( m_tbl.Length <= index ) {
			return false;
		}
		plugin.cancelNotification( m_tbl[index].m_id );
		return true;
	}

	private static string GetMessage( systemMessage.ELabels label )
	{
		return SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM, (int)label );
	}
}
