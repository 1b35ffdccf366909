/// <summary>
/// Holds 89 ordered labels for the story_046 group and a MAX terminator in an enum nested inside an
/// otherwise empty static class. The compiler assigns each label its zero-based position, so
/// story_046_Message01 is 0, story_046_Message50 is 49 and story_046_Message89 is 88, and the
/// underlying type is int because none is named.
/// </summary>
public static class story_046Message
{
    /// <summary>
    /// Deleting a label renumbers every label after it down by one and lowers MAX, so each
    /// remaining name keeps its suffix but later ones no longer equal their suffix minus one; an
    /// integer kept from before the change would then map to a different label.
    /// </summary>
    public enum ELabels
    {
        story_046_Message01,
        story_046_Message02,
        story_046_Message03,
        story_046_Message04,
        story_046_Message05,
        story_046_Message06,
        story_046_Message07,
        story_046_Message08,
        story_046_Message09,
        story_046_Message10,
        story_046_Message11,
        story_046_Message12,
        story_046_Message13,
        story_046_Message14,
        story_046_Message15,
        story_046_Message16,
        story_046_Message17,
        story_046_Message18,
        story_046_Message19,
        story_046_Message20,
        story_046_Message21,
        story_046_Message22,
        story_046_Message23,
        story_046_Message24,
        story_046_Message25,
        story_046_Message26,
        story_046_Message27,
        story_046_Message28,
        story_046_Message29,
        story_046_Message30,
        story_046_Message31,
        story_046_Message32,
        story_046_Message33,
        story_046_Message34,
        story_046_Message35,
        story_046_Message36,
        story_046_Message37,
        story_046_Message38,
        story_046_Message39,
        story_046_Message40,
        story_046_Message41,
        story_046_Message42,
        story_046_Message43,
        story_046_Message44,
        story_046_Message45,
        story_046_Message46,
        story_046_Message47,
        story_046_Message48,
        story_046_Message49,
        story_046_Message50,
        story_046_Message51,
        story_046_Message52,
        story_046_Message53,
        story_046_Message54,
        story_046_Message55,
        story_046_Message56,
        story_046_Message57,
        story_046_Message58,
        story_046_Message59,
        story_046_Message60,
        story_046_Message61,
        story_046_Message62,
        story_046_Message63,
        story_046_Message64,
        story_046_Message65,
        story_046_Message66,
        story_046_Message67,
        story_046_Message68,
        story_046_Message69,
        story_046_Message70,
        story_046_Message71,
        story_046_Message72,
        story_046_Message73,
        story_046_Message74,
        story_046_Message75,
        story_046_Message76,
        story_046_Message77,
        story_046_Message78,
        story_046_Message79,
        story_046_Message80,
        story_046_Message81,
        story_046_Message82,
        story_046_Message83,
        story_046_Message84,
        story_046_Message85,
        story_046_Message86,
        story_046_Message87,
        story_046_Message88,
        story_046_Message89,
        /// <summary>
        /// MAX is 89, the label count, so it bounds the valid values 0 through 88; it is a marker
        /// placed after the labels rather than a label of its own.
        /// </summary>
        MAX
    }
}
