using System;
using System.Reflection;

namespace PbdLite
{
    /// <summary>
    /// Loads the sign-in client DLL found at PathTscIntdll and hands the request to its
    /// TscInt.TsId.GetParam, which answers with a return code and a description.
    /// </summary>
    public class TsIdClient
    {
        public enum TSIDGET
        {
            LOGIN
        }

        public LogInResult GetParam(TSIDGET request, string linea, string myParam, string User, string Password, string PathTscIntdll)
        {
            Type tsId = Assembly.LoadFrom(PathTscIntdll).GetType("TscInt.TsId", true);
            object[] args = { request.ToString(), linea, myParam, User, Password, null };
            int ret = (int)tsId.GetMethod("GetParam").Invoke(null, args);
            return new LogInResult() { Return = ret, DescrReturn = (string)args[5] };
        }
    }
}
