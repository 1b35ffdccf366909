/// <summary>
/// Wraps an enum of thirty message labels; each label takes the next integer after the one above
/// it, starting at zero.
/// </summary>
public static class story_018Message
{
	public enum ELabels
	{
		story_018_Message01,
		story_018_Message02,
		story_018_Message03,
		story_018_Message04,
		story_018_Message05,
		story_018_Message06,
		story_018_Message07,
		story_018_Message08,
		story_018_Message09,
		story_018_Message10,
		story_018_Message11,
		story_018_Message12,
		story_018_Message13,
		story_018_Message14,
		story_018_Message15,
		story_018_Message16,
		story_018_Message17,
		story_018_Message18,
		story_018_Message19,
		story_018_Message20,
		story_018_Message21,
		story_018_Message22,
		story_018_Message23,
		story_018_Message24,
		story_018_Message25,
		story_018_Message26,
		story_018_Message27,
		story_018_Message28,
		story_018_Message29,
		story_018_Message30,
		/// <summary>
		/// MAX is 30, the number of labels, because story_018_Message30 holds 29 and MAX comes one
		/// after it.
		/// </summary>
		MAX,
	};
}
