/*
 * A single label at 0 leaves MAX at 1, the label count.
 */
using UnityEngine;

public static class arena_004Message
{
	public enum ELabels
	{
		arena_004_Message01 = 0,
		MAX
	}
}
