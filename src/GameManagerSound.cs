/// <summary>
/// GameManager : サウンド.
/// 種類(eSeType / eBgmType / eJingleType)をキューIDに直して SoundManager へ渡す.
/// キューIDは Adx2CueID と同じく「キューシート番号×1000 + シート内番号」.
/// </summary>
public static partial class GameManager
{
	/// <summary>
	/// A cue ID is sheet number × 1000 plus the position in the sheet. These two bases are where
	/// the built-in sound-effect sheet and the built-in BGM sheet begin.
	/// </summary>
	private const int CUE_BUILT_IN		= (int)EAdx2CueSheetId.BUILT_IN * 1000;
	private const int CUE_BUILT_IN_BGM	= (int)EAdx2CueSheetId.BUILT_IN_BGM * 1000;

	/// <summary>
	/// 効果音の種類. 値は内蔵キューシートのキューID.
	/// イベント用(SeType_EndLoop～SeType_Event_100)はスクリプトの番号順に 100 から並ぶ.
	/// </summary>
	public enum eSeType
	{
		/// <summary>
		/// Members are implicit increments from CUE_BUILT_IN, so each value is the cue ID itself.
		/// Inserting a member in the middle shifts every later cue.
		/// </summary>
		SeType_StartNormal = CUE_BUILT_IN,	// 決定(通常)
		SeType_EndNormal,					// 閉じる(通常)
		SeType_Cancel,						// キャンセル
		SeType_DecisionM,					// 決定(中)
		SeType_DecisionL,					// 決定(大)
		SeType_Coin,
		SeType_GetCoin,
		SeType_GetMaterial,
		SeType_GaugeUp,						// ゲージ上昇(ループ)
		SeType_PowerUp,
		SeType_MakeEquip,
		SeType_MakeItem,
		SeType_Pounce,
		SeType_Spatter,
		SeType_Stamp,
		SeType_PubBustleM,					// 酒場のざわめき(ループ)
		SeType_PubBustleL,

		// イベントスクリプト用(KopiLuaController の番号表の順).
		SeType_EndLoop = CUE_BUILT_IN + 100,
		/// <summary>
		/// Since SeType_EndLoop is CUE_BUILT_IN + 100, SeType_Event_NNN equals CUE_BUILT_IN + 100 +
		/// NNN. For example, SeType_Event_001 is +101.
		/// </summary>
		SeType_Event_001, SeType_Event_002, SeType_Event_003, SeType_Event_004, SeType_Event_005,
		SeType_Event_006, SeType_Event_007, SeType_Event_008, SeType_Event_009, SeType_Event_010,
		SeType_Event_011, SeType_Event_012,
		/// <summary>
		/// This member takes slot 13, so its value is CUE_BUILT_IN + 113. It is the reason no
		/// SeType_Event_013 exists.
		/// </summary>
		SeType_EventEndNormal,				// 13番
		SeType_Event_014, SeType_Event_015,
		SeType_Event_016, SeType_Event_017, SeType_Event_018, SeType_Event_019, SeType_Event_020,
		SeType_Event_021, SeType_Event_022, SeType_Event_023, SeType_Event_024, SeType_Event_025,
		SeType_Event_026, SeType_Event_027, SeType_Event_028, SeType_Event_029, SeType_Event_030,
		SeType_Event_031, SeType_Event_032, SeType_Event_033, SeType_Event_034, SeType_Event_035,
		SeType_Event_036, SeType_Event_037, SeType_Event_038, SeType_Event_039, SeType_Event_040,
		SeType_Event_041, SeType_Event_042, SeType_Event_043, SeType_Event_044, SeType_Event_045,
		SeType_Event_046, SeType_Event_047, SeType_Event_048, SeType_Event_049, SeType_Event_050,
		SeType_Event_051, SeType_Event_052, SeType_Event_053, SeType_Event_054, SeType_Event_055,
		SeType_Event_056, SeType_Event_057, SeType_Event_058, SeType_Event_059, SeType_Event_060,
		SeType_Event_061, SeType_Event_062, SeType_Event_063, SeType_Event_064, SeType_Event_065,
		SeType_Event_066, SeType_Event_067, SeType_Event_068, SeType_Event_069, SeType_Event_070,
		SeType_Event_071, SeType_Event_072, SeType_Event_073, SeType_Event_074, SeType_Event_075,
		SeType_Event_076, SeType_Event_077, SeType_Event_078, SeType_Event_079, SeType_Event_080,
		SeType_Event_081, SeType_Event_082, SeType_Event_083, SeType_Event_084, SeType_Event_085,
		SeType_Event_086, SeType_Event_087, SeType_Event_088, SeType_Event_089, SeType_Event_090,
		SeType_Event_091, SeType_Event_092, SeType_Event_093, SeType_Event_094, SeType_Event_095,
		SeType_Event_096, SeType_Event_097, SeType_Event_098, SeType_Event_099, SeType_Event_100,
	}

