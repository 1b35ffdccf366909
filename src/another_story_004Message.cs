
/// <summary>
/// Names one story's message labels as an enum of 117 labels valued 0 through 116, followed by MAX,
/// so the whole enum spans 118 values of its default int type.
/// </summary>
public static class another_story_004Message
{
	/// <summary>
	/// Every label carries a hand-written value, so reordering lines leaves the values as they are,
	/// but an insertion in the middle keeps the run contiguous only if each later value is raised
	/// by one; a missed step leaves a gap or a duplicate, and C# accepts both silently.
	/// </summary>
	public enum ELabels {
		/// <summary>
		/// Names count from 01 and values from 0, so a label's value is always the number in its
		/// name minus one: Message01 is 0 and Message58 is 57.
		/// </summary>
		another_story_004_Message01	=	0,	 // another_story_004_Message01
		another_story_004_Message02	=	1,	 // another_story_004_Message02
		another_story_004_Message03	=	2,	 // another_story_004_Message03
		another_story_004_Message04	=	3,	 // another_story_004_Message04
		another_story_004_Message05	=	4,	 // another_story_004_Message05
		another_story_004_Message06	=	5,	 // another_story_004_Message06
		another_story_004_Message07	=	6,	 // another_story_004_Message07
		another_story_004_Message08	=	7,	 // another_story_004_Message08
		another_story_004_Message09	=	8,	 // another_story_004_Message09
		another_story_004_Message10	=	9,	 // another_story_004_Message10
		another_story_004_Message11	=	10,	 // another_story_004_Message11
		another_story_004_Message12	=	11,	 // another_story_004_Message12
		another_story_004_Message13	=	12,	 // another_story_004_Message13
		another_story_004_Message14	=	13,	 // another_story_004_Message14
		another_story_004_Message15	=	14,	 // another_story_004_Message15
		another_story_004_Message16	=	15,	 // another_story_004_Message16
		another_story_004_Message17	=	16,	 // another_story_004_Message17
		another_story_004_Message18	=	17,	 // another_story_004_Message18
		another_story_004_Message19	=	18,	 // another_story_004_Message19
		another_story_004_Message20	=	19,	 // another_story_004_Message20
		another_story_004_Message21	=	20,	 // another_story_004_Message21
		another_story_004_Message22	=	21,	 // another_story_004_Message22
		another_story_004_Message23	=	22,	 // another_story_004_Message23
		another_story_004_Message24	=	23,	 // another_story_004_Message24
		another_story_004_Message25	=	24,	 // another_story_004_Message25
		another_story_004_Message26	=	25,	 // another_story_004_Message26
		/// <summary>
		/// A cast such as (ELabels)200 compiles and runs without error even though no label has
		/// that value, because nothing in the enum itself rejects it; comparing against MAX or
		/// calling Enum.IsDefined tells a real label from such a number.
		/// </summary>
		another_story_004_Message27	=	26,	 // another_story_004_Message27
		another_story_004_Message28	=	27,	 // another_story_004_Message28
		another_story_004_Message29	=	28,	 // another_story_004_Message29
		another_story_004_Message30	=	29,	 // another_story_004_Message30
		another_story_004_Message31	=	30,	 // another_story_004_Message31
		another_story_004_Message32	=	31,	 // another_story_004_Message32
		another_story_004_Message33	=	32,	 // another_story_004_Message33
		another_story_004_Message34	=	33,	 // another_story_004_Message34
		another_story_004_Message35	=	34,	 // another_story_004_Message35
		another_story_004_Message36	=	35,	 // another_story_004_Message36
		another_story_004_Message37	=	36,	 // another_story_004_Message37
		another_story_004_Message38	=	37,	 // another_story_004_Message38
		another_story_004_Message39	=	38,	 // another_story_004_Message39
		another_story_004_Message40	=	39,	 // another_story_004_Message40
		another_story_004_Message41	=	40,	 // another_story_004_Message41
		another_story_004_Message42	=	41,	 // another_story_004_Message42
		another_story_004_Message43	=	42,	 // another_story_004_Message43
		another_story_004_Message44	=	43,	 // another_story_004_Message44
		another_story_004_Message45	=	44,	 // another_story_004_Message45
		another_story_004_Message46	=	45,	 // another_story_004_Message46
		/// <summary>
		/// Every story enum starts at 0, so this label shares its integer, 46, with the label of
		/// the same number in the other stories.
		/// </summary>
		another_story_004_Message47	=	46,	 // another_story_004_Message47
		another_story_004_Message48	=	47,	 // another_story_004_Message48
		another_story_004_Message49	=	48,	 // another_story_004_Message49
		another_story_004_Message50	=	49,	 // another_story_004_Message50
		another_story_004_Message51	=	50,	 // another_story_004_Message51
		another_story_004_Message52	=	51,	 // another_story_004_Message52
		another_story_004_Message53	=	52,	 // another_story_004_Message53
		another_story_004_Message54	=	53,	 // another_story_004_Message54
		another_story_004_Message55	=	54,	 // another_story_004_Message55
		another_story_004_Message56	=	55,	 // another_story_004_Message56
		another_story_004_Message57	=	56,	 // another_story_004_Message57
		another_story_004_Message58	=	57,	 // another_story_004_Message58
		another_story_004_Message59	=	58,	 // another_story_004_Message59
		another_story_004_Message60	=	59,	 // another_story_004_Message60
		another_story_004_Message61	=	60,	 // another_story_004_Message61
		another_story_004_Message62	=	61,	 // another_story_004_Message62
		another_story_004_Message63	=	62,	 // another_story_004_Message63
		another_story_004_Message64	=	63,	 // another_story_004_Message64
		another_story_004_Message65	=	64,	 // another_story_004_Message65
		another_story_004_Message66	=	65,	 // another_story_004_Message66
		/// <summary>
		/// Lines in this range follow the same rule: Message67 holds 66. Values depend only on the
		/// written numbers, never on the order of the lines.
		/// </summary>
		another_story_004_Message67	=	66,	 // another_story_004_Message67
		another_story_004_Message68	=	67,	 // another_story_004_Message68
		another_story_004_Message69	=	68,	 // another_story_004_Message69
		another_story_004_Message70	=	69,	 // another_story_004_Message70
		another_story_004_Message71	=	70,	 // another_story_004_Message71
		another_story_004_Message72	=	71,	 // another_story_004_Message72
		another_story_004_Message73	=	72,	 // another_story_004_Message73
		another_story_004_Message74	=	73,	 // another_story_004_Message74
		another_story_004_Message75	=	74,	 // another_story_004_Message75
		another_story_004_Message76	=	75,	 // another_story_004_Message76
		another_story_004_Message77	=	76,	 // another_story_004_Message77
		another_story_004_Message78	=	77,	 // another_story_004_Message78
		another_story_004_Message79	=	78,	 // another_story_004_Message79
		another_story_004_Message80	=	79,	 // another_story_004_Message80
		another_story_004_Message81	=	80,	 // another_story_004_Message81
		/// <summary>
		/// Name and value are set separately on each line, so renaming a label changes only the
		/// code that refers to it by name, while renumbering it changes the stored integer.
		/// </summary>
		another_story_004_Message82	=	81,	 // another_story_004_Message82
		another_story_004_Message83	=	82,	 // another_story_004_Message83
		another_story_004_Message84	=	83,	 // another_story_004_Message84
		another_story_004_Message85	=	84,	 // another_story_004_Message85
		another_story_004_Message86	=	85,	 // another_story_004_Message86
		another_story_004_Message87	=	86,	 // another_story_004_Message87
		another_story_004_Message88	=	87,	 // another_story_004_Message88
		another_story_004_Message89	=	88,	 // another_story_004_Message89
		another_story_004_Message90	=	89,	 // another_story_004_Message90
		another_story_004_Message91	=	90,	 // another_story_004_Message91
		another_story_004_Message92	=	91,	 // another_story_004_Message92
		another_story_004_Message93	=	92,	 // another_story_004_Message93
		another_story_004_Message94	=	93,	 // another_story_004_Message94
		another_story_004_Message95	=	94,	 // another_story_004_Message95
		another_story_004_Message96	=	95,	 // another_story_004_Message96
		another_story_004_Message97	=	96,	 // another_story_004_Message97
		another_story_004_Message98	=	97,	 // another_story_004_Message98
		another_story_004_Message99	=	98,	 // another_story_004_Message99
		/// <summary>
		/// From here the names have three digits with no leading zero, so Message100 is 99. As text
		/// the names no longer sort in value order: Message100 sorts before Message11, whose value
		/// is 10.
		/// </summary>
		another_story_004_Message100	=	99,	 // another_story_004_Message100
		another_story_004_Message101	=	100,	 // another_story_004_Message101
		another_story_004_Message102	=	101,	 // another_story_004_Message102
		another_story_004_Message103	=	102,	 // another_story_004_Message103
		another_story_004_Message104	=	103,	 // another_story_004_Message104
		another_story_004_Message105	=	104,	 // another_story_004_Message105
		another_story_004_Message106	=	105,	 // another_story_004_Message106
		/// <summary>
		/// The values stay well under 256, but the enum keeps the default int underlying type, so a
		/// label stored as an int and cast back loses nothing.
		/// </summary>
		another_story_004_Message107	=	106,	 // another_story_004_Message107
		another_story_004_Message108	=	107,	 // another_story_004_Message108
		another_story_004_Message109	=	108,	 // another_story_004_Message109
		another_story_004_Message110	=	109,	 // another_story_004_Message110
		another_story_004_Message111	=	110,	 // another_story_004_Message111
		another_story_004_Message112	=	111,	 // another_story_004_Message112
		another_story_004_Message113	=	112,	 // another_story_004_Message113
		another_story_004_Message114	=	113,	 // another_story_004_Message114
		another_story_004_Message115	=	114,	 // another_story_004_Message115
		another_story_004_Message116	=	115,	 // another_story_004_Message116
		/// <summary>
		/// Highest label at 116; a label appended after it without a value would become 117 and
		/// push MAX to 118.
		/// </summary>
		another_story_004_Message117	=	116,	 // 最後のラベル用。消すと迷惑がかかる

		/// <summary>
		/// MAX is not given a value, so it is one more than the label before it, 117. That equals
		/// the number of labels only while they run from 0 without gaps. MAX is itself a member, so
		/// Enum.GetValues yields 118 values.
		/// </summary>
		MAX
	};
}
