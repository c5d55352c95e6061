using System;
using System.IO;
using Microsoft.Win32;
using Quest.Tuning.Common.Business;

namespace Quest.Tuning.SQLSvr.Common
{
    /// <summary>
    /// The program's settings, kept in this version's registry key.
    /// </summary>
    public class TParaComm
    {
        public static TParaComm Instance { get; private set; } = new TParaComm();

        private bool FAskMigrateNeeded;

        public string MainWindowBounds { get; set; }
        public string MainWindowState { get; set; }

        private TParaComm()
        {
            using (RegistryKey lvKey = TBaseCommon.OpenVersionKey())
            {
                FAskMigrateNeeded = Convert.ToBoolean(lvKey.GetValue("AskMigrateNeeded", true));
                MainWindowBounds = (string)lvKey.GetValue("MainWindowBounds", string.Empty);
                MainWindowState = (string)lvKey.GetValue("MainWindowState", string.Empty);
            }
        }

        /// <summary>
        /// True until cleared. It is stored when set, since the settings are loaded again after
        /// the migration.
        /// </summary>
        public bool AskMigrateNeeded
        {
            get { return FAskMigrateNeeded; }
            set
            {
                FAskMigrateNeeded = value;
                using (RegistryKey lvKey = TBaseCommon.OpenVersionKey())
                {
                    lvKey.SetValue("AskMigrateNeeded", value);
                }
            }
        }

        /// <summary>
        /// Loads the settings from the store again.
        /// </summary>
        public static void CreateInstance()
        {
            Instance = new TParaComm();
            TParaDebug.Instance = new TParaDebug();
        }

        public static ProductEdition GetProductEditionEnum(ApplicationType aApplicationType)
        {
            return (ProductEdition)aApplicationType;
        }

        public void Save()
        {
            using (RegistryKey lvKey = TBaseCommon.OpenVersionKey())
            {
                lvKey.SetValue("MainWindowBounds", MainWindowBounds);
                lvKey.SetValue("MainWindowState", MainWindowState);
            }
        }

        /// <summary>
        /// The log settings.
        /// </summary>
        public class TParaDebug
        {
            public static TParaDebug Instance { get; internal set; } = new TParaDebug();

            public string LogFilePath { get; }
            public string LogFileName { get; }
            public int LogFileTotal { get; }
            public int LogFileMaxSize { get; }
            public bool WriteToLogFile { get; }

            internal TParaDebug()
            {
                using (RegistryKey lvKey = TBaseCommon.OpenVersionKey())
                {
                    LogFilePath = (string)lvKey.GetValue("LogFilePath", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), TBaseCommon.SQLOPTIMIZER));
                    LogFileName = (string)lvKey.GetValue("LogFileName", "TLogMessage.txt");
                    LogFileTotal = Convert.ToInt32(lvKey.GetValue("LogFileTotal", 5));
                    LogFileMaxSize = Convert.ToInt32(lvKey.GetValue("LogFileMaxSize", 1048576));
                    WriteToLogFile = Convert.ToBoolean(lvKey.GetValue("WriteToLogFile", true));
                }
            }
        }
    }
}
