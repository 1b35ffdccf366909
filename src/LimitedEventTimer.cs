/*
 * Keeps countdown timers for a set of event story entries and for individual quest retries, all
 * built from one quest-progress record. Init must run before any other member, since it creates
 * every list and the dictionary. It walks the progress quests in order and adds an expiry timer, a
 * pre-start timer, a key-open timer and the story id for each entry, so all four lists share the
 * same index for the same entry. Retry timers are kept separately in a dictionary keyed by quest
 * id. Remove deletes one index from all four lists together so they stay aligned.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using System;

public class LimitedEventTimer
{
    /// <summary>
    /// Index i of this list, StartTimerList_, KeyOpenTimerList_ and StoryIdList_ all describe the
    /// i-th quest entry taken from Init.
    /// </summary>
    private List<CountDownTimer> LimitedTimerList_;
    private List<CountDownTimer> StartTimerList_;
    private List<CountDownTimer> KeyOpenTimerList_;

    private List<UInt64> StoryIdList_;

    private Dictionary<UInt64, CountDownTimer> MissionTimerList_;

    private INetReqMypages_getAsyncMypageData.SEventQuestProgress questProgress_;

    public LimitedEventTimer()
    {

    }

    public void Init(INetReqMypages_getAsyncMypageData.SEventQuestProgress questProgress)
    {
        questProgress_ = questProgress;

        LimitedTimerList_ = new List<CountDownTimer>();
        StartTimerList_ = new List<CountDownTimer>();
        KeyOpenTimerList_ = new List<CountDownTimer>();
        MissionTimerList_ = new Dictionary<UInt64, CountDownTimer>();

        StoryIdList_ = new List<UInt64>();

        // Calling Init again replaces every list and the dictionary, so timers from an earlier
        // call are dropped.
        foreach (var quest in questProgress_.quests)
        {
            //ストーリータイマー
            var cdt = new CountDownTimer();
            cdt.startTimer(quest.valid_time);
            LimitedTimerList_.Add(cdt);

            StoryIdList_.Add(quest.story_id);

            cdt = new CountDownTimer();
            cdt.startTimer(quest.countdown_start);
            StartTimerList_.Add(cdt);

            cdt = new CountDownTimer();
            cdt.startTimer(quest.key_open_time);
            KeyOpenTimerList_.Add(cdt);

            //クエストトライタイマー
            foreach (var qd in quest.quest_data)
            {
                // Only quests whose countdown_try is above zero get a retry timer; a quest id
                // seen twice throws from Dictionary.Add.
                if (qd.countdown_try <= 0)
                    continue;
                cdt = new CountDownTimer();
                cdt.startTimer(qd.countdown_try);
                MissionTimerList_.Add(qd.quest_id, cdt);
            }
        }
    }



    /// <summary>
    /// 開催前カウントダウンの残り秒間を取得する
    /// </summary>
    public Int64 StartRemainTotalSeconds(int listId)
    {
        // An index at or past the end gives 0 seconds left, and the matching IsEnd getters report
        // true for the same case.
        if (listId >= StartTimerList_.Count)
            return 0;
        return StartTimerList_[listId].remainTotalSeconds;
    }

    public TimeSpan StartRemainTime(int listId)
    {
        if (listId >= StartTimerList_.Count)
            return TimeSpan.Zero;
        return StartTimerList_[listId].remainTime;
    }

    public bool StartIsEnd(int listId)
    {
        if (listId >= StartTimerList_.Count)
            return true;
        return StartTimerList_[listId].isEnd;
    }


    /// <summary>
    /// ストーリー配信終了の残り時間を取得する
    /// </summary>
    public Int64 LimitedTotalSeconds(int listId)
    {
        if (listId >= LimitedTimerList_.Count)
            return 0;
        return LimitedTimerList_[listId].remainTotalSeconds;
    }

    public TimeSpan LimitedRemainTime(int listId)
    {
        if (listId >= LimitedTimerList_.Count)
            return TimeSpan.Zero;
        return LimitedTimerList_[listId].remainTime;
    }


    public bool LimitedIsEnd(int listId)
    {
        if (listId >= LimitedTimerList_.Count)
            return true;
        return LimitedTimerList_[listId].isEnd;
    }



    /// <summary>
    /// タイマーの削除
    /// </summary>
    public void Remove(int listId)
    {
        // Checks only against LimitedTimerList_; the other three lists have the same length as
        // long as every removal goes through here.
        if (listId >= LimitedTimerList_.Count)
            return;
        LimitedTimerList_.Remove(LimitedTimerList_[listId]);
        StartTimerList_.Remove(StartTimerList_[listId]);
        KeyOpenTimerList_.Remove(KeyOpenTimerList_[listId]);

        // Later entries shift down by one, so after Remove(2) the entry that was at index 3 is at
        // index 2. Retry timers are keyed by quest id and stay as they are.
        StoryIdList_.RemoveAt(listId);
    }


    public void LimitedTimerStart(int listId, Int64 timeSecond)
    {
        // Restarts the expiry timer with a new duration. There is no range check here, so listId
        // must be below the count.
        LimitedTimerList_[listId].startTimer(timeSecond);
    }


    /// <summary>
    /// キーオープン残り時間を取得する
    /// </summary>
    public Int64 KeyOpenTotalSeconds(int listId)
    {
        if (listId >= KeyOpenTimerList_.Count)
            return 0;
        return KeyOpenTimerList_[listId].remainTotalSeconds;
    }

    public void KeyOpenTimerStart(int listId, long timeSecond)
    {
        KeyOpenTimerList_[listId].startTimer(timeSecond);
    }

    public TimeSpan KeyOpenRemainTime(int listId)
    {
        if (listId >= KeyOpenTimerList_.Count)
            return TimeSpan.Zero;
        return KeyOpenTimerList_[listId].remainTime;
    }


    /// <summary>
    /// ミッションのトライ時間の経過を判定する
    /// </summary>
    /// <param name="key">ミッションID</param>
    public bool MissionTryTimer_IsEnd(UInt64 key)
    {
        CountDownTimer cdt;
        // A quest id with no retry timer, such as one whose countdown_try was zero or less,
        // reports true.
        if (MissionTimerList_.TryGetValue(key, out cdt) == false)
        {
            return true;
        }
        return cdt.isEnd;
    }


    public CountDownTimer GetStoryTimer(UInt64 storyId)
    {
        // Linear search in which the first matching story id wins. It returns null when no entry
        // matches, including after that entry was removed.
        for (int i = 0; i < StoryIdList_.Count; ++i)
        {
            if (StoryIdList_[i] == storyId)
            {
                return LimitedTimerList_[i];
            }
        }

        return null;
    }
}
