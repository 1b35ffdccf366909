
/// <summary>
/// Label indices for the first side-story chapter; each value is a zero-based position, so
/// Message01 is 0.
/// </summary>
public static class another_story_001Message
{
	/// <summary>
	/// Values run 0 to 96 without gaps, giving 97 labels.
	/// </summary>
	public enum ELabels {
		another_story_001_Message01	=	0,	 // message01
		another_story_001_Message02	=	1,	 // message02
		another_story_001_Message03	=	2,	 // message03
		another_story_001_Message04	=	3,	 // message04
		another_story_001_Message05	=	4,	 // message05
		another_story_001_Message06	=	5,	 // message06
		another_story_001_Message07	=	6,	 // message07
		another_story_001_Message08	=	7,	 // message08
		another_story_001_Message09	=	8,	 // message09
		another_story_001_Message10	=	9,	 // message10
		another_story_001_Message11	=	10,	 // message11
		another_story_001_Message12	=	11,	 // message12
		another_story_001_Message13	=	12,	 // message13
		another_story_001_Message14	=	13,	 // message14
		another_story_001_Message15	=	14,	 // message15
		another_story_001_Message16	=	15,	 // message16
		another_story_001_Message17	=	16,	 // message17
		another_story_001_Message18	=	17,	 // message18
		another_story_001_Message19	=	18,	 // message19
		another_story_001_Message20	=	19,	 // message20
		another_story_001_Message21	=	20,	 // message21
		another_story_001_Message22	=	21,	 // message22
		another_story_001_Message23	=	22,	 // message23
		another_story_001_Message24	=	23,	 // message24
		another_story_001_Message25	=	24,	 // message25
		another_story_001_Message26	=	25,	 // message26
		another_story_001_Message27	=	26,	 // message27
		another_story_001_Message28	=	27,	 // message28
		another_story_001_Message29	=	28,	 // message29
		another_story_001_Message30	=	29,	 // message30
		another_story_001_Message31	=	30,	 // message31
		another_story_001_Message32	=	31,	 // message32
		another_story_001_Message33	=	32,	 // message33
		another_story_001_Message34	=	33,	 // message34
		another_story_001_Message35	=	34,	 // message35
		another_story_001_Message36	=	35,	 // message36
		another_story_001_Message37	=	36,	 // message37
		another_story_001_Message38	=	37,	 // message38
		another_story_001_Message39	=	38,	 // message39
		another_story_001_Message40	=	39,	 // message40
		another_story_001_Message41	=	40,	 // message41
		another_story_001_Message42	=	41,	 // message42
		another_story_001_Message43	=	42,	 // message43
		another_story_001_Message44	=	43,	 // message44
		another_story_001_Message45	=	44,	 // message45
		another_story_001_Message46	=	45,	 // message46
		another_story_001_Message47	=	46,	 // message47
		another_story_001_Message48	=	47,	 // message48
		another_story_001_Message49	=	48,	 // message49
		another_story_001_Message50	=	49,	 // message50
		another_story_001_Message51	=	50,	 // message51
		another_story_001_Message52	=	51,	 // message52
		another_story_001_Message53	=	52,	 // message53
		another_story_001_Message54	=	53,	 // message54
		another_story_001_Message55	=	54,	 // message55
		another_story_001_Message56	=	55,	 // message56
		another_story_001_Message57	=	56,	 // message57
		another_story_001_Message58	=	57,	 // message58
		another_story_001_Message59	=	58,	 // message59
		another_story_001_Message60	=	59,	 // message60
		another_story_001_Message61	=	60,	 // message61
		another_story_001_Message62	=	61,	 // message62
		another_story_001_Message63	=	62,	 // message63
		another_story_001_Message64	=	63,	 // message64
		another_story_001_Message65	=	64,	 // message65
		another_story_001_Message66	=	65,	 // message66
		another_story_001_Message67	=	66,	 // message67
		another_story_001_Message68	=	67,	 // message68
		another_story_001_Message69	=	68,	 // message69
		another_story_001_Message70	=	69,	 // message70
		another_story_001_Message71	=	70,	 // message71
		another_story_001_Message72	=	71,	 // message72
		another_story_001_Message73	=	72,	 // message73
		another_story_001_Message74	=	73,	 // message74
		another_story_001_Message75	=	74,	 // message75
		another_story_001_Message76	=	75,	 // message76
		another_story_001_Message77	=	76,	 // message77
		another_story_001_Message78	=	77,	 // message78
		another_story_001_Message79	=	78,	 // message79
		another_story_001_Message80	=	79,	 // message80
		another_story_001_Message81	=	80,	 // message81
		another_story_001_Message82	=	81,	 // message82
		another_story_001_Message83	=	82,	 // message83
		another_story_001_Message84	=	83,	 // message84
		another_story_001_Message85	=	84,	 // message85
		another_story_001_Message86	=	85,	 // message86
		another_story_001_Message87	=	86,	 // message87
		another_story_001_Message88	=	87,	 // message88
		another_story_001_Message89	=	88,	 // message89
		another_story_001_Message90	=	89,	 // message90
		another_story_001_Message91	=	90,	 // message91
		another_story_001_Message92	=	91,	 // message92
		another_story_001_Message93	=	92,	 // message93
		another_story_001_Message94	=	93,	 // message94
		another_story_001_Message95	=	94,	 // message95
		another_story_001_Message96	=	95,	 // message96
		/// <summary>
		/// Keep this entry as the last label, directly before MAX.
		/// </summary>
		another_story_001_Message97	=	96,	 // 最後のラベル用。消すと迷惑がかかる

		/// <summary>
		/// MAX follows the last label and so equals the label count, 97, usable as an array size or
		/// loop bound.
		/// </summary>
		MAX
	};
}
