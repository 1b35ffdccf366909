/*
 * Event01_Message01 is 0, so each label's value is its suffix minus one; MAX is 9.
 */
using UnityEngine;

public static class event01Message
{
	public enum ELabels
	{
		Event01_Message01,
		Event01_Message02,
		Event01_Message03,
		Event01_Message04,
		Event01_Message05,
		Event01_Message06,
		Event01_Message07,
		Event01_Message08,
		Event01_Message09,
		MAX
	}
}
