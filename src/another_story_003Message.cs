
/// <summary>
/// Names one story's message labels as an enum of 57 labels with the values 0 through 56 in order,
/// closed by MAX.
/// </summary>
public static class another_story_003Message
{
	/// <summary>
	/// All values are spelled out, so the compiler renumbers nothing; inserting a label in the
	/// middle needs every later value raised by one by hand, or two labels end up sharing a value,
	/// which C# allows.
	/// </summary>
	public enum ELabels {
		/// <summary>
		/// Values are zero-based while the names count from 01, so each label's value is its number
		/// minus one; Message40, for instance, is 39.
		/// </summary>
		another_story_003_Message01	=	0,	 // another_story_003_Message01
		another_story_003_Message02	=	1,	 // another_story_003_Message02
		another_story_003_Message03	=	2,	 // another_story_003_Message03
		another_story_003_Message04	=	3,	 // another_story_003_Message04
		another_story_003_Message05	=	4,	 // another_story_003_Message05
		another_story_003_Message06	=	5,	 // another_story_003_Message06
		another_story_003_Message07	=	6,	 // another_story_003_Message07
		another_story_003_Message08	=	7,	 // another_story_003_Message08
		another_story_003_Message09	=	8,	 // another_story_003_Message09
		another_story_003_Message10	=	9,	 // another_story_003_Message10
		another_story_003_Message11	=	10,	 // another_story_003_Message11
		another_story_003_Message12	=	11,	 // another_story_003_Message12
		another_story_003_Message13	=	12,	 // another_story_003_Message13
		another_story_003_Message14	=	13,	 // another_story_003_Message14
		another_story_003_Message15	=	14,	 // another_story_003_Message15
		another_story_003_Message16	=	15,	 // another_story_003_Message16
		another_story_003_Message17	=	16,	 // another_story_003_Message17
		another_story_003_Message18	=	17,	 // another_story_003_Message18
		another_story_003_Message19	=	18,	 // another_story_003_Message19
		another_story_003_Message20	=	19,	 // another_story_003_Message20
		another_story_003_Message21	=	20,	 // another_story_003_Message21
		another_story_003_Message22	=	21,	 // another_story_003_Message22
		/// <summary>
		/// These values overlap the other story enums, where Message01 is also 0, so once a label
		/// is cast to int the story it came from can no longer be told from the number.
		/// </summary>
		another_story_003_Message23	=	22,	 // another_story_003_Message23
		another_story_003_Message24	=	23,	 // another_story_003_Message24
		another_story_003_Message25	=	24,	 // another_story_003_Message25
		another_story_003_Message26	=	25,	 // another_story_003_Message26
		another_story_003_Message27	=	26,	 // another_story_003_Message27
		another_story_003_Message28	=	27,	 // another_story_003_Message28
		another_story_003_Message29	=	28,	 // another_story_003_Message29
		another_story_003_Message30	=	29,	 // another_story_003_Message30
		another_story_003_Message31	=	30,	 // another_story_003_Message31
		another_story_003_Message32	=	31,	 // another_story_003_Message32
		another_story_003_Message33	=	32,	 // another_story_003_Message33
		another_story_003_Message34	=	33,	 // another_story_003_Message34
		another_story_003_Message35	=	34,	 // another_story_003_Message35
		another_story_003_Message36	=	35,	 // another_story_003_Message36
		another_story_003_Message37	=	36,	 // another_story_003_Message37
		another_story_003_Message38	=	37,	 // another_story_003_Message38
		another_story_003_Message39	=	38,	 // another_story_003_Message39
		another_story_003_Message40	=	39,	 // another_story_003_Message40
		another_story_003_Message41	=	40,	 // another_story_003_Message41
		another_story_003_Message42	=	41,	 // another_story_003_Message42
		another_story_003_Message43	=	42,	 // another_story_003_Message43
		another_story_003_Message44	=	43,	 // another_story_003_Message44
		another_story_003_Message45	=	44,	 // another_story_003_Message45
		another_story_003_Message46	=	45,	 // another_story_003_Message46
		another_story_003_Message47	=	46,	 // another_story_003_Message47
		another_story_003_Message48	=	47,	 // another_story_003_Message48
		another_story_003_Message49	=	48,	 // another_story_003_Message49
		another_story_003_Message50	=	49,	 // another_story_003_Message50
		another_story_003_Message51	=	50,	 // another_story_003_Message51
		another_story_003_Message52	=	51,	 // another_story_003_Message52
		another_story_003_Message53	=	52,	 // another_story_003_Message53
		another_story_003_Message54	=	53,	 // another_story_003_Message54
		another_story_003_Message55	=	54,	 // another_story_003_Message55
		another_story_003_Message56	=	55,	 // another_story_003_Message56
		/// <summary>
		/// The highest label value, 56; a new label placed after this one without a value would
		/// take 57 and move MAX to 58.
		/// </summary>
		another_story_003_Message57	=	56,	 // 最後のラベル用。消すと迷惑がかかる

		/// <summary>
		/// With no explicit value, MAX becomes 57, one past the last label, which matches the label
		/// count only while the values stay gapless from 0; Enum.GetValues also returns MAX, giving
		/// 58 entries.
		/// </summary>
		MAX
	};
}
