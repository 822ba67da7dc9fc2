using System.Collections.Generic;
using System.IO;
using System.Linq;
using DSS.Data;
using DSS.Utilities;

namespace DSS.ViewModel
{
    /// <summary>
    /// A scan of the targets that the settings store for it (large files, duplicates).
    /// </summary>
    abstract class TargetScanTask : FileScanTask
    {
        /// <summary>
        /// Set by a scan started from the task's own page, cleared by an Overview scan.
        /// </summary>
        public bool IsRescan { get; set; }

        /// <summary>
        /// The selected stored targets; the fixed disks while none are stored.
        /// </summary>
        public override void SetDefaultScanSetting()
        {
            List<ScanTarget> targets = new List<ScanTarget>();
            foreach (ScanTargetType type in new[] { ScanTargetType.FixedDisk, ScanTargetType.CommonFolder, ScanTargetType.CustomFolder })
            {
                DSSDBHelper.Helper.GetSelectedTarget((int)Type, (int)type, targets);
            }
            if (targets.Count == 0)
            {
                ScanFolders = GetFixedDisks().Select(t => t.FullPath).ToList();
                return;
            }
            ScanFolders = Existing(targets.Where(t => t.IsSelected == true).Select(t => t.FullPath));
        }

        public static List<ScanTarget> GetFixedDisks()
        {
            return DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Fixed && d.IsReady)
                .Select(d => new ScanTarget(d.Name, d.RootDirectory.FullName, ScanTargetType.FixedDisk, true)).ToList();
        }
    }
}
