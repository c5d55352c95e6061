using System;
using System.Threading;
using Microsoft.Win32;
using Quest.Tuning.SQLSvr.Business.Common.TGuiCommon;

namespace Quest.Tuning.Common.Business
{
    /// <summary>
    /// One instance per database type and install: a named mutex holds the instance, and the
    /// registry records the window that a later start notifies.
    /// </summary>
    public abstract class TBaseSingleton
    {
        /// <summary>
        /// WM_USER + 3, which the main window forwards to its WndProcCmd.
        /// </summary>
        public const int WM_NOTIFYINSTANCE = 1027;

        private Mutex FMutex;
        private string FName;

        protected abstract string GetApplicationPathFromRegedit();

        protected abstract void ApplicationExit();

        private string GetInstanceName(TDatabaseType aDatabaseType)
        {
            return TBaseCommon.SQLOPTIMIZER + " " + aDatabaseType + " " + GetApplicationPathFromRegedit().Replace('\\', '/');
        }

        /// <summary>
        /// True when another instance holds this database type and install; otherwise this one
        /// takes it.
        /// </summary>
        public bool IsRunning(TDatabaseType aDatabaseType)
        {
            bool lvCreated;
            FName = GetInstanceName(aDatabaseType);
            Mutex lvMutex = new Mutex(true, FName, out lvCreated);
            if (!lvCreated)
            {
                lvMutex.Close();
                return true;
            }

            FMutex = lvMutex;
            return false;
        }

        /// <summary>
        /// Records the window of this instance; a process that does not hold the instance exits.
        /// </summary>
        public void InitSingleton(IntPtr aHandle, TDatabaseType aDatabaseType)
        {
            if (FMutex == null)
            {
                ApplicationExit();
                return;
            }

            using (RegistryKey lvKey = Registry.CurrentUser.CreateSubKey(TBaseCommon.C_RegistryKey))
            {
                lvKey.SetValue(GetInstanceName(aDatabaseType), aHandle.ToInt64(), RegistryValueKind.QWord);
            }
        }

        /// <summary>
        /// Tells the running instance that another start was made.
        /// </summary>
        public void NotifyTarget()
        {
            object lvHandle = Registry.GetValue(@"HKEY_CURRENT_USER\" + TBaseCommon.C_RegistryKey, FName, null);
            if (lvHandle != null)
            {
                TWin32API.PostMessage(new IntPtr(Convert.ToInt64(lvHandle)), WM_NOTIFYINSTANCE, IntPtr.Zero, IntPtr.Zero);
            }
        }

        public bool IsStandaloneLaunch()
        {
            return Environment.GetCommandLineArgs().Length <= 1;
        }

        public void UnInitSingleton()
        {
            if (FMutex == null)
            {
                return;
            }

            using (RegistryKey lvKey = Registry.CurrentUser.CreateSubKey(TBaseCommon.C_RegistryKey))
            {
                lvKey.DeleteValue(FName, false);
            }

            FMutex.ReleaseMutex();
            FMutex.Close();
            FMutex = null;
        }
    }
}
