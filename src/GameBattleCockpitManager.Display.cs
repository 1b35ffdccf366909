/*
 * Runs the battle screen's overlay UI. Setup finds each UI node by path under the loaded scene and
 * stores it in an array indexed by BattleCockpitType. It then builds the per-character buttons,
 * condition icons, item slots, chain effects and enemy-skill slots, and prepares the clear, lose
 * and warning movies. Update runs once per frame: it ticks every widget in m_cockpitList, eases
 * the drop counters toward their targets, advances the time-up, skill name plate and condition
 * timers, then runs a state machine keyed on m_cockpitMode. ChangeCockpitMode switches modes and
 * sets the matching backgrounds, touch catcher and menu buttons, and ScreenTouch feeds taps into
 * whichever sequence is active. Callers start a sequence such as OneTalkStart, ClearPlay or
 * BattleTalkStart, then poll the matching Is...End method until it returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common;

/// <summary>
/// バトルコックピット
/// </summary>
public abstract partial class GameBattleCockpitManager : GameCockpitManager
{
	///<summary>今まで使われていたお金/メダル/食料の値。表示の遅延時間に影響される。</summary>
	protected int m_moneyCount;
	/// <summary>
	/// Target totals for food, material and unit drops, with the same role as m_moneyCount;
	/// AddGimmickCount and SetGimmickCount write them and UpdateGimmickCount eases the display
	/// values toward them.
	/// </summary>
	protected int m_foodCount;
	protected int m_materialCount;
	protected int m_unitCount;

	///<summary>実際に表示に使われるお金/メダル/食料の値。値をそのまま表示するのではなく、数字が滑らかに動く。</summary>
	protected int m_moneyDispCount;
	/// <summary>
	/// Display-side counterparts of the food, material and unit totals; SetGimmickCount and
	/// ResetGimmickCount snap them straight to the target, while AddGimmickCount leaves them to be
	/// stepped by ApproachIdealNumber.
	/// </summary>
	protected int m_foodDispCount;
	protected int m_materialDispCount;
	protected int m_unitDispCount;

	///<summary>ドロップリストがアウトしているか。</summary>
	protected bool m_isGimmickCountOut;

	///<summary>ガイドのタイプ。</summary>
	protected GuideType m_guideType;

	///<summary>ガイドに付与されているキャラのID。</summary>
	protected Common.GlobalWork.PartyCharaID m_guideChara;

	///----------------------CLEAR,LOSE,警告用-------------------------

	protected enum ClearPhase : int
	{
		/// <summary>
		/// NONE means no clear sequence is running; ClearPlay sets CHARA_IN, Update moves it to
		/// MOVIE_IN_WAIT and then LOOP, and DebugReset and Setup put it back to NONE.
		/// </summary>
		NONE = 0,		// なし.
		/// <summary>
		/// Set by ClearPlay; taps are ignored in this phase because ScreenTouch only records
		/// m_clearTouched in MOVIE_IN_WAIT or LOOP.
		/// </summary>
		CHARA_IN,		// 演出キャラ表示.
		/// <summary>
		/// Update leaves this phase for LOOP once the clear movie reports an error, once playback
		/// reaches its concatenated second clip, or at once when IsUnityPro is false.
		/// </summary>
		MOVIE_IN_WAIT,	// ムービー再生中のタッチ待ち.
		/// <summary>
		/// Terminal phase; nothing more is advanced here and IsClearEnd only waits for the MVP
		/// animation to stop and for a tap.
		/// </summary>
		LOOP,			// ループ.
	}
	/// <summary>
	/// Read by Update in CLEAR mode and by ScreenTouch to decide whether a tap counts toward ending
	/// the clear sequence.
	/// </summary>
	protected ClearPhase m_clearPhase;

	///<summary>クリア演出中にタッチされたか。</summary>
	protected bool m_clearTouched;

	///<summary>警告時に鳴っているSE。</summary>
	protected uint m_warningSeId;

	///----------------------トーク関連-------------------------
	

	///<summary>会話の種類。0：上のフキダシ。1：下のフキダシ。</summary>
	protected int m_talkType;
	
	/// <summary>
	/// Phases of the boss entry line started by OneTalkStart and advanced by Update in ONE_TALK
	/// mode; IsTalkEnd reports true only when the phase is back to NONE.
	/// </summary>
	protected enum TalkPhase : int
	{
		/// <summary>
		/// Idle; IsTalkEnd checks for this value, and Setup and DebugReset restore it.
		/// </summary>
		NONE = 0,   // 何もしていない.
		/// <summary>
		/// Waits for the boss cut-in animation to stop, then shows the balloon, starts the skip
		/// timer and plays the stored voice.
		/// </summary>
		IN,         // インアニメ.
		/// <summary>
		/// Update counts m_talkSkipTimer down and moves to OUT when it ends; ScreenTouch in this
		/// phase plays the out animation and moves to OUT at once.
		/// </summary>
		WAIT,       // 待ち状態.
		/// <summary>
		/// Waits until the boss animation stops, then hides the boss and balloon and returns to
		/// NORMAL.
		/// </summary>
		OUT,        // アウトアニメ.
	}
	/// <summary>
	/// Shared by OneTalkStart, Update, ScreenTouch and DebugReset; it must be NONE before another
	/// boss line is started, otherwise the phases overlap.
	/// </summary>
	protected TalkPhase m_talkPhase;
	/// <summary>
	/// Created fresh when the IN phase ends and set to null in OUT, so it exists only during WAIT.
	/// </summary>
	protected UserValue m_talkSkipTimer;
	/// <summary>
	/// Voice to play once the balloon appears; -1 means no voice, since Update checks for -1 before
	/// calling PlayVoice.
	/// </summary>
	protected int m_talkVoice;
	/// <summary>セリフ表示時間済み</summary>
	private float m_wordTiemr = 0.0f;

	/// <summary>タッチによるスキップされたか</summary>
	private bool m_wordsTouched = false;

	/// <summary>
	/// Step of UpdateWordsCutinEnd: 0 waits for the in animation and the display time, 1 waits for
	/// the out animation. BattleStartCutin and SubCharacterCutin reset it to 0.
	/// </summary>
	private int m_wordsStep = 0;

	///<summary>”スキル発動”用</summary>
	protected GameCockpitEnemySkill[] m_enemySkill;

	///<summary>使役獣ボタンのスライド入力。</summary>
	protected GameCockpitCharaSlideInput m_slideInput;

	///<summary>サポート申請用ダイアログ。</summary>
	private CommonDialog.Mediator m_dialogMediator;

	///<summary>サポート申請通信。</summary>
	private INetReqRaids_sendSupportRequest m_supportRequestNet;

	///<summary>アイテム。</summary>
	protected GameObject[] m_cockpitItemObject;
	/// <summary>
	/// Parallel to m_cockpitItemObject: entry i wraps the cloned button under ITEM_1 + i, and both
	/// arrays have five entries.
	/// </summary>
	protected GameCockpitItem[] m_cockpitItem;
	/// <summary>
	/// Index of the chosen item slot, or -1 when none; Setup picks the first slot that has an item,
	/// and SelectItem and SelectCockpitItem read and write it.
	/// </summary>
	protected int m_selectItem;
	/// <summary>
	/// Party slots the selected item can be used on, as returned by the chara manager; null when no
	/// item is selected or the count is zero, and passed unchanged to UseItem.
	/// </summary>
	protected List<Common.GlobalWork.PartyCharaID> m_itemTargetList;

	///<summary>カットイン。</summary>
	protected GameBattleCockpitCutIn m_cutInObject;

	// レイド用黒背景.
	private float m_oldBlackBgAlpha;
	/// <summary>
	/// Last state applied by VisibleRaidBlackBg; repeated calls with the same value return early,
	/// so m_oldBlackBgAlpha keeps the alpha from before dimming and is not overwritten by the
	/// dimmed value.
	/// </summary>
	private bool m_oldRaidBlackBgVisible;

	/// <summary>
	/// Name of the loaded scene root that Setup looks up with ResourceManager.getLoadedGameObject.
	/// </summary>
	private readonly string sceneName = "UI_25";
	/// <summary>
	/// Child path under the scene root whose Camera becomes m_uiCamera.
	/// </summary>
	private readonly string cameraName = "Camera";
	/// <summary>
	/// Panel under which every path in objName is resolved; the entries are relative to this node,
	/// not to the scene root.
	/// </summary>
	private readonly string panelName = "Camera/Anchor/Panel";

	// BattleCockpitType順のオブジェクトパス.
	private string[] objName = new string[]
	{
		"cockpit",
		"effect-combo",
		"effect-critical",
		"effect-guard",
		"damage-miss",
		"damage",
		"icon-target_lock",
		"cockpit/enemy/enemy_name",
		"cockpit/enemy/enemy_el-icon",
		"cockpit/enemy/enemy_hp-gauge/enemy_hp-bar",
		"drop-list_anchor",
		"drop-list_anchor/drop-list",
		"drop-list_anchor/drop-list/drop-list_bg/drop-list_money",
		"drop-list_anchor/drop-list/drop-list_bg/drop-list_bork",
		"drop-list_anchor/drop-list/drop-list_bg/drop-list_material",
		"drop-list_anchor/drop-list/drop-list_bg/drop-list_cristal",
		"drop-list_anchor/drop-list/drop-list_money-ct_text",
		"drop-list_anchor/drop-list/drop-list_hork-ct_text",
		"drop-list_anchor/drop-list/drop-list_material-ct_text",
		"drop-list_anchor/drop-list/drop-list_amber-ct_text",
		"clear",
		"lose",
		"warning",
		"dialog-skill",
		"dialog-skill/dialog-skill_name",
		"dialog-skill/dialog-skill_lv",
		"dialog-skill/dialog-skill_telop",
		"dialog-skill/dialog-skill/dialog-skill_icon",
		"ds&gd-guide",
		"ds&gd-guide/ds-guide",
		"ds&gd-guide/gd-guide",
		"cockpit/chara-cardA/chara-card",
		"cockpit/chara-cardA",
		"cockpit/chara-cardB",
		"cockpit/chara-cardC",
		"cockpit/chara-cardD",
		"cockpit/chara-cardE",
		"cut-back",
		"cut-back/cut-back",
		"cut-se",
		"cut-chain",
		"cut-chain/chain2",
		"cut-chain/chain3",
		"cut-chain/chain4",
		"cut-chain/chain5",
		"drop-list_anchor/button-menu",
		"icon-eleguide",
		"dialog-item",
		"dialog-item/dialog-item_item-icon",
		"dialog-item/dialog-item_name",
		"dialog-item/dialog-item_telop",
		"item",
		"ailment-balloon_pl",
		"ailment-balloon_em",
		"black-bg",
		"item_black-bg",
		"cockpit/button-item",
		"cockpit/button-close",
		"item/item-listA/item-list",
		"item/item-listA",
		"item/item-listB",
		"item/item-listC",
		"item/item-listD",
		"item/item-listE",
		"enemy-skill",
		"bottom_anchor/clear-cut",
		"bottom_anchor/clear-cut/chara-texture",
		"bottom_anchor/boss-cut",
		"bottom_anchor/boss-cut/boss-texture",
		"boss-ballonA",
		"boss-ballonA/Label",
		"boss-ballonB",
		"boss-ballonB/Label",
		"touch",
		"bottom_anchor",
		"bottom_anchor/touch-screen",
		"combo-player",
		"heart",
		"bottom_anchor/player-cut",
		"bottom_anchor/player-cut/chara-texture",
		"cockpit/button-auto",
		"Skill",
		"Skill/Skill_name",
		"Skill/Skill_name/skill_name",
		"Skill/Skill_name/skillname_bg",
		"Skill/Skill_name/skillname_ef",
		"Skill02",
		"Skill02/Skill_name",
		"Skill02/Skill_name/skill_name",
		"Skill02/Skill_name/skillname_bg",
		"Skill02/Skill_name/skillname_ef",
		"Skill03",
		"Skill03/Skill_name",
		"Skill03/Skill_name/skill_name",
		"Skill03/Skill_name/skillname_bg",
		"Skill03/Skill_name/skillname_ef",
		"Skill04",
		"Skill04/Skill_name",
		"Skill04/Skill_name/skill_name",
		"Skill04/Skill_name/skillname_bg",
		"Skill04/Skill_name/skillname_ef",
		"raid_battle",
		"raid_battle/time_up",
		"raid_battle/time_up/time_up_anim",
		"raid_battle/raid_tone_down",
		"raid_battle/raid_movie_bg",
		"original_scenario",
		"original_scenario/UI_conversation_Button",
		"original_scenario/UI_conversation_Button/Background/Label",
		"original_scenario/left_chara",
		"original_scenario/left_chara/chara_icon_L_parent",
		"original_scenario/left_chara/chara_icon_L_parent/chara_texture",
		"original_scenario/left_chara/right_balloon",
		"original_scenario/left_chara/right_balloon/Label_gowther",
		"original_scenario/left_chara/right_balloon/triangle",
		"original_scenario/left_chara/right_balloon/chara_name",
		"original_scenario/right_chara",
		"original_scenario/right_chara/chara_icon_R_parent",
		"original_scenario/right_chara/chara_icon_R_parent/chara_texture",
		"original_scenario/right_chara/left_balloon",
		"original_scenario/right_chara/left_balloon/Label_gowther",
		"original_scenario/right_chara/left_balloon/triangle",
		"original_scenario/right_chara/left_balloon/chara_name",
		"cut-in/cut-in6",
		"cut-in/cut-in6/cut-chara6-l",
		"cut-in/cut-in6/cut-chara6-r",
		"cut-in/cut-in6/cut-effect1",
		"cut-in/cut-in6/cut-effect2",
		"cut-in/cut-in6/cut-effect3",
		"cut-in/cut-in6/cut-effect4",
		"cut-in/cut-in6/cut-effect5",
		"cut-in/cut-in6/cut-effect6",
		"cut-in/cut-in6/cut-effect7",
		"cut-in/cut-in6/cut-effect8",
		"cut-in/cut-in6/cut-effect9",
		"cut-in/cut-in6/cut-effect10",
		"cut-in/cut-in6/cut-effect11",
		"cut-in/cut-in6/cut-effect12",
		"cut-in/cut-in6/cut-effect13",
		"cut-in/cut-in6/cut-effect14",
		"cut-in/cut-in6/cut-effect15",
		"cut-in/cut-in6/cut-effect16",
	};

	/// <summary>
	/// Starts all drop counts at zero and marks the drop list as out, so the first GimmickCountIn
	/// call shows it and plays its in animation.
	/// </summary>
	public GameBattleCockpitManager()
	{
		m_moneyCount = 0;
		m_foodCount = 0;
		m_materialCount = 0;
		m_unitCount = 0;
		m_moneyDispCount = 0;
		m_foodDispCount = 0;
		m_materialDispCount = 0;
		m_unitDispCount = 0;
		// true here means the list starts hidden; GimmickCountIn returns early while this is
		// false, so it must start true.
		m_isGimmickCountOut = true;
		m_guideType = GuideType.NONE;
	}

	///<summary>派生クラス独自の表示設定。</summary>
	public abstract void SetupVisible();

	///<summary>カットインオブジェクト。</summary>
	protected override GameCockpitCutIn cutInObject
	{
		// Exposes the concrete battle cut-in to the base class; it stays null until Setup creates
		// it.
		get
		{
			return m_cutInObject;
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void Release()
	{
		// Frees every texture requested for the skill name plates before the base class tears down
		// the rest; the ids all come from m_resourceIdContainer.
		m_resourceIdContainer.ReleaseResourceAll();
		base.Release();
	}

	///<summary>ボスの登場セリフ出現。</summary>
	public void OneTalkStart(uint imageId, string text, int fukidashiType, int bossVoice)
	{
		// Switching to ONE_TALK first shows BLACK_BG and the full-screen touch catcher and hides
		// the menu, so the boss appears over a dimmed, tap-blocking layer.
		ChangeCockpitMode(CockpitMode.ONE_TALK);
		m_talkPhase = TalkPhase.IN;
		// The balloon type must be stored before SetTalkWindow, because that method picks the
		// upper or lower label from m_talkType; any value other than 0 or 1 leaves both labels
		// unchanged.
		m_talkType = fukidashiType;
		SetTalkWindow(text);
		SetObjectVisible(BattleCockpitType.BOSS_CHARA, true);

		// If the texture component is missing, the cut-in still plays with whatever image it had
		// before.
		UITexture texComp = GetObject(BattleCockpitType.BOSS_CHARA_TEXTURE).GetComponent<UITexture>();
		if (texComp != null)
		{
			texComp.mainTexture = ResourceManager.getTexture(imageId);
		}

		// Update watches this same animation in the IN and OUT phases, so the balloon only appears
		// once this in animation has finished.
		Animation animation = GetObject(BattleCockpitType.BOSS_CHARA).animation;
		animation.Play("ui_25_boss-cut_in");

		// キャラクタ用ボイス再生.
		m_talkVoice = bossVoice;
	}

	///<summary>台詞窓の表示切替。</summary>
	protected void SetTalkWindowVisible(bool bVisible)
	{
		// Only one balloon is ever visible: the other is always switched off. A talk type other
		// than 0 or 1 changes neither.
		switch(m_talkType)
		{
		case 0:
			SetObjectVisible(BattleCockpitType.BOSS_WINDOW_1, bVisible);
			SetObjectVisible(BattleCockpitType.BOSS_WINDOW_2, false);
			break;
		case 1:
			SetObjectVisible(BattleCockpitType.BOSS_WINDOW_1, false);
			SetObjectVisible(BattleCockpitType.BOSS_WINDOW_2, bVisible);
			break;
		}
	}

	///<summary>台詞窓のテキスト設定。</summary>
	protected void SetTalkWindow(string text)
	{
		// Stays null for talk types other than 0 or 1, which makes the method return without
		// writing any text.
		GameObject textObj = null;
		switch(m_talkType)
		{
		case 0:
			textObj = GetObject(BattleCockpitType.BOSS_TEXT_1);
			break;
		case 1:
			textObj = GetObject(BattleCockpitType.BOSS_TEXT_2);
			break;
		}
		if(textObj == null)
		{
			return;
		}
		UILabel textComp = textObj.GetComponent<UILabel>();
		if(textComp == null)
		{
			return;
		}
		textComp.text = text;
	}

	///<summary>ボスの登場セリフが終了しているか。</summary>
	public bool IsTalkEnd()
	{
		// True only after Update's OUT phase completes or DebugReset runs; callers poll this each
		// frame after OneTalkStart.
		return m_talkPhase == TalkPhase.NONE;
	}

	///<summary>デバッグ用リセット。</summary>
	public override void DebugReset()
	{
		// Hides every object that the boss talk, the clear sequence and the warning can leave
		// visible, then resets their phases so a new run starts clean.
		base.DebugReset();
		SetObjectVisible(BattleCockpitType.BOSS_WINDOW_1, false);
		SetObjectVisible(BattleCockpitType.BOSS_WINDOW_2, false);
		SetObjectVisible(BattleCockpitType.BOSS_CHARA, false);
		SetObjectVisible(BattleCockpitType.MVP_CHARA, false);
		SetObjectVisible(BattleCockpitType.SCREEN_TOUCH, false);
		SetObjectVisible(BattleCockpitType.TOUCH_TEXT, false);
		SetObjectVisible(BattleCockpitType.CLEAR, false);
		SetObjectVisible(BattleCockpitType.LOSE, false);
		SetObjectVisible(BattleCockpitType.WARNING, false);
		m_talkPhase = TalkPhase.NONE;
		m_clearPhase = ClearPhase.NONE;
		m_clearTouched = false;
		// NORMAL mode also hides the touch catcher and backgrounds and shows the menu again.
		ChangeCockpitMode(CockpitMode.NORMAL);
	}

	///<summary>キャラ戦闘開始セリフ出現。</summary>
	public void BattleStartCutin(Common.GlobalWork.PartyCharaID charaId)
	{
		// Resetting the timer, step and tap flag makes UpdateWordsCutinEnd start from step 0 for
		// this cut-in.
		m_wordTiemr = 0.0f;
		m_wordsStep = 0;
		m_wordsTouched = false;
		ChangeCockpitMode(CockpitMode.WORDS);
		// Both balloons are hidden first, so only the balloon chosen by q_battle_fuki below ends
		// up visible.
		SetObjectVisible(BattleCockpitType.BOSS_WINDOW_1, false);
		SetObjectVisible(BattleCockpitType.BOSS_WINDOW_2, false);
		SetObjectVisible(BattleCockpitType.PLAYER_CUT, true);
		// Alpha is forced back to 1 because the previous cut-in may have left the texture faded.
		Utility.setAlphaGameObject(GetObject(BattleCockpitType.PLAYER_CUT_TEXTURE),1.0f);
		Animation animation = GetObject(BattleCockpitType.PLAYER_CUT).animation;
		animation.Play("ui_25_player-cut_in");

		SetObjectVisible(BattleCockpitType.PLAYER_CUT_TEXTURE, true);
		UITexture texComp = GetObject(BattleCockpitType.PLAYER_CUT_TEXTURE).GetComponent<UITexture>();
		texComp.mainTexture = GetCutInTexture(Common.GlobalWork.PartySideType.Player, charaId);
		SetObjectVisible(BattleCockpitType.SCREEN_TOUCH, true);

		// The words come from the unit master entry of the player unit in this slot, looked up by
		// its unit_id.
		GameCharaStatus.ParamData param = m_charaManager.GetCharaParam(Common.GlobalWork.PartySideType.Player, charaId);
		INetReqQuests_decideQuest.SBattleUnit responceUnit = param.GetResponceUnit();
		MessageInterfadeClass.JsonBattleStartWords battleWords = GameManager.getUnitMasterBattleStartWords(responceUnit.unit_id);


		GameObject fuki = null;
		// 0 uses the upper balloon and 1 the lower one; any other value shows no balloon while the
		// portrait still plays.
		switch(battleWords.q_battle_fuki)
		{
		case 0://上のフキダシ
			fuki = GetObject(BattleCockpitType.BOSS_TEXT_1);
			UILabel textComp = fuki.GetComponent<UILabel>();
			if(textComp == null)
			{
				// Returning here leaves the cut-in visible with no balloon; UpdateWordsCutinEnd
				// still ends it normally.
				return;
			}
			textComp.text = battleWords.q_battle_text;
			SetObjectVisible(BattleCockpitType.BOSS_WINDOW_1, true);
			SetObjectVisible(BattleCockpitType.BOSS_TEXT_1, true);
			break;
		case 1://下のフキダシ
			fuki = GetObject(BattleCockpitType.BOSS_TEXT_2);
			UILabel textComp2 = fuki.GetComponent<UILabel>();
			if(textComp2 == null)
			{
				return;
			}
			textComp2.text = battleWords.q_battle_text;
			SetObjectVisible(BattleCockpitType.BOSS_WINDOW_2, true);
			SetObjectVisible(BattleCockpitType.BOSS_TEXT_2, true);
			break;
		}
	}

	///<summary>キャラ戦闘開始セリフが終了しているか。</summary>
	public bool IsBattleStartCutinEnd()
	{
		// Callers must poll this every frame: each call advances the shared step machine by one
		// frame, and it returns true only once.
		return UpdateWordsCutinEnd();
	}

	///<summary>交代キャラ戦闘開始セリフ出現。</summary>
	public void SubCharacterCutin(Common.GlobalWork.PartyCharaID charaId)
	{
		// Same flow as BattleStartCutin, but the text and balloon choice come from the unit's
		// change lines instead of its battle-start lines.
		m_wordTiemr = 0.0f;
		m_wordsStep = 0;
		m_wordsTouched = false;
		ChangeCockpitMode(CockpitMode.WORDS);
		SetObjectVisible(BattleCockpitType.BOSS_WINDOW_1, false);
		SetObjectVisible(BattleCockpitType.BOSS_WINDOW_2, false);
		SetObjectVisible(BattleCockpitType.PLAYER_CUT, true);
		Utility.setAlphaGameObject(GetObject(BattleCockpitType.PLAYER_CUT_TEXTURE),1.0f);
		Animation animation = GetObject(BattleCockpitType.PLAYER_CUT).animation;
		animation.Play("ui_25_player-cut_in");

		SetObjectVisible(BattleCockpitType.PLAYER_CUT_TEXTURE, true);
		UITexture texComp = GetObject(BattleCockpitType.PLAYER_CUT_TEXTURE).GetComponent<UITexture>();
		texComp.mainTexture = GetCutInTexture(Common.GlobalWork.PartySideType.Player, charaId);
		SetObjectVisible(BattleCockpitType.SCREEN_TOUCH, true);

		GameCharaStatus.ParamData param = m_charaManager.GetCharaParam(Common.GlobalWork.PartySideType.Player, charaId);
		INetReqQuests_decideQuest.SBattleUnit responceUnit = param.GetResponceUnit();
		// Uses q_battle_change_fuki and q_battle_change_text below: 0 upper balloon, 1 lower, any
		// other value no balloon.
		MessageInterfadeClass.JsonBattleChangeWords battleWords = GameManager.getUnitMasterBattleChangeWords(responceUnit.unit_id);
		
		
		GameObject fuki = null;
		switch(battleWords.q_battle_change_fuki)
		{
		case 0://上のフキダシ
			fuki = GetObject(BattleCockpitType.BOSS_TEXT_1);
			UILabel textComp = fuki.GetComponent<UILabel>();
			if(textComp == null)
			{
				return;
			}
			textComp.text = battleWords.q_battle_change_text;
			SetObjectVisible(BattleCockpitType.BOSS_WINDOW_1, true);
			SetObjectVisible(BattleCockpitType.BOSS_TEXT_1, true);
			break;
		case 1://下のフキダシ
			fuki = GetObject(BattleCockpitType.BOSS_TEXT_2);
			UILabel textComp2 = fuki.GetComponent<UILabel>();
			if(textComp2 == null)
			{
				return;
			}
			textComp2.text = battleWords.q_battle_change_text;
			SetObjectVisible(BattleCockpitType.BOSS_WINDOW_2, true);
			SetObjectVisible(BattleCockpitType.BOSS_TEXT_2, true);
			break;
		}
	}

	///<summary>交代キャラ戦闘開始セリフが終了しているか。</summary>
	public bool IsSubCharacterCutinEnd()
	{
		// Shares UpdateWordsCutinEnd and its fields with IsBattleStartCutinEnd, so only one of the
		// two cut-ins may be running at a time.
		return UpdateWordsCutinEnd();
	}

	///<summary>戦闘開始セリフの進行。終了したらtrue。</summary>
	private bool UpdateWordsCutinEnd()
	{
		// Shared driver for both words cut-ins. Example: with no tap, once the in animation stops
		// m_wordTiemr adds each frame's delta until it reaches WORD_TIMER (3 seconds); a tap skips
		// that wait, and the out animation starts on the next call.
		Animation animation = GetObject(BattleCockpitType.PLAYER_CUT).animation;
		switch(m_wordsStep)
		{
		case 0:
			// インアニメ中は待つ.
			if(animation.isPlaying)
			{
				break;
			}
			// タッチされていなければ表示時間まで待つ.
			if(!m_wordsTouched)
			{
				// Time is only counted after the in animation has stopped, so the full display
				// time is added on top of the animation.
				m_wordTiemr += Iphys.getDelta();
				if(m_wordTiemr < WORD_TIMER)
				{
					break;
				}
			}
			// Playing the out animation and hiding the touch catcher in the same step stops any
			// further tap from affecting this cut-in.
			animation.Play("ui_25_player-cut_out");
			m_wordsStep = 1;
			SetObjectVisible(BattleCockpitType.SCREEN_TOUCH, false);
			break;
		case 1:
			// アウトアニメが終わったら片付ける.
			if(!animation.isPlaying)
			{
				SetObjectVisible(BattleCockpitType.BOSS_WINDOW_1, false);
				SetObjectVisible(BattleCockpitType.BOSS_WINDOW_2, false);
				SetObjectVisible(BattleCockpitType.PLAYER_CUT, false);
				// Returning to NORMAL restores the menu and hides the backgrounds that WORDS mode
				// may have left on.
				ChangeCockpitMode(CockpitMode.NORMAL);
				return true;
			}
			break;
		}
		return false;
	}

	///<summary>ルート下ゲームオブジェクトのビジブル設定。</summary>
	protected void SetObjectVisible(BattleCockpitType type, bool flag)
	{
		// A null slot means the path in objName was not found during Setup; this method ignores
		// it, while callers that use GetObject directly get null.
		GameObject obj = GetObject(type);
		if(obj == null)
		{
			return;
		}
		obj.SetActive(flag);
	}

	///<summary>ルート下チルドレンゲームオブジェクトのビジブル設定。</summary>
	protected void SetObjectVisibleInChildren(BattleCockpitType type, bool flag)
	{
		// Unlike SetObjectVisible, this changes the active flag of the object's children through
		// the Utility helper.
		GameObject obj = GetObject(type);
		if (obj == null)
		{
			return;
		}
		Utility.setActiveFlagGameObjectInChildren(obj, flag);
	}

	///<summary>ルート下ゲームオブジェクトのビジブル取得。</summary>
	protected bool GetObjectVisible(BattleCockpitType type)
	{
		// Reads activeSelf, so it reports the object's own flag even when a parent is inactive.
		return GetObject(type).activeSelf;
	}

	///<summary>ゲームオブジェクト取得【親クラスから】。</summary>
	protected override GameObject GetObject(CockpitType type)
	{
		// Only the base types added to typeChangeTbl in Setup can be resolved; any other
		// CockpitType logs an error and yields null.
		BattleCockpitType battleType;
		if (!typeChangeTbl.TryGetValue(type, out battleType))
		{
			Debug.LogError("object not found " + type);
			return null;
		}
		return GetObject(battleType);
	}

	///<summary>ゲームオブジェクト取得。</summary>
	protected GameObject GetObject(BattleCockpitType type)
	{
		// The enum value is used directly as an array index, so objName must list paths in the
		// exact order of BattleCockpitType; adding an enum value without a path at the same
		// position shifts every later lookup.
		return m_cockpitObjBase[(int)type];
	}

	/// <summary>
	/// ターゲット選択中の敵のHP更新時の派生クラス処理。
	/// </summary>
	protected virtual void UpdateTargetHp()
	{
	}

	/// <summary>
	/// Cache of what the target panel last showed; DEFAULT sets hp to -1 so the first real HP value
	/// always differs and refreshes the bar.
	/// </summary>
	private TargetInfoState m_targetInfoState = TargetInfoState.DEFAULT;
	/// <summary>
	/// Called from SetTargetChara and every frame from Update; it only touches the UI when the
	/// target unit or its current HP differs from the cached state.
	/// </summary>
	protected void UpdateTargetInfo()
	{
		INetReqQuests_decideQuest.SBattleUnit unit = null;
		if(m_targetParam != null)
		{
			unit = m_targetParam.GetResponceUnit();
		}

		if(unit != null)
		{
			// Comparing by reference means the name and element icon are rebuilt only when a
			// different unit object becomes the target.
			if(m_targetInfoState.unit != unit)
			{
				m_targetInfoState.unit = unit;
				SetObjectVisible(BattleCockpitType.TARGET_NAME, true);
				m_targetInfoState.targetName.text = GameManager.getUnitMasterName(unit.unit_id);
				// An attribute of -1 means the unit has no element, so the element icon is hidden
				// instead of indexing elementName.
				if(unit.attribute != -1)
				{
					SetObjectVisible(BattleCockpitType.TARGET_ELEMENT, true);
					Utility.setSpriteNo(GetObject(BattleCockpitType.TARGET_ELEMENT), elementName[unit.attribute]);
				}
				else
				{
					SetObjectVisible(BattleCockpitType.TARGET_ELEMENT, false);
				}
			}
			// HP changes are detected against the cached value, so a target switch with equal HP
			// does not redraw the bar.
			if(m_targetInfoState.hp != m_targetParam.hpNow.val)
			{
				m_targetInfoState.hp = m_targetParam.hpNow.val;
				SetObjectVisible(BattleCockpitType.TARGET_HP, true);
				float rate = 0.0f;
				// A disabled or dead target shows an empty bar; a living one never drops below
				// HP_BAR_MIN_RATE, so a small remaining HP still shows a sliver.
				if(m_targetParam.enable && !m_targetParam.dead)
				{
					rate = Mathf.Max(m_targetParam.GetHpRate(), HP_BAR_MIN_RATE);
				}
				m_targetInfoState.hpBar.fillAmount = rate;

				// Hook for derived classes; it runs only when HP actually changed.
				UpdateTargetHp();
			}
		}
		else
		{
			// Runs once when the target is lost: it clears the cache and hides the name, HP and
			// element, with hp set back to -1 so the next target redraws.
			if(m_targetInfoState.unit != null)
			{
				m_targetInfoState.unit = null;
				m_targetInfoState.hp = -1;
				SetObjectVisible(BattleCockpitType.TARGET_NAME, false);
				SetObjectVisible(BattleCockpitType.TARGET_HP, false);
				SetObjectVisible(BattleCockpitType.TARGET_ELEMENT, false);
			}
		}
	}

	///<summary>ドロップ変更時のコックピット処理。</summary>
	protected void UpdateGimmickCount()
	{
		// お金.
		ApproachIdealNumber(ref m_moneyDispCount, m_moneyCount);
		// The label is rewritten only when the display value moved, comparing against the last
		// written value kept in m_gimmickCountState.
		if(m_gimmickCountState.moneyDispCount != m_moneyDispCount)
		{
			m_gimmickCountState.moneyDispCount = m_moneyDispCount;
			// 最大表示桁数は６桁
			int dispCount = Math.Min(m_moneyDispCount, 999999);
			string countText = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.BATTLE, 19, dispCount.ToString("000000"));
			m_gimmickCountState.moneyCount.text = countText;
		}

		//フード
		ApproachIdealNumber(ref m_foodDispCount, m_foodCount);
		if(m_gimmickCountState.foodDispCount != m_foodDispCount)
		{
			m_gimmickCountState.foodDispCount = m_foodDispCount;
			// 最大表示桁数は６桁
			int dispCount = Math.Min(m_foodDispCount, 999999);
			string countText = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.BATTLE, 19, dispCount.ToString("000000"));
			m_gimmickCountState.foodCount.text = countText;
		}

		//素材
		ApproachIdealNumber(ref m_materialDispCount, m_materialCount);
		if(m_gimmickCountState.materialyDispCount != m_materialDispCount)
		{
			m_gimmickCountState.materialyDispCount = m_materialDispCount;
			// 最大表示桁数は３桁
			int dispCount = Math.Min(m_materialDispCount,999);
			string countText = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.BATTLE, 19, dispCount.ToString("000") );
			m_gimmickCountState.materialCount.text = countText;
		}

		//遺魂
		ApproachIdealNumber(ref m_unitDispCount, m_unitCount);
		if(m_gimmickCountState.unitDispCount != m_unitDispCount)
		{
			m_gimmickCountState.unitDispCount = m_unitDispCount;
			// 最大表示桁数は２桁
			int dispCount = Math.Min(m_unitDispCount,99);
			string countText = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.BATTLE, 19, dispCount.ToString("00"));
			m_gimmickCountState.unitCount.text = countText;
		}
	}

	///<summary>ドロップ変更時のコックピット処理。</summary>
	public override void AddGimmickCount(GimmickType type, int value)
	{
		// Changes only the target, so the displayed number rolls toward the new total over the
		// following frames. Example: with money at 100, adding 50 sets the target to 150 while the
		// display starts from 100.
		switch(type)
		{
		case GimmickType.Money:
			m_moneyCount += value;
			break;
		case GimmickType.Food:
			m_foodCount += value;
			break;
		case GimmickType.Material:
			m_materialCount += value;
			break;
		case GimmickType.Unit:
			m_unitCount += value;
			break;
		}
		UpdateGimmickCount();
	}

	///<summary>ドロップ変更時のコックピット処理。</summary>
	public override void SetGimmickCount(GimmickType type, int value)
	{
		// Sets the target and the display value together, so the label jumps straight to the new
		// value without rolling.
		switch(type)
		{
		case GimmickType.Money:
			m_moneyCount = value;
			m_moneyDispCount = value;
			break;
		case GimmickType.Food:
			m_foodCount = value;
			m_foodDispCount = value;
			break;
		case GimmickType.Material:
			m_materialCount = value;
			m_materialDispCount = value;
			break;
		case GimmickType.Unit:
			m_unitCount = value;
			m_unitDispCount = value;
			break;
		}
		UpdateGimmickCount();
	}

	///<summary>ドロップ値取得。</summary>
	public override int GetGimmickCount(GimmickType type)
	{
		// Returns the target total, not the number currently on screen, which may still be
		// catching up.
		switch(type)
		{
		case GimmickType.Money:
			return m_moneyCount;
		case GimmickType.Food:
			return m_foodCount;
		case GimmickType.Material:
			return m_materialCount;
		case GimmickType.Unit:
			return m_unitCount;
		default:
			return 0;
		}
	}

	///<summary>ドロップ値リセット。</summary>
	public override void ResetGimmickCount()
	{
		// Clears targets and display values together, and the UpdateGimmickCount call writes the
		// zeros to the labels.
		m_moneyCount = 0;
		m_foodCount = 0;
		m_materialCount = 0;
		m_unitCount = 0;
		m_moneyDispCount = 0;
		m_foodDispCount = 0;
		m_materialDispCount = 0;
		m_unitDispCount = 0;

		UpdateGimmickCount();
	}

	///<summary>ドロップリストを出す。</summary>
	public override void GimmickCountIn()
	{
		// The flag makes repeated calls harmless, so the in animation is not restarted while the
		// list is already in.
		if(m_isGimmickCountOut == false)
		{
			//すでにインしている
			return;
		}
		SetObjectVisible(BattleCockpitType.DROP_LIST, true);
		GetObject(BattleCockpitType.DROP_LIST).animation.Play("ui_25_drop-list_in");
		m_isGimmickCountOut = false;
	}

	///<summary>ドロップリストをしまう。</summary>
	public override void GimmickCountOut()
	{
		if(m_isGimmickCountOut == true)
		{
			//すでにアウトしている
			return;
		}
		// The list is activated before its out animation plays; m_isGimmickCountOut guards against
		// replaying.
		SetObjectVisible(BattleCockpitType.DROP_LIST, true);
		GetObject(BattleCockpitType.DROP_LIST).animation.Play("ui_25_drop-list_out");
		m_isGimmickCountOut = true;
	}

	///<summary>指定したドロップアイコンの場所を報告する。</summary>
	public override UnityEngine.Vector3 GetGimmickIconPos(GimmickType type)
	{
		// Sums the local positions of the list, its anchor and the icon, which yields the icon's
		// position in the panel as long as these three are nested that way. An unknown type
		// returns only the list's own position.
		Vector3 pos = GetObject(BattleCockpitType.DROP_LIST).transform.localPosition;
		Vector3 anchorPos = GetObject(BattleCockpitType.DROP_LIST_ANCHOR).transform.localPosition;

		switch(type)
		{
		case GimmickType.Money:
			return pos + anchorPos + GetObject(BattleCockpitType.MONEY_ICON).transform.localPosition;
		case GimmickType.Food:
			return pos + anchorPos + GetObject(BattleCockpitType.FOOD_ICON).transform.localPosition;
		case GimmickType.Material:
			return pos + anchorPos + GetObject(BattleCockpitType.MATERIAL_ICON).transform.localPosition;
		case GimmickType.Unit:
			return pos + anchorPos + GetObject(BattleCockpitType.UNIT_ICON).transform.localPosition;
		default:
			return pos;
		}
	}

	///<summary>数字を変更する。</summary>
	protected void ChangeCountSprite(BattleCockpitType type, int num)
	{
		GameObject obj = GetObject(type);
		// Negative numbers are shown as 0, so the sprite looked up is always count-0 or higher.
		// For example, 7 selects count-7.
		if(num < 0)
		{
			//負数対策
			num = 0;
		}
		obj.SetActive(true);
		Utility.setSpriteNo(obj, "count-" + num);
	}

	///<summary>現在値を目標値に近づける。</summary>
	protected void ApproachIdealNumber(ref int destValue, int srcValue)
	{
		// Moves destValue part of the way toward srcValue on each call; UpdateGimmickCount calls
		// it every frame, which makes the counters roll.
		int gapValue = srcValue - destValue;
		if(gapValue == 0)
		{
			return;
		}
		float gapRate = gapValue * GIMMICK_COUNT_APPROACH_IDEAL_RATE;
		if(gapRate > 0)
		{
			// Positive steps round up and negative steps round down, so any fractional step still
			// moves at least one unit and the display does not stall just short of the target.
			destValue += (int)Math.Ceiling(gapRate);	//端数切り上げ
		}
		else
		{
			destValue += (int)Math.Floor(gapRate);		//端数切り下げ
		}
	}

	// 対象キャラクタ.
	public override void SetTargetChara(Common.GlobalWork.PartyCharaID charaId, bool bVisibleTarget, bool bTarget)
	{
		// PartyCharaID.None clears the target: the lock marker is hidden and m_targetParam is set
		// to null, so the next UpdateTargetInfo hides the target panel.
		if (charaId != Common.GlobalWork.PartyCharaID.None)
		{
			// The lock marker is placed at the enemy's Effect joint, converted from world to UI
			// coordinates.
			Vector3 pos = m_charaManager.GetCharaJointPosVector3(Common.GlobalWork.PartySideType.Enemy, charaId, Common.GlobalWork.JointType.Effect, true);
			pos = CharaGlobalToUIPoint(pos);
			GetObject(BattleCockpitType.TARGET_LOCK).transform.localPosition = pos;
			// The marker shows only when the target is both flagged as a target and allowed to be
			// visible.
			SetObjectVisible(BattleCockpitType.TARGET_LOCK, bTarget && bVisibleTarget);
			m_targetParam = m_charaManager.GetCharaParam(Common.GlobalWork.PartySideType.Enemy, charaId);
			m_bVisibleTarget = bVisibleTarget;
			m_bTarget = bTarget;

			UpdateTargetInfo();
		}
		else
		{
			SetObjectVisible(BattleCockpitType.TARGET_LOCK, false);
			m_targetParam = null;
			m_bVisibleTarget = false;
		}
	}

	///<summary>ガイド表示。</summary>
	public override void DispGuide(GuideType type, Common.GlobalWork.PartyCharaID charaId)
	{
		// The type and character are stored first, because SetDispSkillExplain, SetGuidePos and
		// PlayPreDecideGuide read them.
		m_guideType = type;
		m_guideChara = charaId;

		switch(m_guideType)
		{
		// NONE hides the guide, every background variant and the skill explanation.
		case GuideType.NONE:
			// 非表示
			SetObjectVisible(BattleCockpitType.SKILL_GUIDE, false);
			SetObjectVisible(BattleCockpitType.BLACK_BG, false);
			SetObjectVisible(BattleCockpitType.ITEM_BLACK_BG, false);
			SetObjectVisible(BattleCockpitType.RAID_BLACK_BG, false);
			SetObjectVisible(BattleCockpitType.RAID_LOSE_BG, false);
			SetDispSkillExplain(false);
			break;
		case GuideType.SKILL:
		case GuideType.GUARD:
			// Outside tutorials the guide always shows. In BattleBasic it is hidden, and in
			// BattlePractical it shows only when that character's SP is full.
			bool isGuideVisible = true;
			if (m_screenTutorial != null && m_screenTutorial.IsTutorial())
			{
				// チュートリアル中はガイド表示を制限する.
				switch (m_screenTutorial.GetCategory())
				{
				case screenTutorial.eCategory.BattleBasic:
					isGuideVisible = false;
					break;
				case screenTutorial.eCategory.BattlePractical:
					isGuideVisible = m_cockpitChara[(int)charaId].IsSpMax();
					break;
				}
				// During tutorials the GD part of the guide is always turned off.
				SetObjectVisible(BattleCockpitType.SKILL_GUIDE_GD, false);
			}
			SetObjectVisible(BattleCockpitType.SKILL_GUIDE, isGuideVisible);
			SetObjectVisible(BattleCockpitType.ITEM_BLACK_BG, true);
			// SPアイコン切替え.
			SetObjectVisible(BattleCockpitType.SKILL_GUIDE_DS, m_cockpitChara[(int)charaId].IsSpMax());
			SetDispSkillExplain(true);

			// The slot's local position plus the cockpit's offset puts the guide's x over the
			// chosen character button, while its y stays until SetGuidePos moves it.
			Vector3 charaPos = m_cockpitCharaPosObject[(int)m_guideChara].transform.localPosition;
			charaPos += GetObject(BattleCockpitType.COCKPIT).transform.localPosition;
			Vector3 guidePos = GetObject(BattleCockpitType.SKILL_GUIDE).transform.localPosition;
			// ガイドのx座標を選択キャラに合わせる.
			guidePos.x = charaPos.x;

			GetObject(BattleCockpitType.SKILL_GUIDE).transform.localPosition = guidePos;

			// NONE plays the plain guide animation, or the berserk one if the character has a
			// runaway condition.
			PlayPreDecideGuide(GuideType.NONE);
			break;
		}
	}

	/// <summary>
	/// 状態異常アイコンをskill_explainにはりつける.
	/// </summary>
	/// <param name="bVisible"></param>
	protected void SetDispConditionIcons(bool bVisible)
	{
		// All icons are hidden first, so icons left from a character with more conditions do not
		// linger.
		for (int i = 0; i < m_conditionObject.Length; ++i)
		{
			m_conditionObject[i].SetActive(false);
		}

		// Condition list of the guided character; player entries occupy the first slots of
		// m_conditionChara, indexed by PartyCharaID.
		int[] conditions = m_conditionChara[(int)m_guideChara].GetAllConditionType();

		int j = 0;
		foreach(int condition in conditions)
		{
			// Stops once every pre-built icon is used; extra conditions are not shown.
			if(j >= m_conditionObject.Length)
			{
				//配列オーバー対策
				return;
			}
			Utility.setSpriteNo(m_conditionObject[j], GameCockpitCharaCondition.getConditionSpriteName(false,condition));
			m_conditionObject[j].SetActive(true);
			j++;
		}
	}

	/// <summary>
	/// スキル説明窓の表示切替.
	/// </summary>
	/// <param name="bVisible"></param>
	protected void SetDispSkillExplain(bool bVisible)
	{
		// The explanation box is filled only when shown; hiding it leaves the old text in place.
		SetObjectVisible(BattleCockpitType.SKILL_EXPLAIN, bVisible);
		if(bVisible)
		{
			UILabel textComp;
			// 表示中のスキルの説明更新
			GameCharaStatus.ParamData param = m_charaManager.GetCharaParam(Common.GlobalWork.PartySideType.Player, m_guideChara);

			// スキル名
			textComp = GetObject(BattleCockpitType.SKILL_NAME).GetComponent<UILabel>();
			textComp.text = m_messageMgr.getMessageCode(EResourceMessage.SKILL_NAME, param.GetResponcePartyUnit().skill.skill_id);

			// LV
			textComp = GetObject(BattleCockpitType.SKILL_LV).GetComponent<UILabel>();
			textComp.text = "Lv:" + param.GetResponcePartyUnit().skill.lv;

			// 説明文
			textComp = GetObject(BattleCockpitType.SKILL_COMMENT).GetComponent<UILabel>();
			textComp.text = m_messageMgr.getMessageCode(EResourceMessage.SKILL_DESCRIPTION, param.GetResponcePartyUnit().skill.skill_id);

			//状態異常画像ファイルのセットアップ
			SetDispConditionIcons(true);
		}
	}

	///<summary>ガイドの位置を更新。</summary>
	public override void SetGuidePos(float y)
	{
		// SKILL and GUARD both move the same SKILL_GUIDE object; any other guide type means no
		// guide is out, and nothing moves.
		BattleCockpitType type = BattleCockpitType.NONE;
		switch(m_guideType)
		{
		case GuideType.SKILL:
			type = BattleCockpitType.SKILL_GUIDE;
			break;
		case GuideType.GUARD:
			type = BattleCockpitType.SKILL_GUIDE;
			break;
		default:
			//ガイドを出していない
			return;
		}

		Vector3 guidePos = GetObject(type).transform.localPosition;
		guidePos.y = y;
		float posY = GetObject(BattleCockpitType.COCKPIT).transform.localPosition.y;
		// Clamps the guide so it never goes below MAX_GUIDE_BOTTOM_POSITION measured from the
		// cockpit's current y. Example: with the cockpit at y = 20, the lowest allowed y is
		// MAX_GUIDE_BOTTOM_POSITION + 20.
		if(guidePos.y < MAX_GUIDE_BOTTOM_POSITION + posY)
		{
			guidePos.y = MAX_GUIDE_BOTTOM_POSITION + posY;
		}
		GetObject(type).transform.localPosition = guidePos;
	}

	///<summary>ガイド終了(何かしらのスキルを発動した）</summary>
	public override void DecideGuide(GuideType type)
	{
		// Hides the same set of objects as CancelGuide; the type argument does not change what is
		// hidden.
		SetObjectVisible(BattleCockpitType.SKILL_EXPLAIN, false);
		SetObjectVisible(BattleCockpitType.SKILL_GUIDE, false);
		SetObjectVisible(BattleCockpitType.BLACK_BG, false);
		SetObjectVisible(BattleCockpitType.ITEM_BLACK_BG, false);
		SetObjectVisible(BattleCockpitType.RAID_BLACK_BG, false);
		SetObjectVisible(BattleCockpitType.RAID_LOSE_BG, false);

		// With the type back to NONE, SetGuidePos ignores calls until the next DispGuide.
		m_guideType = GuideType.NONE;
	}

	///<summary>ガイド終了(何も選ばずにやめた）</summary>
	public override void CancelGuide()
	{
		SetObjectVisible(BattleCockpitType.SKILL_EXPLAIN, false);
		SetObjectVisible(BattleCockpitType.SKILL_GUIDE, false);
		SetObjectVisible(BattleCockpitType.BLACK_BG, false);
		SetObjectVisible(BattleCockpitType.ITEM_BLACK_BG, false);
		SetObjectVisible(BattleCockpitType.RAID_BLACK_BG, false);
		SetObjectVisible(BattleCockpitType.RAID_LOSE_BG, false);

		m_guideType = GuideType.NONE;
	}

	///<summary>決定前のガイドアニメ再生。</summary>
	public override void PlayPreDecideGuide(GuideType type)
	{
		Animation animation = GetObject(BattleCockpitType.SKILL_GUIDE).animation;
		// A character with Runaway or S_Runaway always gets the berserk animation, whatever type
		// was asked for.
		if (m_cockpitChara[(int)m_guideChara].CheckCondition(Game.Utility.conditionType.Runaway)
            || m_cockpitChara[(int)m_guideChara].CheckCondition(Game.Utility.conditionType.S_Runaway)
            )
		{
			animation.Play("ui_25_ds&gd-berserk");
			return;
		}
		// NONE plays the neutral guide, SKILL the DS highlight, and GUARD the GD highlight.
		switch(type)
		{
		case GuideType.NONE:
			animation.Play("ui_25_ds&gd-guide");
			break;
		case GuideType.SKILL:
			animation.Play("ui_25_ds&gd-ds");
			break;
		case GuideType.GUARD:
			animation.Play("ui_25_ds&gd-gd");
			break;
		}
	}

	///<summary>クリア演出。</summary>
	public void ClearPlay(Common.GlobalWork.PartyCharaID mvpCharaId)
	{
		// CLEAR mode first dims the screen, enables the touch catcher and hides the menu; the
		// phase and tap flag are reset so IsClearEnd starts false.
		ChangeCockpitMode(CockpitMode.CLEAR);
		m_clearPhase = ClearPhase.CHARA_IN;
		m_clearTouched = false;

		//演出キャラ登場
		SetObjectVisible(BattleCockpitType.MVP_CHARA, true);
		// Update and IsClearEnd both watch this animation on MVP_CHARA.
		GetObject(BattleCockpitType.MVP_CHARA).animation.Play("ui_25_clear-in");

		//キャラの見た目をセットしておく
		SetObjectVisible(BattleCockpitType.MVP_CHARA_TEXTURE, true);
		UITexture texComp = GetObject(BattleCockpitType.MVP_CHARA_TEXTURE).GetComponent<UITexture>();
		// The MVP portrait uses the same cut-in texture lookup as the battle-start cut-in.
		texComp.mainTexture = GetCutInTexture(Common.GlobalWork.PartySideType.Player, mvpCharaId);

		//ジングル再生
		SystemManager.getSoundManager().PlayJingle(Adx2CueID.CueID.CRI_DOWNLOAD_BGM_JINGLE_CLEAR);

		// PC Unity用
		if (!SystemManager.IsUnityPro())
		{
			// Without the movie path only the portrait and jingle play; Update then moves the
			// phase straight to LOOP.
			return;
		}

		// A movie in error state is skipped entirely, and the clear sequence still finishes
		// through the portrait and a tap.
		CriManaPlayer.Status status = m_sofdec2Manager.GetStatus(GetObject(BattleCockpitType.CLEAR));
		if (status == CriManaPlayer.Status.Error)
		{
			//エラー時は再生しない
			return;
		}

		//ムービー再生
		SetObjectVisible(BattleCockpitType.CLEAR, true);
		// The clear object holds two clips queued in Setup with looping off; Update turns looping
		// on once playback reaches the second clip.
		m_sofdec2Manager.PlayMovie(GetObject(BattleCockpitType.CLEAR), 0);

		UIMovie movieComp = GetObject(BattleCockpitType.CLEAR).GetComponent<UIMovie>();
		CriManaPlayer manaComp = GetObject(BattleCockpitType.CLEAR).GetComponent<CriManaPlayer>();
		// The UIMovie draws through the player's movie material, so it is assigned before the
		// component is enabled.
		movieComp.material = manaComp.movieMaterial;
		movieComp.enabled = true;
	}

	///<summary>クリア演出が終了しているか。</summary>
	public bool IsClearEnd()
	{
		//演出用アニメが再生中
		if(GetObject(BattleCockpitType.MVP_CHARA).animation.isPlaying)
		{
			// Ends only after the portrait animation stops and a tap was taken in MOVIE_IN_WAIT or
			// LOOP, whichever comes last.
			return false;
		}
		return m_clearTouched;
	}

	///<summary>ゲームオーバー演出。</summary>
	public void GameOverPlay()
	{
		// In raid play GAMEOVER shows the raid backgrounds; otherwise it shows the normal black
		// background.
		ChangeCockpitMode(CockpitMode.GAMEOVER);

		//ジングル再生
		SystemManager.getSoundManager().PlayJingle(Adx2CueID.CueID.CRI_DOWNLOAD_BGM_JINGLE_DEFEAT);

		// PC Unity用
		if(!SystemManager.IsUnityPro())
		{
			// Without the movie path IsGameOverEnd returns true at once, so the game over finishes
			// on the next Update.
			return;
		}

		// Same movie start as ClearPlay, using the lose movie prepared in Setup.
		CriManaPlayer.Status status = m_sofdec2Manager.GetStatus(GetObject(BattleCockpitType.LOSE));
		if(status == CriManaPlayer.Status.Error)
		{
			//エラー時は再生しない
			return;
		}

		//ムービー再生
		SetObjectVisible(BattleCockpitType.LOSE, true);
		m_sofdec2Manager.PlayMovie(GetObject(BattleCockpitType.LOSE), 0);

		UIMovie movieComp = GetObject(BattleCockpitType.LOSE).GetComponent<UIMovie>();
		CriManaPlayer manaComp = GetObject(BattleCockpitType.LOSE).GetComponent<CriManaPlayer>();
		movieComp.material = manaComp.movieMaterial;
		movieComp.enabled = true;
	}

	///<summary>ゲームオーバー演出が終了しているか。</summary>
	public bool IsGameOverEnd()
	{
		// PC Unity用
		if (!SystemManager.IsUnityPro())
		{
			// Keeps callers from waiting forever when no movie can play.
			return true;
		}

		CriManaPlayer.Status status = m_sofdec2Manager.GetStatus(GetObject(BattleCockpitType.LOSE));
		// Counts as finished when the movie reaches its end or fails; Update checks this in
		// GAMEOVER mode to return to NORMAL.
		if(status == CriManaPlayer.Status.PlayEnd ||
			status == CriManaPlayer.Status.Error)
		{
			return true;
		}
		return false;
	}

	///<summary>ゲームオーバー演出を終了する。</summary>
	public void SetGameOverEnd()
	{
		// Only hides the raid lose background; the mode change back to NORMAL happens in Update
		// once the movie ends.
		SetObjectVisible(BattleCockpitType.RAID_LOSE_BG, false);
	}

	///<summary>警告演出。</summary>
	public void WarningPlay()
	{
		//SE開始
		m_warningSeId = SystemManager.getSoundManager().PlayLoopSe(Adx2CueID.CueID.CRI_DOWNLOAD_115_BAT_WARNING);

		// PC Unity用
		if(!SystemManager.IsUnityPro())
		{
			// The looping sound still plays without the movie path; WarningStop stops it by the id
			// stored above.
			return;
		}

		// The warning movie loops, as set in Setup, so it keeps playing until WarningStop.
		CriManaPlayer.Status status = m_sofdec2Manager.GetStatus(GetObject(BattleCockpitType.WARNING));
		if(status == CriManaPlayer.Status.Error)
		{
			//エラー時は再生しない
			return;
		}

		SetObjectVisible(BattleCockpitType.WARNING, true);
		m_sofdec2Manager.PlayMovie(GetObject(BattleCockpitType.WARNING), 0);

		UIMovie movieComp = GetObject(BattleCockpitType.WARNING).GetComponent<UIMovie>();
		CriManaPlayer manaComp = GetObject(BattleCockpitType.WARNING).GetComponent<CriManaPlayer>();
		movieComp.material = manaComp.movieMaterial;
		movieComp.enabled = true;
	}

	///<summary>警告演出終了。</summary>
	public void WarningStop()
	{
		//SEストップ
		SystemManager.getSoundManager().StopLoopSe(m_warningSeId, 0f);

		// PC Unity用
		if(!SystemManager.IsUnityPro())
		{
			return;
		}

		// When the movie is in error it was never started, so only the sound needs stopping.
		CriManaPlayer.Status status = m_sofdec2Manager.GetStatus(GetObject(BattleCockpitType.WARNING));
		if(status == CriManaPlayer.Status.Error)
		{
			//エラー時は何もしない
			return;
		}

		m_sofdec2Manager.StopMovie(GetObject(BattleCockpitType.WARNING));

		UIMovie movieComp = GetObject(BattleCockpitType.WARNING).GetComponent<UIMovie>();
		movieComp.enabled = false;
	}
	/// <summary>
	/// Simply the inverse of IsWarningPlay; without the movie path it is true at once.
	/// </summary>
	public bool IsWarningEnd()
	{
		return !IsWarningPlay();
	}

	/// <summary>
	/// True only while the warning movie reports Playing; loading or stopped states count as not
	/// playing.
	/// </summary>
	public bool IsWarningPlay()
	{
		// PC Unity用
		if(!SystemManager.IsUnityPro())
		{
			return false;
		}

		CriManaPlayer.Status status = m_sofdec2Manager.GetStatus(GetObject(BattleCockpitType.WARNING));
		if(status == CriManaPlayer.Status.Playing)
		{
			return true;
		}
		return false;
	}

	///<summary>「タイムアップ」演出を起動する。</summary>
	public void TimeUpPlay()
	{
		// Both the root and the animated child must be active for the in animation to play.
		SetObjectVisible(BattleCockpitType.TIME_UP_ROOT, true);
		SetObjectVisible(BattleCockpitType.TIME_UP_ANIM, true);
		Animation animation = GetObject(BattleCockpitType.TIME_UP_ANIM).animation;
		animation.Play("ui_25_time_up_in");
		// Step 1 hands control to UpdateTimeUp, which Update calls every frame.
		m_timeUpStep = 1;
	}

	///<summary>「タイムアップ」演出が終了しているか。</summary>
	public bool IsTimeUpEnd()
	{
		// Step 3 is reached roughly two seconds after the loop animation starts, as counted in
		// UpdateTimeUp.
		if(m_timeUpStep == 3)
		{
			return true;
		}
		return false;
	}

	// 時限タイマー共通.
	private int m_timeUpStep;
	/// <summary>
	/// Seconds spent in step 2 of UpdateTimeUp; reset to 0 when the loop animation starts.
	/// </summary>
	private float m_timeUpTimer;

	/// <summary>
	/// 時限関連のオブジェクト再生、停止制御
	/// </summary>
	private void UpdateTimeUp()
	{
		// 0 is idle, 1 waits for the in animation, 2 runs the loop for just over 2 seconds, and 3
		// is done, which IsTimeUpEnd checks for.
		switch (m_timeUpStep)
		{
			default:
			case 0:
				break;

			case 1:
				{
					Animation animation = GetObject(BattleCockpitType.TIME_UP_ANIM).animation;
					// inアニメの再生が終わったら.
					if (!animation.isPlaying)
					{
						animation.Play("ui_25_time_up_loop");
						m_timeUpTimer = 0;
						m_timeUpStep++;
					}
				}
				break;

			case 2:
				// Uses Time.deltaTime directly, while the words cut-in uses Iphys.getDelta.
				m_timeUpTimer += Time.deltaTime;
				if (m_timeUpTimer > 2f)
				{
					m_timeUpStep++;
				}
				break;

			case 3:
				break;
		}
	}

	// 初期化.
	public override void Setup()
	{
		base.Setup();
		// Set early so each widget created below runs its Init right away, because those calls are
		// guarded by m_isInit.
		m_isInit = true;
		m_charaManager = GameManager.getGameCharaManager();
		m_resourceManager = GameManager.getGameResourceManager();
		m_sofdec2Manager = SystemManager.getSofdec2Manager();
		m_effectManager = GameManager.getGameEffectManager();
		m_messageMgr = SystemManager.getMessageManager();
		m_screenTutorial = GameManager.getScreenTutorial();
		GameObject obj = null;

		// シーンをロード.
		GameObject root = ResourceManager.getLoadedGameObject(sceneName);

		// カメラ取得.
		Camera camera = Utility.findChildObjectPath(root, cameraName).camera;
		m_uiCamera = camera;

		// UIパネル.
		m_panelObj = Utility.findChildObjectPath(root, panelName);

		// コックピットオブジェクト取得.
		m_cockpitObjBase = new GameObject[objName.Length];
		// Slots whose path is not found stay null; SetObjectVisible skips them, but direct
		// GetObject(...).GetComponent calls below expect them to exist.
		for (int i = 0; i < m_cockpitObjBase.Length; ++i)
		{
			obj = Utility.findChildObjectPath(m_panelObj, objName[i]);
			if (obj != null)
			{
				m_cockpitObjBase[i] = obj;
			}
		}

		// コックピットタイプ変更テーブル.
		typeChangeTbl = new Dictionary<CockpitType, BattleCockpitType>();
		typeChangeTbl.Add(CockpitType.COCKPIT, BattleCockpitType.COCKPIT);
		typeChangeTbl.Add(CockpitType.COMBO, BattleCockpitType.COMBO);
		typeChangeTbl.Add(CockpitType.CRITICAL, BattleCockpitType.CRITICAL);
		typeChangeTbl.Add(CockpitType.GUARD, BattleCockpitType.GUARD);
		typeChangeTbl.Add(CockpitType.MISS, BattleCockpitType.MISS);
		typeChangeTbl.Add(CockpitType.DAMAGE, BattleCockpitType.DAMAGE);
		typeChangeTbl.Add(CockpitType.CUT_IN_BACK_ROOT, BattleCockpitType.CUT_IN_BACK_ROOT);
		typeChangeTbl.Add(CockpitType.CUT_IN_BACK, BattleCockpitType.CUT_IN_BACK);
		typeChangeTbl.Add(CockpitType.PLAYER_CONDITION, BattleCockpitType.PLAYER_CONDITION);
		typeChangeTbl.Add(CockpitType.ENEMY_CONDITION, BattleCockpitType.ENEMY_CONDITION);
		typeChangeTbl.Add(CockpitType.HEART, BattleCockpitType.HEART);

		// 初期非表示にするオブジェクト.
		SetObjectVisible(CockpitType.COMBO, false);
		SetObjectVisible(CockpitType.CRITICAL, false);
		SetObjectVisible(CockpitType.GUARD, false);
		SetObjectVisible(CockpitType.DAMAGE, false);

		SetObjectVisible(BattleCockpitType.TARGET_LOCK, false);
		SetObjectVisible(BattleCockpitType.SKILL_EXPLAIN, false);
		SetObjectVisible(BattleCockpitType.SKILL_GUIDE, false);
		SetObjectVisible(BattleCockpitType.CUT_IN_BACK, false);
		SetObjectVisible(BattleCockpitType.CUT_IN_CHAIN2, false);
		SetObjectVisible(BattleCockpitType.CUT_IN_CHAIN3, false);
		SetObjectVisible(BattleCockpitType.CUT_IN_CHAIN4, false);
		SetObjectVisible(BattleCockpitType.CUT_IN_CHAIN5, false);
		SetObjectVisible(BattleCockpitType.DROP_LIST, false);
		SetObjectVisible(BattleCockpitType.ITEM_DIALOG, false);
		SetObjectVisible(BattleCockpitType.ITEM, false);

		SetObjectVisible(CockpitType.PLAYER_CONDITION, false);
		SetObjectVisible(CockpitType.ENEMY_CONDITION, false);
		SetObjectVisible(BattleCockpitType.BLACK_BG, false);
		SetObjectVisible(BattleCockpitType.ITEM_BLACK_BG, false);
		SetObjectVisible(BattleCockpitType.MVP_CHARA, false);
		SetObjectVisible(BattleCockpitType.BOSS_CHARA, false);
		SetObjectVisible(BattleCockpitType.BOSS_WINDOW_1, false);
		SetObjectVisible(BattleCockpitType.BOSS_WINDOW_2, false);
		SetObjectVisible(BattleCockpitType.PLAYER_CUT, false);
		SetObjectVisible(BattleCockpitType.RAID_BLACK_BG, false);	// レイド時だけ出す
		SetObjectVisible(BattleCockpitType.RAID_LOSE_BG, false);	// レイド時だけ出す
		SetObjectVisible(BattleCockpitType.ELEGUIDE, false);

		SetObjectVisible(BattleCockpitType.CUT_IN_BACK_ROOT, true);
		SetObjectVisible(BattleCockpitType.CUT_IN_SE_ROOT, true);
		SetObjectVisible(BattleCockpitType.CUT_IN_CHAIN_ROOT, true);
		SetObjectVisible(BattleCockpitType.COMBO_PLAYER_ROOT, true);
		SetObjectVisible(BattleCockpitType.BOTTOM_ANCHOR, true);

		// Matching the hidden target UI with hp set to -1 makes the first UpdateTargetInfo redraw
		// everything.
		m_targetInfoState.unit = null;
		m_targetInfoState.hp = -1;
		SetObjectVisible(BattleCockpitType.TARGET_NAME, false);
		SetObjectVisible(BattleCockpitType.TARGET_HP, false);
		SetObjectVisible(BattleCockpitType.TARGET_ELEMENT, false);
		// The label and sprite are cached once, so later updates do not call GetComponent every
		// frame.
		m_targetInfoState.targetName = GetObject(BattleCockpitType.TARGET_NAME).GetComponent<UILabel>();
		m_targetInfoState.hpBar = GetObject(BattleCockpitType.TARGET_HP).GetComponent<UISprite>();

		m_gimmickCountState.moneyCount = GetObject(BattleCockpitType.MONEY_COUNT).GetComponent<UILabel>();
		m_gimmickCountState.foodCount = GetObject(BattleCockpitType.FOOD_COUNT).GetComponent<UILabel>();
		m_gimmickCountState.materialCount = GetObject(BattleCockpitType.MATERIAL_COUNT).GetComponent<UILabel>();
		m_gimmickCountState.unitCount = GetObject(BattleCockpitType.UNIT_COUNT).GetComponent<UILabel>();

		//派生クラス独自処理を反映。
		SetupVisible();

		// クリア.
		SetObjectVisible(BattleCockpitType.CLEAR, true);
		m_sofdec2Manager.CreateMovie(Sofdec2Manager.MovieType._001, GetObject(BattleCockpitType.CLEAR));
		// The second clip is queued after the first with looping off; Update enables looping when
		// the second clip starts, so only that clip repeats.
		m_sofdec2Manager.AddMovie(Sofdec2Manager.MovieType._002,GetObject(BattleCockpitType.CLEAR));
		m_sofdec2Manager.SetLoopFlag(GetObject(BattleCockpitType.CLEAR),false);
		m_sofdec2Manager.PrepareMovie(GetObject(BattleCockpitType.CLEAR));


		// 敗北.
		SetObjectVisible(BattleCockpitType.LOSE, true);
		m_sofdec2Manager.CreateMovie(Sofdec2Manager.MovieType._003, GetObject(BattleCockpitType.LOSE));
		m_sofdec2Manager.PrepareMovie(GetObject(BattleCockpitType.LOSE));

		// 警告.
		SetObjectVisible(BattleCockpitType.WARNING, true);
		// The warning movie loops from the start and is stopped explicitly by WarningStop.
		m_sofdec2Manager.CreateMovie(Sofdec2Manager.MovieType._004, GetObject(BattleCockpitType.WARNING));
		m_sofdec2Manager.SetLoopFlag(GetObject(BattleCockpitType.WARNING), true);
		m_sofdec2Manager.PrepareMovie(GetObject(BattleCockpitType.WARNING));

		//トーク初期化
		m_talkPhase = TalkPhase.NONE;

		//クリア
		m_clearPhase = ClearPhase.NONE;
		m_clearTouched = false;

		// メガスキル。
		m_skillMaxMovieObj = m_sofdec2Manager.CreateMovie(Sofdec2Manager.MovieType._005);
		if(m_skillMaxMovieObj != null)
		{
			m_sofdec2Manager.SetLoopFlag(m_skillMaxMovieObj, true);
			if(Common.GlobalWork.GetBattleEffectFlag())
			{
				m_skillMaxMoviePlayFlag = true;
				m_sofdec2Manager.PlayMovie(m_skillMaxMovieObj, 0);
			}
			else
			{
				m_skillMaxMoviePlayFlag = false;
			}
			MeshRenderer meshRendererComponent = m_skillMaxMovieObj.GetComponent<MeshRenderer>();
			// Its MeshRenderer is switched off, so the movie object itself is never drawn.
			meshRendererComponent.enabled = false;
		}

		// メニュー。
		SetObjectVisible(BattleCockpitType.MENU, false);
		// Menu and item buttons start hidden and unclickable; _MenuIn and ChangeCockpitMode turn
		// them on later.
		GetObject(BattleCockpitType.MENU).GetComponent<BoxCollider>().enabled = false;

		// アイテム。
		SetObjectVisible(BattleCockpitType.ITEM_OPEN, false);
		GetObject(BattleCockpitType.ITEM_OPEN).animation.enabled = false;
		GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<BoxCollider>().enabled = false;

		SetObjectVisible(BattleCockpitType.ITEM_CLOSE, false);
		GetObject(BattleCockpitType.ITEM_CLOSE).GetComponent<BoxCollider>().enabled = false;

		// アイテム以外.
		foreach (GameCockpitBase cockpitBase in m_cockpitList)
		{
			cockpitBase.Init();
		}

		// 使役獣.
		List<BoxCollider> list = new List<BoxCollider>();
		m_cockpitCharaObject = new GameObject[(int)Common.GlobalWork.PartyCharaID.Max];
		m_cockpitCharaPosObject = new GameObject[(int)Common.GlobalWork.PartyCharaID.Max];
		for (int i = 0; i < (int)Common.GlobalWork.PartyCharaID.Max; i++)
		{
			// Each clone of CHARA_BASE is parented under CHARA_1 + i, so CHARA_1 onward must be
			// consecutive in BattleCockpitType.
			m_cockpitCharaObject[i] = Utility.cloneGameObject(GetObject(BattleCockpitType.CHARA_BASE), "chara_" + i, true);
			m_cockpitCharaPosObject[i] = GetObject(BattleCockpitType.CHARA_1 + i);
			Utility.setGameObjectHierarchyParent(m_cockpitCharaObject[i], m_cockpitCharaPosObject[i]);
			m_cockpitCharaObject[i].animation.Stop();
			m_cockpitCharaObject[i].transform.localPosition = Vector3.zero;
			m_cockpitCharaObject[i].transform.localScale = Vector3.one;
			list.Add(m_cockpitCharaObject[i].GetComponent<BoxCollider>());

			// 使役獣選択ボタンのID設定.
			UIButtonMessage buttonMessageComp = m_cockpitCharaObject[i].GetComponent<UIButtonMessage>();
			// Buttons send consecutive ids starting at 6 in slot order, which is how a press is
			// mapped back to a slot.
			buttonMessageComp.localId = 6 + i;
		}

		SetObjectVisible(BattleCockpitType.CHARA_BASE, false);

		// The slide input gets each button's collider in slot order, so collider index i matches
		// PartyCharaID i.
		m_slideInput = new GameCockpitCharaSlideInput(list);
		m_slideInput.Init();

		// プレイヤー使役獣.
		m_cockpitChara = new GameCockpitChara[(int)Common.GlobalWork.PartyCharaID.Max];
		for (int i = 0; i < m_cockpitChara.Length; i++)
		{
			m_cockpitChara[i] = new GameBattleCockpitChara(m_cockpitCharaObject[i], Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)i);
			if (m_cockpitChara[i] != null)
			{
				m_cockpitList.Add(m_cockpitChara[i]);
				if (m_isInit)
				{
					m_cockpitChara[i].Init();
				}
			}
		}

		// 状態異常
		m_conditionChara = new GameCockpitCharaCondition[10];

		//状態異常切り替え管理.
		//コンディションは2秒ごとに更新する。
		this.m_conditionTimer = new UserValue();
		this.m_conditionTimer.initialize();
		// Every 2 seconds Update calls calcNextCondition on every entry and restarts this timer.
		this.m_conditionTimer.setTimer(2.0f);
		//プレイヤー用.
		for (int i = 0; i < (int)Common.GlobalWork.PartyCharaID.Max; i++)
		{
			obj = Utility.cloneGameObject(GetObject(CockpitType.PLAYER_CONDITION), "player_condition" + i, true);
			this.m_conditionChara[i] = new GameCockpitCharaCondition(obj, (Common.GlobalWork.PartyCharaID)i, Common.GlobalWork.PartySideType.Player);
			if (this.m_conditionChara[i] != null)
			{
				this.m_cockpitList.Add(this.m_conditionChara[i]);
				if (this.m_isInit)
				{
					this.m_conditionChara[i].Init();
				}
			}
			// Links each character button to its condition display.
			m_cockpitChara[i].SetConditionObject(m_conditionChara[i]);
		}

		//エネミー用
		for (int i = 0; i < (int)Common.GlobalWork.PartyCharaID.Max; i++)
		{
			obj = Utility.cloneGameObject(GetObject(CockpitType.ENEMY_CONDITION), "enemy_condition" + i, true);
			m_conditionChara[(int)Common.GlobalWork.PartyCharaID.Max + i] = new GameCockpitCharaCondition(obj, (Common.GlobalWork.PartyCharaID)i, Common.GlobalWork.PartySideType.Enemy);
			if (m_conditionChara[(int)Common.GlobalWork.PartyCharaID.Max + i] != null)
			{
				m_cockpitList.Add(m_conditionChara[(int)Common.GlobalWork.PartyCharaID.Max + i]);
				if (m_isInit)
				{
					m_conditionChara[(int)Common.GlobalWork.PartyCharaID.Max + i].Init();
				}
			}
		}

		//バルーンアイコンだけ作る
		this.m_conditionObject = new GameObject[Game.Utility.GetConditionTypeNum()];
		for(int i = 0; i < m_conditionObject.Length; i++)
		{
			this.m_conditionObject[i] = Utility.cloneGameObject(GetObject(BattleCockpitType.CONDITION_ICON), "condition" + i, true);
			// Icons are laid out 14 per row, 42 units apart and 48 units lower per row. Example:
			// icon 15 sits at x = 42, y = -48.
			m_conditionObject[i].transform.localPosition = new Vector3(42.0f * (float)(i%14),-48.0f * (float)(i/14),0.0f);
		}
		SetObjectVisible(BattleCockpitType.CONDITION_ICON, false);

		// コンボ.
		m_comboCount = new GameCockpitComboCount(GetObject(BattleCockpitType.COMBO_PLAYER_ROOT), false);
		if (m_comboCount != null)
		{
			m_comboCount.Init();
			m_cockpitList.Add(m_comboCount);
		}

		// ギミック数表示初期化時に０を表示させるため.
		UpdateGimmickCount();

		// ダメージ.
		SetupDamage();
		
		// カットイン.
		m_cutInObject = new GameBattleCockpitCutIn();
		if (m_cutInObject != null)
		{
			m_cockpitList.Add(m_cutInObject);
			if (m_isInit)
			{
				m_cutInObject.Init();
			}
		}
		m_cutInNowChainCount = 0;
		m_cutInPhase = CutInPhase.NONE;

		//カットイン連携エフェクト
		m_chainEffect = new GameCockpitChainEffect[6];
		for (int i = 0; i < m_chainEffect.Length; i++)
		{
			m_chainEffect[i] = new GameCockpitChainEffect(m_panelObj, i + 2);
			if (m_chainEffect[i] != null)
			{
				m_cockpitList.Add(m_chainEffect[i]);
				if (m_isInit)
				{
					m_chainEffect[i].Init();
				}
			}
		}

		// 敵スキル発動.
		m_enemySkill = new GameCockpitEnemySkill[5];
		for(int i = 0; i < m_enemySkill.Length; i++)
		{
			obj = Utility.cloneGameObject(GetObject(BattleCockpitType.ENEMY_SKILL), "enemy_skill" + i, true);
			m_enemySkill[i] = new GameCockpitEnemySkill(obj);
			if (m_enemySkill[i] != null)
			{
				m_cockpitList.Add(m_enemySkill[i]);
				if (m_isInit)
				{
					m_enemySkill[i].Init();
				}
			}
		}
		SetObjectVisible(BattleCockpitType.ENEMY_SKILL,false);

		// アイテム.
		m_cockpitItemObject = new GameObject[5];
		m_cockpitItem = new GameCockpitItem[5];
		for (int i = 0; i < m_cockpitItemObject.Length; i++)
		{
			m_cockpitItemObject[i] = Utility.cloneGameObject(GetObject(BattleCockpitType.ITEM_BASE), "item_" + i, true);
			Utility.setGameObjectHierarchyParent(m_cockpitItemObject[i], GetObject(BattleCockpitType.ITEM_1 + i));
			m_cockpitItemObject[i].transform.localPosition = Vector3.zero;
			m_cockpitItemObject[i].transform.localScale = Vector3.one;
			m_cockpitItem[i] = new GameCockpitItem(m_cockpitItemObject[i], i);
			m_cockpitList.Add(m_cockpitItem[i]);
			if (m_isInit)
			{
				m_cockpitItem[i].Init();
			}

			// アイテム選択ボタンのID設定.
			UIButtonMessage buttonMessageComp = m_cockpitItemObject[i].GetComponent<UIButtonMessage>();
			// Item buttons send consecutive ids starting at 13 in slot order.
			buttonMessageComp.localId = 13 + i;
		}

		SetObjectVisible(BattleCockpitType.ITEM_BASE, false);

		// Starts on the first slot that holds an item, or -1 if every slot is empty.
		m_selectItem = -1;
		for (int i = 0; i < m_cockpitItemObject.Length; i++)
		{
			if (m_cockpitItem[i].IsItemSet())
			{
				m_selectItem = i;
				break;
			}
		}

		// TARGET_LOCKのみスクロール親へ付け替え.
		Utility.setGameObjectHierarchyParent(GetObject(BattleCockpitType.TARGET_LOCK), m_cockpitScrollObject);

		// 表示.
		SetObjectVisible(CockpitType.COCKPIT, true);

		//ドロップギミック
		GameSaveData.GameDrop dropData = GlobalWork.s_gameSaveData.m_dropData;
		// Restores the drop totals from the saved drop data through SetGimmickCount, so they show
		// at once without rolling. Material is the sum of item nums (items with num 2 and 3 give
		// 5), and the unit count is the number of saved units.
		SetGimmickCount(GimmickType.Money, dropData.money);
		SetGimmickCount(GimmickType.Food, dropData.hawk);
		int itemNum = 0;
		foreach(GameSaveData.GameDrop.ItemData itemData in dropData.itemList)
		{
			itemNum += itemData.num;
		}
		SetGimmickCount(GimmickType.Material, itemNum);
		SetGimmickCount(GimmickType.Unit, dropData.unitList.Count);

		//オート解除
		SetObjectVisible(BattleCockpitType.AUTO_BUTTON, false);
		// The auto button starts hidden and disabled; MenuIn shows it outside tutorials.
		GetObject(BattleCockpitType.AUTO_BUTTON).GetComponent<UIButton>().isEnabled = false;

		// "タイムアップ"ステップ
		m_timeUpStep = 0;

		// Set directly instead of through ChangeCockpitMode, so none of that method's per-mode
		// visibility changes run during Setup.
		m_cockpitMode = CockpitMode.NORMAL;
		// スキル名前板用
		m_skillNamePlateTexIndex = -1;
		m_stepSkillNamePlate = EStepSkillNamePlate.None;

		// 戦闘中テロップ.
		m_battleTalkData = null;
		// The skip label is filled once here, because its text never changes during the battle.
		UILabel textComp = GetObject(BattleCockpitType.BATTLE_TALK_SKIP_TEXT).GetComponent<UILabel>();
		textComp.text = SystemManager.getMessageManager().getMessage(EResourceMessage.BATTLE, 71);

		// 合体魔法カットイン.
		SetObjectVisible(BattleCockpitType.COMBI_CUTIN_TOP, false);
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		// Nothing runs before Setup, because the object array and widgets do not exist yet.
		if (!m_isInit)
		{
			return;
		}

		m_slideInput.Update();

		// Iterates backward so that RemoveAt on a finished widget does not skip the next one.
		int i = m_cockpitList.Count;
		for (i--; i>=0; i--)
		{
			GameCockpitBase cockpitBase = m_cockpitList[i];
			cockpitBase.Update();
			if(cockpitBase.isEnd)
			{
				m_cockpitList.RemoveAt(i);
			}
		}

		// Runs before the mode switch, so the target panel, counters, cut-in, time-up and name
		// plate all update in every mode.
		UpdateTargetInfo();

		// ギミック.
		UpdateGimmickCount();

		//カットイン
		UpdateCutIn();

		// 時限演出.
		UpdateTimeUp();

		// スキル名前板用.
		UpdateSkillNamePlate();

		//状態異常
		m_conditionTimer.update();
		if (m_conditionTimer.isEnd())
		{
			foreach(GameCockpitCharaCondition chara in m_conditionChara)
			{
				chara.calcNextCondition();
			}
			m_conditionTimer.setTimer(2.0f);
		}

		switch(m_cockpitMode)
		{
		case CockpitMode.NORMAL:		//ゲーム中
			// チュートリアル中はメニューとアイテムボタンを触れなくする.
			if(m_screenTutorial != null && m_screenTutorial.IsTutorial())
			{
				GetObject(BattleCockpitType.MENU).GetComponent<BoxCollider>().enabled = false;
				GetObject(BattleCockpitType.MENU).GetComponent<UIButton>().enabled = false;

				GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<BoxCollider>().enabled = false;
				GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<UIButton>().enabled = false;
			}
			else
			{
				GetObject(BattleCockpitType.MENU).GetComponent<BoxCollider>().enabled = true;
				GetObject(BattleCockpitType.MENU).GetComponent<UIButton>().enabled = true;

				GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<BoxCollider>().enabled = true;
				GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<UIButton>().enabled = true;
			}

			break;
		case CockpitMode.ONE_TALK:		//登場台詞演出
			// The same BOSS_CHARA animation gates both the IN and OUT phases.
			Animation animation = GetObject(BattleCockpitType.BOSS_CHARA).animation;
			switch (m_talkPhase)
			{
			case TalkPhase.IN:
				// キャラ登場演出が終了したら.
				if (!animation.isPlaying)
				{
					// フキダシ表示.
					SetTalkWindowVisible(true);

					// タッチスキップ貯め開始.
					m_talkSkipTimer = new UserValue();
					// Taps are only accepted from here on, because ScreenTouch acts on the boss
					// talk only in WAIT.
					m_talkSkipTimer.setTimer(TALK_SKIP_TIME);
					if (m_talkVoice != -1)
					{
						SystemManager.getSoundManager().PlayVoice(m_talkVoice);
					}
					m_talkPhase = TalkPhase.WAIT;

				}
				break;

			case TalkPhase.WAIT:
				m_talkSkipTimer.update();
				if(m_talkSkipTimer.isEnd())
				{
					// When the timer runs out the phase goes to OUT without playing the out
					// animation here; OUT then waits for the current animation to stop.
					m_talkPhase = TalkPhase.OUT;
				}else
				{
					break;
				}
				break;

			case TalkPhase.OUT:
				// The skip timer is dropped at the start of OUT, so a new WAIT always builds a
				// fresh timer.
				m_talkSkipTimer = null;

				if (!animation.isPlaying)
				{
					SetObjectVisible(BattleCockpitType.BOSS_CHARA, false);
					SetTalkWindowVisible(false);
					ChangeCockpitMode(CockpitMode.NORMAL);
					m_talkPhase = TalkPhase.NONE;
				}

				break;
			}
			break;
		case CockpitMode.CLEAR:				//撃破の時
			switch (m_clearPhase)
			{
			case ClearPhase.CHARA_IN:
				//キャラが出たら「タッチしてください」が出る
				if(GetObject(BattleCockpitType.MVP_CHARA).animation.isPlaying)
				{
					SetObjectVisible(BattleCockpitType.TOUCH_TEXT, true);
					m_clearPhase = ClearPhase.MOVIE_IN_WAIT;
				}
				break;

			case ClearPhase.MOVIE_IN_WAIT:
				//PC条件チェック
				if(!SystemManager.IsUnityPro())
				{
					m_clearPhase = ClearPhase.LOOP;
					break;
				}

				//エラー時はループへ
				if(m_sofdec2Manager.GetStatus(GetObject(BattleCockpitType.CLEAR)) == CriManaPlayer.Status.Error)
				{
					m_clearPhase = ClearPhase.LOOP;
				}

				//連結ムービーに入ったらループ再生する
				CriManaPlayer.FrameInfo frameInfo = m_sofdec2Manager.GetFrameInfo(GetObject(BattleCockpitType.CLEAR));
				// A positive concatenated count means playback has moved into the clip queued by
				// AddMovie; looping is then turned on so that clip repeats.
				if (frameInfo.cnt_concatenated_movie > 0)
				{
					m_sofdec2Manager.SetLoopFlag(GetObject(BattleCockpitType.CLEAR), true);
					m_clearPhase = ClearPhase.LOOP;
					break;
				}
				break;

			case ClearPhase.LOOP:
				break;
			}
			break;
		case CockpitMode.GAMEOVER:
			if(IsGameOverEnd())
			{
				ChangeCockpitMode(CockpitMode.NORMAL);
			}
			break;

		//レイド用サポート申請関連処理
		//レイドバトル用モード
		case CockpitMode.SUPPORT:
			//サポート申請ダイアログ
			if (m_dialogMediator.close)
			{
				switch(m_dialogMediator.result)
				{
				default:
				case 0://全体にサポート申請する
					m_supportRequestNet = new INetReqRaids_sendSupportRequest(1, Game.Utility.s_gameScreen.GetResponceNormalData().room_uid);
					// The indicator stays on until SUPPORT_NET sees the request end.
					GameManager.getScreenResident().getIndicator().setDisp(true);
					ChangeCockpitMode(CockpitMode.SUPPORT_NET);
					break;
				case 1://「同盟メンバーにのみ申請を表示する」場合
					m_supportRequestNet = new INetReqRaids_sendSupportRequest(0, Game.Utility.s_gameScreen.GetResponceNormalData().room_uid);
					GameManager.getScreenResident().getIndicator().setDisp(true);
					ChangeCockpitMode(CockpitMode.SUPPORT_NET);
					break;
				case 2:
					//戻る
					ChangeCockpitMode(CockpitMode.NORMAL);
					// Re-enables the auto and item colliders that entering SUPPORT turned off.
					GetObject(BattleCockpitType.AUTO_BUTTON).GetComponent<BoxCollider>().enabled = true;
					GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<BoxCollider>().enabled = true;
					break;
				}
			}
			break;

		//レイド用サポート申請関連処理
		//ネットワーク送信待ちモード
		case CockpitMode.SUPPORT_NET:
			//サポート申請サーバー呼び出し結果待ち
			if (m_supportRequestNet.isEnd())
			{
				GameManager.getScreenResident().getIndicator().setDisp(false);
				// A missing response leaves the stored flag unchanged and shows the no-request
				// message below.
				if (m_supportRequestNet._data != null)
				{
					Game.Utility.s_gameScreen.SetSupportRequestFlag((int)m_supportRequestNet._data.support_flag);
				}
				//申請結果のダイアログを出す
				MessageManager msgMgr = SystemManager.getMessageManager();
				string message;
				// With request_num above 0 the dialog shows the formatted count message; otherwise
				// it shows the fixed message.
				if (m_supportRequestNet._data != null && m_supportRequestNet._data.request_num > 0)
				{
					message = msgMgr.getFormatMessage(EResourceMessage.BATTLE, 59, m_supportRequestNet._data.request_num);
				}
				else
				{
					message = msgMgr.getMessage(EResourceMessage.BATTLE, 60);
				}
				string[] buttonMessage = { msgMgr.getMessage(EResourceMessage.SYSTEM, 2) };

				CommonDialog commmonDialog = new CommonDialog();
				m_dialogMediator = commmonDialog.getMediator();
				Game.Utility.s_gameScreen.addObject(commmonDialog, string.Empty);
				m_dialogMediator.setupDialog(CommonDialog.Small, message, false, false, buttonMessage);
				m_dialogMediator.setToneDown(true);
				m_dialogMediator.setButtonType(0, CommonDialog.ButtonType.ColorRed);
				m_dialogMediator.setBackButton(0);

				// The result dialog's mediator replaces the old one, and SUPPORT_WAIT waits for it
				// to close.
				ChangeCockpitMode(CockpitMode.SUPPORT_WAIT);
			}
			break;
		//レイド用サポート申請関連処理
		//メッセージ表示待ちモード
		case CockpitMode.SUPPORT_WAIT:
			if (m_dialogMediator.close)
			{
				//サポートダイアログを閉じる
				m_dialogMediator = null;
				//バトル続行
				ChangeCockpitMode(CockpitMode.NORMAL);
				GetObject(BattleCockpitType.AUTO_BUTTON).GetComponent<BoxCollider>().enabled = true;
				GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<BoxCollider>().enabled = true;
			}
			break;

		//レイド用サポート申請関連処理
		//レイドバトル用サポート申請停止確認モード
		case CockpitMode.SUPPORT_GIVEUP:
			if (m_dialogMediator.close)
			{
				// Same request buttons as SUPPORT plus button 3, which opens the final
				// stop-and-leave confirmation instead of returning.
				switch(m_dialogMediator.result)
				{
				default:
				case 0://全体にサポート申請する
					m_dialogMediator = null;
					m_supportRequestNet = new INetReqRaids_sendSupportRequest(1, Game.Utility.s_gameScreen.GetResponceNormalData().room_uid);
					GameManager.getScreenResident().getIndicator().setDisp(true);
					ChangeCockpitMode(CockpitMode.SUPPORT_GIVEUP_NET);
					break;
				case 1://「同盟メンバーにのみ申請を表示する」場合
					m_dialogMediator = null;
					m_supportRequestNet = new INetReqRaids_sendSupportRequest(0, Game.Utility.s_gameScreen.GetResponceNormalData().room_uid);
					GameManager.getScreenResident().getIndicator().setDisp(true);
					ChangeCockpitMode(CockpitMode.SUPPORT_GIVEUP_NET);
					break;
				case 2:
					//戻る
					m_dialogMediator = null;
					ChangeCockpitMode(CockpitMode.NORMAL);
					GetObject(BattleCockpitType.AUTO_BUTTON).GetComponent<BoxCollider>().enabled = true;
					GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<BoxCollider>().enabled = true;
					break;
				case 3:
					//サポート申請を停止して終了する場合、最終確認ウィンドウを表示
					MessageManager msgMgr = SystemManager.getMessageManager();
					string message = msgMgr.getMessage(EResourceMessage.BATTLE, 68);
					string[] buttonMessage = { msgMgr.getMessage(EResourceMessage.BATTLE, 69), msgMgr.getMessage(EResourceMessage.BATTLE, 70) };

					CommonDialog commmonDialog = new CommonDialog();
					m_dialogMediator = commmonDialog.getMediator();
					Game.Utility.s_gameScreen.addObject(commmonDialog, string.Empty);
					m_dialogMediator.setupDialog(CommonDialog.Small, message, false, false, buttonMessage);
					m_dialogMediator.setToneDown(true);
					m_dialogMediator.setButtonType(0, CommonDialog.ButtonType.ColorRed);
					// The back button is index 1 (return), so backing out lands in the give-up
					// menu, not in leaving the raid.
					m_dialogMediator.setBackButton(1);

					ChangeCockpitMode(CockpitMode.SUPPORT_GIVEUP_WINDOW);
					break;
				}
			}
			break;
		//レイド用サポート申請関連処理
		//レイドバトル用サポート申請停止確認モード、ネットワーク送信待ちモード
		case CockpitMode.SUPPORT_GIVEUP_NET:
			//サポート申請サーバー呼び出し結果待ち
			if (m_supportRequestNet.isEnd())
			{
				GameManager.getScreenResident().getIndicator().setDisp(false);
				if (m_supportRequestNet._data != null)
				{
					Game.Utility.s_gameScreen.SetSupportRequestFlag((int)m_supportRequestNet._data.support_flag);
				}

				//申請結果のダイアログを出す
				MessageManager msgMgr = SystemManager.getMessageManager();
				string message;
				if (m_supportRequestNet._data != null && m_supportRequestNet._data.request_num > 0)
				{
					message = msgMgr.getFormatMessage(EResourceMessage.BATTLE, 65, m_supportRequestNet._data.request_num);
				}
				else
				{
					message = msgMgr.getMessage(EResourceMessage.BATTLE, 66);
				}
				string[] buttonMessage = { msgMgr.getMessage(EResourceMessage.SYSTEM, 2) };

				CommonDialog commmonDialog = new CommonDialog();
				m_dialogMediator = commmonDialog.getMediator();
				Game.Utility.s_gameScreen.addObject(commmonDialog, string.Empty);
				m_dialogMediator.setupDialog(CommonDialog.Small, message, false, false, buttonMessage);
				m_dialogMediator.setToneDown(true);
				m_dialogMediator.setButtonType(0, CommonDialog.ButtonType.ColorRed);
				m_dialogMediator.setBackButton(0);

				ChangeCockpitMode(CockpitMode.SUPPORT_GIVEUP_WAIT);
			}
			break;
		//レイド用サポート申請関連処理
		//申請結果メッセージ表示待ちモード
		case CockpitMode.SUPPORT_GIVEUP_WAIT:
			if (m_dialogMediator.close)
			{
				//ダイアログを閉じる
				m_dialogMediator = null;
				//バトル続行
				ChangeCockpitMode(CockpitMode.NORMAL);
				GetObject(BattleCockpitType.AUTO_BUTTON).GetComponent<BoxCollider>().enabled = true;
				GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<BoxCollider>().enabled = true;
			}
			break;
		//レイド用サポート申請関連処理
		//最終確認モード
		case CockpitMode.SUPPORT_GIVEUP_WINDOW:
			if (m_dialogMediator.close)
			{
				switch(m_dialogMediator.result)
				{
				default:
				// Confirming, or any unexpected result, requests the game over and returns the HUD
				// to NORMAL.
				case 0://サポート申請を停止してレイドを終了する
					m_dialogMediator = null;
					Game.Utility.s_gameScreen.RequestGameOverDead();
					ChangeCockpitMode(CockpitMode.NORMAL);
					break;
				case 1:
					//戻る
					m_dialogMediator = null;
					// Going back through ChangeCockpitMode rebuilds the give-up dialog from
					// scratch.
					ChangeCockpitMode(CockpitMode.SUPPORT_GIVEUP);
					break;
				}
			}
			break;
		///-----------------------------------------------------------------------------------------------
		// レイドトーク用.
		case CockpitMode.EVENT_TALK:
			switch(m_battleTalkProc)
			{
			case 0:
				// A line with image_no of 0 or less, or running past the list, ends the talk;
				// BattleTalkStart already refuses a list whose first line has no image.
				if(m_battleTalkIndex >= m_battleTalkData.Count || m_battleTalkData[m_battleTalkIndex].image_no <= 0)
				{
					// テロップ終了.
					m_battleTalkProc = 100;
				}
				else
				{
					GameObject iconObj, ballonRootObj, textObj, nextObj, charaNameObj;
					// When the previous line was by the same speaker on the same side, only the
					// text is swapped, without replaying the icon and balloon in animations.
					if(m_battleTalkNextSame == true)
					{
						//同じ使用者が連続して喋る(左)
						if(m_battleTalkData[m_battleTalkIndex].image_in_out_type == 0)
						{
							textObj			= GetObject(BattleCockpitType.BATTLE_TALK_LEFT_BALLON_TEXT);
							nextObj			= GetObject(BattleCockpitType.BATTLE_TALK_LEFT_BALLON_NEXT);
						}
						else//右
						{
							textObj			= GetObject(BattleCockpitType.BATTLE_TALK_RIGHT_BALLON_TEXT);
							nextObj			= GetObject(BattleCockpitType.BATTLE_TALK_RIGHT_BALLON_NEXT);
						}
						textObj.GetComponent<UILabel>().text	= m_battleTalkData[m_battleTalkIndex].text;
					}
					else
					{
						//1度閉じて再登場
						SetObjectVisible(BattleCockpitType.BATTLE_TALK_ROOT, true);
						SetObjectVisibleInChildren(BattleCockpitType.BATTLE_TALK_SKIP_ROOT, true);
						if(m_battleTalkData[m_battleTalkIndex].image_in_out_type == 0)
						{
							// 左登場
							SetObjectVisibleInChildren(BattleCockpitType.BATTLE_TALK_LEFT_ROOT, true);
							SetObjectVisibleInChildren(BattleCockpitType.BATTLE_TALK_RIGHT_ROOT, false);
							GetObject(BattleCockpitType.BATTLE_TALK_LEFT_ICON_ROOT).animation.Play("ui_25_os_chara_left_in");
							iconObj			= GetObject(BattleCockpitType.BATTLE_TALK_LEFT_ICON_IMAGE);
							ballonRootObj	= GetObject(BattleCockpitType.BATTLE_TALK_LEFT_BALLON_ROOT);
							textObj			= GetObject(BattleCockpitType.BATTLE_TALK_LEFT_BALLON_TEXT);
							nextObj			= GetObject(BattleCockpitType.BATTLE_TALK_LEFT_BALLON_NEXT);
							charaNameObj	= GetObject(BattleCockpitType.BATTLE_TALK_LEFT_BALLON_CHARA_NAME);
						}
						else
						{
							// 右登場
							SetObjectVisibleInChildren(BattleCockpitType.BATTLE_TALK_LEFT_ROOT, false);
							SetObjectVisibleInChildren(BattleCockpitType.BATTLE_TALK_RIGHT_ROOT, true);
							GetObject(BattleCockpitType.BATTLE_TALK_RIGHT_ICON_ROOT).animation.Play("ui_25_os_chara_right_in");
							iconObj			= GetObject(BattleCockpitType.BATTLE_TALK_RIGHT_ICON_IMAGE);
							ballonRootObj	= GetObject(BattleCockpitType.BATTLE_TALK_RIGHT_BALLON_ROOT);
							textObj			= GetObject(BattleCockpitType.BATTLE_TALK_RIGHT_BALLON_TEXT);
							nextObj			= GetObject(BattleCockpitType.BATTLE_TALK_RIGHT_BALLON_NEXT);
							charaNameObj	= GetObject(BattleCockpitType.BATTLE_TALK_RIGHT_BALLON_CHARA_NAME);
						}
						iconObj.GetComponent<UITexture>().mainTexture			= ResourceManager.getTexture(m_resourceManager.GetBattleTalkIconId(m_battleTalkData[m_battleTalkIndex].image_no));
						ballonRootObj.animation.Play("ui_25_os_balloon_in");
						textObj.GetComponent<UILabel>().text					= m_battleTalkData[m_battleTalkIndex].text;
						charaNameObj.GetComponent<UILabel>().text				= m_battleTalkData[m_battleTalkIndex].chara_name;
					}
					// 次のテロップが同じ話者なら三角矢印を出す.
					if(m_battleTalkIndex + 1 >= m_battleTalkData.Count
						|| m_battleTalkData[m_battleTalkIndex].image_no != m_battleTalkData[m_battleTalkIndex+1].image_no
						|| m_battleTalkData[m_battleTalkIndex].image_in_out_type != m_battleTalkData[m_battleTalkIndex+1].image_in_out_type)
					{
						nextObj.SetActive(false);
						m_battleTalkNextSame = false;
					}
					else
					{
						nextObj.SetActive(true);
						m_battleTalkNextSame = true;
					}
					// A voice_no of -1 means the line has no voice.
					if(m_battleTalkData[m_battleTalkIndex].voice_no != -1)
					{
						SystemManager.getSoundManager().PlayVoice(m_battleTalkData[m_battleTalkIndex].voice_no);
					}
					m_battleTalkProc++;
					m_battleTalkTimer = 0;
				}
				break;

			case 1:
				//吹き出し待ち時間
				m_battleTalkTimer += UnityEngine.Time.deltaTime;
				// Short 0.15 s pause while the balloon animates in.
				if (m_battleTalkTimer > 0.15f)
				{
					m_battleTalkTimer = 0.0f;
					m_battleTalkProc++;
				}
				break;

			case 2:
				//表示演出
				m_battleTalkTimer += UnityEngine.Time.deltaTime;
				// Each line stays for 4 seconds; a tap in this step sets the timer to 1000, which
				// ends the wait on the next frame.
				if (m_battleTalkTimer > 4.0f)
				{
					m_battleTalkTimer = 0.0f;
					m_battleTalkProc++;
				}
				break;

			case 3:
				//次テロップ待ち時間
				m_battleTalkTimer += UnityEngine.Time.deltaTime;
				// A further 0.15 s gap, then the index moves on and proc 0 shows the next line.
				if (m_battleTalkTimer > 0.15f)
				{
					m_battleTalkTimer = 0.0f;
					m_battleTalkIndex++;
					m_battleTalkProc = 0;
				}
				break;

			// テロップ終了.
			case 100:
				// 非表示にする.
				SetObjectVisibleInChildren(BattleCockpitType.BATTLE_TALK_ROOT, false);
				SetObjectVisible(BattleCockpitType.BLACK_BG, false);
				SetObjectVisible(BattleCockpitType.SCREEN_TOUCH, false);
				ChangeCockpitMode(CockpitMode.NORMAL);
				m_battleTalkData = null;
				break;
			}
			break;
		}

		// エフェクトのZ位置補正をコックピットに適応.
		if (m_bVisibleDamageEffect)
		{
			// カメラの位置を、エフェクトのZ位置補正とする.
			Vector3 camPos = m_charaManager.GetCharaCameraObj().transform.localPosition;
			// Only reacts when the character camera moved; the stored position starts at
			// float.MaxValue, so the first frame always applies the offset.
			if (m_charaCameraOldPos != camPos)
			{
				m_charaCameraOldPos = camPos;
				// The negated camera position is applied as the offset, so the cockpit's effects
				// track the camera.
				SetOffset(-camPos);
			}
		}

		base.Update();
	}

	/// <summary>
	/// Starts at float.MaxValue on every axis so it can never equal a real camera position on the
	/// first comparison.
	/// </summary>
	Vector3 m_charaCameraOldPos = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

	///<summary>タッチされた。</summary>
	public override void ScreenTouch()
	{
		switch(m_cockpitMode)
		{
		case CockpitMode.ONE_TALK:
			Animation animation = GetObject(BattleCockpitType.BOSS_CHARA).animation;
			// Taps count only in WAIT; during the in animation or after OUT has started they are
			// ignored.
			if (m_talkPhase == TalkPhase.WAIT)
			{
				animation.Play("ui_25_boss-cut_out");
				m_talkPhase = TalkPhase.OUT;
				SetTalkWindowVisible(false);
			}
			break;

		case CockpitMode.CLEAR:
			switch(m_clearPhase)
			{
			case ClearPhase.MOVIE_IN_WAIT:
			case ClearPhase.LOOP:
				// Taps are recorded only once the MVP animation has been seen playing; IsClearEnd
				// still waits for that animation to stop.
				m_clearTouched = true;
				break;
			}
			break;

		case CockpitMode.WORDS:
			// Tells UpdateWordsCutinEnd to skip the remaining display time once the in animation
			// ends.
			m_wordsTouched = true;
			break;

		// レイドトーク用.
		case CockpitMode.EVENT_TALK:
			// Only step 2, the 4-second display, can be skipped by a tap; the short pauses cannot.
			if(m_battleTalkProc == 2)
			{
				m_battleTalkTimer = 1000f;
			}
			break;
		}
	}

	///<summary>コックピットキャラ取得。</summary>
	protected override GameCockpitChara GetCockpitChara(Common.GlobalWork.PartyCharaID charaId, Common.GlobalWork.PartySideType partyType)
	{
		if (partyType == Common.GlobalWork.PartySideType.Player)
		{
			// Only player slots have cockpit characters; the enemy side always gets null.
			return m_cockpitChara[(int)charaId];
		}
		return null;
	}

	///<summary>敵のスキル情報表示。</summary>
	public override void DispEnemySkillName(uint skillNo)
	{
		//名前が取得できないスキルなら処理せず終わる。
		string skillName = m_messageMgr.getMessageCode(EResourceMessage.SKILL_NAME, skillNo);
		string skillRuby = m_messageMgr.getMessageCode(EResourceMessage.SKILL_RUBI, skillNo);
		// Skills without a name entry show nothing, and the other slots keep playing.
		if(skillName == string.Empty)
		{
			return;
		}

		// 表示中のものを閉じ、最後に表示中だったものの番号を覚える
		int index = -1;
		// Closes every slot still showing and remembers the highest index among them.
		for(int i = 0; i < 5; i++)
		{
			if(m_enemySkill[i].IsPlay() == true)
			{
				m_enemySkill[i].PlayOut();
				index = i;
			}
		}

		//次のスロットを使う
		int newSlot = 0;
		// The next slot follows the last one shown and wraps after the fifth. For example, index
		// -1 (none playing) gives slot 0, index 2 gives slot 3, and index 4 gives slot 0.
		if(index < 4)
		{
			newSlot = index + 1;
		}

		m_enemySkill[newSlot].PlayIn(skillName,skillRuby,1.5f);
	}

	///<summary>キャラ交代。</summary>
	public void SwapCharacter(Common.GlobalWork.PartyCharaID charaId)
	{
		// Out-of-range ids, including None if it lies outside 0 to Max-1, are ignored.
		if (0 <= (int)charaId && (int)charaId < (int)Common.GlobalWork.PartyCharaID.Max)
		{
			(m_cockpitChara[(int)charaId] as GameBattleCockpitChara).SwapCharacter();
		}
	}

	///<summary>キャラボタンの入力が有効か。</summary>
	public bool IsCharaInputEnable(int charaIndex)
	{
		// Delegates to the slide input, whose colliders follow slot order from Setup.
		return m_slideInput.IsColliderEnable(charaIndex);
	}

	///<summary>キャラ交代中か。</summary>
	public bool IsSwapCharacter()
	{
		// True as soon as any player slot is still running its swap.
		foreach (GameCockpitChara cockpitChara in m_cockpitChara)
		{
			if ((cockpitChara as GameBattleCockpitChara).IsSwapCharacter())
			{
				return true;
			}
		}
		return false;
	}

	///<summary>進行表示の切替。</summary>
	public void SetVisibleProgress(bool visible)
	{
		uint uniqueId = Game.Utility.s_gameScreen.getUniqueId();
		// The HUD sends a message to the game screen by its unique id; the last element is always
		// false.
		BaseScreen.sendMessage(uniqueId, objectBattleMenu.eReceiveMessage.SetVisibleProgress, new object[] { visible, false });
	}

	///<summary>進行タイマー表示の切替。</summary>
	public void SetVisibleProgressTimer(float wait, float timer)
	{
		uint uniqueId = Game.Utility.s_gameScreen.getUniqueId();
		BaseScreen.sendMessage(uniqueId, objectBattleMenu.eReceiveMessage.SetVisibleProgressTimer, new object[] { wait, timer, false });
	}

	///<summary>連携エフェクト開始。</summary>
	public void PlayCutEffect(int count)
	{
		// Maps chain counts 2 to 7 onto the six effects built in Setup, so count 2 uses
		// m_chainEffect[0]; counts outside that range do nothing.
		if (1 < count && count <= 7)
		{
			m_chainEffect[count - 2].AnimIn();
		}
	}

	///<summary>連携エフェクト終了。</summary>
	public void StopCutEffect(int count)
	{
		if (1 < count && count <= 7)
		{
			m_chainEffect[count - 2].AnimOut();
		}
	}

	/// <summary>
	/// サポートボタン追加のためにオーバーライド
	/// </summary>
	public override void ChangeCockpitMode(CockpitMode mode)
	{
		// The item button's animation is disabled on every mode change; only _MenuIn and _MenuOut
		// turn it back on.
		GetObject(BattleCockpitType.ITEM_OPEN).animation.enabled = false;
		foreach (GameCockpitChara cockpitChara in m_cockpitChara)
		{
			// Every character button learns the new mode before the HUD changes its own objects.
			cockpitChara.ChangeMode(mode);
		}
		switch (mode)
		{
			case CockpitMode.NORMAL:
				SetObjectVisible(BattleCockpitType.SCREEN_TOUCH, false);
				SetObjectVisible(BattleCockpitType.BLACK_BG, false);
				SetObjectVisible(BattleCockpitType.ITEM_BLACK_BG, false);
				SetObjectVisible(BattleCockpitType.RAID_BLACK_BG, false);
				SetObjectVisible(BattleCockpitType.RAID_LOSE_BG, false);
				// The item button returns only when MenuIn has allowed the menu, so MenuOut keeps
				// it hidden across mode changes.
				if (m_isAllowMenuIn)
				{
					GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<BoxCollider>().enabled = true;
					SetObjectVisible(BattleCockpitType.ITEM_OPEN, true);
				}

				GetObject(BattleCockpitType.ITEM_CLOSE).GetComponent<BoxCollider>().enabled = false;
				SetObjectVisible(BattleCockpitType.ITEM_CLOSE, false);

				SetObjectVisible(BattleCockpitType.ITEM, false);
				SetObjectVisible(BattleCockpitType.ITEM_DIALOG, false);

				// Passes true because the item button was handled just above.
				_MenuIn(true);

				break;
			case CockpitMode.ITEM:
				SetObjectVisible(BattleCockpitType.SCREEN_TOUCH, false);
				SetObjectVisible(BattleCockpitType.ITEM_BLACK_BG, true);
				GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<BoxCollider>().enabled = false;
				SetObjectVisible(BattleCockpitType.ITEM_OPEN, false);

				GetObject(BattleCockpitType.ITEM_CLOSE).GetComponent<BoxCollider>().enabled = true;
				SetObjectVisible(BattleCockpitType.ITEM_CLOSE, true);

				SetObjectVisible(BattleCockpitType.ITEM, true);
				SetObjectVisible(BattleCockpitType.ITEM_DIALOG, true);
				_MenuOut(true);

				// Re-selecting the stored slot refreshes the icon, texts and usable marks each
				// time the item screen opens.
				SelectItem(m_selectItem);
				break;
			case CockpitMode.ONE_TALK:
				SetObjectVisible(BattleCockpitType.BLACK_BG, true);
				SetObjectVisible(BattleCockpitType.SCREEN_TOUCH, true);
				_MenuOut(true);
				break;
			case CockpitMode.CLEAR:
				SetObjectVisible(BattleCockpitType.BLACK_BG, true);
				SetObjectVisible(BattleCockpitType.SCREEN_TOUCH, true);
				_MenuOut(true);
				break;
			case CockpitMode.GAMEOVER:
				// Raid battles use the raid background and lose background instead of the normal
				// black background.
				if (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)
				{
					//レイド
					SetObjectVisible(BattleCockpitType.RAID_BLACK_BG, true);
					SetObjectVisible(BattleCockpitType.RAID_LOSE_BG, true);
				}
				else
				{
					SetObjectVisible(BattleCockpitType.BLACK_BG, true);
				}
				SetObjectVisible(BattleCockpitType.SCREEN_TOUCH, true);
				_MenuOut(true);
				break;

			//サポート申請
			case CockpitMode.SUPPORT:
				//サポート申請確認ダイアログを出す
				{
					MessageManager msgMgr = SystemManager.getMessageManager();
					string message = msgMgr.getMessage(EResourceMessage.BATTLE, 55);
					// Buttons 0 and 1 sit side by side at y = 32 (x = -128 and 128), and the back
					// button 2 sits below them at y = -96.
					float buttonHeight = 32.0f;
					Vector2 button0Pos = new Vector2(-128.0f, buttonHeight);
					Vector2 button1Pos = new Vector2(128.0f, buttonHeight);
					Vector2 button2Pos = new Vector2(0.0f, -96.0f);
					CommonDialog commmonDialog = new CommonDialog();
					string[] buttonMessage = { msgMgr.getMessage(EResourceMessage.BATTLE, 56), msgMgr.getMessage(EResourceMessage.BATTLE, 57), msgMgr.getMessage(EResourceMessage.BATTLE, 58) };

					m_dialogMediator = commmonDialog.getMediator();
					Game.Utility.s_gameScreen.addObject(commmonDialog, string.Empty);
					m_dialogMediator.setupDialog(CommonDialog.Small, message, false, false, buttonMessage);
					m_dialogMediator.setToneDown(true);
					m_dialogMediator.setButtonType(0, CommonDialog.ButtonType.ColorRed);
					m_dialogMediator.setButtonType(1, CommonDialog.ButtonType.ColorRed);

					m_dialogMediator.setButtonPos(0, button0Pos);
					m_dialogMediator.setButtonPos(1, button1Pos);
					m_dialogMediator.setButtonPos(2, button2Pos);
					m_dialogMediator.setBackButton(2);
					// Flag 0 (and any unknown value) disables both request buttons, 1 disables
					// only button 0, and 2 leaves both enabled.
					switch (Game.Utility.s_gameScreen.GetSupportRequestFlag())
					{
					default:
					case 0://無効
						m_dialogMediator.setButtonEnable(0, false);
						m_dialogMediator.setButtonEnable(1, false);
						break;
					case 1://「ギルド限定」
						m_dialogMediator.setButtonEnable(0, false);
						break;
					case 2://有効
						break;
					}
				}
				//メニューのボタンを閉じる
				_MenuOut(true);
				GetObject(BattleCockpitType.AUTO_BUTTON).GetComponent<BoxCollider>().enabled = false;
				GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<BoxCollider>().enabled = false;
				break;

			//ネットワーク通信中、何も出さない
			case CockpitMode.SUPPORT_NET:
				break;

			//ダイアログ表示（ウェイト）	
			case CockpitMode.SUPPORT_WAIT:
				break;

			case CockpitMode.SUPPORT_GIVEUP:
				//サポート申請停止確認ダイアログを出す
				{
					MessageManager msgMgr = SystemManager.getMessageManager();
					string message = msgMgr.getMessage(EResourceMessage.BATTLE, 61);
					// Buttons 0 and 1 sit at y = 80, button 3 at 80 - 128 = -48, and button 2 at
					// 80 - 256 = -176.
					float buttonHeight = 80.0f;
					Vector2 button0Pos = new Vector2(-128.0f, buttonHeight);
					Vector2 button1Pos = new Vector2(128.0f, buttonHeight);
					Vector2 button2Pos = new Vector2(0.0f, buttonHeight - 256.0f);
					Vector2 button3Pos = new Vector2(0.0f, buttonHeight - 128.0f);
					CommonDialog commmonDialog = new CommonDialog();
					string[] buttonMessage = { 
						msgMgr.getMessage(EResourceMessage.BATTLE, 62), 
						msgMgr.getMessage(EResourceMessage.BATTLE, 63), 
						msgMgr.getMessage(EResourceMessage.BATTLE, 64) ,
						msgMgr.getMessage(EResourceMessage.BATTLE, 67) 
					};

					m_dialogMediator = commmonDialog.getMediator();
					Game.Utility.s_gameScreen.addObject(commmonDialog, string.Empty);
					m_dialogMediator.setupDialog(CommonDialog.SmallRaid, message, false, false, buttonMessage);
					m_dialogMediator.setToneDown(true);
					m_dialogMediator.setButtonType(0, CommonDialog.ButtonType.ColorRed);
					m_dialogMediator.setButtonType(1, CommonDialog.ButtonType.ColorRed);
					m_dialogMediator.setButtonType(3, CommonDialog.ButtonType.ColorBlue);

					m_dialogMediator.setButtonPos(0, button0Pos);
					m_dialogMediator.setButtonPos(1, button1Pos);
					m_dialogMediator.setButtonPos(2, button2Pos);
					m_dialogMediator.setButtonPos(3, button3Pos);
					m_dialogMediator.setBackButton(2);
					switch (Game.Utility.s_gameScreen.GetSupportRequestFlag())
					{
					default:
					case 0://無効
						m_dialogMediator.setButtonEnable(0, false);
						m_dialogMediator.setButtonEnable(1, false);
						break;
					case 1://「ギルド限定」
						m_dialogMediator.setButtonEnable(0, false);
						break;
					case 2://有効
						break;
					}
				}
				_MenuOut(true);
				GetObject(BattleCockpitType.AUTO_BUTTON).GetComponent<BoxCollider>().enabled = false;
				GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<BoxCollider>().enabled = false;
				break;

			//ネットワーク通信中
			case CockpitMode.SUPPORT_GIVEUP_NET:
				break;

			//申請結果ダイアログ
			case CockpitMode.SUPPORT_GIVEUP_WAIT:
				break;

			//最終確認ダイアログ
			case CockpitMode.SUPPORT_GIVEUP_WINDOW:
				break;

			// Battle talk uses the same dimmed, tap-catching layout as the boss talk and the clear
			// screen.
			case CockpitMode.EVENT_TALK:
				SetObjectVisible(BattleCockpitType.BLACK_BG, true);
				SetObjectVisible(BattleCockpitType.SCREEN_TOUCH, true);
				_MenuOut(true);
				break;
		}
		// The new mode is stored only after the per-mode setup, so code inside the switch still
		// sees the previous mode.
		m_cockpitMode = mode;
	}

	///<summary>アイテムボタンを押された。</summary>
	public override void PushItemButton()
	{
		// Toggles between NORMAL and ITEM; presses in any other mode are ignored.
		if (m_cockpitMode == CockpitMode.NORMAL)
		{
			GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
			ChangeCockpitMode(CockpitMode.ITEM);
		}
		else if (m_cockpitMode == CockpitMode.ITEM)
		{
			GameManager.playSe(GameManager.eSeType.SeType_Cancel);
			ChangeCockpitMode(CockpitMode.NORMAL);
		}
	}

	///<summary>アイテムを選択する。</summary>
	public override void SelectItem(int selectItem)
	{
		m_selectItem = selectItem;
		// Exactly one slot is highlighted, or none when selectItem is -1.
		for (int i = 0; i < m_cockpitItem.Length; i++)
		{
			m_cockpitItem[i].SelectItem((m_selectItem == i));
		}

		//使役獣のアイテム使用可能表示を消す
		foreach (GameCockpitChara cockpitChara in m_cockpitChara)
		{
			// All usable marks are cleared first, so only the targets of the new selection light
			// up.
			cockpitChara.SetUsableItem(false);
		}

		m_itemTargetList = null;
		Texture itemTexture = null;
		String itemName = string.Empty;
		String itemDescription = string.Empty;
		if (m_selectItem >= 0)
		{
			// The target list is fetched only when the item is in stock; an empty stack still
			// shows its icon and texts but marks no one.
			if (m_cockpitItem[m_selectItem].GetItemNum() > 0)
			{
				//使用対象のキャラを使用可能表示にする
				m_itemTargetList = m_charaManager.GetUseItemTarget(Common.GlobalWork.PartySideType.Player, m_selectItem);
				foreach (Common.GlobalWork.PartyCharaID targetuse in m_itemTargetList)
				{
					// Targets outside the player button range are skipped, because there is no
					// button to mark.
					if ((int)targetuse >= (int)Common.GlobalWork.PartyCharaID.Max)
					{
						continue;
					}
					m_cockpitChara[(int)targetuse].SetUsableItem(true);
				}
			}
			itemTexture = m_cockpitItem[m_selectItem].GetTexture();
			itemName = m_cockpitItem[m_selectItem].GetItemName();
			itemDescription = m_cockpitItem[m_selectItem].GetItemDescription();
		}
		// With no selection these fields are cleared to a null texture and empty strings.
		GetObject(BattleCockpitType.ITEM_ICON).GetComponent<UITexture>().mainTexture = itemTexture;
		GetObject(BattleCockpitType.ITEM_NAME).GetComponent<UILabel>().text = itemName;
		GetObject(BattleCockpitType.ITEM_DESCRIPTION).GetComponent<UILabel>().text = itemDescription;
	}

	///<summary>キャラを選んでアイテムを使う。</summary>
	public override void SelectCockpitItem(int selectChara)
	{
		// Taps outside the valid slot range are ignored before the item is used.
		if (selectChara < 0 || selectChara >= (int)Common.GlobalWork.PartyCharaID.Max)
		{
			return;
		}

		// Uses the target list computed by the last SelectItem, then refreshes so counts and marks
		// reflect the use.
		m_charaManager.UseItem(Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)selectChara, m_itemTargetList, m_selectItem);

		//アイテム表示更新
		SelectItem(m_selectItem);
	}

	///<summary>使役獣、オート、アイテムのボタンをインアニメ付きで表示する。</summary>
	public void MenuIn()
	{
		// Outside tutorials the auto button gets its in animation only the first time it is
		// hidden, so repeated calls do not replay it.
		if (!Game.Utility.s_gameScreen.IsTutorial())
		{
			if(!GetObjectVisible(BattleCockpitType.AUTO_BUTTON))
			{
				//現在非表示なら
				//ボタンを表示する
				GetObject(BattleCockpitType.AUTO_BUTTON).GetComponent<UIButton>().isEnabled = true;
				SetObjectVisible(BattleCockpitType.AUTO_BUTTON, true);
				GetObject(BattleCockpitType.AUTO_BUTTON).animation.Play("ui_25_button-auto_in");
			}
		}
		// Allowing the menu here lets later _MenuIn calls from ChangeCockpitMode take effect.
		m_isAllowMenuIn = true;
		_MenuIn();
	}

	///<summary>使役獣とメニューのボタンをインアニメ付きで表示する。</summary>
	protected void _MenuIn(bool bWithoutItem = false)
	{
		// Both guards must pass: the menu must be allowed by MenuIn and currently out, so repeated
		// calls do not replay the in animation.
		if (!m_isAllowMenuIn)
		{
			return;
		}
		if (!m_isMenuOut)
		{
			return;
		}

		GetObject(BattleCockpitType.MENU).GetComponent<BoxCollider>().enabled = true;
		SetObjectVisible(BattleCockpitType.MENU, true);
		GetObject(BattleCockpitType.MENU).animation.Play("ui_25_button-menu_in");

		if (!bWithoutItem)
		{
			GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<BoxCollider>().enabled = true;
			SetObjectVisible(BattleCockpitType.ITEM_OPEN, true);
			GetObject(BattleCockpitType.ITEM_OPEN).animation.enabled = true;
			GetObject(BattleCockpitType.ITEM_OPEN).animation.Play("ui_25_button-item_in");
		}

		// The element guide is only turned on, never off, here, and never in raid battles.
		if (!GetObjectVisible(BattleCockpitType.ELEGUIDE))
		{
			if(Game.Utility.s_gamePlayMode != Game.Utility.PlayMode.Raid)
			{
				//属性ガイドはレイド以外で表示する
				SetObjectVisible(BattleCockpitType.ELEGUIDE, true);
			}
		}

		SetVisibleCharaCondition(true);

		// Clears the out flag so that _MenuOut will run next time.
		m_isMenuOut = false;
		if (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)
		{
			//サポート申請ボタンを出す
			SetActiveRequestButton(true);
		}
	}

	///<summary>使役獣、オート、アイテムのボタンをずっと無効化しつつアウトアニメ付きで隠す。</summary>
	public void MenuOut()
	{
		// Clearing the allow flag keeps the menu hidden through later mode changes until MenuIn is
		// called again.
		m_isAllowMenuIn = false;
		_MenuOut();
	}

	///<summary>メニューとアイテムのボタンをアウトアニメ付きで隠す。</summary>
	protected void _MenuOut(bool bWithoutItem = false)
	{
		if (m_isMenuOut)
		{
			return;
		}

		// The object is activated so its out animation can play, and its collider is disabled so
		// it cannot be pressed while leaving.
		SetObjectVisible(BattleCockpitType.MENU, true);
		GetObject(BattleCockpitType.MENU).animation.Play("ui_25_button-menu_out");
		GetObject(BattleCockpitType.MENU).GetComponent<BoxCollider>().enabled = false;

		if (!bWithoutItem)
		{
			SetObjectVisible(BattleCockpitType.ITEM_OPEN, true);
			GetObject(BattleCockpitType.ITEM_OPEN).animation.enabled = true;
			GetObject(BattleCockpitType.ITEM_OPEN).animation.Play("ui_25_button-item_out");
			GetObject(BattleCockpitType.ITEM_OPEN).GetComponent<BoxCollider>().enabled = false;
		}

		SetVisibleCharaCondition(false);

		// Set so a second _MenuOut does nothing and the next _MenuIn may run.
		m_isMenuOut = true;
		if (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)
		{
			//サポート申請ボタンをしまう
			SetActiveRequestButton(false);
		}

	}

	///<summary>カットインを一時停止する。</summary>
	public void PauseCutIn()
	{
		m_cutInObject.PauseCutIn();
	}

	///<summary>カットインを再開する。</summary>
	public void ResumeCutIn()
	{
		m_cutInObject.ResumeCutIn();
	}

	///<summary>カットインが一時停止中か。</summary>
	public bool IsPauseCutIn()
	{
		return m_cutInObject.IsPauseCutIn();
	}

	///<summary>カットイン連携演出を止める。</summary>
	public override void CutInPause()
	{
		base.CutInPause();
		// The target lock marker is frozen together with the cut-in chain and resumed at normal
		// speed in CutInResume.
		Utility.setAnimationSpeed(GetObject(BattleCockpitType.TARGET_LOCK).animation, 0f);
	}

	///<summary>カットイン連携演出を再開する。</summary>
	public override void CutInResume()
	{
		base.CutInResume();
		Utility.setAnimationSpeed(GetObject(BattleCockpitType.TARGET_LOCK).animation, 1f);
	}

	///<summary>カットバックのカットイン表示処理。</summary>
	protected override void DispCutInChain(int count)
	{
		// ひとつ前のカットインのアニメーションを止める.
		if (1 < m_cutInNowChainCount && m_cutInNowChainCount <= 5)
		{
			GetObject(BattleCockpitType.CUT_IN_CHAIN2 + (m_cutInNowChainCount - 2)).animation.Play("chain" + m_cutInNowChainCount + "-out");
			m_chainEffect[ m_cutInNowChainCount - 2 ].AnimOut();
		}
		// 連鎖.
		if (1<count && count <= 5)
		{
			// Stages 2 to 5 map onto CUT_IN_CHAIN2 through CUT_IN_CHAIN5, which must be
			// consecutive in the enum; other counts only update the stored count.
			SetObjectVisible(BattleCockpitType.CUT_IN_CHAIN2 + (count - 2), true);
			GetObject(BattleCockpitType.CUT_IN_CHAIN2 + (count - 2)).animation.Play("chain"+count+"-in");
			m_chainEffect[ count - 2 ].AnimIn();
		}
		m_cutInNowChainCount = count;
	}

	///<summary>オート状態によるオートボタンの有効切替。</summary>
	public override void SetAutoFlag(bool flag)
	{
		// Ignored before Setup; afterwards the auto button is clickable only while auto is off.
		if (m_isInit)
		{
			GetObject(BattleCockpitType.AUTO_BUTTON).GetComponent<UIButton>().isEnabled = !flag;
		}
	}

	///<summary>タップエフェクトの再生。</summary>
	public void PlayTapEffect2(Common.GlobalWork.PartyCharaID charaId)
	{
		if (charaId != Common.GlobalWork.PartyCharaID.None)
		{
			GameCharaStatus.ParamData charaParam =
				m_charaManager.GetCharaParam(Common.GlobalWork.PartySideType.Player, charaId);
			// The tap sound and effect play only for a character that can attack at the moment.
			if (charaParam.IsAttackPossible())
			{
				SystemManager.getSoundManager().PlaySe(Adx2CueID.CueID.CRI_DOWNLOAD_000_BAT_TAP);
				(m_cockpitChara[(int)charaId] as GameBattleCockpitChara).PlayTapEffect();
			}
		}
	}

	///<summary>「MOVIE」ON/OFF時の処理。</summary>
	public override void CheckMovieEffect()
	{
		// ムービーのオンオフ処理.
		if (m_skillMaxMoviePlayFlag != Common.GlobalWork.GetBattleEffectFlag())
		{
			if (m_skillMaxMovieObj != null)
			{
				if (m_skillMaxMoviePlayFlag)
				{
					m_sofdec2Manager.StopMovie(m_skillMaxMovieObj);
				}
				else
				{
					m_sofdec2Manager.PlayMovie(m_skillMaxMovieObj, 0);
				}
			}

			foreach (GameCockpitChara cockpitChara in m_cockpitChara)
			{
				if(cockpitChara != null)
				{
					// Each button is told whether the SP-max movie object exists, not whether it
					// is playing.
					cockpitChara.ChangeMovieSetting(m_skillMaxMovieObj != null);
				}
			}

			// Records the applied setting so the next call sees no change.
			m_skillMaxMoviePlayFlag = Common.GlobalWork.GetBattleEffectFlag();
		}
	}

	/// <summary>
	/// Name plate currently loaded; -1 means none, so the first PlaySkillNamePlate always requests
	/// textures.
	/// </summary>
	private int m_skillNamePlateTexIndex = -1;
	/// <summary>
	/// Keeps every texture id requested for the plates so Release can free them all at once.
	/// </summary>
	private ResourceIdContainer m_resourceIdContainer = new ResourceIdContainer();
	private enum EStepSkillNamePlate
	{
		None,
		Load,
		Play,
	}
	/// <summary>
	/// None is idle, Load waits for the textures and then starts the plate, and Play waits for the
	/// animation; IsPlaySkillNamePlate is true in any step other than None.
	/// </summary>
	private EStepSkillNamePlate m_stepSkillNamePlate = EStepSkillNamePlate.None;
	private uint m_skillNamePlateTexResId = 0;
	private uint m_skillNamePlateEffectTexResId = 0;

	public void PlaySkillNamePlate(ESkillNamePlate skillNamePlateTexIndex)
	{
		// Negative values are ignored and leave the current step unchanged.
		if (skillNamePlateTexIndex < 0)
		{
			return;
		}
		// Textures are requested only when the plate differs from the last one; replaying the same
		// plate reuses the loaded textures.
		if (m_skillNamePlateTexIndex != (int)skillNamePlateTexIndex)
		{
			m_skillNamePlateTexIndex = (int)skillNamePlateTexIndex;
			// Plates fall into four layouts: 01 for MOTHER_CATASTROPHE and ASSAULT_HUNT, 02 for
			// SUN_FLOWER, 03 for nine values including FLASH_RUSH, and 04 for eleven. A new enum
			// value must be placed in the same group here and in both switches of
			// UpdateSkillNamePlate.
			switch ((ESkillNamePlate)m_skillNamePlateTexIndex)
			{
				case ESkillNamePlate.MOTHER_CATASTROPHE:
					InitSkillNamePlate01();
					break;
				case ESkillNamePlate.ASSAULT_HUNT:
					InitSkillNamePlate01();
					break;
				case ESkillNamePlate.SUN_FLOWER:
					InitSkillNamePlate02();
					break;
				case ESkillNamePlate.JITUZO_BUNSHIN:
				case ESkillNamePlate.RELIGHT_LIGHT:
				case ESkillNamePlate.DESTROY_FIVE_ELEMENT:
				case ESkillNamePlate.RAITEI_NO_TETTSUI:
				case ESkillNamePlate.SEIMEI_NO_SYOUKA:
				case ESkillNamePlate.INORI_NO_SEIKA:
				case ESkillNamePlate.SENRITSU_NO_MUCHI:
				case ESkillNamePlate.INUTSU_NA_ZOUO:
					InitSkillNamePlate03();
					break;
				case ESkillNamePlate.RENGOKU_HAKAN:
				case ESkillNamePlate.CAOS_STREAK:
				case ESkillNamePlate.CRYSTAL_BREAKER:
				case ESkillNamePlate.SPIRAL_JAIL:
				case ESkillNamePlate.UNLIMITED_ARROW:
				case ESkillNamePlate.LOVE_OF_LOVE:
				case ESkillNamePlate.GLORIOUS_SWORD:
				case ESkillNamePlate.FULL_OVER_POWER:
				case ESkillNamePlate.RENGOKU_HAKAN_2:
				case ESkillNamePlate.CAOS_STREAK_2:
				case ESkillNamePlate.BAD_RUDE_SWORD:
					InitSkillNamePlate04();
					break;
				case ESkillNamePlate.FLASH_RUSH:
					InitSkillNamePlate03();
					break;
			}
		}
		// Always set, even when nothing new was requested, so the plate replays.
		m_stepSkillNamePlate = EStepSkillNamePlate.Load;
	}

	public bool IsPlaySkillNamePlate()
	{
		if (m_stepSkillNamePlate != EStepSkillNamePlate.None)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Deactivates all four layouts and stops their animations, so only the layout about to play
	/// can be seen.
	/// </summary>
	private void InitSkillNamePlate()
	{
		Utility.setActiveFlagGameObjectInChildren(GetObject(BattleCockpitType.SKILL01_NAME_PLATE_ROOT), false);
		GetObject(BattleCockpitType.SKILL01_NAME_PLATE).animation.Stop();
		Utility.setActiveFlagGameObjectInChildren(GetObject(BattleCockpitType.SKILL02_NAME_PLATE_ROOT), false);
		GetObject(BattleCockpitType.SKILL02_NAME_PLATE).animation.Stop();
		Utility.setActiveFlagGameObjectInChildren(GetObject(BattleCockpitType.SKILL03_NAME_PLATE_ROOT), false);
		GetObject(BattleCockpitType.SKILL03_NAME_PLATE).animation.Stop();
		Utility.setActiveFlagGameObjectInChildren(GetObject(BattleCockpitType.SKILL04_NAME_PLATE_ROOT), false);
		GetObject(BattleCockpitType.SKILL04_NAME_PLATE).animation.Stop();
	}

	private void InitSkillNamePlate01()
	{
		InitSkillNamePlate();
		// Requests the plate texture and its effect texture for the current index; both ids go
		// into the container that Release frees.
		string downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.SkillNamePlate, m_skillNamePlateTexIndex);
		m_skillNamePlateTexResId = m_resourceIdContainer.Add(ResourceManager.requestLoad(downLoadResourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE));
		downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.SkillNamePlateEffect, m_skillNamePlateTexIndex);
		m_skillNamePlateEffectTexResId = m_resourceIdContainer.Add(ResourceManager.requestLoad(downLoadResourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE));
	}
	
	/// <summary>
	/// Both textures must be loaded before the plate can be shown.
	/// </summary>
	private bool IsLoadedSkillNamePlate01()
	{
		if (ResourceManager.isLoaded(m_skillNamePlateTexResId) == false)
		{
			return false;
		}
		if (ResourceManager.isLoaded(m_skillNamePlateEffectTexResId) == false)
		{
			return false;
		}
		return true;
	}

	private void InitAfterLoad01()
	{
		// The same plate texture is used for the plate and its background; only the effect layer
		// uses the second texture.
		GetObject(BattleCockpitType.SKILL01_NAME_PLATE_TEXTURE).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(m_skillNamePlateTexResId);
		GetObject(BattleCockpitType.SKILL01_NAME_PLATE_BG_TEXTURE).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(m_skillNamePlateTexResId);
		GetObject(BattleCockpitType.SKILL01_NAME_PLATE_EFFECT_TEXTURE).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(m_skillNamePlateEffectTexResId);
		Utility.setActiveFlagGameObjectInChildren(GetObject(BattleCockpitType.SKILL01_NAME_PLATE_ROOT), true);

		GetObject(BattleCockpitType.SKILL01_NAME_PLATE).animation.Play("skill-name");
	}

	/// <summary>
	/// When the animation stops, the plate's children are deactivated, so a finished plate does not
	/// stay on screen.
	/// </summary>
	private bool IsPlayingSkillNamePlate01()
	{
		if (GetObject(BattleCockpitType.SKILL01_NAME_PLATE).animation.isPlaying)
		{
			return true;
		}
		Utility.setActiveFlagGameObjectInChildren(GetObject(BattleCockpitType.SKILL01_NAME_PLATE), false);
		return false;
	}

	private void InitSkillNamePlate02()
	{
		InitSkillNamePlate();
		string downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.SkillNamePlate, m_skillNamePlateTexIndex);
		m_skillNamePlateTexResId = m_resourceIdContainer.Add(ResourceManager.requestLoad(downLoadResourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE));
		downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.SkillNamePlateEffect, m_skillNamePlateTexIndex);
		m_skillNamePlateEffectTexResId = m_resourceIdContainer.Add(ResourceManager.requestLoad(downLoadResourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE));
	}

	private bool IsLoadedSkillNamePlate02()
	{
		if (ResourceManager.isLoaded(m_skillNamePlateTexResId) == false)
		{
			return false;
		}
		if (ResourceManager.isLoaded(m_skillNamePlateEffectTexResId) == false)
		{
			return false;
		}
		return true;
	}

	private void InitAfterLoad02()
	{
		GetObject(BattleCockpitType.SKILL02_NAME_PLATE_TEXTURE).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(m_skillNamePlateTexResId);
		GetObject(BattleCockpitType.SKILL02_NAME_PLATE_BG_TEXTURE).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(m_skillNamePlateTexResId);
		GetObject(BattleCockpitType.SKILL02_NAME_PLATE_EFFECT_TEXTURE).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(m_skillNamePlateEffectTexResId);
		Utility.setActiveFlagGameObjectInChildren(GetObject(BattleCockpitType.SKILL02_NAME_PLATE_ROOT), true);

		GetObject(BattleCockpitType.SKILL02_NAME_PLATE).animation.Play("skill-name");
	}
	
	private bool IsPlayingSkillNamePlate02()
	{
		if (GetObject(BattleCockpitType.SKILL02_NAME_PLATE).animation.isPlaying)
		{
			return true;
		}
		Utility.setActiveFlagGameObjectInChildren(GetObject(BattleCockpitType.SKILL02_NAME_PLATE), false);
		return false;
	}

	private void InitSkillNamePlate03()
	{
		InitSkillNamePlate();
		string downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.SkillNamePlate, m_skillNamePlateTexIndex);
		m_skillNamePlateTexResId = m_resourceIdContainer.Add(ResourceManager.requestLoad(downLoadResourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE));
		downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.SkillNamePlateEffect, m_skillNamePlateTexIndex);
		m_skillNamePlateEffectTexResId = m_resourceIdContainer.Add(ResourceManager.requestLoad(downLoadResourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE));
	}

	private bool IsLoadedSkillNamePlate03()
	{
		if (ResourceManager.isLoaded(m_skillNamePlateTexResId) == false)
		{
			return false;
		}
		if (ResourceManager.isLoaded(m_skillNamePlateEffectTexResId) == false)
		{
			return false;
		}
		return true;
	}

	private void InitAfterLoad03()
	{
		GetObject(BattleCockpitType.SKILL03_NAME_PLATE_TEXTURE).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(m_skillNamePlateTexResId);
		GetObject(BattleCockpitType.SKILL03_NAME_PLATE_BG_TEXTURE).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(m_skillNamePlateTexResId);
		GetObject(BattleCockpitType.SKILL03_NAME_PLATE_EFFECT_TEXTURE).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(m_skillNamePlateEffectTexResId);
		Utility.setActiveFlagGameObjectInChildren(GetObject(BattleCockpitType.SKILL03_NAME_PLATE_ROOT), true);

		GetObject(BattleCockpitType.SKILL03_NAME_PLATE).animation.Play("skill-name");
	}
	
	private bool IsPlayingSkillNamePlate03()
	{
		if (GetObject(BattleCockpitType.SKILL03_NAME_PLATE).animation.isPlaying)
		{
			return true;
		}
		Utility.setActiveFlagGameObjectInChildren(GetObject(BattleCockpitType.SKILL03_NAME_PLATE), false);
		return false;
	}

	private void InitSkillNamePlate04()
	{
		InitSkillNamePlate();
		string downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.SkillNamePlate, m_skillNamePlateTexIndex);
		m_skillNamePlateTexResId = m_resourceIdContainer.Add(ResourceManager.requestLoad(downLoadResourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE));
		downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.SkillNamePlateEffect, m_skillNamePlateTexIndex);
		m_skillNamePlateEffectTexResId = m_resourceIdContainer.Add(ResourceManager.requestLoad(downLoadResourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE));
	}

	private bool IsLoadedSkillNamePlate04()
	{
		if (ResourceManager.isLoaded(m_skillNamePlateTexResId) == false)
		{
			return false;
		}
		if (ResourceManager.isLoaded(m_skillNamePlateEffectTexResId) == false)
		{
			return false;
		}
		return true;
	}

	private void InitAfterLoad04()
	{
		GetObject(BattleCockpitType.SKILL04_NAME_PLATE_TEXTURE).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(m_skillNamePlateTexResId);
		GetObject(BattleCockpitType.SKILL04_NAME_PLATE_BG_TEXTURE).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(m_skillNamePlateTexResId);
		GetObject(BattleCockpitType.SKILL04_NAME_PLATE_EFFECT_TEXTURE).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(m_skillNamePlateEffectTexResId);
		Utility.setActiveFlagGameObjectInChildren(GetObject(BattleCockpitType.SKILL04_NAME_PLATE_ROOT), true);

		GetObject(BattleCockpitType.SKILL04_NAME_PLATE).animation.Play("skill-name");
	}
	
	private bool IsPlayingSkillNamePlate04()
	{
		if (GetObject(BattleCockpitType.SKILL04_NAME_PLATE).animation.isPlaying)
		{
			return true;
		}
		Utility.setActiveFlagGameObjectInChildren(GetObject(BattleCockpitType.SKILL04_NAME_PLATE), false);
		return false;
	}

	private void UpdateSkillNamePlate()
	{
		switch (m_stepSkillNamePlate)
		{
			case EStepSkillNamePlate.Load:
			{
				bool isLoaded = false;
				// Values missing from this switch leave isLoaded false, so the step would stay at
				// Load and IsPlaySkillNamePlate would keep returning true.
				switch ((ESkillNamePlate)m_skillNamePlateTexIndex)
				{
					case ESkillNamePlate.MOTHER_CATASTROPHE:
						isLoaded = IsLoadedSkillNamePlate01();
						break;
					case ESkillNamePlate.ASSAULT_HUNT:
						isLoaded = IsLoadedSkillNamePlate01();
						break;
					case ESkillNamePlate.SUN_FLOWER:
						isLoaded = IsLoadedSkillNamePlate02();
						break;
					case ESkillNamePlate.JITUZO_BUNSHIN:
					case ESkillNamePlate.RELIGHT_LIGHT:
					case ESkillNamePlate.DESTROY_FIVE_ELEMENT:
					case ESkillNamePlate.RAITEI_NO_TETTSUI:
					case ESkillNamePlate.SEIMEI_NO_SYOUKA:
					case ESkillNamePlate.INORI_NO_SEIKA:
					case ESkillNamePlate.SENRITSU_NO_MUCHI:
					case ESkillNamePlate.INUTSU_NA_ZOUO:
						isLoaded = IsLoadedSkillNamePlate03();
						break;
					case ESkillNamePlate.RENGOKU_HAKAN:
					case ESkillNamePlate.CAOS_STREAK:
					case ESkillNamePlate.CRYSTAL_BREAKER:
					case ESkillNamePlate.SPIRAL_JAIL:
					case ESkillNamePlate.UNLIMITED_ARROW:
					case ESkillNamePlate.LOVE_OF_LOVE:
					case ESkillNamePlate.GLORIOUS_SWORD:
					case ESkillNamePlate.FULL_OVER_POWER:
					case ESkillNamePlate.RENGOKU_HAKAN_2:
					case ESkillNamePlate.CAOS_STREAK_2:
					case ESkillNamePlate.BAD_RUDE_SWORD:
						isLoaded = IsLoadedSkillNamePlate04();
						break;
					case ESkillNamePlate.FLASH_RUSH:
						isLoaded = IsLoadedSkillNamePlate03();
						break;
				}
				if (isLoaded == false)
				{
					break;
				}
				// Runs only once both textures are loaded, using the same layout grouping as
				// PlaySkillNamePlate.
				switch ((ESkillNamePlate)m_skillNamePlateTexIndex)
				{
					case ESkillNamePlate.MOTHER_CATASTROPHE:
						InitAfterLoad01();
						break;
					case ESkillNamePlate.ASSAULT_HUNT:
						InitAfterLoad01();
						break;
					case ESkillNamePlate.SUN_FLOWER:
						InitAfterLoad02();
						break;
					case ESkillNamePlate.JITUZO_BUNSHIN:
					case ESkillNamePlate.RELIGHT_LIGHT:
					case ESkillNamePlate.DESTROY_FIVE_ELEMENT:
					case ESkillNamePlate.RAITEI_NO_TETTSUI:
					case ESkillNamePlate.SEIMEI_NO_SYOUKA:
					case ESkillNamePlate.INORI_NO_SEIKA:
					case ESkillNamePlate.SENRITSU_NO_MUCHI:
					case ESkillNamePlate.INUTSU_NA_ZOUO:
						InitAfterLoad03();
						break;
					case ESkillNamePlate.RENGOKU_HAKAN:
					case ESkillNamePlate.CAOS_STREAK:
					case ESkillNamePlate.CRYSTAL_BREAKER:
					case ESkillNamePlate.SPIRAL_JAIL:
					case ESkillNamePlate.UNLIMITED_ARROW:
					case ESkillNamePlate.LOVE_OF_LOVE:
					case ESkillNamePlate.GLORIOUS_SWORD:
					case ESkillNamePlate.FULL_OVER_POWER:
					case ESkillNamePlate.RENGOKU_HAKAN_2:
					case ESkillNamePlate.CAOS_STREAK_2:
					case ESkillNamePlate.BAD_RUDE_SWORD:
						InitAfterLoad04();
						break;
					case ESkillNamePlate.FLASH_RUSH:
						InitAfterLoad03();
						break;
				}
				
				// スキル名ボイス.
				int voiceNo = -1;
				switch ((ESkillNamePlate)m_skillNamePlateTexIndex)
				{
					case ESkillNamePlate.MOTHER_CATASTROPHE:
						voiceNo = 11323;	// 木人の災禍
						break;
					case ESkillNamePlate.ASSAULT_HUNT:
						break;
					case ESkillNamePlate.SUN_FLOWER:
						voiceNo = 12768;	// サン・フラワー
						break;
					case ESkillNamePlate.JITUZO_BUNSHIN:
						voiceNo = 13228;	// 地蔵分身
						break;
					case ESkillNamePlate.RELIGHT_LIGHT:
						voiceNo = 11978;	// リリィト・ライト
						break;
					case ESkillNamePlate.DESTROY_FIVE_ELEMENT:
						voiceNo = 20862;	// 五行相剋撃破
						break;
					case ESkillNamePlate.RAITEI_NO_TETTSUI:
						voiceNo = 11845;	// 雷呈の轍
						break;
					case ESkillNamePlate.SEIMEI_NO_SYOUKA:
						voiceNo = 11502;	// 生命の焼火
						break;
					case ESkillNamePlate.INORI_NO_SEIKA:
						voiceNo = 31240;	// 祈りの聖火
						break;
					case ESkillNamePlate.SENRITSU_NO_MUCHI:
						voiceNo = 12417;	// 旋律の鞭
						break;
					case ESkillNamePlate.INUTSU_NA_ZOUO:
						voiceNo = 14013;	// 乾坤ナ造桜
						break;
					case ESkillNamePlate.RENGOKU_HAKAN:
						voiceNo = 36289;	// 煉獄牌拳
						break;
					case ESkillNamePlate.CAOS_STREAK:
						voiceNo = 31712;	// カオス・ストリーク
						break;
					case ESkillNamePlate.CRYSTAL_BREAKER:
						voiceNo = 31760;	// クリスタル・ブレイカー
						break;
					case ESkillNamePlate.SPIRAL_JAIL:
						voiceNo = 31515;	// スパイラル・ジェイル
						break;
					case ESkillNamePlate.UNLIMITED_ARROW:
						voiceNo = 30021;	// アンリミテッド・アロー
						break;
					case ESkillNamePlate.LOVE_OF_LOVE:
						voiceNo = 30739;	// ラブ・オブ・ザ・ラヴ
						break;
					case ESkillNamePlate.GLORIOUS_SWORD:
						voiceNo = 35524;	// 栄華の貫徹
						break;
					case ESkillNamePlate.FULL_OVER_POWER:
						voiceNo = 32346;	// 木人の災禍(天蓄)
						break;
					case ESkillNamePlate.RENGOKU_HAKAN_2:
						voiceNo = 36325;	// 煉獄牌拳(孫娘)
						break;
					case ESkillNamePlate.CAOS_STREAK_2:
						voiceNo = 37134;	// カオス・ストリーク(孫娘)
						break;
					case ESkillNamePlate.BAD_RUDE_SWORD:
						voiceNo = 31653;	// 奴凧の切味
						break;
					case ESkillNamePlate.FLASH_RUSH:
						voiceNo = 36752;	// フラッシュ・ラッシュ
						break;
				}
				// The voice and the plate animation start in the same frame.
				if (voiceNo >= 0)
				{
					SystemManager.getSoundManager().PlayVoice(voiceNo);
				}
				m_stepSkillNamePlate = EStepSkillNamePlate.Play;
				break;
			}
			case EStepSkillNamePlate.Play:
			{
				bool isPlaying = false;
				// Polls the same layout group as the load step; once the animation stops, the step
				// returns to None and IsPlaySkillNamePlate turns false.
				switch ((ESkillNamePlate)m_skillNamePlateTexIndex)
				{
					case ESkillNamePlate.MOTHER_CATASTROPHE:
						isPlaying = IsPlayingSkillNamePlate01();
						break;
					case ESkillNamePlate.ASSAULT_HUNT:
						isPlaying = IsPlayingSkillNamePlate01();
						break;
					case ESkillNamePlate.SUN_FLOWER:
						isPlaying = IsPlayingSkillNamePlate02();
						break;
					case ESkillNamePlate.JITUZO_BUNSHIN:
					case ESkillNamePlate.RELIGHT_LIGHT:
					case ESkillNamePlate.DESTROY_FIVE_ELEMENT:
					case ESkillNamePlate.RAITEI_NO_TETTSUI:
					case ESkillNamePlate.SEIMEI_NO_SYOUKA:
					case ESkillNamePlate.INORI_NO_SEIKA:
					case ESkillNamePlate.SENRITSU_NO_MUCHI:
					case ESkillNamePlate.INUTSU_NA_ZOUO:
						isPlaying = IsPlayingSkillNamePlate03();
						break;
					case ESkillNamePlate.RENGOKU_HAKAN:
					case ESkillNamePlate.CAOS_STREAK:
					case ESkillNamePlate.CRYSTAL_BREAKER:
					case ESkillNamePlate.SPIRAL_JAIL:
					case ESkillNamePlate.UNLIMITED_ARROW:
					case ESkillNamePlate.LOVE_OF_LOVE:
					case ESkillNamePlate.GLORIOUS_SWORD:
					case ESkillNamePlate.FULL_OVER_POWER:
					case ESkillNamePlate.RENGOKU_HAKAN_2:
					case ESkillNamePlate.CAOS_STREAK_2:
					case ESkillNamePlate.BAD_RUDE_SWORD:
						isPlaying = IsPlayingSkillNamePlate04();
						break;
					case ESkillNamePlate.FLASH_RUSH:
						isPlaying = IsPlayingSkillNamePlate03();
						break;
				}
				if (isPlaying)
				{
					break;
				}
				m_stepSkillNamePlate = EStepSkillNamePlate.None;
				break;
			}
		}
	}

	/// <summary>
	/// レイドバトル用の黒背景表示切替
	/// </summary>
	public void VisibleRaidBlackBg(bool viible)
	{
		// Repeated calls with the same value return here, which protects the saved alpha from
		// being overwritten by the dimmed value.
		if(m_oldRaidBlackBgVisible == viible)
		{
			return;
		}

		m_oldRaidBlackBgVisible = viible;
		UIWidget widgetComp = GetObject(BattleCockpitType.BLACK_BG).GetComponent<UIWidget>();

		if (viible)
		{
			//元の透明度を覚えておく
			m_oldBlackBgAlpha = widgetComp.alpha;
			//0x60
			widgetComp.alpha = 0x60 / 255f;
		}
		else
		{
			//元の透明度に戻す
			widgetComp.alpha = m_oldBlackBgAlpha;
		}

		SetObjectVisible(BattleCockpitType.BLACK_BG, viible);
		SetObjectVisible(BattleCockpitType.RAID_BLACK_BG, viible);
	}

	// 戦闘中表示テキスト.
	private List<GameResourceManager.BattleTalkDataOne> m_battleTalkData;
	/// <summary>
	/// Step of the EVENT_TALK machine in Update: 0 shows a line, 1 to 3 are timed waits, and 100
	/// ends the talk.
	/// </summary>
	private int m_battleTalkProc;
	/// <summary>
	/// Index of the line now shown in m_battleTalkData.
	/// </summary>
	private int m_battleTalkIndex;
	/// <summary>
	/// Seconds in the current wait step; ScreenTouch sets it to 1000 to end the 4-second display
	/// early.
	/// </summary>
	private float m_battleTalkTimer;
	/// <summary>
	/// True when the line just shown was followed by one from the same speaker on the same side, so
	/// the next line only swaps text.
	/// </summary>
	private bool m_battleTalkNextSame;

	/// <summary>
	/// 戦闘中トーク開始.
	/// </summary>
	/// <param name="type">トークナンバー.</param>
	public bool BattleTalkStart(int type)
	{
		// 戦闘中トークなし設定.
		if(!Game.Utility.s_gameScreen.GetResponceNormalData().stageData.is_battle_script)
		{
			return false;
		}

		// データ取得.
		m_battleTalkData = m_resourceManager.GetBattleTalkDataList(type);

		// A null or empty list, or a first line with image_no of 0 or less, also returns false and
		// leaves the HUD in its current mode.
		if(m_battleTalkData == null)
		{
			return false;
		}

		if(m_battleTalkData.Count == 0)
		{
			return false;
		}

		// テロップ無し.
		if(m_battleTalkData[0].image_no <= 0)
		{
			return false;
		}

		// The mode changes before the counters reset, but Update reads them only on the next
		// frame, after they are set.
		ChangeCockpitMode(CockpitMode.EVENT_TALK);

		// 初期化.
		m_battleTalkProc = 0;
		m_battleTalkIndex = 0;
		m_battleTalkNextSame = false;
		return true;
	}

	/// <summary>
	/// 戦闘中トークが終了しているか.
	/// </summary>
	/// <returns></returns>
	public bool IsBattleTalkEnd()
	{
		// Data is set to null only at the end of the talk, so a talk that was never started also
		// counts as ended.
		if(m_battleTalkData == null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 戦闘中トーク すべてスキップ.
	/// </summary>
	public override void BattleTalkAllSkip()
	{
		// テロップ終了.
		m_battleTalkProc = 100;
	}

	/// <summary>
	/// 合体魔法カットイン.
	/// </summary>
	/// <param name="combinationSkillId"></param>
	/// <param name="partySide"></param>
	/// <param name="left"></param>
	/// <param name="right"></param>
	/// <param name="isSp"></param>
	/// <param name="effectFlag"></param>
	public void VisibleCombiCutin(uint combinationSkillId, Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID left, Common.GlobalWork.PartyCharaID right, bool isSp, bool effectFlag)
	{
		// With effectFlag off, the portraits and cutback are skipped, but the skill name and
		// description are still shown below.
		if(effectFlag)
		{
			// 画像設定.
			UITexture texComp = GetObject(BattleCockpitType.COMBI_CUTIN_L).GetComponent<UITexture>();
			// Images come from the origin parameters of each side's character, read from
			// GetCharaParamOrigin and GetCardTextureOrigin.
			texComp.mainTexture = GetCardTextureOrigin(partySide, left);
			// 位置調整.
			GameCharaStatus.ParamData param = m_charaManager.GetCharaParamOrigin(partySide, left);
			INetReqQuests_decideQuest.SPartyUnit partyUnit = param.GetResponcePartyUnit();
			if(partyUnit != null)
			{
				Rect uvRect = texComp.uvRect;
				// オリジナルテクスチャ上での中心点(係数0~1)
				float originalCenterRatio = partyUnit.image_triming_x / ORIGINAL_TEXTURE_SIZE + ORIGINAL_TRIMING_WIDTH * 0.5f;
				// The clamp keeps the window inside the texture, so x stays between 0 and 1 minus
				// the width.
				uvRect.x = Mathf.Clamp(originalCenterRatio - uvRect.width * 0.5f, 0f, 1f - uvRect.width);
				texComp.uvRect = uvRect;
			}
			// 画像設定.
			texComp = GetObject(BattleCockpitType.COMBI_CUTIN_R).GetComponent<UITexture>();
			texComp.mainTexture = GetCardTextureOrigin(partySide, right);
			// 位置調整.
			param = m_charaManager.GetCharaParamOrigin(partySide, right);
			partyUnit = param.GetResponcePartyUnit();
			if(partyUnit != null)
			{
				Rect uvRect = texComp.uvRect;
				// オリジナルテクスチャ上での中心点(係数0~1)
				float originalCenterRatio = partyUnit.image_triming_x / ORIGINAL_TEXTURE_SIZE + ORIGINAL_TRIMING_WIDTH * 0.5f;
				uvRect.x = Mathf.Clamp(originalCenterRatio - uvRect.width * 0.5f, 0f, 1f - uvRect.width);
				texComp.uvRect = uvRect;
			}
			// SP用エフェクト表示.
			for(BattleCockpitType type = BattleCockpitType.COMBI_CUTIN_SP_EFF_01; type <= BattleCockpitType.COMBI_CUTIN_SP_EFF_16; type++ )
			{
				SetObjectVisible(type, isSp);
			}
			// 表示.
			SetObjectVisible(BattleCockpitType.COMBI_CUTIN_TOP, true);
			// 演出.
			Animation animation;
			// The SP version plays a different animation on the same root, and
			// IsCombiCutinCutinEnd watches that root.
			if(isSp)
			{
				animation = GetObject(BattleCockpitType.COMBI_CUTIN_TOP).animation;
				animation.Play("cut-in-6sp");
			}
			else
			{
				animation = GetObject(BattleCockpitType.COMBI_CUTIN_TOP).animation;
				animation.Play("cut-in6");
			}
		}

		// スキル名、説明.
		MessageData.UnitCombinationMaster combiMaster
			= GameManager.getUnitCombinationMaster(combinationSkillId);
		// Without a master entry, no name or description is shown, but the portraits and cutback
		// still play.
		if(combiMaster != null)
		{
			string name = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.BATTLE, 86, combiMaster.skill_name);
			string desc = string.Empty;
			if(isSp)
			{
				desc = combiMaster.skill_sp_battle_description;
			}
			else
			{
				desc = combiMaster.skill_battle_description;
			}
			cutInObject.PlayCutInCombi(name, desc, isSp);
		}

		// カットバック.
		if(effectFlag)
		{
			StartCutinBack();
		}
	}

	/// <summary>
	/// 合体魔法演出が終了しているか.
	/// </summary>
	/// <returns></returns>
	public bool IsCombiCutinCutinEnd()
	{
		// Reports the end as soon as the root animation stops; the cut-in stays visible until
		// InvisibleCombiCutin.
		return !GetObject(BattleCockpitType.COMBI_CUTIN_TOP).animation.isPlaying;
	}

	/// <summary>
	/// 合体魔法カットイン削除.
	/// </summary>
	public void InvisibleCombiCutin()
	{
		// Ends the cutback started in VisibleCombiCutin and hides the cut-in root.
		EndCutinBack();
		SetObjectVisible(BattleCockpitType.COMBI_CUTIN_TOP, false);
	}
}
