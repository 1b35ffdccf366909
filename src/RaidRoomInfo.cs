/*
 * Holds one room list entry for a banner and starts a countdown from its limit_time when
 * constructed.
 */
using UnityEngine;
using Common;

/// <summary>
/// レイドのバナー表示用情報
/// </summary>
public class RaidRoomInfo
{
	public	INetReqRaids_getRoomList.SRoomList mRoomInfo;
	public	CountDownTimer						mLimitTimer;

	public RaidRoomInfo(INetReqRaids_getRoomList.SRoomList roomList)
	{
		mRoomInfo  = roomList;
		mLimitTimer = new CountDownTimer();
		mLimitTimer.startTimer((long)mRoomInfo.limit_time);
	}
}
