/*
 * Divides the frame's deltaTime by timeScale to undo speed-up; at timeScale zero, deltaTime is
 * returned unchanged.
 */
using UnityEngine;

/// <summary>
/// 画面演出用の経過時間. バトルの倍速(Time.timeScale)に左右されない、1フレームの実経過秒を返す.
/// </summary>
public static class Iphys
{
	public static float getDelta()
	{
		if (Time.timeScale > 0.0f)
		{
			return Time.deltaTime / Time.timeScale;
		}
		return Time.deltaTime;
	}
}
