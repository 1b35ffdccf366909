/// <summary>
/// Defines an ordered set of 92 label constants for the story_044 group, followed by a MAX
/// sentinel, all wrapped in a static class with no fields or methods. Since no value is assigned,
/// each label's integer is its position counted from zero, so the numeric suffix is one more than
/// the value: story_044_Message01 is 0 and story_044_Message92 is 91.
/// </summary>
public static class story_044Message
{
    /// <summary>
    /// Members must stay in order and contiguous for the suffix-minus-one rule to hold; giving a
    /// member an explicit value that differs from its position would break that rule for it and for
    /// every member after it.
    /// </summary>
    public enum ELabels
    {
        story_044_Message01,
        story_044_Message02,
        story_044_Message03,
        story_044_Message04,
        story_044_Message05,
        story_044_Message06,
        story_044_Message07,
        story_044_Message08,
        story_044_Message09,
        story_044_Message10,
        story_044_Message11,
        story_044_Message12,
        story_044_Message13,
        story_044_Message14,
        story_044_Message15,
        story_044_Message16,
        story_044_Message17,
        story_044_Message18,
        story_044_Message19,
        story_044_Message20,
        story_044_Message21,
        story_044_Message22,
        story_044_Message23,
        story_044_Message24,
        story_044_Message25,
        story_044_Message26,
        story_044_Message27,
        story_044_Message28,
        story_044_Message29,
        story_044_Message30,
        story_044_Message31,
        story_044_Message32,
        story_044_Message33,
        story_044_Message34,
        story_044_Message35,
        story_044_Message36,
        story_044_Message37,
        story_044_Message38,
        story_044_Message39,
        story_044_Message40,
        story_044_Message41,
        story_044_Message42,
        story_044_Message43,
        story_044_Message44,
        story_044_Message45,
        story_044_Message46,
        story_044_Message47,
        story_044_Message48,
        story_044_Message49,
        story_044_Message50,
        story_044_Message51,
        story_044_Message52,
        story_044_Message53,
        story_044_Message54,
        story_044_Message55,
        story_044_Message56,
        story_044_Message57,
        story_044_Message58,
        story_044_Message59,
        story_044_Message60,
        story_044_Message61,
        story_044_Message62,
        story_044_Message63,
        story_044_Message64,
        story_044_Message65,
        story_044_Message66,
        story_044_Message67,
        story_044_Message68,
        story_044_Message69,
        story_044_Message70,
        story_044_Message71,
        story_044_Message72,
        story_044_Message73,
        story_044_Message74,
        story_044_Message75,
        story_044_Message76,
        story_044_Message77,
        story_044_Message78,
        story_044_Message79,
        story_044_Message80,
        story_044_Message81,
        story_044_Message82,
        story_044_Message83,
        story_044_Message84,
        story_044_Message85,
        story_044_Message86,
        story_044_Message87,
        story_044_Message88,
        story_044_Message89,
        story_044_Message90,
        story_044_Message91,
        story_044_Message92,
        /// <summary>
        /// MAX is 92, the number of labels, so 0 through 91 is the valid range and MAX itself names
        /// no label; an integer cast to this enum at or above 92 lies outside the set.
        /// </summary>
        MAX
    }
}
