/// <summary>
/// Seven labels valued 0 to 6; the trailing MAX equals 7, the count.
/// </summary>
public static class tutorial_002Message
{
	public enum ELabels
	{
		tutorial_002_Message01,
		tutorial_002_Message02,
		tutorial_002_Message03,
		tutorial_002_Message04,
		tutorial_002_Message05,
		tutorial_002_Message06,
		tutorial_002_Message07,
		MAX
	};
}
