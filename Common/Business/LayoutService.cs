using System.Globalization;
using System.Windows;
using Quest.Tuning.SQLSvr.Common;

namespace Quest.Tuning.Common.Business.Layout
{
    public class LayoutService
    {
        public static readonly LayoutService Instance = new LayoutService();

        /// <summary>
        /// Puts the main window's place, size and state into the settings, which are saved at
        /// shutdown.
        /// </summary>
        public void SaveLayout()
        {
            Window lvWindow = Application.Current.MainWindow;
            TParaComm.Instance.MainWindowBounds = lvWindow.RestoreBounds.ToString(CultureInfo.InvariantCulture);
            TParaComm.Instance.MainWindowState = lvWindow.WindowState.ToString();
        }
    }
}
