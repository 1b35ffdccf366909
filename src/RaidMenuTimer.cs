/*
 * Keeps countdown timers for a raid event so the menu can ask whether the event or a boss is live
 * and how much time remains. initialize must run first: it starts timers for event start and end,
 * plus per quest id a banner limit timer and, only for rare-boss quests, boss start and end
 * timers. Every query checks mRaidEvent first and returns false, zero, TimeSpan.Zero or the
 * converted timestamp 0 when there is no event. An unknown quest id also yields zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

/// <summary>
/// メニュー内で使用するタイマー系のデータ管理
/// </summary>
public class RaidMenuTimer
{
	/// <summary>
	/// イベント情報
	/// </summary>
	private INetReqHomes_getHomeData.SRaidEvent				mRaidEvent;

	/// <summary>
	/// イベント開始タイマー
	/// </summary>
	private CountDownTimer	mEventStartTimer;
	/// <summary>
	/// イベント終了タイマー
	/// </summary>
	private CountDownTimer	mEventEndTimer;
	/// <summary>
	/// サバクジラ出現開始タイマー
	/// </summary>
	private Dictionary<UInt64, CountDownTimer>	mBossStartTimerList;
	/// <summary>
	/// サバクジラ消滅タイマー
	/// </summary>
	private Dictionary<UInt64, CountDownTimer>	mBossEndTimerList;
	/// <summary>
	/// バナー表示限界タイマー
	/// </summary>
	private Dictionary<UInt64, CountDownTimer>	mBannerLimitTimerList;


	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="raidEvent"></param>
	public void initialize(INetReqHomes_getHomeData.SRaidEvent raidEvent)
	{
		// Stored before the null check, so a later initialize(null) makes every query fall back to
		// its default even though timers from an earlier event remain.
		mRaidEvent = raidEvent;

		if (mRaidEvent == null)
		{
			return;
		}

		mEventStartTimer = new CountDownTimer();
		mEventStartTimer.startTimer(mRaidEvent.event_start_time);

		mEventEndTimer = new CountDownTimer();
		mEventEndTimer.startTimer(mRaidEvent.event_end_time);
		
		mBossStartTimerList = new Dictionary<ulong, CountDownTimer>();
		mBossEndTimerList = new Dictionary<ulong, CountDownTimer>();
		mBannerLimitTimerList = new Dictionary<ulong, CountDownTimer>();
		
		// With no quest data the three dictionaries stay empty, so per-quest queries return zero
		// and isBoss returns false.
		if (mRaidEvent.raid_quest_data != null)
		{
			CountDownTimer	countDownTimer;
			foreach (INetReqHomes_getHomeData.SRaidQuest raidQuest in mRaidEvent.raid_quest_data)
			{
				// バナー表示タイマーは常に持つ
				countDownTimer = new CountDownTimer();
				countDownTimer.startTimer(raidQuest.boss_find_end_time);
				// Dictionary.Add throws if two quests share a quest_id, so quest ids in one event
				// are expected to be distinct.
				mBannerLimitTimerList.Add(raidQuest.room_data.quest_id, countDownTimer);
				
				// レアボスでない場合は表示タイマー不要
				if (raidQuest.rare_boss_flag == 0)
				{
					// Quests with rare_boss_flag 0 get no boss timers, so the boss getters return
					// zero for them and isBoss skips them.
					continue;
				}
				
				countDownTimer = new CountDownTimer();
				countDownTimer.startTimer(raidQuest.rare_boss_start_time);
				mBossStartTimerList.Add(raidQuest.room_data.quest_id, countDownTimer);
				
				countDownTimer = new CountDownTimer();
				countDownTimer.startTimer(raidQuest.rare_boss_end_time);
				mBossEndTimerList.Add(raidQuest.room_data.quest_id, countDownTimer);
			}
		}
	}

	
	/// <summary>
	/// イベント開催中判定
	/// </summary>
	/// <returns></returns>
	public bool isEvent()
	{
		if (mRaidEvent == null)
		{
			return false;
		}
		
		// Live only when the start timer is at zero or below and the end timer is still above
		// zero. For example, start 0 and end 3600 gives true, and end 0 gives false.
		if (mEventStartTimer.remainTotalSeconds > 0)
		{
			return false;
		}
		if (mEventEndTimer.remainTotalSeconds <= 0)
		{
			return false;
		}
		
		return true;
	}


	/// <summary>
	/// イベント終了描画時間取得
	/// </summary>
	/// <returns></returns>
	public DateTime getEventEndDrawTime()
	{
		if (mRaidEvent == null)
		{
			// Uses event_end_at, not the event_end_time the end timer was started with, so the
			// drawn time and the countdown come from different fields.
			return Utility.dateTimeFromUnixTimeStamp(0);
		}
		
		return Utility.dateTimeFromUnixTimeStamp(mRaidEvent.event_end_at);
	}
	
	/// <summary>
	/// イベント終了までの残り時間取得
	/// </summary>
	/// <returns></returns>
	public TimeSpan getEventEndRemainTime()
	{
		if (mRaidEvent == null)
		{
			return TimeSpan.Zero;
		}

		return mEventEndTimer.remainTime;
	}

	/// <summary>
	/// イベント終了までの残り時間(秒)取得
	/// </summary>
	/// <returns></returns>
	public long	getEventEndRemainTotalSeconds()
	{
		if (mRaidEvent == null)
		{
			return 0;
		}

		return mEventEndTimer.remainTotalSeconds;
	}


	/// <summary>
	/// サバクジラ出現中判定
	/// </summary>
	/// <returns></returns>
	public bool isBoss()
	{
		if (mRaidEvent == null)
		{
			return false;
		}
		
		if (mRaidEvent.raid_quest_data != null)
		{
			CountDownTimer	StartTimer;
			CountDownTimer	EndTimer;
			// Walks the event's quest list rather than the dictionaries and stops at the first
			// quest whose boss window is open. For example, start remaining 0 and end remaining
			// 120 gives true at once.
			foreach (INetReqHomes_getHomeData.SRaidQuest raidQuest in mRaidEvent.raid_quest_data)
			{
				// タイマー取得
				if (!mBossStartTimerList.TryGetValue(raidQuest.room_data.quest_id , out StartTimer))
				{
					continue;
				}
				if (!mBossEndTimerList.TryGetValue(raidQuest.room_data.quest_id , out EndTimer))
				{
					continue;
				}
				
				if (StartTimer.remainTotalSeconds <= 0 && EndTimer.remainTotalSeconds > 0)
				{
					// 開始時間は過ぎている
					// 消えるまで時間がある
					return true;
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// サバクジラ出現開始までの残り時間取得
	/// </summary>
	/// <param name="questId"></param>
	/// <returns></returns>
	public TimeSpan getBossStartRemainTime(UInt64 questId)
	{
		if (mRaidEvent == null)
		{
			return TimeSpan.Zero;
		}
		
		// タイマー取得
		CountDownTimer	countDownTimer;
		// A quest id without a boss timer (non-rare or unknown) gives TimeSpan.Zero, the same as
		// an elapsed timer, so callers cannot tell the two apart.
		if (!mBossStartTimerList.TryGetValue(questId, out countDownTimer))
		{
			return TimeSpan.Zero;
		}
		
		return countDownTimer.remainTime;
	}

	/// <summary>
	/// サバクジラ消滅までの残り時間取得
	/// </summary>
	/// <param name="questId"></param>
	/// <returns></returns>
	public TimeSpan getBossEndRemainTime(UInt64 questId)
	{
		if (mRaidEvent == null)
		{
			return TimeSpan.Zero;
		}
		
		// タイマー取得
		CountDownTimer	countDownTimer;
		if (!mBossEndTimerList.TryGetValue(questId, out countDownTimer))
		{
			return TimeSpan.Zero;
		}
		
		return countDownTimer.remainTime;
	}

	/// <summary>
	/// サバクジラ出現開始までの残り時間(秒)取得
	/// </summary>
	/// <param name="questId"></param>
	/// <returns></returns>
	public long getBossStartRemainTotalSeconds(UInt64 questId)
	{
		if (mRaidEvent == null)
		{
			return 0;
		}
		
		// タイマー取得
		CountDownTimer	countDownTimer;
		if (!mBossStartTimerList.TryGetValue(questId, out countDownTimer))
		{
			return 0;
		}
		
		return countDownTimer.remainTotalSeconds;
	}

	/// <summary>
	/// サバクジラ消滅までの残り時間(秒)取得
	/// </summary>
	/// <param name="questId"></param>
	/// <returns></returns>
	public long getBossEndRemainTotalSeconds(UInt64 questId)
	{
		if (mRaidEvent == null)
		{
			return 0;
		}
		
		// タイマー取得
		CountDownTimer	countDownTimer;
		if (!mBossEndTimerList.TryGetValue(questId, out countDownTimer))
		{
			return 0;
		}
		
		return countDownTimer.remainTotalSeconds;
	}


	/// <summary>
	/// 募集期限までの残り時間(秒)取得
	/// </summary>
	/// <param name="questId"></param>
	/// <returns></returns>
	public long getBannerLimitRemainTotalSeconds(UInt64 questId)
	{
		if (mRaidEvent == null)
		{
			return 0;
		}
		
		// タイマー取得
		CountDownTimer	countDownTimer;
		// Every quest in the event data has a banner timer, so zero here means the timer has run
		// out or the quest id was not in the data.
		if (!mBannerLimitTimerList.TryGetValue(questId, out countDownTimer))
		{
			return 0;
		}
		
		return countDownTimer.remainTotalSeconds;
	}
}
