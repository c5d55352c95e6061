using System;
using System.IO;

namespace Quest.Tuning.Common.Business.DebugLog
{
    public enum LogCategory
    {
        Off,
        Information
    }

    /// <summary>
    /// The program's log file, set up from the debug settings.
    /// </summary>
    public static class TBaseLogMessage
    {
        private static readonly object FLock = new object();

        public static string LogFilePath { get; set; }
        public static string LogFileName { get; set; }
        public static int LogFileTotal { get; set; }
        public static int LogFileMaxSize { get; set; }
        public static bool WriteToLogFile { get; set; }

        private static string LogFile
        {
            get { return Path.Combine(LogFilePath, LogFileName); }
        }

        /// <summary>
        /// Appends a time-stamped line. A file past LogFileMaxSize becomes name.1 (older copies move
        /// up one), so that at most LogFileTotal files are kept.
        /// </summary>
        public static void SendLog(LogCategory aCategory, string aMessage)
        {
            if (!WriteToLogFile)
            {
                return;
            }

            lock (FLock)
            {
                Directory.CreateDirectory(LogFilePath);
                FileInfo lvFile = new FileInfo(LogFile);
                if (lvFile.Exists && lvFile.Length >= LogFileMaxSize)
                {
                    File.Delete(LogFile + "." + (LogFileTotal - 1));
                    for (int lvIndex = LogFileTotal - 2; lvIndex >= 1; lvIndex--)
                    {
                        if (File.Exists(LogFile + "." + lvIndex))
                        {
                            File.Move(LogFile + "." + lvIndex, LogFile + "." + (lvIndex + 1));
                        }
                    }

                    if (LogFileTotal > 1)
                    {
                        File.Move(LogFile, LogFile + ".1");
                    }
                    else
                    {
                        File.Delete(LogFile);
                    }
                }

                File.AppendAllText(LogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, aCategory, aMessage, Environment.NewLine));
            }
        }

        public static void SendException(LogCategory aCategory, Exception aException)
        {
            SendLog(aCategory, aException.ToString());
        }

        /// <summary>
        /// Copies the log file to the given path, for the support information.
        /// </summary>
        public static void WriteSupportInfo(string aPath)
        {
            lock (FLock)
            {
                if (File.Exists(LogFile))
                {
                    File.Copy(LogFile, aPath, true);
                }
            }
        }
    }
}
