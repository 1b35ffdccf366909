/// <summary>
/// Declares a nested enum of 61 labels followed by MAX, so the labels take the integers 0 to 60.
/// </summary>
public static class story_036Message {
	/// <summary>
	/// With no explicit values, position alone sets each number; moving a label renumbers it and
	/// every label between its old and new places.
	/// </summary>
	public enum ELabels {
		/// <summary>
		/// Numbering starts at 0 here, so story_036_Message61 ends up as 60.
		/// </summary>
		story_036_Message01,
		story_036_Message02,
		story_036_Message03,
		story_036_Message04,
		story_036_Message05,
		story_036_Message06,
		story_036_Message07,
		story_036_Message08,
		story_036_Message09,
		story_036_Message10,
		story_036_Message11,
		story_036_Message12,
		story_036_Message13,
		story_036_Message14,
		story_036_Message15,
		story_036_Message16,
		story_036_Message17,
		story_036_Message18,
		story_036_Message19,
		story_036_Message20,
		story_036_Message21,
		story_036_Message22,
		story_036_Message23,
		story_036_Message24,
		story_036_Message25,
		story_036_Message26,
		story_036_Message27,
		story_036_Message28,
		story_036_Message29,
		story_036_Message30,
		story_036_Message31,
		story_036_Message32,
		story_036_Message33,
		story_036_Message34,
		story_036_Message35,
		story_036_Message36,
		story_036_Message37,
		story_036_Message38,
		story_036_Message39,
		story_036_Message40,
		story_036_Message41,
		story_036_Message42,
		story_036_Message43,
		story_036_Message44,
		story_036_Message45,
		story_036_Message46,
		story_036_Message47,
		story_036_Message48,
		story_036_Message49,
		story_036_Message50,
		story_036_Message51,
		story_036_Message52,
		story_036_Message53,
		story_036_Message54,
		story_036_Message55,
		story_036_Message56,
		story_036_Message57,
		story_036_Message58,
		story_036_Message59,
		story_036_Message60,
		story_036_Message61,
		/// <summary>
		/// MAX evaluates to 61, matching the number of labels, because it is declared after all of
		/// them.
		/// </summary>
		MAX
	};
}
