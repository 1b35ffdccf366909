/*
 * Labels 01 to 06 take values 0 to 5; MAX is 6.
 */
using UnityEngine;

public static class arena_005Message
{
	public enum ELabels
	{
		arena_005_Message01 = 0,
		arena_005_Message02,
		arena_005_Message03,
		arena_005_Message04,
		arena_005_Message05,
		arena_005_Message06,
		MAX
	}
}
