/*
 * Hosts a navigation frame that opens on a new MainControl, remembers the page the frame last
 * navigated to, and passes Save on to that page only when it is a MainControl.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Data.SQLite;
using Microsoft.Win32;

using BELVIVEL.Pipeline;
using BELVIVEL.Common;

namespace DSS
{
    /// <summary>
    /// Interaction logic for MainUI.xaml.
    /// </summary>
    public partial class MainUI : UserControl, IToolUI
    {
        /// <summary>
        /// Set only by OnNavigated; while it is null or another page type, Save does nothing.
        /// </summary>
        private object _content = null;

        #region IToolUI Members

        /// <summary>
        /// Refresh
        /// </summary>
        void IToolUI.Refresh()
        {
        }
        #endregion

        public void Save()
        {
            if (_content is MainControl)
            {
                (_content as MainControl).Save();
            }
        }

        #region Constructor.
        /// <summary>
        /// Constructor.
        /// </summary>
        public MainUI()
        {
            InitializeComponent();
            navigaationFrame.Navigate(new MainControl());
        }
        #endregion

        #region event handler
        #region 1. navigate
        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            // Replaced on every navigation, so Save always targets the currently shown page.
            _content = e.Content;
        }
        #endregion
        #endregion
    }
}
