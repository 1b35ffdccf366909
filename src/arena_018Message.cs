/*
 * A single label at 0 leaves MAX at 1, the label count.
 */
using UnityEngine;

public static class arena_018Message
{
	public enum ELabels
	{
		arena_018_Message01 = 0,
		MAX
	}
}
