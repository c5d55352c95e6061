using System.Collections.Generic;

namespace Quest.Tuning.Common.Business
{
    /// <summary>
    /// The writers of the support information, each under the file name it writes.
    /// </summary>
    public static class TSupport
    {
        public delegate void WriteSupportInfoToDir(string aPath);

        private static readonly Dictionary<string, WriteSupportInfoToDir> FHandlers = new Dictionary<string, WriteSupportInfoToDir>();

        public static void AddSupportInfoHandler(WriteSupportInfoToDir aHandler, string aFileName)
        {
            FHandlers[aFileName] = aHandler;
        }
    }
}
