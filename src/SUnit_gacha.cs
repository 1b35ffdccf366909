/// <summary>
/// Gacha draw unit: the shared unit data plus a byte field named first.
/// </summary>
public class SUnit_gacha : INetReqMypages_getAsyncMypageData.SUnit
{
	public byte			first;	
}
