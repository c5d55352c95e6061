// Types named only so that App.Start can add their assemblies to its catalog: the modules that they
// stand for are not part of this program. Nothing calls a member of them.
namespace Quest.Tuning.SQLSvr.Applications.Common
{
    public interface ICopyDataControl { }
}

namespace Quest.Tuning.Common.Applications.Tab
{
    public interface ITabService { }
}

namespace Quest.Tuning.Common.Presentation.Views
{
    public class TabView { }
}

namespace Quest.Tuning.SQLSvr.Applications.Common.Controllers
{
    public class ConnectionManagerController { }
}

namespace Quest.Tuning.SQLSvr.Presentation.Common.Views
{
    public class ConnectionManagerWindow { }
}

namespace Quest.Tuning.SQLSvr.Applications.FindSQL.Controllers
{
    public class ModuleController { }
}

namespace Quest.Tuning.SQLSvr.Presentation.FindSQL.Views
{
    public class FindSQLMainView { }
}

namespace Quest.Tuning.SQLSvr.Applications.WinformProxy.Controllers
{
    public class ModuleController { }
}

namespace Quest.Tuning.SQLSvr.Presentation.WinformProxy.Views
{
    public class WinformProxyMainView { }
}
