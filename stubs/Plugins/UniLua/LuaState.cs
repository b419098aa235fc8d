// Stand-in for UniLua's LuaState: every call hands on to a real Lua 5.4 state (KeraLua), read as UniLua (Lua 5.2) reads it.
using System;
using System.Collections.Generic;
using System.Globalization;
using KeraLua;

namespace UniLua
{
	public class LuaState : ILuaState
	{
		// What a state and its threads share: the C# functions pushed into it are kept here, so
		// that the garbage collector leaves them while Lua may call them.
		class Shared
		{
			public KeraLua.Lua main_;
			public int id_;
			public int wrap_ref_;
			public List<KeyValuePair<CSharpFunctionDelegate, string>> functions_ = new List<KeyValuePair<CSharpFunctionDelegate, string>>();
			public Dictionary<KeyValuePair<CSharpFunctionDelegate, string>, int> function_ids_ = new Dictionary<KeyValuePair<CSharpFunctionDelegate, string>, int>();
		}

		class LuaException : Exception
		{
			public LuaException(string message) : base(message) { }
		}

		// A C# function is pushed as a Lua closure around the native trampoline: the trampoline
		// never unwinds through C# (no lua_error from C#), it returns (true, results...) or
		// (false, message), and the closure raises the error in Lua, at its caller's line.
		const string wrap_chunk_ =
			"local f, error = ...\n" +
			"local function check(ok, ...)\n" +
			"	if ok then return ... end\n" +
			"	error((...), 2)\n" +
			"end\n" +
			"return function(...) return check(f(...)) end\n";

		static readonly LuaFunction trampoline_ = Trampoline;
		static readonly LuaFunction error_ = NativeError();
		static readonly Dictionary<int, WeakReference<Shared>> states_ = new Dictionary<int, WeakReference<Shared>>();
		static int next_id_;

		readonly KeraLua.Lua lua_;
		readonly Shared shared_;
		readonly string func_name_;	//!< name of the C# function running on this wrapper, for argument errors

		LuaState(KeraLua.Lua lua, Shared shared, string func_name)
		{
			lua_ = lua;
			shared_ = shared;
			func_name_ = func_name;
		}

		internal static LuaState NewMain()
		{
			var lua = new KeraLua.Lua(false);
			lua.Encoding = System.Text.Encoding.UTF8;
			var shared = new Shared();
			shared.main_ = lua;
			lock (states_)
			{
				var dead = new List<int>();
				foreach (var pair in states_)
				{
					Shared s;
					if (!pair.Value.TryGetTarget(out s))
					{
						dead.Add(pair.Key);
					}
				}
				foreach (var key in dead)
				{
					states_.Remove(key);
				}
				shared.id_ = ++next_id_;
				states_.Add(shared.id_, new WeakReference<Shared>(shared));
			}
			lua.LoadString(wrap_chunk_, "=(csharp)");
			shared.wrap_ref_ = lua.Ref(LuaRegistry.Index);
			return new LuaState(lua, shared, null);
		}

		// The base library's own error function, taken as a native pointer, so that raising an
		// error never passes through a C# frame.
		static LuaFunction NativeError()
		{
			using (var lua = new KeraLua.Lua(false))
			{
				lua.OpenBasicLibrary();
				lua.GetGlobal("error");
				return lua.ToCFunction(-1);
			}
		}

		static int Trampoline(IntPtr state)
		{
			var lua = KeraLua.Lua.FromIntPtr(state);
			int n;
			// No exception may leave this callback: it would pass through the native Lua.
			try
			{
				Shared shared;
				lock (states_)
				{
					states_[(int)lua.ToInteger(KeraLua.Lua.UpValueIndex(1))].TryGetTarget(out shared);
				}
				var entry = shared.functions_[(int)lua.ToInteger(KeraLua.Lua.UpValueIndex(2))];
				n = entry.Key(new LuaState(lua, shared, entry.Value));
			}
			catch (Exception e)
			{
				lua.SetTop(0);
				lua.PushBoolean(false);
				lua.PushString(e is LuaException ? e.Message : e.ToString());
				return 2;
			}
			// As in UniLua, the results are the top n values; a function that returns more than
			// it pushed hands back what lies below (arguments), and nil past the bottom.
			n = Math.Max(n, 0);
			int top = lua.GetTop();
			lua.CheckStack(n + 2);
			for (; top < n; ++top)
			{
				lua.PushNil();
			}
			lua.PushBoolean(true);
			lua.Insert(top - n + 1);
			return n + 1;
		}

