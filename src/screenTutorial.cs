/*
 * Runs step-by-step tutorial overlays on one UI scene. start() builds one tutorialData table per
 * index from message resources and finds the overlay objects. SetCategory checks a category, and
 * each AddStep moves step_ on and runs that category's init method, which shows the step's text
 * and voice and stores its function in function_. Battle steps also raise bits in
 * battleFunctionBit_ and set the allowed attack mode and character, which callers read through the
 * getters. sendButtonMessage turns overlay taps into AddStep calls or battle bits, and update()
 * waits for a pending server flag request before calling endTutorial.
 */
using System.Collections;
using UnityEngine;

// チュートリアル
public class screenTutorial : BaseScreen
{
	/// <summary>
	/// Category values are used as numbers. _Max (20) sets the length of _data, values at or above
	/// ExplainStart turn on tonedown in checkCategory, and Gacha (3) and UnitFormation (4) also
	/// serve as table index and server flag id. Other categories use fixed table indices that
	/// differ from their enum values; for example, Arena (7) reads _data[14].
	/// </summary>
	public enum eCategory
	{
		None,

		BattleBasic,		// 戦闘時の操作方法Step
		BattlePractical,	// 実践
		Gacha,				// ガチャ
		UnitFormation,		// パーティ編成

		ExplainStart,		// 戦闘以外の画面説明
		/// <summary>
		/// Home shares the value 5 with ExplainStart, so the two names are the same case.
		/// checkCategory resolves that case to Home1, Home2 or Home3.
		/// </summary>
		Home	= ExplainStart,
		Pub,
		Arena,
		UnitStrength,
		UnitEvolve,
		Reserve,
		Equip,
		Cook,

		/// <summary>
		/// Home1 to Pub3 have no case in checkCategory, so passing one of them to SetCategory
		/// directly ends as None. They are reached only through the Home and Pub resolution.
		/// </summary>
		Home1,				// マイページ
		Home2,
		Home3,

		Pub1,				// ゆく店
		Pub2,
		Pub3,

		NetWait,			// NetWait表示判定用
		
		/// <summary>
		/// _Max is 20 and is the length of _data. Indices run 0 to 19, and index 0 stays null.
		/// </summary>
		_Max,
	};

	/// <summary>
	/// category_ is the category that stepInit runs; categoryNext_ is the requested one.
	/// checkCategory copies the request into category_ at once, and endTutorial clears both, so
	/// every method here leaves the two equal.
	/// </summary>
	private eCategory	category_ = eCategory.None;
	private eCategory	categoryNext_ = eCategory.None;
	/// <summary>
	/// Reset to 0 on every category change. stepInit is not run for 0, so the first step shown is
	/// 1, after the caller's first AddStep.
	/// </summary>
	private int			step_ = 0;
	/// <summary>
	/// The current row's eFunction, stored as int. sendButtonMessage decides what a tap does from
	/// it, and AddStep resets it to None before the next row is loaded.
	/// </summary>
	private int			function_ = (int)eFunction.None;

	// チュートリアルデータ
	private tutorialData[] _data;
		
	// チュートリアル終了フラグリクエスト
	private INetReqTutorials_setFlag _iNetReqTutorial;

	// 戦闘用
	private const float	battleClearTimeMax = 3.0f;

	/// <summary>
	/// Returned by GetBattleAttackMode. This class sets only Normal or Skill during battle steps;
	/// All is just the initial value of battleAttackMode_.
	/// </summary>
	public enum eBattleAttackMode
	{
		All,
		Normal,
		Skill,
		Guard,
		Attack,
		
	}

	// チュートリアルTIPSの表示位置
	private enum eTextPos
	{
		/// <summary>
		/// Matches a row's text_pos as read in setText. None (0) hides the plate; Up, Center and
		/// Down (1-3) move it to an anchor under position. Larger values keep the previous
		/// position.
		/// </summary>
		None,

		Up,
		Center,
		Down,

	}

	// チュートリアルのイメージ番号のためのenum
	// texture_sheet.xlsでの順番で記述してください
	private enum eImageNo
	{
		/// <summary>
		/// Matches a row's image_no. Only Character1 and Character2 choose a sprite; any other
		/// value, None included, keeps the plate hidden in setText.
		/// </summary>
		None,

		Character1,
		Character2,
	}

	// チュートリアルで使用するfunction
	// tutorial_data.xlsでの順番で記述されています。
	// step_が進んだ時に、functionを呼び出し、
	// 互いが続いている場合は、頭のスペースの数を考慮してください。
	public enum eFunction
	{
		/// <summary>
		/// The value comes from each row's function column through a cast. Inserting or reordering
		/// members therefore changes the meaning of every later number in the data.
		/// </summary>
		None,
					// ゲームスタート〜パーティ編成
		TouchScreen,					// 画面をタッチ
		TouchChara1,					// チャラ１をタッチ
		TouchChara5,					// チャラ５をタッチ
		FreeBattleNormalAttackOnly,	// fewボードが0の間は「弱攻撃のみ」が可能
		Dummy05,
		Dummy06,
		TouchGachaButton,				// ガチャボタンをタッチ
		Dummy08,
		Dummy09,
		Dummy10,
		TouchPartyEditCharaIcon,		// キャラを編成したらパーティ編成画面にはいる
		TouchBackButtonPartyEdit,		// Backボタンでタイトルへ
		AttackSkillChara1Once,			// キャラ１で１回攻撃
		AttackSkillChara2Once,			// キャラ２で１回攻撃

					// 戦闘
		TouchScreenAndResume,			// 画面をタッチでメニュー画面を解除
		TouchBattle,					// 通常戦闘中
		GachaCharacterDirection,		// ガチャキャラの演出
		TouchRareGachaButton,			// Rareガチャボタンをタッチ
		TouchReturnButtonCharaInfo,		// 左戻るボタンをタッチ
		TouchPartyEditEmptyArea,		// 編成可能スキルの空きパーティーメンバーを選択
		TouchPartyEditEnd,				// 編成終了ボタンをタッチ
		FlickSkillChara5,				// キャラ５でフリック攻撃
		FlickSkillChara4,				// キャラ４でフリック攻撃
		FlickSkillChara3,				// キャラ３でフリック攻撃
		FlickSkillChara2,				// キャラ２でフリック攻撃
		FlickSkillChara1,				// キャラ１でフリック攻撃
		SkillPointMaxChara1,			// キャラ１でスキルポイントMAXにする
		SkillPointMaxAndActive,			// キャラ１と２スキルでポイントMAXにしてスキル発動

		// ここまでは変更しないでください
		Max,
	}

	// 戦闘でのチュートリアル発生時動作
	public enum eBattleFunction
	{
		/// <summary>
		/// Each value is a bit index in battleFunctionBit_, whose length is Max (27). A new member
		/// must go before Max to get a bit.
		/// </summary>
		None = 0,
		AttackChara1,						// チャラ１で攻撃
		AttackChara5,						// チャラ５で攻撃
		HitStop,							// ヒットストップ
		Resume,								// 戦闘再開
		ResumeNextStep,						// 戦闘再開してストップ呼び出し
		PlayerTurnAddStep,					// プレイヤーターン進む
		WaitAttackEndChara1,				// チャラ１の攻撃終了まで待つ
		WaitAttackEndChara5,				// チャラ５の攻撃終了まで待つ
		WaitEnemyTurnEnd,					// 敵ターン終了まで待つ
		AttackAnyCharaNextStep,				// 任意のキャラで攻撃してストップ呼び出し
		SkillAttackAnyCharaNextStep,		// 任意のキャラでスキル攻撃してストップ呼び出し
		WaitBattleEnd,						// バトル終了まで待つ
		GetDropItem,						// とれそうは取得
		SkillPointMaxChara1,				// キャラ１のスキルポイントをMAXにする
		SkillPointMaxChara2,				// キャラ２のスキルポイントをMAXにする
		SkillPointMaxChara3,				// キャラ３のスキルポイントをMAXにする
		SkillPointMaxChara4,				// キャラ４のスキルポイントをMAXにする
		SkillPointMaxChara5,				// キャラ５のスキルポイントをMAXにする
		SkillCutInPause,					// 使用スキルのカットインで一時停止
		SkillCutInResume,					// カットイン再開でストップ呼び出し
		SkillAttackAfterCutInResume,		// カットイン終了後任意のキャラでスキル攻撃してストップ呼び出し
		ActiveAllChara,						// マイチャラ５人のスキルポイントMAXでスキルポイントが光る
		AddTimeSkillCutIn,					// スキルカットインとスキル発動時のカットインを表示させる
		WaitAttackEndChara1OnWaitEnemyDead,	// 敵死亡中にキャラ１の攻撃終了まで待つ
		WaitEnemyDead,						// 敵死亡まで待つ
		BattleClearStart,					// バトルクリアへ
		
