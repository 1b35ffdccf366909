/*
 * Five message labels run 0 to 4; MAX, at 5, counts them.
 */
using UnityEngine;

public static class arena_001Message
{
	public enum ELabels
	{
		arena_001_Message01 = 0,
		arena_001_Message02,
		arena_001_Message03,
		arena_001_Message04,
		arena_001_Message05,
		MAX
	}
}
