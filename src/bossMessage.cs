/*
 * BOSS_00000 is implicitly 0 and BOSS_00001 is 1; MAX is 2.
 */
using UnityEngine;

public static class bossMessage
{
	public enum ELabels
	{
		BOSS_00000,
		BOSS_00001,
		MAX
	}
}
