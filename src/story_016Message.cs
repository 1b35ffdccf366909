/// <summary>
/// Holds one nested enum of fifty-nine message labels with no explicit values, so each label gets a
/// consecutive integer in the order it is declared.
/// </summary>
public static class story_016Message
{
	/// <summary>
	/// Values start at zero, so story_016_Message01 is 0 and story_016_Message59 is 58; inserting
	/// or reordering a member shifts the value of every member after it.
	/// </summary>
	public enum ELabels
	{
		story_016_Message01,
		story_016_Message02,
		story_016_Message03,
		story_016_Message04,
		story_016_Message05,
		story_016_Message06,
		story_016_Message07,
		story_016_Message08,
		story_016_Message09,
		story_016_Message10,
		story_016_Message11,
		story_016_Message12,
		story_016_Message13,
		story_016_Message14,
		story_016_Message15,
		story_016_Message16,
		story_016_Message17,
		story_016_Message18,
		story_016_Message19,
		story_016_Message20,
		story_016_Message21,
		story_016_Message22,
		story_016_Message23,
		story_016_Message24,
		story_016_Message25,
		story_016_Message26,
		story_016_Message27,
		story_016_Message28,
		story_016_Message29,
		story_016_Message30,
		story_016_Message31,
		story_016_Message32,
		story_016_Message33,
		story_016_Message34,
		story_016_Message35,
		story_016_Message36,
		story_016_Message37,
		story_016_Message38,
		story_016_Message39,
		story_016_Message40,
		story_016_Message41,
		story_016_Message42,
		story_016_Message43,
		story_016_Message44,
		story_016_Message45,
		story_016_Message46,
		story_016_Message47,
		story_016_Message48,
		story_016_Message49,
		story_016_Message50,
		story_016_Message51,
		story_016_Message52,
		story_016_Message53,
		story_016_Message54,
		story_016_Message55,
		story_016_Message56,
		story_016_Message57,
		story_016_Message58,
		story_016_Message59,
		/// <summary>
		/// MAX comes after the last label, so it equals the label count, 59, and can bound an index
		/// check such as index &lt; MAX.
		/// </summary>
		MAX,
	};
}
