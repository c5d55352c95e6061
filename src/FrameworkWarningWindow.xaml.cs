/*
 * Shows a warning window titled with the product constant, whose viewer displays a flow document
 * built from resource text when the window is constructed; the OK button closes it.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using Quest.Tuning.Common.Business;

namespace Quest.Tuning.SQLSvr.Presentation.Main
{
    /// <summary>
    /// Tells that the required .NET Framework is missing.
    /// </summary>
    internal partial class FrameworkWarningWindow : Window
    {
        public FrameworkWarningWindow()
        {
            InitializeComponent();
            Title = TBaseCommon.SQLOPTIMIZER;
            // The resource text must parse to a FlowDocument root, or the cast throws and the
            // window is never constructed.
            viewerWarning.Document = (FlowDocument)XamlReader.Parse(rcMain.FrameworkWarningText_ForSQLSvr);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
