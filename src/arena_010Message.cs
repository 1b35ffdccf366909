/*
 * One label at 0; MAX, equal to the count, is 1.
 */
using UnityEngine;

public static class arena_010Message
{
	public enum ELabels
	{
		arena_010_Message01 = 0,
		MAX
	}
}
