// Stand-in for KopiLua, the C# port of the Lua 5.1 VM: the C API subset the game's Lua host needs (states and
// threads, the value stack, globals and fields, loading, protected calls, coroutines), handing the work on to
// MoonSharp. A .NET object pushed with lua_pushlightuserdata is usable from scripts with its public members.
using System;
using System.Collections.Generic;
using System.IO;
using MoonSharp.Interpreter;

namespace KopiLua
{
	public class Lua
	{
		public class lua_State
		{
			internal Script script;
			internal List<DynValue> stack = new List<DynValue>();
			internal Coroutine co;
			internal int status;
			internal bool yieldRequest;
		}

		public delegate int lua_CFunction(lua_State L);

		public const int LUA_MULTRET = -1;
		public const int LUA_REGISTRYINDEX = -10000, LUA_ENVIRONINDEX = -10001, LUA_GLOBALSINDEX = -10002;
		public const int LUA_YIELD = 1, LUA_ERRRUN = 2, LUA_ERRSYNTAX = 3, LUA_ERRMEM = 4, LUA_ERRERR = 5;
		public const int LUA_TNONE = -1, LUA_TNIL = 0, LUA_TBOOLEAN = 1, LUA_TLIGHTUSERDATA = 2, LUA_TNUMBER = 3,
			LUA_TSTRING = 4, LUA_TTABLE = 5, LUA_TFUNCTION = 6, LUA_TUSERDATA = 7, LUA_TTHREAD = 8;
		static readonly string[] s_typeNames = { "no value", "nil", "boolean", "userdata", "number", "string", "table", "function", "userdata", "thread" };

