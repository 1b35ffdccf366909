/// <summary>
/// Holds a one-entry label enum; CharacterSelect is 0 and MAX equals 1, the entry count.
/// </summary>
public static class tutorialMessage
{
	public enum ELabels
	{
		CharacterSelect,
		MAX
	};
}
