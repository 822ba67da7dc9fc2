using System.Windows;
using System.Windows.Controls;
using DSS.ViewModel;

namespace DSS.Controls
{
    /// <summary>
    /// The web-files tab; while it scans, WebFilesScanningBanner stands in for the scanning page.
    /// </summary>
    public partial class WebFilesTabItem : UserControl
    {
        /// <summary>
        /// Set only by WebFilesContainer, on first access.
        /// </summary>
        static WebFilesTabItem _webFilesContainer;

        public WebFilesTabItem()
        {
            InitializeComponent();
            view.Description = Properties.Resources.IDS_Task_Description_WebFile;
            view.Watch(WebFilesViewModel.WebFilesVM);
            // Page changes go through SwitchToView so that the banner, not the view, is shown
            // while scanning.
            view.PageChanged += OnPageChanged;
        }

        public static WebFilesTabItem WebFilesContainer
        {
            get
            {
                if (_webFilesContainer == null)
                {
                    _webFilesContainer = new WebFilesTabItem();
                }
                return _webFilesContainer;
            }
        }

        public enum WebFilesView
        {
            Start,
            Scanning,
            Result,
        }

        public void GotoWebStartPage()
        {
            SwitchToView(WebFilesView.Start);
        }

        public void SwitchToView(WebFilesView webFilesView)
        {
            // Exactly one of banner and view is visible. The hidden view is still given the
            // Scanning page, so ShowPage disables the other tabs.
            banner.Visibility = webFilesView == WebFilesView.Scanning ? Visibility.Visible : Visibility.Collapsed;
            view.Visibility = webFilesView == WebFilesView.Scanning ? Visibility.Collapsed : Visibility.Visible;
            view.ShowPage(webFilesView == WebFilesView.Scanning ? FileTaskView.Page.Scanning
                : webFilesView == WebFilesView.Result ? FileTaskView.Page.Result : FileTaskView.Page.Start);
        }

        void OnPageChanged()
        {
            UserTaskState state = WebFilesViewModel.WebFilesVM.State;
            // Running maps to Scanning, Finish to Result, and any other state to Start.
            SwitchToView(state == UserTaskState.Running ? WebFilesView.Scanning
                : state == UserTaskState.Finish ? WebFilesView.Result : WebFilesView.Start);
        }
    }
}
