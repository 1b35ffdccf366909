/// <summary>
/// Declares an enum of sixty message labels that receive implicit integer values by position,
/// followed by a MAX member.
/// </summary>
public static class story_027Message
{
	/// <summary>
	/// Counting starts at zero, so story_027_Message01 is 0, story_027_Message30 is 29 and
	/// story_027_Message60 is 59.
	/// </summary>
	public enum ELabels
	{
		story_027_Message01,
		story_027_Message02,
		story_027_Message03,
		story_027_Message04,
		story_027_Message05,
		story_027_Message06,
		story_027_Message07,
		story_027_Message08,
		story_027_Message09,
		story_027_Message10,
		story_027_Message11,
		story_027_Message12,
		story_027_Message13,
		story_027_Message14,
		story_027_Message15,
		story_027_Message16,
		story_027_Message17,
		story_027_Message18,
		story_027_Message19,
		story_027_Message20,
		story_027_Message21,
		story_027_Message22,
		story_027_Message23,
		story_027_Message24,
		story_027_Message25,
		story_027_Message26,
		story_027_Message27,
		story_027_Message28,
		story_027_Message29,
		story_027_Message30,
		story_027_Message31,
		story_027_Message32,
		story_027_Message33,
		story_027_Message34,
		story_027_Message35,
		story_027_Message36,
		story_027_Message37,
		story_027_Message38,
		story_027_Message39,
		story_027_Message40,
		story_027_Message41,
		story_027_Message42,
		story_027_Message43,
		story_027_Message44,
		story_027_Message45,
		story_027_Message46,
		story_027_Message47,
		story_027_Message48,
		story_027_Message49,
		story_027_Message50,
		story_027_Message51,
		story_027_Message52,
		story_027_Message53,
		story_027_Message54,
		story_027_Message55,
		story_027_Message56,
		story_027_Message57,
		story_027_Message58,
		story_027_Message59,
		story_027_Message60,
		/// <summary>
		/// MAX is 60; casting an int from 0 to 59 to ELabels gives a named label, 60 gives MAX
		/// itself, and larger ints give unnamed values.
		/// </summary>
		MAX,
	};
}
