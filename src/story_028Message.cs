/// <summary>
/// Holds an enum of sixty-four message labels whose values run from 0 to 63 in declaration order,
/// closed by MAX.
/// </summary>
public static class story_028Message
{
	/// <summary>
	/// No member is given a value, so each label's integer is its position; for example,
	/// story_028_Message33 sits at 32.
	/// </summary>
	public enum ELabels
	{
		/// <summary>
		/// Inserting a new label here, or anywhere above MAX, shifts the value of every member that
		/// follows it.
		/// </summary>
		story_028_Message01,
		story_028_Message02,
		story_028_Message03,
		story_028_Message04,
		story_028_Message05,
		story_028_Message06,
		story_028_Message07,
		story_028_Message08,
		story_028_Message09,
		story_028_Message10,
		story_028_Message11,
		story_028_Message12,
		story_028_Message13,
		story_028_Message14,
		story_028_Message15,
		story_028_Message16,
		story_028_Message17,
		story_028_Message18,
		story_028_Message19,
		story_028_Message20,
		story_028_Message21,
		story_028_Message22,
		story_028_Message23,
		story_028_Message24,
		story_028_Message25,
		story_028_Message26,
		story_028_Message27,
		story_028_Message28,
		story_028_Message29,
		story_028_Message30,
		story_028_Message31,
		story_028_Message32,
		story_028_Message33,
		story_028_Message34,
		story_028_Message35,
		story_028_Message36,
		story_028_Message37,
		story_028_Message38,
		story_028_Message39,
		story_028_Message40,
		story_028_Message41,
		story_028_Message42,
		story_028_Message43,
		story_028_Message44,
		story_028_Message45,
		story_028_Message46,
		story_028_Message47,
		story_028_Message48,
		story_028_Message49,
		story_028_Message50,
		story_028_Message51,
		story_028_Message52,
		story_028_Message53,
		story_028_Message54,
		story_028_Message55,
		story_028_Message56,
		story_028_Message57,
		story_028_Message58,
		story_028_Message59,
		story_028_Message60,
		story_028_Message61,
		story_028_Message62,
		story_028_Message63,
		story_028_Message64,
		/// <summary>
		/// MAX takes the value 64, the label count, one past story_028_Message64 at 63.
		/// </summary>
		MAX,
	};
}
