/*
 * Turns touches on a row of character colliders into character selections. A touch that starts on
 * a listed collider selects that index. While the finger stays down, its position inside the row's
 * vertical band is split into five equal columns. Moving into a new column selects it as a slide.
 * Each selection goes to PushCockpitChara on the game screen. Releasing the touch, or reaching
 * game over, clears the state. Init needs at least one non-null collider, because the first one is
 * the geometry reference for the whole row.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Game;

public class GameCockpitCharaSlideInput : GameObj
{
	private InputManager m_inputManager;
	private GameBattleCockpitManager m_cockpitManager;

	private Transform m_colliderTransform;
	private Transform m_panelTransform;
	private List<BoxCollider> colliderList_;
	private BoxCollider firstCollider_;

	/// <summary>
	/// m_touchIndex is the selected index, or -1 when no touch is tracked. m_oldIndex is the column
	/// found in the previous frame, or -1.
	/// </summary>
	private int m_oldIndex = -1;
	private int m_touchIndex = -1;

	private int CHARA_COUNT = 5;
	private Vector2 m_scale;
	private Vector2 m_offset;

	public GameCockpitCharaSlideInput(List<BoxCollider> colliderList)
	{
		colliderList_ = colliderList;
		foreach (BoxCollider collider in colliderList_)
		{
			if (collider != null)
			{
				// The first non-null collider gives the row's height and position for every
				// column.
				firstCollider_ = collider;
				break;
			}
		}
	}

	public bool IsColliderEnable(int charaIndex)
	{
		// An index is enabled only if it is in range, refers to a live collider, and that collider
		// is enabled.
		if (charaIndex < 0 || charaIndex >= colliderList_.Count) {
			return false;
		}
		if (!colliderList_[charaIndex]) {
			return false;
		}
		if (!colliderList_[charaIndex].enabled) {
			return false;
		}
		return true;
	}

	public override void Init()
	{
		m_colliderTransform		= firstCollider_.transform;
		m_inputManager			= SystemManager.getInputManager();
		m_cockpitManager		= Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameBattleCockpitManager;
		m_panelTransform		= NGUITools.FindInParents<UIPanel>(firstCollider_.gameObject).transform;
		float screen_width		= Screen.width;
		float screen_height		= Screen.height;
		float config_width		= SystemManager.getScreenWidth();
		float config_height		= SystemManager.getScreenHeight();
		float rate_width		= screen_width / config_width;
		float rate_height		= screen_height / config_height;

		// The longer screen axis is stretched to keep the aspect ratio, and the offset centres the
		// result. For example, a 1920x1080 screen with a 960x720 configured size gives rates 2 and
		// 1.5. That makes scale.x 1.333 and scale.y 1, and offset.x = -(1.333*960-960)/2 = -160.
		if (rate_width > rate_height) {
			m_scale.x 			= rate_width/rate_height;
			m_scale.y			= 1.0f;
		} else {
			m_scale.x 			= 1.0f;
			m_scale.y			= rate_height/rate_width;
		}
		m_offset.x				= -(m_scale.x*SystemManager.getScreenWidth()-SystemManager.getScreenWidth())*0.5f;
		m_offset.y				= -(m_scale.y*SystemManager.getScreenHeight()-SystemManager.getScreenHeight())*0.5f;

	}

	public override void Update()
	{
		if (Game.Utility.s_gameScreen.IsGameOver())
		{
			m_touchIndex = m_oldIndex = -1;
			return;
		}

		// タッチ開始
		if (m_inputManager.isTouchDelta())
		{
			if (m_touchIndex >= 0)
			{
				int index = GetTouchIndex();
				// Nothing is pushed while the finger is outside the band or still in the current
				// column.
				if (index >= 0 && m_touchIndex != index) {
					m_touchIndex = index;
					PushChara(m_touchIndex, (m_oldIndex >= 0));
					m_cockpitManager.PlayTapEffect2((GlobalWork.PartyCharaID)m_oldIndex);
				}
				// This is set even when the finger is outside the band (-1). If it comes back, the
				// next push is therefore not a slide.
				m_oldIndex = index;
			}
			else if (m_inputManager.isTouchStart() && UICamera.lastHit.collider != null)
			{
				GameObject obj = UICamera.lastHit.collider.gameObject;
				for (int i = 0; i < colliderList_.Count; ++i)
				{
					// A hit on a collider in the list starts the touch; any list entry that is
					// null is skipped.
					if (colliderList_[i] != null && obj == colliderList_[i].gameObject) {
						m_oldIndex = m_touchIndex = i;
						PushChara(m_touchIndex, false);
					}
				}
			}
		}
		else
		{
			if (m_touchIndex >= 0)
			{
				// Releasing the touch ends tracking, so the next selection needs a fresh touch on
				// a collider.
				m_touchIndex = -1;
			}
			m_oldIndex = -1;
		}
	}

	private int GetTouchIndex()
	{
		float scale								= m_panelTransform.lossyScale.y;
		// Converts the reference collider's world y into panel units measured down from the top of
		// the screen. The band is this centre plus or minus half the collider's height.
		float touchY							= -(m_colliderTransform.position.y-m_panelTransform.position.y)/scale + SystemManager.getScreenHeight()*0.5f;
		float charaHeight						= firstCollider_.size.y*scale/m_colliderTransform.lossyScale.y*0.5f;	//キャラのy幅の半分の値
		float top_Y								= touchY - charaHeight;
		float bottom_Y							= touchY + charaHeight;

		Vector2 pos								= Vector2.Scale(m_inputManager.getTouchPositionRate(),m_scale)+m_offset;	//スケーリング和4:3以外の画面で4:3でタッチした場合に隙間がないようにしている
		if (top_Y <= pos.y && pos.y <= bottom_Y) {
			// The width is split into CHARA_COUNT equal columns, with results clamped to 0..4. For
			// example, with width 960, x = 500 gives column 2 and x = -10 is clamped to 0.
			int touch_index					= (int)(pos.x*CHARA_COUNT/SystemManager.getScreenWidth());
			if (touch_index < 0)			touch_index = 0;
			if (touch_index >= CHARA_COUNT)	touch_index = (CHARA_COUNT-1);
			return touch_index;
		}
		return -1;
	}

	private void PushChara(int index, bool slide)
	{
		// A column past the end of the collider list is ignored.
		if (index < 0 || index >= colliderList_.Count) {
			return;
		}
		Game.Utility.s_gameScreen.PushCockpitChara(index, slide);
	}
}
