/// <summary>
/// スキルの状態
/// </summary>
internal enum SkillState
{
	/// <summary>
	/// The misspelled name nomal is the zero value and so the default; renaming it touches every
	/// caller.
	/// </summary>
	nomal = 0,
	skillFine = 1,
	skillDown = 2,
}
