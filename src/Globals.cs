using System.IO;
using Microsoft.Win32;

namespace PbdLite
{
    public static class Globals
    {
        /// <summary>
        /// The folder that holds the PbdLite assembly, ending in a path separator.
        /// </summary>
        public static string PbDFolder()
        {
            return Path.GetDirectoryName(typeof(Globals).Assembly.Location) + Path.DirectorySeparatorChar;
        }

        public static string GetRegistryValue(string key, string name)
        {
            return (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + key, name, null);
        }

        public static string GetRegistryValueHKCU(string key, string name)
        {
            return (string)Registry.GetValue(@"HKEY_CURRENT_USER\" + key, name, null);
        }

        /// <summary>
        /// True when crypted is the MD5 of plain, as PbDBase.CreateMD5 writes it.
        /// </summary>
        public static bool TestFiscoWin(string plain, string crypted)
        {
            return crypted == PbDBase.CreateMD5(plain);
        }
    }
}
