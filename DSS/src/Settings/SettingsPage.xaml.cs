/*
 * Shows and edits the scan targets stored for one of two tables, picked by the task selector. Each
 * handler writes through DSSDBHelper.Helper and then calls Refresh, which reloads the list from
 * storage, so the list shows what is stored rather than local edits.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using DSS.Data;
using DSS.Utilities;
using DSS.ViewModel;

namespace DSS.Settings
{
    /// <summary>
    /// The scan targets that DSSDBHelper stores for the large-file and duplicate scans: select,
    /// add and remove them. A table with none stored starts with the fixed disks, which the scans
    /// search in that case.
    /// </summary>
    public partial class SettingsPage : Page
    {
        public SettingsPage()
        {
            // InitializeComponent creates targets; a Refresh before it would stop at the null
            // check and leave the list empty.
            InitializeComponent();
            Refresh();
        }

        int TableType
        {
            // Index 1 picks the duplicate table; any other index, including -1 with nothing
            // selected, picks the large-file table.
            get { return task.SelectedIndex == 1 ? (int)TaskType.DuplicateTask : (int)TaskType.LargeFileTask; }
        }

        void Refresh()
        {
            if (targets == null)
            {
                return;
            }
            // If the table is empty, the ready fixed disks are written to it and read back, so
            // from then on they are ordinary stored targets. Removing every target makes the next
            // Refresh seed them again.
            List<ScanTarget> stored = LoadTargets();
            if (stored.Count == 0)
            {
                foreach (ScanTarget disk in TargetScanTask.GetFixedDisks())
                {
                    DSSDBHelper.Helper.AddTarget(TableType, disk);
                }
                stored = LoadTargets();
            }
            targets.ItemsSource = stored;
        }

        List<ScanTarget> LoadTargets()
        {
            List<ScanTarget> stored = new List<ScanTarget>();
            // One query per target type appends to the same list, so rows come grouped: fixed
            // disks, then common folders, then custom folders.
            foreach (ScanTargetType type in new[] { ScanTargetType.FixedDisk, ScanTargetType.CommonFolder, ScanTargetType.CustomFolder })
            {
                DSSDBHelper.Helper.GetSelectedTarget(TableType, (int)type, stored);
            }
            return stored;
        }

        void OnTaskChanged(object sender, SelectionChangedEventArgs e)
        {
            Refresh();
        }

        void OnSelect(object sender, RoutedEventArgs e)
        {
            CheckBox box = (CheckBox)sender;
            // The checkbox's Tag carries its row's target, and the status is set by its FullPath;
            // a null IsChecked counts as unchecked.
            DSSDBHelper.Helper.SetScanTargetStatus(TableType, ((ScanTarget)box.Tag).FullPath, box.IsChecked == true);
            Refresh();
        }

        void OnAdd(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // TrimEnd drops a trailing separator so the last folder name is kept:
                    // C:\Data\Logs\ gives the name Logs.
                    string name = Path.GetFileName(dialog.SelectedPath.TrimEnd(Path.DirectorySeparatorChar));
                    DSSDBHelper.Helper.AddTarget(TableType, new ScanTarget(name, dialog.SelectedPath, ScanTargetType.CustomFolder, true));
                    Refresh();
                }
            }
        }

        void OnRemove(object sender, RoutedEventArgs e)
        {
            if (targets.SelectedItem != null)
            {
                DSSDBHelper.Helper.RemoveTarget(TableType, (ScanTarget)targets.SelectedItem);
                Refresh();
            }
        }

        /// <summary>
        /// MainControl is kept alive, so going back shows it as it was.
        /// </summary>
        void OnBack(object sender, RoutedEventArgs e)
        {
            if (NavigationService != null && NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }
    }
}
