/// <summary>
/// イベントスクリプトから "game" として見えるゲーム側の窓口. KopiLuaController が1つずつ作って渡す.
/// </summary>
public class KopiLuaGame
{
}
