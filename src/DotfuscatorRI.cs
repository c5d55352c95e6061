using System;
using System.Collections.Generic;

using Quest.Tuning.SQLSvr.Common;
using Quest.Tuning.SQLSvr.ConnectionPoolWrapper;

namespace Quest.Tuning.SQLSvr.Presentation.Main
{
    //Dotfuscator Code Analytics Implementation [TOP]
    // Used to group all data for implementation of detailed telemetry
    public static class DotfuscatorRI
    {
        /// <summary>
        /// Text that separates the major version from the rest of a version string.
        /// </summary>
        private const string C_Version_Delimiter = " - ";

        // Used to track any import of this name
        private static KeyValuePair<ModuleVersionPair, int> SQLVersion;

        // This function is provided for Dotfuscator's Code Analytics implementation. Dotfuscator will track
        // any function calls made in this function. This is a supporting function that is not necessary for
        // the correct operation of this application. It can be removed without causing side-effects.
        public static void DotfuscatorFeatureHook()
        {
        }

        /// <summary>
        /// Each usage entry is stored in turn in SQLVersion before the hook is called, so the hook
        /// sees one pair per call.
        /// </summary>
        public static void SendSQLSvrVersionDetails()
        {
            foreach (KeyValuePair<ModuleVersionPair, int> lvPair in TConnectionManager.ModuleDBVerUsage)
            {
                SQLVersion = lvPair;
                DotfuscatorFeatureHook();
            }
        }

        /// <summary>
        /// Builds a set of distinct versions with the value "1" each. For example, "2008 - SP1"
        /// becomes the key "2008", and a version without the delimiter is kept whole.
        /// </summary>
        public static IDictionary<string, string> GetSQLSvrVersion()
        {
            string lvMajorVersion = string.Empty;
            int lvPartialIndex;
            Dictionary<string, string> lvVersionDict = new Dictionary<string, string>();

            // Loop through the connection manager dictionary to get the version(s) along with it's full id
            foreach (KeyValuePair<ModuleVersionPair, int> lvPair in TConnectionManager.ModuleDBVerUsage)
            {
                // Get the index of the 1st occurrence of a "hyphen" surrounded by spaces
                lvPartialIndex = lvPair.Key.Version.IndexOf(C_Version_Delimiter);

                // If there's a match, pick the version with major build only
                if (lvPartialIndex != -1)                                                                       
                {                                                               
                    // Duplicate keys would make Add throw, hence the ContainsKey check below.
                    lvMajorVersion = lvPair.Key.Version.Substring(0, lvPartialIndex);
                    
                    // Dotfuscator/Pings does not allow Dictionary to accept duplicate keys, so check first
                    if (!lvVersionDict.ContainsKey(lvMajorVersion))
                    {
                        lvVersionDict.Add(lvMajorVersion, "1");
                    }
                }
                else
                {
                    // Full version is accepted as key only if the version has no module
                    if (!lvVersionDict.ContainsKey(lvPair.Key.Version))
                    {
                        lvVersionDict.Add(lvPair.Key.Version, "1");
                    }
                }
            }
            return lvVersionDict;
        }

        /// <summary>
        /// Describes only the pair last stored by SendSQLSvrVersionDetails. An empty module yields
        /// an empty dictionary.
        /// </summary>
        public static IDictionary<string, string> GetSQLSvrVersionDetails()
        {
            string lvMajorVersion;
            Dictionary<string, string> lvVersionDict = new Dictionary<string, string>();
            // If SQLVersion was never set, its key is null, and accessing it here throws.
            int lvPartialIndex = SQLVersion.Key.Version.IndexOf(C_Version_Delimiter);

            // Get the index of the 1st occurrence of a "hyphen" surrounded by spaces
            if (lvPartialIndex != -1)
            {
                lvMajorVersion = SQLVersion.Key.Version.Substring(0, lvPartialIndex);

                if (!SQLVersion.Key.Module.Equals(string.Empty))
                {
                    lvVersionDict.Add("Major", lvMajorVersion);
                    lvVersionDict.Add("Full", SQLVersion.Key.Version);
                    // If the module name equals "Major" or "Full", Add throws a duplicate-key
                    // error.
                    lvVersionDict.Add(SQLVersion.Key.Module, lvMajorVersion);
                }
            }
            else
            {
                if (!SQLVersion.Key.Module.Equals(string.Empty))
                {
                    // The whole version is the major version. For example, "2012" stays "2012".
                    lvVersionDict.Add("Major", SQLVersion.Key.Version);
                    lvVersionDict.Add(SQLVersion.Key.Module, SQLVersion.Key.Version);
                }
            }
            return lvVersionDict;
        }
    }
}
