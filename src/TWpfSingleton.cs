/*
 * Supplies TBaseSingleton's WPF hooks: the application path comes from
 * TBaseCommon.GetApplicationPathFromRegedit, and exit shuts down the current WPF application. A
 * single static instance serves all callers.
 */
using Quest.Tuning.Common.Business;
using Quest.Tuning.SQLSvr.ConnectionPoolWrapper;
using Quest.Tuning.SQLSvr.Common;
using System.Windows;

namespace Quest.Tuning.SQLSvr.Presentation.Main
{
    class TWpfSingleton : TBaseSingleton
    {
		protected override string GetApplicationPathFromRegedit()
		{
			return TBaseCommon.GetApplicationPathFromRegedit();
		}
		protected override void ApplicationExit()
		{
			Application.Current.Shutdown();
		}
		#region Singleton
		public static readonly TWpfSingleton Instance = new TWpfSingleton();
        #endregion
    }
}
