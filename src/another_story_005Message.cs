
/// <summary>
/// Names one story's message labels as an enum of 95 labels valued 0 through 94 in order, followed
/// by MAX.
/// </summary>
public static class another_story_005Message
{
	/// <summary>
	/// Values are all written out, so moving a line changes nothing, but inserting a label in the
	/// middle requires raising each later value by one; otherwise C# quietly accepts the resulting
	/// gap or duplicate.
	/// </summary>
	public enum ELabels {
		/// <summary>
		/// The value is the name's number minus one, since names start at 01 and values at 0;
		/// Message30 is 29 and Message95 is 94.
		/// </summary>
		another_story_005_Message01	=	0,	 // another_story_005_Message01
		another_story_005_Message02	=	1,	 // another_story_005_Message02
		another_story_005_Message03	=	2,	 // another_story_005_Message03
		another_story_005_Message04	=	3,	 // another_story_005_Message04
		another_story_005_Message05	=	4,	 // another_story_005_Message05
		another_story_005_Message06	=	5,	 // another_story_005_Message06
		another_story_005_Message07	=	6,	 // another_story_005_Message07
		another_story_005_Message08	=	7,	 // another_story_005_Message08
		another_story_005_Message09	=	8,	 // another_story_005_Message09
		another_story_005_Message10	=	9,	 // another_story_005_Message10
		/// <summary>
		/// Message11 is 10, not 11; the one-based name and the zero-based value differ by exactly
		/// one on every line.
		/// </summary>
		another_story_005_Message11	=	10,	 // another_story_005_Message11
		another_story_005_Message12	=	11,	 // another_story_005_Message12
		another_story_005_Message13	=	12,	 // another_story_005_Message13
		another_story_005_Message14	=	13,	 // another_story_005_Message14
		another_story_005_Message15	=	14,	 // another_story_005_Message15
		another_story_005_Message16	=	15,	 // another_story_005_Message16
		another_story_005_Message17	=	16,	 // another_story_005_Message17
		another_story_005_Message18	=	17,	 // another_story_005_Message18
		another_story_005_Message19	=	18,	 // another_story_005_Message19
		another_story_005_Message20	=	19,	 // another_story_005_Message20
		/// <summary>
		/// Every story enum begins at 0, so Message21 here and Message21 in another story both hold
		/// 20 and compare equal once cast to int.
		/// </summary>
		another_story_005_Message21	=	20,	 // another_story_005_Message21
		another_story_005_Message22	=	21,	 // another_story_005_Message22
		another_story_005_Message23	=	22,	 // another_story_005_Message23
		another_story_005_Message24	=	23,	 // another_story_005_Message24
		another_story_005_Message25	=	24,	 // another_story_005_Message25
		another_story_005_Message26	=	25,	 // another_story_005_Message26
		another_story_005_Message27	=	26,	 // another_story_005_Message27
		another_story_005_Message28	=	27,	 // another_story_005_Message28
		another_story_005_Message29	=	28,	 // another_story_005_Message29
		another_story_005_Message30	=	29,	 // another_story_005_Message30
		another_story_005_Message31	=	30,	 // another_story_005_Message31
		another_story_005_Message32	=	31,	 // another_story_005_Message32
		another_story_005_Message33	=	32,	 // another_story_005_Message33
		another_story_005_Message34	=	33,	 // another_story_005_Message34
		another_story_005_Message35	=	34,	 // another_story_005_Message35
		another_story_005_Message36	=	35,	 // another_story_005_Message36
		another_story_005_Message37	=	36,	 // another_story_005_Message37
		another_story_005_Message38	=	37,	 // another_story_005_Message38
		another_story_005_Message39	=	38,	 // another_story_005_Message39
		another_story_005_Message40	=	39,	 // another_story_005_Message40
		/// <summary>
		/// A cast like (ELabels)120 gives an unnamed value without any error, because C# does not
		/// check enum casts; a check below MAX or Enum.IsDefined separates real labels from such
		/// values.
		/// </summary>
		another_story_005_Message41	=	40,	 // another_story_005_Message41
		another_story_005_Message42	=	41,	 // another_story_005_Message42
		another_story_005_Message43	=	42,	 // another_story_005_Message43
		another_story_005_Message44	=	43,	 // another_story_005_Message44
		another_story_005_Message45	=	44,	 // another_story_005_Message45
		another_story_005_Message46	=	45,	 // another_story_005_Message46
		another_story_005_Message47	=	46,	 // another_story_005_Message47
		another_story_005_Message48	=	47,	 // another_story_005_Message48
		another_story_005_Message49	=	48,	 // another_story_005_Message49
		another_story_005_Message50	=	49,	 // another_story_005_Message50
		another_story_005_Message51	=	50,	 // another_story_005_Message51
		another_story_005_Message52	=	51,	 // another_story_005_Message52
		another_story_005_Message53	=	52,	 // another_story_005_Message53
		another_story_005_Message54	=	53,	 // another_story_005_Message54
		another_story_005_Message55	=	54,	 // another_story_005_Message55
		another_story_005_Message56	=	55,	 // another_story_005_Message56
		another_story_005_Message57	=	56,	 // another_story_005_Message57
		another_story_005_Message58	=	57,	 // another_story_005_Message58
		another_story_005_Message59	=	58,	 // another_story_005_Message59
		another_story_005_Message60	=	59,	 // another_story_005_Message60
		/// <summary>
		/// All names here have two digits, zero-padded below 10, so sorting them as text keeps them
		/// in value order.
		/// </summary>
		another_story_005_Message61	=	60,	 // another_story_005_Message61
		another_story_005_Message62	=	61,	 // another_story_005_Message62
		another_story_005_Message63	=	62,	 // another_story_005_Message63
		another_story_005_Message64	=	63,	 // another_story_005_Message64
		another_story_005_Message65	=	64,	 // another_story_005_Message65
		another_story_005_Message66	=	65,	 // another_story_005_Message66
		another_story_005_Message67	=	66,	 // another_story_005_Message67
		another_story_005_Message68	=	67,	 // another_story_005_Message68
		another_story_005_Message69	=	68,	 // another_story_005_Message69
		another_story_005_Message70	=	69,	 // another_story_005_Message70
		another_story_005_Message71	=	70,	 // another_story_005_Message71
		another_story_005_Message72	=	71,	 // another_story_005_Message72
		another_story_005_Message73	=	72,	 // another_story_005_Message73
		another_story_005_Message74	=	73,	 // another_story_005_Message74
		another_story_005_Message75	=	74,	 // another_story_005_Message75
		another_story_005_Message76	=	75,	 // another_story_005_Message76
		another_story_005_Message77	=	76,	 // another_story_005_Message77
		another_story_005_Message78	=	77,	 // another_story_005_Message78
		another_story_005_Message79	=	78,	 // another_story_005_Message79
		another_story_005_Message80	=	79,	 // another_story_005_Message80
		/// <summary>
		/// Only the written number decides a label's value; the order of these lines matters only
		/// for the last label, because MAX follows it.
		/// </summary>
		another_story_005_Message81	=	80,	 // another_story_005_Message81
		another_story_005_Message82	=	81,	 // another_story_005_Message82
		another_story_005_Message83	=	82,	 // another_story_005_Message83
		another_story_005_Message84	=	83,	 // another_story_005_Message84
		another_story_005_Message85	=	84,	 // another_story_005_Message85
		another_story_005_Message86	=	85,	 // another_story_005_Message86
		another_story_005_Message87	=	86,	 // another_story_005_Message87
		another_story_005_Message88	=	87,	 // another_story_005_Message88
		another_story_005_Message89	=	88,	 // another_story_005_Message89
		another_story_005_Message90	=	89,	 // another_story_005_Message90
		another_story_005_Message91	=	90,	 // another_story_005_Message91
		another_story_005_Message92	=	91,	 // another_story_005_Message92
		another_story_005_Message93	=	92,	 // another_story_005_Message93
		another_story_005_Message94	=	93,	 // another_story_005_Message94
		/// <summary>
		/// Last and highest label, 94; a label appended after it without a value would take 95 and
		/// shift MAX to 96.
		/// </summary>
		another_story_005_Message95	=	94,	 // 最後のラベル用。消すと迷惑がかかる

		/// <summary>
		/// MAX gets no value, so it is one more than 94, that is 95, the label count while the
		/// values stay gapless from 0. Enum.GetValues returns MAX too, 96 entries in all.
		/// </summary>
		MAX
	};
}
