/*
 * Keeps one countdown timer per profile title, each started from that title's valid_time in init,
 * and looks up the seconds left by title id.
 */
using System.Collections.Generic;

public class profileUserTitleTimer
{
	/// <summary>
	/// 称号情報
	/// </summary>
	private class TimerTable
	{
		public ulong			titleId_;
		public CountDownTimer	validTimer_;
	}
	
	private List<TimerTable>	timerList_		= null;	/// 称号の期限リスト
		
	//-------------------------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="profileData"></param>
	public void init(INetReqMenus_getProfileData profileData)
	{
		// On null input nothing changes, so timerList_ stays null if never set and lookups return
		// 0.
		if (profileData == null || profileData._data.titleList == null)
		{
			return;
		}

		timerList_ = new List<TimerTable>();
		foreach (INetReqMenus_getProfileData.STitle title in profileData._data.titleList)
		{
			TimerTable table = new TimerTable();
			table.titleId_ = title.title_id;
			table.validTimer_ = new CountDownTimer();
			table.validTimer_.startTimer( title.valid_time );
			timerList_.Add(table);
		}
	}

	//-------------------------------------------------------------------------
	/// <summary>
	/// 指定した称号の残り秒数を取得
	/// </summary>
	/// <param name="titleId"></param>
	/// <returns></returns>
	public long getRemainTotalSeconds(ulong titleId)
	{
		if (timerList_ == null)
		{
			return 0;
		}

		foreach (TimerTable timerTable in timerList_)
		{
			// The first entry with a matching id wins; an unknown id gives 0.
			if (titleId == timerTable.titleId_)
			{
				return timerTable.validTimer_.remainTotalSeconds;
			}
		}

		return 0;
	}
}
