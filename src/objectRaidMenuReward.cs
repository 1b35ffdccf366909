/// <summary>
/// Shows a raid room's ranking or reward result through a per-frame state machine driven by update.
/// initialize picks the starting step. With reward_ set it sends a room reward request, whose data
/// is stored globally and forwarded to the my-page screen; otherwise it sends a ranking request
/// whose data becomes RaidResultRankData. A successful request opens a screenRaidResult and waits
/// for it to close, while a failed or canceled one goes straight to the ending. In both cases the
/// shortcut-in animation plays and is awaited before the object requests its own death, matching
/// the shortcut-out sent in initialize.
/// </summary>
public class objectRaidMenuReward : Base2DObject
{
	private ulong roomId_;	//ロビーID
	private bool reward_;	//報酬か？

	private uint screenId_;
	private eStep step_;
	private INetReqRaids_getRoomReward net_;
	private INetReqRaids_getRoomRanking net2_;
	private RaidResultRankData rankData_;
	private bool isKill_;

	public objectRaidMenuReward(ulong roomId, bool reward, bool isKill)
	{
		roomId_ = roomId;
		reward_ = reward;
		rankData_ = null;
		isKill_ = isKill;
	}

	public override void initialize()
	{
		if (reward_) {
			step_ = eStep.RewardNetInit;
		} else {
			step_ = eStep.NetInit;
		}
		
		//ショートカットを出す
		sendMessageScreen(screenMyPage.eReceiveMessage.ShortcutOutAnim);
	}
	
	public override void update()
	{
		switch (step_) {
		case eStep.RewardNetInit:
			GameManager.getScreenResident().getIndicator().setDisp(true);
			net_ = new INetReqRaids_getRoomReward(roomId_);
			step_ = eStep.RewardNet;
			break;

		case eStep.RewardNet:
			if (!net_.isEnd()) break;
			GameManager.getScreenResident().getIndicator().setDisp(false);
			// On error or cancel the result screen is never opened, but the shortcut-in animation
			// still plays.
			if (net_.isError() || net_.isCanceled()) {
				step_ = eStep.EndAnimInit;
			} else {
				GameManager.SetRaidResultDataNet(net_._data);
				// Only positive values are forwarded, so a zero point, rank or defeat count leaves
				// the my-page values unchanged.
				if (net_._data.raid_point > 0) {
					sendMessageScreen(screenMyPage.eReceiveMessage.SetRaidPoint, net_._data.raid_point);
				}
				if (net_._data.raid_rank > 0) {
					sendMessageScreen(screenMyPage.eReceiveMessage.SetRaidRanking, net_._data.raid_rank);
				}
				if (net_._data.defeat_num > 0) {
					sendMessageScreen(screenMyPage.eReceiveMessage.SetRaidDefeatNum, net_._data.defeat_num);
				}
				if (net_._data.raid_quest_data != null) {
					sendMessageScreen(screenMyPage.eReceiveMessage.SetRaidQuestData, net_._data.raid_quest_data);
				}

				step_ = eStep.RunInit;
			}
			break;

		case eStep.NetInit:
			GameManager.getScreenResident().getIndicator().setDisp(true);
			net2_ = new INetReqRaids_getRoomRanking(roomId_);
			step_ = eStep.Net;
			break;

		case eStep.Net:
			if (!net2_.isEnd()) break;
			GameManager.getScreenResident().getIndicator().setDisp(false);
			if (net2_.isError() || net2_.isCanceled()) {
				step_ = eStep.EndAnimInit;
			} else {
				rankData_ = new RaidResultRankData(net2_._data, isKill_);
				step_ = eStep.RunInit;
			}
			break;

		case eStep.RunInit:
			{
				// In the reward branch rankData_ is never set, so it is passed as null.
				BaseScreen s = new screenRaidResult(
					reward_ ? screenRaidResult.eType.Menu_RankReward : screenRaidResult.eType.Menu_Rank,
					rankData_);
				screenId_ = SystemManager.addScreen(ref s, "RaidResult");
				step_ = eStep.Run;
			}
			break;

		case eStep.Run:
			{
				BaseScreen s = SystemManager.getScreen(screenId_, true);
				// The result screen counts as closed when it is missing or dead.
				if (s == null || s.isDead()) step_ = eStep.EndAnimInit;
			}
			break;

		case eStep.EndAnimInit:
			sendMessageScreen(screenMyPage.eReceiveMessage.ShortcutInAnim);
			step_ = eStep.EndAnim;
			break;

		case eStep.EndAnim:
			if (!((bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsShortcutAnimPlaying))) step_ = eStep.EndInit;
			break;
				
		case eStep.EndInit:
			requestDead();
			step_ = eStep.End;
			break;
			
		case eStep.End:
			break;
		}
	}
	
	public override void release()
	{
		// screenId_ stays 0 unless RunInit opened a screen, so release only kills a screen that
		// was actually created.
		if (screenId_ != 0) {
			BaseScreen s = SystemManager.getScreen(screenId_, true);
			if (s != null) s.requestDead();
		}
	}

	private enum eStep
	{
		RewardNetInit = 0,
		RewardNet,
		NetInit,
		Net,
		RunInit,
		Run,
		EndAnimInit,
		EndAnim,
		EndInit,
		End,
	}
}
