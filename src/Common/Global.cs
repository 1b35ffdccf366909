namespace Common
{
	// 戦闘AIの各タイプが using Global = Common.Global; で参照する共通クラス.
	// AIのスクリプトからメンバーは使われていない.
	public static class Global
	{
	}
}
