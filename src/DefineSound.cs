/// <summary>
/// adx2CueSheetName, adx2AcbFileName and adx2AwbFileName are parallel arrays, and index i in each
/// describes the same cue sheet. Add or remove a cue sheet at the same position in all three.
/// Built-in files have no folder prefix, while downloaded ones sit under "Sound/".
/// </summary>
public static class DefineSound
{
	// BGM プレハブファイル名
	public	static readonly string[] szBgmFileName = new string[]{
		"Prefab/Sound/BGM02",  // メインBGM
		"Prefab/Sound/BGM07",  // ミュージックプレイヤー
	};

	// SE プレハブファイル名
	public	static readonly string[] szSeFileName = new string[]{
		"Prefab/Sound/SeData_Common",    // デフォルトSEファイル
	};

	// ADX2 ACF ファイル名
	public	static readonly string		 adx2AcfFileName = "Sound.acf";

	// キューシート名
	public	static readonly string[]	 adx2CueSheetName = new string[]{
		"BuiltIn",			// 内蔵キューシート
		"BuiltIn_BGM",		// 内蔵BGMキューシート
		"BuiltIn_VOICE",	// 内蔵ボイスキューシート
		"Download",			// ダウンロードキューシート
		"Download_BGM",		// ダウンロードBGMキューシート
		"Download_VOICE",	// ダウンロードボイスキューシート
		"Download_BGM_Tutorial",	//  ダウンロードチュートリアルキューシート
		"Download_VOICE_Tutorial",	//  ダウンロードチュートリアルボイスキューシート
		"Download_VOICE_Add",	// ダウンロードボイスキューシート
		"Download_VOICE_Add2"	// ダウンロードボイスキューシート2
	};

	// ADX2 ACB ファイル名
	public	static readonly string[]	 adx2AcbFileName = new string[]{
		// 内蔵キューシート
		"BuiltIn.acb",
		// 内蔵BGMキューシート
		"BuiltIn_BGM.acb",
		// 内蔵ボイスキューシート
		"BuiltIn_VOICE.acb",
		// ダウンロードキューシート
		"Sound/Download.acb",
		// ダウンロードBGMキューシート
		"Sound/Download_BGM.acb",
		// ダウンロードボイスキューシート
		"Sound/Download_VOICE.acb",
		// ダウンロードBGMキューシート（チュートリアル）
		"Sound/Download_BGM_Tutorial.acb",
		// ダウンロードボイスキューシート（チュートリアル）
		"Sound/Download_VOICE_Tutorial.acb",
		// ダウンロードボイスキューシート
		"Sound/Download_VOICE_Add.acb",
		// ダウンロードボイスキューシート2
		"Sound/Download_VOICE_Add2.acb"
	};

	// ADX2 AWB ファイル名
	public	static readonly string[]	 adx2AwbFileName = new string[]{
		// 内蔵キューシート
		"BuiltIn.awb",
		// 内蔵BGMキューシート
		"BuiltIn_BGM.awb",
		// 内蔵ボイスキューシート
		"BuiltIn_VOICE.awb",
		// ダウンロードキューシート
		"Sound/Download.awb",
		// ダウンロードBGMキューシート
		"Sound/Download_BGM.awb",
		// ダウンロードボイスキューシート
		"Sound/Download_VOICE.awb",
		// ダウンロードBGMキューシート（チュートリアル）
		"Sound/Download_BGM_Tutorial.awb",
		// ダウンロードボイスキューシート（チュートリアル）
		"Sound/Download_VOICE_Tutorial.awb",
		// ダウンロードボイスキューシート
		"Sound/Download_VOICE_Add.awb",
		// ダウンロードボイスキューシート2
		"Sound/Download_VOICE_Add2.awb"
	};

	// イベントで使用するBGM
	public	static readonly int[]	eventBgmList = new int[]{
		1501,   //戦闘BGM
		1502,   //戦闘勝利BGM
		1503,   //戦闘敗北BGM
	};

	// イベントで使用するSE
	public	static readonly int[]	eventSeList = new int[]{
		143 ,    //スロット
		144 ,    //スロット
		145 ,    //スロット結果発表
		146 ,    //スロット
	};
};
