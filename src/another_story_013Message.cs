/*
 * Declares a static class whose only member is an enum of seventy-nine message labels plus a
 * closing count member; it holds no text and no methods, only the integer identifiers for the
 * labels.
 */
using UnityEngine;
/// <summary>
/// メッセージスクリプト
/// </summary>
static public class another_story_013Message
{
	/// <summary>
	/// Members take implicit consecutive values from zero in declaration order, so Message01 is 0
	/// and Message79 is 78; inserting, removing or reordering a member shifts every later value and
	/// breaks any number already stored.
	/// </summary>
	public enum ELabels
	{
		/// <summary>
		/// Label numbers are one higher than their enum values (Message10 below equals 9), so take
		/// care when turning a label number into an index.
		/// </summary>
		another_story_013_Message01,
		another_story_013_Message02,
		another_story_013_Message03,
		another_story_013_Message04,
		another_story_013_Message05,
		another_story_013_Message06,
		another_story_013_Message07,
		another_story_013_Message08,
		another_story_013_Message09,
		another_story_013_Message10,
		another_story_013_Message11,
		another_story_013_Message12,
		another_story_013_Message13,
		another_story_013_Message14,
		another_story_013_Message15,
		another_story_013_Message16,
		another_story_013_Message17,
		another_story_013_Message18,
		another_story_013_Message19,
		another_story_013_Message20,
		another_story_013_Message21,
		another_story_013_Message22,
		another_story_013_Message23,
		another_story_013_Message24,
		another_story_013_Message25,
		another_story_013_Message26,
		another_story_013_Message27,
		another_story_013_Message28,
		another_story_013_Message29,
		another_story_013_Message30,
		another_story_013_Message31,
		another_story_013_Message32,
		another_story_013_Message33,
		another_story_013_Message34,
		another_story_013_Message35,
		another_story_013_Message36,
		another_story_013_Message37,
		another_story_013_Message38,
		another_story_013_Message39,
		another_story_013_Message40,
		another_story_013_Message41,
		another_story_013_Message42,
		another_story_013_Message43,
		another_story_013_Message44,
		another_story_013_Message45,
		another_story_013_Message46,
		another_story_013_Message47,
		another_story_013_Message48,
		another_story_013_Message49,
		another_story_013_Message50,
		another_story_013_Message51,
		another_story_013_Message52,
		another_story_013_Message53,
		another_story_013_Message54,
		another_story_013_Message55,
		another_story_013_Message56,
		another_story_013_Message57,
		another_story_013_Message58,
		another_story_013_Message59,
		another_story_013_Message60,
		another_story_013_Message61,
		another_story_013_Message62,
		another_story_013_Message63,
		another_story_013_Message64,
		another_story_013_Message65,
		another_story_013_Message66,
		another_story_013_Message67,
		another_story_013_Message68,
		another_story_013_Message69,
		another_story_013_Message70,
		another_story_013_Message71,
		another_story_013_Message72,
		another_story_013_Message73,
		another_story_013_Message74,
		another_story_013_Message75,
		another_story_013_Message76,
		another_story_013_Message77,
		another_story_013_Message78,
		another_story_013_Message79,
		/// <summary>
		/// MAX is not a label: its value, 79, equals the count of labels above, so it can bound
		/// loops over 0 to MAX minus 1 or size arrays; keep it last when adding members.
		/// </summary>
		MAX
	};
}
