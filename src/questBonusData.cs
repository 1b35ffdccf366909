/*
 * Shows a rotating set of active story bonuses on a name label, a time label and a tag object.
 * init stores the widgets and rate table, then assigns the bonus data, which is filtered into the
 * active list, counted and written to the labels. Each update switches the name every 1.5 seconds
 * when more than one bonus is active. It rewrites the time once it moves by over a second, and
 * rebuilds the list when the shown bonus has no time left.
 */
using System.Collections.Generic;
using UnityEngine;
public class questBonusData
{
	public const float CHANGE_TEXT_TIMER = 1.5f;
	private UILabel m_labelName;
	private UILabel m_labelTime;
	private GameObject m_tagObj;
	private System.TimeSpan m_oldTime = System.TimeSpan.Zero;
	private List<INetReqMypages_getAsyncMypageData.SStoryBonus> m_bonusData;
	private List<StoryBonusRateData> m_bonusList;
	private int m_bonusIndex;
	private int m_bonusCount;
	private float m_changeTextTimer;
	private List<INetReqMypages_getAsyncMypageData.CQuestBonusRate> m_bonusRateList;
	public UILabel labelName
	{
		set
		{
			m_labelName = value;
		}
	}
	public UILabel labelTime
	{
		set
		{
			m_labelTime = value;
		}
	}
	public GameObject tagObj
	{
		set
		{
			m_tagObj = value;
		}
	}
	public List<INetReqMypages_getAsyncMypageData.SStoryBonus> bonusData
	{
		set
		{
			m_bonusData = value;
			bonusList = getBonusList(m_bonusData);
		}
	}
	private List<StoryBonusRateData> bonusList
	{
		get
		{
			return m_bonusList;
		}
		set
		{
			m_bonusList = value;
			// A null list counts as zero, so update returns early and initBonusText hides the tag
			// and blanks the labels.
			m_bonusCount = ((m_bonusList != null) ? m_bonusList.Count : 0);
			initBonusText();
		}
	}
	public int bonusCount
	{
		get
		{
			return m_bonusCount;
		}
	}
	public float changeTextTimer
	{
		set
		{
			m_changeTextTimer = value;
		}
	}
	public void update()
	{
		if (m_bonusCount > 1)
		{
			m_changeTextTimer += Iphys.getDelta();
			if (m_changeTextTimer > 1.5f)
			{
				m_changeTextTimer = 0f;
				m_bonusIndex++;
				// Wraps the index, so with three bonuses it goes 0, 1, 2, 0.
				m_bonusIndex %= m_bonusCount;
				// Clearing the last shown time makes the time label be rewritten for the new bonus
				// further down in this same call.
				m_oldTime = System.TimeSpan.Zero;
				if (m_labelName != null)
				{
					m_labelName.text = getBonusName(m_bonusList[m_bonusIndex].bonus);
				}
			}
		}
		if (m_bonusCount <= 0)
		{
			return;
		}
		System.TimeSpan bonusTimeSpan = getBonusTimeSpan(m_bonusList[m_bonusIndex].bonus);
		if (bonusTimeSpan.TotalSeconds > 0.0)
		{
			// With a last shown time of 100 s, a new value of 100.5 s leaves the label alone,
			// while 98.9 s rewrites it.
			if (System.Math.Abs(m_oldTime.TotalSeconds - bonusTimeSpan.TotalSeconds) > 1.0)
			{
				if (m_labelTime != null)
				{
					m_labelTime.text = getBonusTime(bonusTimeSpan);
				}
				m_oldTime = bonusTimeSpan;
			}
		}
		else
		{
			// A bonus with no time left triggers a rebuild, which filters the stored data again,
			// resets the index to 0 and refreshes or hides the labels.
			bonusList = getBonusList(m_bonusData);
		}
	}
	private string getBonusName(INetReqMypages_getAsyncMypageData.SStoryBonus bonusData)
	{
		if (bonusData == null)
		{
			return string.Empty;
		}
		return SystemManager.getMessageManager().getMessageCode(EResourceMessage.QUEST_STORY_BONUS_TYPE_NAME, (ulong)bonusData.bonus_type);
	}
	private System.TimeSpan getBonusTimeSpan(INetReqMypages_getAsyncMypageData.SStoryBonus bonusData)
	{
		System.TimeSpan result = System.TimeSpan.Zero;
		if (bonusData != null)
		{
			// end_time is read as a count of seconds remaining.
			result = System.TimeSpan.FromSeconds((double)bonusData.end_time);
		}
		return result;
	}
	private string getBonusTime(System.TimeSpan time)
	{
		// Uses the largest nonzero unit. 90000 s has Days 1 and gives the day message, and 3700 s
		// gives Hours 1. 45 s falls through to the minute message with 0.
		if (time != System.TimeSpan.Zero)
		{
			if (time.Days > 0)
			{
				return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 171, new object[]
				{
					time.Days
				});
			}
			if (time.Hours > 0)
			{
				return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 172, new object[]
				{
					time.Hours
				});
			}
			if (time.Minutes > 0)
			{
				return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 173, new object[]
				{
					time.Minutes
				});
			}
			if (time.Seconds > 0)
			{
				return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 173, new object[]
				{
					0
				});
			}
		}
		return string.Empty;
	}
	private List<StoryBonusRateData> getBonusList(List<INetReqMypages_getAsyncMypageData.SStoryBonus> bonusDatas)
	{
		if (bonusDatas != null)
		{
			List<StoryBonusRateData> list = new List<StoryBonusRateData>();
			for (int i = 0; i < bonusDatas.Count; i++)
			{
				// A null entry stops the scan, so any entries after it are left out of the list.
				if (bonusDatas[i] == null)
				{
					DebugLog.PrintError("data not found", DebugLog.Category.ALL);
					break;
				}
				// Keeps only bonuses with start_time at or below zero and a positive end_time.
				// Each is paired with the rate of its bonus type, or with null if no rate matches.
				if (bonusDatas[i].start_time <= 0L && bonusDatas[i].end_time > 0L)
				{
					StoryBonusRateData storyBonusRateData = new StoryBonusRateData();
					storyBonusRateData.bonus = bonusDatas[i];
					storyBonusRateData.rate = GetBonusRate((int)storyBonusRateData.bonus.bonus_type);
					list.Add(storyBonusRateData);
				}
			}
			return list;
		}
		return null;
	}
	private void initBonusText()
	{
		// The index restarts at the first bonus, and the last shown time is cleared further down
		// so the next update rewrites the time label.
		m_bonusIndex = 0;
		if (m_bonusCount > 0)
		{
			if (m_labelName != null)
			{
				m_labelName.text = getBonusName(m_bonusList[m_bonusIndex].bonus);
			}
			if (m_labelTime != null)
			{
				m_labelTime.text = getBonusTime(getBonusTimeSpan(m_bonusList[m_bonusIndex].bonus));
			}
			if (m_tagObj != null)
			{
				m_tagObj.SetActive(true);
			}
		}
		else
		{
			if (m_labelName != null)
			{
				m_labelName.text = string.Empty;
			}
			if (m_labelTime != null)
			{
				m_labelTime.text = string.Empty;
			}
			if (m_tagObj != null)
			{
				m_tagObj.SetActive(false);
			}
		}
		m_oldTime = System.TimeSpan.Zero;
	}
	private INetReqMypages_getAsyncMypageData.CQuestBonusRate GetBonusRate(int bonusType)
	{
		if (m_bonusRateList != null)
		{
			foreach (INetReqMypages_getAsyncMypageData.CQuestBonusRate current in m_bonusRateList)
			{
				if (current.type == bonusType)
				{
					return current;
				}
			}
		}
		return null;
	}
	public void init(UILabel labelName, UILabel labelTime, GameObject tagObj, List<INetReqMypages_getAsyncMypageData.SStoryBonus> bonusData, List<INetReqMypages_getAsyncMypageData.CQuestBonusRate> bonusRateList)
	{
		this.labelName = labelName;
		this.labelTime = labelTime;
		this.tagObj = tagObj;
		// The rate list must be stored before bonusData is assigned, because that setter builds
		// the list and looks up rates through it.
		m_bonusRateList = bonusRateList;
		this.bonusData = bonusData;
	}
	/// <summary>
	/// Returns the active bonus with the lowest stamina rate below 1. With rates 0.8 and 0.5 it
	/// returns the 0.5 entry, and it returns null if none qualify.
	/// </summary>
	public StoryBonusRateData getBonusStamina()
	{
		StoryBonusRateData storyBonusRateData = null;
		if (m_bonusList != null)
		{
			foreach (StoryBonusRateData current in m_bonusList)
			{
				if (current.rate != null && current.rate.stamina < 1f && current.bonus.start_time <= 0L && current.bonus.end_time > 0L)
				{
					if (storyBonusRateData != null)
					{
						if (storyBonusRateData.rate != null && storyBonusRateData.rate.stamina > current.rate.stamina)
						{
							storyBonusRateData = current;
						}
					}
					else
					{
						storyBonusRateData = current;
					}
				}
			}
		}
		if (storyBonusRateData != null)
		{
			return storyBonusRateData;
		}
		return null;
	}
	/// <summary>
	/// Works like getBonusStamina but picks the highest fp rate above 1, so 1.5 wins over 1.2.
	/// </summary>
	public StoryBonusRateData getBonusFp()
	{
		StoryBonusRateData storyBonusRateData = null;
		if (m_bonusList != null)
		{
			foreach (StoryBonusRateData current in m_bonusList)
			{
				if (current.rate != null && current.rate.fp > 1f && current.bonus.start_time <= 0L && current.bonus.end_time > 0L)
				{
					if (storyBonusRateData != null)
					{
						if (storyBonusRateData.rate != null && storyBonusRateData.rate.fp < current.rate.fp)
						{
							storyBonusRateData = current;
						}
					}
					else
					{
						storyBonusRateData = current;
					}
				}
			}
		}
		if (storyBonusRateData != null)
		{
			return storyBonusRateData;
		}
		return null;
	}
}
