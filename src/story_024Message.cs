/// <summary>
/// Provides an enum of sixty-eight message labels; each takes the next int after the one before it,
/// starting at zero, and MAX closes the list.
/// </summary>
public static class story_024Message
{
	/// <summary>
	/// The enum has no Flags attribute and no explicit values, so its members are plain sequential
	/// indices, not bit masks.
	/// </summary>
	public enum ELabels
	{
		/// <summary>
		/// This first label holds 0, and story_024_Message68, the last, holds 67.
		/// </summary>
		story_024_Message01,
		story_024_Message02,
		story_024_Message03,
		story_024_Message04,
		story_024_Message05,
		story_024_Message06,
		story_024_Message07,
		story_024_Message08,
		story_024_Message09,
		story_024_Message10,
		story_024_Message11,
		story_024_Message12,
		story_024_Message13,
		story_024_Message14,
		story_024_Message15,
		story_024_Message16,
		story_024_Message17,
		story_024_Message18,
		story_024_Message19,
		story_024_Message20,
		story_024_Message21,
		story_024_Message22,
		story_024_Message23,
		story_024_Message24,
		story_024_Message25,
		story_024_Message26,
		story_024_Message27,
		story_024_Message28,
		story_024_Message29,
		story_024_Message30,
		story_024_Message31,
		story_024_Message32,
		story_024_Message33,
		story_024_Message34,
		story_024_Message35,
		story_024_Message36,
		story_024_Message37,
		story_024_Message38,
		story_024_Message39,
		story_024_Message40,
		story_024_Message41,
		story_024_Message42,
		story_024_Message43,
		story_024_Message44,
		story_024_Message45,
		story_024_Message46,
		story_024_Message47,
		story_024_Message48,
		story_024_Message49,
		story_024_Message50,
		story_024_Message51,
		story_024_Message52,
		story_024_Message53,
		story_024_Message54,
		story_024_Message55,
		story_024_Message56,
		story_024_Message57,
		story_024_Message58,
		story_024_Message59,
		story_024_Message60,
		story_024_Message61,
		story_024_Message62,
		story_024_Message63,
		story_024_Message64,
		story_024_Message65,
		story_024_Message66,
		story_024_Message67,
		story_024_Message68,
		/// <summary>
		/// MAX evaluates to 68, so it equals the number of labels and is one more than the highest
		/// label value.
		/// </summary>
		MAX,
	};
}
