/*
 * Drives one KopiLua state that is created on first use: it sets and reads globals, runs code
 * chunks, calls global functions, and creates and resumes coroutine threads. Values go into Lua
 * through push, which maps null to nil, passes bools and strings as themselves, turns primitives
 * other than char into numbers, and sends everything else as light userdata. toObject maps them
 * back, and tables and functions come back as null. Load and run errors are logged and stored in
 * m_lastError. Call and CallCoroutine throw instead, and OutputError logs the latest message.
 */
using System;
using System.Collections.Generic;
using KopiLua;
using UnityEngine;

/// <summary>
/// Lua の状態1つを C# から扱う窓口. 変数の受け渡し、スクリプトの実行、関数呼び出し、コルーチンの再開をする.
/// C# のオブジェクトはそのまま渡り、スクリプトからは public なメンバーが使える.
/// Lua の数値は double なので、AddVariable で登録した型を覚えておき GetVariable ではその型に戻して返す.
/// </summary>
public class KopiLuaInterface
{
	private Lua.lua_State m_state = null;
	/// <summary>
	/// Maps each global name to the type it was registered with; it is cleared whenever the state
	/// is rebuilt or closed, because the globals go with it.
	/// </summary>
	private Dictionary<string, Type> m_variableType = new Dictionary<string, Type>();
	private string m_lastError = string.Empty;

	public KopiLuaInterface()
	{
	}

	// 状態(最初に使う時に作る)
	private Lua.lua_State state
	{
		get
		{
			// After DestroyGlobal, any member that reads state builds a fresh state, so globals
			// set earlier are gone.
			if (m_state == null)
			{
				InitGlobal();
			}
			return m_state;
		}
	}

	// 新しい状態を作り、標準ライブラリを開く
	public void InitGlobal()
	{
		m_state = Lua.luaL_newstate();
		Lua.luaL_openlibs(m_state);
		m_variableType.Clear();
	}

	public void DestroyGlobal()
	{
		if (m_state != null)
		{
			Lua.lua_close(m_state);
			m_state = null;
		}
		m_variableType.Clear();
	}

	// 読み込み済みの Lua リソースの中身. まだ読み込めていなければ null
	public static byte[] GetLuaCode(uint loadID)
	{
		if (!ResourceManager.isLoaded(loadID))
		{
			return null;
		}
		return ResourceManager.getLua(loadID);
	}

	// グローバル変数を登録する
	public void AddVariable<T>(string name, T val)
	{
		Lua.lua_State L = state;
		push(L, val);
		Lua.lua_setglobal(L, name);
		m_variableType[name] = typeof(T);
	}

	// グローバル変数を取得する. 数値は登録した時の型で返す
	public object GetVariable(string name)
	{
		Lua.lua_State L = state;
		Lua.lua_getglobal(L, name);
		object val = toObject(L, -1);
		Lua.lua_pop(L, 1);
		Type type;
		// Lua returns every number as a double, so the registered type is restored. For example,
		// AddVariable("count", 3) records int, Lua gives back 3.0, and this returns int 3. Names
		// never registered stay double.
		if (val is double && m_variableType.TryGetValue(name, out type) && type != typeof(double) && type.IsPrimitive)
		{
			return Convert.ChangeType(val, type);
		}
		return val;
	}

	// 文字列を実行する. 成功で 0
	public int DoCode(string text)
	{
		Lua.lua_State L = state;
		int result = Lua.luaL_loadbuffer(L, text, (uint)text.Length, "code");
		return run(L, result);
	}

	// バイト列(スクリプト)を実行する. 成功で 0
	public int DoCodeByte(byte[] code)
	{
		if (code == null)
		{
			// A null chunk reports a syntax error without creating the state and without logging.
			return Lua.LUA_ERRSYNTAX;
		}
		Lua.lua_State L = state;
		int result = Lua.luaL_loadbuffer(L, code, (uint)code.Length, "code");
		return run(L, result);
	}

	// グローバル関数を呼び、戻り値を返す. 関数が無ければ空の配列
	public object[] Call(string funcName, params object[] args)
	{
		Lua.lua_State L = state;
		// The stack height is recorded so that every exit path, including the missing-function and
		// error paths, restores it.
		int top = Lua.lua_gettop(L);
		Lua.lua_getglobal(L, funcName);
		if (!Lua.lua_isfunction(L, -1))
		{
			Lua.lua_settop(L, top);
			return new object[0];
		}
		int nargs = pushArgs(L, args);
		// LUA_MULTRET keeps every return value. For a function that returns 1 and "a", the stack
		// grows by 2, so count is 2.
		if (Lua.lua_pcall(L, nargs, Lua.LUA_MULTRET, 0) != 0)
		{
			string message = Lua.lua_tostring(L, -1);
			Lua.lua_settop(L, top);
			// The message is popped before the throw and m_lastError is not updated, so a later
			// OutputError without a state shows an older message.
			throw new Exception(funcName + ": " + message);
		}
		int count = Lua.lua_gettop(L) - top;
		object[] ret = new object[count];
		for (int i = 0; i < count; i++)
		{
			// The results sit at stack indexes top+1 through top+count, in return order.
			ret[i] = toObject(L, top + i + 1);
		}
		Lua.lua_settop(L, top);
		return ret;
	}

