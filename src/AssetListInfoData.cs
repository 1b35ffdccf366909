/// <summary>
/// Holds a file name together with an integer version number.
/// </summary>
public class AssetListInfoData
{
    public string filename;
    public int version;
}
