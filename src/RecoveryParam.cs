/*
 * Derives a time-based value from a maximum, the seconds per point, and a countdown to full
 * recovery. The current value is the maximum minus the points still owed by the remaining
 * countdown, rounded up.
 */
using System;

/// <summary>
/// 時間で回復する値(スタミナ、アリーナチケット)の現在値を計算する.
/// サーバーの最大値、全回復までの秒数、1回復あたりの秒数から、経過時間に合わせて求める.
/// </summary>
public class RecoveryParam
{
	private long max_;
	private long recoverSeconds_;
	private CountDownTimer maxTimer_ = new CountDownTimer();

	public RecoveryParam()
	{
	}

	// max:最大値 maxTime:全回復までの残り秒 recSec:1回復にかかる秒
	public void start(long max, long maxTime, long recSec)
	{
		max_ = max;
		recoverSeconds_ = recSec;
		maxTimer_.startTimer(maxTime);
	}

	// 全回復済み
	public bool isMax
	{
		get { return maxTimer_.isEnd; }
	}

	// 現在値 = 最大値 - まだ回復していない数
	public long nowParam
	{
		get
		{
			if (isMax || recoverSeconds_ <= 0)
			{
				return max_;
			}
			// The ceiling division counts a partly recovered point as still missing. With 250
			// seconds left, 100 seconds per point and a maximum of 10, lack is (250+99)/100 = 3,
			// so the value is 7.
			long lack = (maxTimer_.remainTotalSeconds + recoverSeconds_ - 1) / recoverSeconds_;
			return Math.Max(0L, max_ - lack);
		}
	}

	// 次の1回復までの残り秒. 全回復済みなら 0.
	public long nextRemainSeconds
	{
		get
		{
			if (isMax || recoverSeconds_ <= 0)
			{
				return 0L;
			}
			long remain = maxTimer_.remainTotalSeconds % recoverSeconds_;
			// With 300 seconds left at 100 per point, 300 % 100 is 0, which means a point just
			// came in, so a full 100 is returned.
			return (remain == 0) ? recoverSeconds_ : remain;
		}
	}
}
