using System;
using System.Collections.Generic;

namespace PbdLite
{
    [Serializable]
    public class Users
    {
        private List<User> m_AllUsers;
        private string m_String;
        
        public int current_joined = -1;
        /// <summary>
        /// Splits the string on the pipe separator and parses each piece as a User. Pieces with an
        /// empty codice_utente, or equal to "studio24asp" in any case, are dropped, so list indices
        /// can differ from positions in the string. ToString still returns the full original
        /// string.
        /// </summary>
        public Users(string str)
        {
            m_String = str;
            m_AllUsers = new List<User>();
            string[] users = str.Split(PbDBase.SeparatorePipe[0]);
            foreach (string userStr in users)
            {
                User user = new User(userStr);
                if (user.codice_utente != "" && user.codice_utente.ToLower() != "studio24asp")
                {
                    m_AllUsers.Add(user);
                }
            }
        }

        public override string ToString()
        {
            return m_String;
        }

        /// <summary>
        /// The given list is held by reference, not copied. m_String stays null, so ToString
        /// returns null for instances built here.
        /// </summary>
        public Users(List<User> users)
        {
            m_AllUsers = users;
        }

        /// <summary>
        /// TSID holds a comma-separated list, and matching ignores case. The break adds each user
        /// at most once, even if the same TSID appears twice in its list.
        /// </summary>
        internal List<User> UtentiConnessiConTSID(string tsid)
        {
            List<User> users = new List<User>();
                        
            foreach (User user in m_AllUsers)
            {
                string[] tsids = user.TSID.Split(PbDBase.SeparatoreVirgola[0]);
                foreach (string t in tsids)
                {
                    if (tsid.ToLower() == t.ToLower())
                    {
                        users.Add(user);
                        break;
                    }
                }                
            }
            return users;
        }

        public User this[int index]
        {
            get { return m_AllUsers[index]; }
            set { m_AllUsers[index] = value;}
        }

        /// <summary>
        /// current_joined of -1 or any other out-of-range index lands in the catch, so this returns
        /// null instead of throwing.
        /// </summary>
        public User UserJoinedNow
        {
            get
            {
                try
                {
                    return m_AllUsers[current_joined];
                }
                catch
                {
                    return null;
                }
            }
        }

        public int UtentiAttivati
        {
            get
            {
                int c=0;
                foreach (User user in m_AllUsers)
                {
                    // A user counts as activated when its TSID is not empty.
                    if (user.TSID != "") c++;
                }
                return c;
            }
        }
        public int TotaleUtenti
        {
            get
            {
                return m_AllUsers.Count;
            }
        }

        /// <summary>
        /// UtenteViaLiberaDiDefault
        /// L'utente è quello di default su tutti i fiscoonline
        /// </summary>
        public bool UtenteViaLiberaDiDefault
        {
            get
            {
                // True only when there is exactly one user, its code is VIALIBERA in any case, and
                // its password is empty or passes Globals.TestFiscoWin. Any other password gives
                // false.
                if (m_AllUsers.Count == 1)
                {
                    string codUtente = m_AllUsers[0].codice_utente.ToUpper();
                    if (codUtente != "VIALIBERA") return false;
                    string password = m_AllUsers[0].password;
                    if (password == "") return true;

                    if (password.StartsWith("!CrPwd!"))
                    {
                        // Separator escapes are restored first. Substring(7) then drops the
                        // 7-character "!CrPwd!" prefix.
                        string pwd = PbDBase.NormalizzaSeparatori(password);
                        return Globals.TestFiscoWin("", pwd.Substring(7));
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// EsistonoUtentiDisponibili 
        /// 
        /// Posso connettere un client abilitato a CS ad uno condiviso,
        /// posso connettere un client condiviso ad 1 qualsiasi abilitato o no a CS
        /// </summary>
        /// <param name="CSSupport"></param>
        /// <returns></returns>
        public bool EsistonoUtentiDisponibili(bool CSSupport)
        {
            if (UtenteViaLiberaDiDefault) return true;
            else
            {

                // posso connettere un client abilitato a CS ad uno condiviso
                if (CSSupport)
                {
                    foreach (User u in m_AllUsers)
                    {
                        if (u.isCSEnable) return true;
                    }
                }
                    // posso connettere un client condiviso ad 1 qualsiasi abilitato o no a CS
                else
                {
                    foreach (User u in m_AllUsers)
                    {
                        // Without CS support, a user with no TSID is enough, and so is a
                        // CS-enabled one.
                        if (u.TSID == "" || u.isCSEnable) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first user whose TSID list contains tsid, ignoring case, or null if none
        /// does.
        /// </summary>
        public User UserJoinedPreviously(string tsid)
        {
            foreach (User user in m_AllUsers)
            {
                string[] tsids = user.TSID.Split(PbDBase.SeparatoreVirgola[0]);
                foreach (string t in tsids)// devo cercare il tsid tra i tsid della lista
                {
                    if (tsid.ToLower() == t.ToLower())
                        return user;
                }
            }
            return null;
        }

        public void Select(string username)
        {
            // Reset first, so an unmatched name leaves no user selected. The first
            // case-insensitive match wins.
            current_joined = -1;
            int i = -1;
            foreach (User user in m_AllUsers)
            {
                i++;
                if (user.codice_utente.ToLower() == username.ToLower())
                {
                    current_joined = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Logica per assistenza remota
        /// 
        /// Se esiste un solo utente con isCSEnabled allora lo considero uno che vuole fare assistenza remota
        /// Se esiste zero o più utenti con isCSEnabled non lo considero uno che vuole fare assistenza remota
        /// In questo caso accedo con lo studio, allora entro ma niente assistenza remota
        /// </summary>
        /// <returns></returns>
        internal bool SettaUtentePerAssistenzaRemota()
        {
            // Selects a user only when exactly one is CS-enabled. With zero or several it returns
            // false and leaves current_joined unchanged.
            int index_trovato = -1;
            int i = -1;
            foreach (User user in m_AllUsers)
            {
                i++;
                if (user.isCSEnable)
                {
                    // è il primo che trovo con il flag a 1
                    if (index_trovato == -1)
                        index_trovato = i;
                    else // ce n'è un'altro con il flag a 1
                        return false;
                }
            }
            if (index_trovato == -1) return false;
            else
            {
                current_joined = index_trovato;
                return true;
            }
            
        }
    }
}
