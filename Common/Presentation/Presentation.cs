using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Tuning.Common.Applications;
using Quest.Tuning.Common.Business;

namespace Quest.Tuning.Common.Applications
{
    public interface IHelpExecuter
    {
        void ShowHelp();
    }
}

namespace Quest.Tuning.Common.Applications.Services
{
    public interface IWpfLogMessageService
    {
        void HandleException(Exception aException);
    }
}

namespace Quest.Tuning.SQLSvr.Applications.Common.Services
{
    public interface IShellService
    {
        object ShellView { get; set; }
    }
}

namespace Quest.Tuning.Common.Presentation
{
    public static class WPFContextHelp
    {
        public static IHelpExecuter HelpExecuter { get; set; }
    }
}

namespace Quest.Tuning.Common.Presentation.DevexpressControls
{
    /// <summary>
    /// The program's table view.
    /// </summary>
    public class DXTableView : DevExpress.Xpf.Grid.TableView { }
}

namespace Quest.Tuning.SQLSvr.Presentation.WinformProxy
{
    /// <summary>
    /// A small window with the caption, shown while the program starts.
    /// </summary>
    public static class SplashLib
    {
        private static Form FSplash;

        public static void Show()
        {
            FSplash = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.CenterScreen,
                ClientSize = new Size(300, 80),
                ShowInTaskbar = false,
                TopMost = true
            };
            FSplash.Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = TBaseCommon.SQLOPTIMIZER + " is starting..." });
            FSplash.Show();
            FSplash.Refresh();
        }

        public static void Close()
        {
            if (FSplash != null)
            {
                FSplash.Close();
                FSplash = null;
            }
        }
    }
}