		// .NET types are made known to scripts as they are met. MoonSharp takes the engine stand-in for the real engine
		// and reports on the console that it cannot reach the engine's resources; that report is kept off the console.
		static Lua()
		{
			var o = Console.Out;
			Console.SetOut(TextWriter.Null);
			try { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Script).TypeHandle); }
			finally { Console.SetOut(o); }
			UserData.RegistrationPolicy = MoonSharp.Interpreter.Interop.InteropRegistrationPolicy.Automatic;
		}

		// ---- states ----
		public static lua_State luaL_newstate()
		{
			var s = new Script(CoreModules.None);
			// Script print output goes to the engine's log here, unlike Lua, whose print writes to
			// standard output.
			s.Options.DebugPrint = text => UnityEngine.Debug.Log(text);
			return new lua_State { script = s };
		}
		public static lua_State lua_open() { return luaL_newstate(); }
		public static void luaL_openlibs(lua_State L) { L.script.Globals.RegisterCoreModules(CoreModules.Preset_Complete); }
		/// <summary>
		/// Only the stack and the coroutine are cleared here, unlike Lua, where lua_close frees the
		/// state and every object in it.
		/// </summary>
		public static void lua_close(lua_State L) { L.stack.Clear(); L.co = null; }

		// ---- stack ----
		public static int lua_gettop(lua_State L) { return L.stack.Count; }
		public static void lua_settop(lua_State L, int idx)
		{
			int n = idx >= 0 ? idx : L.stack.Count + idx + 1;
			while (L.stack.Count > n) L.stack.RemoveAt(L.stack.Count - 1);
			while (L.stack.Count < n) L.stack.Add(DynValue.Nil);
		}
		public static void lua_pop(lua_State L, int n) { lua_settop(L, -n - 1); }
		public static void lua_pushvalue(lua_State L, int idx) { Push(L, Get(L, idx)); }
		public static void lua_remove(lua_State L, int idx) { L.stack.RemoveAt(Abs(L, idx)); }
		public static void lua_insert(lua_State L, int idx)
		{
			var v = Pop(L);
			L.stack.Insert(Abs(L, idx), v);
		}
		public static void lua_xmove(lua_State from, lua_State to, int n)
		{
			var vs = PopN(from, n);
			to.stack.AddRange(vs);
		}

		// ---- types ----
		public static int lua_type(lua_State L, int idx)
		{
			if (idx > 0 && idx > L.stack.Count) return LUA_TNONE;
			var v = Get(L, idx);
			switch (v.Type)
			{
				case DataType.Nil: case DataType.Void: return LUA_TNIL;
				case DataType.Boolean: return LUA_TBOOLEAN;
				case DataType.Number: return LUA_TNUMBER;
				case DataType.String: return LUA_TSTRING;
				case DataType.Table: return LUA_TTABLE;
				case DataType.Function: case DataType.ClrFunction: return LUA_TFUNCTION;
				case DataType.Thread: return LUA_TTHREAD;
				// A value pushed with lua_pushlightuserdata reports LUA_TUSERDATA here, never
				// LUA_TLIGHTUSERDATA as in Lua 5.1; a thread made by lua_newthread is held as
				// userdata and reports LUA_TTHREAD.
				case DataType.UserData: return v.UserData.Object is lua_State ? LUA_TTHREAD : LUA_TUSERDATA;
				default: return LUA_TUSERDATA;
			}
		}
		public static string lua_typename(lua_State L, int t) { return s_typeNames[t + 1]; }
		public static bool lua_isnil(lua_State L, int idx) { return lua_type(L, idx) == LUA_TNIL; }
		public static bool lua_isnoneornil(lua_State L, int idx) { return lua_type(L, idx) <= LUA_TNIL; }
		public static bool lua_isboolean(lua_State L, int idx) { return lua_type(L, idx) == LUA_TBOOLEAN; }
		public static bool lua_isfunction(lua_State L, int idx) { return lua_type(L, idx) == LUA_TFUNCTION; }
		public static bool lua_istable(lua_State L, int idx) { return lua_type(L, idx) == LUA_TTABLE; }
		public static bool lua_isthread(lua_State L, int idx) { return lua_type(L, idx) == LUA_TTHREAD; }
		public static bool lua_isuserdata(lua_State L, int idx) { return lua_type(L, idx) == LUA_TUSERDATA; }
		public static bool lua_isnumber(lua_State L, int idx) { return Get(L, idx).CastToNumber() != null; }
		public static bool lua_isstring(lua_State L, int idx) { int t = lua_type(L, idx); return t == LUA_TSTRING || t == LUA_TNUMBER; }

		// ---- reading values ----
		public static int lua_toboolean(lua_State L, int idx) { return Get(L, idx).CastToBool() ? 1 : 0; }
		public static double lua_tonumber(lua_State L, int idx) { return Get(L, idx).CastToNumber() ?? 0; }
		public static int lua_tointeger(lua_State L, int idx) { return (int)lua_tonumber(L, idx); }
		public static string lua_tostring(lua_State L, int idx) { return Get(L, idx).CastToString(); }
		public static int lua_objlen(lua_State L, int idx)
		{
			var v = Get(L, idx);
			// Full userdata gives 0 here, unlike Lua 5.1, where lua_objlen answers the size of its
			// memory block.
			return v.Type == DataType.String ? v.String.Length : v.Type == DataType.Table ? v.Table.Length : 0;
		}
		public static object lua_touserdata(lua_State L, int idx)
		{
			var v = Get(L, idx);
			return v.Type == DataType.UserData ? v.UserData.Object : null;
		}
		public static lua_State lua_tothread(lua_State L, int idx) { return lua_touserdata(L, idx) as lua_State; }

		// ---- pushing values ----
		public static void lua_pushnil(lua_State L) { Push(L, DynValue.Nil); }
		public static void lua_pushnumber(lua_State L, double n) { Push(L, DynValue.NewNumber(n)); }
		public static void lua_pushinteger(lua_State L, int n) { Push(L, DynValue.NewNumber(n)); }
		public static void lua_pushstring(lua_State L, string s) { Push(L, s == null ? DynValue.Nil : DynValue.NewString(s)); }
		public static void lua_pushboolean(lua_State L, int b) { Push(L, DynValue.NewBoolean(b != 0)); }
		public static void lua_pushboolean(lua_State L, bool b) { Push(L, DynValue.NewBoolean(b)); }
		public static void lua_pushlightuserdata(lua_State L, object p) { Push(L, FromObject(L, p)); }
		public static void lua_pushcfunction(lua_State L, lua_CFunction f)
		{
			Script s = L.script;
			Push(L, DynValue.NewCallback((ctx, args) =>
			{
				var C = new lua_State { script = s };
				for (int i = 0; i < args.Count; i++) C.stack.Add(args.RawGet(i, false) ?? DynValue.Nil);
				int n = f(C);
				var results = PopN(C, Math.Max(0, n));
				if (C.yieldRequest) return DynValue.NewYieldReq(results.ToArray());
				return results.Count == 0 ? DynValue.Void : results.Count == 1 ? results[0] : DynValue.NewTuple(results.ToArray());
			}));
		}
		public static void lua_register(lua_State L, string name, lua_CFunction f) { lua_pushcfunction(L, f); lua_setglobal(L, name); }
		public static void lua_newtable(lua_State L) { Push(L, DynValue.NewTable(L.script)); }

		// ---- tables and globals ----
		public static void lua_gettable(lua_State L, int idx)
		{
			var t = Get(L, idx);
			var k = Pop(L);
			Push(L, Index(L, t, k));
		}
		public static void lua_settable(lua_State L, int idx)
		{
			var t = Get(L, idx);
			var v = Pop(L);
			var k = Pop(L);
			// The key is set raw, here and in lua_setfield, so no __newindex metamethod runs,
			// unlike Lua, where both may trigger one; a target that is not a table is not handled.
			t.Table.Set(k, v);
		}
		public static void lua_getfield(lua_State L, int idx, string k) { Push(L, Index(L, Get(L, idx), DynValue.NewString(k))); }
		public static void lua_setfield(lua_State L, int idx, string k)
		{
			var t = Get(L, idx);
			t.Table.Set(k, Pop(L));
		}
		public static void lua_getglobal(lua_State L, string name) { lua_getfield(L, LUA_GLOBALSINDEX, name); }
		public static void lua_setglobal(lua_State L, string name) { lua_setfield(L, LUA_GLOBALSINDEX, name); }

		// ---- loading and calling ----
		public static int luaL_loadbuffer(lua_State L, string buff, uint sz, string name)
		{
			return Load(L, () => L.script.LoadString(buff.Substring(0, (int)Math.Min(sz, (uint)buff.Length)), null, ChunkName(name)));
		}
		public static int luaL_loadbuffer(lua_State L, byte[] buff, uint sz, string name)
		{
			if (sz >= 4 && buff[0] == 0x1B && buff[1] == (byte)'L' && buff[2] == (byte)'u' && buff[3] == (byte)'a')
			{
				lua_pushstring(L, "precompiled Lua 5.1 chunks are not supported");
				return LUA_ERRSYNTAX;
			}
			return Load(L, () => L.script.LoadStream(new MemoryStream(buff, 0, (int)sz), null, ChunkName(name)));
		}
		public static int luaL_loadstring(lua_State L, string s) { return luaL_loadbuffer(L, s, (uint)s.Length, s); }
		public static int luaL_dostring(lua_State L, string s)
		{
			int r = luaL_loadstring(L, s);
			return r != 0 ? r : lua_pcall(L, 0, LUA_MULTRET, 0);
		}

		// errfunc is not supported: the error message is what is left on the stack.
		public static int lua_pcall(lua_State L, int nargs, int nresults, int errfunc)
		{
			var args = PopN(L, nargs);
			var fn = Pop(L);
			try
			{
				PushResults(L, L.script.Call(fn, args.ToArray()), nresults);
				return 0;
			}
			catch (Exception e)
			{
				lua_pushstring(L, Message(e));
				return LUA_ERRRUN;
			}
		}
		public static void lua_call(lua_State L, int nargs, int nresults)
		{
			if (lua_pcall(L, nargs, nresults, 0) != 0) throw new ScriptRuntimeException(lua_tostring(L, -1));
		}
		public static int lua_error(lua_State L) { throw new ScriptRuntimeException(lua_tostring(L, -1)); }

		// ---- threads ----
		public static lua_State lua_newthread(lua_State L)
		{
			var T = new lua_State { script = L.script };
			Push(L, FromObject(L, T));
			return T;
		}
		public static int lua_status(lua_State L) { return L.status; }

		// Starts the function below the narg arguments on the thread, or goes on after a yield with them as the
		// yield's results. Answers LUA_YIELD while the thread is suspended, 0 when it has returned.
		public static int lua_resume(lua_State L, int narg)
		{
			var args = PopN(L, narg);
			try
			{
				if (L.co == null || L.co.State != CoroutineState.Suspended)
					L.co = L.script.CreateCoroutine(Pop(L)).Coroutine;
				var r = L.co.Resume(args.ToArray());
				PushResults(L, r, LUA_MULTRET);
				L.status = L.co.State == CoroutineState.Suspended ? LUA_YIELD : 0;
			}
			catch (Exception e)
			{
				L.co = null;
				lua_pushstring(L, Message(e));
				L.status = LUA_ERRRUN;
			}
			return L.status;
		}

		// For a C function: return lua_yield(L, n) suspends the running thread with the top n values as results.
		public static int lua_yield(lua_State L, int nresults)
		{
			L.yieldRequest = true;
			return nresults;
		}

		// ---- helpers ----
		static string ChunkName(string name) { return name == null ? null : name.TrimStart('=', '@'); }
		static string Message(Exception e)
		{
			var ie = e as InterpreterException;
			return ie != null ? (ie.DecoratedMessage ?? ie.Message) : e.Message;
		}
		static int Load(lua_State L, Func<DynValue> load)
		{
			try { Push(L, load()); return 0; }
			catch (SyntaxErrorException e) { lua_pushstring(L, Message(e)); return LUA_ERRSYNTAX; }
			catch (Exception e) { lua_pushstring(L, Message(e)); return LUA_ERRSYNTAX; }
		}
		static DynValue FromObject(lua_State L, object p)
		{
			if (p == null) return DynValue.Nil;
			if (p is string || p is bool || p.GetType().IsPrimitive || p is DynValue || p is Delegate) return DynValue.FromObject(L.script, p);
			return UserData.Create(p);
		}
		static DynValue Index(lua_State L, DynValue t, DynValue k)
		{
			// Table reads are raw, so __index metamethods never run, unlike lua_gettable and
			// lua_getfield in Lua; userdata is read with string keys only.
			if (t.Type == DataType.Table) return t.Table.Get(k);
			if (t.Type == DataType.UserData && k.Type == DataType.String) return t.UserData.Descriptor.Index(L.script, t.UserData.Object, k, true) ?? DynValue.Nil;
			return DynValue.Nil;
		}
		static void PushResults(lua_State L, DynValue r, int nresults)
		{
			var list = new List<DynValue>();
			if (r.Type == DataType.Tuple) list.AddRange(r.Tuple);
			else if (r.Type != DataType.Void) list.Add(r);
			if (nresults >= 0)
			{
				while (list.Count < nresults) list.Add(DynValue.Nil);
				if (list.Count > nresults) list.RemoveRange(nresults, list.Count - nresults);
			}
			L.stack.AddRange(list);
		}
		static int Abs(lua_State L, int idx) { return idx > 0 ? idx - 1 : L.stack.Count + idx; }
		static DynValue Get(lua_State L, int idx)
		{
			// LUA_ENVIRONINDEX is not recognised here and falls to the stack path, where it reads
			// as nil, unlike Lua 5.1, where it names the running C function's environment.
			if (idx == LUA_GLOBALSINDEX) return DynValue.NewTable(L.script.Globals);
			if (idx == LUA_REGISTRYINDEX) return DynValue.NewTable(L.script.Registry);
			int i = Abs(L, idx);
			return i >= 0 && i < L.stack.Count ? L.stack[i] : DynValue.Nil;
		}
		static void Push(lua_State L, DynValue v) { L.stack.Add(v ?? DynValue.Nil); }
		static DynValue Pop(lua_State L)
		{
			if (L.stack.Count == 0) return DynValue.Nil;
			var v = L.stack[L.stack.Count - 1];
			L.stack.RemoveAt(L.stack.Count - 1);
			return v;
		}
		static List<DynValue> PopN(lua_State L, int n)
		{
			n = Math.Min(n, L.stack.Count);
			var r = L.stack.GetRange(L.stack.Count - n, n);
			L.stack.RemoveRange(L.stack.Count - n, n);
			return r;
		}
	}
}
