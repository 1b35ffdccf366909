/// <summary>
/// Left, Center and Right follow None at 0; _Max is 4.
/// </summary>
public enum eAlignH
{
	None,
	Left,
	Center,
	Right,
	_Max
}
