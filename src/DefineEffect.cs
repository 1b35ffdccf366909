/*
 * Holds a fixed, ordered table of effect resource paths as strings under an "Effect/" prefix,
 * shared through a static class with no other members or logic.
 */
using UnityEngine;

public static class DefineEffect
{
	/// <summary>
	/// Because an array is read by index, inserting or removing an entry shifts the index of every
	/// later path, and an entry's index does not follow the number in its path once that sequence
	/// skips values. readonly only stops the field being reassigned; the elements themselves can
	/// still be overwritten.
	/// </summary>
	public static readonly string[] szEffectFileName = new string[]
    {
		"Effect/Effect02004",
		"Effect/Effect02005",
		"Effect/Effect02001",
		"Effect/Effect02010",
		"Effect/Effect04001",
		"Effect/Effect04002",
		"Effect/Effect04003",
		"Effect/Effect04004",
		"Effect/Effect04005",
		"Effect/Effect04006",
		"Effect/Effect04007",
		"Effect/Effect04008",
		"Effect/Effect04009",
		"Effect/Effect04010",
		"Effect/Effect04011",
		"Effect/Effect04012",
		"Effect/Effect04014",
		"Effect/Effect04015",
		"Effect/Effect04016",
		"Effect/Effect04018",
		"Effect/Effect04020",
		"Effect/Effect04022",
		"Effect/Effect04023",
		"Effect/Effect04024",
		"Effect/Effect04025",
		"Effect/Effect04026",
		"Effect/Effect04027",
		"Effect/Effect04028",
		"Effect/Effect04029",
		"Effect/Effect04030",
		"Effect/Effect04031",
		"Effect/Effect04032",
		"Effect/Effect04033",
		"Effect/Effect04034",
		"Effect/Effect04035",
		"Effect/Effect04036",
		"Effect/Effect04037",
		"Effect/Effect04038",
		"Effect/Effect04039",
		"Effect/Effect04040",
		"Effect/Effect04041",
		"Effect/Effect04042",
		"Effect/Effect04043",
		"Effect/Effect04044",
		"Effect/Effect04045",
		"Effect/Effect04046",
		"Effect/Effect04047",
		"Effect/Effect04048",
		"Effect/Effect04049",
		"Effect/Effect04050",
		"Effect/Effect04051",
		"Effect/Effect04052",
		"Effect/Effect04053",
		"Effect/Effect04054",
		"Effect/Effect04055",
		"Effect/Effect04056",
		"Effect/Effect04057",
		"Effect/Effect04058",
		"Effect/Effect04059",
    };
}
