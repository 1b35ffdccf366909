/// <summary>
/// Holds an enum of sixty-six message labels with implicit int values, so each label's value is its
/// position counted from zero.
/// </summary>
public static class story_021Message
{
	/// <summary>
	/// No member sets a value, so the compiler gives story_021_Message01 the value 0 and adds one
	/// for each member after it; story_021_Message66 therefore becomes 65.
	/// </summary>
	public enum ELabels
	{
		/// <summary>
		/// Removing or moving this label or any other renumbers every member after it, which
		/// changes any stored integer that relied on the old order.
		/// </summary>
		story_021_Message01,
		story_021_Message02,
		story_021_Message03,
		story_021_Message04,
		story_021_Message05,
		story_021_Message06,
		story_021_Message07,
		story_021_Message08,
		story_021_Message09,
		story_021_Message10,
		story_021_Message11,
		story_021_Message12,
		story_021_Message13,
		story_021_Message14,
		story_021_Message15,
		story_021_Message16,
		story_021_Message17,
		story_021_Message18,
		story_021_Message19,
		story_021_Message20,
		story_021_Message21,
		story_021_Message22,
		story_021_Message23,
		story_021_Message24,
		story_021_Message25,
		story_021_Message26,
		story_021_Message27,
		story_021_Message28,
		story_021_Message29,
		story_021_Message30,
		story_021_Message31,
		story_021_Message32,
		story_021_Message33,
		story_021_Message34,
		story_021_Message35,
		story_021_Message36,
		story_021_Message37,
		story_021_Message38,
		story_021_Message39,
		story_021_Message40,
		story_021_Message41,
		story_021_Message42,
		story_021_Message43,
		story_021_Message44,
		story_021_Message45,
		story_021_Message46,
		story_021_Message47,
		story_021_Message48,
		story_021_Message49,
		story_021_Message50,
		story_021_Message51,
		story_021_Message52,
		story_021_Message53,
		story_021_Message54,
		story_021_Message55,
		story_021_Message56,
		story_021_Message57,
		story_021_Message58,
		story_021_Message59,
		story_021_Message60,
		story_021_Message61,
		story_021_Message62,
		story_021_Message63,
		story_021_Message64,
		story_021_Message65,
		story_021_Message66,
		/// <summary>
		/// MAX ends up at 66, one past the last label.
		/// </summary>
		MAX,
	};
}
