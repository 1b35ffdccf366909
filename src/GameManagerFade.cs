/*
 * Keeps request and state flags, duration and color for each eFadeList cover. Screens call
 * requestFadeIn or requestFadeOut and poll isFadeInEnd or isFadeOutEnd, while the drawing side
 * reads the requests, time and color and reports completion with endFadeIn or endFadeOut. Every
 * overload funnels into the int version, and getFadeParam maps out-of-range type numbers to the
 * Normal cover. A separate loading-busy flag is raised and lowered by requestLoadingIn and
 * requestLoadingOut. initializeFade resets every cover to covered, black and DefFadeTime.
 */
using UnityEngine;

/// <summary>
/// GameManager : 暗幕(フェード)と読み込み中の管理.
/// 暗幕の描画は常駐画面の objectFade が行い、ここは指示と状態だけを持つ.
///  FadeOut : 暗幕を下ろす(画面が隠れる)
///  FadeIn  : 暗幕を上げる(画面が見える)
/// </summary>
public static partial class GameManager
{
	/// <summary>
	/// 標準のフェード時間(秒).
	/// </summary>
	public const float DefFadeTime = 0.5f;

	/// <summary>
	/// 暗幕1枚分の状態.
	/// </summary>
	private class FadeParam
	{
		/// <summary>
		/// bCover changes only in endFadeIn and endFadeOut, so it reflects the last finished fade,
		/// not one in progress.
		/// </summary>
		public bool		bCover;			// 暗幕が下りている(objectFade は下りた状態で始まる)
		public bool		bReqIn;			// 上げる指示中(終わるまで)
		public bool		bReqOut;		// 下ろす指示中(終わるまで)
		/// <summary>
		/// Keeps the last requested duration after the fade ends. An early-returning request does
		/// not change it.
		/// </summary>
		public float	fTime;
		public Color	color;

		public void reset()
		{
			bCover	= true;
			bReqIn	= false;
			bReqOut	= false;
			fTime	= DefFadeTime;
			color	= Color.black;
		}
	}

	/// <summary>
	/// The static initializer fills one reset FadeParam per eFadeList value below _Max, so no slot
	/// is ever null.
	/// </summary>
	static FadeParam[] fadeParam_ = createFadeParam();

	// 読み込み中.
	static bool bLoadingBusy_ = false;

	static FadeParam[] createFadeParam()
	{
		FadeParam[] param = new FadeParam[(int)eFadeList._Max];
		for (int i = 0; i < param.Length; i++) {
			param[i] = new FadeParam();
			param[i].reset();
		}
		return param;
	}

	static void initializeFade()
	{
		foreach (FadeParam param in fadeParam_) {
			param.reset();
		}
		bLoadingBusy_ = false;
	}

	static FadeParam getFadeParam(int iFadeType)
	{
		// A bad type number never throws here. It reads and changes the Normal cover instead.
		if (iFadeType < 0 || iFadeType >= fadeParam_.Length) {
			return fadeParam_[(int)eFadeList.Normal];
		}
		return fadeParam_[iFadeType];
	}

	//--------------------------------------------------
	// 暗幕を上げる.
	//--------------------------------------------------
	public static void requestFadeIn()
	{
		requestFadeIn((int)eFadeList.Normal, DefFadeTime);
	}

	public static void requestFadeIn(float fTime)
	{
		requestFadeIn((int)eFadeList.Normal, fTime);
	}

	public static void requestFadeIn(eFadeList type)
	{
		requestFadeIn((int)type, DefFadeTime);
	}

	public static void requestFadeIn(eFadeList type, float fTime)
	{
		requestFadeIn((int)type, fTime);
	}

	public static void requestFadeIn(int iFadeType)
	{
		requestFadeIn(iFadeType, DefFadeTime);
	}

	public static void requestFadeIn(int iFadeType, float fTime)
	{
		FadeParam param = getFadeParam(iFadeType);
		// 既に上がっている.
		if (!param.bCover && !param.bReqOut) {
			param.bReqIn = false;
			return;
		}
		param.bReqIn	= true;
		param.fTime		= fTime;
	}

	//--------------------------------------------------
	// 暗幕を下ろす.
	//--------------------------------------------------
	public static void requestFadeOut()
	{
		requestFadeOut((int)eFadeList.Normal, DefFadeTime);
	}

	public static void requestFadeOut(float fTime)
	{
		requestFadeOut((int)eFadeList.Normal, fTime);
	}

	public static void requestFadeOut(eFadeList type)
	{
		requestFadeOut((int)type, DefFadeTime);
	}

	public static void requestFadeOut(eFadeList type, float fTime)
	{
		requestFadeOut((int)type, fTime);
	}

	/// <summary>
	/// 色を指定して下ろす(白フラッシュなど).
	/// </summary>
	public static void requestFadeOut(eFadeList type, float fTime, Color color)
	{
		// The color is set even when the request then returns early because the cover is already
		// down.
		setFadeRgb(type, color.r, color.g, color.b);
		requestFadeOut((int)type, fTime);
	}

