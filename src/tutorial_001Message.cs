/// <summary>
/// Message labels for tutorial 001, numbered 01 to 26 in declaration order, closed by a count
/// entry.
/// </summary>
public static class tutorial_001Message
{
	public enum ELabels
	{
		/// <summary>
		/// Implicit values start at 0, so Message01 is 0 and Message26 is 25.
		/// </summary>
		tutorial_001_Message01,
		tutorial_001_Message02,
		tutorial_001_Message03,
		tutorial_001_Message04,
		tutorial_001_Message05,
		tutorial_001_Message06,
		tutorial_001_Message07,
		tutorial_001_Message08,
		tutorial_001_Message09,
		tutorial_001_Message10,
		tutorial_001_Message11,
		tutorial_001_Message12,
		tutorial_001_Message13,
		tutorial_001_Message14,
		tutorial_001_Message15,
		tutorial_001_Message16,
		tutorial_001_Message17,
		tutorial_001_Message18,
		tutorial_001_Message19,
		tutorial_001_Message20,
		tutorial_001_Message21,
		tutorial_001_Message22,
		tutorial_001_Message23,
		tutorial_001_Message24,
		tutorial_001_Message25,
		tutorial_001_Message26,
		/// <summary>
		/// MAX is 26, the label count, usable as an array size or loop bound.
		/// </summary>
		MAX
	};
}
