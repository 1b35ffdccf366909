/*
 * Drives one party member's card in the battle cockpit. Init resolves every card child object by
 * path into m_ObjBase, indexed by CardObject. It also hides the overlays, applies the card
 * texture, crop and background plate, and seeds the cached state. Update then runs each frame: HP,
 * SP and status refreshes compare fresh values against three cached state structs and touch the UI
 * only on a change, then quake and the swap state machine advance. SwapCharacter, ChangeMode,
 * SetUsableItem and ChangeMovieSetting are the outside entry points. m_movieMaterialVisible is a
 * pending request that UpdateSP consumes once the skill-max movie material can be applied.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

public class GameBattleCockpitChara : GameCockpitChara
{
	/// <summary>
	/// Swap state machine: None when idle, Out while the exit animation plays, In while the entry
	/// animation plays. Only SwapCharacter sets Out, and only Update moves it forward.
	/// </summary>
	private SwapPhase m_swapPhase;

	/// <summary>
	/// The manager fields come from the game screen, and the parameter lookup goes through
	/// m_charaManager, so that cast must succeed before m_charaParam can be read.
	/// </summary>
	public GameBattleCockpitChara(GameObject charaObj, GlobalWork.PartySideType partyType, GlobalWork.PartyCharaID playerId) : base(charaObj, partyType, playerId)
	{
		//	バトルなので派生クラスへ変更
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;
		m_charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
		m_charaParam = m_charaManager.GetCharaParam(m_partyType, m_playerId);
		m_sofdec2Manager = SystemManager.getSofdec2Manager();

		m_movieMaterialVisible = false;

		//	バトル用追加メンバ
		m_swapPhase = SwapPhase.None;

		// Root-object Animation, shared by the swap out/in clips and the tap effect, so playing
		// one of them replaces whatever is running on it.
		m_animation = m_object.animation;
	}

	/// <summary>
	/// Each value except MAX indexes COLOR, so the two must stay in the same order. MAX means "no
	/// colour chosen" in UpdateHP and is the cached starting value, so the first real colour is
	/// always applied.
	/// </summary>
	private enum ColorType
	{
		HP_COLOR_MAX = 0,		//	HPバー最大
		HP_COLOR_NORMAL,		//	HPバー通常
		HP_COLOR_DYING,			//	HPバー(瀕死)
		HP_DIGIT_COLOR_NORMAL,	//	HP数値通常
		HP_DIGIT_COLOR_DYING,	//	HP数値(瀕死)
		SP_COLOR_NORMAL,		//	SPバー通常
		SP_COLOR_MAX,			//	SPバー最大

		MAX
	}

	private enum SwapPhase
	{
		None = 0,
		Out,
		In,
	}

	/// <summary>
	/// Each value indexes both objName and m_ObjBase. A new entry needs its path at the same
	/// position in objName, and MAX must stay last because Init sizes the array with it.
	/// </summary>
	public enum CardObject	//	CHARA_OBJにべた書きしてた
	{
		CARD = 0,//			= 0	,ユニットのカード画像 ( chara_card_card ) 
		EMPTY,			// = 1,ユニット表示のない場合の画像 ( chara_card_tdown ) 
		MASK,			//	= 2,	//　非表示のときにタップ出来なくする為にセットされるオブジェクト。 ( chara_card_down )
		DEATH,			// = 3	,//　死亡マーク ( chara_card_down ) 
		ELEMENT,		// = 4	,//	キャラの属性アイコン ( chara_card_el-icon ) 
		HP_1,			// = 5		,//HP桁数表示用１ ( chara_card_hp-ct1 ) 
		HP_2,			// = 6		,//HP桁数表示用２ ( chara_card_hp-ct2 ) 
		HP_3,			// = 7		,//HP桁数表示用３ ( chara_card_hp-ct3 ) 
		HP_4,			// = 8		,//HP桁数表示用４ ( chara_card_hp-ct4 ) 
		HP_5,			// = 9		,//HP桁数表示用５ ( chara_card_hp-ct5 ) 
		HP_BAR,			// = 10	,// HPバーのSprite ( chara_card_hp-bar ) 
		HP_BAR_POISON,	// = 11,// 毒状態の時に表示するHPバー ( chara_card_hp-poison ) 
		SKILL_BAR,		// = 12,//　SPバー ( chara_card_sp-bar ) 
		SKILL_MAX,		// = 13,//　SP最大Effect（Skill最大の時表示するオブジェクト）( chara_card_sp-aura )
		SKILL_MAX_EFFECT,// = 14 ,//　movie ( chara_card_fg-mov ) 
		STRONG,			// = 15,//属性などに対して、有利の時表示 ( chara_card_str ) 
		WEAK,			// = 16,//不利の時表示 ( chara_card_wea ) 
		RARITY,			// = 17,//レアリティの表示 ( chara_card_rare-icon ) 
		CONDITION,		// = 18,//状態異常の表示 ( chara_card_ailment ) 
		SELECT,			// = 19,//スキル対象の選択 ( chara_card_select ) 
		ITEM_BUTTON,	// = 20,//アイテム使用をタッチした場合に見せるやつ ( chara_card_select-button ) 
		SKILL_MAX_START,// = 21,//SP max  の時にSklll が出来るあらわす Animation.Sound/SE_SKILL_FULL ( chara_card_spmax )
		TOUCH_EFFECT,	// = 22,//タッチした時のエフェクト ( chara_card_touch-ef ) 
		PLATE,			// = 23,//カード背景 ( chara_card_fg ) 
		BOOST_BUFF,		// = 24,//ブーストバフアイコン ( ranking-buff ) 
		weaknessRoot,	// = 25,//弱点属性のルート ( weak_system ) 
		weaknessIcon,	// = 26,//弱点属性のアイコン ( weak_system/chara-card_type )
		weaknessArrowUp,	// = 27,//弱点ダメージ増加矢印 ( weak_system/effective-arrow )
		weaknessArrowDown,	// = 28,//弱点ダメージ減少矢印 ( weak_system/disabled-arrow )
		MAX		// = 29	,//
	}

	//	ゲーム中に表紙する情報
	private struct UpdateHPState
	{
		public bool isPoison;
		public int hpNow;						//	HP
		public bool dead;
		public ColorType hpColor;
		public ColorType hpBarColor;
		public bool maskVisible;				//	マスク処理の有無
		public bool attackColliderVisible;		//	攻撃用コライダーの有無
		public UISprite hpBar;					//	HPのスプライト
		public UISprite hpBarPoison;			//	HPスプライト(毒)

		/// <summary>
		/// hpNow -1 and the MAX colours mark "nothing shown yet", so the first UpdateHP redraws
		/// whenever the real HP is not -1. maskVisible and attackColliderVisible start true so
		/// Init's calls register as changes.
		/// </summary>
		public static UpdateHPState DEFAULT = new UpdateHPState
		{
			hpNow = -1,
			hpColor = ColorType.MAX,
			hpBarColor = ColorType.MAX,
			maskVisible = true,
			attackColliderVisible = true,
		};
	}

	private struct UpdateSPState
	{
		/// <summary>
		/// Example: a rate of 0.5 is cached as 50000. A change under 0.00001 truncates to the same
		/// int and does not rewrite fillAmount.
		/// </summary>
		public int spRate_x100000;				//	SPのパーセント(100000倍でintに変換)
		public bool skillMaxVisible;			//	最大エフェクトが再生されているか
		public ColorType skillBarColor;
		public UISprite skillBar;				//	SPバー
		public UIMovie movie;					//	スキルマックスのエフェクト
		public Animation skillMaxStartAnimation;//　スキル最大時に一度だけ再生されるアニメーション

		/// <summary>
		/// -1 forces the first fill write even at rate 0. skillMaxVisible starts true, so the first
		/// frame below max runs the hide branch. SP_COLOR_NORMAL matches the COLOR[5] that Init
		/// paints.
		/// </summary>
		public static UpdateSPState DEFAULT = new UpdateSPState()
		{
			spRate_x100000 = -1,
			skillMaxVisible = true,
			skillBarColor = ColorType.SP_COLOR_NORMAL
		};
	}

	private struct UpdateStatusState
	{
		public Common.GlobalWork.CharaAttr attr;
		public int rarity;
		public int dispCondition;
		public bool boostFlag;

		/// <summary>
		/// rarity -1 and dispCondition -100 differ from the "nothing" values 0 and -1, so the first
		/// UpdateStatus always runs those branches. attr None and boostFlag false match the hidden
		/// state Init leaves.
		/// </summary>
		public static UpdateStatusState DEFAULT = new UpdateStatusState
		{
			attr = Common.GlobalWork.CharaAttr.None,
			rarity = -1,
			dispCondition = -100,
		};
	}

	private UpdateHPState m_updateHPState = UpdateHPState.DEFAULT;
	private UpdateSPState m_updateSPState = UpdateSPState.DEFAULT;
	private UpdateStatusState m_updateStatusState = UpdateStatusState.DEFAULT;

	/// <summary>
	/// Child paths relative to the card root, one per CardObject value in the same order.
	/// </summary>
	private static string[] objName =
	{
		"chara-card_chara/chara-card_chara-pict",
		"chara-card_chara/chara-card_chara-emp",
		"chara-card_tdown",
		"chara-card_down/chara-card_down",
		"chara-card_el/chara-card_el-icon",
		"chara-card_hp-ct/chara-card_hp-ct1",
		"chara-card_hp-ct/chara-card_hp-ct2",
		"chara-card_hp-ct/chara-card_hp-ct3",
		"chara-card_hp-ct/chara-card_hp-ct4",
		"chara-card_hp-ct/chara-card_hp-ct5",
		"chara-card_hp-gauge/chara-card_hp-bar",
		"chara-card_hp-gauge/chara-card_hp-poison",
		"chara-card_sp-gauge/chara-card_sp-bar",
		"chara-card_sp-gauge/chara-card_sp-aura",
		"chara-card_fg-mov",
		"chara-card_str",
		"chara-card_wea",
		"chara-card_rare-icon",
		"chara-card_ailment",
		"chara-card_select",
		"chara-card_select-button",
		"chara-card_spmax",
		"chara-card_touch-ef",
		"chara-card_fg",
		"ranking-buff",
		"weak_system",
		"weak_system/chara-card_type",
		"weak_system/effective-arrow",
		"weak_system/disabled-arrow",
	};

	/// <summary>
	/// One entry per ColorType before MAX, in the same order.
	/// </summary>
	private static Color[] COLOR =
	{
		//	HP最大 
		new Color32(0, 255, 1 ,255),

		//	HP通常
		new Color32(255, 255, 0 ,255),

		//	HP(瀕死)
		new Color32(255, 0, 0 , 255),

		//	HP数値通常
		new Color32(255, 255, 255 , 255),

		//	HP数値(瀕死)
		new Color32(200, 0, 0 , 255),

		//	SP通常
		new Color32(255, 170, 0 , 255),

		//	SP最大(Align_Screen(Panel画面のみ) )
		new Color32(0, 253, 255 , 255),
	};

	/// <summary>
	/// A living character with very low HP still shows a sliver, e.g. a rate of 0.005 is drawn as
	/// 0.02.
	/// </summary>
	private static float HP_BAR_MIN_RATE = 0.02f;
	/// <summary>
	/// Trim offsets are pixels on a 512-pixel texture, so dividing by this turns them into UV
	/// units.
	/// </summary>
	private static float ORIGINAL_TEXTURE_SIZE = 512.0f;

	//-------------------------
	//	初期化関数
	//-------------------------
	public override void Init()
	{
		//	キャラクタパネル内のアニメーションオブジェクトの取得
		m_ObjBase = new GameObject[(int)CardObject.MAX];

		// A path that resolves to nothing leaves a null slot. SetObjectVisible skips null slots,
		// but GetObject callers and direct index reads do not check.
		for (int i = 0; i < (int)CardObject.MAX; ++i)
		{
			m_ObjBase[i] = Utility.findChildObjectPath(m_object, objName[i]);
		}

		//	初期状態は耐性・弱点アイコン非表示
		SetObjectVisible(CardObject.STRONG, false);
		SetObjectVisible(CardObject.WEAK, false);

		//	状態異常アイコンを非表示
		SetObjectVisible(CardObject.CONDITION, false);

		//	スキル対象用の選択アイコン非表示
		SetObjectVisible(CardObject.SELECT, false);

		//	アイテム使用用のボタン非表示
		SetObjectVisible(CardObject.ITEM_BUTTON, false);

		//	スキルマックス非表示
		SetObjectVisible(CardObject.SKILL_MAX, false);
		SetObjectVisible(CardObject.SKILL_MAX_START, false);

		//	タッチ演出用エフェクト非表示
		SetObjectVisible(CardObject.TOUCH_EFFECT, false);

		//	バトルで使用するスプライトを保持
		m_updateHPState.hpBar = m_ObjBase[(uint)CardObject.HP_BAR].GetComponent<UISprite>();
		// Cached so UpdateHP can set fill and colour without a component lookup every frame.
		m_updateHPState.hpBarPoison = m_ObjBase[(uint)CardObject.HP_BAR_POISON].GetComponent<UISprite>();

		//	HPバー(毒用)を非表示
		SetObjectVisible(CardObject.HP_BAR_POISON, false);

		//	死亡マーク非表示
		SetObjectVisible(CardObject.DEATH, false);

		//	入力マスクを表示
		m_updateHPState.maskVisible = false;
		// maskVisible is forced false first so SetMaskVisible sees a change and actually activates
		// MASK.
		SetMaskVisible(true);

		//	攻撃用コライダーを無効化
		SetAttackColliderVisible(false);

		//	バトルで使用するスプライトを保持
		m_updateSPState.skillBar = GetObject(CardObject.SKILL_BAR).GetComponent<UISprite>();
		m_updateSPState.movie = GetObject(CardObject.SKILL_MAX_EFFECT).GetComponent<UIMovie>();
		//	外のMediaPlayerを使うように設定
		m_updateSPState.movie.outsidePlayer = true;
		// The start animation is kept so UpdateSP can stop and replay it each time SP reaches max.
		m_updateSPState.skillMaxStartAnimation = GetObject(CardObject.SKILL_MAX_START).animation;

		// COLOR[5] is SP_COLOR_NORMAL, which agrees with the cached skillBarColor default.
		m_updateSPState.skillBar.color = COLOR[5];

		//	SP最大エフェクトを非表示
		SetObjectVisible(CardObject.SKILL_MAX, false);
		SetObjectVisible(CardObject.SKILL_MAX_EFFECT, false);
		m_movieMaterialVisible = false;

		//	SP最大開始演出を非表示
		SetObjectVisible(CardObject.SKILL_MAX_START, false);

		//	属性アイコンを非表示
		SetObjectVisible(CardObject.ELEMENT, false);

		//	ブーストバフアイコンを非表示
		SetObjectVisible(CardObject.BOOST_BUFF, false);

		//	クエイク対象を設定
		SetQuakeObject(m_object);


		// A disabled slot shows the empty-slot image instead of a card and keeps its default
		// plate.
		if (m_charaParam.enable == true)
		{
			//	キャラカード表示
			SetObjectVisible(CardObject.CARD, true);
			//	カード表示の場合は空きスロット非表示
			SetObjectVisible(CardObject.EMPTY, false);

			//	キャラカード画像設定
			UITexture tex = GetObject(CardObject.CARD).GetComponent<UITexture>();
			if (tex != null)
			{
				// The card texture is supplied per party side and slot by the cockpit manager.
				tex.mainTexture = m_cockpitManager.GetCardTexture(m_partyType, m_playerId);

				INetReqQuests_decideQuest.SPartyUnit unit = m_charaParam.GetResponcePartyUnit();

				//	meishi取得
				if (unit != null)
				{
					// Only the offset changes, and the crop size stays as set on the texture.
					// Example: trim x 128 gives u = 0.25. y is measured from the top, so trim y 64
					// with height 0.5 gives v = 1 - 0.125 - 0.5 = 0.375.
					Rect setRect = tex.uvRect;
					setRect.x = (unit.image_triming_x) / ORIGINAL_TEXTURE_SIZE;
					setRect.y = 1.0f - (unit.image_triming_y / ORIGINAL_TEXTURE_SIZE) - setRect.height;

					tex.uvRect = setRect;
				}
			}

			//	最大温存時の背景素材変更(GDC時代コードの移行)
			INetReqQuests_decideQuest.SPartyUnit unitTest = m_charaParam.GetResponcePartyUnit();
			// The plate is reset to the normal sprite first, then switched to the alternate one
			// only when the unit's equip is flagged sacred.
			Utility.setSpriteNo(m_ObjBase[(uint)CardObject.PLATE], "player-card_fg");
			if (unitTest != null)
			{
				INetReqQuests_decideQuest.SEquip equiqInfo = unitTest.equip;
				if (equiqInfo != null)
				{
					if (equiqInfo.is_sacred)
					{
						Utility.setSpriteNo(m_ObjBase[(uint)CardObject.PLATE], "player-card_fg-imrega");
					}
				}

			}

			//	SPマックス情報を初期化
			if (m_charaParam.IsSpMax())
			{
				// The cached skillMaxVisible already starts true, so a unit at max SP here causes
				// no transition on the first UpdateSP. This block is what makes the aura appear,
				// and the start animation is not replayed.
				SetObjectVisible(CardObject.SKILL_MAX, true);
				m_movieMaterialVisible = true;
			}
		}
		else
		{
			//	キャラカード非表示
			SetObjectVisible(CardObject.CARD, false);
			//	空きスロット表示
			SetObjectVisible(CardObject.EMPTY, true);
		}

		//	ボタンのタイプを設定
		GameObject button = GetObject(CardObject.ITEM_BUTTON);
		if (button != null)
		{
			UIButtonMessage buttonMessage = button.GetComponent<UIButtonMessage>();
			// Each slot's item button gets a distinct id, offset by its party index.
			buttonMessage.localId = 18 + (int)m_playerId;
		}

		//	以下、戦闘用に追加
		m_oldAffinity = 0;
		// Zero means nothing shown, so these icons stay hidden until UpdateStatus computes a
		// non-zero value.
		m_oldWeaknessIcon = 0;
		m_oldWeaknessRate = 0;

		m_cockpitMode = CockpitMode.NORMAL;

		//	弱点アイコンを非表示
		SetObjectVisible(CardObject.weaknessRoot, false);
		SetObjectVisible(CardObject.weaknessIcon, false);
		SetObjectVisible(CardObject.weaknessArrowUp, false);
		SetObjectVisible(CardObject.weaknessArrowDown, false);
	}

	//-------------------------
	//	更新関数
	//-------------------------
	public override void Update()
	{
		//	Update関数の呼び出し順に意味がある

		//	HPの表示を更新
		UpdateHP();

		//	SPの表示を更新
		UpdateSP();

		//	ステータス表示を更新
		UpdateStatus();

		//CharaQuestのUpdateから正常に移ったので、クエイクの関数もここから呼び出す
		UpdateQuake();

		//	逆ミシンのスワップ処理
		switch (m_swapPhase)
		{
			case SwapPhase.Out:
				// The exit animation has finished. The entry clip starts, the slot's parameters
				// are read again (the same slot may now hold another character), and texture, crop
				// and plate are rebuilt as in Init.
				if (m_animation.isPlaying == false)
				{
					//	次キャラの情報をセットして、入場モーションへ
					m_animation.Play("ui_25_chara-card_in");

					//	画像変更をこっちで処理する
					m_charaParam = m_charaManager.GetCharaParam(m_partyType, m_playerId);

					//	キャラカード画像設定
					UITexture tex = GetObject(CardObject.CARD).GetComponent<UITexture>();
					tex.mainTexture = m_cockpitManager.GetCardTexture(m_partyType, m_playerId);

					//	meishi取得
					INetReqQuests_decideQuest.SPartyUnit unit = m_charaParam.GetResponcePartyUnit();
					if (unit != null)
					{
						Rect setRect = tex.uvRect;
						setRect.x = (unit.image_triming_x) / ORIGINAL_TEXTURE_SIZE;
						setRect.y = 1.0f - (unit.image_triming_y / ORIGINAL_TEXTURE_SIZE) - setRect.height;

						tex.uvRect = setRect;
					}

					//	最大温存時の背景素材変更(GDC時代コードの移行)
					INetReqQuests_decideQuest.SPartyUnit unitTest = m_charaParam.GetResponcePartyUnit();
					Utility.setSpriteNo(m_ObjBase[(uint)CardObject.PLATE], "player-card_fg");
					if (unitTest != null)
					{
						INetReqQuests_decideQuest.SEquip equiqInfo = unitTest.equip;
						if (equiqInfo != null)
						{
							if (equiqInfo.is_sacred)
							{
								Utility.setSpriteNo(m_ObjBase[(uint)CardObject.PLATE], "player-card_fg-imrega");
							}
						}

					}

					// Update does not leave In until the entry clip stops, so IsSwapCharacter
					// stays true for both halves.
					m_swapPhase = SwapPhase.In;
				}
				break;

			case SwapPhase.In:
				if (m_animation.isPlaying == false)
				{
					m_swapPhase = SwapPhase.None;
				}
				break;
		}
	}

	//-------------------------
	//	情報取得・更新用処理
	//-------------------------
	private void SetObjectVisible(CardObject obj, bool flag)	//	CHARA_OBJにべた書きしてた
	{
		// The Unity object's bool test rejects a null or destroyed object. SetActive runs only
		// when the active flag would change.
		if (m_ObjBase[(uint)obj] && (m_ObjBase[(uint)obj].activeSelf != flag))
		{
			m_ObjBase[(uint)obj].SetActive(flag);
		}
	}

	private bool GetObjectVisible(CardObject obj)	//	CHARA_OBJにべた書きしてた
	{
		// Reads only the object's own active flag, not whether its parents are active.
		return m_ObjBase[(uint)obj].activeSelf;
	}

	private GameObject GetObject(CardObject obj)
	{
		return m_ObjBase[(uint)obj];
	}

	private void UpdateHP()
	{
		//	おまじないアイテム停止フラグがあるならキャンセルする
		if (bUpdateHpProhibition)
		{
			// While this flag is set, the whole HP refresh is skipped, including the mask,
			// collider and colours.
			return;
		}


		//	現在のHP
		int hpNow = 0;
		if (m_charaParam.enable == true)
		{
			// Disabled slots count as 0 HP, which still differs from the initial -1 and triggers
			// one redraw.
			hpNow = m_charaParam.hpNow.val;
		}

		//	状態を更新
		bool isPoison = false;
		isPoison |= m_conditionObj.CheckCondition(Game.Utility.conditionType.Poison);
		// Either poison condition shows the poison bar.
		isPoison |= m_conditionObj.CheckCondition(Game.Utility.conditionType.S_Poison);

		bool dead = m_charaParam.dead;

		//	HPの値が変わっていたら更新
		if (m_updateHPState.hpNow != hpNow)
		{
			m_updateHPState.hpNow = hpNow;

			//	HP数値の更新
			//	ゲームで5桁まで対応しているので少数は考えない
			int[] digit = Utility.numberSplit(hpNow, 5);
			for (int i = 0; i < digit.Length; ++i)
			{
				if (m_charaParam.enable == true)
				{
					ChangeHPDigit(i, digit[i]);
				}
				else
				{
					ChangeHPDigit(i, -1);	//	-1で空きスロット画像表示
				}
			}

			//	ゲージ量
			float barRate = 0.0f;
			if (m_charaParam.enable == true && m_charaParam.dead == false)
			{
				// Example: a rate of 0.3 stays 0.3, a rate of 0.01 becomes 0.02, and a dead or
				// disabled unit gets 0.
				barRate = Mathf.Max(m_charaParam.GetHpRate(), HP_BAR_MIN_RATE);
			}
			m_updateHPState.hpBar.fillAmount = barRate;
			if (isPoison)
			{
				// The poison bar gets the same fill only while poisoned; when it is hidden its
				// fill is left as is.
				m_updateHPState.hpBarPoison.fillAmount = barRate;
			}
		}

		if (m_updateHPState.isPoison != isPoison)
		{
			m_updateHPState.isPoison = isPoison;
			SetObjectVisible(CardObject.HP_BAR_POISON, isPoison);
		}

		//	死亡マーク非表示
		if (m_updateHPState.dead != dead)
		{
			m_updateHPState.dead = dead;
			// The death mark follows the dead flag, but only on frames where it changed.
			SetObjectVisible(CardObject.DEATH, dead);
		}

		bool maskVisible = false;

		ColorType hpDigitColor = ColorType.MAX;
		ColorType hpBarColor = ColorType.MAX;

		//	アビリティ使用中はタッチ不可にする
		if (m_charaParam.enable == false || m_charaParam.dead == true)
		{
			// Dead or empty slots are masked and show the dying digit colour. hpBarColor stays
			// MAX, so the bar keeps its previous colour.
			maskVisible = true;
			hpDigitColor = ColorType.HP_DIGIT_COLOR_DYING;		//	防御キャラのカードは赤色に
		}
		else
		{
			//	攻撃中
			maskVisible = m_charaParam.attackData.attackNow | m_charaParam.attackData.attackEnd;

			//	最大時
			if (m_charaParam.IsHpMax() == true)
			{
				hpBarColor = ColorType.HP_COLOR_MAX;
				hpDigitColor = ColorType.HP_DIGIT_COLOR_NORMAL;
			}
			//	通常
			else if (m_charaParam.IsDying() == false)
			{
				hpBarColor = ColorType.HP_COLOR_NORMAL;
				hpDigitColor = ColorType.HP_DIGIT_COLOR_NORMAL;
			}
			//	瀕死時
			else
			{
				hpBarColor = ColorType.HP_COLOR_DYING;
				hpDigitColor = ColorType.HP_DIGIT_COLOR_DYING;
			}
		}

		//	攻撃中はカードタッチ出来ないようにする
		if (m_cockpitMode == CockpitMode.NORMAL)
		{
			//	マスク処理
			SetMaskVisible(maskVisible);	//	前と逆だったので修正

			//	攻撃用コライダー処理
			SetAttackColliderVisible(!maskVisible);	//	前と逆だったので修正
		}

		//	HPバー色設定
		if (hpBarColor != ColorType.MAX && m_updateHPState.hpBarColor != hpBarColor)
		{
			m_updateHPState.hpBarColor = hpBarColor;
			m_updateHPState.hpBar.color = COLOR[(int)hpBarColor];
		}

		//	HP数値色設定
		if (hpDigitColor != ColorType.MAX && m_updateHPState.hpColor != hpDigitColor)
		{
			m_updateHPState.hpColor = hpDigitColor;
			ChangeHPColor(COLOR[(int)hpDigitColor]);
		}
	}

	private void UpdateSP()
	{
		//	ゲージを更新
		float spRate = m_charaParam.enable ? m_charaParam.GetSpRate() : 0.0f;
		// The rate is compared as a scaled int rather than a float, so small float differences do
		// not count as changes.
		int spRate_x100000 = (int)(spRate * 100000.0f);
		if (m_updateSPState.spRate_x100000 != spRate_x100000)
		{
			m_updateSPState.spRate_x100000 = spRate_x100000;
			m_updateSPState.skillBar.fillAmount = spRate;
		}

		//	最大演出の有無と色
		bool skillMaxVisible;
		ColorType skillBarColor = m_updateSPState.skillBarColor;

		//	調査した所、死亡中に最大になる事は無いので、特殊処理
		if (m_charaParam.dead)
		{
			//	死亡中
			skillMaxVisible = false;
		}
		//	SP最大、かつ下記条件に該当しない
		else if (m_charaParam.IsSpMax() && m_charaParam.CheckCondition(Game.Utility.conditionType.Runaway) == false && m_charaParam.CheckCondition(Game.Utility.conditionType.S_Runaway) == false)
		{
			//	スキルゲージが満タン状態の場合、シンク時間を譲り受ける
			skillMaxVisible = true;
			skillBarColor = ColorType.SP_COLOR_MAX;
		}
		else
		{
			skillMaxVisible = false;
			skillBarColor = ColorType.SP_COLOR_NORMAL;
		}

		//	最大演出の再生状態が変わっていたら更新
		if (m_updateSPState.skillMaxVisible != skillMaxVisible)
		{
			m_updateSPState.skillMaxVisible = skillMaxVisible;

			//	最大演出を再生中
			if (skillMaxVisible == true)
			{
				// Skipped when SKILL_MAX is already active, for example when Init turned it on.
				if (!GetObjectVisible(CardObject.SKILL_MAX))
				{
					//	同期処理のやり残しを受け継ぐため
					float time = m_cockpitManager.GetSyncAnimationTime(CardObject.SKILL_MAX, "ui_25_gauge-sp_aura");

					SetObjectVisible(CardObject.SKILL_MAX, true);
					m_cockpitManager.SetSyncAnimationTime(CardObject.SKILL_MAX, "ui_25_gauge-sp_aura", time);

					//	スキル最大演出も同様
					SetObjectVisible(CardObject.SKILL_MAX_START, true);

					//	インスペクタで最初から設定した筈なのになぜかとまっていて驚いた
					//	一度とめて再生するとよい
					m_updateSPState.skillMaxStartAnimation.Stop();
					m_updateSPState.skillMaxStartAnimation.Play();

					m_movieMaterialVisible = true;	//	描画時間を稼ぐためにスキルマックスオンになったのでここでもオンにする
				}
			}
			//	演出終了
			else
			{
				// Leaving max hides aura, movie and start effect together and cancels any pending
				// movie request.
				SetObjectVisible(CardObject.SKILL_MAX, false);
				SetObjectVisible(CardObject.SKILL_MAX_EFFECT, false);
				m_movieMaterialVisible = false;

				//	スキル最大演出も同様
				SetObjectVisible(CardObject.SKILL_MAX_START, false);
			}
		}

		//	スキルマックスのTexture設定、bug0095323での修正対応3
		if (m_movieMaterialVisible)
		{
			//	Texture関係が落ちて、UnityProでないと動かなくなった
			if (!SystemManager.IsUnityPro())
			{
				m_movieMaterialVisible = false;
			}
			//	スキルマックスエフェクトOnの場合はTextureを設定
			else if (Common.GlobalWork.GetBattleEffectFlag())
            {
                if (m_cockpitManager.IsSkillMaxMovieReady())
                {
					Material mat = m_cockpitManager.GetSkillMaxMovieMaterial();
					if (mat)
					{
						SetObjectVisible(CardObject.SKILL_MAX_EFFECT, true);
						m_updateSPState.movie.material = mat;
						m_updateSPState.movie.enabled = true;
						m_movieMaterialVisible = false;
					}
                }
            }
			//	スキルマックスエフェクトOffの場合はMovieをOffにする
			else
			{
				SetObjectVisible(CardObject.SKILL_MAX_EFFECT, true);
				m_updateSPState.movie.material = null;
				m_updateSPState.movie.enabled = false;
				m_movieMaterialVisible = false;
			}
		}

		//	スキルバーの色更新
		if (m_updateSPState.skillBarColor != skillBarColor)
		{
			// The colour is written only when it changed since the last frame.
			m_updateSPState.skillBarColor = skillBarColor;
			m_updateSPState.skillBar.color = COLOR[(int)skillBarColor];
		}
	}


	//	インスペクタの最大数分だけ用意したので0～4で呼ぶ事
	//	numが-1を引数で渡すと"空きスロット"の画像に
	private void ChangeHPDigit(int digitNum, int num)
	{
		//	数値設定
		GameObject obj = m_ObjBase[(uint)CardObject.HP_1 + digitNum];
		if (num < 0)
		{
			obj.SetActive(false);
		}
		else
		{
			obj.SetActive(true);
			Utility.setSpriteNo(obj, "count-" + num);
		}
	}

	//	HP数値5桁分の色を変更
	private void ChangeHPColor(Color color)
	{
		// Applies one colour to all five digit widgets, whether or not they are active.
		for (int i = 0; i < 5; ++i)
		{
			UIWidget widget = m_ObjBase[(uint)CardObject.HP_1 + i].GetComponent<UIWidget>();
			widget.color = color;
		}
	}

	//	属性・レアリティ欄、弱点絡み
	private void UpdateStatus()
	{

		// battleUnit may be null. Attribute, rarity and boost then fall back to None, 0 and false.
		INetReqQuests_decideQuest.SBattleUnit battleUnit = m_charaParam.GetResponceUnit();

		//	属性表示
		GlobalWork.CharaAttr attr = GlobalWork.CharaAttr.None;
		if (battleUnit != null)
		{
			attr = (GlobalWork.CharaAttr)battleUnit.attribute;
		}
		if (m_updateStatusState.attr != attr)
		{
			m_updateStatusState.attr = attr;

			//	属性マーク設定
			if (attr != GlobalWork.CharaAttr.None)
			{
				SetObjectVisible(CardObject.ELEMENT, true);
				// The attribute value is used directly as an index into elementName.
				Utility.setSpriteNo(m_ObjBase[(uint)CardObject.ELEMENT], elementName[(int)attr]);
			}
			//	属性無しなら非表示
			else
			{
				SetObjectVisible(CardObject.ELEMENT, false);
			}
		}

		//	属性/弱点マーク表示
		//	取得
		int affinity = 0;
		int weaknessIcon = 0;
		int weaknessRate = 0;		//	1なら増えてる、-1なら減ってる、0は不明
		bool showAffinity = true;

		// Affinity and weakness are computed only when the cockpit has a target, the mode is not
		// ITEM and the unit is alive; otherwise both fall back to 0 and their icons hide.
		if (m_cockpitManager.isTarget == false)
		{
			showAffinity = false;
		}
		else if (m_cockpitMode == CockpitMode.ITEM)
		{
			showAffinity = false;
		}
		else if (m_charaParam.dead == true)
		{
			showAffinity = false;
		}

		if (showAffinity)
		{
			GlobalWork.CharaAttr attr_Enemy = m_cockpitManager.GetTargetAttr();
			// The result picks the icon below: 1 shows STRONG, 2 shows WEAK, and any other value
			// shows neither.
			affinity = GlobalWork.CheckAttributeType(attr, attr_Enemy);

			//	弱点マーク
			if (battleUnit != null)
			{
				List<INetReqQuests_decideQuest.SWeaknessData> weaknessData;
				weaknessData = m_cockpitManager.GetTargetWeaknessList();

				if (weaknessData != null && weaknessData.Count > 0)
				{
					// Only the first entry matching the unit's species decides. A rate below 10000
					// gives the down arrow, otherwise the up arrow.
					foreach (INetReqQuests_decideQuest.SWeaknessData data in weaknessData)
					{
						//	弱点を持っていた
						if (data.sp == battleUnit.species4)
						{
							weaknessIcon = (int)battleUnit.species4;

							weaknessRate = 1;

							if (data.rate < 10000)
							{
								weaknessRate = -1;
							}

							break;
						}
					}
				}
			}

		}

		if (m_oldAffinity != affinity)
		{
			// Animationで表示だと虹色点灯でかなわんので、再生順を自分でハンドリングする方式に変更
			GameObject strGo = GetObject(CardObject.STRONG);
			GameObject weaGo = GetObject(CardObject.WEAK);
			switch (affinity)
			{
			case 1:
				SetObjectVisible( CardObject.STRONG, true );
				{
					strGo.animation.Stop();
					strGo.animation.Play("ui_25_chara-str_in");
				}
				break;
			case 2:
				SetObjectVisible( CardObject.WEAK, true );
				{
					weaGo.animation.Stop();
					weaGo.animation.Play("ui_25_chara-wea_in");
				}
				break;

			}
			switch( m_oldAffinity )
			{
				case 1:
					SetObjectVisible( CardObject.STRONG, false );
					break;
				case 2:
					SetObjectVisible( CardObject.WEAK, false );
					break;
			}

			m_oldAffinity = affinity;
		}

		if (m_oldWeaknessIcon != weaknessIcon)
		{
			// Species Type1 to Type5 each pick a sprite. Zero or any other value hides root and
			// icon, but the arrows are handled separately below.
			switch ((GlobalWork.Species4)weaknessIcon)
			{
				case GlobalWork.Species4.Type1:
					SetObjectVisible(CardObject.weaknessRoot, true);
					SetObjectVisible(CardObject.weaknessIcon, true);
					Utility.setSpriteNo(GetObject(CardObject.weaknessIcon), "slash_type");
					break;

				case GlobalWork.Species4.Type2:
					SetObjectVisible(CardObject.weaknessRoot, true);
					SetObjectVisible(CardObject.weaknessIcon, true);
					Utility.setSpriteNo(GetObject(CardObject.weaknessIcon), "strike_type");
					break;

				case GlobalWork.Species4.Type3:
					SetObjectVisible(CardObject.weaknessRoot, true);
					SetObjectVisible(CardObject.weaknessIcon, true);
					Utility.setSpriteNo(GetObject(CardObject.weaknessIcon), "punch_type");
					break;

				case GlobalWork.Species4.Type4:
					SetObjectVisible(CardObject.weaknessRoot, true);
					SetObjectVisible(CardObject.weaknessIcon, true);
					Utility.setSpriteNo(GetObject(CardObject.weaknessIcon), "shot_type");
					break;

				case GlobalWork.Species4.Type5:
					SetObjectVisible(CardObject.weaknessRoot, true);
					SetObjectVisible(CardObject.weaknessIcon, true);
					Utility.setSpriteNo(GetObject(CardObject.weaknessIcon), "magic_type");
					break;

				default:
					SetObjectVisible(CardObject.weaknessRoot, false);
					SetObjectVisible(CardObject.weaknessIcon, false);
					break;
			}

			m_oldWeaknessIcon = weaknessIcon;
		}

		if (m_oldWeaknessRate != weaknessRate)
		{
			// -1 shows only the down arrow and 1 only the up arrow. 0 hides both.
			switch (weaknessRate)
			{
			case -1:
					SetObjectVisible(CardObject.weaknessArrowUp, false);
					SetObjectVisible(CardObject.weaknessArrowDown, true);
				break;
			case 1:
					SetObjectVisible(CardObject.weaknessArrowUp, true);
					SetObjectVisible(CardObject.weaknessArrowDown, false);
				break;
			default:
					SetObjectVisible(CardObject.weaknessArrowUp, false);
					SetObjectVisible(CardObject.weaknessArrowDown, false);
					break;
			}

			m_oldWeaknessRate = weaknessRate;
		}

		//	レアリティ表示
		int rarity = 0;
		if (battleUnit != null)
		{
			rarity = battleUnit.rarity;
		}

		if (m_updateStatusState.rarity != rarity)
		{
			m_updateStatusState.rarity = rarity;
			// Example: rarity 3 selects "icon_rare3". Zero or below hides the icon.
			if (1 <= rarity)
			{
				SetObjectVisible(CardObject.RARITY, true);
				Utility.setSpriteNo(GetObject(CardObject.RARITY), "icon_rare" + rarity);
			}
			else
			{
				SetObjectVisible(CardObject.RARITY, false);
			}
		}

		//	条件表示
		if (m_conditionObj != null)
		{
			int dispCondition = m_conditionObj.getDispCondition();
			if (m_updateStatusState.dispCondition != dispCondition)
			{
				m_updateStatusState.dispCondition = dispCondition;

				// -1 means no condition to show. Any other value is turned into a sprite name by
				// the condition class.
				if (dispCondition != -1)
				{
					SetObjectVisible(CardObject.CONDITION, true);
					Utility.setSpriteNo(GetObject(CardObject.CONDITION), GameCockpitCharaCondition.getConditionSpriteName(true, dispCondition));
				}
				else
				{
					SetObjectVisible(CardObject.CONDITION, false);
				}
			}
		}

		//	ブーストのバフ表示
		bool boostFlag = false;
		if (battleUnit != null)
		{
			boostFlag = battleUnit.boost_flag;
		}

		if (m_updateStatusState.boostFlag != boostFlag)
		{
			m_updateStatusState.boostFlag = boostFlag;
			// The boost icon simply follows the unit's boost flag on change.
			SetObjectVisible(CardObject.BOOST_BUFF, boostFlag);
		}
	}

	//	バトルではマスク処理を親カードで行う
	private void SetMaskVisible(bool bVisible)
	{
		// The cache lives in m_updateHPState, so UpdateHP, SetUsableItem and Init share one record
		// of whether MASK is active.
		if (m_updateHPState.maskVisible != bVisible)
		{
			m_updateHPState.maskVisible = bVisible;
			SetObjectVisible(CardObject.MASK, bVisible);
		}
	}

	private void SetAttackColliderVisible(bool bVisible)
	{
		// The cache is updated even when the root has no BoxCollider, so a later call with the
		// same value does nothing.
		if (m_updateHPState.attackColliderVisible != bVisible)
		{
			m_updateHPState.attackColliderVisible = bVisible;
			BoxCollider boxCollider = m_object.GetComponent<BoxCollider>();
			if (boxCollider)
			{
				boxCollider.enabled = bVisible;
			}
		}
	}

	public bool IsAnimationEnabled(CardObject cardObject)
	{
		// True only when the object is active and has an Animation component that is enabled.
		if (GetObjectVisible(cardObject))
		{
			Animation animation = GetObject(cardObject).animation;
			if (animation != null && animation.enabled)
			{
				return true;
			}
		}
		return false;
	}

	public void SetAnimationTime(CardObject cardObject, string animName, float time)
	{
		Animation animation = GetObject(cardObject).animation;
		if (animation != null && animation.enabled)
		{
			// animName must name a clip on that Animation. The call does nothing if the component
			// is missing or disabled.
			animation[animName].time = time;
		}
	}

	public float GetAnimationTime(CardObject cardObject, string animName)
	{
		Animation animation = GetObject(cardObject).animation;
		if (animation != null && animation.enabled)
		{
			return animation[animName].time;
		}
		// 0 is returned both for a missing or disabled Animation and for a clip at its start.
		return 0.0f;
	}

	//	アイテム使用用キャラパネル選択
	public override void SetUsableItem(bool bUsable)
	{
		// A usable slot shows the selector and item button and drops the mask so it can be tapped.
		// An unusable one reverses all three.
		SetObjectVisible(CardObject.SELECT, bUsable);
		SetObjectVisible(CardObject.ITEM_BUTTON, bUsable);
		SetMaskVisible(!bUsable);
	}

	public override void ChangeMode(CockpitMode mode)
	{
		// NORMAL hides only the item UI and leaves mask and collider to the next UpdateHP.
		// GAMEOVER changes nothing. Any other mode masks the card and disables the attack
		// collider. The mode is stored last, which stops UpdateHP from touching the mask outside
		// NORMAL.
		switch (mode)
		{
		case CockpitMode.NORMAL:
			SetObjectVisible(CardObject.SELECT, false);
			SetObjectVisible(CardObject.ITEM_BUTTON, false);
			break;
		case CockpitMode.GAMEOVER:
			break;
		default:
			SetUsableItem(false);
			SetAttackColliderVisible(false);
			break;
		}
		m_cockpitMode = mode;
	}

	//	キャラクターを切り替え
	public void SwapCharacter()
	{
		//	モーションを再生して、再生した所でcodeに切り替え
		m_swapPhase = SwapPhase.Out;
		// Only the exit clip starts here. Update switches the character's data once the clip
		// stops, so calling again mid-swap restarts the exit.
		m_animation.Play("ui_25_chara-card_out");
	}

	//	キャラクターを切り替えている途中か
	public bool IsSwapCharacter()
	{
		// True from SwapCharacter until the entry clip has finished.
		return (m_swapPhase != SwapPhase.None);
	}

	//	タップしたエフェクトを再生
	//	コックピットが画面下に移動したので不要→互換維持のため特殊アニメーションの設定が入っているので残しておく
	public void PlayTapEffect()
	{
		//	ステートをトランジションさせる
		SetObjectVisible(CardObject.TOUCH_EFFECT, true);
		// TOUCH_EFFECT is activated here, and the clip itself is played on the root animation.
		m_animation.Play("ui_25_chara-touch_ef");
	}

	public override void ChangeMovieSetting(bool enable)
	{
		// Enabling only queues a movie request, and only when SP is full. UpdateSP applies it
		// later. Disabling clears the material, disables the movie and cancels any pending
		// request, but leaves SKILL_MAX_EFFECT active.
		if (enable == true)
		{
			//	スキルマックスなら描画
			if (m_charaParam.IsSpMax())
			{
				m_movieMaterialVisible = true;
			}
		}
		else
		{
			//寄席のmovieが描かれによって、マテリアルが変わってしまい
			//バトルでエラーが出るので、無効化中は最低限Nullを設定
			UIMovie movie = GetObject(CardObject.SKILL_MAX_EFFECT).GetComponent<UIMovie>();
			movie.material = null;
			movie.enabled = false;	//	バトル はコック救うぴっとでONのときだけ再生する仕様にしたので、同タイミングで無効化

			m_movieMaterialVisible = false;
		}
	}
}
