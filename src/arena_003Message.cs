/*
 * Six message labels run 0 to 5; MAX is 6, their count.
 */
using UnityEngine;

public static class arena_003Message
{
	public enum ELabels
	{
		arena_003_Message01 = 0,
		arena_003_Message02,
		arena_003_Message03,
		arena_003_Message04,
		arena_003_Message05,
		arena_003_Message06,
		MAX
	}
}
