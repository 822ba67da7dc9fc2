using System.Windows.Controls;
using DSS.ViewModel;

namespace DSS.Controls
{
    /// <summary>
    /// The large-files tab: its page follows LargeFilesVM.TaskState.
    /// </summary>
    public partial class LargeFilesTabItem : UserControl
    {
        /// <summary>
        /// Set only by LargeFilesContainer, on first access.
        /// </summary>
        static LargeFilesTabItem _largeFilesContainer;

        public LargeFilesTabItem()
        {
            InitializeComponent();
            view.Description = Properties.Resources.IDS_Task_Description_LargeFile;
            view.Watch(LargeFilesFinderViewModel.LargeFilesVM);
            view.PageChanged += SwitchPage;
        }

        public static LargeFilesTabItem LargeFilesContainer
        {
            get
            {
                if (_largeFilesContainer == null)
                {
                    _largeFilesContainer = new LargeFilesTabItem();
                }
                return _largeFilesContainer;
            }
        }

        public void SwitchPage()
        {
            // States other than Scanning and ScanFinish, Ready included, show the start page.
            // MainControl sets Ready before calling this to reset the tab.
            switch (LargeFilesFinderViewModel.LargeFilesVM.TaskState)
            {
                case LargeFilesFinderViewModel.LargeFilesTaskState.Scanning:
                    view.ShowPage(FileTaskView.Page.Scanning);
                    break;
                case LargeFilesFinderViewModel.LargeFilesTaskState.ScanFinish:
                    view.ShowPage(FileTaskView.Page.Result);
                    break;
                default:
                    view.ShowPage(FileTaskView.Page.Start);
                    break;
            }
        }
    }
}
