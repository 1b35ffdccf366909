/// <summary>
/// Lists 64 labels for the story_045 group in a nested enum with a trailing MAX, inside a static
/// class that adds no other members. Values run from zero in the order written, so
/// story_045_Message01 is 0, story_045_Message33 is 32 and story_045_Message64 is 63.
/// </summary>
public static class story_045Message
{
    public enum ELabels
    {
        story_045_Message01,
        story_045_Message02,
        story_045_Message03,
        story_045_Message04,
        story_045_Message05,
        story_045_Message06,
        story_045_Message07,
        story_045_Message08,
        story_045_Message09,
        story_045_Message10,
        story_045_Message11,
        story_045_Message12,
        story_045_Message13,
        story_045_Message14,
        story_045_Message15,
        story_045_Message16,
        story_045_Message17,
        story_045_Message18,
        story_045_Message19,
        story_045_Message20,
        story_045_Message21,
        story_045_Message22,
        story_045_Message23,
        story_045_Message24,
        story_045_Message25,
        story_045_Message26,
        story_045_Message27,
        story_045_Message28,
        story_045_Message29,
        story_045_Message30,
        story_045_Message31,
        story_045_Message32,
        story_045_Message33,
        story_045_Message34,
        story_045_Message35,
        story_045_Message36,
        story_045_Message37,
        story_045_Message38,
        story_045_Message39,
        story_045_Message40,
        story_045_Message41,
        story_045_Message42,
        story_045_Message43,
        story_045_Message44,
        story_045_Message45,
        story_045_Message46,
        story_045_Message47,
        story_045_Message48,
        story_045_Message49,
        story_045_Message50,
        story_045_Message51,
        story_045_Message52,
        story_045_Message53,
        story_045_Message54,
        story_045_Message55,
        story_045_Message56,
        story_045_Message57,
        story_045_Message58,
        story_045_Message59,
        story_045_Message60,
        story_045_Message61,
        story_045_Message62,
        story_045_Message63,
        story_045_Message64,
        /// <summary>
        /// MAX is 64, equal to the label count; keeping it last means it stays equal to the count
        /// as labels are added above it, while a label placed after it would fall outside the range
        /// 0 to MAX minus one.
        /// </summary>
        MAX
    }
}
