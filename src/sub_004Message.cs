/// <summary>
/// Holds 47 message labels in a nested enum with implicit values, so C# numbers them from zero:
/// sub_004_Message01 is 0 and sub_004_Message47 is 46. MAX is declared last and so equals 47, the
/// label count. Adding a label after MAX would break that equality, so new labels belong before it.
/// </summary>
public static class sub_004Message  {
	/// <summary> ラベル </summary>
	public enum ELabels
	{
		sub_004_Message01,
		sub_004_Message02,
		sub_004_Message03,
		sub_004_Message04,
		sub_004_Message05,
		sub_004_Message06,
		sub_004_Message07,
		sub_004_Message08,
		sub_004_Message09,
		sub_004_Message10,
		sub_004_Message11,
		sub_004_Message12,
		sub_004_Message13,
		sub_004_Message14,
		sub_004_Message15,
		sub_004_Message16,
		sub_004_Message17,
		sub_004_Message18,
		sub_004_Message19,
		sub_004_Message20,
		sub_004_Message21,
		sub_004_Message22,
		sub_004_Message23,
		sub_004_Message24,
		sub_004_Message25,
		sub_004_Message26,
		sub_004_Message27,
		sub_004_Message28,
		sub_004_Message29,
		sub_004_Message30,
		sub_004_Message31,
		sub_004_Message32,
		sub_004_Message33,
		sub_004_Message34,
		sub_004_Message35,
		sub_004_Message36,
		sub_004_Message37,
		sub_004_Message38,
		sub_004_Message39,
		sub_004_Message40,
		sub_004_Message41,
		sub_004_Message42,
		sub_004_Message43,
		sub_004_Message44,
		sub_004_Message45,
		sub_004_Message46,
		sub_004_Message47,
		/// <summary> MAX </summary>
		MAX
	}
}
