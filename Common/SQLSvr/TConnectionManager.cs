using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Quest.Tuning.Common;
using Quest.Tuning.Common.Business;

namespace Quest.Tuning.Common
{
    public struct LicenseInfo
    {
        /// <summary>
        /// Shown instead of starting a beta build; empty when none.
        /// </summary>
        public string BetaMessage;
    }
}

namespace Quest.Tuning.SQLSvr.ConnectionPoolWrapper
{
    /// <summary>
    /// A module and a server version that it connected to; equal when both are.
    /// </summary>
    public class ModuleVersionPair
    {
        public ModuleVersionPair(string aModule, string aVersion)
        {
            Module = aModule;
            Version = aVersion;
        }

        public string Module { get; }
        public string Version { get; }

        public override bool Equals(object aOther)
        {
            ModuleVersionPair lvOther = aOther as ModuleVersionPair;
            return lvOther != null && lvOther.Module == Module && lvOther.Version == Version;
        }

        public override int GetHashCode()
        {
            return (Module + "\n" + Version).GetHashCode();
        }
    }

    public static class TConnectionManager
    {
        /// <summary>
        /// How often each module used each server version.
        /// </summary>
        public static Dictionary<ModuleVersionPair, int> ModuleDBVerUsage { get; } = new Dictionary<ModuleVersionPair, int>();

        /// <summary>
        /// Reads the licence record that the licensing keeps under this version's key.
        /// </summary>
        public static void GetLicenseInfo(out LicenseInfo aLicenseInfo)
        {
            object lvBetaMessage = Registry.GetValue(@"HKEY_CURRENT_USER\" + TBaseCommon.C_RegistryKey + @"\" + TBaseCommon.GetCurrentVersion() + @"\License", "BetaMessage", null);
            aLicenseInfo = new LicenseInfo { BetaMessage = lvBetaMessage as string ?? string.Empty };
        }
    }

    /// <summary>
    /// Loads the assemblies that are not found otherwise from the program's folder.
    /// </summary>
    public static class ConnAsmHelper
    {
        public static void Register()
        {
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }

        public static void Unregister()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= ResolveAssembly;
        }

        private static Assembly ResolveAssembly(object aSender, ResolveEventArgs aArgs)
        {
            string lvFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, new AssemblyName(aArgs.Name).Name + ".dll");
            return File.Exists(lvFile) ? Assembly.LoadFrom(lvFile) : null;
        }
    }
}
