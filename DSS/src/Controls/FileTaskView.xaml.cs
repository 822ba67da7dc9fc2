using System;
using System.Windows;
using System.Windows.Controls;
using BELVIVEL.Controls;
using DSS.ViewModel;

namespace DSS.Controls
{
    /// <summary>
    /// The start, scanning and result pages of a tab's task (its DataContext). The tab chooses
    /// the page; the scan started here runs the task alone.
    /// </summary>
    public partial class FileTaskView : UserControl
    {
        public FileTaskView()
        {
            InitializeComponent();
        }

        public enum Page
        {
            Start,
            Scanning,
            Result,
        }

        /// <summary>
        /// The tab's name for MainControl.SetTabToggleButtonStatus, which keeps the other tabs
        /// disabled while this task scans.
        /// </summary>
        public string TabName { get; set; }

        public string Description
        {
            get { return description.Text; }
            set { description.Text = value; }
        }

        /// <summary>
        /// Duplicates show the group each file belongs to.
        /// </summary>
        public bool ShowGroups
        {
            set { groupColumn.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        FileScanTask Task
        {
            get { return (FileScanTask)DataContext; }
        }

        public void ShowPage(Page page)
        {
            startPage.Visibility = page == Page.Start ? Visibility.Visible : Visibility.Collapsed;
            scanningPage.Visibility = page == Page.Scanning ? Visibility.Visible : Visibility.Collapsed;
            resultPage.Visibility = page == Page.Result ? Visibility.Visible : Visibility.Collapsed;
            if (MainControl.DssMainControl != null)
            {
                MainControl.DssMainControl.SetTabToggleButtonStatus(TabName, page != Page.Scanning);
                if (page == Page.Result)
                {
                    MainControl.DssMainControl.SetWizardBar(BUTTONS.BUTTON_HELP | BUTTONS.BUTTON_BACK | BUTTONS.BUTTON_DONE);
                }
            }
        }

        /// <summary>
        /// Raised when a scan starts here and, on the page's thread, when that scan reports its
        /// end: the tab then shows the page that fits. An Overview scan's end leaves the tab as it is.
        /// </summary>
        public event Action PageChanged;

        internal void Watch(FileScanTask task)
        {
            DataContext = task;
            task.TaskEvent += (sender, e) =>
            {
                if (task.TaskScanMode == ScanMode.Individule)
                {
                    Dispatcher.BeginInvoke(new Action(OnPageChanged));
                }
            };
        }

        void OnPageChanged()
        {
            if (PageChanged != null)
            {
                PageChanged();
            }
        }

        void OnScan(object sender, RoutedEventArgs e)
        {
            FileScanTask task = Task;
            task.TaskScanMode = ScanMode.Individule;
            if (task is TargetScanTask)
            {
                ((TargetScanTask)task).IsRescan = true;
            }
            task.SetDefaultScanSetting();
            task.Scan();
            OnPageChanged();
        }

        void OnStop(object sender, RoutedEventArgs e)
        {
            Task.StopScan();
        }

        void OnRemove(object sender, RoutedEventArgs e)
        {
            Task.RemoveSelected(MainViewModel.MainVM.CurrentHistory);
        }
    }
}
