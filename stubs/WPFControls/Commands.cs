// Stand-in for the host program's commands and tool interface that DSS uses. Done and Help are
// routed commands that the host binds. ExpiredMessage is the host's trial-expiry gate: this
// stand-in always answers expired and shows its message; nothing may pass it.
using System.Windows;
using System.Windows.Input;

namespace BELVIVEL.Common
{
    public static class Commands
    {
        public static readonly RoutedUICommand Done = new RoutedUICommand("Done", "Done", typeof(Commands));
        public static readonly RoutedUICommand Help = new RoutedUICommand("Help", "Help", typeof(Commands));
        public static readonly ExpiredMessageCommand ExpiredMessage = new ExpiredMessageCommand();
    }

    public class ExpiredMessageCommand
    {
        /// <summary>
        /// True while the trial has expired: always, here.
        /// </summary>
        public bool CanExecute(object parameter, IInputElement target)
        {
            return true;
        }

        public void Execute(object parameter, IInputElement target)
        {
            MessageBox.Show("The trial period has expired.", "Disk Space Saver", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}

namespace BELVIVEL.Pipeline
{
    /// <summary>
    /// A tool that the host program shows.
    /// </summary>
    public interface IToolUI
    {
        void Refresh();
    }
}
