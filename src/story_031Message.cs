/// <summary>
/// Defines a nested enum of 68 labels and a closing MAX, numbering the labels 0 through 67 in
/// declaration order.
/// </summary>
public static class story_031Message {
	/// <summary>
	/// Values are implicit, so each label's integer depends only on its position; a label added or
	/// removed mid-list changes the number of every later label.
	/// </summary>
	public enum ELabels {
		/// <summary>
		/// Value is suffix minus one: story_031_Message01 is 0, story_031_Message68 is 67.
		/// </summary>
		story_031_Message01,
		story_031_Message02,
		story_031_Message03,
		story_031_Message04,
		story_031_Message05,
		story_031_Message06,
		story_031_Message07,
		story_031_Message08,
		story_031_Message09,
		story_031_Message10,
		story_031_Message11,
		story_031_Message12,
		story_031_Message13,
		story_031_Message14,
		story_031_Message15,
		story_031_Message16,
		story_031_Message17,
		story_031_Message18,
		story_031_Message19,
		story_031_Message20,
		story_031_Message21,
		story_031_Message22,
		story_031_Message23,
		story_031_Message24,
		story_031_Message25,
		story_031_Message26,
		story_031_Message27,
		story_031_Message28,
		story_031_Message29,
		story_031_Message30,
		story_031_Message31,
		story_031_Message32,
		story_031_Message33,
		story_031_Message34,
		story_031_Message35,
		story_031_Message36,
		story_031_Message37,
		story_031_Message38,
		story_031_Message39,
		story_031_Message40,
		story_031_Message41,
		story_031_Message42,
		story_031_Message43,
		story_031_Message44,
		story_031_Message45,
		story_031_Message46,
		story_031_Message47,
		story_031_Message48,
		story_031_Message49,
		story_031_Message50,
		story_031_Message51,
		story_031_Message52,
		story_031_Message53,
		story_031_Message54,
		story_031_Message55,
		story_031_Message56,
		story_031_Message57,
		story_031_Message58,
		story_031_Message59,
		story_031_Message60,
		story_031_Message61,
		story_031_Message62,
		story_031_Message63,
		story_031_Message64,
		story_031_Message65,
		story_031_Message66,
		story_031_Message67,
		story_031_Message68,
		/// <summary>
		/// MAX comes out as 68, the count of labels above it, and stays so only while it remains
		/// the last member.
		/// </summary>
		MAX
	};
}
