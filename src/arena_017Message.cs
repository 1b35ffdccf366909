/*
 * One message label sits at 0, so MAX, the count, is 1.
 */
using UnityEngine;

public static class arena_017Message
{
	public enum ELabels
	{
		arena_017_Message01 = 0,
		MAX
	}
}
