/// <summary>
/// アリーナ(喧嘩)の話術士ボイスのキューID. 状況ボイス(13023～)の前に並ぶ開始・終了・勝敗の4つ.
/// </summary>
public enum VOICE
{
	/// <summary>
	/// Each member has an explicit value, so reordering these lines leaves the values unchanged.
	/// </summary>
	VOICE_ARENA_FIGHT_START = 13019,
	VOICE_ARENA_FIGHT_END = 13020,
	VOICE_ARENA_FIGHT_ACE_WIN = 13021,
	VOICE_ARENA_FIGHT_ACE_LOSE = 13022,
}
