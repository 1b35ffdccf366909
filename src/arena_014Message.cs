/*
 * One message label sits at 0, so MAX, the count, is 1.
 */
using UnityEngine;

public static class arena_014Message
{
	public enum ELabels
	{
		arena_014_Message01 = 0,
		MAX
	}
}
