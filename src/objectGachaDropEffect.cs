/*
 * Plays the gacha drop movie and shows one wanted-paper card per gacha result, optionally chaining
 * rarity-upgrade movies before the drop movie. initialize clones a template card for each result
 * and parents it under a numbered slot, with the final result under its own slot. It sets each
 * card's rarity sprites, fixes draw depths, and builds the movie chain through initializeMovie.
 * update then runs a phase machine: wait for the movie to be ready, wait for Play, fade in, and
 * watch frame counts. After each non-final movie it fades to white, raises the final card's rarity
 * by one and fades back in. Callers poll IsReady, call Play, then poll IsPlayEnd;
 * ReInitializeMovie rebuilds only the movie chain and leaves the cards as they are.
 */
using UnityEngine;

/// <summary>
/// ガチャ演出のオブジェクト
/// ドロップ演出
/// </summary>
public class objectGachaDropEffect : Base2DObject
{
	/// <summary>
	/// Movieのタイプ
	/// </summary>
	public enum eMovieType
	{
		/// <summary>
		/// Each value is used as an index into MovieListType, so this order must match that array.
		/// </summary>
		Drop = 0,	// ドロップ
		Rare3to4Change,	// 入手レア3-4変化
		Rare4to5Change,	// 入手レア4-5変化
		Rare5to6Change,	// 入手レア5-6変化
	}

	/// <summary>
	/// Stored in reverse because initializeMovie reads from the promotion level down to index zero,
	/// so the chain runs in ascending promotion order and ends with Drop; a Rare4 result promoted
	/// once queues Rare3to4Change, then Drop.
	/// </summary>
	public eMovieType[] Rare4Movielist =new eMovieType[2]{
		eMovieType.Drop,
		eMovieType.Rare3to4Change
	};

	public eMovieType[] Rare5Movielist =new eMovieType[3]{
		eMovieType.Drop,
		eMovieType.Rare4to5Change,
		eMovieType.Rare3to4Change
	};

	/// <summary>
	/// A Rare6 result promoted three levels reads indices 3, 2, 1, 0 and queues Rare3to4Change,
	/// Rare4to5Change, Rare5to6Change, Drop; a promotion level past the last index has no entry
	/// here.
	/// </summary>
	public eMovieType[] Rare6Movielist =new eMovieType[4]{
		eMovieType.Drop,
		eMovieType.Rare5to6Change,
		eMovieType.Rare4to5Change,
		eMovieType.Rare3to4Change
	};

	/// <summary>
	/// UI保持用
	/// </summary>
	private enum EUiObject
	{
		/// <summary>
		/// Each value indexes szUiObjectName through setupManageObjects, so the two lists must stay
		/// in step; WantedResult_LAST maps to "wanted-result_1" and each WantedResult_N maps to
		/// "wanted-result_(N+1)".
		/// </summary>
		Root = 0,
		Movie,
		Accessory,

		/// <summary>
		/// WantedResult is the template card that is cloned; WantedResult_LAST through
		/// WantedResult_10 are the eleven slots the clones are parented under.
		/// </summary>
		WantedResult,
		WantedResult_LAST,
		WantedResult_1,
		WantedResult_2,
		WantedResult_3,
		WantedResult_4,
		WantedResult_5,
		WantedResult_6,
		WantedResult_7,
		WantedResult_8,
		WantedResult_9,
		WantedResult_10,
		Max
	}

	/// <summary>
	/// UI保持用
	/// </summary>
	private static readonly string[] szUiObjectName = new string[]{
		"Movie-drop",
		"drop-movie",
		"accessary",

		"wanted-result",
		"wanted-result_1",
		"wanted-result_2",
		"wanted-result_3",
		"wanted-result_4",
		"wanted-result_5",
		"wanted-result_6",
		"wanted-result_7",
		"wanted-result_8",
		"wanted-result_9",
		"wanted-result_10",
		"wanted-result_11",
	};

	private UIMovieController mMovieController;   /// ムービー再生

