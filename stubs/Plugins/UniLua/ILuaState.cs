// Stand-in for UniLua's public API (ILuaState, delegates, constants), handing on to KeraLua's real Lua 5.4.
namespace UniLua
{
	public delegate int CSharpFunctionDelegate(ILuaState lua);

	public struct NameFuncPair
	{
		public string Name;
		public CSharpFunctionDelegate Func;

		public NameFuncPair(string name, CSharpFunctionDelegate func)
		{
			Name = name;
			Func = func;
		}
	}

	// Values as the native Lua 5.4 returns them.
	public enum ThreadStatus
	{
		LUA_OK = 0,
		LUA_YIELD = 1,
		LUA_ERRRUN = 2,
		LUA_ERRSYNTAX = 3,
		LUA_ERRMEM = 4,
		/// <summary>
		/// Lua 5.2, which UniLua follows, numbers LUA_ERRERR 6, after LUA_ERRGCMM at 5; here it is
		/// 5, as in Lua 5.4, and there is no LUA_ERRGCMM.
		/// </summary>
		LUA_ERRERR = 5,
	}

	public static class LuaDef
	{
		public const int LUA_MULTRET = -1;
		public const int LUA_REGISTRYINDEX = -1001000;
	}

	public interface ILuaState
	{
		int GetTop();
		void Pop(int n);
		void Insert(int index);
		void Remove(int index);
		bool IsTable(int index);
		bool IsFunction(int index);
		bool IsNoneOrNil(int index);
		bool ToBoolean(int index);
		string ToString(int index);
		void PushBoolean(bool b);
		void PushInteger(int n);
		void PushString(string s);
		void PushCSharpFunction(CSharpFunctionDelegate f);
		void GetField(int index, string key);
		void RawGetI(int index, int n);
		ThreadStatus PCall(int num_args, int num_results, int err_func);

		void L_OpenLibs();
		ThreadStatus L_LoadString(string s);
		bool L_DoString(string s);
		void L_NewLib(NameFuncPair[] define);
		void L_RequireF(string module_name, CSharpFunctionDelegate open_func, bool global);
		int L_Ref(int t);
		string L_CheckString(int narg);
		double L_CheckNumber(int narg);
		int L_CheckInteger(int narg);
		int L_OptInt(int narg, int def);
		string L_TypeName(int index);
		string L_ToString(int index);
		bool L_CallMeta(int obj, string name);
		void L_Traceback(ILuaState other, string msg, int level);
	}

	public static class LuaAPI
	{
		public static ILuaState NewState()
		{
			return LuaState.NewMain();
		}
	}
}
