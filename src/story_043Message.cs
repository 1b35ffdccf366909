/// <summary>
/// Declares a nested enum of 72 sequentially numbered labels plus a closing MAX, inside a static
/// class that holds nothing else and so acts only as a naming scope. No member has an explicit
/// value, so C# numbers them from zero in declaration order: story_043_Message01 is 0,
/// story_043_Message40 is 39, and story_043_Message72 is 71. Code can therefore move between a
/// label and its integer with a plain cast.
/// </summary>
public static class story_043Message
{
    public enum ELabels
    {
        story_043_Message01,
        story_043_Message02,
        story_043_Message03,
        story_043_Message04,
        story_043_Message05,
        story_043_Message06,
        story_043_Message07,
        story_043_Message08,
        story_043_Message09,
        story_043_Message10,
        story_043_Message11,
        story_043_Message12,
        story_043_Message13,
        story_043_Message14,
        story_043_Message15,
        story_043_Message16,
        story_043_Message17,
        story_043_Message18,
        story_043_Message19,
        story_043_Message20,
        story_043_Message21,
        story_043_Message22,
        story_043_Message23,
        story_043_Message24,
        story_043_Message25,
        story_043_Message26,
        story_043_Message27,
        story_043_Message28,
        story_043_Message29,
        story_043_Message30,
        story_043_Message31,
        story_043_Message32,
        story_043_Message33,
        story_043_Message34,
        story_043_Message35,
        story_043_Message36,
        story_043_Message37,
        story_043_Message38,
        story_043_Message39,
        story_043_Message40,
        story_043_Message41,
        story_043_Message42,
        story_043_Message43,
        story_043_Message44,
        story_043_Message45,
        story_043_Message46,
        story_043_Message47,
        story_043_Message48,
        story_043_Message49,
        story_043_Message50,
        story_043_Message51,
        story_043_Message52,
        story_043_Message53,
        story_043_Message54,
        story_043_Message55,
        story_043_Message56,
        story_043_Message57,
        story_043_Message58,
        story_043_Message59,
        story_043_Message60,
        story_043_Message61,
        story_043_Message62,
        story_043_Message63,
        story_043_Message64,
        story_043_Message65,
        story_043_Message66,
        story_043_Message67,
        story_043_Message68,
        story_043_Message69,
        story_043_Message70,
        story_043_Message71,
        story_043_Message72,
        /// <summary>
        /// MAX takes the next value after the last label, 72, which equals the count of labels;
        /// appending a label just before it raises MAX by one, and inserting one mid-list shifts
        /// every later value up by one.
        /// </summary>
        MAX
    }
}
