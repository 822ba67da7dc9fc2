using System.Windows.Controls;
using DSS.ViewModel;

namespace DSS.Controls
{
    /// <summary>
    /// The duplicates tab: its page follows DuplicatesVM.DupModelState.
    /// </summary>
    public partial class DupFinderContainer : UserControl
    {
        /// <summary>
        /// Set only by DPContainer, on first access.
        /// </summary>
        static DupFinderContainer _dpContainer;

        public DupFinderContainer()
        {
            InitializeComponent();
            view.Description = Properties.Resources.IDS_Task_Description_Duplicate;
            // Watch makes the shared duplicates view model this view's DataContext. From then on,
            // PageChanged re-reads that model's state.
            view.Watch(DuplicatesFinderViewModel.DuplicatesVM);
            view.PageChanged += SwitchPage;
        }

        public static DupFinderContainer DPContainer
        {
            get
            {
                if (_dpContainer == null)
                {
                    _dpContainer = new DupFinderContainer();
                }
                return _dpContainer;
            }
        }

        /// <summary>
        /// Back to the start page, ready for a scan of its own.
        /// </summary>
        public void GotoDupStartPage()
        {
            DuplicatesFinderViewModel.DuplicatesVM.DupModelState = DuplicatesFinderViewModel.DupTaskState.Ready;
            // The state is set first. Ready falls to the default branch of SwitchPage, which shows
            // the start page.
            SwitchPage();
        }

        public void SwitchPage()
        {
            // Any state other than Scanning and Finish, Ready included, shows the start page.
            switch (DuplicatesFinderViewModel.DuplicatesVM.DupModelState)
            {
                case DuplicatesFinderViewModel.DupTaskState.Scanning:
                    view.ShowPage(FileTaskView.Page.Scanning);
                    break;
                case DuplicatesFinderViewModel.DupTaskState.Finish:
                    view.ShowPage(FileTaskView.Page.Result);
                    break;
                default:
                    view.ShowPage(FileTaskView.Page.Start);
                    break;
            }
        }
    }
}
