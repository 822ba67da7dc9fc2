/*
 * Scans the temp folders named by the system and the environment and returns every file found
 * there. Each file is its own group and is already selected, so removing the results deletes them
 * all unless the user unselects some. JunkFileVM gives every caller one shared instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using DSS.Data;
using DSS.Properties;

namespace DSS.ViewModel
{
    /// <summary>
    /// Finds the temporary files in the system's and the user's temp folders; all are selected
    /// for cleaning.
    /// </summary>
    class JunkFileViewModel : FileScanTask
    {
        static JunkFileViewModel _junkFileVM;
        Visibility _sectionVisibility;

        public static JunkFileViewModel JunkFileVM
        {
            get
            {
                if (_junkFileVM == null)
                {
                    _junkFileVM = new JunkFileViewModel();
                }
                return _junkFileVM;
            }
        }

        public override string TaskName
        {
            get { return Resources.IDS_Task_Name_JunkFile; }
        }

        public override TaskType Type
        {
            get { return TaskType.JunkFileTask; }
        }

        /// <summary>
        /// The Overview's junk section visibility, which MainViewModel keeps in step.
        /// </summary>
        public Visibility SectionVisibility
        {
            get { return _sectionVisibility; }
            set
            {
                _sectionVisibility = value;
                OnPropertyChanged("SectionVisibility");
            }
        }

        public override void SetDefaultScanSetting()
        {
            // Existing drops unset variables and folders that do not exist, and removes exact
            // repeats after GetFullPath. The four sources often name the same folder.
            ScanFolders = Existing(new[]
            {
                Path.GetTempPath(),
                Environment.GetEnvironmentVariable("TEMP"),
                Environment.GetEnvironmentVariable("TMP"),
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Temp"),
            });
        }

        protected override List<FoundFile> Select(List<FileInfo> files)
        {
            // Each numbers the files 0, 1, 2 and so on in scan order, one group per file.
            return Each(files, true);
        }
    }
}