	/// <summary>
	/// Casts the enum to an index into MovieListType, so eMovieType.Drop returns the first entry.
	/// </summary>
	public Sofdec2Manager.MovieType getGachaMovieType(eMovieType type)
	{
		return MovieListType[(int)type];
	}

	/// <summary>
	/// Movieの種類
	/// </summary>
	Sofdec2Manager.MovieType[] MovieListType = new[] {
		Sofdec2Manager.MovieType._121,
		Sofdec2Manager.MovieType._126,
		Sofdec2Manager.MovieType._127,
		Sofdec2Manager.MovieType._128,
	};

	/// <summary>
	/// ウォンテッド札の該当レアリティのスプライト名を返す
	/// </summary>
	public string getWantedPaperSpriteName(int rarity)
	{
		// Only values above 6 are clamped, so rarity 9 gives "paper_r6" and lower values are used
		// as given.
		if (rarity > 6)
			rarity = 6;
		string[] szWantedPaperSpriteName = new string[]{
			"paper_r" + rarity
		};

		return szWantedPaperSpriteName[0];
	}
	public string getWantedPaperEffectSpriteName(int rarity)
	{
		if (rarity > 6)
			rarity = 6;
		string[] szWantedPaperEffectSpriteName = new string[]{
			"paper_r" + rarity + "-col"
		};

		return szWantedPaperEffectSpriteName[0];
	}
	public string getWantedEffectSpriteName(int rarity)
	{
		if (rarity > 6)
			rarity = 6;
		string[] szWantedEffectSpriteName = new string[]{
			"aura_r" + rarity,
			"aura_r" + rarity
		};

		// The fg and bg effect sprites both take this single name.
		return szWantedEffectSpriteName[0];
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public objectGachaDropEffect(bool dispPromoteEffectFlag)
	{
		// The flag decides whether initializeMovie chains promotion movies; mStartFlag starts
		// false so the Ready phase waits for Play.
		mDispPromoteEffectFlag = dispPromoteEffectFlag;
		mStartFlag = false;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void initialize()
	{
		base.initialize();

		mPhase = ePhase.Init;
		// Must run before any getManageGameObject or setManageObjectVisible call, because those
		// look objects up by the indices it sets up.
		setupManageObjects(szUiObjectName);

		// パラメータアイコン詳細、ショートカット非表示
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, new object[] { false });
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveShortcut, new object[] { false });

		setActiveFlag(true);

		// ムービーコントローラの作成
		mMovieController = getManageGameObject((int)EUiObject.Movie).AddComponent<UIMovieController>();
		
		// アクセサリ非表示
		setManageObjectVisible((int)EUiObject.Accessory, false);

		// コピーしたオブジェクトのリスト
		mCopyObjList = new System.Collections.Generic.List<GameObject>();

		// あたりプレートのコピーを処理
		mResultData = sendMessageScreen(screenGacha.eReceiveMessage.GetUnitData,new object[0]) as System.Collections.Generic.List<SUnit_gacha>;		// ガチャ結果データ		
		// One card is cloned per entry, so the screen must return a List<SUnit_gacha> here; the as
		// cast would give null for any other type.
		int resultMax = mResultData.Count;
		for(int i = 0;i < resultMax;i++)
		{
			// 結果プレートを複製
			GameObject obj = Utility.cloneGameObject(getManageGameObject((int)EUiObject.WantedResult), "wanted_result"+i, true);
			// 最後の一つは親を別のものにする
			GameObject rootPaper = null;
			// The final result goes to WantedResult_LAST and earlier ones to WantedResult_1
			// upward; with ten results, indices 0 to 8 fill slots _1 to _9 and index 9 fills LAST.
			if(i == (resultMax - 1))
				rootPaper = getManageGameObject((int)EUiObject.WantedResult_LAST);		// 最後は別のを親にする
			else 
				rootPaper = getManageGameObject((int)EUiObject.WantedResult_1 + i);		// それ以外
			// 親を変更
			if(rootPaper != null)
				Utility.setGameObjectHierarchyParent(obj,rootPaper);			// 親を変更

			// Reset after reparenting so the clone sits at its slot's origin rather than at its
			// old offset.
			obj.transform.localPosition = Vector3.zero;

			// 最後の札は昇格前のレアリティにする
			int rarity = mResultData[i].rarity;
			// Only the final card, and only for gacha types other than Normal and Ticket, starts
			// below its result; promoted rarity 6 at level 2 first shows rarity 4.
			if ((i + 1 == resultMax) &&
				((GameManager.eGachaType)sendMessageScreen(screenGacha.eReceiveMessage.GetGachaType,new object[0]) != GameManager.eGachaType.Normal) &&
				((GameManager.eGachaType)sendMessageScreen(screenGacha.eReceiveMessage.GetGachaType, new object[0]) != GameManager.eGachaType.Ticket))
			{
				// 昇格前のレアリティ
				int levelNum = (int)sendMessageScreen(screenGacha.eReceiveMessage.GetPromotedLevel, new object[0]);
				int rare = (int)sendMessageScreen(screenGacha.eReceiveMessage.GetPromotedRarity, new object[0]);
				rarity = rare - levelNum;
			}
			// 決定したレアリティでスプライトを設定
			Utility.getGameObject(obj,"wanted-paper").GetComponent<UISprite>().spriteName = getWantedPaperSpriteName(rarity);
			Utility.getGameObject(obj,"wanted-paper_ef").GetComponent<UISprite>().spriteName = getWantedPaperEffectSpriteName(rarity);
			Utility.getGameObject(obj,"wanted-effect_fg").GetComponent<UISprite>().spriteName = getWantedEffectSpriteName(rarity);
			Utility.getGameObject(obj,"wanted-effect_bg").GetComponent<UISprite>().spriteName = getWantedEffectSpriteName(rarity);
			// コピー配列に記録
			mCopyObjList.Add(obj);
		}
		// Runs after the clones are parented, so their widgets are raised along with each slot's
		// own widgets.
		setupWantedDepth();
		// オリジナルは非表示
		setManageObjectVisible((int)EUiObject.WantedResult,false);
		// Cards stay hidden until the Ready phase after Play.
		setVisibleWanted(false);

		// ムービー再生準備
		initializeMovie();
	}

