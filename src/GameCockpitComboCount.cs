/*
 * Shows the running combo count on the cockpit panel as up to three digit sprites, each kept as a
 * front and a back copy, plus one rank label (good, great, cool, excellent) picked by thresholds
 * on the count. The constructor finds and hides the child objects and records the base position.
 * Init must run next, because it fetches the Animation that countUp, countReset and SetVisible
 * use. countUp advances the count, redraws the digits and swaps the rank label. countReset starts
 * the out clip, and Update hides the object once that clip ends.
 */
using UnityEngine;

/// <summary>
/// コンボカウント.
/// </summary>
public class GameCockpitComboCount : GameCockpitBase {
	// 桁幅.
	private const float DIGIT_WIDTH = 40f;
	private const float DAMAGE_DIGIT_WIDTH = 26f;
	// コンボタイプ.
	private enum ComboType
	{
		None = -1,
		Good,
		Great,
		Cool,
		Excellent,
		Max
	}
	// コンボタイプ数.
	private const int COMBO_TYPE_GOOD_NUM = 1;
	private const int COMBO_TYPE_GREAT_NUM = 8;
	private const int COMBO_TYPE_COOL_NUM = 14;
	private const int COMBO_TYPE_EXCELLENT_NUM = 20;

	protected int					m_combo;						// コンボ数.
	/// <summary>
	/// Count before the latest countUp.
	/// </summary>
	protected int					m_comboOld;						// 前段コンボ数.
	protected GameObject[]			m_digitObjects;					// 数値.
	protected GameObject[]			m_digitOldObjects;				// 数値.
	/// <summary>
	/// Set by countReset. Cleared by countUp, or by Update once the out clip has stopped.
	/// </summary>
	private bool					m_bReset;						// リセットフラグ.
	private bool					m_bVisibleEnemy;				// 敵砲台可視フラグ.
	private bool					m_bVisible;						// コンボ数表示可否フラグ.
	private GameObject				m_animObject;					// アニメーションオブジェ.
	private int						m_digitNum;						// 桁数.
	// コンボと一緒に表示するオブジェ.
	private GameObject[] m_comboTypeObject;
	/// <summary>
	/// Child names under the panel, in the same order as ComboType.
	/// </summary>
	public static readonly string[] comboTypeObjName = new string[]{ "combo-good", "combo-grt",  "combo-cool", "combo-ext" };
	private ComboType					m_comboType;					// コンボタイプ.
	private ComboType					m_oldComboType;					// 以前のコンボタイプ.

