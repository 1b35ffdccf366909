/*
 * Hands out screen positions for successive damage groups. Each new damage value picks a random
 * origin and a random upward step of length 25, and repeated calls with the same value walk
 * further along that step. Reset and GetNextPos share m_prevDamage and m_groupNum, so the chain
 * restarts only when the damage passed in changes.
 */
using UnityEngine;

public class GameCockpitDamageGroupPos {
	/// <summary>
	/// ダメージのPOS変数.
	/// </summary>
	private const float DAMAGE_POS_LEFT = -50.0f;
	private const float DAMAGE_POS_RIGHT = 50.0f;
	private const float DAMAGE_POS_TOP = 100.0f;
	private const float DAMAGE_POS_BOTTOM = 0.0f;

	/// <summary>
	/// グループ毎の追加座標.
	/// </summary>
	private const float GROUP_ADD_POS = 25.0f;

	/// <summary>
	/// グループ番号.
	/// </summary>
	private int m_groupNum;

	/// <summary>
	/// グループの左上POS.
	/// </summary>
	private Vector3	m_pos;

	/// <summary>
	/// グループが増減するPOS.
	/// </summary>
	private Vector3	m_addPos;

	/// <summary>
	/// Damageの前の値を記憶.
	/// </summary>
	private int m_prevDamage;

	//-------------------------------------------------------
	// コンストラクタ.
	//-------------------------------------------------------
	public GameCockpitDamageGroupPos() {
		Reset();
	}

	//-------------------------------------------------------
	// リセット.
	//-------------------------------------------------------
	public void Reset() {
		m_groupNum = 0;
		m_pos = new Vector3( Random.Range( DAMAGE_POS_LEFT, DAMAGE_POS_RIGHT ),
							 Random.Range( DAMAGE_POS_BOTTOM, DAMAGE_POS_TOP ),
							 0.0f );
		// Between 45 and 135 degrees the sine is at least about 0.707, so each step moves up by
		// about 17.7 to 25 while x shifts by at most about 17.7 either way.
		float	radian = Random.Range( 45.0f*Mathf.Deg2Rad, 135.0f*Mathf.Deg2Rad );
		m_addPos.x = Mathf.Cos( radian )*GROUP_ADD_POS;
		m_addPos.y = Mathf.Sin( radian )*GROUP_ADD_POS;
		m_addPos.z = 0.0f;

		// -1 marks that no damage has been seen yet, so the next GetNextPos call with any other
		// value resets again.
		m_prevDamage = -1;
	}

	//-------------------------------------------------------
	// 次の座標.
	//-------------------------------------------------------
	public Vector3 GetNextPos( int damage, float scale=1.0f ) {
		if ( m_prevDamage != damage ) {
			Reset();
		}
		m_prevDamage = damage;

		// Example: on the third call for the same damage m_groupNum is 2, so with scale 1 the
		// result is m_pos plus a distance of 50 along the step direction.
		Vector3	pos = m_pos + m_addPos*m_groupNum*scale;
		m_groupNum++;
		return pos;
	}
}
