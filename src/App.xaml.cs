/*
 * Starts the WPF application. It first checks for the required framework and for another running
 * instance. It then wires global exception handlers, runs a one-time migration prompt, and applies
 * themes, fonts and culture. Next it builds a MEF container over a fixed list of assemblies and
 * resolves the ApplicationController that OnStartup runs. OnStartup hands Start a delegate so that
 * base.OnStartup runs partway through, after the splash screen. The catalog, container and
 * controller live in fields so that OnExit can shut them down in order, and HandleException can
 * log through the container once it exists.
 */
using System;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Shell;
using System.Windows.Media;
using System.Windows.Threading;
using System.CodeDom.Compiler;
using System.Waf.Applications;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Quest.Tuning.Common;
using Quest.Tuning.Common.Presentation;
using Quest.Tuning.Common.Applications;
using Quest.Tuning.Common.Applications.Tab;
using Quest.Tuning.Common.Business;
using Quest.Tuning.Common.Business.DebugLog;
using Quest.Tuning.Common.Applications.Services;
using Quest.Tuning.Common.Presentation.Views;
using Quest.Tuning.SQLSvr.Business.Common;
using Quest.Tuning.SQLSvr.ConnectionPoolWrapper;
using Quest.Tuning.SQLSvr.Presentation.WinformProxy;
using Quest.Tuning.SQLSvr.Applications.Common;
using Quest.Tuning.SQLSvr.Presentation.Common;
using Quest.Tuning.SQLSvr.Presentation.Common.Views;
using Quest.Tuning.SQLSvr.Applications.FindSQL.Controllers;
using Quest.Tuning.SQLSvr.Presentation.FindSQL.Views;
using Quest.Tuning.SQLSvr.Applications.Common.Services;
using Quest.Tuning.SQLSvr.Applications.Common.Controllers;
using Quest.Tuning.SQLSvr.Applications.Main.Controllers;
using Quest.Tuning.SQLSvr.Common;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Utils;