	// グローバル関数を呼び、戻り値を results の長さ分だけ入れる
	public void CallFunction(string funcName, object[] args, object[] results)
	{
		object[] ret = Call(funcName, args);
		if (results == null)
		{
			return;
		}
		for (int i = 0; i < results.Length; i++)
		{
			// When results is longer than the returns, the extra slots become null; returns beyond
			// its length are dropped.
			results[i] = (i < ret.Length) ? ret[i] : null;
		}
	}

	// コルーチン用のスレッドを作る
	public Lua.lua_State CreateCoroutine()
	{
		Lua.lua_State L = state;
		Lua.lua_State co = Lua.lua_newthread(L);
		// The new thread is popped off the main state's stack so that the main stack stays the
		// height it was.
		Lua.lua_pop(L, 1);
		return co;
	}

	// 再開できるか. 中断中か、まだ始めていなくて関数があれば true
	public bool CheckCoroutine(Lua.lua_State co, string funcName)
	{
		int status = Lua.lua_status(co);
		if (status == Lua.LUA_YIELD)
		{
			return true;
		}
		// Any other nonzero status means the thread stopped with an error and cannot be resumed.
		if (status != 0)
		{
			return false;
		}
		Lua.lua_getglobal(co, funcName);
		bool isFunction = Lua.lua_isfunction(co, -1);
		Lua.lua_pop(co, 1);
		return isFunction;
	}

	// コルーチンを進める. 中断中なら続きから、そうでなければ funcName を args で始める.
	// 関数が最後まで終わったら true、yield で止まったら false
	public bool CallCoroutine(Lua.lua_State co, string funcName, object[] args)
	{
		int nargs = 0;
		// A suspended thread is resumed with no new arguments. Otherwise the stack is cleared and
		// the function is started fresh with args.
		if (Lua.lua_status(co) != Lua.LUA_YIELD)
		{
			Lua.lua_settop(co, 0);
			Lua.lua_getglobal(co, funcName);
			if (!Lua.lua_isfunction(co, -1))
			{
				Lua.lua_settop(co, 0);
				// A missing function counts as finished, so callers stop polling.
				return true;
			}
			nargs = pushArgs(co, args);
		}
		int status = Lua.lua_resume(co, nargs);
		if (status == Lua.LUA_YIELD)
		{
			// Values passed to yield are discarded.
			Lua.lua_settop(co, 0);
			return false;
		}
		if (status != 0)
		{
			// メッセージはスタックに残して OutputError で出す
			m_lastError = Lua.lua_tostring(co, -1);
			// The message is left on co's stack, so OutputError(where, co) can log it and pop it.
			throw new Exception(funcName + ": " + m_lastError);
		}
		Lua.lua_settop(co, 0);
		return true;
	}

	// エラーの内容をログに出す
	public void OutputError(string where, Lua.lua_State L)
	{
		string message = m_lastError;
		// The string on top of L's stack is preferred and popped. Otherwise the stored m_lastError
		// is logged.
		if (L != null && Lua.lua_gettop(L) > 0 && Lua.lua_isstring(L, -1))
		{
			message = Lua.lua_tostring(L, -1);
			Lua.lua_pop(L, 1);
		}
		Debug.LogError("Lua error " + where + " : " + message);
	}

	private int run(Lua.lua_State L, int loadResult)
	{
		int result = loadResult;
		if (result == 0)
		{
			result = Lua.lua_pcall(L, 0, 0, 0);
		}
		if (result != 0)
		{
			m_lastError = Lua.lua_tostring(L, -1);
			// The error message is popped so that a failed chunk leaves the stack balanced.
			Lua.lua_pop(L, 1);
			Debug.LogError("Lua error : " + m_lastError);
		}
		return result;
	}

	private static int pushArgs(Lua.lua_State L, object[] args)
	{
		if (args == null)
		{
			return 0;
		}
		foreach (object arg in args)
		{
			push(L, arg);
		}
		return args.Length;
	}

	private static void push(Lua.lua_State L, object val)
	{
		if (val == null)
		{
			Lua.lua_pushnil(L);
		}
		else if (val is bool)
		{
			Lua.lua_pushboolean(L, (bool)val);
		}
		else if (val is string)
		{
			Lua.lua_pushstring(L, (string)val);
		}
		else if (val.GetType().IsPrimitive && !(val is char))
		{
			Lua.lua_pushnumber(L, Convert.ToDouble(val));
		}
		else
		{
			Lua.lua_pushlightuserdata(L, val);
		}
	}

	private static object toObject(Lua.lua_State L, int index)
	{
		switch (Lua.lua_type(L, index))
		{
			case Lua.LUA_TBOOLEAN:
				return Lua.lua_toboolean(L, index) != 0;
			case Lua.LUA_TNUMBER:
				return Lua.lua_tonumber(L, index);
			case Lua.LUA_TSTRING:
				return Lua.lua_tostring(L, index);
			// Userdata and threads come back as the pushed object itself, so a C# object passed in
			// can be read back by reference.
			case Lua.LUA_TLIGHTUSERDATA:
			case Lua.LUA_TUSERDATA:
			case Lua.LUA_TTHREAD:
				return Lua.lua_touserdata(L, index);
		}
		// Nil, tables and functions all yield null.
		return null;
	}
}