	// オブジェクト名.
	private readonly string			OBJ_NAME = "combo-count";
	private readonly uint			DIGIT_NUM = 3;
	/// <summary>
	/// Clip names switch to the _enemy variants when the constructor was given bVisibleEnemy.
	/// </summary>
	private string slideInAnimName { get { return m_bVisibleEnemy? "ui_25_combo-count_slide-in_enemy" : "ui_25_combo-count_slide-in"; } }
	private string goodInAnimName { get { return m_bVisibleEnemy? "ui_25_combo-good_in_enemy" : "ui_25_combo-good_in"; } }

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="panelObj">パネルオブジェ.</param>
	public GameCockpitComboCount(GameObject panelObj, bool bVisibleEnemy) {
		m_combo = 0;
		m_combo = 0;
		m_bReset = false;
		m_object = Utility.findChildObjectPath(panelObj, OBJ_NAME);
		m_bVisible = false;
		m_bVisibleEnemy = bVisibleEnemy;

		m_animObject = m_object;
		m_digitObjects = new GameObject[DIGIT_NUM];
		m_digitOldObjects = new GameObject[DIGIT_NUM];
		// Digit slots 1 to DIGIT_NUM each have a front (-ft) and a back (-bk) object.
		for (int i = 0; i < DIGIT_NUM; ++i) {
			m_digitObjects[i] = Utility.findChildObjectPath(m_object, "combo-count_count" + (i+1) + "-ft");
			m_digitOldObjects[i] = Utility.findChildObjectPath(m_object, "combo-count_count" + (i+1) + "-bk");
		}
		m_object.SetActive(false);
		// The base position is recorded here, and UpdateNumber offsets from it, so the shift does
		// not pile up across updates.
		m_pos = m_object.transform.localPosition;
		m_comboTypeObject = new GameObject[4];
		for (int i=0; i<m_comboTypeObject.Length; ++i) {
			m_comboTypeObject[i] = Utility.findChildObjectPath(panelObj, comboTypeObjName[i]);
			m_comboTypeObject[i].SetActive(false);
		}
		m_comboType = ComboType.None;
		m_oldComboType = ComboType.None;
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	public override void Init() {
		// Init must come before countUp, countReset and SetVisible, which all use m_animation.
		// Calling UpdateNumber here draws the zero count at once.
		m_animation = m_animObject.GetComponent<Animation>();
		UpdateNumber();
	}

	/// <summary>
	/// 数値オブジェクトを取得する.
	/// </summary>
	private GameObject GetDigitObject(int digitNum, bool bNow) {
		if (bNow) return m_digitObjects[digitNum];
		return m_digitOldObjects[digitNum];
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	private void ChangeDigit(int digitNum, int num, bool nNow) {
		GameObject o = GetDigitObject(digitNum, nNow);
		// A negative digit marks an unused slot and hides it. Otherwise the sprite is swapped and
		// the digit's own clip is restarted from the beginning.
		if (num < 0) {
			o.SetActive(false);
		} else {
			o.SetActive(true);
			Utility.setSpriteNo(o, "combo-" + num);
			Animation a = o.animation;
			if (a != null) {
				a.Stop();
				a.Play();
			}
		}
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	public override void Update() {
		// The object is hidden only after the out clip finishes. A countUp in between clears the
		// flag, which cancels the hide.
		if (m_bReset && !m_animation.IsPlaying("ui_25_combo-count_out")) {
			m_bReset = false;
			m_object.SetActive(false);
		}
	}

	/// <summary>
	/// 数値を更新する.
	/// </summary>
	public void UpdateNumber() {
		int[] comboArray = Utility.numberSplit(m_combo, DIGIT_NUM);
		// m_digitNum ends as one more than the highest slot holding a digit, and is at least 1.
		// The object then moves right by half a digit width per extra digit: three used slots give
		// 40 / 2 * 2 = 40 units right of m_pos.
		m_digitNum = 1;
		for (int i=0; i<comboArray.Length; ++i) {
			if (comboArray[i] >= 0) m_digitNum = i+1;
			ChangeDigit(i, comboArray[i], true);
			ChangeDigit(i, comboArray[i], false);
		}
		Vector3 pos = m_pos;
		pos.x += DIGIT_WIDTH / 2 * (m_digitNum-1);
		m_object.transform.localPosition = pos;
	}

	/// <summary>
	/// コンボ数を増加する.
	/// </summary>
	/// <param name="bVisible">表示可否.</param>
	public void countUp(bool bVisible) {
		m_bReset = false;
		m_comboOld = m_combo;
		m_combo ++;
		UpdateNumber();
		m_bVisible = bVisible;
		m_object.SetActive(m_bVisible);
		// The first hit of a chain plays the slide-in. Later hits play the pop-in only once the
		// slide-in has finished, so it is not cut short.
		if (m_combo == 1) {
			// 初期のスライドアニメ.
			m_animation.Stop();
			m_animation.Play(slideInAnimName);
		} else if (!m_animation.IsPlaying(slideInAnimName)) {
			m_animation.Stop();
			m_animation.Play("ui_25_combo-count_in");
		}
		// コンボのタイプの表示更新.
		m_oldComboType = m_comboType;
		// When the hit is not shown, the rank is left unchanged, so no label changes.
		if (m_bVisible) {
			if (m_combo >= COMBO_TYPE_EXCELLENT_NUM) m_comboType = ComboType.Excellent;
			else if (m_combo >= COMBO_TYPE_COOL_NUM) m_comboType = ComboType.Cool;
			else if (m_combo >= COMBO_TYPE_GREAT_NUM) m_comboType = ComboType.Great;
			else if (m_combo >= COMBO_TYPE_GOOD_NUM) m_comboType = ComboType.Good;
			else m_comboType = ComboType.None;
		}
		// Only the previous rank's label is hidden here. The new one is shown by
		// ComboObjectAnimIn, which does nothing if the rank is unchanged; going from 9 to 10 keeps
		// Great without restarting its clip.
		if (m_oldComboType != m_comboType) {
			SetComboObjectVisible(m_oldComboType, false);
		}
		ComboObjectAnimIn(m_comboType);
	}

	/// <summary>
	/// コンボタイプに対応するオブジェクトを可視化する.
	/// </summary>
	private void SetComboObjectVisible(ComboType type, bool visible)
	{
		switch(type)
		{
		case ComboType.Good:
		case ComboType.Great:
		case ComboType.Cool:
		case ComboType.Excellent:
			m_comboTypeObject[(int)type].SetActive(visible);
			break;
		}
	}

	/// <summary>
	/// コンボタイプに対応するアニメーションを再生する.
	/// </summary>
	private void ComboObjectAnimIn(ComboType type)
	{
		// Compares against m_oldComboType, so this relies on countUp having stored the previous
		// rank just before calling it.
		if (m_oldComboType == type) return;
		switch(type)
		{
		case ComboType.Good:
			m_comboTypeObject[(int)type].SetActive(true);
			m_comboTypeObject[(int)type].animation.Stop();
			m_comboTypeObject[(int)type].animation.Play(goodInAnimName);
			break;
		case ComboType.Great:
			m_comboTypeObject[(int)type].SetActive(true);
			m_comboTypeObject[(int)type].animation.Stop();
			m_comboTypeObject[(int)type].animation.Play("ui_25_combo-grt_in");
			break;
		case ComboType.Cool:
			m_comboTypeObject[(int)type].SetActive(true);
			m_comboTypeObject[(int)type].animation.Stop();
			m_comboTypeObject[(int)type].animation.Play("ui_25_combo-cool_in");
			break;
		case ComboType.Excellent:
			m_comboTypeObject[(int)type].SetActive(true);
			m_comboTypeObject[(int)type].animation.Stop();
			m_comboTypeObject[(int)type].animation.Play("ui_25_combo-ext_in");
			break;
		}
	}

	/// <summary>
	/// コンボタイプに対応するアニメーションを再生する.
	/// </summary>
	private void ComboObjectAnimOut(ComboType type)
	{
		// Unlike the in path, this neither activates nor hides the label. None plays nothing.
		switch(type)
		{
		case ComboType.Good:
			m_comboTypeObject[(int)type].animation.Stop();
			m_comboTypeObject[(int)type].animation.Play("ui_25_combo-good_out");
			break;
		case ComboType.Great:
			m_comboTypeObject[(int)type].animation.Stop();
			m_comboTypeObject[(int)type].animation.Play("ui_25_combo-grt_out");
			break;
		case ComboType.Cool:
			m_comboTypeObject[(int)type].animation.Stop();
			m_comboTypeObject[(int)type].animation.Play("ui_25_combo-cool_out");
			break;
		case ComboType.Excellent:
			m_comboTypeObject[(int)type].animation.Stop();
			m_comboTypeObject[(int)type].animation.Play("ui_25_combo-ext_out");
			break;
		}
	}

	/// <summary>
	/// コンボダメージ成立.
	/// </summary>
	public void comboDamage(int comboDamage) {
	}

	/// <summary>
	/// 現在のコンボ数を取得する
	/// </summary>
	/// <returns>現在のコンボ数</returns>
	public int getCount() {
		return m_combo;
	}

	/// <summary>
	/// コンボカウントのリセット.
	/// </summary>
	public void countReset() {
		// m_comboType becomes None, so the next countUp sees a change from None to Good and
		// replays the Good label.
		m_combo = 0;
		m_bReset = true;
		m_animation.Play("ui_25_combo-count_out");
		ComboObjectAnimOut(m_comboType);
		m_comboType = ComboType.None;
	}

	/// <summary>
	/// カットイン再生中停止処理.
	/// </summary>
	public override void CutInPause() {
		// Only the main clip and the front digits get speed 0, and CutInResume sets the same ones
		// back to 1.
		Utility.setAnimationSpeed(m_animation, 0.0f);
		for (int i = 0; i < DIGIT_NUM; ++i) {
			Utility.setAnimationSpeed(m_digitObjects[i].animation, 0.0f);
		}
	}

	/// <summary>
	/// カットイン再生中再開処理.
	/// </summary>
	public override void CutInResume() {
		Utility.setAnimationSpeed(m_animation, 1.0f);
		for (int i = 0; i < DIGIT_NUM; ++i) {
			Utility.setAnimationSpeed(m_digitObjects[i].animation, 1.0f);
		}
	}

	public void SetVisible(bool bVisible) {
		// Stops the default clip from starting by itself when the object is activated. The object
		// and its label show only when both this argument and the visibility from the last countUp
		// are true.
		m_animation.playAutomatically = false;
		m_object.SetActive(m_bVisible && bVisible);
		SetComboObjectVisible(m_comboType, m_bVisible && bVisible);
	}
}
