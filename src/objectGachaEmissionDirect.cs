/*
 * Plays the pre-result gacha movie, picking one variant for Normal gacha and another for all other
 * types, and times two sound effects to its frames. initialize chooses the movie and leaves it
 * prepared, paused and hidden. update waits for the movie to be ready and fades in, then advances
 * an active tutorial step and unpauses the movie. It fires the sounds by frame count and starts a
 * white fade-out near the end. After the fade it counts non-null results to switch the gacha
 * screen to its single or multiple result category.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ガチャ演出のオブジェクト
/// 排出演出
/// </summary>
public class objectGachaEmissionDirect : Base2DObject
{
	/// <summary>
	/// UI保持用
	/// </summary>
	private enum EUiObject
	{
		Root = 0,
		Movie,
		Accessory,

		Max
	}
	/// <summary>
	/// Movieの種類
	/// </summary>
	public enum eMovieType
	{
		/// <summary>
		/// Values index MovieListType, so their order must match that array.
		/// </summary>
		NormaChoice =0,
		RareChoice,
	}

	/// <summary>
	/// Movieの種類
	/// </summary>
	Sofdec2Manager.MovieType[] MovieListType = new[] {
		Sofdec2Manager.MovieType._101,
		Sofdec2Manager.MovieType._102
	};

	/// <summary>
	/// UI保持用
	/// </summary>
	private static readonly string[] szUiObjectName = new string[]{
		"Movie",
		"wanted-movie",
		"accessary",
	};
	private System.Collections.Generic.List<SUnit_gacha> mResultData;
	private UIMovieController mMovieController;   /// ムービー再生

	public Sofdec2Manager.MovieType getGachaMovieType(eMovieType type)
	{
		return MovieListType[(int)type];
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public objectGachaEmissionDirect()
	{
		mIsPlayInSe = false;
		mIsPlayOutSe = false;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void initialize()
	{
		base.initialize();
		mPhase = ePhase.Ready;

		// Read once here and used only to choose the movie variant.
		mGachaType = (GameManager.eGachaType)sendMessageScreen(screenGacha.eReceiveMessage.GetGachaType, new object[0]);

		mResultData = sendMessageScreen(screenGacha.eReceiveMessage.GetUnitData,new object[0]) as System.Collections.Generic.List<SUnit_gacha>;

		// The promotion level is only logged here and does not affect playback.
		int iLevelNum = (int)sendMessageScreen(screenGacha.eReceiveMessage.CalcPromotedLevel, new object[0]);
		DebugLog.Print("昇格数 : " + iLevelNum, DebugLog.Category.ALL);

		// UI保持用
		setupManageObjects(szUiObjectName);

		// パラメータアイコン詳細、ショートカット非表示
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, new object[] { false });
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveShortcut, new object[] { false });

		setActiveFlag(true);

		// ムービーコントローラの作成
		mMovieController = getManageGameObject((int)EUiObject.Movie).AddComponent<UIMovieController>();
		// Only Normal uses the NormaChoice movie; every other gacha type, Ticket included, uses
		// RareChoice.
		if ((GameManager.eGachaType)mGachaType == GameManager.eGachaType.Normal)
		{
			// ノーマルガチャなら
			mMovieController.CreateMovie(getGachaMovieType(eMovieType.NormaChoice));
		}
		else	// 違うなら演出
		{
			mMovieController.CreateMovie(getGachaMovieType(eMovieType.RareChoice));
		}

		// SEの再生タイミングを計るため
		// 予め準備しておく
		mMovieController.PrepareMovie();

		// Paused at the start and hidden so nothing shows until the Ready phase sees IsReady.
		mMovieController.PauseMovie(true);
		mMovieController.PlayMovie(0);
		mMovieController.SetVisible(false);
		// The accessory object shows immediately, before the movie is visible.
		setManageObjectVisible((int)EUiObject.Accessory, true);
	}

	/// <summary>
	/// 初期化中
	/// </summary>
	public override void _initialize()
	{
		base._initialize();
	}

	/// <summary>
	/// ボタンメッセージ送信
	/// </summary>
	/// <returns>false:このクラスでは処理しない</returns>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		if (pParam.iInputType_ == eInputType.Click)
		{
			// Only a click on id 8 is claimed by returning true; all other input returns false.
			if (pParam.iId_ == 8)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void update()
	{
		base.update();
		switch (mPhase)
		{
			// No start signal is awaited here, so the movie starts as soon as the controller is
			// ready.
			case ePhase.Ready:
				{
					// ムービー再生待ち
					if (!mMovieController.IsReady())
						return;
					mMovieController.SetVisible(true);
					// フェードをかける
					GameManager.requestFadeIn(eFadeList.Normal);
					// ムービー再生準備OK

					mPhase = ePhase.FadeInWait;
				}
				break;

			case ePhase.FadeInWait:
				{
					// フェード待ち
					if (!GameManager.isFadeInEnd(eFadeList.Normal))
						return;

					// チュートリアルチェック　
					if (GameManager.getScreenTutorialId() != 0)
					{
						// The step advances only while a tutorial id is set and the tutorial
						// screen exists.
						screenTutorial tScreenTutorial = GameManager.getScreenTutorial();
						if (tScreenTutorial != null)
						{
							tScreenTutorial.AddStep();
						}
					}
					// Unpaused only after the fade-in ends, so the frame-based timing begins from
					// a visible movie.
					mMovieController.PauseMovie(false);

					// ムービー再生終了まで
					mPhase = ePhase.MovieEvent;
				}
				break;

			case ePhase.MovieEvent:
				{
					int iCurrentFrame   = mMovieController.GetFrame();
					uint iTotalFrame	 = mMovieController.GetTotalFrames();

					//ムービー開始から15frame、ムービー終了25frame前にSE再生
					if (!mIsPlayInSe && iCurrentFrame > 15)
					{

						SystemManager.getSoundManager().PlaySe(Adx2CueID.CueID.CRI_DOWNLOAD_027_SYS_GACYA00); //ここが入ったタイミングで再生

						mIsPlayInSe = true;
					}
					// A uint minus an int is evaluated as long, so the remaining count cannot
					// wrap; with 300 total frames the second sound fires at frame 275.
					if (!mIsPlayOutSe && (iTotalFrame - iCurrentFrame) <= 25)
					{
						SystemManager.getSoundManager().PlaySe(Adx2CueID.CueID.CRI_DOWNLOAD_028_SYS_GACYA01); //ここが入ったタイミングで再生

						mIsPlayOutSe = true;
					}
					// In that 300-frame example the 0.5-second white fade-out starts at frame 285
					// and the phase moves on.
					if ((iTotalFrame - iCurrentFrame) <= 15)
					{
						GameManager.requestFadeOut(eFadeList.Normal,0.5f,Color.white);
						mPhase = ePhase.MovieEventEnd;
					}
				}
				break;

			case ePhase.MovieEventEnd:
				{
					// フェードが終われば処理するだけ
					if (GameManager.isFadeOutEnd(eFadeList.Normal))
					{
						// Counts only non-null results: two or more pick ResultContinuity, while
						// one or zero pick ResultSingle.
						int iResultCount = 0;
						for (int i = 0; i < mResultData.Count; i++)
						{
							if (mResultData[i] != null)
								iResultCount++;
						}
						if (iResultCount > 1) // 結果は2体以上いる？
						{
							sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, new object[] { screenGacha.eCategory.ResultContinuity });
						}
						else
						{
							sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, new object[] { screenGacha.eCategory.ResultSingle });
						}

						mPhase = ePhase.End;
					}
				}
				break;

			case ePhase.End:
				break;
		}
	}

	/// <summary>
	/// 解放
	/// </summary>
	public override void release()
	{
		// Movie削除
		if (mMovieController != null)
		{
			// Destroys the UIMovieController component added in initialize, not its GameObject.
			GameObject.Destroy(mMovieController);
		}
		base.release();
	}

	/// <summary>
	/// ムービー進行状態
	/// </summary>
	public enum ePhase
	{
		None = 0,
		Ready,            // ムービー再生準備完了
		FadeInWait,
		MovieEvent,
		MovieEventEnd,
		End,
		Max
	};
	private ePhase mPhase;
	private GameManager.eGachaType mGachaType;

	// SE再生済みフラグ
	private bool mIsPlayInSe;
	private bool mIsPlayOutSe;

	private const Adx2CueID.CueID IN_SE = Adx2CueID.CueID.CRI_DOWNLOAD_027_SYS_GACYA00;
	private const Adx2CueID.CueID OUT_SE = Adx2CueID.CueID.CRI_DOWNLOAD_028_SYS_GACYA01;

}
