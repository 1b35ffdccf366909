/*
 * Keeps a list of quest bonus entries and drives them every frame from one shared rotation timer.
 * addBonusData builds and initialises an entry and seeds it with the current timer value. update
 * advances that timer by the frame delta, wraps it once it passes 1.5 seconds, then updates each
 * entry.
 */
using System.Collections.Generic;
public class objectQuestCommon : Base2DObject
{
	private List<questBonusData> m_bonusDataList = new List<questBonusData>();
	private float m_changeTextTimer;
	public questBonusData addBonusData(UILabel labelName, UILabel labelTime, UnityEngine.GameObject tagObj, List<INetReqMypages_getAsyncMypageData.SStoryBonus> storyBonus, List<INetReqMypages_getAsyncMypageData.CQuestBonusRate> bonusRateList)
	{
		questBonusData questBonusData = new questBonusData();
		questBonusData.init(labelName, labelTime, tagObj, storyBonus, bonusRateList);
		// Seeding with the shared phase keeps entries added at different moments rotating in step,
		// since every timer grows by the same delta and wraps at the same threshold.
		questBonusData.changeTextTimer = m_changeTextTimer;
		m_bonusDataList.Add(questBonusData);
		return questBonusData;
	}
	public void deleteAllBonusData()
	{
		m_bonusDataList = new List<questBonusData>();
	}
	public void removeBonusData(questBonusData bonusData)
	{
		if (bonusData != null)
		{
			m_bonusDataList.Remove(bonusData);
		}
	}
	public override void initialize()
	{
		base.initialize();
	}
	public override void _initialize()
	{
		base._initialize();
	}
	public override void update()
	{
		base.update();
		m_changeTextTimer += Iphys.getDelta();
		if (m_changeTextTimer > 1.5f)
		{
			m_changeTextTimer = 0f;
		}
		foreach (questBonusData current in m_bonusDataList)
		{
			current.update();
		}
	}
	public override void prepareDraw()
	{
		base.prepareDraw();
	}
	public override void prepareProg()
	{
		base.prepareProg();
	}
	public override bool dead()
	{
		return base.dead();
	}
	public override void release()
	{
		base.release();
	}
}
