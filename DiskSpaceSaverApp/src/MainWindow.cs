/*
 * Sets the window's minimum size from the primary screen size or DSSUtilities.IsStandaloneVertion,
 * titles it with the product name, and has mainControl save when the window closes.
 */
using System.Windows;
using DiskSpaceSaverApp.Properties;
using DSS.Utilities;

namespace DiskSpaceSaverApp {
	public partial class MainWindow : Window {
		public MainWindow() {
			InitializeComponent();
			// Below 1024x768 the minimum becomes 90% of the screen so the window still fits, e.g.
			// 800x600 gives 720x540.
			if (SystemParameters.PrimaryScreenWidth < 1024 || SystemParameters.PrimaryScreenHeight < 768) {
				MinWidth = SystemParameters.PrimaryScreenWidth * 0.9;
				MinHeight = SystemParameters.PrimaryScreenHeight * 0.9;
			}
			else if (DSSUtilities.IsStandaloneVertion) {
				MinWidth = 800;
				MinHeight = 600;
			}
			Title = Properties.Resources.ProductName;
			// The session's freed space goes into the history on the way out.
			Closing += (sender, e) => mainControl.Save();
		}
	}
}