	/// <summary>
	/// BGMの種類(KopiLuaController の番号表もこの並び).
	/// </summary>
	public enum eBgmType
	{
		/// <summary>
		/// NONE is -1 so that Start is 0 and every real member's integer indexes bgmCueTable_
		/// directly.
		/// </summary>
		BgmType_NONE = -1,
		BgmType_Start,				// タイトル
		BgmType_Home,
		BgmType_Menu,
		BgmType_Quest,
		BgmType_Arena,
		BgmType_End,
		BgmType_BattleBossLevel0,
		BgmType_BattleBossLevel1,
		BgmType_BattleEnd,
		BgmType_Event01,
		BgmType_Event02,
		BgmType_Event03,
		BgmType_Event04,
		BgmType_Gacha,
	}

	/// <summary>
	/// ジングルの種類.
	/// </summary>
	public enum eJingleType
	{
		/// <summary>
		/// Each value indexes jingleCueTable_, so the order must match that table.
		/// </summary>
		JingleType_Start,			// 出撃
		JingleType_Levelup,
		JingleType_SuccessLevel0,	// 成功(小～大)
		JingleType_SuccessLevel1,
		JingleType_SuccessLevel2,
		JingleType_ArenaWin,
		JingleType_ArenaLose,
	}

	/// <summary>
	/// 固定のボイス番号.
	/// </summary>
	public static class eVoiceType
	{
		public const int Voice_Home_016 = 10016;	// 音量確認用
	}

	/// <summary>
	/// eBgmType → キューID.
	/// </summary>
	static readonly int[] bgmCueTable_ = new int[] {
		CUE_BUILT_IN_BGM + 0,										// Start
		CUE_BUILT_IN_BGM + 1,										// Home
		CUE_BUILT_IN_BGM + 2,										// Menu
		CUE_BUILT_IN_BGM + 3,										// Quest
		(int)Adx2CueID.CueID.CRI_DOWNLOAD_BGM_BGM_ARENA,			// Arena
		CUE_BUILT_IN_BGM + 4,										// End
		(int)Adx2CueID.CueID.CRI_DOWNLOAD_BGM_BGM_BOSS00,			// BattleBossLevel0
		(int)Adx2CueID.CueID.CRI_DOWNLOAD_BGM_BGM_BOSS01,			// BattleBossLevel1
		CUE_BUILT_IN_BGM + 5,										// BattleEnd
		CUE_BUILT_IN_BGM + 6,										// Event01
		CUE_BUILT_IN_BGM + 7,										// Event02
		CUE_BUILT_IN_BGM + 8,										// Event03
		CUE_BUILT_IN_BGM + 9,										// Event04
		CUE_BUILT_IN_BGM + 10,										// Gacha
	};

	/// <summary>
	/// eJingleType → キューID.
	/// </summary>
	static readonly int[] jingleCueTable_ = new int[] {
		CUE_BUILT_IN_BGM + 100,										// Start
		CUE_BUILT_IN_BGM + 101,										// Levelup
		CUE_BUILT_IN_BGM + 102,										// SuccessLevel0
		CUE_BUILT_IN_BGM + 103,										// SuccessLevel1
		CUE_BUILT_IN_BGM + 104,										// SuccessLevel2
		(int)Adx2CueID.CueID.CRI_DOWNLOAD_BGM_JINGLE_KENKA_WIN,	// ArenaWin
		(int)Adx2CueID.CueID.CRI_DOWNLOAD_BGM_JINGLE_KENKA_LOSE,	// ArenaLose
	};

	// 鳴らしているBGM.
	static eBgmType playBgmType_ = eBgmType.BgmType_NONE;

	/// <summary>
	/// Clears the remembered BGM so the first playBgm after initialisation always plays.
	/// </summary>
	static void initializeSound()
	{
		playBgmType_ = eBgmType.BgmType_NONE;
	}

	//--------------------------------------------------
	// BGM.
	//--------------------------------------------------
	/// <summary>
	/// BGMを鳴らす. 同じBGMが鳴っていれば鳴らし直さない.
	/// </summary>
	public static void playBgm(eBgmType type)
	{
		// Passing NONE means stop. It never reaches the table lookup, where -1 would be an invalid
		// index.
		if (type == eBgmType.BgmType_NONE) {
			stopBgm();
			return;
		}
		// Replaying the current BGM is skipped so the track is not restarted from the beginning.
		// clearBgmNo or stopBgm resets this and forces a replay.
		if (type == playBgmType_) {
			return;
		}
		// The type is recorded before the SoundManager check. When no SoundManager exists, a later
		// call with the same type also returns early.
		playBgmType_ = type;
		SoundManager sound = SystemManager.getSoundManager();
		if (sound != null) {
			// The type's integer indexes bgmCueTable_ directly, so only declared members other
			// than NONE are valid here.
			sound.PlayBgm(bgmCueTable_[(int)type], 0.0f, true);
		}
	}

