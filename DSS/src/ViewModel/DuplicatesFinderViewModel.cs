/*
 * Groups scanned files by size and then by an MD5 hash of their content, so only files of equal
 * size are ever read. Each set of two or more files with the same hash becomes one numbered group
 * of results, none preselected. The shared DuplicatesVM instance turns the base task's state
 * changes into DupModelState, the page state the view binds to.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using DSS.Data;
using DSS.Properties;

namespace DSS.ViewModel
{
    /// <summary>
    /// Finds files of the same content in the scan targets: files of equal size whose contents
    /// hash the same form a group.
    /// </summary>
    class DuplicatesFinderViewModel : TargetScanTask
    {
        static DuplicatesFinderViewModel _duplicatesVM;
        DupTaskState _dupModelState;

        public static DuplicatesFinderViewModel DuplicatesVM
        {
            get
            {
                if (_duplicatesVM == null)
                {
                    _duplicatesVM = new DuplicatesFinderViewModel();
                }
                return _duplicatesVM;
            }
        }

        public override string TaskName
        {
            get { return Resources.IDS_Task_Name_Duplicate; }
        }

        public override TaskType Type
        {
            get { return TaskType.DuplicateTask; }
        }

        /// <summary>
        /// The duplicates page shown: start, scanning or results.
        /// </summary>
        public DupTaskState DupModelState
        {
            get { return _dupModelState; }
            set
            {
                _dupModelState = value;
                OnPropertyChanged("DupModelState");
            }
        }

        /// <summary>
        /// Empty files are left out: they free nothing.
        /// </summary>
        protected override List<FoundFile> Select(List<FileInfo> files)
        {
            List<FoundFile> found = new List<FoundFile>();
            int group = 0;
            using (MD5 md5 = MD5.Create())
            {
                // Example with sizes 10, 10, 10, 20 and 0: the empty file is skipped, the lone
                // 20-byte file drops out, and only the three 10-byte files are hashed. If two of
                // them match they form group 0 and the third is left out. Group numbers count up
                // from 0 across all sizes.
                foreach (IGrouping<long, FileInfo> sameSize in files.Where(f => f.Length > 0).GroupBy(f => f.Length).Where(g => g.Count() > 1))
                {
                    foreach (IGrouping<string, FileInfo> sameContent in sameSize.GroupBy(f => Hash(md5, f)).Where(g => g.Key != null && g.Count() > 1))
                    {
                        // A partial list returned here is discarded by Run, which reports Canceled
                        // instead.
                        if (IsStopping)
                        {
                            return found;
                        }
                        found.AddRange(sameContent.Select(f => new FoundFile(f.FullName, f.Length, group, false)));
                        group++;
                    }
                }
            }
            return found;
        }

        static string Hash(MD5 md5, FileInfo file)
        {
            try
            {
                using (FileStream stream = file.OpenRead())
                {
                    // One MD5 object is reused for every file; each hash becomes a 24-character
                    // Base64 key.
                    return System.Convert.ToBase64String(md5.ComputeHash(stream));
                }
            }
            catch (IOException)
            {
                // A file that cannot be opened or read gets a null key, and the Where above drops
                // its group.
                return null;
            }
            catch (System.UnauthorizedAccessException)
            {
                return null;
            }
        }

        protected override void OnStateChanged(UserTaskState state)
        {
            // Waiting and Canceled both map to Ready, so a canceled scan shows the start page
            // again.
            DupModelState = state == UserTaskState.Running ? DupTaskState.Scanning
                : state == UserTaskState.Finish ? DupTaskState.Finish : DupTaskState.Ready;
        }

        public enum DupTaskState
        {
            Ready,
            Scanning,
            Finish,
        }
    }
}
