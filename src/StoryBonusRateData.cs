/**
 *	ストーリーボーナスレートデータ.
 */


public class StoryBonusRateData
{
	/** ボーナスレート特別ボーナス情報. */
	public INetReqMypages_getAsyncMypageData.SStoryBonus bonus;
	/** ボーナスレート通常ボーナス倍率情報. */
	public INetReqMypages_getAsyncMypageData.CQuestBonusRate rate;
}