	/// <summary>
	/// ムービー初期化
	/// </summary>
	private void initializeMovie()
	{
		int levelNum = (int)sendMessageScreen(screenGacha.eReceiveMessage.GetPromotedLevel, new object[0]);
		int rare = (int)sendMessageScreen(screenGacha.eReceiveMessage.GetPromotedRarity, new object[0]);
		// 連結ムービー数をリセット
		mConCatMovieNum = 0;
		// 再生中のムービーを停止
		mMovieController.StopMovie(); 
		System.Collections.Generic.List<eMovieType> tMovieList = new System.Collections.Generic.List<eMovieType>(); 
		// Without the promotion flag the chain is always the single Drop movie, whatever the
		// promotion level.
		if (mDispPromoteEffectFlag)
		{
			switch (rare)
			{
				case (int)GameDefine.eCharaRare.Rare4:
					// 昇格段階分の演出を追加
					for (int i = levelNum; i >= 0; i--)
					{
						tMovieList.Add(Rare4Movielist[i]);
					}
					break;

				case (int)GameDefine.eCharaRare.Rare5:
					// 昇格段階分の演出を追加
					for (int i = levelNum; i >= 0; i--)
					{
						tMovieList.Add(Rare5Movielist[i]);
					}
					break;

				case (int)GameDefine.eCharaRare.Rare6:
					// 昇格段階分の演出を追加
					for (int i = levelNum; i >= 0; i--)
					{
						tMovieList.Add(Rare6Movielist[i]);
					}

					break;

				// Rarities 1 to 3 and any unlisted value play only Drop, whatever the promotion
				// level.
				case (int)GameDefine.eCharaRare.Rare1:
				case (int)GameDefine.eCharaRare.Rare2:
				case (int)GameDefine.eCharaRare.Rare3:
				default:
					tMovieList.Add(eMovieType.Drop);
					break;
			}
		}
		else
		{
			tMovieList.Add(eMovieType.Drop);
		}

		foreach(eMovieType tType in tMovieList)
		{
			// The first entry creates the movie and later ones are appended; mConCatMovieNum ends
			// as the chain length that MovieWait uses to spot the final movie.
			if (mConCatMovieNum == 0)
			{
				mMovieController.CreateMovie(getGachaMovieType(tType)); //ムービー生成
			}
			else
			{
				mMovieController.AddMovie(getGachaMovieType(tType)); //ムービー追加
			}
			mConCatMovieNum++;
		}

		// The movie is prepared, paused at its start and hidden, so the Init phase can wait on
		// IsReady and the Ready phase can reveal and unpause it.
		mMovieController.PrepareMovie(); //事前準備
		mMovieController.PauseMovie(true);
		mMovieController.PlayMovie(0);
		mMovieController.SetVisible(false);
	}

