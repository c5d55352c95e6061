using System;
using System.IO;
using Microsoft.Win32;

namespace Quest.Tuning.Common.Business
{
    public enum TDatabaseType
    {
        SqlServer
    }

    public static class TBaseCommon
    {
        public const string SQLOPTIMIZER = "SQL Optimizer";

        /// <summary>
        /// The program's key: settings under HKEY_CURRENT_USER, one subkey per version; the install
        /// under HKEY_LOCAL_MACHINE.
        /// </summary>
        internal const string C_RegistryKey = @"Software\" + SQLOPTIMIZER;

        public static TDatabaseType DatabaseType { get; set; }

        public static bool IsFrameworkInstalled()
        {
            using (RegistryKey lvKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
            {
                return lvKey != null;
            }
        }

        /// <summary>
        /// The file beside the program that holds its version.
        /// </summary>
        public static string GetSideBySideVersionFilename()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SideBySideVersion.txt");
        }

        /// <summary>
        /// The install folder that setup recorded; empty when none.
        /// </summary>
        public static string GetApplicationPathFromRegedit()
        {
            return Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + C_RegistryKey, "InstallPath", null) as string ?? string.Empty;
        }

        internal static string GetCurrentVersion()
        {
            return File.ReadAllText(GetSideBySideVersionFilename()).Trim();
        }

        /// <summary>
        /// This version's settings key (or a subkey of it), created when missing.
        /// </summary>
        internal static RegistryKey OpenVersionKey(string aSubKey = "")
        {
            return Registry.CurrentUser.CreateSubKey(C_RegistryKey + @"\" + GetCurrentVersion() + aSubKey);
        }
    }
}
