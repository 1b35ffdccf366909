
/// <summary>
/// Names one story's message labels as an enum of 53 labels with the values 0 through 52, in order
/// and without gaps, followed by MAX.
/// </summary>
public static class another_story_002Message
{
	/// <summary>
	/// Each value is written out by hand, so moving a line does not change any value, but a label
	/// inserted in the middle keeps the run gapless only if every later value is raised by one.
	/// </summary>
	public enum ELabels {
		/// <summary>
		/// Numbering starts at 0 while the names start at 01, so a label's value is the number in
		/// its name minus one; for example, Message25 is 24.
		/// </summary>
		another_story_002_Message01	=	0,	 // another_story_002_Message01
		another_story_002_Message02	=	1,	 // another_story_002_Message02
		another_story_002_Message03	=	2,	 // another_story_002_Message03
		another_story_002_Message04	=	3,	 // another_story_002_Message04
		another_story_002_Message05	=	4,	 // another_story_002_Message05
		another_story_002_Message06	=	5,	 // another_story_002_Message06
		another_story_002_Message07	=	6,	 // another_story_002_Message07
		another_story_002_Message08	=	7,	 // another_story_002_Message08
		another_story_002_Message09	=	8,	 // another_story_002_Message09
		another_story_002_Message10	=	9,	 // another_story_002_Message10
		another_story_002_Message11	=	10,	 // another_story_002_Message11
		another_story_002_Message12	=	11,	 // another_story_002_Message12
		another_story_002_Message13	=	12,	 // another_story_002_Message13
		another_story_002_Message14	=	13,	 // another_story_002_Message14
		another_story_002_Message15	=	14,	 // another_story_002_Message15
		another_story_002_Message16	=	15,	 // another_story_002_Message16
		another_story_002_Message17	=	16,	 // another_story_002_Message17
		another_story_002_Message18	=	17,	 // another_story_002_Message18
		another_story_002_Message19	=	18,	 // another_story_002_Message19
		another_story_002_Message20	=	19,	 // another_story_002_Message20
		another_story_002_Message21	=	20,	 // another_story_002_Message21
		another_story_002_Message22	=	21,	 // another_story_002_Message22
		another_story_002_Message23	=	22,	 // another_story_002_Message23
		another_story_002_Message24	=	23,	 // another_story_002_Message24
		another_story_002_Message25	=	24,	 // another_story_002_Message25
		another_story_002_Message26	=	25,	 // another_story_002_Message26
		another_story_002_Message27	=	26,	 // another_story_002_Message27
		another_story_002_Message28	=	27,	 // another_story_002_Message28
		another_story_002_Message29	=	28,	 // another_story_002_Message29
		another_story_002_Message30	=	29,	 // another_story_002_Message30
		another_story_002_Message31	=	30,	 // another_story_002_Message31
		another_story_002_Message32	=	31,	 // another_story_002_Message32
		another_story_002_Message33	=	32,	 // another_story_002_Message33
		another_story_002_Message34	=	33,	 // another_story_002_Message34
		/// <summary>
		/// No label here repeats a value. C# would accept a duplicate, but MAX would then no longer
		/// equal the number of distinct labels.
		/// </summary>
		another_story_002_Message35	=	34,	 // another_story_002_Message35
		another_story_002_Message36	=	35,	 // another_story_002_Message36
		another_story_002_Message37	=	36,	 // another_story_002_Message37
		another_story_002_Message38	=	37,	 // another_story_002_Message38
		another_story_002_Message39	=	38,	 // another_story_002_Message39
		another_story_002_Message40	=	39,	 // another_story_002_Message40
		another_story_002_Message41	=	40,	 // another_story_002_Message41
		another_story_002_Message42	=	41,	 // another_story_002_Message42
		another_story_002_Message43	=	42,	 // another_story_002_Message43
		another_story_002_Message44	=	43,	 // another_story_002_Message44
		another_story_002_Message45	=	44,	 // another_story_002_Message45
		another_story_002_Message46	=	45,	 // another_story_002_Message46
		another_story_002_Message47	=	46,	 // another_story_002_Message47
		another_story_002_Message48	=	47,	 // another_story_002_Message48
		another_story_002_Message49	=	48,	 // another_story_002_Message49
		another_story_002_Message50	=	49,	 // another_story_002_Message50
		another_story_002_Message51	=	50,	 // another_story_002_Message51
		another_story_002_Message52	=	51,	 // another_story_002_Message52
		/// <summary>
		/// Holds the highest value, 52; a label added after it without an explicit value would get
		/// 53 and push MAX to 54.
		/// </summary>
		another_story_002_Message53	=	52,	 // 最後のラベル用。消すと迷惑がかかる

		/// <summary>
		/// MAX has no explicit value, so it is one more than the value before it, here 53, which
		/// equals the label count because the values start at 0 and have no gaps.
		/// </summary>
		MAX
	};
}