		/// <summary>
		/// Sets the length of the BitArray in the constructor.
		/// </summary>
		Max,
	}
	
	/// <summary>
	/// SetCategory(None) runs before battleFunctionBit_ exists. checkCategory sees category_ and
	/// categoryNext_ both None and returns without touching anything, so the still-null bit array
	/// is never read.
	/// </summary>
	public screenTutorial()
	:	base(false)
	{
		SetCategory(eCategory.None);
		category_ = eCategory.None;

		// One bit per eBattleFunction value, all starting cleared.
		battleFunctionBit_ = new BitArray((int)eBattleFunction.Max);
		battleFunctionBit_.SetAll(false);
	}

	// 戦闘チュートリアルクリアアニメーション用
	public void InitBattleClearTime()
	{
		// Only this method and the field initializer set the clear timer to zero. Call it before
		// the clear animation begins its AddBattleClearTime calls.
		battleClearTime_ = 0.0f;
	}

	public void AddBattleClearTime()
	{
		// Accumulation stops once the 3.0 second limit is reached. The last frame can overshoot
		// it: 2.99 plus a 0.02 frame gives 3.01.
		if(battleClearTime_ >= battleClearTimeMax)
		{
			return;
		}
		// Uses Unity frame time, so the wait is about 3 seconds at any frame rate, around 180
		// calls at 60 fps.
		battleClearTime_ += UnityEngine.Time.deltaTime;
	}

	public bool IsEndBattleClearTime()
	{
		// True from the first frame the timer reaches 3.0 until InitBattleClearTime runs again.
		if(battleClearTime_ >= battleClearTimeMax)
		{
			return true;
		}
		return false;
	}
		
	// チュートリアル用のタッチエリアのフラグをセットする
	public void SetActiveTouchScreen(bool flag)
	{
		// allButton is the full-screen touch area. checkCategory shows it when a category starts,
		// endTutorial hides it, and battle steps switch it in between.
		Utility.setActiveFlagGameObject(allButton, flag);
	}

	// チュートリアル用のガチャＲＡＲＥボタンのフラグを取得する
	public bool IsTouchRareGachaButton()
	{
		// Raised by sendButtonMessage on the rare gacha tap during a TouchRareGachaButton step.
		// initGacha lowers it on each gacha step that has a row.
		return isTouchRareGachaButtonFlag_;
	}

	// チュートリアル用のトレーニング画面のボタンのフラグを取得する
	public bool IsTouchReturnButtonCharaInfo()
	{
		// Raised on the return-button tap during a TouchReturnButtonCharaInfo step. Lowered by
		// initGacha like the rare gacha flag.
		return isTouchReturnButtonCharaInfoFlag_;
	}

	// チュートリアル用パーティー編成タッチエリアのフラグの取得
	public bool IsTouchPartyEditEmptyArea()
	{
		// Raised on the empty-slot tap during a TouchPartyEditEmptyArea step. initUnitFormation
		// lowers it on each step that has a row.
		return isTouchPartyEditEmptyAreaFlag_;
	}

	// チュートリアル用パーティー編成キャラアイコンのフラグの取得
	public bool IsTouchPartyEditCharaIcon()
	{
		// Raised on the character icon tap during a TouchPartyEditCharaIcon step. Lowered by
		// initUnitFormation.
		return isTouchPartyEditCharaIconFlag_;
	}

	// チュートリアル用パーティー編成終了のフラグの取得
	public bool IsTouchPartyEditEnd()
	{
		// Raised on the end tap during a TouchPartyEditEnd step. No init method here lowers it.
		return isTouchPartyEditEndFlag_;
	}

	// チュートリアル用戦闘フラグの取得
	public BitArray GetBattleFunctionBit()
	{
		// Returns the field itself, not a copy, so a caller that sets or clears bits changes this
		// object's battle state directly.
		return battleFunctionBit_;
	}
	/// <summary>
	/// Attack mode set by the most recent battle step that set one.
	/// </summary>
	public eBattleAttackMode GetBattleAttackMode()
	{
		return battleAttackMode_;
	}
	/// <summary>
	/// Character a battle step allows to attack. It is None where a step fixes no single character.
	/// </summary>
	public Common.GlobalWork.PartyCharaID GetBattleTargetChara()
	{
		return battleTargetChara_;
	}

	// チュートリアル用のガチャWantedのテクスチャーを設定する
	public GameObject GetTextureWantedRoot()
	{
		// During a GachaCharacterDirection step, sendButtonMessage advances only when this
		// object's Animation is not playing.
		return textureWantedRoot;
	}

