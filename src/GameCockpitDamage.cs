/*
 * Shows one floating damage or recovery number above a character, with up to eight digits made by
 * cloning a single digit sprite as needed. Init finds the child objects, wraps all widgets for
 * depth control and attaches DigitColorObject to the plain and blurred digit objects; it must run
 * before any Play call. Play shows a single hit. PlayDamageBundle sums several hits into one
 * growing total, and PlayRecover shows a recovery value. Both of these set m_bRecoverDisp, which
 * pins the number to a stored character position and keeps Update from hiding it until EndRecover.
 * SetDamage splits the value and drives the digit objects, while Play_ places and scales the root.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// ダメージ表示.
/// </summary>
public class GameCockpitDamage : GameCockpitBase {
	// 桁確認用クラス.
	/// <summary>
	/// ダメージ表示.
	/// </summary>
	public class DigitColorObject : MonoBehaviour
	{
		/// <summary>
		/// Attached to the first digit sprite. Entry 0 of the list is that sprite's own widget, and
		/// later entries are clones made by SetActiveCount. Clones stay in the list and are only
		/// hidden when fewer digits are needed.
		/// </summary>
		private List<UIWidget> colorRefObjects_ = new List<UIWidget>();
		private int activeCount_ = 1;
		/// <summary>
		/// Both accessors call Setup first, so the own widget is in the list before any index is
		/// read.
		/// </summary>
		public UIWidget widgetSelf { get { Setup(); return colorRefObjects_[0]; } }
		public UIWidget this[int index] { get { Setup(); return colorRefObjects_[index]; } }

		public int GetActiveCount() {
			return activeCount_;
		}

		public void Setup()
		{
			// The own widget is added only while the list is empty, and the list never shrinks, so
			// this happens once and makes the active count 1.
			if (colorRefObjects_.Count < 1) {
				colorRefObjects_.Add(GetComponent<UIWidget>());
				activeCount_ = (int)colorRefObjects_.Count;
			}
		}

		public void SetActiveCount(int activeCount)
		{
			// Hides the currently active widgets first. It then clones more if the new count is
			// larger, and finally shows the first activeCount widgets. A count of 0 leaves every
			// widget hidden, the original included.
			if (activeCount_ == activeCount) {
				return;
			}
			{
				Setup();
				for (int i = 0; i < activeCount_; i++) {
					colorRefObjects_[i].gameObject.SetActive(false);
				}

				activeCount_ = activeCount;

				if (colorRefObjects_.Count < activeCount_) {
					GameObject digitObj = widgetSelf.gameObject;

					for (int i = colorRefObjects_.Count; i < activeCount_; i++) {
						GameObject digitObjClone = Utility.cloneGameObject(digitObj, digitObj.name + "_c", false);
						// Each clone is moved DIGIT_WIDTH further left per index (index 2 moves 46
						// units), so later digits extend to the left.
						digitObjClone.transform.localPosition += new Vector3((float)(GameCockpitDamage.DIGIT_WIDTH * -i), 0.0f, 0.0f);
						// Only the original's LateUpdate should copy colors, so the clone's copy
						// of this component is disabled.
						digitObjClone.GetComponent<GameCockpitDamage.DigitColorObject>().enabled = false; // clone not update
						colorRefObjects_.Add(digitObjClone.GetComponent<UIWidget>());
					}
				}

				for (int i = 0; i < activeCount_; i++) {
					colorRefObjects_[i].gameObject.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Copies color and depth from the original widget to every active widget each frame, so a
		/// color animated on the original also shows on the clones.
		/// </summary>
		void LateUpdate()
		{
			// 色同期
			if (activeCount_ <= 0) return;
			Color c = widgetSelf.color;
			int depth = widgetSelf.depth;
			for (int i = 0; i < activeCount_; i++) {
				colorRefObjects_[i].color = c;
				colorRefObjects_[i].depth = depth;
			}
		}
	}

	/// <summary>
	/// Values are indices into objName and m_objList.
	/// </summary>
	public enum ObjType
	{
		NONE	= -1,
		DIGIT_1,						// ダメージ桁.
		DIGIT_EM,						// 回復桁.
		DIGIT_WT_1,						// ダメージ桁 ブラー.
		DIGIT_EMWT,						// 回復桁 ブラー.
	};

	// オブジェクト名.
	private static readonly string[] objName = {
		// ダメージ.
		"damage/damage-1",			//	DIGIT_1
		"damage/damage-em",			//	DIGIT_EM
		// ブラー物.
		"damage/damage-1_wt",		//	DIGIT_WT_1
		"damage/damage-em_wt",		//	DIGIT_EMWT
	};
	/// <summary>
	/// Duration and force passed to SetQuake for hits that are not recoveries.
	/// </summary>
	private const float DAMAGE_QUAKE_TIME = 0.3f;
	private const float DAMAGE_QUAKE_FORCE = 10.0f;
	/// <summary>
	/// DIGIT_WIDTH is also used by DigitColorObject to space clones and by Play_ to shift a bundled
	/// number.
	/// </summary>
	private const int MAX_DIGIT = 8;
	private const float DIGIT_WIDTH = 23;

	protected int						m_damage;						// ダメージ値.
	protected DamageType				m_damageType;					// 耐性マーク.
	protected bool						m_bRecover;						// 回復フラグ.
	protected Vector3					m_baseScale;					// スケールベース.

	private WidgetDepth[] m_widgets;

	private Vector3						m_dispPos;						// 表示位置.
	private Vector3						m_charaPos;						// 画面上表示位置.
	private GameObject[]				m_objList;						// オブジェクトリスト.
	/// <summary>
	/// True while a bundled damage or recovery display is open. Play_ then anchors to m_charaPos,
	/// and Update does not hide the object.
	/// </summary>
	private bool						m_bRecoverDisp;
	private int m_digitNum = 1;

	private bool m_bCockpit;

	GameCockpitDamage.DigitColorObject digit1ColorObject;
	GameCockpitDamage.DigitColorObject digitWt1ColorObject;

	private GameCharaManager m_charaManager;
	private GameCockpitManager m_cockpitManager;

	/// <summary>
	/// オブジェクトを渡す.
	/// </summary>
	/// <param name="obj">オブジェクト.</param>
	public GameCockpitDamage(GameObject obj) {
		m_object = obj;
		m_damage = 0;
		// The base scale is multiplied by GetScaleRate at each placement, so it is read here
		// before any Play changes the scale.
		m_baseScale = m_object.transform.localScale;
		m_bRecoverDisp = false;
		m_bCockpit = false;
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	public override void Init() {
		if (!m_object) return;
		// オブジェクト取得.
		m_objList = new GameObject[objName.Length];
		// An entry can be null if its child is missing, which is why the DIGIT_EM and DIGIT_EMWT
		// uses below check for null.
		for (int i = 0; i < objName.Length; ++i) m_objList[i] = Utility.findChildObjectPath(m_object, objName[i]);
		// Passing true includes inactive widgets, so SetDepth also reaches widgets that are hidden
		// now.
		UIWidget[] uiWidgets = m_object.GetComponentsInChildren<UIWidget>(true);
		m_widgets = new WidgetDepth[uiWidgets.Length];
		for (int i = 0; i < uiWidgets.Length; ++i) {
			m_widgets[i] = new WidgetDepth();
			m_widgets[i].widget = uiWidgets[i];
		}
		GameObject animationObject = Utility.findChildObjectPath(m_object, "damage");
		if (animationObject) {
			m_animation = animationObject.GetComponent<Animation>();
		}
		m_charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;

		digit1ColorObject = m_objList[(int)ObjType.DIGIT_1].AddComponent<GameCockpitDamage.DigitColorObject>();
		digitWt1ColorObject = m_objList[(int)ObjType.DIGIT_WT_1].AddComponent<GameCockpitDamage.DigitColorObject>();

		m_object.SetActive(false);
	}

	public void Play(GlobalWork.PartyCharaID playerId, GlobalWork.PartySideType partyType, int damage, DamageType type, Vector3 pos, bool bCockpit = false) {
		m_playerId = playerId;
		m_partyType = partyType;
		m_damage = damage;
		m_damageType = type;
		m_dispPos = pos;
		m_bRecover = false;
		m_bCockpit = bCockpit;

		// A plain Play closes any bundle display, so Play_ places the number from the character's
		// current position.
		m_bRecoverDisp = false;
		switch(m_damageType)
		{
		case DamageType.RECOVER_WEAK:
		case DamageType.RECOVER_NORMAL:
		case DamageType.RECOVER_STRONG:
			m_bRecover = true;
			break;
		}
		Play_();
		if (m_animation) m_animation.Stop();
		if (!m_bRecover)
		{
			// ダメージ.
			if (m_animation)
			{
				if (m_damageType == DamageType.DAMAGE_STRONG)
				{
					m_animation.Play("ui_25_damage-l");
				}
				else
				{
					m_animation.Play("ui_25_damage");
				}
			}
		}
		else
		{
			// 回復.
			if (m_animation) m_animation.Play("ui_25_recover");
		}
		// オブジェクトリスト記録.
		GameCharaStatus.ParamData param = m_charaManager.GetCharaParam(m_partyType, m_playerId);
		// Damage to a dead character is drawn orange (255, 100, 0), and recovery is drawn white.
		Color digitColor = Color.white;
		if (!m_bRecover && param.dead) {
			digitColor = new Color32(255, 100, 0, 255);
		}
		SetDamage(m_damage, digitColor);
		// The extra DIGIT_EM object appears only for strong hits, tinted the same as the digits.
		if (m_damageType == DamageType.DAMAGE_STRONG )
		{
			if (m_objList[(int)ObjType.DIGIT_EM] != null) {
				Utility.setColorGameObject(m_objList[(int)ObjType.DIGIT_EM], digitColor);
				m_objList[(int)ObjType.DIGIT_EM].SetActive(true);
			}
			if (m_objList[(int)ObjType.DIGIT_EMWT] != null) {
				m_objList[(int)ObjType.DIGIT_EMWT].SetActive(true);
			}
		}
		else
		{
			if (m_objList[(int)ObjType.DIGIT_EM] != null) {
				m_objList[(int)ObjType.DIGIT_EM].SetActive(false);
			}
			if (m_objList[(int)ObjType.DIGIT_EMWT] != null) {
				m_objList[(int)ObjType.DIGIT_EMWT].SetActive(false);
			}
		}

		// 揺れ.
		SetQuakeObject(m_object);
		// The root is registered as the quake target on every call, but shaking starts only for
		// damage.
		if (!m_bRecover) {
			SetQuake(DAMAGE_QUAKE_TIME, DAMAGE_QUAKE_FORCE);
		}
	}

	/// <summary>
	/// Normal placement uses the character's current UI point (or its cockpit slot when
	/// m_bCockpit), plus m_dispPos and the scroll offset. During a bundle, the character point is
	/// read only when first is true and then reused, and x moves left by half a scaled digit width
	/// per unused slot. With 3 digits, base x scale 1 and a player at rate 0.44: (8 - 3) * 23 / 2 *
	/// 0.44 = 25.3 units left.
	/// </summary>
	private void Play_(bool first = true) {
		m_object.SetActive(true);
		if (!m_bRecoverDisp) {
			Vector3 pos;
			if (!m_bCockpit) {
				pos = m_charaManager.GetCharaNowPosVector3(m_partyType, m_playerId, true);
				pos = m_cockpitManager.CharaGlobalToUIPoint(pos);
			} else {
				pos = m_cockpitManager.GetCockpitCharaPos(m_playerId);
			}
			m_pos = pos + m_dispPos + m_cockpitManager.GetScrollOffset();
			m_pos.z = 0.0f;
			m_object.transform.localPosition = m_pos;
			m_object.transform.localScale = m_baseScale * GetScaleRate();
		} else {
			if (first) {
				Vector3 pos = m_charaManager.GetCharaNowPosVector3(m_partyType, m_playerId, true);
				pos = m_cockpitManager.CharaGlobalToUIPoint(pos);
				m_charaPos = pos;
			}
			m_pos = m_charaPos + m_dispPos + m_cockpitManager.GetScrollOffset();
			m_pos.z = 0.0f;
			m_pos.x -= (MAX_DIGIT - m_digitNum) * DIGIT_WIDTH / 2 * m_baseScale.x * GetScaleRate();
			m_object.transform.localPosition = m_pos;
			m_object.transform.localScale = m_baseScale * GetScaleRate();
		}
	}

	public void PlayDamageBundle(GlobalWork.PartySideType partyType, GlobalWork.PartyCharaID playerId, int damage, DamageType type) {
		m_playerId = playerId;
		m_partyType = partyType;
		m_damageType = DamageType.DAMAGE_NORMAL;
		m_dispPos = new Vector3(0.0f, 50.0f, 0.0f);
		m_bRecover = false;
		m_bCockpit = false;
		// The first call after a plain Play or EndRecover restarts the total at zero, and later
		// calls add to it: hits of 120 and 35 show 155.
		bool first = !m_bRecoverDisp;
		m_bRecoverDisp = true;
		if (first) {
			m_damage = 0;
		}
		m_damage += damage;

		m_object.SetActive(true);

		Color digitColor = Color.white;
		SetDamage(m_damage, digitColor);

		if (m_objList[(int)ObjType.DIGIT_EM] != null) {
			m_objList[(int)ObjType.DIGIT_EM].SetActive(false);
		}
		// Read after SetDamage, so Play_ shifts by the new digit count.
		m_digitNum = digit1ColorObject.GetActiveCount();

		Play_(first);

		// The in clip plays only on the first call, so later hits update the digits without
		// replaying it.
		if (m_animation && first) {
			m_animation.Stop();
			m_animation.Play("ui_25_recover_in");
		}
		SetQuakeObject(m_object);
		if (!m_bRecover) {
			SetQuake(DAMAGE_QUAKE_TIME, DAMAGE_QUAKE_FORCE);
		}
	}

	public void PlayRecover(GlobalWork.PartySideType partyType, GlobalWork.PartyCharaID playerId, int damage) {
		m_playerId = playerId;
		m_partyType = partyType;
		m_damage = damage;
		m_damageType = DamageType.RECOVER_NORMAL;
		m_dispPos = new Vector3(0.0f, 50.0f, 0);
		m_bRecover = true;
		m_bCockpit = false;
		// Unlike PlayDamageBundle, the value replaces the previous one rather than adding to it.
		// Play_ gets first as true, so the character position is re-read on each call.
		bool first = !m_bRecoverDisp;
		m_bRecoverDisp = true;
		m_object.SetActive(true);
		Color digitColor = Color.white;
		SetDamage(m_damage, digitColor);

		if (m_objList[(int)ObjType.DIGIT_EM] != null) {
			m_objList[(int)ObjType.DIGIT_EM].SetActive(false);
		}
		m_digitNum = digit1ColorObject.GetActiveCount();

		// Clearing the quake target keeps the recovery number from shaking.
		SetQuakeObject(null);
		Play_();

		if (m_animation && first) {
			m_animation.Stop();
			m_animation.Play("ui_25_recover_in");
		}
	}

	public void EndRecover() {
		// If a clip is still running, the out clip is queued behind it. Clearing the flag lets
		// Update hide the object once the clips end.
		if (m_animation && m_bRecoverDisp) {
			if (m_animation.isPlaying) {
				m_animation.PlayQueued("ui_25_recover_out");
			} else {
				m_animation.Play("ui_25_recover_out");
			}
		}
		m_bRecoverDisp = false;
	}


	private float GetScaleRate() {
		return GetScaleRate(m_partyType, m_damageType);
	}

	/// <summary>
	/// Scale factor by damage kind and side: recovery 0.6; weak 0.36 for both sides; normal 0.44
	/// for the player and 0.46 otherwise; strong 0.62 and 0.65; miss, guard, immune and any other
	/// kind 1.
	/// </summary>
	public static float GetScaleRate(GlobalWork.PartySideType partyType, DamageType damageType) {
		bool isPlayer = (partyType == GlobalWork.PartySideType.Player);
		switch(damageType)
		{
		case DamageType.RECOVER_WEAK:
		case DamageType.RECOVER_NORMAL:
		case DamageType.RECOVER_STRONG:
			return 0.6f;
		case DamageType.DAMAGE_WEAK:
			return isPlayer? 0.36f : 0.36f;
		case DamageType.DAMAGE_NORMAL:
			return isPlayer? 0.44f : 0.46f;
		case DamageType.DAMAGE_STRONG:
			return isPlayer? 0.62f : 0.65f;
		case DamageType.MISS:
		case DamageType.GUARD:
		case DamageType.IMMUNE:
		default:
			return 1.0f;
		}
	}

	/// <summary>
	/// 数値オブジェクトを取得する.
	/// </summary>
	/// <param name="digitNum">桁.</param>
	private GameObject GetDigitObject(int digitNum, bool wt) {
		// Returns null for a negative index or for one at or above the active count of the chosen
		// set. The blurred set has 0 active unless the hit is strong.
		if (digitNum < 0) {
			return null;
		}
		GameCockpitDamage.DigitColorObject color;
		if (!wt) {
			color = digit1ColorObject;
		} else {
			color = digitWt1ColorObject;
		}
		if (digitNum < color.GetActiveCount()) {
			return color[digitNum].gameObject;
		} else {
			return null;
		}
	}

	/// <summary>
	/// 数値を更新する.
	/// </summary>
	private void ChangeDigit(int digitNum, int num, Color digitColor) {
		GameObject o = GetDigitObject(digitNum, false);
		GameObject oWt = GetDigitObject(digitNum, true);
		// SetDamage passes only indices below the active count, so the plain digit exists here.
		// The blurred one may be null.
		if (num < 0) {
			o.SetActive(false);
			if (oWt != null) {
				oWt.SetActive(false);
			}
		} else {
			o.SetActive(true);
			Utility.setColorGameObject(o, digitColor);
			if(m_bRecover)
				Utility.setSpriteNo(o, "recover-" + num);
			else
				Utility.setSpriteNo(o, "damage-" + num);
			if (oWt != null) {
				// Blurred digits, named with a wt suffix, are shown only for strong hits.
				if (m_damageType == DamageType.DAMAGE_STRONG) {
					oWt.SetActive(true);
					Utility.setSpriteNo(oWt, "damage-" + num + "wt");
				} else {
					oWt.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	public override void Update() {
		UpdateQuake();
		// Hides the root once its clip stops, except while a bundle display is open.
		if (m_object.activeSelf) {
			if (m_animation != null && !m_animation.isPlaying && !m_bRecoverDisp) {
				m_object.SetActive(false);
			}
		}
	}

	/// <summary>
	/// カットイン再生中停止処理.
	/// </summary>
	public override void CutInPause() {
		Utility.setAnimationSpeed(m_animation, 0.0f);
	}

	/// <summary>
	/// カットイン再生中再開処理.
	/// </summary>
	public override void CutInResume() {
		Utility.setAnimationSpeed(m_animation, 1.0f);
	}

	// ダメージが入ったらtrue.
	public bool IsDamage() {
		return !m_bRecover;
	}

	/// <summary>
	/// Every widget gets the same depth, and the method returns 1 whatever the widget count.
	/// </summary>
	public int SetDepth(int depth) {
		foreach (WidgetDepth widget in m_widgets) {
			widget.depth = depth;
		}
		return 1;
	}

	/// <summary>
	/// Re-runs placement with first set to true, so even a bundle re-reads the character position,
	/// and then rebases the quake.
	/// </summary>
	public void RecalculatePosition() {
		if (m_object != null && m_object.activeSelf) {
			Play_();
			RecalculateQuakeObjBasePos();
		}
	}

	private void SetDamage(int damage, Color digitColor) {
		// Splits the value over eight slots and counts entries up to the first negative one. That
		// count sets how many plain digits show; the blurred set gets the same count only for
		// strong hits, and 0 otherwise.
		int[] damageArray = Utility.numberSplit(damage, (uint)MAX_DIGIT);
		int activeCount = 0;
		for (; activeCount < damageArray.Length; ++activeCount) {
			if (damageArray[activeCount] < 0) break;
		}
		digit1ColorObject.SetActiveCount(activeCount);
		if (m_damageType == DamageType.DAMAGE_STRONG) {
			digitWt1ColorObject.SetActiveCount(activeCount);
		} else {
			digitWt1ColorObject.SetActiveCount(0);
		}
		for (int i = 0; i < (int)activeCount; ++i) ChangeDigit(i, damageArray[i], digitColor);
	}
}
