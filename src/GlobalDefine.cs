//-----------------------------------------------------
// 全体の定義
// objectPresentBox.cs が using Global = GlobalDefine; で参照する. メンバーは使われていない.
//-----------------------------------------------------
public static class GlobalDefine
{
}
