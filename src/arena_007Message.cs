/*
 * Seven labels take values 0 to 6, each its suffix minus one; MAX is 7.
 */
using UnityEngine;

public static class arena_007Message
{
	public enum ELabels
	{
		arena_007_Message01 = 0,
		arena_007_Message02,
		arena_007_Message03,
		arena_007_Message04,
		arena_007_Message05,
		arena_007_Message06,
		arena_007_Message07,
		MAX
	}
}
