/*
 * Gathers a run of healing events into one heart icon that grows with each event. AddRecover
 * counts each heal, adds up the points and places the heart above the character healed most
 * recently. ApplyRecover plays the heart's exit animation, creates an effect at that spot and
 * hands the total to the damage display. It then clears the count and total. Init must run before
 * AddRecover, because it looks up the managers and the Animation.
 */
using UnityEngine;
using Common;
using Game;

public class GameCockpitCharaHeart : GameCockpitBase
{
	private const float MIN_SIZE = 0.3f;
	private const float MAX_SIZE = 1.0f;
	private const int MAX_SIZE_CNT = 10;

	private GameCockpitManager m_cockpitManager;
	private GameCharaManager m_charaManager;
	private GameEffectManager m_effectManager;
	private GameCockpitDamage m_cockpitDamage;
	private int m_count;
	private int m_totalPoint;

	public GameCockpitCharaHeart(GameObject obj, GameCockpitDamage damage)
	{
		m_object = obj;
		m_count = 0;
		m_totalPoint = 0;
		m_cockpitDamage = damage;
	}

	public override void Init()
	{
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;
		m_charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
		m_effectManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Effect) as GameEffectManager;
		m_animation = m_object.GetComponent<Animation>();
		m_object.SetActive(false);
	}

	/// <summary>
	/// Mathf.Lerp clamps its fraction to 0..1, so the scale goes from 0.3 at count 0 to 1.0 at
	/// count 10 and above. For example, count 5 gives 0.65.
	/// </summary>
	public float CalcSize(int count)
	{
		return Mathf.Lerp(MIN_SIZE, MAX_SIZE, (float)count / (float)MAX_SIZE_CNT);
	}

	public void AddRecover(GlobalWork.PartySideType partyType, GlobalWork.PartyCharaID charaId, int point)
	{
		// Side and character are overwritten on every call, so the final report names the last
		// healed character with the total from all heals.
		m_partyType = partyType;
		m_playerId = charaId;
		// The entry animation plays only on the first heal of a run; later heals just move and
		// resize the heart.
		if (m_count == 0)
		{
			m_object.SetActive(true);
			m_animation.Play("ui_27_heart_in");
		}
		Vector3 charaPos = m_charaManager.GetCharaNowPosVector3(m_partyType, m_playerId, true);
		charaPos = m_cockpitManager.CharaGlobalToUIPoint(charaPos);
		m_pos = charaPos;
		// The heart sits 75 UI units above the character's mapped position, with z flattened to 0.
		m_pos.y += 75.0f;
		m_pos.z = 0.0f;
		m_object.transform.localPosition = m_pos;
		m_count += 1;
		m_totalPoint += point;
		float size = CalcSize(m_count);
		m_object.transform.localScale = new Vector3(size, size);
	}

	public void ApplyRecover()
	{
		// With nothing gathered, no animation or effect plays, but the counters are still cleared
		// and EndRecover is still called.
		if (m_count != 0)
		{
			m_animation.Play("ui_27_heart_out");
			Vector3 pos = m_pos;

			Vector3 rot = Vector3.zero;
			m_effectManager.CreateEffect(GlobalWork.GetEffectNo(GlobalWork.CommonEffect._00030), pos, rot, GameEffectManager.ParentType.Cockpit);
			m_cockpitDamage.PlayRecover(m_partyType, m_playerId, m_totalPoint);
		}
		m_count = 0;
		m_totalPoint = 0;
		m_cockpitDamage.EndRecover();
	}
}
