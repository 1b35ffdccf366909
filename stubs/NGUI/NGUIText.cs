// Stand-in for NGUI's NGUIText: the text helpers the game calls (escaping of [..] markup, colour tags).
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	// Makes [..] markup in player-entered text show as plain text: a zero-width space after each '['
	// stops it from reading as a tag while it prints the same.
	public static string BBEscape(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		return text.Replace("[", "[\u200B");
	}

	// "rrggbb" at offset -> opaque colour.
	public static Color ParseColor24(string text, int offset)
	{
		return new Color(Hex(text, offset) / 255f, Hex(text, offset + 2) / 255f, Hex(text, offset + 4) / 255f, 1f);
	}

	// "rrggbbaa" at offset -> colour with alpha.
	public static Color ParseColor32(string text, int offset)
	{
		return new Color(Hex(text, offset) / 255f, Hex(text, offset + 2) / 255f, Hex(text, offset + 4) / 255f, Hex(text, offset + 6) / 255f);
	}

	static int Hex(string text, int i)
	{
		return (Digit(text[i]) << 4) | Digit(text[i + 1]);
	}

	static int Digit(char c)
	{
		if (c >= '0' && c <= '9') return c - '0';
		if (c >= 'a' && c <= 'f') return c - 'a' + 10;
		if (c >= 'A' && c <= 'F') return c - 'A' + 10;
		return 0xF;
	}
}
