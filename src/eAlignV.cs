/// <summary>
/// Top, Middle and Bottom follow None at 0; _Max is 4.
/// </summary>
public enum eAlignV
{
	None,
	Top,
	Middle,
	Bottom,
	_Max
}
