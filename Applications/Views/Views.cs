using System.Windows.Input;

namespace Quest.Tuning.SQLSvr.Applications.Main.Views
{
    /// <summary>
    /// The main window.
    /// </summary>
    public interface IShellView
    {
        object DataContext { get; set; }

        /// <summary>
        /// Run with a WndProcMessage when a later start notifies this instance.
        /// </summary>
        ICommand WndProcCmd { get; set; }

        void Show();
    }

    /// <summary>
    /// The view that the main window shows.
    /// </summary>
    public interface IModulesView { }
}
