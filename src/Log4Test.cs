/*
 * Echoes debug text to the console while accumulating it in a static buffer, then flushes the
 * buffer by appending it to a log file under Globals.PbDFolder(). WriteLine picks that file from
 * the name of the assembly this class is compiled into. WriteLog4Dll and WriteLog4Exe first
 * prepend a timestamped header to the buffer, so the header leaves with the next flush.
 */
using System;
using System.IO;
using System.Reflection;

namespace PbdLite
{
    /// <summary>
    /// Class di utihit per il DEBUG delle librerie
    /// </summary>
    public class Log4Test
    {
        /// <summary>
        /// Shared by all static calls; Dump empties it after each flush attempt.
        /// </summary>
        private static string __str; // cumulo output qui
        /// <summary>
        /// Scrive l'output 
        /// buffarizza
        /// </summary>
        /// <param name="text"></param>
        public static void WriteLine(string text, string set_value = "")
        {
            Console.WriteLine(text);
            __str += text + Environment.NewLine;


            string NomeAssemblyEntryPoint = Assembly.GetExecutingAssembly().GetName().Name;
            if (NomeAssemblyEntryPoint.Equals("PbdLite"))
            {
                string fName = Globals.PbDFolder() + @"VllyDll.log";
                Dump(fName);
            }
            else
            {
                string fName = Globals.PbDFolder() + @"VllyExe.log";
                Dump(fName);
            }

            

        }

        private static void Dump(string fName)
        {
            try
            {
                // Text is appended only when the file already exists; otherwise the buffer is
                // still cleared below and its content is lost. If appending throws, the catch
                // skips the clear, so the text stays buffered for the next flush.
                if (File.Exists(fName))
                    File.AppendAllText(fName, __str); // on the end

                __str = "";
            }
            catch
            {

            }
        }

        /// <summary>
        /// Aggiunge l'output alla string buffer e scrive tutto su di  file
        /// </summary>
        /// <param name="output"></param>
        public static void WriteLog4Dll(string output = "")
        {
            string header = "==========" + DateTime.Now.ToString()+ "======================" + Environment.NewLine;
            __str = header + __str;
            WriteLine(output);
            WriteLine(Environment.NewLine);
            
            string fName = Globals.PbDFolder() + @"VllyDll.log";
            Dump(fName);
        }


        public static void WriteLog4Exe(string output = "")
        {
            string header = "==========" + DateTime.Now.ToString() + "======================" + Environment.NewLine;
            __str = header + __str;
            WriteLine(output);
            WriteLine(Environment.NewLine);

            string fName = Globals.PbDFolder() + @"VllyExe.log";
            Dump(fName);
        }
    }
}
