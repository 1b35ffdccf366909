/// <summary>
/// Describes one message table; its path gets the Japanese message folder prefix, plus ".txt" when
/// the location is above zero.
/// </summary>
public struct SResourceMessageData
{
	public EResourceMessage id;

	public EMessageFormat format;

	public string path;

	public SResourceMessageData(EResourceMessage _id, EMessageFormat _format, string _path, EResourceLocation _location)
	{
		id = _id;
		format = _format;
		path = "Message/";
		path += "Japanese/";
		path += _path;
		if (_location > 0)
		{
			path += ".txt";
		}
	}
}
