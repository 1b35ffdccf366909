/// <summary>
/// イベントスクリプトから "debug" として見えるデバッグ用の窓口. KopiLuaController が1つずつ作って渡す.
/// </summary>
public class KopiLuaDebug
{
}
