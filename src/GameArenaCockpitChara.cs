/*
 * Drives one character card in the arena battle cockpit. Init finds each card part by child path
 * and stores it in an array indexed by CardObject, then sets the face texture, the plate and which
 * parts start visible. Update then refreshes the card every frame from the character's parameter
 * object. Each frame it first sets the HP digits, HP gauge, masks and death overlay, then the
 * skill gauge and its max-SP aura, then the attribute, rarity, condition and ranking-buff icons,
 * and finally the quake effect. Init must run before Update and before the public animation
 * helpers, because they all index the array it builds.
 */
using UnityEngine;
using static Common.GlobalWork;
using Game;
using Mobage;

public class GameArenaCockpitChara : GameCockpitChara
{
	/// <summary>Card内のオブジェクト.</summary>
	public enum CardObject
	{
		CARD,					///< カード
		EMPTY,					///< 空のカード
		MASK,					///< カードマスク
		DEATH,					///< カードマスク（死亡）
		ELEMENT,				///< 属性アイコン
		HP_1,					///< HP部分 数値:1桁目
		HP_2,					///< HP部分 数値:2桁目
		HP_3,					///< HP部分 数値:3桁目
		HP_4,					///< HP部分 数値:4桁目
		HP_5,					///< HP部分 数値:5桁目
		HP_BAR,					///< HP部分 HPバー
		SKILL_BAR,				///< スキルバー
		SKILL_MAX,				///< SPMAX演出
		CONDITION,				///< 状態異常（バフデバフ）
		RARITY,					///< レアリティ
		RANKING_BUFF,			///< ランキングによるバフ
		PLATE,					///< テンプレート（cmp117で追加）
		/// <summary>
		/// Used as the count of card parts. objName must hold one path for each member above it, in
		/// the same order, because Init reads objName by enum value.
		/// </summary>
		MAX,
	};

	/// <summary>Card内のオブジェクト名.</summary>
	static string[] objName = new string[]{
		"chara-card_chara/chara-card_chara-pict",				///< カード
		"chara-card_chara/chara-card_chara-emp",				///< 空のカード
		"chara-card_tdown",										///< カードマスク（途中経過）
		"chara-card_down",										///< カードマスク（死亡）
		"chara-card_ele-icon",									///< 属性アイコン
		"chara-card_hp-ct/chara-card_hp-ct1",					///< HP部分 数値:1桁目
		"chara-card_hp-ct/chara-card_hp-ct2",					///< HP部分 数値:2桁目
		"chara-card_hp-ct/chara-card_hp-ct3",					///< HP部分 数値:3桁目
		"chara-card_hp-ct/chara-card_hp-ct4",					///< HP部分 数値:4桁目
		"chara-card_hp-ct/chara-card_hp-ct5",					///< HP部分 数値:5桁目
		"chara-card_hp-gauge",									///< HP部分 HPバー
		"chara-card_sp-gauge",									///< スキルバー
		"chara-card_sp-aura",									///< SPMAX演出
		"chara-card_ailment",									///< 状態異常（バフデバフ）
		"chara-card_rare-icon",									///< レアリティ
		"ranking-buff",											///< ランキングによるバフ
		"chara-card_fg",										///< プレート用テクスチャ（cmp117で追加
	};

	/// <summary>HPカラー最大.</summary>
	static Color HP_COLOR_MAX = (Color)new Color32(0, 255, 1, 255);
	/// <summary>HPカラー通常.</summary>
	static Color HP_COLOR_NORMAL = (Color)new Color32(255, 255, 0, 255);
	/// <summary>HPカラー危険.</summary>
	static Color HP_COLOR_DYING = (Color)new Color32(255, 0, 0, 255);

	/// <summary>HP数値カラー通常.</summary>
	static Color HP_DIGIT_COLOR_NORMAL = (Color)new Color32(255, 255, 255, 255);
	/// <summary>HP数値カラー危険.</summary>
	static Color HP_DIGIT_COLOR_DYING = (Color)new Color32(200, 0, 0, 255);

