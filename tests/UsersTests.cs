/*
 * Pins down Users: parsing a pipe-separated list of semicolon fields, selecting by code, lookups
 * by TSID, the VIALIBERA default rule, availability with and without CS, and picking a user for
 * remote assistance.
 */
using System.Collections.Generic;
using Xunit;

namespace PbdLite.Tests
{
    public class UsersTests
    {
        /// <summary>
        /// mario has two TSIDs and CS on, anna a password; the empty-code entry and STUDIO24ASP are
        /// dropped, leaving 2.
        /// </summary>
        private const string List = "mario;;TS1,ts2;1|anna;pw;;0|;x|STUDIO24ASP;;;";
        /// <summary>
        /// A crypted empty password: the !CrPwd! prefix followed by the MD5 of an empty string.
        /// </summary>
        private static readonly string CryptedEmpty = "!CrPwd!" + PbDBase.CreateMD5("");

        [Fact]
        public void ParsesTheListDroppingEmptyCodesAndStudio()
        {
            Users users = new Users(List);
            Assert.Equal(2, users.TotaleUtenti);
            // mario, the only entry with a TSID, is the one counted; the TSID-less single list
            // gives 0.
            Assert.Equal(1, users.UtentiAttivati);
            Assert.Equal("anna", users[1].codice_utente);
            Assert.Equal("pw", users[1].password);
            Assert.True(users[0].isCSEnable);
            Assert.False(users[1].isCSEnable);
            // Built from a string, ToString returns it unchanged, dropped entries included; built
            // from a List, null.
            Assert.Equal(List, users.ToString());

            Users fromList = new Users(new List<User> { new User("solo") });
            Assert.Equal(1, fromList.TotaleUtenti);
            Assert.Equal(0, fromList.UtentiAttivati);
            Assert.Null(fromList.ToString());
        }

        [Fact]
        public void SelectIgnoresCaseAndResetsWhenNoneMatches()
        {
            Users users = new Users(List);
            Assert.Null(users.UserJoinedNow);
            users.Select("ANNA");
            Assert.Equal("anna", users.UserJoinedNow.codice_utente);
            users.Select("nobody");
            Assert.Null(users.UserJoinedNow);
        }

        [Fact]
        public void FindsUsersByTsidIgnoringCase()
        {
            Users users = new Users(List + "|luca;;ts2,TS2;0");
            // TSIDs are comma-separated and compared ignoring case; mario and luca both hold ts2,
            // and the first in order is returned.
            Assert.Equal("mario", users.UserJoinedPreviously("TS2").codice_utente);
            Assert.Null(users.UserJoinedPreviously("ts3"));

            List<User> connected = users.UtentiConnessiConTSID("ts2");
            // Every matching user once, in list order, though luca names ts2 twice.
            Assert.Equal(2, connected.Count);
            Assert.Equal("luca", connected[1].codice_utente);
            Assert.Empty(users.UtentiConnessiConTSID("ts3"));
        }

        [Fact]
        public void ViaLiberaIsDefaultOnlyAloneWithEmptyOrCryptedEmptyPassword()
        {
            // Default only for a single VIALIBERA user, any case, whose password is empty or the
            // crypted empty form; a TSID does not matter.
            Assert.True(new Users("VIALIBERA;" + CryptedEmpty + ";;0").UtenteViaLiberaDiDefault);
            Assert.True(new Users("vialibera;;TS1;0").UtenteViaLiberaDiDefault);
            Assert.False(new Users("VIALIBERA;" + "!CrPwd!" + PbDBase.CreateMD5("x") + ";;0").UtenteViaLiberaDiDefault);
            Assert.False(new Users("VIALIBERA;pw;;0").UtenteViaLiberaDiDefault);
            Assert.False(new Users("VIALIBERA;;;0|anna;;;0").UtenteViaLiberaDiDefault);
            Assert.False(new Users("mario;;;0").UtenteViaLiberaDiDefault);
        }

        [Fact]
        public void AvailableUsersDependOnCsSupport()
        {
            Users activated = new Users("mario;;TS1;0");
            Assert.False(activated.EsistonoUtentiDisponibili(true));
            Assert.False(activated.EsistonoUtentiDisponibili(false));

            Users free = new Users("mario;;TS1;0|anna;;;0");
            Assert.False(free.EsistonoUtentiDisponibili(true));
            // anna, without a TSID, counts only when the argument is false.
            Assert.True(free.EsistonoUtentiDisponibili(false));

            Users cs = new Users("mario;;TS1;1");
            Assert.True(cs.EsistonoUtentiDisponibili(true));
            Assert.True(cs.EsistonoUtentiDisponibili(false));

            // VIALIBERA counts even for true, despite its TSID and CS off.
            Assert.True(new Users("VIALIBERA;;TS1;0").EsistonoUtentiDisponibili(true));
        }

        [Fact]
        public void RemoteAssistanceSelectsTheOnlyCsEnabledUser()
        {
            Users one = new Users("mario;;;0|anna;;;1");
            // The single CS-enabled user is selected and true returned.
            Assert.True(one.SettaUtentePerAssistenzaRemota());
            Assert.Equal("anna", one.UserJoinedNow.codice_utente);

            Users two = new Users("mario;;;1|anna;;;1");
            two.Select("mario");
            // With two CS-enabled users it returns false and keeps the earlier selection.
            Assert.False(two.SettaUtentePerAssistenzaRemota());
            Assert.Equal("mario", two.UserJoinedNow.codice_utente);

            Assert.False(new Users("mario;;;0").SettaUtentePerAssistenzaRemota());
        }
    }
}