	// チュートリアル用メッセージをループして終了待ちをした際にタップした際に反応しないtutorial_data.csvでのfunctionを取得
	private bool checkFunction(eFunction function)
	{

		switch (function)
		{
			case eFunction.None:
			case eFunction.TouchScreen:
			case eFunction.TouchChara1:
			case eFunction.TouchChara5:
			case eFunction.FreeBattleNormalAttackOnly:
			case eFunction.Dummy05:
			case eFunction.Dummy06:
			case eFunction.TouchGachaButton:
			case eFunction.Dummy08:
			case eFunction.Dummy09:
			case eFunction.Dummy10:
			case eFunction.TouchPartyEditCharaIcon:
			case eFunction.TouchBackButtonPartyEdit:
			case eFunction.AttackSkillChara1Once:
			case eFunction.AttackSkillChara2Once:
			case eFunction.TouchScreenAndResume:
			case eFunction.TouchBattle:
			case eFunction.TouchRareGachaButton:
			case eFunction.TouchReturnButtonCharaInfo:
			case eFunction.TouchPartyEditEmptyArea:
			case eFunction.TouchPartyEditEnd:
			case eFunction.FlickSkillChara5:
			case eFunction.FlickSkillChara4:
			case eFunction.FlickSkillChara3:
			case eFunction.FlickSkillChara2:
			case eFunction.FlickSkillChara1:
				return true;
		}
		return false;
	}
	// SCREENのキーワードごとのメッセージ送信
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Only clicks with id 17 are handled; any other input returns false. Each listed local id
		// returns true even when the current function ignores the tap, and unlisted local ids such
		// as 4 or 7 return false.
		if ( pParam.iInputType_ == eInputType.Click && pParam.iId_ == 17 )
		{
			switch (pParam.iLocalId_)
			{
				case 1:	//UI_28_Root(チュートリアル全体を制御するボタン)
					// During the gacha character reveal, a tap advances only when
					// textureWantedRoot and its Animation both exist and the animation has
					// stopped. Taps during playback, or with either object missing, do nothing.
					if (function_ == (int)eFunction.GachaCharacterDirection)
					{
						if( null != textureWantedRoot )
						{
							Animation animation = textureWantedRoot.GetComponent<Animation>();
							//演出中に押してきたらダメです
							if( null != animation && !animation.isPlaying )
							{
								AddStep();
								GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
							}
						}
					}
					else if(function_ == (int)eFunction.TouchReturnButtonCharaInfo)
					{
						// AddStep runs before the flag is set, and the order matters. initGacha
						// inside AddStep lowers this flag, and the assignment after it raises it
						// again for whoever polls IsTouchReturnButtonCharaInfo.
						AddStep();
						isTouchReturnButtonCharaInfoFlag_ = true;

						GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					}
					else if(function_ == (int)eFunction.TouchPartyEditEnd)
					{
						AddStep();
						// Same order as the return button, though initUnitFormation does not lower
						// this flag.
						isTouchPartyEditEndFlag_ = true;

						GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					}
					else if(function_ == (int)eFunction.TouchScreenAndResume)
					{
						// Does not call AddStep. It only raises ResumeNextStep, and AddStep clears
						// that bit again when the step does move on.
						battleFunctionBit_.Set((int)eBattleFunction.ResumeNextStep,true);
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					}
					else if( function_ == (int)eFunction.TouchScreen || checkFunction((eFunction)function_) == false )
					{
						AddStep();
						GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					}
					return true;
				case 2:
					// A character 1 tap raises AttackChara1 and HitStop. This method does not
					// advance the step here.
					if(function_ == (int)eFunction.TouchChara1)
					{
						battleFunctionBit_.Set((int)eBattleFunction.AttackChara1,true);
						battleFunctionBit_.Set((int)eBattleFunction.HitStop,true);
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					}
					return true;
				case 3:
					// A character 5 tap raises the attack, resume and wait-for-attack-end bits
					// together. Step 7 of initBattleBasic later clears WaitAttackEndChara5.
					if(function_ == (int)eFunction.TouchChara5)
					{
						battleFunctionBit_.Set((int)eBattleFunction.AttackChara5,true);
						battleFunctionBit_.Set((int)eBattleFunction.Resume,true);
						battleFunctionBit_.Set((int)eBattleFunction.WaitAttackEndChara5,true);
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					}
					return true;
				case 5: // ガチャＲＡＲＥボタン以外は除外
					// AddStep comes before the flag again, because initGacha clears
					// isTouchRareGachaButtonFlag_ inside AddStep.
					if(function_ == (int)eFunction.TouchRareGachaButton)
					{
						AddStep();
						isTouchRareGachaButtonFlag_ = true;

						GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					}
					return true;
				case 6:	// ガチャボタン以外は除外
					// The gacha button advances the step without setting a flag. Other functions
					// ignore taps on local id 6.
					if(function_ == (int)eFunction.TouchGachaButton)
					{
						AddStep();
						GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					}
					return true;
				case 9: // キャラ編成する空き補助スキルパーティ以外は除外
					// Flag after AddStep, because initUnitFormation lowers
					// isTouchPartyEditEmptyAreaFlag_ inside it.
					if(function_ == (int)eFunction.TouchPartyEditEmptyArea)
					{
						AddStep();
						isTouchPartyEditEmptyAreaFlag_ = true;

						GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					}
					return true;
				case 10:	// キャラクターアイコン以外は除外
					// Same ordering: initUnitFormation lowers the icon flag inside AddStep.
					if(function_ == (int)eFunction.TouchPartyEditCharaIcon)
					{
						AddStep();
						isTouchPartyEditCharaIconFlag_ = true;

						GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					}
					return true;
			}
		}
		return false;
	}

	// 初回プレイかどうか
	public bool IsFirstPlay()
	{
		// True until GameManager reports the first play as cleared.
		if (!GameManager.isFirstPlayClear())
		{
			return true;
		}
		return false;
	}

	// チュートリアル最中は画面遷移不可
	public bool IsTutorial()
	{
		// A requested category counts as running, so this stays true from an accepted SetCategory
		// until endTutorial or a rejected request clears both fields.
		if (category_ != eCategory.None)
		{
			return true;
		}
		if ( categoryNext_ != eCategory.None )
		{
			return true;
		}
		return false;
	}

	// チュートリアルのステップを変更
	public void SetCategory(eCategory category)
	{
		// Stores the request and checks it at once in checkCategory. A category whose flag is
		// already set or whose table or first row is missing ends as None. Passing the current
		// category does nothing, so step_ is kept.
		categoryNext_ = category;
		checkCategory();
	}

	// 今のステップを取得
	public eCategory GetCategory()
	{
		// Every method here leaves categoryNext_ equal to category_, so both branches give the
		// same answer.
		if (categoryNext_ != eCategory.None)
		{
			return categoryNext_;
		}
		if (category_ != eCategory.None)
		{
			return category_;
		}
		return eCategory.None;
	}

	// step_が今正しいのかどうかの判定用
	public int GetStep()
	{
		// 0 right after a category change, and 1 after the first AddStep.
		return step_;
	}

	// 次のstep_に進む
	public bool AddStep()
	{
		// The overlay and function are cleared even with no tutorial running. With category None,
		// AddStep still hides the plate and temp object, then returns false without touching
		// step_.
		clearTempObject();
		clearText();
		function_ = (int)eFunction.None;
		if (GetCategory() == eCategory.None)
		{
			return false;
		}
		// For example, right after SetCategory(Gacha) step_ is 0; AddStep makes it 1, and
		// initGacha shows the row found for step 1.
		step_++;	// iStepを１足す
		// These two battle bits hold only for the step in which they were raised. Every other bit
		// stays set until a step clears it.
		battleFunctionBit_.Set((int)eBattleFunction.ResumeNextStep, false); // チュートリアルの戦闘用動作
		battleFunctionBit_.Set((int)eBattleFunction.GetDropItem, false);

		// stepInit can end the category: an init method whose table reports its end runs EndStep
		// and then either endTutorial or a server flag request.
		stepInit();
		return true;
	}

	// Step終了
	private void EndStep()
	{
		// Hides the speech plate parts and the position anchors. allButton and tonedown are left
		// to checkCategory and endTutorial.
		Utility.setActiveFlagGameObject(plateMessage, false);
		Utility.setActiveFlagGameObject(plateMessageArrow, false);
		Utility.setActiveFlagGameObject(plateMessageText, false);
		Utility.setActiveFlagGameObject(plateMessageText2, false);
		Utility.setActiveFlagGameObject(plateMessageCharacter, false);
		Utility.setActiveFlagGameObject(position, false);
	}

	// 一時的にゲームオブジェクトを生成する
	// ゲームオブジェクトは各stepの最後で評価してください
	private void setTempObject(string name)
	{
		// Finds the named child under anchorObject and shows it. Only one temp object is tracked
		// at a time; AddStep clears it before each step's init sets a new one.
		tempObject = Utility.getGameObject(anchorObject, name);
		Utility.setActiveFlagGameObject(tempObject, true);
	}

	// 一時的にゲームオブジェクトを破棄用
	private void clearTempObject()
	{
		// Hides and forgets the current temp object. Does nothing when none is set.
		if (null != tempObject)
		{
			Utility.setActiveFlagGameObject(tempObject, false);
			tempObject = null;
		}
	}
	// step毎で評価
	private void stepInit()
	{
		// Dispatches on category_. None, Home, Pub and NetWait have no case, and checkCategory
		// replaces Home and Pub with Home1-3 or Pub1-3 before category_ is set.
		switch (category_)
		{
			case eCategory.BattleBasic:
				initBattleBasic();
				break;
			case eCategory.BattlePractical:
				initBattlePractical();
				break;
			case eCategory.Gacha:
				initGacha();
				break;
			case eCategory.UnitFormation:
				initUnitFormation();
				break;
			case eCategory.Home1:
				initHome1();
				break;
			case eCategory.Home2:
				initHome2();
				break;
			case eCategory.Home3:
				initHome3();
				break;
			case eCategory.Pub1:
				initPub1();
				break;
			case eCategory.Pub2:
				initPub2();
				break;
			case eCategory.Pub3:
				initPub3();
				break;
			case eCategory.Arena:
				initArena();
				break;
			case eCategory.UnitStrength:
				initUnitStrength();
				break;
			case eCategory.UnitEvolve:
				initUnitEvolve();
				break;
			case eCategory.Reserve:
				initUnitReserve();
				break;
			case eCategory.Equip:
				initEquip();
				break;
			case eCategory.Cook:
				initCook();
				break;
		}
	}
	
	// キャラのセリフのテキスト設定用
	private void setText(EResourceMessage messageId, int pos, ulong text_no, ulong image_no, ulong cursor)
	{
		// Looks up the line by the row's id in the category's message set. A missing or empty text
		// hides the plate and skips all other display work.
		string messageString = SystemManager.getMessageManager().getMessageCode(messageId, text_no);
		if (messageString == null || messageString.Length == 0)
		{
			Utility.setActiveFlagGameObject(plateMessage, false);
		}
		else
		{
			bool bChara = false;
			// image_no picks the speaker sprite. Only values 1 and 2 set bChara.
			switch ((eImageNo)image_no)
			{
				case eImageNo.Character1:
					bChara = true;
					UISprite sprite = plateMessageCharacter.GetComponent<UISprite>();
					sprite.spriteName = "tutorial_chara_01";
					break;
				case eImageNo.Character2:
					bChara = true;
					sprite = plateMessageCharacter.GetComponent<UISprite>();
					sprite.spriteName = "tutorial_chara_02";
					break;
			}
			// The plate is shown only with a known speaker and a non-zero position. For example, a
			// row with image_no 1 and text_pos 0 hides the plate even though its text exists.
			if(!bChara || pos == 0)
			{
				Utility.setActiveFlagGameObject(plateMessage, false);
			}
			else
			{
				Utility.setActiveFlagGameObject(plateMessage, true);
				// A non-zero cursor column shows the arrow on the plate.
				if(cursor!=0)
				{
					Utility.setActiveFlagGameObject(plateMessageArrow, true);
				}
				else
				{
					Utility.setActiveFlagGameObject(plateMessageArrow, false);
				}
				Utility.setActiveFlagGameObject(plateMessageCharacter, true);
				// Character2 lines use the second label and all others the first. Only one of the
				// two labels is visible at a time.
				if (image_no == (ulong)eImageNo.Character2)
				{
					Utility.setActiveFlagGameObject(plateMessageText, false);
					Utility.setActiveFlagGameObject(plateMessageText2, true);
					plateMessageText2.GetComponent<UILabel>().text = messageString;
				}
				else
				{
					Utility.setActiveFlagGameObject(plateMessageText, true);
					Utility.setActiveFlagGameObject(plateMessageText2, false);
					plateMessageText.GetComponent<UILabel>().text = messageString;
				}
				// Copies the local position of the matching anchor under position. A pos outside
				// 1-3 leaves the plate where an earlier step put it.
				switch ((eTextPos)pos)
				{
					case eTextPos.Up:
						GameObject obj = Utility.getGameObject(position, "message_plate_up");
						plateMessage.transform.localPosition = obj.transform.localPosition;
						break;
					case eTextPos.Center:
						obj = Utility.getGameObject(position, "message_plate_center");
						plateMessage.transform.localPosition = obj.transform.localPosition;
						break;
					case eTextPos.Down:
						obj = Utility.getGameObject(position, "message_plate_down");
						plateMessage.transform.localPosition = obj.transform.localPosition;
						break;
				}
			}
		}
	}

	// テキスト消してるだけ
	private void clearText()
	{
		Utility.setActiveFlagGameObject(plateMessage, false);

	}

	private void setVoice(ulong voice_no)
	{
		// Voice number 0 in the data means the row has no voice.
		if (voice_no == 0)
		{
			return;
		}
		SystemManager.getSoundManager().PlayVoice((int)voice_no);
	}

	/// <summary>
	/// Battle basic reads table index 2 and TUTORIAL_002_TEXT. When the table reports its end, the
	/// tutorial ends locally through endTutorial, without the server flag request that the screen
	/// tutorials send.
	/// </summary>
	private void initBattleBasic()
	{
		if (_data[2] == null)
		{
			return; 
		}
		if (_data[2].checkDataEnd(step_))
		{
			EndStep();
			endTutorial();
			return;
		}
		tutorialData.Data data = _data[2].getDataSearch(step_);
		// A step without a row is a silent battle phase: the text is hidden and only battle bits
		// or buttons change. For example, step 9 limits attacks to Normal with no fixed character,
		// hides the touch area and waits for the enemy turn.
		if (data == null)
		{
			clearText();
			switch(step_)
			{
				case 4:
					battleFunctionBit_.Set((int)eBattleFunction.HitStop,true);
					break;
				case 6:
					battleFunctionBit_.Set((int)eBattleFunction.Resume,true);
					battleFunctionBit_.Set((int)eBattleFunction.WaitAttackEndChara5,true);
					break;
				case 9:
					battleAttackMode_ = eBattleAttackMode.Normal;
					battleTargetChara_ = Common.GlobalWork.PartyCharaID.None;
					battleFunctionBit_.Set((int)eBattleFunction.ResumeNextStep,false);
					battleFunctionBit_.Set((int)eBattleFunction.WaitEnemyTurnEnd,true);
					Utility.setActiveFlagGameObject(allButton, false);
					break;
				case 14:
					battleAttackMode_ = eBattleAttackMode.Normal;
					Utility.setActiveFlagGameObject(allButton, false);
					battleFunctionBit_.Set((int)eBattleFunction.WaitBattleEnd,true);
					break;
			}
			return;
		}
		// A step with a row shows text and voice first, then the per-step setup, then the function
		// setup. The function switch can therefore override what the step switch set.
		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_002_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
		switch (step_)
		{
			// Step 1 clears PlayerTurnAddStep; this class never raises that bit itself.
			case 1:
				battleFunctionBit_.Set((int)eBattleFunction.PlayerTurnAddStep, false);
				break;
			case 2:
				setTempObject("UI_28_battle1_02");
				break;
			case 3:
				// Steps 3 and 5 each allow a normal attack by one character (member 1, then member
				// 5). They hide the touch area and that step's own button and raise
				// AttackAnyCharaNextStep.
				setTempObject("UI_28_battle1_03");
				battleFunctionBit_.Set((int)eBattleFunction.AttackAnyCharaNextStep, true);
				battleAttackMode_ = eBattleAttackMode.Normal;
				battleTargetChara_ = Common.GlobalWork.PartyCharaID.Member1;
				Utility.setActiveFlagGameObject(allButton, false);
				Utility.setActiveFlagGameObject(battle1_3_button, false);
				break;
			case 5:
				setTempObject("UI_28_battle1_05");
				battleFunctionBit_.Set((int)eBattleFunction.AttackAnyCharaNextStep, true);
				battleAttackMode_ = eBattleAttackMode.Normal;
				battleTargetChara_ = Common.GlobalWork.PartyCharaID.Member5;
				Utility.setActiveFlagGameObject(allButton, false);
				Utility.setActiveFlagGameObject(battle1_5_button, false);
				break;
			case 7:
				setTempObject("UI_28_battle1_07");
				// Step 7 clears the WaitAttackEndChara5 bit raised at step 6 or by the character 5
				// tap, and shows the touch area again.
				battleFunctionBit_.Set((int)eBattleFunction.WaitAttackEndChara5, false);
				Utility.setActiveFlagGameObject(allButton, true);
				break;
			case 8:
				break;
			case 10:
				// Step 10 ends the enemy-turn wait begun at silent step 9.
				battleFunctionBit_.Set((int)eBattleFunction.WaitEnemyTurnEnd, false);
				Utility.setActiveFlagGameObject(allButton, true);
				break;
			case 13:
				break;
			case 15:
				Utility.setActiveFlagGameObject(allButton, true);
				// Step 15 ends the battle-end wait begun at silent step 14 or by
				// FreeBattleNormalAttackOnly.
				battleFunctionBit_.Set((int)eBattleFunction.WaitBattleEnd, false);
				break;
			case 16:
				setTempObject("UI_28_battle1_16");
				break;
		}

		switch( (eFunction)function_ )
		{
		// Applies on any step whose row carries this function: a normal attack by any character,
		// with the touch area hidden, until the battle ends.
		case eFunction.FreeBattleNormalAttackOnly:
			battleAttackMode_ = eBattleAttackMode.Normal;
			Utility.setActiveFlagGameObject(allButton, false);
			battleFunctionBit_.Set((int)eBattleFunction.AttackAnyCharaNextStep,true);
			battleFunctionBit_.Set((int)eBattleFunction.WaitBattleEnd,true);
			break;
		}
	}

	/// <summary>
	/// Battle practical reads table index 6 and TUTORIAL_006_TEXT. Like battle basic, its end is
	/// handled locally by endTutorial with no server request.
	/// </summary>
	private void initBattlePractical()
	{
		if (_data[6] == null)
		{
			return; 
		}
		if (_data[6].checkDataEnd(step_))
		{
			EndStep();
			endTutorial();
			return;
		}
		tutorialData.Data data = _data[6].getDataSearch(step_);
		// There are no silent phases here. A step without a row shows nothing, since AddStep
		// already hid the text, and changes no battle state.
		if (data == null)
		{
			return;
		}

		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_006_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
		switch (step_)
		{
			case 1:
				// Steps 1, 7 and 17 show the touch area; the attack functions below hide it again.
				SetActiveTouchScreen(true);
				break;
			case 2:
				setTempObject("UI_28_battle2_02");
				break;
			// Steps 2 to 4 show the same guide object. Each AddStep hides it and the next step
			// shows it again.
			case 3:
				setTempObject("UI_28_battle2_02");
				break;
			case 4:
				setTempObject("UI_28_battle2_02");
				break;
			case 5:
				setTempObject("UI_28_battle2_05");
				break;
			case 7:
				SetActiveTouchScreen(true);
				break;
			case 8:
				break;
			case 9:
				break;
			case 10:
				setTempObject("UI_28_battle2_10");
				break;
			case 11:
				setTempObject("UI_28_battle2_11");
				break;
			case 12:
				setTempObject("UI_28_battle2_12");
				break;
			case 13:
				setTempObject("UI_28_battle2_13");
				break;
			case 14:
				setTempObject("UI_28_battle2_14");
				break;
			case 15:
				setTempObject("UI_28_battle2_15");
				break;
			case 17:
				SetActiveTouchScreen(true);
				// Step 17 also raises BattleClearStart, which no method here clears.
				battleFunctionBit_.Set((int)eBattleFunction.BattleClearStart,true);
				break;
			case 19:
				setTempObject("UI_28_battle2_19");
				break;
		}
		// Each attack function fixes the mode to Skill and one character, hides the touch area and
		// raises SkillAttackAnyCharaNextStep. They differ in the extra bits: FlickSkillChara1
		// waits for character 1's attack while the enemy dies, FlickSkillChara2 to 4 pause for the
		// cut-in and add cut-in time, and FlickSkillChara5 only pauses.
		switch ((eFunction)function_)
		{
			case eFunction.TouchBattle:		// 通常戦闘中
				battleFunctionBit_.Set((int)eBattleFunction.AttackAnyCharaNextStep,true);
				battleFunctionBit_.Set((int)eBattleFunction.WaitEnemyTurnEnd,true);
				SetActiveTouchScreen(false);
				battleTargetChara_ = Common.GlobalWork.PartyCharaID.None;
				break;
			case eFunction.AttackSkillChara1Once:
				battleFunctionBit_.Set((int)eBattleFunction.SkillAttackAnyCharaNextStep,true);
				battleFunctionBit_.Set((int)eBattleFunction.WaitAttackEndChara1OnWaitEnemyDead,true);	
				SetActiveTouchScreen(false);
				battleAttackMode_ = eBattleAttackMode.Skill;
				battleTargetChara_ = Common.GlobalWork.PartyCharaID.Member1;
				break;
			case eFunction.AttackSkillChara2Once:
				battleFunctionBit_.Set((int)eBattleFunction.SkillAttackAnyCharaNextStep,true);
				battleFunctionBit_.Set((int)eBattleFunction.SkillCutInPause,true);	
				SetActiveTouchScreen(false);
				battleAttackMode_ = eBattleAttackMode.Skill;
				battleTargetChara_ = Common.GlobalWork.PartyCharaID.Member2;
				break;
			// The skill point functions only raise bits. Their step then advances on a plain tap,
			// because checkFunction rejects these two functions.
			case eFunction.SkillPointMaxChara1:
				battleFunctionBit_.Set((int)eBattleFunction.SkillPointMaxChara1,true);
				break;
			case eFunction.SkillPointMaxAndActive:
				battleFunctionBit_.Set((int)eBattleFunction.ActiveAllChara,true);
				battleFunctionBit_.Set((int)eBattleFunction.SkillPointMaxChara1,true);
				battleFunctionBit_.Set((int)eBattleFunction.SkillPointMaxChara2,true);
				battleFunctionBit_.Set((int)eBattleFunction.SkillPointMaxChara3,true);
				battleFunctionBit_.Set((int)eBattleFunction.SkillPointMaxChara4,true);
				battleFunctionBit_.Set((int)eBattleFunction.SkillPointMaxChara5,true);
				break;
			case eFunction.FlickSkillChara1:
				battleFunctionBit_.Set((int)eBattleFunction.SkillAttackAnyCharaNextStep,true);
				battleFunctionBit_.Set((int)eBattleFunction.SkillAttackAfterCutInResume,true);
				battleFunctionBit_.Set((int)eBattleFunction.AddTimeSkillCutIn,true);
				battleFunctionBit_.Set((int)eBattleFunction.WaitAttackEndChara1OnWaitEnemyDead,true);	
				SetActiveTouchScreen(false);
				battleAttackMode_ = eBattleAttackMode.Skill;
				battleTargetChara_ = Common.GlobalWork.PartyCharaID.Member1;
				break;
			case eFunction.FlickSkillChara2:
				battleFunctionBit_.Set((int)eBattleFunction.SkillAttackAnyCharaNextStep,true);
				battleFunctionBit_.Set((int)eBattleFunction.SkillCutInPause,true);	
				battleFunctionBit_.Set((int)eBattleFunction.AddTimeSkillCutIn,true);
				SetActiveTouchScreen(false);
				battleAttackMode_ = eBattleAttackMode.Skill;
				battleTargetChara_ = Common.GlobalWork.PartyCharaID.Member2;
				break;
			case eFunction.FlickSkillChara3:
				battleFunctionBit_.Set((int)eBattleFunction.SkillAttackAnyCharaNextStep,true);
				battleFunctionBit_.Set((int)eBattleFunction.SkillCutInPause,true);	
				battleFunctionBit_.Set((int)eBattleFunction.AddTimeSkillCutIn,true);
				SetActiveTouchScreen(false);
				battleAttackMode_ = eBattleAttackMode.Skill;
				battleTargetChara_ = Common.GlobalWork.PartyCharaID.Member3;
				break;
			case eFunction.FlickSkillChara4:
				battleFunctionBit_.Set((int)eBattleFunction.SkillAttackAnyCharaNextStep,true);
				battleFunctionBit_.Set((int)eBattleFunction.SkillCutInPause,true);	
				battleFunctionBit_.Set((int)eBattleFunction.AddTimeSkillCutIn,true);
				SetActiveTouchScreen(false);
				battleAttackMode_ = eBattleAttackMode.Skill;
				battleTargetChara_ = Common.GlobalWork.PartyCharaID.Member4;
				break;
			case eFunction.FlickSkillChara5:
				battleFunctionBit_.Set((int)eBattleFunction.SkillAttackAnyCharaNextStep,true);
				battleFunctionBit_.Set((int)eBattleFunction.SkillCutInPause,true);	
				SetActiveTouchScreen(false);
				battleAttackMode_ = eBattleAttackMode.Skill;
				battleTargetChara_ = Common.GlobalWork.PartyCharaID.Member5;
				break;
		}
	}

	// ガチャ
	private void initGacha()
	{
		// Gacha uses its enum value 3 as both table index and server flag id.
		if (_data[(int)eCategory.Gacha] == null)
		{
			return; 
		}
		// On completion the local flag is set, a server request starts and the indicator is shown.
		// category_ stays Gacha until update() sees the request end, then switches my page and
		// calls endTutorial.
		if (_data[(int)eCategory.Gacha].checkDataEnd(step_))
		{
			EndStep();
			GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_Gacha);
			_iNetReqTutorial = new INetReqTutorials_setFlag((uint)eCategory.Gacha);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			return;
		}
		tutorialData.Data data = _data[(int)eCategory.Gacha].getDataSearch(step_);
		if (data == null)
		{
			return;
		}
		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_003_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
		// The two gacha touch flags are lowered after this switch, only on steps that have a row.
		// Steps without a row return early and leave them as they were.
		switch (step_)
		{
			case 2:
				setTempObject("UI_28_wanted_02");
				break;
			case 3:
				setTempObject("UI_28_wanted_03");
				break;
			case 4:
				setTempObject("UI_28_wanted_04");
				break;
			case 6:
				setTempObject("UI_28_wanted_06");
				break;
		}
		// ガチャタイプ変更ボタンのフラグを降ろす
		isTouchRareGachaButtonFlag_ = false;

		// トレーニングから戻る場合
		isTouchReturnButtonCharaInfoFlag_ = false;
	}

	// パーティ編成
	private void initUnitFormation()
	{
		// Party formation uses its enum value 4 as both table index and server flag id, with the
		// same completion path as gacha.
		if (_data[(int)eCategory.UnitFormation] == null)
		{
			return; 
		}
		if (_data[(int)eCategory.UnitFormation].checkDataEnd(step_))
		{
			EndStep();
			GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_UnitFormation);
			_iNetReqTutorial = new INetReqTutorials_setFlag((uint)eCategory.UnitFormation);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			return;
		}
		tutorialData.Data data = _data[(int)eCategory.UnitFormation].getDataSearch(step_);
		if (data == null)
		{
			return;
		}

		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_004_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
		// As in initGacha, the two edit flags are lowered only on steps that have a row.
		switch (step_)
		{
			case 2:
				setTempObject("UI_28_party_hensei_02");
				break;
			case 3:
				setTempObject("UI_28_party_hensei_03");
				break;
			case 4:
				setTempObject("UI_28_party_hensei_04");
				break;
		}
		// パーティー編成空きエリアフラグを降ろす
		isTouchPartyEditEmptyAreaFlag_ = false;

		// パーティー編成キャラアイコンのフラグを降ろす
		isTouchPartyEditCharaIconFlag_ = false;
	}

	// 初回プレイ後のマイページ1
	private void initHome1()
	{
		// Home1 uses table and flag id 8. Its completion sets FirstPlayEnd, so the next Home
		// request resolves to Home2.
		if (_data[8] == null)
		{
			return;
		}
		if (_data[8].checkDataEnd(step_))
		{
			EndStep();
			GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_FirstPlayEnd);
			_iNetReqTutorial = new INetReqTutorials_setFlag(8u);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			return;
		}
		tutorialData.Data data = _data[8].getDataSearch(step_);
		if (data == null)
		{
			return;
		}
		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_008_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
	}

	// 初回プレイ後のマイページ2
	private void initHome2()
	{
		// Home2 uses table and flag id 9. Its completion lets Home resolve to Home3.
		if (_data[9] == null)
		{
			return;
		}
		if (_data[9].checkDataEnd(step_))
		{
			EndStep();
			GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_HomeStep2);
			_iNetReqTutorial = new INetReqTutorials_setFlag(9u);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			return;
		}
		tutorialData.Data data = _data[9].getDataSearch(step_);
		if (data == null)
		{
			return;
		}
		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_009_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
	}

	// 初回プレイ後のマイページ3
	private void initHome3()
	{
		// Home3 uses table and flag id 10. Once its flag is set, a Home request finds nothing left
		// and ends as None.
		if (_data[10] == null)
		{
			return;
		}
		if (_data[10].checkDataEnd(step_))
		{
			EndStep();
			GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_HomeStep3);
			_iNetReqTutorial = new INetReqTutorials_setFlag(10u);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			return;
		}
		tutorialData.Data data = _data[10].getDataSearch(step_);
		if (data == null)
		{
			return;
		}
		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_010_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
	}

	// ゆく店チュートリアル１
	private void initPub1()
	{
		// Pub1 to Pub3 mirror the Home chain, with table and flag ids 11, 12 and 13 in order.
		if (_data[11] == null)
		{
			return;
		}
		if (_data[11].checkDataEnd(step_))
		{
			EndStep();
			GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_PubStep1);
			_iNetReqTutorial = new INetReqTutorials_setFlag(11u);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			return;
		}
		tutorialData.Data data = _data[11].getDataSearch(step_);
		if (data == null)
		{
			return;
		}
		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_011_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
	}

	private void initPub2()
	{
		if (_data[12] == null)
		{
			return;
		}
		if (_data[12].checkDataEnd(step_))
		{
			EndStep();
			GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_PubStep2);
			_iNetReqTutorial = new INetReqTutorials_setFlag(12u);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			return;
		}
		tutorialData.Data data = _data[12].getDataSearch(step_);
		if (data == null)
		{
			return;
		}
		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_012_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
	}

	private void initPub3()
	{
		if (_data[13] == null)
		{
			return;
		}
		if (_data[13].checkDataEnd(step_))
		{
			EndStep();
			GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_PubStep3);
			_iNetReqTutorial = new INetReqTutorials_setFlag(13u);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			return;
		}
		tutorialData.Data data = _data[13].getDataSearch(step_);
		if (data == null)
		{
			return;
		}
		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_013_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
	}

	/// <summary>
	/// Arena, UnitStrength, UnitEvolve, Reserve, Equip and Cook each use one number as both table
	/// index and flag id: 14, 15, 16, 17, 18 and 19 in that order.
	/// </summary>
	private void initArena()
	{
		if (_data[14] == null)
		{
			return;
		}
		if (_data[14].checkDataEnd(step_))
		{
			EndStep();
			GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_Arena);
			_iNetReqTutorial = new INetReqTutorials_setFlag(14u);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			return;
		}
		tutorialData.Data data = _data[14].getDataSearch(step_);
		if (data == null)
		{
			return;
		}
		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_014_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
	}
	private void initUnitStrength()
	{
		if (_data[15] == null)
		{
			return;
		}
		if (_data[15].checkDataEnd(step_))
		{
			EndStep();
			GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_UnitStrength);
			_iNetReqTutorial = new INetReqTutorials_setFlag(15u);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			return;
		}
		tutorialData.Data data = _data[15].getDataSearch(step_);
		if (data == null)
		{
			return;
		}
		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_015_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
	}
	private void initUnitEvolve()
	{
		if (_data[16] == null)
		{
			return;
		}
		if (_data[16].checkDataEnd(step_))
		{
			EndStep();
			GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_UnitEvolve);
			_iNetReqTutorial = new INetReqTutorials_setFlag(16u);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			return;
		}
		tutorialData.Data data = _data[16].getDataSearch(step_);
		if (data == null)
		{
			return;
		}
		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_016_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
	}
	private void initUnitReserve()
	{
		if (_data[17] == null)
		{
			return;
		}
		if (_data[17].checkDataEnd(step_))
		{
			EndStep();
			GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_Reserve);
			_iNetReqTutorial = new INetReqTutorials_setFlag(17u);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			return;
		}
		tutorialData.Data data = _data[17].getDataSearch(step_);
		if (data == null)
		{
			return;
		}
		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_017_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
	}
	private void initEquip()
	{
		if (_data[18] == null)
		{
			return;
		}
		if (_data[18].checkDataEnd(step_))
		{
			EndStep();
			GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_Equip);
			_iNetReqTutorial = new INetReqTutorials_setFlag(18u);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			return;
		}
		tutorialData.Data data = _data[18].getDataSearch(step_);
		if (data == null)
		{
			return;
		}
		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_018_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
	}
	/// <summary>
	/// Cook reads the last table, index 19, which is _Max - 1.
	/// </summary>
	private void initCook()
	{
		if (_data[19] == null)
		{
			return;
		}
		if (_data[19].checkDataEnd(step_))
		{
			EndStep();
			GameManager.setTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_Cook);
			_iNetReqTutorial = new INetReqTutorials_setFlag(19u);
			GameManager.getScreenResident().getIndicator().setDisp(true);
			return;
		}
		tutorialData.Data data = _data[19].getDataSearch(step_);
		if (data == null)
		{
			return;
		}
		function_ = (int)data.function;
		int pos = (int)data.text_pos;
		setText(EResourceMessage.TUTORIAL_019_TEXT, pos, data.id, data.image_no, data.cursor);
		setVoice(data.voice);
	}

	// カテゴリ切り替えと、チュートリアルの設定
	private void checkCategory()
	{
		// Runs only when the request differs from the running category. Repeating the current
		// category keeps step_ and the overlay as they are.
		if (category_ != categoryNext_)
		{
			// Leaving a running category hides its touch area, tonedown and speech plate before
			// the new request is checked, so a rejected request still clears the old overlay.
			if (category_ != eCategory.None)
			{
				Utility.setActiveFlagGameObject(allButton, false);
				Utility.setActiveFlagGameObject(tonedown, false);
				EndStep();
			}

			// A category starts only if its local flag is unset, its table exists and row 0 has a
			// non-zero id. Otherwise categoryFlag stays false.
			bool categoryFlag = false;
			switch (categoryNext_)
			{
				case eCategory.BattleBasic:
					if (!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_BattleBasic))
					{
						if (_data[2] != null)
						{
							tutorialData.Data data = _data[2].getData(0);
							if (data != null && data.id != 0)
							{
								categoryFlag = true;
							}
						}
					}
					break;
				case eCategory.BattlePractical:
					if (!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_BattlePractical))
					{
						if (_data[6] != null)
						{
							tutorialData.Data data = _data[6].getData(0);
							if (data != null && data.id != 0)
							{
								categoryFlag = true;
							}
						}
					}
					break;
				case eCategory.Gacha:
					if (!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_Gacha))
					{
						if (_data[(int)eCategory.Gacha] != null)
						{
							tutorialData.Data data = _data[(int)eCategory.Gacha].getData(0);
							if (data != null && data.id != 0)
							{
								categoryFlag = true;
							}
						}
					}
					break;
				case eCategory.UnitFormation:
					if (!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_UnitFormation))
					{
						if (_data[(int)eCategory.UnitFormation] != null)
						{
							tutorialData.Data data = _data[(int)eCategory.UnitFormation].getData(0);
							if (data != null && data.id != 0)
							{
								categoryFlag = true;
							}
						}
					}
					break;
				// Home resolves to the first unfinished one of Home1, Home2 and Home3. For
				// example, with FirstPlayEnd set and HomeStep2 unset, it becomes Home2 if table
				// 9's row 0 qualifies; if that table is missing, Home3 is not tried and the
				// request ends as None.
				case eCategory.ExplainStart:
					if(!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_FirstPlayEnd))
					{
						if(_data[8] != null)
						{
							tutorialData.Data data = _data[8].getData(0);
							if(data != null && data.id != 0)
							{
								categoryNext_ = eCategory.Home1;
								categoryFlag = true;
							}
						}
					}
					else if(!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_HomeStep2))
					{
						if(_data[9] != null)
						{
							tutorialData.Data data = _data[9].getData(0);
							if(data != null && data.id != 0)
							{
								categoryNext_ = eCategory.Home2;
								categoryFlag = true;
							}
						}
					}
					else if(!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_HomeStep3))
					{
						if(_data[10] != null)
						{
							tutorialData.Data data = _data[10].getData(0);
							if(data != null && data.id != 0)
							{
								categoryNext_ = eCategory.Home3;
								categoryFlag = true;
							}
						}
					}
					break;
				// Pub follows the same chain with PubStep1-3 and tables 11 to 13.
				case eCategory.Pub:
					if(!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_PubStep1))
					{
						if(_data[11] != null)
						{
							tutorialData.Data data = _data[11].getData(0);
							if(data != null && data.id != 0)
							{
								categoryNext_ = eCategory.Pub1;
								categoryFlag = true;
							}
						}
					}
					else if(!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_PubStep2))
					{
						if(_data[12] != null)
						{
							tutorialData.Data data = _data[12].getData(0);
							if(data != null && data.id != 0)
							{
								categoryNext_ = eCategory.Pub2;
								categoryFlag = true;
							}
						}
					}
					else if(!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_PubStep3))
					{
						if(_data[13] != null)
						{
							tutorialData.Data data = _data[13].getData(0);
							if(data != null && data.id != 0)
							{
								categoryNext_ = eCategory.Pub3;
								categoryFlag = true;
							}
						}
					}
					break;
				case eCategory.Arena:
					if (!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_Arena))
					{
						if (_data[14] != null)
						{
							tutorialData.Data data = _data[14].getData(0);
							if (data != null && data.id != 0)
							{
								categoryFlag = true;
							}
						}
					}
					break;
				case eCategory.UnitStrength:
					if (!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_UnitStrength))
					{
						if (_data[15] != null)
						{
							tutorialData.Data data = _data[15].getData(0);
							if (data != null && data.id != 0)
							{
								categoryFlag = true;
							}
						}
					}
					break;
				case eCategory.UnitEvolve:
					if (!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_UnitEvolve))
					{
						if (_data[16] != null)
						{
							tutorialData.Data data = _data[16].getData(0);
							if (data != null && data.id != 0)
							{
								categoryFlag = true;
							}
						}
					}
					break;
				case eCategory.Reserve:
					if (!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_Reserve))
					{
						// Reserve also needs the my page screen. Its player level must be at least
						// the defined sub-party level: with a threshold of 10, a level 10 player
						// starts it and a level 9 player does not. With no my page screen the
						// request is rejected.
						uint myPageId = SystemManager.getScreenId<screenMyPage>();
						if(myPageId != 0)
						{
							INetReqMypages_getSyncMypageData.SPlayerData playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessage(myPageId ,screenMyPage.eReceiveMessage.GetPlayerData);
							INetReqMypages_getSyncMypageData.SDefine defineData = (INetReqMypages_getSyncMypageData.SDefine)sendMessage(myPageId ,screenMyPage.eReceiveMessage.GetDefineData);
							if((uint)defineData.tutorial_sub_party_lv <= playerData.playerRef.lv && _data[17] != null)
							{
								tutorialData.Data data = _data[17].getData(0);
								if (data != null && data.id != 0)
								{
									categoryFlag = true;
								}
							}
						}
					}
					break;
				case eCategory.Equip:
					if (!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_Equip))
					{
						if (_data[18] != null)
						{
							tutorialData.Data data = _data[18].getData(0);
							if (data != null && data.id != 0)
							{
								categoryFlag = true;
							}
						}
					}
					break;
				case eCategory.Cook:
					if (!GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_Cook))
					{
						if (_data[19] != null)
						{
							tutorialData.Data data = _data[19].getData(0);
							if (data != null && data.id != 0)
							{
								categoryFlag = true;
							}
						}
					}
					break;
			}
			
			// チュートリアル終了
			if (categoryFlag == false)
			{
				// A rejected request, including any category with no case here such as Home1 or
				// NetWait, becomes None, so category_ also becomes None below.
				categoryNext_ = eCategory.None;
			}
			else
			{
				Utility.setActiveFlagGameObject(allButton, true);
				// tonedown is shown only for values 5 and above. That covers the screen
				// explanations and Home1-Pub3, not the battle, gacha and formation tutorials.
				if ((int)categoryNext_ >= (int)eCategory.ExplainStart)
				{
					Utility.setActiveFlagGameObject(tonedown, true);
				}
			}
			category_ = categoryNext_;
			// Every switch, accepted or not, restarts at step 0 with no function. The caller must
			// call AddStep to show the first step.
			step_ = 0;
			function_ = (int)eFunction.None;
		}
	}

	/// <summary>
	/// Forgets any pending server request, hides the touch area and tonedown, and clears both
	/// category fields, which makes IsTutorial false. step_, the battle bits and the attack
	/// settings are left as they are.
	/// </summary>
	private void endTutorial()
	{
		_iNetReqTutorial = null;
		Utility.setActiveFlagGameObject(allButton, false);
		Utility.setActiveFlagGameObject(tonedown, false);
		_iNetReqTutorial = null;
		category_ = eCategory.None;
		categoryNext_ = eCategory.None;
	}

	public override void update()
	{
		// Nothing to do unless a completion request is pending. While it runs, update returns each
		// frame without further work.
		if(_iNetReqTutorial != null)
		{
			if(_iNetReqTutorial.isEnd()==false)
			{
				return;
			}
			GameManager.getScreenResident().getIndicator().setDisp(false);
			// The category is read before endTutorial clears it. Gacha completion switches my page
			// to the Unit category with the extra argument 2, and party formation completion
			// switches it to FirstPlay.
			if(category_ == eCategory.Gacha)
			{
				uint myPageId = SystemManager.getScreenId<screenMyPage>();
				if (myPageId != 0)
				{
					sendMessage(myPageId,screenMyPage.eReceiveMessage.ChangeCategory,new object[] {screenMyPage.eCategory.Unit , 2});
				}
			}
			else if(category_ == eCategory.UnitFormation)
			{
				uint myPageId = SystemManager.getScreenId<screenMyPage>();
				if (myPageId != 0)
				{
					sendMessage(myPageId,screenMyPage.eReceiveMessage.ChangeCategory,new object[] {screenMyPage.eCategory.FirstPlay});
				}

			}
			endTutorial();
			return;
		}
	}

	public override void end()
	{
	}

	public override bool readywait()
	{
		// Always false, so no ready wait is requested.
		return false;
	}

	/// <summary>
	/// Table index i (1 to 19) is built from message resource 61 + i - 1, so index 1 uses 61 and
	/// index 19 uses 79. Index 0 stays null, and no category reads it.
	/// </summary>
	public override void start()
	{
		// データ生成
		SystemManager.getMessageManager().createDataTutorial();
		int max = (int)eCategory._Max;
		if ( 0 < max )
		{
			_data = new tutorialData[max];
			for (int i = 0; i < max; i++)
			{
				if (i == 0)
				{
					_data[i] = null;
				}
				else
				{
					_data[i] = new tutorialData(SystemManager.getMessageManager().getResourceText((EResourceMessage)(61 + (i - 1))));
				}
			}
		}

		// Finds each overlay object under the loaded UI_28 scene. load() and loadwait() must have
		// finished first so that the scene exists.
		GameObject rootObject = ResourceManager.getLoadedGameObject("UI_28");
		allButton = Utility.getGameObject(rootObject, "UI_28_big_button");
		plateMessage = Utility.getGameObject(rootObject, "UI_28_message_plate");
		plateMessageArrow = Utility.getGameObject(rootObject, "tutorial_plate_arrow");
		plateMessageText = Utility.getGameObject(rootObject, "tutorial_plate_text");
		plateMessageText2 = Utility.getGameObject(rootObject, "tutorial_plate_text2");
		plateMessageCharacter = Utility.getGameObject(rootObject, "tutorial_plate_chara");
		textureWantedRoot = Utility.getGameObject(rootObject, "chara-texture");
		position = Utility.getGameObject(rootObject, "UI_28_plate_position");
		tonedown = Utility.getGameObject(rootObject, "UI_28_tonedown");
		anchorObject = Utility.getGameObject(rootObject, "Anchor");
		battle1_3_button = Utility.getGameObject(rootObject, "UI_28_battle1_03_button");
		battle1_5_button = Utility.getGameObject(rootObject, "UI_28_battle1_05_button");
	}

	public override bool loadwait()
	{
		// Returning true keeps the loader waiting, first for the UI_28 scene and then for the
		// tutorial messages. The screen-size path is registered only once both are ready.
		if (!isLoadedScene("UI_28", "UI_28_Root"))
		{
			return true;
		}

		// メッセージ読み込み完了待ち
		if (!SystemManager.getMessageManager().isWasReadyMessageTutorial())
		{
			return true;
		}

		// フレーム毎のスクリーンサイズ対応
		SystemManager.SetSceneScreenSize(new string[]{
			// UI_28
			"UI_28_Root/Camera/Anchor",
		});

		return false;
	}

	public override void load()
	{
		// Requests the overlay scene and the tutorial messages; loadwait polls both.
		requestLoadScene("UI_28", "UI_28_Root", true);
		SystemManager.getMessageManager().requestLoadMessageTutorial();
	}

	public override void release()
	{
		// Drops the object references and frees the tutorial message data. _data is not touched
		// here; start() assigns a new array.
		allButton = null;
		plateMessage = null;
		plateMessageArrow = null;
		plateMessageText = null;
		plateMessageText2 = null;
		plateMessageCharacter = null;
		textureWantedRoot = null;
		position = null;
		tonedown = null;
		anchorObject = null;
		tempObject = null;
		battle1_3_button = null;
		battle1_5_button = null;
		SystemManager.getMessageManager().deleteDataTutorial();
		SystemManager.getMessageManager().releaseMessageTutorial();
	}

	// 各オブジェクトの参照
	private GameObject allButton;				// チュートリアル用のタッチエリア
	/// <summary>
	/// The speech plate: setText shows and positions it, and clearText and EndStep hide it.
	/// </summary>
	private GameObject plateMessage;			// メッセージ
	private GameObject plateMessageArrow;		// メッセージの矢印
	private GameObject plateMessageText;		// メッセージのテキスト
	/// <summary>
	/// Second label, used only for Character2 lines.
	/// </summary>
	private GameObject plateMessageText2;		// メッセージのテキスト
	private GameObject plateMessageCharacter;	// キャラクター吹き出し
	private GameObject textureWantedRoot;		// ガチャテクスチャのルート
	/// <summary>
	/// Holds the message_plate_up, center and down anchors whose local positions setText copies.
	/// </summary>
	private GameObject position;				// メッセージの座標
	/// <summary>
	/// Dimming layer, shown by checkCategory only for the explanation categories.
	/// </summary>
	private GameObject tonedown;				// ぼやかし
	private GameObject anchorObject;			// 派生のTipsを設置するオブジェクト
	/// <summary>
	/// Guide object of the current step. setTempObject sets it, and AddStep clears it through
	/// clearTempObject.
	/// </summary>
	private GameObject tempObject;				// 一時的に生成する
	private GameObject battle1_3_button;		// バトル１のトーチャンのボタン
	private GameObject battle1_5_button;		// バトル１のトーチャンのボタン

	/// <summary>
	/// Neither AddStep nor endTutorial resets this or battleTargetChara_, so a value set in one
	/// step holds until a later step overwrites it.
	/// </summary>
	private eBattleAttackMode battleAttackMode_ = eBattleAttackMode.All;	// 許可する攻撃モード
	/// <summary>
	/// Bits persist across steps unless a step clears them; AddStep clears only ResumeNextStep and
	/// GetDropItem.
	/// </summary>
	BitArray battleFunctionBit_ = null;                  				// 戦闘中チュートリアル用特殊動作管理
	Common.GlobalWork.PartyCharaID battleTargetChara_ = Common.GlobalWork.PartyCharaID.None;	// 許可する攻撃のキャラ

	// チュートリアル用
	private bool isTouchRareGachaButtonFlag_ = false;									// ガチャＲＡＲＥボタンを押したかのフラグ
	private bool isTouchReturnButtonCharaInfoFlag_ = false;								// トレーニングのボタンを押したかのフラグ
	private bool isTouchPartyEditEmptyAreaFlag_ = false;								// パーティー編成タッチエリアを押したかのフラグ
	private bool isTouchPartyEditCharaIconFlag_ = false;								// パーティー編成キャラアイコンを押したかのフラグ
	private bool isTouchPartyEditEndFlag_ = false;										// パーティー編成終了ボタンを押したかのフラグ
	
	/// <summary>
	/// Seconds accumulated by AddBattleClearTime. It stops growing once it reaches
	/// battleClearTimeMax, possibly a frame's time past it.
	/// </summary>
	private float		battleClearTime_ = 0.0f;
}
