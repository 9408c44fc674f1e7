/*
 * Exercises PbDBase's static helpers: separator key filtering and token normalisation, sign-in
 * through a DLL loaded from a path, Base64, MD5, AES checked by decrypting, shell launching of a
 * link, the privacy licence check and embedded images.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PbdLite.Tests
{
    public class PbDBaseTests
    {
        private static readonly string StandIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TscInt.dll");

        [Fact]
        public void FiltersSeparatorKeysButNotTilde()
        {
            foreach (char c in "|§;,~a")
            {
                KeyPressEventArgs e = new KeyPressEventArgs(c);
                PbDBase.FitraSeparatore(ref e);
                // Handled must be true exactly for the four characters |, §, ; and comma; ~ passes
                // through even though NormalizzaSeparatori produces it.
                Assert.Equal("|§;,".IndexOf(c) >= 0, e.Handled);
            }
        }

        [Fact]
        public void NormalizesEverySeparatorToken()
        {
            // Traced token by token: ChR$.0) gives ;, 1 gives |, 2 gives §, 3 gives a comma and 4
            // gives ~.
            Assert.Equal("a|b;c§d,e~f", PbDBase.NormalizzaSeparatori("aChR$.1)bChR$.0)cChR$.2)dChR$.3)eChR$.4)f"));
        }

        [Fact]
        public void SignsInThroughTheClientDll()
        {
            LogInResult ok = PbDBase.GetTSIDLogIn("", "", "mario", "pw", StandIn);
            Assert.Equal(0, ok.Return);

            LogInResult refused = PbDBase.GetTSIDLogIn("", "", "mario", "", StandIn);
            Assert.NotEqual(0, refused.Return);
            Assert.NotEmpty(refused.DescrReturn);

            // A path with no DLL yields -1 and the fixed text rather than an exception.
            LogInResult missing = PbDBase.GetTSIDLogIn("", "", "mario", "pw", Path.Combine(Path.GetTempPath(), "none.dll"));
            Assert.Equal(-1, missing.Return);
            Assert.Equal("Errore autenticazione", missing.DescrReturn);
        }

        [Fact]
        public void EncodesAndHashes()
        {
            Assert.Equal("Y2lhbw==", PbDBase.Base64Encode("ciao"));
            Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", PbDBase.CreateMD5(""));

            string key = "0123456789abcdef", iv = "fedcba9876543210";
            using (Aes aes = Aes.Create())
            {
                byte[] encrypted = Convert.FromBase64String(PbDBase.AesEncrypt("{\"a\":1}", key, iv));
                // Key and IV are 16 ASCII bytes each, so a default Aes decryptor must return the
                // UTF-8 plaintext.
                byte[] plain = aes.CreateDecryptor(Encoding.ASCII.GetBytes(key), Encoding.ASCII.GetBytes(iv)).TransformFinalBlock(encrypted, 0, encrypted.Length);
                Assert.Equal("{\"a\":1}", Encoding.UTF8.GetString(plain));
            }
            // A five-byte key is no valid AES size, so the call must throw.
            Assert.ThrowsAny<CryptographicException>(() => PbDBase.AesEncrypt("x", "short", iv));
        }

        [Fact]
        public void OpensTheLinkThroughTheShell()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string link = Path.Combine(dir, "link.sh"), opened = Path.Combine(dir, "opened");
            // The link is a script that creates a marker file; this needs sh and chmod.
            File.WriteAllText(link, "#!/bin/sh\ntouch " + opened + "\n");
            Process.Start("chmod", "+x " + link).WaitForExit();

            PbDBase.OpenDefaultBrowser(link);
            // Polls up to 50 times at 100 ms, about five seconds.
            for (int i = 0; i < 50 && !File.Exists(opened); i++) Thread.Sleep(100);
            Assert.True(File.Exists(opened));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void LicenzaPrivacyAllows()
        {
            Assert.True(PbDBase.LicenzaPrivacy("", "2026", "", ""));
        }

        [Fact]
        public void LoadsTheEmbeddedImages()
        {
            Assert.NotNull(Properties.Resource.dot);
            Assert.NotNull(Properties.Resource.SolraDex_nero);
        }
    }
}
