/// <summary>
/// Message labels for tutorial 005, 28 of them valued 0 through 27 by declaration order.
/// </summary>
public static class tutorial_005Message
{
	public enum ELabels
	{
		/// <summary>
		/// Message01 is 0, so each label's value is its numeric suffix minus one.
		/// </summary>
		tutorial_005_Message01,
		tutorial_005_Message02,
		tutorial_005_Message03,
		tutorial_005_Message04,
		tutorial_005_Message05,
		tutorial_005_Message06,
		tutorial_005_Message07,
		tutorial_005_Message08,
		tutorial_005_Message09,
		tutorial_005_Message10,
		tutorial_005_Message11,
		tutorial_005_Message12,
		tutorial_005_Message13,
		tutorial_005_Message14,
		tutorial_005_Message15,
		tutorial_005_Message16,
		tutorial_005_Message17,
		tutorial_005_Message18,
		tutorial_005_Message19,
		tutorial_005_Message20,
		tutorial_005_Message21,
		tutorial_005_Message22,
		tutorial_005_Message23,
		tutorial_005_Message24,
		tutorial_005_Message25,
		tutorial_005_Message26,
		tutorial_005_Message27,
		tutorial_005_Message28,
		/// <summary>
		/// MAX equals 28; inserting labels before it shifts MAX and every later value.
		/// </summary>
		MAX
	};
}
