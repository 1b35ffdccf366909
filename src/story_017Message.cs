/// <summary>
/// Declares a static class whose one member is an enum of sixty-three message labels, numbered
/// implicitly from zero in the order they are written.
/// </summary>
public static class story_017Message
{
	/// <summary>
	/// The underlying type defaults to int, and story_017_Message10 maps to 9 because the two-digit
	/// suffix counts from one while the values count from zero.
	/// </summary>
	public enum ELabels
	{
		story_017_Message01,
		story_017_Message02,
		story_017_Message03,
		story_017_Message04,
		story_017_Message05,
		story_017_Message06,
		story_017_Message07,
		story_017_Message08,
		story_017_Message09,
		story_017_Message10,
		story_017_Message11,
		story_017_Message12,
		story_017_Message13,
		story_017_Message14,
		story_017_Message15,
		story_017_Message16,
		story_017_Message17,
		story_017_Message18,
		story_017_Message19,
		story_017_Message20,
		story_017_Message21,
		story_017_Message22,
		story_017_Message23,
		story_017_Message24,
		story_017_Message25,
		story_017_Message26,
		story_017_Message27,
		story_017_Message28,
		story_017_Message29,
		story_017_Message30,
		story_017_Message31,
		story_017_Message32,
		story_017_Message33,
		story_017_Message34,
		story_017_Message35,
		story_017_Message36,
		story_017_Message37,
		story_017_Message38,
		story_017_Message39,
		story_017_Message40,
		story_017_Message41,
		story_017_Message42,
		story_017_Message43,
		story_017_Message44,
		story_017_Message45,
		story_017_Message46,
		story_017_Message47,
		story_017_Message48,
		story_017_Message49,
		story_017_Message50,
		story_017_Message51,
		story_017_Message52,
		story_017_Message53,
		story_017_Message54,
		story_017_Message55,
		story_017_Message56,
		story_017_Message57,
		story_017_Message58,
		story_017_Message59,
		story_017_Message60,
		story_017_Message61,
		story_017_Message62,
		story_017_Message63,
		/// <summary>
		/// As the last member, MAX takes the value 63, one past story_017_Message63 at 62; adding a
		/// label before it raises MAX by one.
		/// </summary>
		MAX,
	};
}
