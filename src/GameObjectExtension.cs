/*
 * Adds GameObject extension methods that pass child lookup and get-or-add component requests on to
 * the matching Utility functions. Before the call, the path lookup splits a single slash-separated
 * name into its segments.
 */
using UnityEngine;

//------------------------------------------------------------------------------
/// <remarks>
/// GameObject から子の探索とコンポーネントの取得をする（Game.Utility の同名関数を呼ぶ）
/// </remarks>
//------------------------------------------------------------------------------
public static class GameObjectExtension
{
	/// <summary>
	/// 名前を順にたどって子を探す（"a/b" のようなパスも使える）
	/// </summary>
	public static GameObject findChildObjectPath( this GameObject obj, params string[] names )
	{
		// Only a single argument is split. Several names, or a null array, are passed on as given,
		// so "a/b" and ("a", "b") reach Utility as the same segments.
		if( names != null && names.Length == 1 && names[0].IndexOf( '/' ) >= 0 ){
			names = names[0].Split( '/' );
		}
		return Utility.findChildObjectPath( obj, names );
	}

	/// <summary>
	/// コンポーネントを取得（無ければ追加）
	/// </summary>
	public static T getOrAddComponent<T>( this GameObject obj ) where T : Component
	{
		return Utility.getOrAddComponent<T>( obj );
	}
}