namespace Quest.Tuning.SQLSvr.Presentation.Main
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Holds every assembly whose MEF parts may be imported; it is disposed in OnExit only
        /// after the container built over it.
        /// </summary>
        private AggregateCatalog FCatalog;
        /// <summary>
        /// Null until Start composes it. HandleException tests it to choose between logging
        /// directly and logging through the container's service.
        /// </summary>
        private CompositionContainer FContainer;
        /// <summary>
        /// Assigned from Start's return value, so it stays null when Start exits early; OnExit then
        /// skips Shutdown.
        /// </summary>
        private ApplicationController FController;

        protected override void OnStartup(StartupEventArgs e)
        {
            // Runs before anything else, so no handler, theme or container is set up when this
            // check fails. The dialog is modal, so the shutdown waits until the user closes it.
            if (TBaseCommon.IsFrameworkInstalled() == false) //if framework is not installed ...
            {
                //Show the warning and stop
                FrameworkWarningWindow lvFrameworkWarningWindow = new FrameworkWarningWindow();
                lvFrameworkWarningWindow.ShowDialog();

                //stop processing
                Current.Shutdown();
                return;
            }

            // base.OnStartup is wrapped in a delegate because Start must invoke it at a fixed
            // point: after migration and the splash screen, and before the themes are applied.
            // Calling it here directly would run it before the instance check.
            FController = Start(delegate
            {
                ///Call the base class method
                base.OnStartup(e);
            });

            // Start returns null in two cases: another instance was found, or the side-by-side
            // version file is missing. Both end the process here.
            if (FController == null)
            {
                Current.Shutdown();
            }
            else
            {
                // Runs only after Start has composed the container and called Initialize on this
                // controller.
                FController.Run();
            }
        }


        /// <summary>
        /// Returns the initialized controller, or null on an early exit. The steps depend on their
        /// order. Exception handlers come first so that later failures are caught. The database
        /// type is set before the instance check that takes it. Migration runs before the splash
        /// screen. The localizer and font overrides come before FController.Initialize starts the
        /// main view.
        /// </summary>
        public ApplicationController Start(Action baseStartup)
        {
            // These WinForms calls must come before the first WinForms window or control is
            // created in the process; called later, they throw InvalidOperationException.
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            //Handle unhandled exceptions here.
            System.Windows.Forms.Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.CatchException);
            // In CatchException mode, exceptions on the WinForms UI thread raise ThreadException
            // instead of reaching the AppDomain handler. That handler forwards them to the WPF
            // dispatcher.
            System.Windows.Forms.Application.ThreadException += Winform_Application_ThreadException;
            // AppDispatcherUnhandledException marks these exceptions handled, so the application
            // keeps running after they are logged.
            DispatcherUnhandledException += AppDispatcherUnhandledException;

            //http://msdn.microsoft.com/en-us/library/system.appdomain.unhandledexception.aspx
            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;

            // Both static settings get the same value, and both are set before the instance check,
            // which is also given the SQL Server type.
            TBaseCommon.DatabaseType = TDatabaseType.SqlServer;
            TCommon.DatabaseType = TDatabaseType.SqlServer;

            // When IsRunning reports true, this process calls NotifyTarget and returns null, so
            // OnStartup shuts it down before any splash screen or main window appears.
            if (TWpfSingleton.Instance.IsRunning(TDatabaseType.SqlServer))
            {
                //Send a message to all other proceed wip_process
                TWpfSingleton.Instance.NotifyTarget();
                return null;
            }

            // If the file named by GetSideBySideVersionFilename is missing, a message box titled
            // with TBaseCommon.SQLOPTIMIZER names the path, and Start returns null.
            string lvSchemaPath = TBaseCommon.GetSideBySideVersionFilename();
            if (!File.Exists(lvSchemaPath))
            {
                MessageBox.Show(lvSchemaPath + " not found!", TBaseCommon.SQLOPTIMIZER);
                return null;
            }

            // Any exception inside it is caught and shown in a message box, so a failed migration
            // does not stop startup.
            CheckingAndExecutingMigration();

            // Show splash screen
            SplashLib.Show();

            //Call the base class method
            baseStartup();

            // The DevExpress and Actipro themes are set after base.OnStartup and before the
            // container creates the shell view.
            ThemeManager.ApplicationThemeName = "Seven";

            ActiproSoftware.Windows.Themes.ThemeManager.CurrentTheme = ActiproSoftware.Windows.Themes.ThemeName.Office2007Word.ToString();
            
            //unify the default font on all our screens.
            AppearanceObject.DefaultFont = new System.Drawing.Font("Tahoma", 8.25F);

            //Unify the localization.
            CultureInfo lvCulture = CultureInfo.CurrentCulture;
            // Both the formatting culture and the UI culture of this thread take the same value,
            // so number formatting and resource lookup agree.
            Thread.CurrentThread.CurrentCulture = lvCulture;
            Thread.CurrentThread.CurrentUICulture = lvCulture;

            // Force devexpress to show default instead of <Defaults> on combo boxes in copy setting.
            EditorLocalizer.Active = new QEditorLocalizer();
            
            // Must run only once per process, because WPF throws when metadata for the same
            // property and type is overridden a second time. It also needs the application
            // resources, since it looks up DefaultFontTextStyle.
            OverrideDefaultSetting();

            TParaComm.CreateInstance();
            // Copies the logging settings into TBaseLogMessage before the container exists. Until
            // the container exists, HandleException logs straight through TBaseLogMessage.
            SetLogging();

            ConnAsmHelper.Register();

            // New up a catalog that will be used to resolve imports.
            FCatalog = new AggregateCatalog();

            // Add the WPF Application Framework assembly
            FCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Controller).Assembly));

            // Add this assembly to resolve the Controllers.
            FCatalog.Catalogs.Add(new AssemblyCatalog(Assembly.GetExecutingAssembly()));

            // Add the Model assembly, so the Model classes can get resolved.
            FCatalog.Catalogs.Add(new AssemblyCatalog(typeof(ApplicationController).Assembly));

            // Add the Infrastructure assembly, so the Infrastructure classes can get resolved.
            // Every assembly that exports parts must be listed here, or imports from that module
            // fail when the controller is resolved.
            FCatalog.Catalogs.Add(new AssemblyCatalog(typeof(TCommon).Assembly));

            // Each assembly is added through a type it contains. If two listed types share an
            // assembly, that assembly's parts are exported twice, and GetExportedValue for any of
            // them throws, because it requires exactly one export.
            FCatalog.Catalogs.Add(new AssemblyCatalog(typeof(ICopyDataControl).Assembly));
            FCatalog.Catalogs.Add(new AssemblyCatalog(typeof(ITabService).Assembly));
            FCatalog.Catalogs.Add(new AssemblyCatalog(typeof(TabView).Assembly));

            // Add the Connection Manager.
            FCatalog.Catalogs.Add(new AssemblyCatalog(typeof(ConnectionManagerController).Assembly));

            FCatalog.Catalogs.Add(new AssemblyCatalog(typeof(ConnectionManagerWindow).Assembly));

            // Add the Find SQL 
            FCatalog.Catalogs.Add(new AssemblyCatalog(typeof(ModuleController).Assembly));

            // Add the Find SQL 
            FCatalog.Catalogs.Add(new AssemblyCatalog(typeof(FindSQLMainView).Assembly));

            /* [WINFORM PROXY] */
            FCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Quest.Tuning.SQLSvr.Applications.WinformProxy.Controllers.ModuleController).Assembly));
            FCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Quest.Tuning.SQLSvr.Presentation.WinformProxy.Views.WinformProxyMainView).Assembly));

            // Now create a composition container and provide the catalog.
            FContainer = new CompositionContainer(FCatalog);

            // Prepare the batch of objects to be composed in the container.
            CompositionBatch lvBatch = new CompositionBatch();

            // You can also export some values.
            lvBatch.AddExportedValue(FContainer);

            // Now execute the batch.
            FContainer.Compose(lvBatch);

            //Init HelpExecuter
            WPFContextHelp.HelpExecuter = FContainer.GetExportedValue<IHelpExecuter>();

            // Now the ApplicationController import will be resolved and you can work with it.
            FController = FContainer.GetExportedValue<ApplicationController>();

            // The container exports itself through the batch, so parts can import it. The help
            // executer, controller and shell service are each resolved here and must each have
            // exactly one export.
            IShellService lvShellService = FContainer.GetExportedValue<IShellService>();

            ///Start main view.
            FController.Initialize();

            //for help F1
            Current.MainWindow = lvShellService.ShellView as Window;

            // Reached only when every earlier step has completed without returning null.
            return FController;
        }

        /// <summary>
        ///Override default setting in order to work attachment tag
        /// </summary>
        private void OverrideDefaultSetting()
        {
            // Applies the DefaultFontTextStyle resource to a throwaway TextBlock and reads the
            // resolved font family and size. It then makes that pair the default metadata for
            // every text-bearing type listed below.
            FontFamily lvFontFamily = null;
            double lvFontSize = 11;
            TextBlock lvTextBlock = new TextBlock();

            // FindResource throws when the key is missing, and the finally does not catch, so the
            // exception leaves the method before any override is applied. If the resource is not a
            // Style, the as-cast gives null and the TextBlock's own defaults are read.
            try
            {
                lvTextBlock.Style = this.FindResource("DefaultFontTextStyle") as Style;
                lvFontFamily = lvTextBlock.FontFamily;
                lvFontSize = lvTextBlock.FontSize;
            }
            finally
            {
                lvTextBlock = null;
            }

            //Attachment tag not work with our XAML define, so we need to define manual.
            TextElement.FontFamilyProperty.OverrideMetadata(typeof(TextElement),
                new FrameworkPropertyMetadata(lvFontFamily));

            TextElement.FontSizeProperty.OverrideMetadata(typeof(TextElement),
                new FrameworkPropertyMetadata(lvFontSize));

            // TextBlock and Control reuse TextElement's font properties as added owners. Each call
            // therefore changes the default of one shared property for one type and for the
            // subclasses that don't override it.
            TextBlock.FontFamilyProperty.OverrideMetadata(typeof(TextBlock),
                new FrameworkPropertyMetadata(lvFontFamily));

            TextBlock.FontSizeProperty.OverrideMetadata(typeof(TextBlock),
                new FrameworkPropertyMetadata(lvFontSize));

            TextElement.FontFamilyProperty.OverrideMetadata(typeof(Hyperlink),
                new FrameworkPropertyMetadata(lvFontFamily));

            TextElement.FontSizeProperty.OverrideMetadata(typeof(Hyperlink),
                new FrameworkPropertyMetadata(lvFontSize));

            Control.FontFamilyProperty.OverrideMetadata(typeof(Label),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(Label),
                new FrameworkPropertyMetadata(lvFontSize));

            Control.FontFamilyProperty.OverrideMetadata(typeof(TextBoxBase),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(TextBoxBase),
                new FrameworkPropertyMetadata(lvFontSize));

            Control.FontFamilyProperty.OverrideMetadata(typeof(Button),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(Button),
                new FrameworkPropertyMetadata(lvFontSize));

            Control.FontFamilyProperty.OverrideMetadata(typeof(ContextMenu),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(ContextMenu),
                new FrameworkPropertyMetadata(lvFontSize));

            Control.FontFamilyProperty.OverrideMetadata(typeof(ContentControl),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(ContentControl),
                new FrameworkPropertyMetadata(lvFontSize));

            Control.FontFamilyProperty.OverrideMetadata(typeof(ItemsControl),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(ItemsControl),
                new FrameworkPropertyMetadata(lvFontSize));

            Control.FontFamilyProperty.OverrideMetadata(typeof(ListBox),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(ListBox),
                new FrameworkPropertyMetadata(lvFontSize));

            Control.FontFamilyProperty.OverrideMetadata(typeof(ListView),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(ListView),
                new FrameworkPropertyMetadata(lvFontSize));

            Control.FontFamilyProperty.OverrideMetadata(typeof(HeaderedItemsControl),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(HeaderedItemsControl),
                new FrameworkPropertyMetadata(lvFontSize));

            // Font properties inherit, so elements inside a window take the window's value before
            // their own type default applies. The per-type defaults matter where no inherited
            // value reaches.
            Control.FontFamilyProperty.OverrideMetadata(typeof(Window),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(Window),
                new FrameworkPropertyMetadata(lvFontSize));


            #region for user control

            //override dxgrid
            Control.FontFamilyProperty.OverrideMetadata(typeof(DevExpress.Xpf.Grid.LookUp.LookUpEdit),
                new FrameworkPropertyMetadata(lvFontFamily));

            // The DevExpress grid, lookup and table views, DXTableView, charts and docking
            // controls get the same pair, so they match the standard controls.
            Control.FontSizeProperty.OverrideMetadata(typeof(DevExpress.Xpf.Grid.LookUp.LookUpEdit),
                new FrameworkPropertyMetadata(lvFontSize));

            Control.FontFamilyProperty.OverrideMetadata(typeof(DevExpress.Xpf.Grid.TableView),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(DevExpress.Xpf.Grid.TableView),
                new FrameworkPropertyMetadata(lvFontSize));

            Control.FontFamilyProperty.OverrideMetadata(typeof(Quest.Tuning.Common.Presentation.DevexpressControls.DXTableView),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(Quest.Tuning.Common.Presentation.DevexpressControls.DXTableView),
                new FrameworkPropertyMetadata(lvFontSize));

            //override chart control
            Control.FontFamilyProperty.OverrideMetadata(typeof(DevExpress.Xpf.Charts.ChartControl),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(DevExpress.Xpf.Charts.ChartControl),
                new FrameworkPropertyMetadata(lvFontSize));

            Control.FontFamilyProperty.OverrideMetadata(typeof(DevExpress.Xpf.Charts.ConstantLineTitle),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(DevExpress.Xpf.Charts.ConstantLineTitle),
                new FrameworkPropertyMetadata(lvFontSize));

            //override dix control
            Control.FontFamilyProperty.OverrideMetadata(typeof(DevExpress.Xpf.Docking.DockLayoutManager),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(DevExpress.Xpf.Docking.DockLayoutManager),
                new FrameworkPropertyMetadata(lvFontSize));

            Control.FontFamilyProperty.OverrideMetadata(typeof(DevExpress.Xpf.Docking.LayoutPanel),
                new FrameworkPropertyMetadata(lvFontFamily));

            Control.FontSizeProperty.OverrideMetadata(typeof(DevExpress.Xpf.Docking.LayoutPanel),
                new FrameworkPropertyMetadata(lvFontSize));

            // One AppearanceObject carries the pair and is shared by Normal and Active, so a
            // panel's caption font is the same whether or not the panel is active. The resulting
            // Appearance becomes LayoutPanel's default.
            DevExpress.Xpf.Docking.AppearanceObject lvAppearanceObjectDock =
                new DevExpress.Xpf.Docking.AppearanceObject();
            lvAppearanceObjectDock.FontFamily = lvFontFamily;
            lvAppearanceObjectDock.FontSize = lvFontSize;

            DevExpress.Xpf.Docking.Appearance lvAppearanceDock =
                new DevExpress.Xpf.Docking.Appearance();
            lvAppearanceDock.Normal = lvAppearanceObjectDock;
            lvAppearanceDock.Active = lvAppearanceObjectDock;

            DevExpress.Xpf.Docking.BaseLayoutItem.AppearanceProperty.OverrideMetadata(
                typeof(DevExpress.Xpf.Docking.LayoutPanel),
                new FrameworkPropertyMetadata(lvAppearanceDock));
            #endregion

        }

        /// <summary>
        /// AskMigrateNeeded is cleared after either branch, and also when neither runs, so later
        /// launches skip this unless the flag is set again. If an exception occurs first, the flag
        /// stays set and the error is shown instead.
        /// </summary>
        public void CheckingAndExecutingMigration()
        {
            try
            {
                if (TParaComm.Instance.AskMigrateNeeded == true)
                {
                    using (frmMigrationVersionSelector lvfrmMigrationVersionSelector = new frmMigrationVersionSelector())
                    {
                        ProductVersionsInfo lvProductVersionInfo = new ProductVersionsInfo();
                        // result is consulted only when no upgraded-from version is recorded; a
                        // value above zero means old registry data was read.
                        int result = lvProductVersionInfo.ReadOldProductRegistry();


                        if (lvProductVersionInfo.CurrentProductInfo.strUpgradedFromVersion != null &&
                            lvProductVersionInfo.CurrentProductInfo.strUpgradedFromVersion.Trim() != string.Empty)
                        {
                            String lvStrIgnoreBuildVersion = lvProductVersionInfo.CurrentProductInfo.strUpgradedFromVersion.Substring(0, lvProductVersionInfo.CurrentProductInfo.strUpgradedFromVersion.LastIndexOf('.'));
                            if (lvProductVersionInfo.CurrentProductInfo.strVersion.Trim() != lvStrIgnoreBuildVersion.Trim())
                            {
                                // The list is replaced, not extended, so the dialog offers only
                                // the trimmed upgraded-from version, preselected, with the current
                                // edition.
                                lvProductVersionInfo.ProductVersionInfo.Clear();

                                ProductInfoRec lvRecord = new ProductInfoRec();
                                lvRecord.strVersion = lvStrIgnoreBuildVersion;
                                lvRecord.strProductName = lvProductVersionInfo.CurrentProductInfo.strProductName;
                                lvRecord.peEdition = TParaComm.GetProductEditionEnum(TCommon.GetApplicationType());

                                lvProductVersionInfo.ProductVersionInfo.Add(lvRecord);
                                lvfrmMigrationVersionSelector.SelectedProduct = lvRecord;
                                lvfrmMigrationVersionSelector.AddProductToList(lvProductVersionInfo.ProductVersionInfo);
                                lvfrmMigrationVersionSelector.TopMost = true;
                                lvfrmMigrationVersionSelector.ShowDialog();
                            }
                        }
                        else if (result > 0) //Old registry found, need to ask for migration
                        {
                            // Otherwise the old registry entries are listed and the connection
                            // profiles are imported before the dialog opens.
                            lvfrmMigrationVersionSelector.AddProductToList(lvProductVersionInfo.ProductVersionInfo);
                            lvfrmMigrationVersionSelector.ImportConnectionProfile();
                            lvfrmMigrationVersionSelector.ShowDialog();
                        }
                        TParaComm.Instance.AskMigrateNeeded = false;
                        TBaseLogMessage.SendLog(LogCategory.Information, "Finish migration");
                    }
                }

            }
            catch (Exception ex)
            {
                // Swallows the failure after showing it, so OnStartup continues to the splash
                // screen.
                MessageBox.Show(ex.Message, "Migration Failed", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Shows the BetaMessage from TConnectionManager's license info and returns false when that
        /// message is non-empty; otherwise returns true.
        /// </summary>
        public bool CheckCanRunBeta()
        {
            bool lvResult = true;
            LicenseInfo lvLicedtnse;

            TConnectionManager.GetLicenseInfo(out lvLicedtnse);
            if (!String.IsNullOrEmpty(lvLicedtnse.BetaMessage))
            {
                MessageBox.Show(lvLicedtnse.BetaMessage, TBaseCommon.SQLOPTIMIZER, MessageBoxButton.OK);
                lvResult = false;
            }

            return lvResult;
        }

        /// <summary>
        /// Copies five debug settings into TBaseLogMessage's static configuration. Later changes to
        /// the source settings take effect only if this runs again.
        /// </summary>
        public static void SetLogging()
        {
            TBaseLogMessage.LogFilePath = TParaComm.TParaDebug.Instance.LogFilePath;
            TBaseLogMessage.LogFileName = TParaComm.TParaDebug.Instance.LogFileName;
            TBaseLogMessage.LogFileTotal = TParaComm.TParaDebug.Instance.LogFileTotal;
            TBaseLogMessage.LogFileMaxSize = TParaComm.TParaDebug.Instance.LogFileMaxSize;
            TBaseLogMessage.WriteToLogFile = TParaComm.TParaDebug.Instance.WriteToLogFile;
        }

        /// <summary>
        /// Tears down in reverse order of creation. The controller shuts down first, while its
        /// parts still exist. Then the container disposes the parts it created, and then the
        /// catalog is disposed. Each step is null-checked because Start may have returned early.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            // Shutdown the application controller and let the ApplicationController handle the trigger the application shutdown.
            if (FController != null)
            {
                FController.Shutdown();
            }

            // Dispose the container and catalog to call Dispose() on all parts if needed.
            if (FContainer != null)
            {
                FContainer.Dispose();
            }

            if (FCatalog != null)
            {
                FCatalog.Dispose();
            }

            // Call the base method
            base.OnExit(e);
        }

        private void AppDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Setting Handled after logging stops WPF from terminating the application for this
            // exception.
            HandleException(e.Exception, false);
            e.Handled = true;
        }

        private void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // AppDomain exceptions cannot be marked handled. ExceptionObject may be something
            // other than an Exception; then the cast yields null and HandleException returns
            // without logging.
            HandleException(e.ExceptionObject as Exception, e.IsTerminating);
        }

        private void Winform_Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Only a NullReferenceException wrapped under this exact message is ignored, so any
            // change in its wording lets it through. Every other exception is rethrown on the WPF
            // dispatcher, where AppDispatcherUnhandledException logs it and marks it handled.
            if ((e.Exception.InnerException is NullReferenceException) && 
                (e.Exception.Message == "Unable to get the window handle for the 'AxExplainPlanDisplayX' control. Windowless ActiveX controls are not supported."))
            {
                return;
            }

            Dispatcher.BeginInvoke(new Action(delegate { throw e.Exception; }));
        }

        /// <summary>
        /// Exceptions flagged as terminating are not logged. Otherwise the log service is taken as
        /// a Lazy export and released in finally, so the container does not keep a non-shared
        /// instance alive.
        /// </summary>
        private void HandleException(Exception e, bool isTerminating)
        {
            // Isn't there an exception, then exit here.
            if (e == null)
            {
                return;
            }

            // Check if the application is terminating, because then we don't want to log the exception.
            if (!isTerminating)
            {
                // Before the container exists, the exception is logged directly.
                if (FContainer == null)
                {
                    TBaseLogMessage.SendException(LogCategory.Information, e);
                    return;
                }

                // Log the exception
                Lazy<IWpfLogMessageService> lvLogMessageService = FContainer.GetExport<IWpfLogMessageService>();
                
                try
                {
                    lvLogMessageService.Value.HandleException(e);
                }
                finally
                {
                    FContainer.ReleaseExport(lvLogMessageService);
                }
            }
        }
    }
}
