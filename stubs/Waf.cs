// Stand-in for the WPF Application Framework (System.Waf), which no registry here serves: only the
// members that the program calls.
using System.Windows.Input;

namespace System.Waf.Applications
{
    /// <summary>
    /// Base of the controllers that drive the application.
    /// </summary>
    public abstract class Controller { }

    /// <summary>
    /// A command that runs the action it was given.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> FExecute;

        public DelegateCommand(Action<object> aExecute)
        {
            FExecute = aExecute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object aParameter)
        {
            return true;
        }

        public void Execute(object aParameter)
        {
            FExecute(aParameter);
        }
    }
}
