/*
 * One label at 0; MAX, equal to the count, is 1.
 */
using UnityEngine;

public static class arena_013Message
{
	public enum ELabels
	{
		arena_013_Message01 = 0,
		MAX
	}
}
