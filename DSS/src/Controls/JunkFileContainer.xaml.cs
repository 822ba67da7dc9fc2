using System.Windows.Controls;
using DSS.ViewModel;

namespace DSS.Controls
{
    /// <summary>
    /// The junk-files tab: its page follows JunkFileVM.State.
    /// </summary>
    public partial class JunkFileContainer : UserControl
    {
        /// <summary>
        /// Set only by JFContainer, on first access.
        /// </summary>
        static JunkFileContainer _jfContainer;

        public JunkFileContainer()
        {
            InitializeComponent();
            view.Description = Properties.Resources.IDS_Task_Description_TempFile;
            view.Watch(JunkFileViewModel.JunkFileVM);
            view.PageChanged += SwitchPage;
        }

        public static JunkFileContainer JFContainer
        {
            get
            {
                if (_jfContainer == null)
                {
                    _jfContainer = new JunkFileContainer();
                }
                return _jfContainer;
            }
        }

        public void GotoJunkStartPage()
        {
            // Only the page changes. JunkFileVM.State is left as it is, so the next PageChanged
            // can show another page.
            view.ShowPage(FileTaskView.Page.Start);
        }

        void SwitchPage()
        {
            // Running maps to the scanning page, Finish to the results, and any other state to the
            // start page.
            UserTaskState state = JunkFileViewModel.JunkFileVM.State;
            view.ShowPage(state == UserTaskState.Running ? FileTaskView.Page.Scanning
                : state == UserTaskState.Finish ? FileTaskView.Page.Result : FileTaskView.Page.Start);
        }
    }
}
