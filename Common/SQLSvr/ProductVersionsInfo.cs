using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Quest.Tuning.Common.Business;
using Quest.Tuning.SQLSvr.Common;

namespace Quest.Tuning.SQLSvr.Business.Common
{
    public class ProductInfoRec
    {
        public string strVersion;
        public string strProductName;
        public string strUpgradedFromVersion;
        public ProductEdition peEdition;

        public override string ToString()
        {
            return strProductName + " " + strVersion;
        }
    }

    /// <summary>
    /// This version, and the earlier ones whose settings are in the registry.
    /// </summary>
    public class ProductVersionsInfo
    {
        public List<ProductInfoRec> ProductVersionInfo { get; } = new List<ProductInfoRec>();

        public ProductInfoRec CurrentProductInfo { get; }

        public ProductVersionsInfo()
        {
            CurrentProductInfo = NewProductInfoRec(TBaseCommon.GetCurrentVersion());
            // Recorded by setup when it upgraded an earlier install, with the build number.
            CurrentProductInfo.strUpgradedFromVersion = Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + TBaseCommon.C_RegistryKey, "UpgradedFromVersion", null) as string;
        }

        /// <summary>
        /// Lists the versions older than this one that have a settings key, and returns their count.
        /// </summary>
        public int ReadOldProductRegistry()
        {
            Version lvCurrent = new Version(CurrentProductInfo.strVersion);
            Version lvVersion;
            ProductVersionInfo.Clear();
            using (RegistryKey lvKey = Registry.CurrentUser.OpenSubKey(TBaseCommon.C_RegistryKey))
            {
                foreach (string lvName in lvKey == null ? new string[0] : lvKey.GetSubKeyNames())
                {
                    if (Version.TryParse(lvName, out lvVersion) && lvVersion < lvCurrent)
                    {
                        ProductVersionInfo.Add(NewProductInfoRec(lvName));
                    }
                }
            }

            return ProductVersionInfo.Count;
        }

        private static ProductInfoRec NewProductInfoRec(string aVersion)
        {
            return new ProductInfoRec
            {
                strVersion = aVersion,
                strProductName = TBaseCommon.SQLOPTIMIZER,
                peEdition = SQLSvr.Common.TParaComm.GetProductEditionEnum(TCommon.GetApplicationType())
            };
        }
    }
}
