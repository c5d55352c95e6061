using System.ComponentModel.Composition;
using System.Waf.Applications;
using Quest.Tuning.SQLSvr.Applications.Main.ViewModels;
using Quest.Tuning.SQLSvr.Applications.Main.Views;
using Quest.Tuning.SQLSvr.Common;

namespace Quest.Tuning.SQLSvr.Applications.Main.Controllers
{
    [Export]
    public class ApplicationController : Controller
    {
        private readonly ShellViewModel FShellViewModel;
        private readonly IModulesView FModulesView;

        [ImportingConstructor]
        public ApplicationController(ShellViewModel aShellViewModel, IModulesView aModulesView)
        {
            FShellViewModel = aShellViewModel;
            FModulesView = aModulesView;
        }

        public void Initialize()
        {
            FShellViewModel.ContentView = FModulesView;
        }

        public void Run()
        {
            FShellViewModel.Show();
        }

        public void Shutdown()
        {
            TParaComm.Instance.Save();
        }
    }
}
