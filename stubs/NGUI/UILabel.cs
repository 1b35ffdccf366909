// Stand-in for NGUI's UILabel: keeps the text (never null), font size, alignment and effect colour;
// printedSize is estimated from the lines and the font size. Nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";

	public int fontSize = 16;
	public Color effectColor = Color.black;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	// Rough size of the printed text: widest line at half an em a character, one font size a line.
	public Vector2 printedSize
	{
		get
		{
			if (mText.Length == 0) return Vector2.zero;
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string l in lines) if (l.Length > longest) longest = l.Length;
			return new Vector2(Mathf.Min(width, longest * fontSize * 0.5f), lines.Length * fontSize);
		}
	}
}
