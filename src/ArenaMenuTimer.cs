/*
 * Holds five countdown timers, all started from one arena event record, and returns how much time
 * each has left for the arena menu. Call initialize first. Until it gets a non-null event, every
 * getter returns zero, TimeSpan.Zero or the conversion of timestamp 0, and reads no timer.
 */
using System;

public class ArenaMenuTimer
{
	/// <summary>
	/// Null until initialize receives an event; every getter checks it before touching a timer.
	/// </summary>
	INetReqHomes_getHomeData.SArenaEvent mArenaEvent;

	/// <summary>
	/// One timer for each event field; initialize starts each one from the matching value.
	/// </summary>
	CountDownTimer mRankingStartTimer = new CountDownTimer();
	CountDownTimer mRankingEndTimer = new CountDownTimer();
	CountDownTimer mRankingBattleIntervalTimer = new CountDownTimer();
	CountDownTimer mRankingLimitedBonusStartTimer = new CountDownTimer();
	CountDownTimer mRankingLimitedBonusEndTimer = new CountDownTimer();

	public ArenaMenuTimer()
	{
	}

	public void initialize(INetReqHomes_getHomeData.SArenaEvent arenaEvent)
	{
		mArenaEvent = arenaEvent;
		// A null event leaves the timers unstarted, but the getters never read them while the
		// event is null.
		if (mArenaEvent == null)
		{
			return;
		}

		mRankingStartTimer.startTimer(mArenaEvent.event_start_time);
		mRankingEndTimer.startTimer(mArenaEvent.event_end_time);
		mRankingBattleIntervalTimer.startTimer(mArenaEvent.battle_interval);
		mRankingLimitedBonusStartTimer.startTimer(mArenaEvent.limited_bonus_start_time);
		mRankingLimitedBonusEndTimer.startTimer(mArenaEvent.limited_bonus_end_time);
	}

	public long getRankingStartRemainTotalSeconds()
	{
		if (mArenaEvent == null)
		{
			return 0;
		}
		return mRankingStartTimer.remainTotalSeconds;
	}

	public long getRankingEndRemainTotalSeconds()
	{
		if (mArenaEvent == null)
		{
			return 0;
		}
		return mRankingEndTimer.remainTotalSeconds;
	}

	public TimeSpan getRankingEndRemainTime()
	{
		if (mArenaEvent == null)
		{
			return TimeSpan.Zero;
		}
		return mRankingEndTimer.remainTime;
	}

	/// <summary>
	/// Unlike the other getters, this reads event_end_at straight from the event instead of a
	/// timer, so it returns a fixed moment.
	/// </summary>
	public DateTime getRankingEndDrawTime()
	{
		if (mArenaEvent == null)
		{
			return Utility.dateTimeFromUnixTimeStamp(0);
		}
		return Utility.dateTimeFromUnixTimeStamp(mArenaEvent.event_end_at);
	}

	// 次のアリーナ戦までの秒数
	public long GetRankingBattleIntervalRemainTotalSeconds()
	{
		if (mArenaEvent == null)
		{
			return 0;
		}
		return mRankingBattleIntervalTimer.remainTotalSeconds;
	}

	// 活性化度ボーナスの開始までの秒数
	public long GetRankingLimitedBonusStartRemainTotalSeconds()
	{
		if (mArenaEvent == null)
		{
			return 0;
		}
		return mRankingLimitedBonusStartTimer.remainTotalSeconds;
	}

	// 活性化度ボーナスの終了までの秒数
	public long GetRankingLimitedBonusEndRemainTotalSeconds()
	{
		if (mArenaEvent == null)
		{
			return 0;
		}
		return mRankingLimitedBonusEndTimer.remainTotalSeconds;
	}

	// 活性化度ボーナスの終了までの時間
	public TimeSpan GetRankingLimitedBonusEndRemainTime()
	{
		if (mArenaEvent == null)
		{
			return TimeSpan.Zero;
		}
		return mRankingLimitedBonusEndTimer.remainTime;
	}
}
