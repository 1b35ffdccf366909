/// <summary>
/// The explicit 19 matches the value RaidResult would get anyway after ArenaResult at 18, so any
/// member inserted above it would leave two members sharing the value 19.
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
