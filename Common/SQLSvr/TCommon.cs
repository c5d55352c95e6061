using Quest.Tuning.Common.Business;

namespace Quest.Tuning.SQLSvr.Common
{
    public enum ApplicationType
    {
        SQLOptimizer
    }

    /// <summary>
    /// One edition for each application type.
    /// </summary>
    public enum ProductEdition
    {
        SQLOptimizer
    }

    public static class TCommon
    {
        public static TDatabaseType DatabaseType { get; set; }

        /// <summary>
        /// The application that this shell starts.
        /// </summary>
        public static ApplicationType GetApplicationType()
        {
            return ApplicationType.SQLOptimizer;
        }
    }
}
