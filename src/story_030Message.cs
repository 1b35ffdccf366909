/// <summary>
/// Holds a nested enum of 71 labels plus a trailing MAX, giving each label a fixed integer from 0
/// to 70.
/// </summary>
public static class story_030Message {
	/// <summary>
	/// No member has an explicit value, so numbering starts at 0 and rises by one; inserting,
	/// deleting or reordering a member shifts every value after it.
	/// </summary>
	public enum ELabels {
		/// <summary>
		/// Values run one below the suffix: Message01 is 0, Message71 is 70.
		/// </summary>
		story_030_Message01,
		story_030_Message02,
		story_030_Message03,
		story_030_Message04,
		story_030_Message05,
		story_030_Message06,
		story_030_Message07,
		story_030_Message08,
		story_030_Message09,
		story_030_Message10,
		story_030_Message11,
		story_030_Message12,
		story_030_Message13,
		story_030_Message14,
		story_030_Message15,
		story_030_Message16,
		story_030_Message17,
		story_030_Message18,
		story_030_Message19,
		story_030_Message20,
		story_030_Message21,
		story_030_Message22,
		story_030_Message23,
		story_030_Message24,
		story_030_Message25,
		story_030_Message26,
		story_030_Message27,
		story_030_Message28,
		story_030_Message29,
		story_030_Message30,
		story_030_Message31,
		story_030_Message32,
		story_030_Message33,
		story_030_Message34,
		story_030_Message35,
		story_030_Message36,
		story_030_Message37,
		story_030_Message38,
		story_030_Message39,
		story_030_Message40,
		story_030_Message41,
		story_030_Message42,
		story_030_Message43,
		story_030_Message44,
		story_030_Message45,
		story_030_Message46,
		story_030_Message47,
		story_030_Message48,
		story_030_Message49,
		story_030_Message50,
		story_030_Message51,
		story_030_Message52,
		story_030_Message53,
		story_030_Message54,
		story_030_Message55,
		story_030_Message56,
		story_030_Message57,
		story_030_Message58,
		story_030_Message59,
		story_030_Message60,
		story_030_Message61,
		story_030_Message62,
		story_030_Message63,
		story_030_Message64,
		story_030_Message65,
		story_030_Message66,
		story_030_Message67,
		story_030_Message68,
		story_030_Message69,
		story_030_Message70,
		story_030_Message71,
		/// <summary>
		/// As the last member, MAX equals the label count, 71; new labels belong above it to keep
		/// that true.
		/// </summary>
		MAX
	};
}
