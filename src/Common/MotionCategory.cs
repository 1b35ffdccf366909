namespace Common
{
	// GameCharaManager.6.cs の using MotionCategory = Common.MotionCategory; が参照する.
	// メンバーは使われていない.
	public static class MotionCategory
	{
	}
}