	/// <summary>
	/// ウォンテッド札の表示処理
	/// </summary>
	private void setVisibleWanted(bool bVisible)
	{
		// The bound is Max minus WantedResult_LAST, which is 11, covering WantedResult_LAST and
		// WantedResult_1 to WantedResult_10.
		for(int i = 0;i < (int)EUiObject.Max - (int)EUiObject.WantedResult_LAST;i++)
		{
			setManageObjectVisible((int)EUiObject.WantedResult_LAST + i,bVisible);
		}
	}
	private void setupWantedDepth()
	{
		for(int i = 0;i < (int)EUiObject.Max - (int)EUiObject.WantedResult_LAST;i++)
		{
			GameObject obj = getManageGameObject((int)EUiObject.WantedResult_LAST + i);
			UIWidget[] widget = obj.GetComponentsInChildren<UIWidget>(true);
			for(int j = 0;j < widget.Length;j++)
			{
				// 前の札ほど手前に表示
				int depth = widget[j].depth + (((int)EUiObject.Max - (int)EUiObject.WantedResult_LAST) - i) * 3;
				widget[j].depth = depth;
			}
		}
	}
	private void setProtedWantedPaper(uint movieNum)
	{
		// 現在の昇格段階のレアリティ
		int levelNum = (int)sendMessageScreen(screenGacha.eReceiveMessage.GetPromotedLevel, new object[0]);
		int rare = (int)sendMessageScreen(screenGacha.eReceiveMessage.GetPromotedRarity, new object[0]);
		// movieNum is the chain index that just finished: promoted rarity 6 at level 3 gives 4, 5
		// and 6 after movies 0, 1 and 2.
		int rarity = rare - levelNum + (int)movieNum + 1;
		// 最後の一枚を更新
		Utility.getGameObject(getManageGameObject((int)EUiObject.WantedResult_LAST),"wanted-paper").GetComponent<UISprite>().spriteName = getWantedPaperSpriteName(rarity);
		Utility.getGameObject(getManageGameObject((int)EUiObject.WantedResult_LAST),"wanted-paper_ef").GetComponent<UISprite>().spriteName = getWantedPaperEffectSpriteName(rarity);
		Utility.getGameObject(getManageGameObject((int)EUiObject.WantedResult_LAST),"wanted-effect_fg").GetComponent<UISprite>().spriteName = getWantedEffectSpriteName(rarity);
		Utility.getGameObject(getManageGameObject((int)EUiObject.WantedResult_LAST),"wanted-effect_bg").GetComponent<UISprite>().spriteName = getWantedEffectSpriteName(rarity);
	}