	public static void requestFadeOut(int iFadeType)
	{
		requestFadeOut(iFadeType, DefFadeTime);
	}

	public static void requestFadeOut(int iFadeType, float fTime)
	{
		FadeParam param = getFadeParam(iFadeType);
		// 既に下りている.
		if (param.bCover && !param.bReqIn) {
			param.bReqOut = false;
			return;
		}
		param.bReqOut	= true;
		param.fTime		= fTime;
	}

	//--------------------------------------------------
	// 状態.
	//--------------------------------------------------
	/// <summary>
	/// 暗幕が上がりきっている.
	/// </summary>
	public static bool isFadeInEnd()
	{
		return isFadeInEnd(eFadeList.Normal);
	}

	public static bool isFadeInEnd(eFadeList type)
	{
		FadeParam param = getFadeParam((int)type);
		// Requires no pending request of either kind, so a pending fade-out makes this false even
		// while the cover is still up.
		return !param.bCover && !param.bReqIn && !param.bReqOut;
	}

	/// <summary>
	/// 暗幕が下りきっている.
	/// </summary>
	public static bool isFadeOutEnd()
	{
		return isFadeOutEnd(eFadeList.Normal);
	}

	public static bool isFadeOutEnd(eFadeList type)
	{
		FadeParam param = getFadeParam((int)type);
		// Like isFadeInEnd, this is false while any request is pending on this cover.
		return param.bCover && !param.bReqIn && !param.bReqOut;
	}

	/// <summary>
	/// どれかの暗幕が動いている(指示が終わっていない).
	/// </summary>
	public static bool isFadeBusy()
	{
		// True if any cover has a pending request, including covers other than Normal.
		foreach (FadeParam param in fadeParam_) {
			if (param.bReqIn || param.bReqOut) {
				return true;
			}
		}
		return false;
	}

	public static bool isFadeBusy(eFadeList type)
	{
		FadeParam param = getFadeParam((int)type);
		return param.bReqIn || param.bReqOut;
	}

	/// <summary>
	/// 暗幕が下りている(上げる途中も含む).
	/// </summary>
	public static bool isFadeWakeup(eFadeList type)
	{
		// Because bCover flips only in endFadeIn, this stays true for the whole fade-in.
		return getFadeParam((int)type).bCover;
	}

	//--------------------------------------------------
	// 色.
	//--------------------------------------------------
	public static void setFadeRgb(eFadeList type, float r, float g, float b)
	{
		// Alpha is always forced to 1, so only the RGB part of a color reaches the fade.
		getFadeParam((int)type).color = new Color(r, g, b, 1f);
	}

	public static void resetFadeColor()
	{
		resetFadeColor(eFadeList.Normal);
	}

	public static void resetFadeColor(eFadeList type)
	{
		getFadeParam((int)type).color = Color.black;
	}

	//--------------------------------------------------
	// objectFade から.
	//--------------------------------------------------
	public static bool isRequestFadeIn(int iFadeType)
	{
		return getFadeParam(iFadeType).bReqIn;
	}

	public static bool isRequestFadeOut(int iFadeType)
	{
		return getFadeParam(iFadeType).bReqOut;
	}

	/// <summary>
	/// 暗幕が上がりきった.
	/// </summary>
	public static void endFadeIn(int iFadeType)
	{
		FadeParam param = getFadeParam(iFadeType);
		// Clears the request and marks the cover as up in one step, which is what isFadeInEnd
		// waits for.
		param.bReqIn = false;
		param.bCover = false;
	}

	/// <summary>
	/// 暗幕が下りきった.
	/// </summary>
	public static void endFadeOut(int iFadeType)
	{
		FadeParam param = getFadeParam(iFadeType);
		// Mirrors endFadeIn: the request is cleared and the cover is marked as down.
		param.bReqOut = false;
		param.bCover = true;
	}

	public static float getFadeTime(int iFadeType)
	{
		return getFadeParam(iFadeType).fTime;
	}

	public static float getFadeR(int iFadeType)
	{
		return getFadeParam(iFadeType).color.r;
	}

	public static float getFadeG(int iFadeType)
	{
		return getFadeParam(iFadeType).color.g;
	}

	public static float getFadeB(int iFadeType)
	{
		return getFadeParam(iFadeType).color.b;
	}

	//===========================================================
	// ■ ■ ■ 読み込み中  ■ ■ ■

	/// <summary>
	/// シーンの読み込みが始まった(ResourceManager).
	/// </summary>
	public static void requestLoadingIn()
	{
		// A plain flag, not a counter: one requestLoadingOut clears it no matter how many
		// requestLoadingIn calls came before.
		bLoadingBusy_ = true;
	}

	/// <summary>
	/// 読み込み待ちのシーンが無くなった(ResourceManager).
	/// </summary>
	public static void requestLoadingOut()
	{
		bLoadingBusy_ = false;
	}

	public static bool isLoadingBusy()
	{
		return bLoadingBusy_;
	}
}
