
/// <summary>
/// Names one story's message labels as an enum of 114 labels valued 0 through 113 in order,
/// followed by MAX.
/// </summary>
public static class another_story_006Message
{
	/// <summary>
	/// Each value is written out, so line order has no effect on values, but a label inserted in
	/// the middle keeps the sequence contiguous only if each later value goes up by one; otherwise
	/// C# silently accepts a gap or two labels with one value.
	/// </summary>
	public enum ELabels {
		/// <summary>
		/// Names count from 01 and values from 0, so each value is the name's number minus one:
		/// Message01 is 0 and Message50 is 49.
		/// </summary>
		another_story_006_Message01	=	0,	 // another_story_006_Message01
		another_story_006_Message02	=	1,	 // another_story_006_Message02
		another_story_006_Message03	=	2,	 // another_story_006_Message03
		another_story_006_Message04	=	3,	 // another_story_006_Message04
		another_story_006_Message05	=	4,	 // another_story_006_Message05
		another_story_006_Message06	=	5,	 // another_story_006_Message06
		another_story_006_Message07	=	6,	 // another_story_006_Message07
		another_story_006_Message08	=	7,	 // another_story_006_Message08
		another_story_006_Message09	=	8,	 // another_story_006_Message09
		another_story_006_Message10	=	9,	 // another_story_006_Message10
		another_story_006_Message11	=	10,	 // another_story_006_Message11
		another_story_006_Message12	=	11,	 // another_story_006_Message12
		another_story_006_Message13	=	12,	 // another_story_006_Message13
		another_story_006_Message14	=	13,	 // another_story_006_Message14
		another_story_006_Message15	=	14,	 // another_story_006_Message15
		another_story_006_Message16	=	15,	 // another_story_006_Message16
		another_story_006_Message17	=	16,	 // another_story_006_Message17
		another_story_006_Message18	=	17,	 // another_story_006_Message18
		another_story_006_Message19	=	18,	 // another_story_006_Message19
		another_story_006_Message20	=	19,	 // another_story_006_Message20
		another_story_006_Message21	=	20,	 // another_story_006_Message21
		another_story_006_Message22	=	21,	 // another_story_006_Message22
		another_story_006_Message23	=	22,	 // another_story_006_Message23
		another_story_006_Message24	=	23,	 // another_story_006_Message24
		another_story_006_Message25	=	24,	 // another_story_006_Message25
		another_story_006_Message26	=	25,	 // another_story_006_Message26
		/// <summary>
		/// The same integers appear in every story enum, so Message27 here and in another story
		/// both store 26; only the enum type tells them apart, not the number.
		/// </summary>
		another_story_006_Message27	=	26,	 // another_story_006_Message27
		another_story_006_Message28	=	27,	 // another_story_006_Message28
		another_story_006_Message29	=	28,	 // another_story_006_Message29
		another_story_006_Message30	=	29,	 // another_story_006_Message30
		another_story_006_Message31	=	30,	 // another_story_006_Message31
		another_story_006_Message32	=	31,	 // another_story_006_Message32
		another_story_006_Message33	=	32,	 // another_story_006_Message33
		another_story_006_Message34	=	33,	 // another_story_006_Message34
		another_story_006_Message35	=	34,	 // another_story_006_Message35
		another_story_006_Message36	=	35,	 // another_story_006_Message36
		another_story_006_Message37	=	36,	 // another_story_006_Message37
		another_story_006_Message38	=	37,	 // another_story_006_Message38
		another_story_006_Message39	=	38,	 // another_story_006_Message39
		another_story_006_Message40	=	39,	 // another_story_006_Message40
		another_story_006_Message41	=	40,	 // another_story_006_Message41
		another_story_006_Message42	=	41,	 // another_story_006_Message42
		another_story_006_Message43	=	42,	 // another_story_006_Message43
		another_story_006_Message44	=	43,	 // another_story_006_Message44
		another_story_006_Message45	=	44,	 // another_story_006_Message45
		another_story_006_Message46	=	45,	 // another_story_006_Message46
		another_story_006_Message47	=	46,	 // another_story_006_Message47
		another_story_006_Message48	=	47,	 // another_story_006_Message48
		another_story_006_Message49	=	48,	 // another_story_006_Message49
		another_story_006_Message50	=	49,	 // another_story_006_Message50
		another_story_006_Message51	=	50,	 // another_story_006_Message51
		another_story_006_Message52	=	51,	 // another_story_006_Message52
		another_story_006_Message53	=	52,	 // another_story_006_Message53
		another_story_006_Message54	=	53,	 // another_story_006_Message54
		another_story_006_Message55	=	54,	 // another_story_006_Message55
		another_story_006_Message56	=	55,	 // another_story_006_Message56
		/// <summary>
		/// A cast such as (ELabels)150 compiles and runs without error and yields a value with no
		/// name; comparing with MAX or calling Enum.IsDefined shows whether a number is a real
		/// label.
		/// </summary>
		another_story_006_Message57	=	56,	 // another_story_006_Message57
		another_story_006_Message58	=	57,	 // another_story_006_Message58
		another_story_006_Message59	=	58,	 // another_story_006_Message59
		another_story_006_Message60	=	59,	 // another_story_006_Message60
		another_story_006_Message61	=	60,	 // another_story_006_Message61
		another_story_006_Message62	=	61,	 // another_story_006_Message62
		another_story_006_Message63	=	62,	 // another_story_006_Message63
		another_story_006_Message64	=	63,	 // another_story_006_Message64
		another_story_006_Message65	=	64,	 // another_story_006_Message65
		another_story_006_Message66	=	65,	 // another_story_006_Message66
		/// <summary>
		/// Values near 100 still use the default int underlying type, so adding labels brings no
		/// risk of outgrowing a narrow type.
		/// </summary>
		another_story_006_Message67	=	66,	 // another_story_006_Message67
		another_story_006_Message68	=	67,	 // another_story_006_Message68
		another_story_006_Message69	=	68,	 // another_story_006_Message69
		another_story_006_Message70	=	69,	 // another_story_006_Message70
		another_story_006_Message71	=	70,	 // another_story_006_Message71
		another_story_006_Message72	=	71,	 // another_story_006_Message72
		another_story_006_Message73	=	72,	 // another_story_006_Message73
		another_story_006_Message74	=	73,	 // another_story_006_Message74
		another_story_006_Message75	=	74,	 // another_story_006_Message75
		another_story_006_Message76	=	75,	 // another_story_006_Message76
		another_story_006_Message77	=	76,	 // another_story_006_Message77
		another_story_006_Message78	=	77,	 // another_story_006_Message78
		another_story_006_Message79	=	78,	 // another_story_006_Message79
		another_story_006_Message80	=	79,	 // another_story_006_Message80
		another_story_006_Message81	=	80,	 // another_story_006_Message81
		another_story_006_Message82	=	81,	 // another_story_006_Message82
		another_story_006_Message83	=	82,	 // another_story_006_Message83
		another_story_006_Message84	=	83,	 // another_story_006_Message84
		another_story_006_Message85	=	84,	 // another_story_006_Message85
		another_story_006_Message86	=	85,	 // another_story_006_Message86
		/// <summary>
		/// Message87 holds 86; every line keeps the same pairing of name and value, one apart.
		/// </summary>
		another_story_006_Message87	=	86,	 // another_story_006_Message87
		another_story_006_Message88	=	87,	 // another_story_006_Message88
		another_story_006_Message89	=	88,	 // another_story_006_Message89
		another_story_006_Message90	=	89,	 // another_story_006_Message90
		another_story_006_Message91	=	90,	 // another_story_006_Message91
		another_story_006_Message92	=	91,	 // another_story_006_Message92
		another_story_006_Message93	=	92,	 // another_story_006_Message93
		another_story_006_Message94	=	93,	 // another_story_006_Message94
		another_story_006_Message95	=	94,	 // another_story_006_Message95
		another_story_006_Message96	=	95,	 // another_story_006_Message96
		another_story_006_Message97	=	96,	 // another_story_006_Message97
		another_story_006_Message98	=	97,	 // another_story_006_Message98
		/// <summary>
		/// Message99 at 98 is the last two-digit name; sorting the names as text matches value
		/// order only up to this point.
		/// </summary>
		another_story_006_Message99	=	98,	 // another_story_006_Message99
		/// <summary>
		/// Three-digit names start without a leading zero, so Message100 is 99. As text it sorts
		/// before Message11, which is 10, even though its value is far larger.
		/// </summary>
		another_story_006_Message100	=	99,	 // another_story_006_Message100
		another_story_006_Message101	=	100,	 // another_story_006_Message101
		another_story_006_Message102	=	101,	 // another_story_006_Message102
		another_story_006_Message103	=	102,	 // another_story_006_Message103
		another_story_006_Message104	=	103,	 // another_story_006_Message104
		another_story_006_Message105	=	104,	 // another_story_006_Message105
		another_story_006_Message106	=	105,	 // another_story_006_Message106
		/// <summary>
		/// Renaming a label changes only the code that names it, while changing its number changes
		/// the stored integer; the two are set independently on each line.
		/// </summary>
		another_story_006_Message107	=	106,	 // another_story_006_Message107
		another_story_006_Message108	=	107,	 // another_story_006_Message108
		another_story_006_Message109	=	108,	 // another_story_006_Message109
		another_story_006_Message110	=	109,	 // another_story_006_Message110
		another_story_006_Message111	=	110,	 // another_story_006_Message111
		another_story_006_Message112	=	111,	 // another_story_006_Message112
		another_story_006_Message113	=	112,	 // another_story_006_Message113
		/// <summary>
		/// The highest label value, 113; a label appended after it without a value would take 114
		/// and push MAX to 115.
		/// </summary>
		another_story_006_Message114	=	113,	 // 最後のラベル用。消すと迷惑がかかる

		/// <summary>
		/// MAX takes no explicit value, so it is 114, one past the last label, and equals the label
		/// count while the values run from 0 with no gaps. As a member of the enum it is also
		/// returned by Enum.GetValues, making 115 entries.
		/// </summary>
		MAX
	};
}
