/// <summary>
/// Defines an enum of forty-three message labels numbered from zero by their position, closed by a
/// MAX entry.
/// </summary>
public static class story_020Message
{
	public enum ELabels
	{
		/// <summary>
		/// story_020_Message01 is 0, so each label's value is its suffix minus one; for example,
		/// story_020_Message43 is 42.
		/// </summary>
		story_020_Message01,
		story_020_Message02,
		story_020_Message03,
		story_020_Message04,
		story_020_Message05,
		story_020_Message06,
		story_020_Message07,
		story_020_Message08,
		story_020_Message09,
		story_020_Message10,
		story_020_Message11,
		story_020_Message12,
		story_020_Message13,
		story_020_Message14,
		story_020_Message15,
		story_020_Message16,
		story_020_Message17,
		story_020_Message18,
		story_020_Message19,
		story_020_Message20,
		story_020_Message21,
		story_020_Message22,
		story_020_Message23,
		story_020_Message24,
		story_020_Message25,
		story_020_Message26,
		story_020_Message27,
		story_020_Message28,
		story_020_Message29,
		story_020_Message30,
		story_020_Message31,
		story_020_Message32,
		story_020_Message33,
		story_020_Message34,
		story_020_Message35,
		story_020_Message36,
		story_020_Message37,
		story_020_Message38,
		story_020_Message39,
		story_020_Message40,
		story_020_Message41,
		story_020_Message42,
		story_020_Message43,
		/// <summary>
		/// MAX is 43, which equals the label count and is one more than the highest label value.
		/// </summary>
		MAX,
	};
}
