/// <summary>
/// Holds a nested enum of 49 labels ending in MAX, which maps the labels to 0 through 48.
/// </summary>
public static class story_037Message {
	/// <summary>
	/// Implicit numbering ties each value to declaration order, so any edit before a label changes
	/// its integer.
	/// </summary>
	public enum ELabels {
		/// <summary>
		/// story_037_Message01 is 0 and story_037_Message49 is 48.
		/// </summary>
		story_037_Message01,
		story_037_Message02,
		story_037_Message03,
		story_037_Message04,
		story_037_Message05,
		story_037_Message06,
		story_037_Message07,
		story_037_Message08,
		story_037_Message09,
		story_037_Message10,
		story_037_Message11,
		story_037_Message12,
		story_037_Message13,
		story_037_Message14,
		story_037_Message15,
		story_037_Message16,
		story_037_Message17,
		story_037_Message18,
		story_037_Message19,
		story_037_Message20,
		story_037_Message21,
		story_037_Message22,
		story_037_Message23,
		story_037_Message24,
		story_037_Message25,
		story_037_Message26,
		story_037_Message27,
		story_037_Message28,
		story_037_Message29,
		story_037_Message30,
		story_037_Message31,
		story_037_Message32,
		story_037_Message33,
		story_037_Message34,
		story_037_Message35,
		story_037_Message36,
		story_037_Message37,
		story_037_Message38,
		story_037_Message39,
		story_037_Message40,
		story_037_Message41,
		story_037_Message42,
		story_037_Message43,
		story_037_Message44,
		story_037_Message45,
		story_037_Message46,
		story_037_Message47,
		story_037_Message48,
		story_037_Message49,
		/// <summary>
		/// MAX is 49, the label count, as long as it stays the final member.
		/// </summary>
		MAX
	};
}
