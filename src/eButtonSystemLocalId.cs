/// <summary>
/// Only Back follows None, so _Max is 2, the member count.
/// </summary>
public enum eButtonSystemLocalId
{
	None,
	Back,
	_Max
}
