/*
 * Declares static holder classes that each wrap one nested enum named ELabels, whose members
 * number a fixed list of labels from 0 upward and end with a MAX entry. Nothing here runs: the
 * code only fixes integer values at compile time, and other code uses them by casting between
 * ELabels and int. In each enum shown, the values have no gaps, each label's two-digit suffix is
 * its value plus one, and MAX equals the number of labels before it. Each enum is nested in its
 * own class, so the types stay distinct, and a value from one cannot stand in for another without
 * a cast.
 */
using UnityEngine;

/// <summary>
/// The class is static and holds nothing but the nested type, so it serves only as a name
/// qualifier, as in pub_001Message.ELabels. This one has six labels.
/// </summary>
public static class pub_001Message
{
	/// <summary>
	/// Every value is written out explicitly rather than left to implicit numbering, so moving a
	/// line does not change any value; only editing a number does. The underlying type is the
	/// default, int.
	/// </summary>
	public enum ELabels
	{
		/// <summary>
		/// As value 0, this label is also default(ELabels), so an unassigned field or a fresh array
		/// slot of this type reads as this first label, since the enum has no separate empty entry.
		/// </summary>
		pub_001_Message01 = 0,
		pub_001_Message02 = 1,
		pub_001_Message03 = 2,
		pub_001_Message04 = 3,
		pub_001_Message05 = 4,
		pub_001_Message06 = 5,
		/// <summary>
		/// MAX is 6, the count of labels 0 through 5, so a loop running while i &lt; (int)MAX
		/// visits each label once, and an array sized by it has one slot per label. MAX is itself a
		/// member, so Enum.GetValues on this type returns seven values, not six.
		/// </summary>
		MAX = 6,
	}
}
/// <summary>
/// Five labels. This ELabels is a separate type from pub_001Message.ELabels, even though both have
/// a Message01 at value 0.
/// </summary>
public static class pub_002Message
{
	public enum ELabels
	{
		pub_002_Message01 = 0,
		pub_002_Message02 = 1,
		pub_002_Message03 = 2,
		pub_002_Message04 = 3,
		pub_002_Message05 = 4,
		/// <summary>
		/// MAX is 5: pub_002_Message05 is 4, and MAX sits one past it. A sixth label would need the
		/// value 5, with MAX moved to 6, or MAX would stop matching the count.
		/// </summary>
		MAX = 5,
	}
}
/// <summary>
/// Five labels, numbered and bounded exactly like pub_002Message.
/// </summary>
public static class pub_003Message
{
	public enum ELabels
	{
		pub_003_Message01 = 0,
		pub_003_Message02 = 1,
		pub_003_Message03 = 2,
		pub_003_Message04 = 3,
		pub_003_Message05 = 4,
		/// <summary>
		/// A raw int checked with 0 &lt;= i &lt; (int)MAX is the range these values support. C#
		/// lets any int be cast to ELabels, so a value such as 7 converts without error even though
		/// no label carries it.
		/// </summary>
		MAX = 5,
	}
}
/// <summary>
/// Eight labels, the most of any pub enum.
/// </summary>
public static class pub_004Message
{
	public enum ELabels
	{
		pub_004_Message01 = 0,
		pub_004_Message02 = 1,
		pub_004_Message03 = 2,
		pub_004_Message04 = 3,
		pub_004_Message05 = 4,
		pub_004_Message06 = 5,
		pub_004_Message07 = 6,
		pub_004_Message08 = 7,
		/// <summary>
		/// Worked case: pub_004_Message08 carries 7 because the suffix counts from 1 while values
		/// count from 0, and MAX is 8, the number of labels.
		/// </summary>
		MAX = 8,
	}
}
/// <summary>
/// From here through pub_019Message, each enum holds a single label, so 0 is the only value that
/// names a label.
/// </summary>
public static class pub_005Message
{
	public enum ELabels
	{
		pub_005_Message01 = 0,
		/// <summary>
		/// MAX is 1, so a loop bounded by it runs one pass with index 0. Casting 1 back to ELabels
		/// yields MAX itself, not a label.
		/// </summary>
		MAX = 1,
	}
}
public static class pub_006Message
{
	public enum ELabels
	{
		/// <summary>
		/// The lone label at 0 is also this enum's default value, so an uninitialized variable of
		/// this type already equals it.
		/// </summary>
		pub_006_Message01 = 0,
		MAX = 1,
	}
}
public static class pub_007Message
{
	public enum ELabels
	{
		pub_007_Message01 = 0,
		MAX = 1,
	}
}
public static class pub_008Message
{
	public enum ELabels
	{
		pub_008_Message01 = 0,
		MAX = 1,
	}
}
public static class pub_009Message
{
	public enum ELabels
	{
		pub_009_Message01 = 0,
		MAX = 1,
	}
}
/// <summary>
/// Single-label enum, still its own type: a pub_010Message.ELabels and a pub_011Message.ELabels
/// cannot be compared with == unless one side is cast.
/// </summary>
public static class pub_010Message
{
	public enum ELabels
	{
		pub_010_Message01 = 0,
		MAX = 1,
	}
}
public static class pub_011Message
{
	public enum ELabels
	{
		pub_011_Message01 = 0,
		MAX = 1,
	}
}
public static class pub_012Message
{
	public enum ELabels
	{
		pub_012_Message01 = 0,
		MAX = 1,
	}
}
public static class pub_013Message
{
	public enum ELabels
	{
		pub_013_Message01 = 0,
		MAX = 1,
	}
}
/// <summary>
/// One label at 0 and MAX at 1, the same pattern as pub_005Message.
/// </summary>
public static class pub_014Message
{
	public enum ELabels
	{
		pub_014_Message01 = 0,
		MAX = 1,
	}
}
public static class pub_015Message
{
	public enum ELabels
	{
		pub_015_Message01 = 0,
		MAX = 1,
	}
}
public static class pub_016Message
{
	public enum ELabels
	{
		pub_016_Message01 = 0,
		MAX = 1,
	}
}
public static class pub_017Message
{
	public enum ELabels
	{
		pub_017_Message01 = 0,
		MAX = 1,
	}
}
public static class pub_018Message
{
	public enum ELabels
	{
		pub_018_Message01 = 0,
		MAX = 1,
	}
}
/// <summary>
/// Last single-label enum in the pub series; its MAX of 1 follows the same count rule.
/// </summary>
public static class pub_019Message
{
	public enum ELabels
	{
		pub_019_Message01 = 0,
		MAX = 1,
	}
}
/// <summary>
/// Opens the story series, whose enums are much longer. This one holds sixty-one labels.
/// </summary>
public static class story_001Message
{
	/// <summary>
	/// The values run from 0 with no gaps, so a label's value works directly as a zero-based
	/// position, and value + 1 gives the two-digit number in its name.
	/// </summary>
	public enum ELabels
	{
		/// <summary>
		/// Value 0, and therefore also default(ELabels) for this enum.
		/// </summary>
		story_001_Message01 = 0,
		story_001_Message02 = 1,
		story_001_Message03 = 2,
		story_001_Message04 = 3,
		story_001_Message05 = 4,
		story_001_Message06 = 5,
		story_001_Message07 = 6,
		story_001_Message08 = 7,
		story_001_Message09 = 8,
		story_001_Message10 = 9,
		story_001_Message11 = 10,
		story_001_Message12 = 11,
		story_001_Message13 = 12,
		story_001_Message14 = 13,
		story_001_Message15 = 14,
		story_001_Message16 = 15,
		story_001_Message17 = 16,
		story_001_Message18 = 17,
		story_001_Message19 = 18,
		story_001_Message20 = 19,
		story_001_Message21 = 20,
		story_001_Message22 = 21,
		story_001_Message23 = 22,
		story_001_Message24 = 23,
		story_001_Message25 = 24,
		story_001_Message26 = 25,
		story_001_Message27 = 26,
		story_001_Message28 = 27,
		story_001_Message29 = 28,
		/// <summary>
		/// Mid-list check: Message30 is 29, so the suffix-minus-one rule still holds here.
		/// </summary>
		story_001_Message30 = 29,
		story_001_Message31 = 30,
		story_001_Message32 = 31,
		story_001_Message33 = 32,
		story_001_Message34 = 33,
		story_001_Message35 = 34,
		story_001_Message36 = 35,
		story_001_Message37 = 36,
		story_001_Message38 = 37,
		story_001_Message39 = 38,
		story_001_Message40 = 39,
		story_001_Message41 = 40,
		story_001_Message42 = 41,
		story_001_Message43 = 42,
		story_001_Message44 = 43,
		story_001_Message45 = 44,
		story_001_Message46 = 45,
		story_001_Message47 = 46,
		story_001_Message48 = 47,
		story_001_Message49 = 48,
		story_001_Message50 = 49,
		story_001_Message51 = 50,
		story_001_Message52 = 51,
		story_001_Message53 = 52,
		story_001_Message54 = 53,
		story_001_Message55 = 54,
		story_001_Message56 = 55,
		story_001_Message57 = 56,
		story_001_Message58 = 57,
		story_001_Message59 = 58,
		story_001_Message60 = 59,
		story_001_Message61 = 60,
		/// <summary>
		/// MAX is 61: the last label, story_001_Message61, has 60, and MAX follows it. Because
		/// values are explicit, a label inserted before MAX without renumbering would share a
		/// number with another member, which C# accepts silently, and MAX would no longer equal the
		/// count.
		/// </summary>
		MAX = 61,
	}
}
/// <summary>
/// Thirty-eight labels, values 0 through 37.
/// </summary>
public static class story_002Message
{
	public enum ELabels
	{
		story_002_Message01 = 0,
		story_002_Message02 = 1,
		story_002_Message03 = 2,
		story_002_Message04 = 3,
		story_002_Message05 = 4,
		story_002_Message06 = 5,
		story_002_Message07 = 6,
		story_002_Message08 = 7,
		story_002_Message09 = 8,
		story_002_Message10 = 9,
		story_002_Message11 = 10,
		story_002_Message12 = 11,
		story_002_Message13 = 12,
		story_002_Message14 = 13,
		story_002_Message15 = 14,
		story_002_Message16 = 15,
		story_002_Message17 = 16,
		story_002_Message18 = 17,
		story_002_Message19 = 18,
		story_002_Message20 = 19,
		story_002_Message21 = 20,
		story_002_Message22 = 21,
		story_002_Message23 = 22,
		story_002_Message24 = 23,
		story_002_Message25 = 24,
		story_002_Message26 = 25,
		story_002_Message27 = 26,
		story_002_Message28 = 27,
		story_002_Message29 = 28,
		story_002_Message30 = 29,
		story_002_Message31 = 30,
		story_002_Message32 = 31,
		story_002_Message33 = 32,
		story_002_Message34 = 33,
		story_002_Message35 = 34,
		story_002_Message36 = 35,
		story_002_Message37 = 36,
		story_002_Message38 = 37,
		/// <summary>
		/// MAX is 38. Calling ToString on (ELabels)38 gives "MAX", while any higher int prints as a
		/// bare number, because no member has that value.
		/// </summary>
		MAX = 38,
	}
}
/// <summary>
/// Forty-nine labels, values 0 through 48.
/// </summary>
public static class story_003Message
{
	public enum ELabels
	{
		story_003_Message01 = 0,
		story_003_Message02 = 1,
		story_003_Message03 = 2,
		story_003_Message04 = 3,
		story_003_Message05 = 4,
		story_003_Message06 = 5,
		story_003_Message07 = 6,
		story_003_Message08 = 7,
		story_003_Message09 = 8,
		story_003_Message10 = 9,
		story_003_Message11 = 10,
		story_003_Message12 = 11,
		story_003_Message13 = 12,
		story_003_Message14 = 13,
		story_003_Message15 = 14,
		story_003_Message16 = 15,
		story_003_Message17 = 16,
		story_003_Message18 = 17,
		story_003_Message19 = 18,
		story_003_Message20 = 19,
		story_003_Message21 = 20,
		story_003_Message22 = 21,
		story_003_Message23 = 22,
		story_003_Message24 = 23,
		story_003_Message25 = 24,
		story_003_Message26 = 25,
		story_003_Message27 = 26,
		story_003_Message28 = 27,
		story_003_Message29 = 28,
		story_003_Message30 = 29,
		story_003_Message31 = 30,
		story_003_Message32 = 31,
		story_003_Message33 = 32,
		story_003_Message34 = 33,
		story_003_Message35 = 34,
		story_003_Message36 = 35,
		story_003_Message37 = 36,
		story_003_Message38 = 37,
		story_003_Message39 = 38,
		story_003_Message40 = 39,
		story_003_Message41 = 40,
		story_003_Message42 = 41,
		story_003_Message43 = 42,
		story_003_Message44 = 43,
		story_003_Message45 = 44,
		story_003_Message46 = 45,
		story_003_Message47 = 46,
		story_003_Message48 = 47,
		story_003_Message49 = 48,
		/// <summary>
		/// MAX is 49, one past story_003_Message49 at 48.
		/// </summary>
		MAX = 49,
	}
}
/// <summary>
/// Fifty-four labels, the same count as story_012Message, though the two enum types are unrelated.
/// </summary>
public static class story_004Message
{
	public enum ELabels
	{
		story_004_Message01 = 0,
		story_004_Message02 = 1,
		story_004_Message03 = 2,
		story_004_Message04 = 3,
		story_004_Message05 = 4,
		story_004_Message06 = 5,
		story_004_Message07 = 6,
		story_004_Message08 = 7,
		story_004_Message09 = 8,
		story_004_Message10 = 9,
		story_004_Message11 = 10,
		story_004_Message12 = 11,
		story_004_Message13 = 12,
		story_004_Message14 = 13,
		story_004_Message15 = 14,
		story_004_Message16 = 15,
		story_004_Message17 = 16,
		story_004_Message18 = 17,
		story_004_Message19 = 18,
		story_004_Message20 = 19,
		story_004_Message21 = 20,
		story_004_Message22 = 21,
		story_004_Message23 = 22,
		story_004_Message24 = 23,
		story_004_Message25 = 24,
		story_004_Message26 = 25,
		story_004_Message27 = 26,
		story_004_Message28 = 27,
		story_004_Message29 = 28,
		story_004_Message30 = 29,
		story_004_Message31 = 30,
		story_004_Message32 = 31,
		story_004_Message33 = 32,
		story_004_Message34 = 33,
		story_004_Message35 = 34,
		story_004_Message36 = 35,
		story_004_Message37 = 36,
		story_004_Message38 = 37,
		story_004_Message39 = 38,
		story_004_Message40 = 39,
		story_004_Message41 = 40,
		story_004_Message42 = 41,
		story_004_Message43 = 42,
		story_004_Message44 = 43,
		story_004_Message45 = 44,
		story_004_Message46 = 45,
		story_004_Message47 = 46,
		story_004_Message48 = 47,
		story_004_Message49 = 48,
		story_004_Message50 = 49,
		story_004_Message51 = 50,
		story_004_Message52 = 51,
		story_004_Message53 = 52,
		story_004_Message54 = 53,
		/// <summary>
		/// MAX is 54; story_004_Message54 is 53.
		/// </summary>
		MAX = 54,
	}
}
/// <summary>
/// Fifty-two labels, values 0 through 51.
/// </summary>
public static class story_005Message
{
	public enum ELabels
	{
		story_005_Message01 = 0,
		story_005_Message02 = 1,
		story_005_Message03 = 2,
		story_005_Message04 = 3,
		story_005_Message05 = 4,
		story_005_Message06 = 5,
		story_005_Message07 = 6,
		story_005_Message08 = 7,
		story_005_Message09 = 8,
		story_005_Message10 = 9,
		story_005_Message11 = 10,
		story_005_Message12 = 11,
		story_005_Message13 = 12,
		story_005_Message14 = 13,
		story_005_Message15 = 14,
		story_005_Message16 = 15,
		story_005_Message17 = 16,
		story_005_Message18 = 17,
		story_005_Message19 = 18,
		story_005_Message20 = 19,
		story_005_Message21 = 20,
		story_005_Message22 = 21,
		story_005_Message23 = 22,
		story_005_Message24 = 23,
		story_005_Message25 = 24,
		story_005_Message26 = 25,
		story_005_Message27 = 26,
		story_005_Message28 = 27,
		story_005_Message29 = 28,
		story_005_Message30 = 29,
		story_005_Message31 = 30,
		story_005_Message32 = 31,
		story_005_Message33 = 32,
		story_005_Message34 = 33,
		story_005_Message35 = 34,
		story_005_Message36 = 35,
		story_005_Message37 = 36,
		story_005_Message38 = 37,
		story_005_Message39 = 38,
		story_005_Message40 = 39,
		story_005_Message41 = 40,
		story_005_Message42 = 41,
		story_005_Message43 = 42,
		story_005_Message44 = 43,
		story_005_Message45 = 44,
		story_005_Message46 = 45,
		story_005_Message47 = 46,
		story_005_Message48 = 47,
		story_005_Message49 = 48,
		story_005_Message50 = 49,
		story_005_Message51 = 50,
		story_005_Message52 = 51,
		/// <summary>
		/// MAX is 52, the count of labels above it.
		/// </summary>
		MAX = 52,
	}
}
/// <summary>
/// Forty-seven labels, values 0 through 46.
/// </summary>
public static class story_006Message
{
	public enum ELabels
	{
		story_006_Message01 = 0,
		story_006_Message02 = 1,
		story_006_Message03 = 2,
		story_006_Message04 = 3,
		story_006_Message05 = 4,
		story_006_Message06 = 5,
		story_006_Message07 = 6,
		story_006_Message08 = 7,
		story_006_Message09 = 8,
		story_006_Message10 = 9,
		story_006_Message11 = 10,
		story_006_Message12 = 11,
		story_006_Message13 = 12,
		story_006_Message14 = 13,
		story_006_Message15 = 14,
		story_006_Message16 = 15,
		story_006_Message17 = 16,
		story_006_Message18 = 17,
		story_006_Message19 = 18,
		story_006_Message20 = 19,
		story_006_Message21 = 20,
		story_006_Message22 = 21,
		story_006_Message23 = 22,
		story_006_Message24 = 23,
		story_006_Message25 = 24,
		story_006_Message26 = 25,
		story_006_Message27 = 26,
		story_006_Message28 = 27,
		story_006_Message29 = 28,
		story_006_Message30 = 29,
		story_006_Message31 = 30,
		story_006_Message32 = 31,
		story_006_Message33 = 32,
		story_006_Message34 = 33,
		story_006_Message35 = 34,
		story_006_Message36 = 35,
		story_006_Message37 = 36,
		story_006_Message38 = 37,
		story_006_Message39 = 38,
		story_006_Message40 = 39,
		story_006_Message41 = 40,
		story_006_Message42 = 41,
		story_006_Message43 = 42,
		story_006_Message44 = 43,
		story_006_Message45 = 44,
		story_006_Message46 = 45,
		story_006_Message47 = 46,
		/// <summary>
		/// MAX is 47; an array sized by it has indices 0 to 46, one per label.
		/// </summary>
		MAX = 47,
	}
}
/// <summary>
/// Forty-three labels, the same count as story_009Message.
/// </summary>
public static class story_007Message
{
	public enum ELabels
	{
		story_007_Message01 = 0,
		story_007_Message02 = 1,
		story_007_Message03 = 2,
		story_007_Message04 = 3,
		story_007_Message05 = 4,
		story_007_Message06 = 5,
		story_007_Message07 = 6,
		story_007_Message08 = 7,
		story_007_Message09 = 8,
		story_007_Message10 = 9,
		story_007_Message11 = 10,
		story_007_Message12 = 11,
		story_007_Message13 = 12,
		story_007_Message14 = 13,
		story_007_Message15 = 14,
		story_007_Message16 = 15,
		story_007_Message17 = 16,
		story_007_Message18 = 17,
		story_007_Message19 = 18,
		story_007_Message20 = 19,
		story_007_Message21 = 20,
		story_007_Message22 = 21,
		story_007_Message23 = 22,
		story_007_Message24 = 23,
		story_007_Message25 = 24,
		story_007_Message26 = 25,
		story_007_Message27 = 26,
		story_007_Message28 = 27,
		story_007_Message29 = 28,
		story_007_Message30 = 29,
		story_007_Message31 = 30,
		story_007_Message32 = 31,
		story_007_Message33 = 32,
		story_007_Message34 = 33,
		story_007_Message35 = 34,
		story_007_Message36 = 35,
		story_007_Message37 = 36,
		story_007_Message38 = 37,
		story_007_Message39 = 38,
		story_007_Message40 = 39,
		story_007_Message41 = 40,
		story_007_Message42 = 41,
		story_007_Message43 = 42,
		/// <summary>
		/// MAX is 43, one past story_007_Message43 at 42.
		/// </summary>
		MAX = 43,
	}
}
/// <summary>
/// Thirty-six labels, the fewest in the story series.
/// </summary>
public static class story_008Message
{
	public enum ELabels
	{
		story_008_Message01 = 0,
		story_008_Message02 = 1,
		story_008_Message03 = 2,
		story_008_Message04 = 3,
		story_008_Message05 = 4,
		story_008_Message06 = 5,
		story_008_Message07 = 6,
		story_008_Message08 = 7,
		story_008_Message09 = 8,
		story_008_Message10 = 9,
		story_008_Message11 = 10,
		story_008_Message12 = 11,
		story_008_Message13 = 12,
		story_008_Message14 = 13,
		story_008_Message15 = 14,
		story_008_Message16 = 15,
		story_008_Message17 = 16,
		story_008_Message18 = 17,
		story_008_Message19 = 18,
		story_008_Message20 = 19,
		story_008_Message21 = 20,
		story_008_Message22 = 21,
		story_008_Message23 = 22,
		story_008_Message24 = 23,
		story_008_Message25 = 24,
		story_008_Message26 = 25,
		story_008_Message27 = 26,
		story_008_Message28 = 27,
		story_008_Message29 = 28,
		story_008_Message30 = 29,
		story_008_Message31 = 30,
		story_008_Message32 = 31,
		story_008_Message33 = 32,
		story_008_Message34 = 33,
		story_008_Message35 = 34,
		story_008_Message36 = 35,
		/// <summary>
		/// MAX is 36, so the valid label values are 0 through 35.
		/// </summary>
		MAX = 36,
	}
}
/// <summary>
/// Forty-three labels, values 0 through 42.
/// </summary>
public static class story_009Message
{
	public enum ELabels
	{
		story_009_Message01 = 0,
		story_009_Message02 = 1,
		story_009_Message03 = 2,
		story_009_Message04 = 3,
		story_009_Message05 = 4,
		story_009_Message06 = 5,
		story_009_Message07 = 6,
		story_009_Message08 = 7,
		story_009_Message09 = 8,
		story_009_Message10 = 9,
		story_009_Message11 = 10,
		story_009_Message12 = 11,
		story_009_Message13 = 12,
		story_009_Message14 = 13,
		story_009_Message15 = 14,
		story_009_Message16 = 15,
		story_009_Message17 = 16,
		story_009_Message18 = 17,
		story_009_Message19 = 18,
		story_009_Message20 = 19,
		story_009_Message21 = 20,
		story_009_Message22 = 21,
		story_009_Message23 = 22,
		story_009_Message24 = 23,
		story_009_Message25 = 24,
		story_009_Message26 = 25,
		story_009_Message27 = 26,
		story_009_Message28 = 27,
		story_009_Message29 = 28,
		story_009_Message30 = 29,
		story_009_Message31 = 30,
		story_009_Message32 = 31,
		story_009_Message33 = 32,
		story_009_Message34 = 33,
		story_009_Message35 = 34,
		story_009_Message36 = 35,
		story_009_Message37 = 36,
		story_009_Message38 = 37,
		story_009_Message39 = 38,
		story_009_Message40 = 39,
		story_009_Message41 = 40,
		story_009_Message42 = 41,
		story_009_Message43 = 42,
		/// <summary>
		/// MAX is 43; a cast of 43 gives MAX rather than a label.
		/// </summary>
		MAX = 43,
	}
}
/// <summary>
/// Fifty-eight labels, values 0 through 57.
/// </summary>
public static class story_010Message
{
	public enum ELabels
	{
		story_010_Message01 = 0,
		story_010_Message02 = 1,
		story_010_Message03 = 2,
		story_010_Message04 = 3,
		story_010_Message05 = 4,
		story_010_Message06 = 5,
		story_010_Message07 = 6,
		story_010_Message08 = 7,
		story_010_Message09 = 8,
		story_010_Message10 = 9,
		story_010_Message11 = 10,
		story_010_Message12 = 11,
		story_010_Message13 = 12,
		story_010_Message14 = 13,
		story_010_Message15 = 14,
		story_010_Message16 = 15,
		story_010_Message17 = 16,
		story_010_Message18 = 17,
		story_010_Message19 = 18,
		story_010_Message20 = 19,
		story_010_Message21 = 20,
		story_010_Message22 = 21,
		story_010_Message23 = 22,
		story_010_Message24 = 23,
		story_010_Message25 = 24,
		story_010_Message26 = 25,
		story_010_Message27 = 26,
		story_010_Message28 = 27,
		story_010_Message29 = 28,
		story_010_Message30 = 29,
		story_010_Message31 = 30,
		story_010_Message32 = 31,
		story_010_Message33 = 32,
		story_010_Message34 = 33,
		story_010_Message35 = 34,
		story_010_Message36 = 35,
		story_010_Message37 = 36,
		story_010_Message38 = 37,
		story_010_Message39 = 38,
		story_010_Message40 = 39,
		story_010_Message41 = 40,
		story_010_Message42 = 41,
		story_010_Message43 = 42,
		story_010_Message44 = 43,
		story_010_Message45 = 44,
		story_010_Message46 = 45,
		story_010_Message47 = 46,
		story_010_Message48 = 47,
		story_010_Message49 = 48,
		story_010_Message50 = 49,
		story_010_Message51 = 50,
		story_010_Message52 = 51,
		story_010_Message53 = 52,
		story_010_Message54 = 53,
		story_010_Message55 = 54,
		story_010_Message56 = 55,
		story_010_Message57 = 56,
		story_010_Message58 = 57,
		/// <summary>
		/// MAX is 58, one past story_010_Message58 at 57.
		/// </summary>
		MAX = 58,
	}
}
/// <summary>
/// Forty-five labels, values 0 through 44.
/// </summary>
public static class story_011Message
{
	public enum ELabels
	{
		story_011_Message01 = 0,
		story_011_Message02 = 1,
		story_011_Message03 = 2,
		story_011_Message04 = 3,
		story_011_Message05 = 4,
		story_011_Message06 = 5,
		story_011_Message07 = 6,
		story_011_Message08 = 7,
		story_011_Message09 = 8,
		story_011_Message10 = 9,
		story_011_Message11 = 10,
		story_011_Message12 = 11,
		story_011_Message13 = 12,
		story_011_Message14 = 13,
		story_011_Message15 = 14,
		story_011_Message16 = 15,
		story_011_Message17 = 16,
		story_011_Message18 = 17,
		story_011_Message19 = 18,
		story_011_Message20 = 19,
		story_011_Message21 = 20,
		story_011_Message22 = 21,
		story_011_Message23 = 22,
		story_011_Message24 = 23,
		story_011_Message25 = 24,
		story_011_Message26 = 25,
		story_011_Message27 = 26,
		story_011_Message28 = 27,
		story_011_Message29 = 28,
		story_011_Message30 = 29,
		story_011_Message31 = 30,
		story_011_Message32 = 31,
		story_011_Message33 = 32,
		story_011_Message34 = 33,
		story_011_Message35 = 34,
		story_011_Message36 = 35,
		story_011_Message37 = 36,
		story_011_Message38 = 37,
		story_011_Message39 = 38,
		story_011_Message40 = 39,
		story_011_Message41 = 40,
		story_011_Message42 = 41,
		story_011_Message43 = 42,
		story_011_Message44 = 43,
		story_011_Message45 = 44,
		/// <summary>
		/// MAX is 45, matching the label count.
		/// </summary>
		MAX = 45,
	}
}
/// <summary>
/// Fifty-four labels, values 0 through 53.
/// </summary>
public static class story_012Message
{
	public enum ELabels
	{
		story_012_Message01 = 0,
		story_012_Message02 = 1,
		story_012_Message03 = 2,
		story_012_Message04 = 3,
		story_012_Message05 = 4,
		story_012_Message06 = 5,
		story_012_Message07 = 6,
		story_012_Message08 = 7,
		story_012_Message09 = 8,
		story_012_Message10 = 9,
		story_012_Message11 = 10,
		story_012_Message12 = 11,
		story_012_Message13 = 12,
		story_012_Message14 = 13,
		story_012_Message15 = 14,
		story_012_Message16 = 15,
		story_012_Message17 = 16,
		story_012_Message18 = 17,
		story_012_Message19 = 18,
		story_012_Message20 = 19,
		story_012_Message21 = 20,
		story_012_Message22 = 21,
		story_012_Message23 = 22,
		story_012_Message24 = 23,
		story_012_Message25 = 24,
		story_012_Message26 = 25,
		story_012_Message27 = 26,
		story_012_Message28 = 27,
		story_012_Message29 = 28,
		story_012_Message30 = 29,
		story_012_Message31 = 30,
		story_012_Message32 = 31,
		story_012_Message33 = 32,
		story_012_Message34 = 33,
		story_012_Message35 = 34,
		story_012_Message36 = 35,
		story_012_Message37 = 36,
		story_012_Message38 = 37,
		story_012_Message39 = 38,
		story_012_Message40 = 39,
		story_012_Message41 = 40,
		story_012_Message42 = 41,
		story_012_Message43 = 42,
		story_012_Message44 = 43,
		story_012_Message45 = 44,
		story_012_Message46 = 45,
		story_012_Message47 = 46,
		story_012_Message48 = 47,
		story_012_Message49 = 48,
		story_012_Message50 = 49,
		story_012_Message51 = 50,
		story_012_Message52 = 51,
		story_012_Message53 = 52,
		story_012_Message54 = 53,
		/// <summary>
		/// MAX is 54; story_012_Message54 is 53.
		/// </summary>
		MAX = 54,
	}
}
/// <summary>
/// Sixty-six labels, values 0 through 65.
/// </summary>
public static class story_013Message
{
	public enum ELabels
	{
		story_013_Message01 = 0,
		story_013_Message02 = 1,
		story_013_Message03 = 2,
		story_013_Message04 = 3,
		story_013_Message05 = 4,
		story_013_Message06 = 5,
		story_013_Message07 = 6,
		story_013_Message08 = 7,
		story_013_Message09 = 8,
		story_013_Message10 = 9,
		story_013_Message11 = 10,
		story_013_Message12 = 11,
		story_013_Message13 = 12,
		story_013_Message14 = 13,
		story_013_Message15 = 14,
		story_013_Message16 = 15,
		story_013_Message17 = 16,
		story_013_Message18 = 17,
		story_013_Message19 = 18,
		story_013_Message20 = 19,
		story_013_Message21 = 20,
		story_013_Message22 = 21,
		story_013_Message23 = 22,
		story_013_Message24 = 23,
		story_013_Message25 = 24,
		story_013_Message26 = 25,
		story_013_Message27 = 26,
		story_013_Message28 = 27,
		story_013_Message29 = 28,
		story_013_Message30 = 29,
		story_013_Message31 = 30,
		story_013_Message32 = 31,
		story_013_Message33 = 32,
		story_013_Message34 = 33,
		story_013_Message35 = 34,
		story_013_Message36 = 35,
		story_013_Message37 = 36,
		story_013_Message38 = 37,
		story_013_Message39 = 38,
		story_013_Message40 = 39,
		story_013_Message41 = 40,
		story_013_Message42 = 41,
		story_013_Message43 = 42,
		story_013_Message44 = 43,
		story_013_Message45 = 44,
		story_013_Message46 = 45,
		story_013_Message47 = 46,
		story_013_Message48 = 47,
		story_013_Message49 = 48,
		story_013_Message50 = 49,
		story_013_Message51 = 50,
		story_013_Message52 = 51,
		story_013_Message53 = 52,
		story_013_Message54 = 53,
		story_013_Message55 = 54,
		story_013_Message56 = 55,
		story_013_Message57 = 56,
		story_013_Message58 = 57,
		story_013_Message59 = 58,
		story_013_Message60 = 59,
		story_013_Message61 = 60,
		story_013_Message62 = 61,
		story_013_Message63 = 62,
		story_013_Message64 = 63,
		story_013_Message65 = 64,
		story_013_Message66 = 65,
		/// <summary>
		/// MAX is 66, one past story_013_Message66 at 65.
		/// </summary>
		MAX = 66,
	}
}
/// <summary>
/// Sixty-two labels, values 0 through 61.
/// </summary>
public static class story_014Message
{
	public enum ELabels
	{
		story_014_Message01 = 0,
		story_014_Message02 = 1,
		story_014_Message03 = 2,
		story_014_Message04 = 3,
		story_014_Message05 = 4,
		story_014_Message06 = 5,
		story_014_Message07 = 6,
		story_014_Message08 = 7,
		story_014_Message09 = 8,
		story_014_Message10 = 9,
		story_014_Message11 = 10,
		story_014_Message12 = 11,
		story_014_Message13 = 12,
		story_014_Message14 = 13,
		story_014_Message15 = 14,
		story_014_Message16 = 15,
		story_014_Message17 = 16,
		story_014_Message18 = 17,
		story_014_Message19 = 18,
		story_014_Message20 = 19,
		story_014_Message21 = 20,
		story_014_Message22 = 21,
		story_014_Message23 = 22,
		story_014_Message24 = 23,
		story_014_Message25 = 24,
		story_014_Message26 = 25,
		story_014_Message27 = 26,
		story_014_Message28 = 27,
		story_014_Message29 = 28,
		story_014_Message30 = 29,
		story_014_Message31 = 30,
		story_014_Message32 = 31,
		story_014_Message33 = 32,
		story_014_Message34 = 33,
		story_014_Message35 = 34,
		story_014_Message36 = 35,
		story_014_Message37 = 36,
		story_014_Message38 = 37,
		story_014_Message39 = 38,
		story_014_Message40 = 39,
		story_014_Message41 = 40,
		story_014_Message42 = 41,
		story_014_Message43 = 42,
		story_014_Message44 = 43,
		story_014_Message45 = 44,
		story_014_Message46 = 45,
		story_014_Message47 = 46,
		story_014_Message48 = 47,
		story_014_Message49 = 48,
		story_014_Message50 = 49,
		story_014_Message51 = 50,
		story_014_Message52 = 51,
		story_014_Message53 = 52,
		story_014_Message54 = 53,
		story_014_Message55 = 54,
		story_014_Message56 = 55,
		story_014_Message57 = 56,
		story_014_Message58 = 57,
		story_014_Message59 = 58,
		story_014_Message60 = 59,
		story_014_Message61 = 60,
		story_014_Message62 = 61,
		/// <summary>
		/// MAX is 62, the count of labels above it.
		/// </summary>
		MAX = 62,
	}
}
/// <summary>
/// Seventy-five labels, the longest enum in the file.
/// </summary>
public static class story_015Message
{
	public enum ELabels
	{
		story_015_Message01 = 0,
		story_015_Message02 = 1,
		story_015_Message03 = 2,
		story_015_Message04 = 3,
		story_015_Message05 = 4,
		story_015_Message06 = 5,
		story_015_Message07 = 6,
		story_015_Message08 = 7,
		story_015_Message09 = 8,
		story_015_Message10 = 9,
		story_015_Message11 = 10,
		story_015_Message12 = 11,
		story_015_Message13 = 12,
		story_015_Message14 = 13,
		story_015_Message15 = 14,
		story_015_Message16 = 15,
		story_015_Message17 = 16,
		story_015_Message18 = 17,
		story_015_Message19 = 18,
		story_015_Message20 = 19,
		story_015_Message21 = 20,
		story_015_Message22 = 21,
		story_015_Message23 = 22,
		story_015_Message24 = 23,
		story_015_Message25 = 24,
		story_015_Message26 = 25,
		story_015_Message27 = 26,
		story_015_Message28 = 27,
		story_015_Message29 = 28,
		story_015_Message30 = 29,
		story_015_Message31 = 30,
		story_015_Message32 = 31,
		story_015_Message33 = 32,
		story_015_Message34 = 33,
		story_015_Message35 = 34,
		story_015_Message36 = 35,
		story_015_Message37 = 36,
		story_015_Message38 = 37,
		story_015_Message39 = 38,
		story_015_Message40 = 39,
		story_015_Message41 = 40,
		story_015_Message42 = 41,
		story_015_Message43 = 42,
		story_015_Message44 = 43,
		story_015_Message45 = 44,
		story_015_Message46 = 45,
		story_015_Message47 = 46,
		story_015_Message48 = 47,
		story_015_Message49 = 48,
		story_015_Message50 = 49,
		story_015_Message51 = 50,
		story_015_Message52 = 51,
		story_015_Message53 = 52,
		story_015_Message54 = 53,
		story_015_Message55 = 54,
		story_015_Message56 = 55,
		story_015_Message57 = 56,
		story_015_Message58 = 57,
		story_015_Message59 = 58,
		story_015_Message60 = 59,
		story_015_Message61 = 60,
		story_015_Message62 = 61,
		story_015_Message63 = 62,
		story_015_Message64 = 63,
		story_015_Message65 = 64,
		story_015_Message66 = 65,
		story_015_Message67 = 66,
		story_015_Message68 = 67,
		story_015_Message69 = 68,
		story_015_Message70 = 69,
		story_015_Message71 = 70,
		story_015_Message72 = 71,
		story_015_Message73 = 72,
		story_015_Message74 = 73,
		story_015_Message75 = 74,
		/// <summary>
		/// MAX is 75: story_015_Message75 carries 74, so a loop while i &lt; 75 visits values 0
		/// through 74, each a label. Enum.GetValues would return seventy-six entries, because MAX
		/// is included.
		/// </summary>
		MAX = 75,
	}
}
