/// <summary>
/// Holds 58 message labels in a nested enum with implicit values counting up from zero, so
/// sub_002_Message01 is 0 and sub_002_Message58 is 57. MAX stays last and so equals the label
/// count, 58, which makes "0 up to MAX" cover each label once. Inserting or removing a label before
/// MAX shifts every later value and MAX itself, so any stored integer form of a label would then
/// name a different one.
/// </summary>
public static class sub_002Message  {
	/// <summary> ラベル </summary>
	public enum ELabels
	{
		sub_002_Message01,
		sub_002_Message02,
		sub_002_Message03,
		sub_002_Message04,
		sub_002_Message05,
		sub_002_Message06,
		sub_002_Message07,
		sub_002_Message08,
		sub_002_Message09,
		sub_002_Message10,
		sub_002_Message11,
		sub_002_Message12,
		sub_002_Message13,
		sub_002_Message14,
		sub_002_Message15,
		sub_002_Message16,
		sub_002_Message17,
		sub_002_Message18,
		sub_002_Message19,
		sub_002_Message20,
		sub_002_Message21,
		sub_002_Message22,
		sub_002_Message23,
		sub_002_Message24,
		sub_002_Message25,
		sub_002_Message26,
		sub_002_Message27,
		sub_002_Message28,
		sub_002_Message29,
		sub_002_Message30,
		sub_002_Message31,
		sub_002_Message32,
		sub_002_Message33,
		sub_002_Message34,
		sub_002_Message35,
		sub_002_Message36,
		sub_002_Message37,
		sub_002_Message38,
		sub_002_Message39,
		sub_002_Message40,
		sub_002_Message41,
		sub_002_Message42,
		sub_002_Message43,
		sub_002_Message44,
		sub_002_Message45,
		sub_002_Message46,
		sub_002_Message47,
		sub_002_Message48,
		sub_002_Message49,
		sub_002_Message50,
		sub_002_Message51,
		sub_002_Message52,
		sub_002_Message53,
		sub_002_Message54,
		sub_002_Message55,
		sub_002_Message56,
		sub_002_Message57,
		sub_002_Message58,
		/// <summary> MAX </summary>
		MAX
	}
}
