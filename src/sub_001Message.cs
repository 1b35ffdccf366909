/// <summary>
/// Holds 38 message labels in a nested enum with no explicit values, so C# numbers them from zero:
/// sub_001_Message01 is 0, sub_001_Message38 is 37. MAX comes last, so it equals the label count,
/// 38, and can size an array or bound a loop over the labels.
/// </summary>
public static class sub_001Message  {
	/// <summary> ラベル </summary>
	public enum ELabels
	{
		sub_001_Message01,
		sub_001_Message02,
		sub_001_Message03,
		sub_001_Message04,
		sub_001_Message05,
		sub_001_Message06,
		sub_001_Message07,
		sub_001_Message08,
		sub_001_Message09,
		sub_001_Message10,
		sub_001_Message11,
		sub_001_Message12,
		sub_001_Message13,
		sub_001_Message14,
		sub_001_Message15,
		sub_001_Message16,
		sub_001_Message17,
		sub_001_Message18,
		sub_001_Message19,
		sub_001_Message20,
		sub_001_Message21,
		sub_001_Message22,
		sub_001_Message23,
		sub_001_Message24,
		sub_001_Message25,
		sub_001_Message26,
		sub_001_Message27,
		sub_001_Message28,
		sub_001_Message29,
		sub_001_Message30,
		sub_001_Message31,
		sub_001_Message32,
		sub_001_Message33,
		sub_001_Message34,
		sub_001_Message35,
		sub_001_Message36,
		sub_001_Message37,
		sub_001_Message38,
		/// <summary> MAX </summary>
		MAX
	}
}
