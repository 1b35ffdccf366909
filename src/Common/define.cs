namespace Common
{
	// 共通定義
	public static class define
	{
		// レイヤー番号 ( 名前の数字がレイヤー番号 )
		public enum Layers
		{
			_17	= 17,		// ゲーム内の3Dオブジェクト
			_19	= 19,		// エフェクト
		}
	}
}
