/*
 * Defines a fixed set of 70 message labels for one story section as an enum inside a static class,
 * with a final MAX entry whose value equals the label count.
 */
using UnityEngine;

/// <summary>
/// Being static, the class holds no state and cannot be instantiated; code refers to the enum as
/// another_story_206Message.ELabels.
/// </summary>
public static class another_story_206Message{
	/// <summary>
	/// No entry has an explicit value, so each label's integer is its position: Message01 is 0 and
	/// Message70 is 69, one less than the number in its name. Inserting or reordering entries
	/// shifts every later value, MAX included.
	/// </summary>
	public enum ELabels
	{
		another_story_206_Message01,
		another_story_206_Message02,
		another_story_206_Message03,
		another_story_206_Message04,
		another_story_206_Message05,
		another_story_206_Message06,
		another_story_206_Message07,
		another_story_206_Message08,
		another_story_206_Message09,
		another_story_206_Message10,
		another_story_206_Message11,
		another_story_206_Message12,
		another_story_206_Message13,
		another_story_206_Message14,
		another_story_206_Message15,
		another_story_206_Message16,
		another_story_206_Message17,
		another_story_206_Message18,
		another_story_206_Message19,
		another_story_206_Message20,
		another_story_206_Message21,
		another_story_206_Message22,
		another_story_206_Message23,
		another_story_206_Message24,
		another_story_206_Message25,
		another_story_206_Message26,
		another_story_206_Message27,
		another_story_206_Message28,
		another_story_206_Message29,
		another_story_206_Message30,
		another_story_206_Message31,
		another_story_206_Message32,
		another_story_206_Message33,
		another_story_206_Message34,
		another_story_206_Message35,
		another_story_206_Message36,
		another_story_206_Message37,
		another_story_206_Message38,
		another_story_206_Message39,
		another_story_206_Message40,
		another_story_206_Message41,
		another_story_206_Message42,
		another_story_206_Message43,
		another_story_206_Message44,
		another_story_206_Message45,
		another_story_206_Message46,
		another_story_206_Message47,
		another_story_206_Message48,
		another_story_206_Message49,
		another_story_206_Message50,
		another_story_206_Message51,
		another_story_206_Message52,
		another_story_206_Message53,
		another_story_206_Message54,
		another_story_206_Message55,
		another_story_206_Message56,
		another_story_206_Message57,
		another_story_206_Message58,
		another_story_206_Message59,
		another_story_206_Message60,
		another_story_206_Message61,
		another_story_206_Message62,
		another_story_206_Message63,
		another_story_206_Message64,
		another_story_206_Message65,
		another_story_206_Message66,
		another_story_206_Message67,
		another_story_206_Message68,
		another_story_206_Message69,
		another_story_206_Message70,
		/// <summary>
		/// MAX is 70, one past the last label, so it can serve as a count or an exclusive upper
		/// bound; it names no message itself.
		/// </summary>
		MAX,
	}
}
