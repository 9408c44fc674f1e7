/*
 * Static helpers shared across the library: separator characters, placeholder tokens that stand in
 * for them inside stored text, a key-press filter that blocks separators, and conversion of
 * placeholders back to separators. It also wraps the TSID login so that failures come back as a
 * LogInResult. The remaining helpers fetch a URL's text with a short timeout, do Base64, AES and
 * MD5 work, and read registry values.
 */
using System;
using System.Threading;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using PbdLite;
using System.Net;
using System.Text;
using System.Security.Cryptography;

namespace PbdLite
{
    public class PbDBase
    {
        #region SEPARATORI  DA UTILIZZARE AL POSTO DEI PIPE

        /// <summary>
        /// Users splits its source string on the pipe and each TSID list on the comma, so a value
        /// containing one of these characters would be split apart.
        /// </summary>
        public static string SeparatorePuntoEVirgola = ";";
        public static string SeparatorePipe = "|";
        public static string SeparatoreTemplate = "§";
        public static string SeparatoreVirgola=",";
        public static string SeparatoreTilde="~";

        public static string SeparatoreReplacePuntoEVirgola = "ChR$.0)";
        public static string SeparatoreReplacePipe = "ChR$.1)";
        public static string SeparatoreReplaceTemplate = "ChR$.2)";
        public static string SeparatoreReplaceVirgola = "ChR$.3)";
        public static string SeparatoreReplaceTilde = "ChR$.4)";

        /// <summary>
        /// Sets Handled for pipe, §, semicolon and comma so the control ignores the keystroke;
        /// tilde is not filtered.
        /// </summary>
        public static void FitraSeparatore(ref KeyPressEventArgs e)
        {
            if (e.KeyChar == PbDBase.SeparatorePipe[0] ||
                e.KeyChar == PbDBase.SeparatoreTemplate[0] ||
                e.KeyChar == PbDBase.SeparatorePuntoEVirgola[0] ||
                e.KeyChar == PbDBase.SeparatoreVirgola[0]
                )
            {
                e.Handled = true;
            }            
        }

        /// <summary>
        /// Each placeholder is replaced by its separator, e.g. "a ChR$.1)b" becomes "a |b"; a null
        /// argument throws on the first Replace.
        /// </summary>
        public static string NormalizzaSeparatori(string sStr)
        {
            sStr = sStr.Replace(SeparatoreReplacePipe, SeparatorePipe);
            sStr = sStr.Replace(SeparatoreReplacePuntoEVirgola, SeparatorePuntoEVirgola);
            sStr = sStr.Replace(SeparatoreReplaceTemplate, SeparatoreTemplate);
            sStr = sStr.Replace(SeparatoreReplaceVirgola, SeparatoreVirgola);
            sStr = sStr.Replace(SeparatoreReplaceTilde, SeparatoreTilde);

            return sStr;
        }

        #endregion
        public static bool LicenzaPrivacy(string linea, string anno, string CodCliente, string PIva)
        {
            return true;
        }
        public static LogInResult GetTSIDLogIn(string linea, string myParam, string User, string Password, string PathTscIntdll)
        {
	        TsIdClient tsIdClient = new TsIdClient();
	        // Any exception from GetParam is turned into a result with Return -1 instead of
	        // propagating.
	        try
	        {			              
				return tsIdClient.GetParam(TsIdClient.TSIDGET.LOGIN, linea, myParam, User, Password,PathTscIntdll);
            }
	        catch
	        {
				return new LogInResult(){DescrReturn="Errore autenticazione",Return=-1};
	        }
        }
        private static string GetTextUrl(string Uri)
        {
            string result = "";
            using (var wc = new MyWebClient())
            {
                // This using has no braces, so it covers the null check and the read; if OpenRead
                // yields null, the result stays empty. Text is decoded with Encoding.Default and
                // trimmed.
                using (Stream stream = wc.OpenRead(Uri))
                if (stream != null)
                {
                    StreamReader sr = new StreamReader(stream, Encoding.Default);
                    result = sr.ReadToEnd().Trim();
                }
            }
            return result;
        }

        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        public static void OpenDefaultBrowser(string URL)
        {
            System.Diagnostics.Process.Start(URL);           
        }

    private class MyWebClient : WebClient
        {
            protected override WebRequest GetWebRequest(Uri uri)
            {
                WebRequest w = base.GetWebRequest(uri);
                // Each request made through this client times out after 5000 ms.
                w.Timeout = 5 * 1000;
                return w;
            }
        }
        public static string AesEncrypt(string apiDataJsonString, string API_AES_KEY, string API_AES_IV)
        {
            // Key and IV are the ASCII bytes of the given strings, so they must be 16, 24 or 32
            // and exactly 16 characters long; other lengths make the assignments below throw.
            // Aes.Create defaults to CBC with PKCS7 padding.
            byte[] key = Encoding.ASCII.GetBytes(API_AES_KEY);
            byte[] IV = Encoding.ASCII.GetBytes(API_AES_IV);
            byte[] encrypted;
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = IV;
                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(apiDataJsonString);
                        }
                        // Read only after the StreamWriter is disposed, because disposing it
                        // closes the CryptoStream and writes the final padded block.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }
            return Convert.ToBase64String(encrypted);
        }
        public static string CreateMD5(string input)
        {
            // Use input string to calculate MD5 hash
            using (MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                // Non-ASCII characters become '?' before hashing.
                byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
                byte[] hashBytes = md5.ComputeHash(inputBytes);


                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    // Two lowercase hex digits per byte, so the 16-byte digest yields a
                    // 32-character string.
                    sb.Append(hashBytes[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }


        private static string GetXMLValue()
        {
            return "";
        }

        /// <summary>
        /// Reads LastLogin from a machine key and from the per-user VirtualStore copy; each failed
        /// read is ignored and leaves its part empty, and the two parts are joined with a pipe.
        /// </summary>
        private static string GetLastLogin()
        {
            string sLast = "";
            string sLastLM = "";

            try
            {
                sLast = Globals.GetRegistryValue(@"SOFTWARE\SytaTro\LMC\Parameters", "LastLogin");                                
            }
            catch
            {

            }
            try
            {
                sLastLM = Globals.GetRegistryValueHKCU(@"Software\Classes\VirtualStore\MACHINE\SOFTWARE\Wow6432Node\SytaTro\LMC\Parameters", "LastLogin");
            }
            catch
            {

            }


            return sLast+"|"+sLastLM;
        }

    }
}