		void Push(CSharpFunctionDelegate f, string name)
		{
			var key = new KeyValuePair<CSharpFunctionDelegate, string>(f, name);
			int id;
			if (!shared_.function_ids_.TryGetValue(key, out id))
			{
				id = shared_.functions_.Count;
				shared_.functions_.Add(key);
				shared_.function_ids_.Add(key, id);
			}
			lua_.CheckStack(4);
			lua_.RawGetInteger(LuaRegistry.Index, shared_.wrap_ref_);
			lua_.PushInteger(shared_.id_);
			lua_.PushInteger(id);
			lua_.PushCClosure(trampoline_, 2);
			lua_.PushCFunction(error_);
			lua_.Call(2, 1);
		}

		Exception ArgError(int narg, string expected)
		{
			string msg = string.Format("{0} expected, got {1}", expected, lua_.TypeName(narg));
			if (func_name_ != null)
			{
				return new LuaException(string.Format("bad argument #{0} to '{1}' ({2})", narg, func_name_, msg));
			}
			return new LuaException(string.Format("bad argument #{0} ({1})", narg, msg));
		}

		// Lua 5.2 writes numbers with "%.14g": a float with an integral value has no ".0".
		string NumberToString(int index)
		{
			if (lua_.IsInteger(index))
			{
				return lua_.ToInteger(index).ToString(CultureInfo.InvariantCulture);
			}
			double d = lua_.ToNumber(index);
			if (double.IsNaN(d))
			{
				return "nan";
			}
			if (double.IsInfinity(d))
			{
				return d > 0 ? "inf" : "-inf";
			}
			return d.ToString("G14", CultureInfo.InvariantCulture).Replace('E', 'e');
		}

		public int GetTop()
		{
			return lua_.GetTop();
		}

		public void Pop(int n)
		{
			lua_.Pop(n);
		}

		public void Insert(int index)
		{
			lua_.Insert(index);
		}

		public void Remove(int index)
		{
			lua_.Remove(index);
		}

		public bool IsTable(int index)
		{
			return lua_.IsTable(index);
		}

		public bool IsFunction(int index)
		{
			return lua_.IsFunction(index);
		}

		public bool IsNoneOrNil(int index)
		{
			return lua_.IsNoneOrNil(index);
		}

		public bool ToBoolean(int index)
		{
			return lua_.ToBoolean(index);
		}

		public string ToString(int index)
		{
			switch (lua_.Type(index))
			{
			case LuaType.String:
				return lua_.ToString(index, false);
			case LuaType.Number:
				return NumberToString(index);
			}
			return null;
		}

		public void PushBoolean(bool b)
		{
			lua_.PushBoolean(b);
		}

		public void PushInteger(int n)
		{
			lua_.PushInteger(n);
		}

		public void PushString(string s)
		{
			lua_.PushString(s);
		}

		public void PushCSharpFunction(CSharpFunctionDelegate f)
		{
			Push(f, null);
		}

		public void GetField(int index, string key)
		{
			lua_.GetField(index, key);
		}

		public void RawGetI(int index, int n)
		{
			lua_.RawGetInteger(index, n);
		}

		public ThreadStatus PCall(int num_args, int num_results, int err_func)
		{
			return (ThreadStatus)lua_.PCall(num_args, num_results, err_func);
		}

		public void L_OpenLibs()
		{
			lua_.OpenLibs();
		}

