/// <summary>
/// レイド(猛将)のサーバー値の定義.
/// </summary>
public static class mosyouCmd
{
	public static class PARAM
	{
		// ルームの状態 (INetReqRaids_getRoomList.SRoomList.state)
		public enum BOSS_STATE
		{
			BOSS_FIGHT = 2,		// 討伐(報酬あり: 一覧のプレートから報酬画面へ)
			REWARD = 3,			// 報酬受け取り済み
		}

		// レイドクエストの序列 (SRoomList.quest_no)
		public enum RAID_QUEST_NO
		{
			GOLD = 1,
			SILVER,
			BRONZE,
			COPPER,
		}
	}
}
