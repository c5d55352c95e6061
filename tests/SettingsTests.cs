/*
 * Tests the settings kept under the current user's registry: migrating an older version's
 * settings, the migration prompt flag, the licence beta message, and the rolling log file. Each
 * test begins and ends by deleting the keys of the current version and of version 0.9. Tests that
 * create the settings or logging singletons, or change them, read and write shared static state.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Quest.Tuning.Common;
using Quest.Tuning.Common.Business.DebugLog;
using Quest.Tuning.SQLSvr.Business.Common;
using Quest.Tuning.SQLSvr.Common;
using Quest.Tuning.SQLSvr.ConnectionPoolWrapper;
using Quest.Tuning.SQLSvr.Presentation.Common;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts and ends without the keys of this version and of an older one.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        private const string C_Key = @"Software\SQL Optimizer\";
        /// <summary>
        /// The current version comes from a text file in the working directory; Trim removes a
        /// trailing newline that would otherwise become part of the key path.
        /// </summary>
        private static readonly string FVersion = File.ReadAllText("SideBySideVersion.txt").Trim();

        public SettingsTests()
        {
            // Cleaning up before each test clears keys left behind by a run that stopped before
            // its own Dispose.
            Dispose();
        }

        public void Dispose()
        {
            // Passing false for the second argument means a missing key is not an error, so
            // cleanup works whether or not a test created it.
            Registry.CurrentUser.DeleteSubKeyTree(C_Key + FVersion, false);
            Registry.CurrentUser.DeleteSubKeyTree(C_Key + "0.9", false);
        }

        [Fact]
        public void MigrationCarriesTheOlderSettingsAndOnlyOnRequestTheProfiles()
        {
            using (RegistryKey lvOld = Registry.CurrentUser.CreateSubKey(C_Key + "0.9"))
            {
                // Version 0.9 is given one plain setting and one connection profile, so the test
                // can check that the two are migrated separately.
                lvOld.SetValue("MainWindowState", "Maximized");
                lvOld.CreateSubKey(@"ConnectionProfiles\Production").SetValue("Server", "db1");
            }

            ProductVersionsInfo lvInfo = new ProductVersionsInfo();
            // Exactly one older product is expected, the 0.9 key written just above.
            Assert.Equal(1, lvInfo.ReadOldProductRegistry());
            Assert.Equal("0.9", lvInfo.ProductVersionInfo[0].strVersion);

            using (frmMigrationVersionSelector lvForm = new frmMigrationVersionSelector())
            {
                lvForm.AddProductToList(lvInfo.ProductVersionInfo);
                // This first migration does not request profiles, so afterward the plain setting
                // should arrive and the ConnectionProfiles key should stay absent.
                lvForm.MigrateSelectedProduct();
            }

            TParaComm.CreateInstance();
            Assert.Equal("Maximized", TParaComm.Instance.MainWindowState);
            Assert.Null(Registry.CurrentUser.OpenSubKey(C_Key + FVersion + @"\ConnectionProfiles"));

            using (frmMigrationVersionSelector lvForm = new frmMigrationVersionSelector())
            {
                lvForm.AddProductToList(lvInfo.ProductVersionInfo);
                // Here profile import is requested before migrating, and the profile's Server
                // value is expected under the current version afterward.
                lvForm.ImportConnectionProfile();
                lvForm.MigrateSelectedProduct();
            }

            // GetValue gives the null default when the value is absent, so a missing profile fails
            // the comparison rather than throwing.
            Assert.Equal("db1", Registry.GetValue(@"HKEY_CURRENT_USER\" + C_Key + FVersion + @"\ConnectionProfiles\Production", "Server", null));
        }

        [Fact]
        public void MigrationIsAskedForUntilTheFlagIsCleared()
        {
            TParaComm.CreateInstance();
            // With no settings key, the singleton starts out asking for migration.
            Assert.True(TParaComm.Instance.AskMigrateNeeded);

            TParaComm.Instance.AskMigrateNeeded = false;
            // Building the instance again after clearing the flag shows that the cleared value is
            // stored, not only held in memory.
            TParaComm.CreateInstance();
            Assert.False(TParaComm.Instance.AskMigrateNeeded);
        }

        [Fact]
        public void LicenceGivesTheStoredBetaMessage()
        {
            LicenseInfo lvLicenseInfo;
            TConnectionManager.GetLicenseInfo(out lvLicenseInfo);
            // With no License key, the beta message is an empty string, not null.
            Assert.Equal(string.Empty, lvLicenseInfo.BetaMessage);

            Registry.CurrentUser.CreateSubKey(C_Key + FVersion + @"\License").SetValue("BetaMessage", "This beta has ended.");
            TConnectionManager.GetLicenseInfo(out lvLicenseInfo);
            Assert.Equal("This beta has ended.", lvLicenseInfo.BetaMessage);
        }

        [Fact]
        public void LogWritesOnlyWhenOnAndRollsOverKeepingTheTotal()
        {
            string lvDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            TBaseLogMessage.LogFilePath = lvDir;
            TBaseLogMessage.LogFileName = "log.txt";
            TBaseLogMessage.LogFileTotal = 3;
            // A limit of 10 is smaller than any single line written here, so the five lines below
            // lead to rollovers that the assertions then check.
            TBaseLogMessage.LogFileMaxSize = 10;
            TBaseLogMessage.WriteToLogFile = false;
            try
            {
                TBaseLogMessage.SendLog(LogCategory.Information, "off");
                // While logging is off, not even the log directory is created.
                Assert.False(Directory.Exists(lvDir));

                TBaseLogMessage.WriteToLogFile = true;
                for (int lvIndex = 1; lvIndex <= 5; lvIndex++)
                {
                    TBaseLogMessage.SendLog(LogCategory.Information, "line " + lvIndex);
                }

                // GetFiles gives no fixed order, so the names are sorted; three files remain
                // because the total is 3.
                Assert.Equal(new[] { "log.txt", "log.txt.1", "log.txt.2" }, Directory.GetFiles(lvDir).Select(Path.GetFileName).OrderBy(aName => aName));
                // Each entry ends with its category in brackets, then the text and a newline; the
                // newest line is in the base file and the one before it in log.txt.1.
                Assert.EndsWith("[Information] line 5" + Environment.NewLine, File.ReadAllText(Path.Combine(lvDir, "log.txt")));
                Assert.Contains("line 4", File.ReadAllText(Path.Combine(lvDir, "log.txt.1")));
            }
            finally
            {
                // Logging is switched off again because the flag is static and would otherwise
                // affect the tests that run later.
                TBaseLogMessage.WriteToLogFile = false;
                Directory.Delete(lvDir, true);
            }
        }
    }
}
