/*
 * Tracks tutorial progress as numbered flags plus a list of tutorial quest IDs, both stored in
 * static fields. At the title, TutorialFlagInitialize and TutorialQuestInitialize replace the
 * stored state with what one getFlag response holds; TutorialFlagClear empties it. Screens then
 * query flags with getTutorialFlag and mark finished steps with setTutorialFlag. isFirstPlayClear
 * checks the single flag that ends the first-play sequence, while isTutorialClear requires every
 * flag from FirstPlayStart through Cook.
 */
using System.Collections.Generic;

/// <summary>
/// GameManager : チュートリアルの進み具合.
/// フラグはサーバー(Tutorials/getFlag, setFlag)と同じ番号のビット. タイトルで受け取り、
/// 各画面が済ませた段階を立てる(サーバーへは各画面が INetReqTutorials_setFlag で送る).
/// </summary>
public static partial class GameManager
{
	/// <summary>
	/// チュートリアルのフラグ番号(サーバーのフラグ番号と同じ).
	/// </summary>
	public enum eTutorialFlag
	{
		eTutorialFlag_FirstPlayStart = 1,		// 初回起動シナリオ
		eTutorialFlag_BattleBasic,				// 2:戦闘の基本
		eTutorialFlag_Gacha,					// 3:ガチャ
		eTutorialFlag_UnitFormation,			// 4:パーティ編成
		eTutorialFlag_BattlePracticalEvent,		// 5:実践前シナリオ
		eTutorialFlag_BattlePractical,			// 6:実践
		eTutorialFlag_BattleAfterEvent,			// 7:実践後シナリオ(ここまでが初回プレイ)
		eTutorialFlag_FirstPlayEnd,				// 8:マイページ説明1
		eTutorialFlag_HomeStep2,				// 9
		eTutorialFlag_HomeStep3,				// 10
		eTutorialFlag_PubStep1,					// 11:酒場
		eTutorialFlag_PubStep2,					// 12
		eTutorialFlag_PubStep3,					// 13
		eTutorialFlag_Arena,					// 14:闘技場
		eTutorialFlag_UnitStrength,				// 15:強化
		eTutorialFlag_UnitEvolve,				// 16:進化
		eTutorialFlag_Reserve,					// 17:控え
		eTutorialFlag_Equip,					// 18:装備
		eTutorialFlag_Cook,						// 19:料理
	}

	// フラグ本体.
	static CFlags tutorialFlags_ = new CFlags();

	// チュートリアル用クエストID(サーバーから).
	static List<ulong> tutorialQuestIds_ = new List<ulong>();

	/// <summary>
	/// Both containers are replaced with new empty ones rather than cleared, so any reference held
	/// elsewhere keeps its old contents.
	/// </summary>
	static void TutorialFlagClear()
	{
		tutorialFlags_ = new CFlags();
		tutorialQuestIds_ = new List<ulong>();
	}

	/// <summary>
	/// サーバーから受け取ったフラグを反映する(タイトル).
	/// </summary>
	public static void TutorialFlagInitialize(INetReqTutorials_getFlag req)
	{
		// Flags are reset before the null checks, so a missing or empty response leaves every flag
		// unset instead of keeping old values.
		tutorialFlags_ = new CFlags();
		if (req == null || req._data == null || req._data.tutoFlgs == null) {
			return;
		}
		// Each entry is copied as received: a uint key and a 64-bit long value. A duplicate key
		// overwrites the earlier value.
		foreach (KeyValuePair<uint, long> pair in req._data.tutoFlgs) {
			tutorialFlags_[pair.Key] = pair.Value;
		}
	}

	/// <summary>
	/// チュートリアルで遊ぶクエストのIDを反映する(タイトル).
	/// </summary>
	public static void TutorialQuestInitialize(INetReqTutorials_getFlag req)
	{
		// As with the flags, the old list is dropped first, so a missing response leaves no
		// tutorial quests and getTutorialQuestId returns 0.
		tutorialQuestIds_ = new List<ulong>();
		if (req == null || req._data == null || req._data.qestIDs == null) {
			return;
		}
		tutorialQuestIds_.AddRange(req._data.qestIDs);
	}

	/// <summary>
	/// チュートリアルの index 番目のクエストID. 無ければ 0.
	/// </summary>
	public static ulong getTutorialQuestId(int index)
	{
		// An out-of-range index, including a negative one or any index when the list is empty,
		// gives 0 instead of throwing.
		if (index < 0 || index >= tutorialQuestIds_.Count) {
			return 0;
		}
		return tutorialQuestIds_[index];
	}

	public static bool getTutorialFlag(eTutorialFlag flag)
	{
		// The enum value is used directly as the flag number.
		return tutorialFlags_.getFlag((uint)flag);
	}

	public static void setTutorialFlag(eTutorialFlag flag)
	{
		// Flags are grouped 64 to a key by flag >> 6, so every flag from 1 to 19 falls under key
		// 0. The key is created with 0 before setFlag when no getFlag data supplied it.
		uint dirNo = (uint)flag >> 6;
		if (!tutorialFlags_.ContainsKey(dirNo)) {
			tutorialFlags_.Add(dirNo, 0);
		}
		tutorialFlags_.setFlag((uint)flag);
	}

	/// <summary>
	/// 初回プレイ(実践後のシナリオまで)を終えたか.
	/// </summary>
	public static bool isFirstPlayClear()
	{
		return getTutorialFlag(eTutorialFlag.eTutorialFlag_BattleAfterEvent);
	}

	/// <summary>
	/// チュートリアルを全て終えたか.
	/// </summary>
	public static bool isTutorialClear()
	{
		// Steps through every number from FirstPlayStart (1) to Cook (19). A flag added after Cook
		// must also become the loop's upper bound, or it will not be checked.
		for (eTutorialFlag flag = eTutorialFlag.eTutorialFlag_FirstPlayStart; flag <= eTutorialFlag.eTutorialFlag_Cook; flag++) {
			if (!getTutorialFlag(flag)) {
				return false;
			}
		}
		return true;
	}
}
