/// <summary>
/// Supplies an enum of forty message labels whose values come from their position, so the first
/// label is 0 and the last is 39.
/// </summary>
public static class story_019Message
{
	public enum ELabels
	{
		story_019_Message01,
		story_019_Message02,
		story_019_Message03,
		story_019_Message04,
		story_019_Message05,
		story_019_Message06,
		story_019_Message07,
		story_019_Message08,
		story_019_Message09,
		story_019_Message10,
		story_019_Message11,
		story_019_Message12,
		story_019_Message13,
		story_019_Message14,
		story_019_Message15,
		story_019_Message16,
		story_019_Message17,
		story_019_Message18,
		story_019_Message19,
		story_019_Message20,
		story_019_Message21,
		story_019_Message22,
		story_019_Message23,
		story_019_Message24,
		story_019_Message25,
		story_019_Message26,
		story_019_Message27,
		story_019_Message28,
		story_019_Message29,
		story_019_Message30,
		story_019_Message31,
		story_019_Message32,
		story_019_Message33,
		story_019_Message34,
		story_019_Message35,
		story_019_Message36,
		story_019_Message37,
		story_019_Message38,
		story_019_Message39,
		story_019_Message40,
		/// <summary>
		/// MAX comes to 40, the label count; adding a member above it changes MAX and every value
		/// after the point where it was added.
		/// </summary>
		MAX,
	};
}
