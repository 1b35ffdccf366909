/// <summary>
/// Input kinds run from None at 0 to InputMngMode at 8; _Max is 9.
/// </summary>
public enum eInputType
{
	None,
	Error,
	Click,
	Press,
	Release,
	DoubleClick,
	MouseOver,
	MouseOut,
	InputMngMode,
	_Max
}