	/// <summary>SPカラー通常.</summary>
	static Color SP_COLOR_NORMAL = (Color)new Color32(255, 170, 0, 255);
	/// <summary>SPカラー最大.</summary>
	static Color SP_COLOR_MAX = (Color)new Color32(0, 253, 255, 255);

	/// <summary>
	/// Lowest fill shown on a living character's HP gauge, so a small remaining HP stays visible.
	/// For example, a rate of 0.005 is drawn as 0.02, while 0.5 stays 0.5.
	/// </summary>
	static float HP_BAR_MIN_RATE = 0.02f;

	/// <summary>コンストラクタ.</summary>
	/// <param name="charaObj">キャラオブジェクト.</param>
	/// <param name="partyType">パーティサイド.</param>
	/// <param name="playerId">キャラID.</param>
	public GameArenaCockpitChara(GameObject charaObj, PartySideType partyType, PartyCharaID playerId)
		: base(charaObj, partyType, playerId)
	{
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;
		m_charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
		// The parameter object is looked up once here by party side and character ID. Later frames
		// read its current values through this reference.
		m_charaParam = m_charaManager.GetCharaParam(m_partyType, m_playerId);
		m_sofdec2Manager = SystemManager.getSofdec2Manager();
		m_movieMaterialVisible = false;
		m_animation = m_object.animation;
	}

	/// <summary>初期化.</summary>
	public override void Init()
	{
		m_ObjBase = new GameObject[(int)CardObject.MAX];
		for (int i = 0; i < (int)CardObject.MAX; ++i)
		{
			// A missing child leaves a null entry and only logs an error. SetObjectVisible tests
			// the entry before using it, while the other accessors use it directly.
			m_ObjBase[i] = Utility.findChildObjectPath(m_object, objName[i]);
			if (m_ObjBase[i] == null)
			{
				DebugLog.PrintError(objName[i] + " is Nothing", DebugLog.Category.ALL);
			}
		}

		// The condition icon stays hidden until UpdateStatus finds a condition to show. The max-SP
		// aura stays hidden until SP is full.
		SetObjectVisible(CardObject.CONDITION, false);
		SetObjectVisible(CardObject.SKILL_MAX, false);

		SetQuakeObject(m_object);

		// カード表示
		if (m_charaParam.enable)
		{
			SetObjectVisible(CardObject.CARD, true);
			SetObjectVisible(CardObject.EMPTY, false);

			UITexture texture = GetObject(CardObject.CARD).GetComponent<UITexture>();

			// 顔アイコン表示
			if (texture != null)
			{
				texture.mainTexture = m_cockpitManager.GetFaceTexture(m_partyType, m_playerId);
			}


			INetReqQuests_decideQuest.SPartyUnit partyUnit = m_charaParam.GetResponcePartyUnit();

			// The default plate sprite is set first. It is replaced below only when the unit's
			// equipment is flagged as sacred.
			Utility.setSpriteNo(m_ObjBase[(int)GameArenaCockpitChara.CardObject.PLATE], "plate-chara_fg");

			if (partyUnit != null)
			{
				INetReqQuests_decideQuest.SEquip equip = partyUnit.equip;
				//装備品が聖遺物の場合
				if (equip != null && equip.is_sacred == true)
				{
					Utility.setSpriteNo(m_ObjBase[(int)GameArenaCockpitChara.CardObject.PLATE], "plate-chara_fg-imrega");
				}
			}

			// SPMAX演出
			if (m_charaParam.IsSpMax())
			{
				// When SP is already full at start, the aura is shown here. UpdateSP then finds it
				// visible, so its start-of-display branch does not run for this character.
				SetObjectVisible(CardObject.SKILL_MAX, true);
				m_movieMaterialVisible = true;
			}
		}
		else
		{
			// A disabled slot shows the empty card instead of the face. UpdateHP then keeps its
			// mask on and hides every digit.
			SetObjectVisible(CardObject.CARD, false);
			SetObjectVisible(CardObject.EMPTY, true);
		}

		// デフォルトはノーマル
		m_cockpitMode = CockpitMode.NORMAL;
	}