	/// <summary>
	/// ボタンメッセージ送信
	/// </summary>
	/// <returns>false:このクラスでは処理しない</returns>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Only a click on id 8 is claimed by returning true; every other input returns false.
		if(pParam.iInputType_ == eInputType.Click)
		{
			if(pParam.iId_ == 8)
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
			case ePhase.Init:
				{
					// Init only waits for the controller; the chain was already built paused and
					// hidden.
					if(mMovieController.IsReady())
					{
						mPhase = ePhase.Ready;
					}
				}
				break;

			case ePhase.Ready:
				{
					// Stays in Ready until Play sets mStartFlag.
					if (!mStartFlag)
						return;
					// ムービー再生準備OK
					mMovieController.SetVisible(true);
					GameManager.requestFadeIn(eFadeList.Normal,0.2f);
					setManageObjectVisible((int)EUiObject.Accessory, true);
					setVisibleWanted(true);
					mMovieController.PauseMovie(false);

					SystemManager.getSoundManager().PlaySe(Adx2CueID.CueID.CRI_DOWNLOAD_029_SYS_GACYA02); //ここが入ったタイミングで再生

					// 昇格演出あったらアニメーション
					int iLevelNum = (int)sendMessageScreen(screenGacha.eReceiveMessage.GetPromotedLevel, new object[0]);
					// The card animation runs only when promotion movies were chained and the
					// level is above zero.
					if (mDispPromoteEffectFlag && iLevelNum > 0)
					{
						getManageGameObject((int)EUiObject.WantedResult_LAST).GetComponentInChildren<Animation>().Play("ui_12_wanted-result");
					}

					// 準備できた
					mPhase = ePhase.FadeInWait;
				}
				break;

			case ePhase.FadeInWait:
				{
					// フェード待ち
					if (!GameManager.isFadeInEnd())
						return;

					// Cleared so the frame-45 sound plays once in the coming movie.
					mIsPlayOutSe = false;

					// ムービー再生終了まで
					mPhase = ePhase.MovieWait;
				}
				break;

			case ePhase.MovieWait:
				{
					// フレーム数を確認
					CriManaPlayer.FrameInfo tInfo = mMovieController.frameInfo;
					// cnt_concatenated_movie is the index of the playing movie, so this is true
					// for the final one; a one-movie chain gives 0 >= 0 at once.
					if(tInfo.cnt_concatenated_movie >= (mConCatMovieNum - 1))
					{
						// 一番最後だ
						if (!mIsPlayOutSe && tInfo.frame_no_per_file >= 45)
						{
							SystemManager.getSoundManager().PlaySe(Adx2CueID.CueID.CRI_DOWNLOAD_030_SYS_GACYA03); //ここが入ったタイミングで再生

							mIsPlayOutSe = true;
						}

						if(tInfo.frame_no_per_file >= 50)
						{
							GameManager.requestFadeOut(eFadeList.Normal, 1.0f / 3.0f,Color.white);
							mPhase = ePhase.FadeOutWait;
						}
					}
					else
					{
						// まだ途中なので昇格演出へ

						if (!mIsPlayOutSe && tInfo.frame_no_per_file >= 45)
						{
							SystemManager.getSoundManager().PlaySe(Adx2CueID.CueID.CRI_DOWNLOAD_031_SYS_GACYA04); //ここが入ったタイミングで再生

							mIsPlayOutSe = true;
						}

						if (tInfo.frame_no_per_file >= 50)
						{
							GameManager.requestFadeOut(eFadeList.Normal, 1.0f / 3.0f, Color.white);
							// Remembers which movie just finished so setProtedWantedPaper can
							// compute the next rarity.
							mNowMovieNum = (uint)tInfo.cnt_concatenated_movie;
							mPhase = ePhase.PromoteFadeOutWait;
						}
					}

					// 再生終了したらフェードアウト
					if(mMovieController.IsPlayEnd())
					{
						GameManager.requestFadeOut(eFadeList.Normal,1.0f/3.0f,Color.white);
						mPhase = ePhase.FadeOutWait;
					}
				}
				break;

			case ePhase.PromoteFadeOutWait:
				// フェード待ち
				if (!GameManager.isFadeOutEnd())
					return;
				// The final card is relabelled while the screen is white, then revealed by a
				// 1/3-second fade-in.
				setProtedWantedPaper(mNowMovieNum);
				GameManager.requestFadeIn(eFadeList.Normal, 1.0f / 3.0f);
				mPhase = ePhase.PromoteFadeInWait;
				break;
			case ePhase.PromoteFadeInWait:
				// フェード待ち
				if (!GameManager.isFadeInEnd())
					return;
				// Clears the sound flag for the next chained movie and returns to watching frames.
				mIsPlayOutSe = false;
				mPhase = ePhase.MovieWait;
				break;

			case ePhase.FadeOutWait:
				// フェード待ち
				if (!GameManager.isFadeOutEnd())
					return;
				// 表示を終了
				setManageObjectVisible((int)EUiObject.Accessory, false);
				setVisibleWanted(false);
				mMovieController.SetVisible(false);
				mPhase = ePhase.End;

				break;

			case ePhase.End:

				break;
		}
	}

	/// <summary>
	/// Rebuilds and re-hides the movie chain but neither reclones cards nor resets their sprites,
	/// so the final card keeps its last rarity.
	/// </summary>
	public void ReInitializeMovie(bool dispPromoteEffectFlag)
	{
		mDispPromoteEffectFlag = dispPromoteEffectFlag;
		mPhase = ePhase.Init;
		mStartFlag = false;
		initializeMovie();
	}

	public void Play()
	{
		mStartFlag = true;
	}

	public bool IsReady()
	{
		return (mPhase == ePhase.Ready);
	}

	/// <summary>
	/// 再生終了チェック
	/// </summary>
	public bool IsPlayEnd()
	{
		return (mPhase == ePhase.End);
	}

	/// <summary>
	/// 解放
	/// </summary>
	public override void release()
	{
		// The loop runs once: it destroys the clones, nulls the list and breaks, so a second
		// release skips this step.
		for(;;)
		{
			if(mCopyObjList == null)
				break;
			foreach(GameObject tObj in mCopyObjList)
			{
				GameObject.Destroy(tObj);
			}
			mCopyObjList = null;
			break;
		}
		// フェード色をリセット
		GameManager.resetFadeColor(eFadeList.Normal);
		// Movie削除
		if (mMovieController != null)
		{
			// Destroys only the UIMovieController component added in initialize, not the
			// GameObject it sits on.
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
		Init,
		Ready,            // ムービー再生準備完了
		FadeInWait,
		MovieWait,
		PromoteFadeOutWait,
		PromoteFadeInWait,
		FadeOutWait,
		End,
		Max
	};
	private ePhase  mPhase;

	// 連結したムービー数
	private int mConCatMovieNum;

	// 昇格演出表示フラグ
	private bool mDispPromoteEffectFlag;

	private System.Collections.Generic.List<SUnit_gacha> mResultData;

	/// <summary>
	/// コピーした結果プレート
	/// </summary>
	private System.Collections.Generic.List<GameObject> mCopyObjList;

	// 現在のムービー番号
	private uint mNowMovieNum = 0;

	private const Adx2CueID.CueID IN_SE = Adx2CueID.CueID.CRI_DOWNLOAD_029_SYS_GACYA02;
	private const Adx2CueID.CueID PROMOTE_SE = Adx2CueID.CueID.CRI_DOWNLOAD_030_SYS_GACYA03;
	private const Adx2CueID.CueID OUT_SE = Adx2CueID.CueID.CRI_DOWNLOAD_031_SYS_GACYA04;

	/// <summary>
	/// Set only by Play; the constructor and ReInitializeMovie clear it, which holds the Ready
	/// phase.
	/// </summary>
	private bool mStartFlag;
	/// <summary>
	/// Makes the frame-45 sound play once per movie; FadeInWait and PromoteFadeInWait clear it.
	/// </summary>
	private bool mIsPlayOutSe;

	private const int PROMOTE_MOVIE_FRAME = 60;					// 昇格演出のフレーム
	private const int PROMOTE_FADE_OUT_FRAME = 10;
	private const float PROMOTE_FADE_OUT_TIME = 1.0f / 3.0f;	// 昇格演出（RareUP）のフェード

	private const int FINAL_MOVIE_FRAME = 60;					// 演出終わりのフレーム
	private const int FADE_OUT_FRAME = 10;
	private const float FADE_OUT_TIME = 1.0f / 3.0f;			// ガチャ演出終わりのときのフェード
	private const float PROMOTE_FADE_IN_TIME = 1.0f / 3.0f;		// 昇格演出のフェードイン
	private const float FADE_IN_TIME = 0.2f;					// ガチャ演出開始のときのフェード
}
