// Stand-in for NGUI's UIInput: keeps the value (cut to characterLimit when set, never null), the
// default text and the onValidate hook the game installs.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public string defaultText = "";
	public int characterLimit;
	public OnValidate onValidate;

	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			mValue = v;
		}
	}
}