	/// <summary>更新処理.</summary>
	public override void Update()
	{
		// Per-frame order is HP state with the death overlay, then the skill gauge, then the
		// status icons, then the base-class quake.
		UpdateHP();
		UpdateSP();

		UpdateStatus();

		UpdateQuake();
	}

	/// <summary>カードオブジェクトの表示切替え.</summary>
	/// <param name="obj">オブジェクト.</param>
	/// <param name="flag">表示フラグ.</param>
	private void SetObjectVisible(CardObject obj, bool flag)
	{
		if(m_ObjBase[(int)obj])
		{
			m_ObjBase[(int)obj].SetActive(flag);
		}
	}

	/// <summary>カードオブジェクトの表示フラグを取得.</summary>
	/// <param name="obj">オブジェクト.</param>
	/// <return>カードオブジェクトの表示フラグ.</return>
	private bool GetObjectVisible(CardObject obj)
	{
		return m_ObjBase[(int)obj].activeSelf;
	}

	/// <summary>指定のオブジェクトを取得.</summary>
	/// <param name="obj">取得するオブジェクトの種別.</param>
	/// <return>オブジェクト.</return>
	private GameObject GetObject(CardObject obj)
	{
		return m_ObjBase[(int)obj];
	}

	/// <summary>HP更新.</summary>
	private void UpdateHP()
	{
		// While the base-class prohibition flag is set, the digits, gauge, death overlay and mask
		// all keep whatever they last showed.
		if (bUpdateHpProhibition)
		{
			return;
		}

		int hp = 0;

		if (m_charaParam.enable)
		{
			hp = m_charaParam.hpNow.val;
		}

		// The HP value is split into five digit entries. Each entry is sent to the digit object
		// with the same index.
		int[] hpNum = Utility.numberSplit(hp, 5);

		for (int i = 0; i < hpNum.Length; ++i)
		{
			if (m_charaParam.enable)
			{
				ChangeHPDigit(i, hpNum[i]);
			}
			else
			{
				// A disabled slot passes -1 for every digit, which ChangeHPDigit treats as hidden.
				ChangeHPDigit(i, -1);
			}
		}

		UISprite gauge = m_ObjBase[(int)CardObject.HP_BAR].GetComponent<UISprite>();

		float fillAmount = 0;

		// Disabled or dead characters get an empty gauge. Any other character gets at least the
		// minimum rate, so its gauge never looks empty while it is alive.
		if (m_charaParam.enable && m_charaParam.dead == false)
		{
			fillAmount = Mathf.Max(m_charaParam.GetHpRate(), HP_BAR_MIN_RATE);
		}

		gauge.fillAmount = fillAmount;

		// 死亡判定が優先の為ここで様子を見る

		SetObjectVisible(CardObject.DEATH, m_charaParam.dead);

		// Death and empty slots force the mask on and turn the digits red. The gauge colour is
		// left as it was in this case.
		if ((!m_charaParam.enable) || m_charaParam.dead)
		{
			SetMaskVisible(true);
			ChangeHPColor(HP_DIGIT_COLOR_DYING);
		}
		else
		{
			// Otherwise the mask shows while the character is attacking or has finished attacking.
			// The bitwise OR evaluates both flags.
			SetMaskVisible(m_charaParam.attackData.attackNow | m_charaParam.attackData.attackEnd);

			// HPが最大
			if (m_charaParam.IsHpMax())
			{
				// Full HP is checked before the dying state, so a character at full HP gets green
				// whatever IsDying reports.
				gauge.color = HP_COLOR_MAX;
				ChangeHPColor(HP_DIGIT_COLOR_NORMAL);
			}
			// 危険状態でない
			else if (!m_charaParam.IsDying())
			{
				gauge.color = HP_COLOR_NORMAL;
				ChangeHPColor(HP_DIGIT_COLOR_NORMAL);
			}
			// 危険状態
			else
			{
				gauge.color = HP_COLOR_DYING;
				ChangeHPColor(HP_DIGIT_COLOR_DYING);
			}
		}
	}

