namespace Common
{
	// GameCharaManager.6.cs の using ModelMotionID = Common.ModelMotionID; が参照する.
	// モーションはGlobalWork.MotionIDを使うため、メンバーは使われていない.
	public static class ModelMotionID
	{
	}
}