	public static void stopBgm()
	{
		playBgmType_ = eBgmType.BgmType_NONE;
		SoundManager sound = SystemManager.getSoundManager();
		if (sound != null) {
			sound.StopBgm();
		}
	}

	public static eBgmType getPlayBgmType()
	{
		return playBgmType_;
	}

	/// <summary>
	/// 鳴らしているBGMの番号(キューID). 鳴っていなければ -1.
	/// </summary>
	public static int getPlayBgmNo()
	{
		// Without this check, -1 would be used as an array index.
		if (playBgmType_ == eBgmType.BgmType_NONE) {
			return -1;
		}
		// Returns the cue ID, not the enum value. For example, Home returns CUE_BUILT_IN_BGM + 1.
		return bgmCueTable_[(int)playBgmType_];
	}

	public static eBgmType bgmNo2BgmType(int bgmNo)
	{
		// This is a linear reverse lookup of getPlayBgmNo. The table index equals the enum value,
		// so the first matching row gives the type.
		for (int i = 0; i < bgmCueTable_.Length; i++) {
			if (bgmCueTable_[i] == bgmNo) {
				return (eBgmType)i;
			}
		}
		// A cue ID that is in no row, such as an unknown download cue, maps to NONE.
		return eBgmType.BgmType_NONE;
	}

	/// <summary>
	/// 鳴らしているBGMを忘れる(次の playBgm は必ず鳴らし直す).
	/// </summary>
	public static void clearBgmNo()
	{
		playBgmType_ = eBgmType.BgmType_NONE;
	}

	//--------------------------------------------------
	// ジングル.
	//--------------------------------------------------
	public static void playJingle(eJingleType type)
	{
		SoundManager sound = SystemManager.getSoundManager();
		if (sound != null) {
			// The jingle's integer indexes jingleCueTable_, so only declared members are valid.
			sound.PlayJingle(jingleCueTable_[(int)type]);
		}
	}

	//--------------------------------------------------
	// 効果音.
	//--------------------------------------------------
	/// <summary>
	/// 効果音を鳴らしてIDを返す(止めるときに使う). ループ音はループで鳴らす.
	/// </summary>
	public static uint playSe(eSeType type)
	{
		SoundManager sound = SystemManager.getSoundManager();
		if (sound == null) {
			// 0 is the "nothing playing" ID, which stopSe ignores.
			return 0;
		}
		// Only the three sound effects listed in isLoopSe play as loops. Every other sound effect
		// is a one-shot.
		if (isLoopSe(type)) {
			return sound.PlayLoopSe((int)type);
		}
		// The enum value is passed unchanged because it is already the cue ID.
		return sound.PlaySe((int)type);
	}

	/// <summary>
	/// Adding a looping sound effect requires adding it here, or it will play once only.
	/// </summary>
	static bool isLoopSe(eSeType type)
	{
		switch (type) {
		case eSeType.SeType_GaugeUp:
		case eSeType.SeType_PubBustleM:
		case eSeType.SeType_PubBustleL:
			return true;
		}
		return false;
	}

	public static void stopSe(uint id)
	{
		stopSe(id, 0.0f);
	}

	/// <summary>
	/// 効果音(ボイスも)を止める.
	/// </summary>
	public static void stopSe(uint id, float fTime)
	{
		SoundManager sound = SystemManager.getSoundManager();
		// IDs 0 and uint.MaxValue are ignored. 0 is what playSe and playVoice return when no
		// SoundManager exists.
		if (sound == null || id == 0 || id == uint.MaxValue) {
			return;
		}
		// Every ID, looping or not, is stopped through StopLoopSe, with fTime passed as the stop
		// time.
		sound.StopLoopSe(id, fTime);
	}

	/// <summary>
	/// 鳴っている効果音を全て止める.
	/// </summary>
	public static void StopNormalSe()
	{
		SoundManager sound = SystemManager.getSoundManager();
		if (sound != null) {
			sound.StopAllSe();
		}
	}

	//--------------------------------------------------
	// ボイス.
	//--------------------------------------------------
	public static uint playVoice(int voiceNo)
	{
		SoundManager sound = SystemManager.getSoundManager();
		if (sound == null) {
			return 0;
		}
		// Returns the playback ID, which stopVoice or stopSe takes. It returns 0 when there is no
		// SoundManager.
		return sound.PlayVoice(voiceNo);
	}

	public static void stopVoice(uint id, float fTime)
	{
		SoundManager sound = SystemManager.getSoundManager();
		// Unlike stopSe, only 0 is ignored here, and the call goes to StopVoice.
		if (sound == null || id == 0) {
			return;
		}
		sound.StopVoice(id, fTime);
	}
}
