using System;
using System.Windows;
using System.Windows.Controls;
using BELVIVEL.Controls;
using DSS.Data;
using DSS.ViewModel;

namespace DSS.Controls
{
    /// <summary>
    /// The Overview tab: its start, scanning and result pages follow MainViewModel.State.
    /// </summary>
    public partial class OverviewTabItem : UserControl
    {
        static OverviewTabItem _overviewContainer;
        MainViewModel.OverviewState _shownState;

        public OverviewTabItem()
        {
            InitializeComponent();
            DataContext = MainViewModel.MainVM;
            _overviewContainer = this;
            _shownState = MainViewModel.MainVM.State;
        }

        /// <summary>
        /// The instance MainControl shows.
        /// </summary>
        public static OverviewTabItem OverviewContainer
        {
            get { return _overviewContainer; }
        }

        /// <summary>
        /// Shows the page of the current state; entering Scanning starts the Overview scan. A scan's
        /// thread hands the switch to the page's own thread.
        /// </summary>
        public void SwitchPage()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(SwitchPage));
                return;
            }
            MainViewModel.OverviewState state = MainViewModel.MainVM.State;
            startPage.Visibility = state == MainViewModel.OverviewState.Waiting ? Visibility.Visible : Visibility.Collapsed;
            scanningPage.Visibility = state == MainViewModel.OverviewState.Scanning ? Visibility.Visible : Visibility.Collapsed;
            resultPage.Visibility = state == MainViewModel.OverviewState.ScanDone ? Visibility.Visible : Visibility.Collapsed;
            if (MainControl.DssMainControl != null)
            {
                MainControl.DssMainControl.SetTabToggleButtonStatus("Overview", state != MainViewModel.OverviewState.Scanning);
                if (state == MainViewModel.OverviewState.ScanDone)
                {
                    MainControl.DssMainControl.SetWizardBar(BUTTONS.BUTTON_HELP | BUTTONS.BUTTON_BACK | BUTTONS.BUTTON_DONE);
                }
            }
            bool startScan = state == MainViewModel.OverviewState.Scanning && _shownState != state;
            _shownState = state;
            if (startScan)
            {
                MainViewModel.MainVM.AllInOneScan();
            }
        }

        void OnSelectAll(object sender, RoutedEventArgs e)
        {
            ((ScanOptionsGroup)((CheckBox)sender).DataContext).SelectAll(((CheckBox)sender).IsChecked == true);
        }

        void OnStopScan(object sender, RoutedEventArgs e)
        {
            MainViewModel.MainVM.StopScan();
        }

        /// <summary>
        /// VIEW opens the large-file or duplicate results; CLEAN removes the junk or web files found.
        /// </summary>
        void OnViewClean(object sender, RoutedEventArgs e)
        {
            ScanningSection section = (ScanningSection)((Button)sender).Tag;
            if (section.SectionName == Properties.Resources.IDS_Task_Name_LargeFile)
            {
                MainControl.DssMainControl.GotoLargeFilesResult();
            }
            else if (section.SectionName == Properties.Resources.IDS_Task_Name_Duplicate)
            {
                MainControl.DssMainControl.GotoDuplicatesResult();
            }
            else
            {
                FileScanTask task = (FileScanTask)section.Task;
                task.RemoveSelected(MainViewModel.MainVM.CurrentHistory);
            }
        }

        /// <summary>
        /// Back to the start page, as the wizard bar's Back does.
        /// </summary>
        void OnNewScan(object sender, RoutedEventArgs e)
        {
            MainControl.DssMainControl.PressBackBtnInOverview();
        }
    }
}
