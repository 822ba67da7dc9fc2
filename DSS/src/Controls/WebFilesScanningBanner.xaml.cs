/*
 * Banner control for a web files scan that binds to a shared view model and lets the user stop the
 * scan and return to the start view.
 */
using System.Windows;
using System.Windows.Controls;
using BELVIVEL.Controls;
using DSS.ViewModel;

namespace DSS.Controls
{
    /// <summary>
    /// Interaction logic for WebFilesScanningBanner.xaml
    /// </summary>
    public partial class WebFilesScanningBanner : UserControl
    {
        public WebFilesScanningBanner()
        {
            InitializeComponent();
            // Binds to the static shared instance, so each banner uses the same view model rather
            // than creating its own.
            DataContext = WebFilesViewModel.WebFilesVM;
        }

        private void buttonStopScan_Click(object sender, RoutedEventArgs e)
        {
            WebFilesViewModel.WebFilesVM.Stop();
            // Runs after stopping the scan, returning the tab's container to its start view.
            WebFilesTabItem.WebFilesContainer.SwitchToView(WebFilesTabItem.WebFilesView.Start);
        }
    }
}
