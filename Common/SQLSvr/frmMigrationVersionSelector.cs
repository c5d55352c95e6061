using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using Quest.Tuning.Common.Business;
using Quest.Tuning.SQLSvr.Business.Common;

namespace Quest.Tuning.SQLSvr.Presentation.Common
{
    /// <summary>
    /// Lists the earlier versions; OK carries the chosen one's settings into this version, Cancel
    /// changes nothing.
    /// </summary>
    public class frmMigrationVersionSelector : Form
    {
        private const string C_ConnectionProfiles = "ConnectionProfiles";

        private readonly ListBox lbVersions = new ListBox { Dock = DockStyle.Fill };
        private bool FImportConnectionProfile;

        public frmMigrationVersionSelector()
        {
            Button lvOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button lvCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel lvButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
            lvButtons.Controls.AddRange(new Control[] { lvCancel, lvOK });

            Text = TBaseCommon.SQLOPTIMIZER;
            ClientSize = new System.Drawing.Size(360, 220);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            AcceptButton = lvOK;
            CancelButton = lvCancel;
            Controls.Add(lbVersions);
            Controls.Add(lvButtons);
            Controls.Add(new Label { Dock = DockStyle.Top, Height = 35, Text = "Settings of an earlier version were found. Select the version to carry them over from:" });

            lbVersions.SelectedIndexChanged += delegate { SelectedProduct = lbVersions.SelectedItem as ProductInfoRec; };
            lvOK.Click += delegate { MigrateSelectedProduct(); };
        }

        public ProductInfoRec SelectedProduct { get; set; }

        /// <summary>
        /// Lists the versions; the selected product, or else the first one, is selected.
        /// </summary>
        public void AddProductToList(List<ProductInfoRec> aProducts)
        {
            ProductInfoRec lvSelected = SelectedProduct;
            lbVersions.Items.AddRange(aProducts.ToArray());
            lbVersions.SelectedItem = aProducts.Contains(lvSelected) ? lvSelected : (aProducts.Count > 0 ? aProducts[0] : null);
        }

        /// <summary>
        /// The migration carries over the saved connection profiles too.
        /// </summary>
        public void ImportConnectionProfile()
        {
            FImportConnectionProfile = true;
        }

        /// <summary>
        /// Copies the selected version's settings into this version's key.
        /// </summary>
        public void MigrateSelectedProduct()
        {
            using (RegistryKey lvFrom = Registry.CurrentUser.OpenSubKey(TBaseCommon.C_RegistryKey + @"\" + SelectedProduct.strVersion))
            using (RegistryKey lvTo = TBaseCommon.OpenVersionKey())
            {
                // An upgrade can name a version that left no settings behind.
                if (lvFrom != null)
                {
                    CopyValues(lvFrom, lvTo);
                    if (FImportConnectionProfile)
                    {
                        CopySubKey(lvFrom, lvTo, C_ConnectionProfiles);
                    }
                }
            }
        }

        private static void CopyValues(RegistryKey aFrom, RegistryKey aTo)
        {
            foreach (string lvName in aFrom.GetValueNames())
            {
                aTo.SetValue(lvName, aFrom.GetValue(lvName), aFrom.GetValueKind(lvName));
            }
        }

        private static void CopySubKey(RegistryKey aFrom, RegistryKey aTo, string aName)
        {
            using (RegistryKey lvFrom = aFrom.OpenSubKey(aName))
            {
                if (lvFrom != null)
                {
                    using (RegistryKey lvTo = aTo.CreateSubKey(aName))
                    {
                        CopyValues(lvFrom, lvTo);
                        foreach (string lvName in lvFrom.GetSubKeyNames())
                        {
                            CopySubKey(lvFrom, lvTo, lvName);
                        }
                    }
                }
            }
        }
    }
}
