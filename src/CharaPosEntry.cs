/*
 * Plain data holder pairing a character's standing point with separate horizontal and vertical
 * radii; the constructor stores the three values as given, with no check on sign or size.
 */
using UnityEngine;

//------------------------------------------------------------------------------
/// <remarks>
/// キャラの立ち位置情報
/// 立ち位置の座標と、タッチ判定に使うキャラの大きさ（半径）
/// </remarks>
//------------------------------------------------------------------------------
public class CharaPosEntry
{
	public Vector3	pos;		///< 立ち位置
	public float	radiusX;	///< 横の半径
	public float	radiusY;	///< 縦の半径

	public CharaPosEntry( Vector3 pos, float radiusX, float radiusY )
	{
		this.pos		= pos;
		this.radiusX	= radiusX;
		this.radiusY	= radiusY;
	}
}
