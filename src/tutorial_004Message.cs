/// <summary>
/// Seven labels valued 0 to 6, followed by MAX equal to 7, the count.
/// </summary>
public static class tutorial_004Message
{
	public enum ELabels
	{
		tutorial_004_Message01,
		tutorial_004_Message02,
		tutorial_004_Message03,
		tutorial_004_Message04,
		tutorial_004_Message05,
		tutorial_004_Message06,
		tutorial_004_Message07,
		MAX
	};
}
