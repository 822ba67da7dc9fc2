using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DSS.Data;
using DSS.Properties;

namespace DSS.ViewModel
{
    /// <summary>
    /// Finds the files that browsers keep in their caches; all are selected for cleaning.
    /// </summary>
    class WebFilesViewModel : FileScanTask
    {
        static WebFilesViewModel _webFilesVM;

        public static WebFilesViewModel WebFilesVM
        {
            get
            {
                if (_webFilesVM == null)
                {
                    _webFilesVM = new WebFilesViewModel();
                }
                return _webFilesVM;
            }
        }

        public override string TaskName
        {
            get { return Resources.IDS_Task_Name_InternetFile; }
        }

        public override TaskType Type
        {
            get { return TaskType.WebFileTask; }
        }

        /// <summary>
        /// The cache folders of Internet Explorer, Edge, Chrome and Firefox.
        /// </summary>
        public override void SetDefaultScanSetting()
        {
            string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            List<string> folders = new List<string>
            {
                Environment.GetFolderPath(Environment.SpecialFolder.InternetCache),
                Path.Combine(local, "Microsoft", "Edge", "User Data", "Default", "Cache"),
                Path.Combine(local, "Google", "Chrome", "User Data", "Default", "Cache"),
            };
            string firefox = Path.Combine(local, "Mozilla", "Firefox", "Profiles");
            if (Directory.Exists(firefox))
            {
                folders.AddRange(Directory.GetDirectories(firefox).Select(profile => Path.Combine(profile, "cache2")));
            }
            ScanFolders = Existing(folders);
        }

        /// <summary>
        /// Stops the scan; the page goes back to its start.
        /// </summary>
        public void Stop()
        {
            StopScan();
        }

        /// <summary>
        /// Puts the task back into the Overview's mode after an Overview scan.
        /// </summary>
        public void SetForOverView()
        {
            TaskScanMode = ScanMode.AllinOne;
        }

        protected override List<FoundFile> Select(List<FileInfo> files)
        {
            return Each(files, true);
        }
    }
}
