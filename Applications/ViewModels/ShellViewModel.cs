using System.ComponentModel.Composition;
using System.Waf.Applications;
using System.Windows.Input;
using Quest.Tuning.Common.Presentation;
using Quest.Tuning.SQLSvr.Applications.Common.Services;
using Quest.Tuning.SQLSvr.Applications.Main.Views;
using Quest.Tuning.SQLSvr.Business.Common.TGuiCommon;

namespace Quest.Tuning.SQLSvr.Applications.Main.ViewModels
{
    /// <summary>
    /// The main window's DataContext.
    /// </summary>
    [Export]
    public class ShellViewModel
    {
        private readonly IShellView FView;

        [ImportingConstructor]
        public ShellViewModel(IShellView aView, IShellService aShellService)
        {
            FView = aView;
            aShellService.ShellView = aView;
            F1HelpCmd = new DelegateCommand(delegate { WPFContextHelp.HelpExecuter.ShowHelp(); });
            // A later start notifies this instance, which then comes to the front.
            aView.WndProcCmd = new DelegateCommand(aMessage => TWin32API.ForceForegroundWindow(((WndProcMessage)aMessage).HWnd));
        }

        public ICommand F1HelpCmd { get; }

        /// <summary>
        /// The view shown in the main window.
        /// </summary>
        public object ContentView { get; set; }

        public void Show()
        {
            FView.DataContext = this;
            FView.Show();
        }
    }
}
