/*
 * Keeps a start and an end countdown for every stage of every story in the quest progress, nested
 * the same way as questsList so callers can index by story type and stage position. init must run
 * before either getter. The getters return the remaining seconds of the matching CountDownTimer,
 * or 0 when an index is at or past the end of its list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


//###########################################################
//! サイドクエストタイマー
//###########################################################
public class questSideTimer
{
	//! ストーリータイマー
	private class TimerTable
	{
		/// <summary>
		/// Started from the stage's countdown_start and countdown_end values.
		/// </summary>
		public CountDownTimer startTimer_ = null;
		public CountDownTimer endTimer_ = null;
	}

	//! タイマー
	private class TimerList
	{
		public List<TimerTable> timerList_ = null;
	}

	private INetReqMypages_getAsyncMypageData.SQuestProgress	questProgress_ = null;
	private List<TimerList>										questTimerList_ = null;


	/**
	 * 初期化処理
	 * @param questProgress 進行状況
	 **/
	public void init( INetReqMypages_getAsyncMypageData.SQuestProgress questProgress )
	{
		questProgress_ = questProgress;

		//--- タイマー作成
		// リスト作成
		questTimerList_ = new List<TimerList>();
		// One TimerList per questsList entry, in the same order, so the index of a story type here
		// matches its index in questsList.
		foreach( INetReqMypages_getAsyncMypageData.SStoryList storyList in questProgress_.questsList )
		{
			TimerList timerList			= new TimerList();

			// アイテムリスト作成
			timerList.timerList_		= new List<TimerTable>();

			foreach( INetReqMypages_getAsyncMypageData.SStory item in storyList.list )
			{
				TimerTable timerTable	= new TimerTable();

				timerTable.startTimer_	= new CountDownTimer();
				timerTable.startTimer_.startTimer( item.countdown_start );

				timerTable.endTimer_	= new CountDownTimer();
				timerTable.endTimer_.startTimer( item.countdown_end );

				timerList.timerList_.Add( timerTable );
			}

			questTimerList_.Add( timerList );
		}
	}

	/**
	 * 開始タイマーの取得
	 * @param questType クエストタイプ
	 * @param index クエスト内でのインデックス
	 **/
	public long getStartTimerRemainTotalSeconds( int questType , int index )
	{
		// An index at or past the end gives 0; for a story with three stages, index 3 returns 0,
		// which objectQuestSelect treats as already started.
		if( questType >= questTimerList_.Count )
		{
			return 0;
		}
		if( index >= questTimerList_[questType].timerList_.Count )
		{
			return 0;
		}
		return questTimerList_[questType].timerList_[index].startTimer_.remainTotalSeconds;
	}

	/**
	 * 終了タイマーの取得
	 * @param questType クエストタイプ
	 * @param index クエスト内でのインデックス
	 **/
	public long getEndTimerRemainTotalSeconds( int questType , int index )
	{
		// Uses the same bounds rule as the start-timer getter.
		if( questType >= questTimerList_.Count )
		{
			return 0;
		}
		if( index >= questTimerList_[questType].timerList_.Count )
		{
			return 0;
		}
		return questTimerList_[questType].timerList_[index].endTimer_.remainTotalSeconds;
	}
}