	/// <summary>SP更新.</summary>
	private void UpdateSP()
	{
		UISprite gauge = GetObject(CardObject.SKILL_BAR).GetComponent<UISprite>();

		float fillAmount = 0;

		// Disabled slots show an empty skill gauge.
		if (m_charaParam.enable)
		{
			fillAmount = m_charaParam.GetSpRate();
		}

		gauge.fillAmount = fillAmount;

		// Death is checked before full SP, so a dead character's aura is hidden even when its SP
		// is full.
		if (m_charaParam.dead)
		{
			SetObjectVisible(CardObject.SKILL_MAX, false);
			m_movieMaterialVisible = false;
		}
		// SPが最大
		else if (m_charaParam.IsSpMax())
		{
			// 表示し始めた時点なら時間をセットする
			if (!GetObjectVisible(CardObject.SKILL_MAX))
			{
				// アニメーション時間保存
				float _anim_time = m_cockpitManager.GetSyncAnimationTime(CardObject.SKILL_MAX, "ui_25_gauge-sp_aura");

				// The aura time is read from the cockpit manager while the aura is still hidden.
				// It is handed back after SetActive(true), so the activation happens between the
				// read and the write.
				SetObjectVisible(CardObject.SKILL_MAX, true);

				// 保存したアニメーション時間をセット
				m_cockpitManager.SetSyncAnimationTime(CardObject.SKILL_MAX, "ui_25_gauge-sp_aura", _anim_time);

				// カラー設定
				gauge.color = SP_COLOR_MAX;

				// The movie-material flag is raised only when IsUnityPro reports true.
				if (SystemManager.IsUnityPro())
				{
					m_movieMaterialVisible = true;
				}
			}
		}
		// SPが通常でスプライトが表示されている場合ゲージ色を通常にして非表示
		else
		{
			// This branch runs on every frame in which SP is below maximum. Each time, it resets
			// the gauge colour and hides the aura.
			gauge.color = SP_COLOR_NORMAL;
			SetObjectVisible(CardObject.SKILL_MAX, false);
			m_movieMaterialVisible = false;
		}
	}

	/// <summary>HPの表示桁数変更.</summary>
	/// <param name="digitNum">描くコマの位置.</param>
	/// <param name="num">描く数値.</param>
	private void ChangeHPDigit(int digitNum, int num)
	{
		// Relies on HP_1 to HP_5 being consecutive in CardObject. digitNum 0 selects HP_1 and 4
		// selects HP_5, so digitNum must stay within 0 to 4.
		GameObject gm = m_ObjBase[(int)CardObject.HP_1 + digitNum];

		// 使わない場合は非表示
		if (num < 0)
		{
			gm.SetActive(false);
		}
		else
		{
			gm.SetActive(true);
			// The digit picks its sprite by name; for example, 7 gives count-7.
			Utility.setSpriteNo(gm, "count-" + num);
		}
	}

	/// <summary>HPのカラー変更.</summary>
	/// <param name="color">カラー.</param>
	private void ChangeHPColor(Color color)
	{
		// Covers the five digit objects, HP_1 through HP_5 inclusive.
		for (int i = (int)CardObject.HP_1; i <= (int)CardObject.HP_5; ++i)
		{
			UIWidget gm = m_ObjBase[i].GetComponent<UIWidget>();
			gm.color = color;
		}
	}

