using System;

namespace PbdLite
{
    [Serializable]
    public class User
    {
        public string codice_utente = "";
        public string password = "";
        public string TSID = "";
        public bool isCSEnable;

        /// <summary>
        /// Parses one piece of the pipe-separated list: codice_utente;password;TSID;flag, where the
        /// flag "1" enables CS. A missing field stays "".
        /// </summary>
        public User(string str)
        {
            string[] fields = str.Split(PbDBase.SeparatorePuntoEVirgola[0]);
            codice_utente = fields[0];
            if (fields.Length > 1) password = fields[1];
            if (fields.Length > 2) TSID = fields[2];
            isCSEnable = fields.Length > 3 && fields[3] == "1";
        }
    }
}
