/// <summary>
/// Four labels valued 0 to 3, with MAX equal to 4.
/// </summary>
public static class tutorial_003Message
{
	public enum ELabels
	{
		tutorial_003_Message01,
		tutorial_003_Message02,
		tutorial_003_Message03,
		tutorial_003_Message04,
		MAX
	};
}