	/// <summary>状態更新.</summary>
	private void UpdateStatus()
	{
		INetReqQuests_decideQuest.SBattleUnit unit = m_charaParam.GetResponceUnit();

		// With no response unit, the attribute stays None, rarity 0 and boost false. This hides
		// the attribute, rarity and ranking-buff icons.
		CharaAttr charaAttr = CharaAttr.None;

		if (unit != null)
		{
			charaAttr = (CharaAttr)unit.attribute;
		}

		// 属性表示

		if (charaAttr != CharaAttr.None)
		{
			m_ObjBase[(int)CardObject.ELEMENT].SetActive(true);
			// elementName is indexed by the attribute's integer value, so it needs an entry for
			// every value unit.attribute can hold.
			Utility.setSpriteNo(m_ObjBase[(int)CardObject.ELEMENT], elementName[(int)charaAttr]);
		}
		else
		{
			m_ObjBase[(int)CardObject.ELEMENT].SetActive(false);
		}

		// レア表示

		int rarity = 0;

		if (unit != null)
		{
			rarity = unit.rarity;
		}

		if( 1 <= rarity )
		{
			SetObjectVisible(CardObject.RARITY, true);
			// A rarity of 1 or more selects a sprite by number; for example, rarity 3 gives
			// icon_rare3.
			Utility.setSpriteNo(GetObject(CardObject.RARITY), "icon_rare" + rarity);
		}
		else
		{
			SetObjectVisible(CardObject.RARITY, false);
		}

		// バフデバフ表示
		if (m_conditionObj != null)
		{
			// A result of -1 means there is no condition to show. With no condition object at all,
			// the icon keeps its current state.
			int dispCondition = m_conditionObj.getDispCondition();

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

		bool boostFlag = false;

		if (unit != null)
		{
			boostFlag = unit.boost_flag;
		}

		SetObjectVisible(CardObject.RANKING_BUFF, boostFlag);
	}

	/// <summary>マスクの表示設定.</summary>
	/// <param name="bVisible">表示設定.</param>
	private void SetMaskVisible(bool bVisible)
	{
		// ノーマル以外はマスクが必要ないので表示しない
		if (m_cockpitMode != CockpitMode.NORMAL) return;

		// マスク表示
		SetObjectVisible(CardObject.MASK, bVisible);

		// コライダーの有効無効
		BoxCollider collider = m_object.GetComponent<BoxCollider>();

		// Outside NORMAL mode the early return leaves both the mask and the collider unchanged. In
		// NORMAL mode the card's collider is disabled exactly while the mask shows.
		if (collider)
		{
			collider.enabled = !bVisible;
		}
	}

	/// <summary>指定オブジェクトのアニメーションが有効か取得.</summary>
	/// <param name="cardObject">調べるオブジェクトの種類.</param>
	/// <return>存在し、アクティブかどうか.</return>
	public bool IsAnimationEnabled(CardObject cardObject)
	{
		// Returns true only when the part is itself active and has an enabled Animation component.
		// A part with no animation returns false.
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

	/// <summary>オブジェクトのアニメーション時間をセット.</summary>
	/// <param name="cardObject">アニメーションさせるオブジェクトの種類.</param>
	/// <param name="animName">再生するアニメーション名.</param>
	/// <param name="time">設定する時間.</param>
	public void SetAnimationTime(CardObject cardObject, string animName, float time)
	{
		// Unlike IsAnimationEnabled, this does not check whether the part is active. The time is
		// set only when an enabled Animation exists.
		Animation animation = GetObject(cardObject).animation;
		if (animation != null && animation.enabled)
		{
			animation[animName].time = time;
		}
	}

	/// <summary>オブジェクトのアニメーション時間を取得.</summary>
	/// <param name="cardObject">アニメーションさせるオブジェクトの種類.</param>
	/// <param name="animName">再生するアニメーション名.</param>
	/// <return>現在設定されている時間.</return>
	public float GetAnimationTime(CardObject cardObject, string animName)
	{
		Animation animation = GetObject(cardObject).animation;
		if (animation != null && animation.enabled)
		{
			return animation[animName].time;
		}

		// Returns 0 when the part has no enabled Animation.
		return 0.0f;
	}


}
