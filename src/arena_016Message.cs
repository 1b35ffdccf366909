/*
 * One label at 0; MAX, equal to the count, is 1.
 */
using UnityEngine;

public static class arena_016Message
{
	public enum ELabels
	{
		arena_016_Message01 = 0,
		MAX
	}
}
