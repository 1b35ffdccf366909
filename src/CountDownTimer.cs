using System;

/// <summary>
/// サーバーから受け取った残り秒数を、受け取った時点からの実時間で減らしていくタイマー.
/// startTimer の前と、残りが 0 になった後は remainTotalSeconds が 0、isEnd が true.
/// </summary>
public class CountDownTimer
{
	// 終了時刻(UTC). 未開始は MinValue.
	private DateTime endTime_ = DateTime.MinValue;

	public CountDownTimer()
	{
	}

	// 今から seconds 秒のカウントダウンを始める(0 以下はすぐ終了).
	public void startTimer(long seconds)
	{
		endTime_ = DateTime.UtcNow.AddSeconds(seconds);
	}

	// 残り時間. 終了後は TimeSpan.Zero.
	public TimeSpan remainTime
	{
		get
		{
			if (endTime_ == DateTime.MinValue)
			{
				return TimeSpan.Zero;
			}
			TimeSpan remain = endTime_ - DateTime.UtcNow;
			return (remain > TimeSpan.Zero) ? remain : TimeSpan.Zero;
		}
	}

	// 残りの秒数(端数切り捨て).
	public long remainTotalSeconds
	{
		get { return (long)remainTime.TotalSeconds; }
	}

	public bool isEnd
	{
		get { return remainTotalSeconds <= 0; }
	}
}
