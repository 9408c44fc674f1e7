// Stand-in for the sign-in client DLL that PbDBase.GetTSIDLogIn loads through TsIdClient. The
// sign-in service is not rebuilt here: this refuses an empty user or password and accepts any
// other pair.
namespace TscInt
{
    public static class TsId
    {
        public static int GetParam(string request, string linea, string myParam, string user, string password, out string descr)
        {
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password))
            {
                descr = "Utente o password mancante";
                return 1;
            }
            descr = request + " riuscito per " + user;
            return 0;
        }
    }
}
