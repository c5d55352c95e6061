using Quest.Tuning.SQLSvr.Applications.Main.Views;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Waf.Applications;

namespace Quest.Tuning.SQLSvr.Presentation.Main.Views
{
    /// <summary>
    /// The modules view.
    /// </summary>
    [Export(typeof(IModulesView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal partial class ModulesView : UserControl, IModulesView
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ModulesView"/> class.
        /// </summary>
        [ImportingConstructor]
        internal ModulesView()
        {
            // Loads the XAML-defined content; a fresh view is built for each import because the
            // part is non-shared.
            InitializeComponent();
        }
        #endregion
    }
}
