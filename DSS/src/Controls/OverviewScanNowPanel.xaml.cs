/*
 * Wires the overview panel's Scan button to the shared view models. The panel binds to the first
 * scan options group. A click clears earlier summaries, moves the overview into its scanning state
 * and prepares the large-file and duplicate finders for a fresh all-in-one scan. It then switches
 * the overview page.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;


using DSS.ViewModel;

namespace DSS.Controls
{
    /// <summary>
    /// Interaction logic for OverviewScanNowPanel.xaml
    /// </summary>
    public partial class OverviewScanNowPanel : UserControl
    {
        public OverviewScanNowPanel()
        {
            InitializeComponent();

            // MainViewModel.MainVM is not touched in the designer, so the panel can render there
            // without application state.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                DataContext = MainViewModel.MainVM.ScanOptionsGroups[0];
            }
        }
        private void OnScan(object sender, RoutedEventArgs routedEventArgs)
        {
            //clear previous scan result summary first
            MainViewModel.MainVM.ClearAllScanResultSummary();

            MainViewModel.MainVM.State = MainViewModel.OverviewState.Scanning;

            if (MainViewModel.MainVM.SectionVisibilityLargeFiles == Visibility.Visible)
            {
                LargeFilesFinderViewModel.LargeFilesVM.IsRescan = false;
            }

            // Only sections that are currently visible get their flags reset; hidden sections keep
            // whatever mode and rescan flag they had.
            if (MainViewModel.MainVM.SectionVisibilityDuplicateFiles == Visibility.Visible)
            {
                DuplicatesFinderViewModel.DuplicatesVM.TaskScanMode = ScanMode.AllinOne;
                DuplicatesFinderViewModel.DuplicatesVM.IsRescan = false;
            }

            // Runs last, so the page it switches to sees the state and flags set above.
            OverviewTabItem.OverviewContainer.SwitchPage();
        }
    }
}