		// The chunk is named by its own text, as luaL_loadstring names it.
		public ThreadStatus L_LoadString(string s)
		{
			return (ThreadStatus)lua_.LoadString(s, s);
		}

		// True when loading or running failed, with the message on the stack.
		public bool L_DoString(string s)
		{
			return L_LoadString(s) != ThreadStatus.LUA_OK || PCall(0, LuaDef.LUA_MULTRET, 0) != ThreadStatus.LUA_OK;
		}

		public void L_NewLib(NameFuncPair[] define)
		{
			lua_.CreateTable(0, define.Length);
			foreach (var pair in define)
			{
				Push(pair.Func, pair.Name);
				lua_.SetField(-2, pair.Name);
			}
		}

		// As in Lua 5.2, the open function runs every time, replacing what package.loaded held.
		public void L_RequireF(string module_name, CSharpFunctionDelegate open_func, bool global)
		{
			Push(open_func, module_name);
			lua_.PushString(module_name);
			if (lua_.PCall(1, 1, 0) != LuaStatus.OK)
			{
				string msg = lua_.ToString(-1, false);
				lua_.Pop(1);
				throw new LuaException(msg);
			}
			lua_.GetSubTable((int)LuaRegistry.Index, "_LOADED");
			lua_.PushCopy(-2);
			lua_.SetField(-2, module_name);
			lua_.Pop(1);
			if (global)
			{
				lua_.PushCopy(-1);
				lua_.SetGlobal(module_name);
			}
		}

		public int L_Ref(int t)
		{
			return lua_.Ref((LuaRegistry)t);
		}

		public string L_CheckString(int narg)
		{
			string s = ToString(narg);
			if (s == null)
			{
				throw ArgError(narg, "string");
			}
			return s;
		}

		public double L_CheckNumber(int narg)
		{
			double? d = lua_.ToNumberX(narg);
			if (d == null)
			{
				throw ArgError(narg, "number");
			}
			return d.Value;
		}

		// Lua 5.2 cuts a float to an integer, where Lua 5.4 would refuse one with a fraction.
		public int L_CheckInteger(int narg)
		{
			if (lua_.IsInteger(narg))
			{
				return (int)lua_.ToInteger(narg);
			}
			return (int)L_CheckNumber(narg);
		}

		public int L_OptInt(int narg, int def)
		{
			return IsNoneOrNil(narg) ? def : L_CheckInteger(narg);
		}

		public string L_TypeName(int index)
		{
			return lua_.TypeName(index);
		}

		// Pushes the value's text and returns it, as luaL_tolstring does.
		public string L_ToString(int index)
		{
			index = lua_.AbsIndex(index);
			if (L_CallMeta(index, "__tostring"))
			{
				if (!lua_.IsString(-1))
				{
					throw new LuaException("'__tostring' must return a string");
				}
				return ToString(-1);
			}
			string s;
			switch (lua_.Type(index))
			{
			case LuaType.String:
			case LuaType.Number:
				s = ToString(index);
				break;
			case LuaType.Boolean:
				s = lua_.ToBoolean(index) ? "true" : "false";
				break;
			case LuaType.Nil:
				s = "nil";
				break;
			default:
				s = string.Format("{0}: 0x{1:x8}", lua_.TypeName(index), lua_.ToPointer(index).ToInt64());
				break;
			}
			lua_.PushString(s);
			return s;
		}

		// Calls the metamethod in protected mode; its error comes back as a C# exception.
		public bool L_CallMeta(int obj, string name)
		{
			obj = lua_.AbsIndex(obj);
			if (lua_.GetMetaField(obj, name) == LuaType.Nil)
			{
				return false;
			}
			lua_.PushCopy(obj);
			if (lua_.PCall(1, 1, 0) != LuaStatus.OK)
			{
				string msg = lua_.ToString(-1, false);
				lua_.Pop(1);
				throw new LuaException(msg);
			}
			return true;
		}

		public void L_Traceback(ILuaState other, string msg, int level)
		{
			lua_.Traceback(((LuaState)other).lua_, msg, level);
		}
	}
}
