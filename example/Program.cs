/*
 * Reads a user list from the first argument and prints what Users reports on it, selects the user
 * named by the second argument, then signs in through TscInt.dll beside the executable using the
 * second and third arguments as user and password. Fewer than three arguments throw an
 * IndexOutOfRangeException.
 */
using System;
using System.IO;
using PbdLite;

namespace PbdLite.Example
{
    /// <summary>
    /// Usage: PbdLite.Example.exe "user list" user password
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            Users users = new Users(args[0]);
            Console.WriteLine("TotaleUtenti: " + users.TotaleUtenti);
            Console.WriteLine("UtentiAttivati: " + users.UtentiAttivati);
            Console.WriteLine("UtenteViaLiberaDiDefault: " + users.UtenteViaLiberaDiDefault);
            Console.WriteLine("EsistonoUtentiDisponibili(false): " + users.EsistonoUtentiDisponibili(false));

            users.Select(args[1]);
            User user = users.UserJoinedNow;
            // Select leaves UserJoinedNow null when no code matches.
            Console.WriteLine(user == null ? "Nessun utente " + args[1] : "UserJoinedNow: " + user.codice_utente);

            string dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TscInt.dll");
            LogInResult result = PbDBase.GetTSIDLogIn("", "", args[1], args[2], dll);
            Console.WriteLine("Return: " + result.Return + " " + result.DescrReturn);
        }
    }
}
