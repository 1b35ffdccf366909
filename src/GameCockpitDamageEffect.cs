/*
 * Places and plays one popup effect (critical, combo, guard or miss) near a character, and hides
 * it when its clip ends. Init fetches the managers, the Animation and all widgets for SetDepth,
 * then hides the object. SetupCharaPositioning must be called before Play. It converts the
 * character's position to a UI point and shifts it so that an x offset within the given range
 * stays inside the limits for this effect type. Play then adds the offset and clamps x again.
 */
using Common;
using UnityEngine;

/// <summary>
/// 演出表示クラス.
/// </summary>
public class GameCockpitDamageEffect : GameCockpitBase {
	/// <summary>
	/// Horizontal limits in UI units for each effect type, read through GetMaxLeftPos and
	/// GetMaxRightPos.
	/// </summary>
	private const float MAX_CRITICAL_RIGHT_POSITION = 240.0f;
	private const float MAX_CRITICAL_LEFT_POSITION = -200.0f;
	private const float MAX_COMBO_RIGHT_POSITION = 240.0f;
	private const float MAX_COMBO_LEFT_POSITION = -250.0f;
	private const float MAX_GUARD_RIGHT_POSITION = 250.0f;
	private const float MAX_GUARD_LEFT_POSITION = -250.0f;
	private const float MAX_MISS_RIGHT_POSITION = 250.0f;
	private const float MAX_MISS_LEFT_POSITION = -250.0f;

	private WidgetDepth[] m_widgets;

	private Vector3						m_dispPos;						// 表示位置.
	private DamageEffectType			m_type;							// 演出タイプ.
	private GameCockpitManager			m_cockpitManager;
	private GameCharaManager			m_charaManager;

	public GameCockpitDamageEffect(GameObject obj, DamageEffectType type) {
		m_object = obj;
		m_type = type;
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	public override void Init() {
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;
		m_charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;

		m_animation = m_object.GetComponent<Animation>();
		UIWidget[] uiWidgets = m_object.GetComponentsInChildren<UIWidget>(true);
		m_widgets = new WidgetDepth[uiWidgets.Length];
		for (int i = 0; i < uiWidgets.Length; ++i) {
			m_widgets[i] = new WidgetDepth();
			m_widgets[i].widget = uiWidgets[i];
		}
		m_object.SetActive(false);
	}

	public void SetupCharaPositioning(GlobalWork.PartyCharaID playerId, GlobalWork.PartySideType partyType, float randXMin, float randXMax) {
		m_playerId = playerId;
		m_partyType = partyType;

		m_pos = m_charaManager.GetCharaNowPosVector3(m_partyType, m_playerId, true);
		// GlobalPos -> Maya Origin端を中心にした位置に変換.
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;
		m_pos = m_cockpitManager.CharaGlobalToUIPoint(m_pos);
		// エフェクトが左端からはみ出さないように、補正をかける.
		float diff = m_pos.x + randXMin - GetMaxLeftPos();
		// For a critical effect with left limit -200, x = -190 and randXMin = -30 give diff = -20,
		// so x moves to -170. The right check runs second, so it wins when the range is wider than
		// the limits allow.
		if (diff < 0.0f) {
			m_pos.x -= diff;
		}
		diff = m_pos.x + randXMax - GetMaxRightPos();
		if (diff > 0.0f) {
			m_pos.x -= diff;
		}
		m_pos.z = 0.0f;
	}

	/// <summary>
	/// 演出再生.
	/// </summary>
	/// <param name="pos">表示位置.</param>
	public void Play(Vector3 pos) {
		// Clamps again because the offset passed in may fall outside the range given to
		// SetupCharaPositioning. For an unlisted type both limits are 0, so x becomes 0.
		m_dispPos = m_pos + pos;

		// 画面外にはみ出さないように補正する
		m_dispPos.x = Mathf.Clamp(
			m_dispPos.x, GetMaxLeftPos(), GetMaxRightPos()
		);

		m_dispPos.z = 0.0f;
		m_object.transform.localPosition = m_dispPos;
		m_object.SetActive(true);

		if (m_animation) {
			m_animation.Stop();
			m_animation.Play();
		}
	}

	private float GetMaxLeftPos() {
		switch (m_type) {
		case DamageEffectType.EFFECT_CRITICAL:
			return MAX_CRITICAL_LEFT_POSITION;
		case DamageEffectType.EFFECT_COMBO:
			return MAX_COMBO_LEFT_POSITION;
		case DamageEffectType.EFFECT_GUARD:
			return MAX_GUARD_LEFT_POSITION;
		case DamageEffectType.EFFECT_MISS:
			return MAX_MISS_LEFT_POSITION;
		// Other effect types get 0 here and in GetMaxRightPos.
		default:
			return 0;
		}
	}

	private float GetMaxRightPos() {
		switch (m_type) {
		case DamageEffectType.EFFECT_CRITICAL:
			return MAX_CRITICAL_RIGHT_POSITION;
		case DamageEffectType.EFFECT_COMBO:
			return MAX_COMBO_RIGHT_POSITION;
		case DamageEffectType.EFFECT_GUARD:
			return MAX_GUARD_RIGHT_POSITION;
		case DamageEffectType.EFFECT_MISS:
			return MAX_MISS_RIGHT_POSITION;
		default:
			return 0;
		}
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	public override void Update() {
		// Hides the object once its clip stops playing.
		if (m_object.activeSelf) {
			if (m_animation != null && !m_animation.isPlaying) {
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

	/// <summary>
	/// Returns the widget count, unlike GameCockpitDamage.SetDepth, which returns 1.
	/// </summary>
	public int SetDepth(int depth) {
		int depthCount = m_widgets.Length;
		foreach (WidgetDepth widget in m_widgets) {
			widget.depth = depth;
		}
		return depthCount;
	}
}
