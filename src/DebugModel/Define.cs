namespace DebugModel
{
	// デバッグ用モデル表示の定義
	public static class Define
	{
		// モデル番号 ( 名前の数字 )
		public enum MODEL_NO
		{
			dia00010 = 10,
			dia00030 = 30,
		}
	}
}
