/*
 * Main application window that connects its lifecycle events to setup and teardown of the tuning
 * application. On load it closes the splash screen, binds the F1 help command once, hooks the
 * native message loop, initializes the instance helper with its handle and loads explain-plan
 * settings. Instance-notification messages are wrapped and forwarded to WndProcCmd, and F1 key
 * releases run the help command. Closing saves the layout, and closing completes by undoing the
 * load steps and shutting the application down.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.ComponentModel;
using System.ComponentModel.Composition;
using Quest.Tuning.SQLSvr.Applications.Main.Views;
using System.Waf.Applications;
using Quest.Tuning.SQLSvr.ConnectionPoolWrapper;
using Quest.Tuning.SQLSvr.Presentation.WinformProxy;
using Quest.Tuning.Common.Business.Layout;
using Quest.Tuning.SQLSvr.Business.Common.TParaComm;
using Quest.Tuning.Common.Business.DebugLog;
using Quest.Tuning.Common.Business;
using Quest.Tuning.SQLSvr.Business.Common.TGuiCommon;

namespace Quest.Tuning.SQLSvr.Presentation.Main
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IShellView))]
    partial class ShellWindow : Window, IShellView
    {
        #region F1 command
        public ICommand F1HelpCmd
        {
            get { return (ICommand)GetValue(F1HelpCmdProperty); }
            set { SetValue(F1HelpCmdProperty, value); }
        }

        public static readonly DependencyProperty F1HelpCmdProperty =
            DependencyProperty.Register("F1HelpCmd", typeof(ICommand), typeof(ShellWindow));
        #endregion

        #region wndProc command
        public ICommand WndProcCmd { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Set in Window_Loaded and used in Window_Closed to remove the same hook that was added
        /// there.
        /// </summary>
        private HwndSource src;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShellWindow"/> class.
        /// </summary>
        [ImportingConstructor]
        public ShellWindow()
        {
            InitializeComponent();
            this.KeyUp += Window_KeyUp;
            Loaded += Window_Loaded;
            Closing += Window_Closing;
            Closed += Window_Closed; 
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            LayoutService.Instance.SaveLayout();
        }

        private void SetClassParam()
        {
            try
            {
                TBaseLogMessage.SendLog(LogCategory.Off, "SetClassParam");
                // Registers TBaseLogMessage.WriteSupportInfo as a support-info writer under the
                // file name TLogMessage.txt.
                TSupport.AddSupportInfoHandler(new TSupport.WriteSupportInfoToDir(TBaseLogMessage.WriteSupportInfo),"TLogMessage.txt");

                TParaExePla.Instance.LoadPlanValuesForExplainPlan();
            }

            catch (Exception ex)
            {
                // Failures are logged and shown in an error box, but the window stays open.
                TBaseLogMessage.SendException(LogCategory.Off, ex);
                MessageBox.Show(ex.Message, TBaseCommon.SQLOPTIMIZER, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Only the instance-notification message is marked handled, and all other messages leave
        /// handled false so WPF processes them normally.
        /// </summary>
        private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == TBaseSingleton.WM_NOTIFYINSTANCE)  //WM_USER + 3
            {
                handled = true;
                WndProcMessage wndProcMsg = new WndProcMessage(hWnd, msg, wParam, lParam);
                WndProcCmd.Execute(wndProcMsg);
        
                return IntPtr.Zero;
            }

            return IntPtr.Zero;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            DotfuscatorRI.SendSQLSvrVersionDetails();

            ConnAsmHelper.Unregister();
            TWpfSingleton.Instance.UnInitSingleton();
            src.RemoveHook(WndProc);
            // Explicit shutdown ends the application once this window closes, whatever the
            // shutdown mode is.
            System.Windows.Application.Current.Shutdown();
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
                this.F1HelpCmd.Execute(null);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SplashLib.Close();
            // A OneTime binding reads F1HelpCmd from the DataContext once at load, so later
            // changes to the source property are ignored.
            SetBinding(F1HelpCmdProperty, new Binding("F1HelpCmd") { Mode = BindingMode.OneTime });

            // The native handle exists by the time Loaded runs, which is why hooking happens here
            // instead of in the constructor.
            var windowHandle = new WindowInteropHelper(this).Handle;

            src = HwndSource.FromHwnd(windowHandle);
            src.AddHook(WndProc);

            TWpfSingleton.Instance.InitSingleton(windowHandle, TDatabaseType.SqlServer);

            // The window is forced to the foreground only when it was not launched standalone.
            if (!TWpfSingleton.Instance.IsStandaloneLaunch())
            {
                TWin32API.ForceForegroundWindow(windowHandle);
            }
            SetClassParam();
        }

        #endregion
    }
}
