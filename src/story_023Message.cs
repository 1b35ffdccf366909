/// <summary>
/// Carries an enum of sixty-three message labels whose integer values follow their order of
/// declaration, starting at zero and ending with MAX.
/// </summary>
public static class story_023Message
{
	/// <summary>
	/// Because values come from position, story_023_Message20 is 19 and story_023_Message63 is 62;
	/// while the sequence stays as written, a label's suffix is one more than its value.
	/// </summary>
	public enum ELabels
	{
		story_023_Message01,
		story_023_Message02,
		story_023_Message03,
		story_023_Message04,
		story_023_Message05,
		story_023_Message06,
		story_023_Message07,
		story_023_Message08,
		story_023_Message09,
		story_023_Message10,
		story_023_Message11,
		story_023_Message12,
		story_023_Message13,
		story_023_Message14,
		story_023_Message15,
		story_023_Message16,
		story_023_Message17,
		story_023_Message18,
		story_023_Message19,
		story_023_Message20,
		story_023_Message21,
		story_023_Message22,
		story_023_Message23,
		story_023_Message24,
		story_023_Message25,
		story_023_Message26,
		story_023_Message27,
		story_023_Message28,
		story_023_Message29,
		story_023_Message30,
		story_023_Message31,
		story_023_Message32,
		story_023_Message33,
		story_023_Message34,
		story_023_Message35,
		story_023_Message36,
		story_023_Message37,
		story_023_Message38,
		story_023_Message39,
		story_023_Message40,
		story_023_Message41,
		story_023_Message42,
		story_023_Message43,
		story_023_Message44,
		story_023_Message45,
		story_023_Message46,
		story_023_Message47,
		story_023_Message48,
		story_023_Message49,
		story_023_Message50,
		story_023_Message51,
		story_023_Message52,
		story_023_Message53,
		story_023_Message54,
		story_023_Message55,
		story_023_Message56,
		story_023_Message57,
		story_023_Message58,
		story_023_Message59,
		story_023_Message60,
		story_023_Message61,
		story_023_Message62,
		story_023_Message63,
		/// <summary>
		/// MAX is 63, the label count, so a range check such as value &gt;= 0 &amp;&amp; value &lt;
		/// MAX accepts exactly the sixty-three labels.
		/// </summary>
		MAX,
	};
}
