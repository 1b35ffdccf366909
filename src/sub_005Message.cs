/// <summary>
/// Holds 26 message labels in a nested enum with implicit values from zero: sub_005_Message01 is 0
/// and sub_005_Message26 is 25. MAX, declared last, equals 26, the label count.
/// </summary>
public static class sub_005Message  {
	/// <summary> ラベル </summary>
	public enum ELabels
	{
		sub_005_Message01,
		sub_005_Message02,
		sub_005_Message03,
		sub_005_Message04,
		sub_005_Message05,
		sub_005_Message06,
		sub_005_Message07,
		sub_005_Message08,
		sub_005_Message09,
		sub_005_Message10,
		sub_005_Message11,
		sub_005_Message12,
		sub_005_Message13,
		sub_005_Message14,
		sub_005_Message15,
		sub_005_Message16,
		sub_005_Message17,
		sub_005_Message18,
		sub_005_Message19,
		sub_005_Message20,
		sub_005_Message21,
		sub_005_Message22,
		sub_005_Message23,
		sub_005_Message24,
		sub_005_Message25,
		sub_005_Message26,
		/// <summary> MAX </summary>
		MAX
	}
}
