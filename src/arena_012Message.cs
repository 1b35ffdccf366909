/*
 * A single label at 0 leaves MAX at 1, the label count.
 */
using UnityEngine;

public static class arena_012Message
{
	public enum ELabels
	{
		arena_012_Message01 = 0,
		MAX
	}
}
