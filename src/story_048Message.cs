/// <summary>
/// Names 90 labels for the story_048 group in order, closed by a MAX value, within a static class
/// whose only member is the enum. With no explicit values, numbering is implicit and zero-based:
/// story_048_Message01 is 0, story_048_Message45 is 44 and story_048_Message90 is 89. Converting
/// either way is a cast, and ToString on a defined value returns the label's name.
/// </summary>
public static class story_048Message
{
    /// <summary>
    /// The suffixes are two-digit and unbroken from 01 to 90, which keeps the names sorting in the
    /// same order as their values; a new label belongs directly above MAX so that every existing
    /// value stays unchanged.
    /// </summary>
    public enum ELabels
    {
        story_048_Message01,
        story_048_Message02,
        story_048_Message03,
        story_048_Message04,
        story_048_Message05,
        story_048_Message06,
        story_048_Message07,
        story_048_Message08,
        story_048_Message09,
        story_048_Message10,
        story_048_Message11,
        story_048_Message12,
        story_048_Message13,
        story_048_Message14,
        story_048_Message15,
        story_048_Message16,
        story_048_Message17,
        story_048_Message18,
        story_048_Message19,
        story_048_Message20,
        story_048_Message21,
        story_048_Message22,
        story_048_Message23,
        story_048_Message24,
        story_048_Message25,
        story_048_Message26,
        story_048_Message27,
        story_048_Message28,
        story_048_Message29,
        story_048_Message30,
        story_048_Message31,
        story_048_Message32,
        story_048_Message33,
        story_048_Message34,
        story_048_Message35,
        story_048_Message36,
        story_048_Message37,
        story_048_Message38,
        story_048_Message39,
        story_048_Message40,
        story_048_Message41,
        story_048_Message42,
        story_048_Message43,
        story_048_Message44,
        story_048_Message45,
        story_048_Message46,
        story_048_Message47,
        story_048_Message48,
        story_048_Message49,
        story_048_Message50,
        story_048_Message51,
        story_048_Message52,
        story_048_Message53,
        story_048_Message54,
        story_048_Message55,
        story_048_Message56,
        story_048_Message57,
        story_048_Message58,
        story_048_Message59,
        story_048_Message60,
        story_048_Message61,
        story_048_Message62,
        story_048_Message63,
        story_048_Message64,
        story_048_Message65,
        story_048_Message66,
        story_048_Message67,
        story_048_Message68,
        story_048_Message69,
        story_048_Message70,
        story_048_Message71,
        story_048_Message72,
        story_048_Message73,
        story_048_Message74,
        story_048_Message75,
        story_048_Message76,
        story_048_Message77,
        story_048_Message78,
        story_048_Message79,
        story_048_Message80,
        story_048_Message81,
        story_048_Message82,
        story_048_Message83,
        story_048_Message84,
        story_048_Message85,
        story_048_Message86,
        story_048_Message87,
        story_048_Message88,
        story_048_Message89,
        story_048_Message90,
        /// <summary>
        /// MAX is 90, one past the last label's value of 89, and so equals the number of labels;
        /// adding labels after it would leave it smaller than the count.
        /// </summary>
        MAX
    }
}
