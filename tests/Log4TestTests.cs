/*
 * Checks that Log4Test's writers append to VllyDll.log in the PbdLite folder only when that file
 * already exists, and never create it.
 */
using System;
using System.IO;
using Xunit;

namespace PbdLite.Tests
{
    public class Log4TestTests
    {
        [Fact]
        public void AppendsOnlyToAnExistingLog()
        {
            string log = Globals.PbDFolder() + "VllyDll.log";
            // Deleting first makes the next write hit a missing file.
            File.Delete(log);
            Log4Test.WriteLog4Dll("lost");
            Assert.False(File.Exists(log));

            File.WriteAllText(log, "");
            Log4Test.WriteLog4Dll("x");
            Log4Test.WriteLog4Exe("z");
            Log4Test.WriteLine("y");
            string text = File.ReadAllText(log);
            File.Delete(log);
            // Once the file exists, the text opens with a row of equal signs and ends with
            // WriteLine's line and a newline.
            Assert.StartsWith("==========", text);
            Assert.Contains("x", text);
            Assert.Contains("z", text);
            Assert.EndsWith("y" + Environment.NewLine, text);
            Assert.DoesNotContain("lost", text);
        }
    }
}
