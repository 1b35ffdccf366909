/// <summary>
/// The explicit 19 gives RaidResult the value of ArenaResult, the id the raid result's buttons are
/// compared with; Profile follows at 20.
/// </summary>
public enum eButtonUniqueId
{
	None,
	System,
	Common,
	MyPage,
	Home,
	Unit,
	Pub,
	Shop,
	Gacha,
	Friend,
	Battle,
	Event,
	Title,
	Quest,
	Menu,
	Result,
	FriendDetail,
	Tutorial,
	ArenaMenu,
	ArenaResult,
	RaidResult = 19,
	Profile,
	_Max
}
