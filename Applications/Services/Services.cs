using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Quest.Tuning.Common.Applications;
using Quest.Tuning.Common.Applications.Services;
using Quest.Tuning.Common.Business;
using Quest.Tuning.Common.Business.DebugLog;
using Quest.Tuning.SQLSvr.Applications.Common.Services;

namespace Quest.Tuning.SQLSvr.Applications.Main.Services
{
    [Export(typeof(IShellService))]
    public class ShellService : IShellService
    {
        public object ShellView { get; set; }
    }

    /// <summary>
    /// Opens the help file shipped beside the program.
    /// </summary>
    [Export(typeof(IHelpExecuter))]
    public class HelpExecuter : IHelpExecuter
    {
        public void ShowHelp()
        {
            Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help.html"));
        }
    }

    /// <summary>
    /// Logs the error and shows it in a message box.
    /// </summary>
    [Export(typeof(IWpfLogMessageService))]
    public class WpfLogMessageService : IWpfLogMessageService
    {
        public void HandleException(Exception aException)
        {
            TBaseLogMessage.SendException(LogCategory.Information, aException);
            MessageBox.Show(aException.Message, TBaseCommon.SQLOPTIMIZER, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
