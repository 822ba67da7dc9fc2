using System.Collections.Generic;
using System.IO;
using System.Linq;
using DSS.Data;
using DSS.Properties;

namespace DSS.ViewModel
{
    /// <summary>
    /// Finds the largest files of the scan targets.
    /// </summary>
    class LargeFilesFinderViewModel : TargetScanTask
    {
        /// <summary>
        /// How many of the largest files a scan keeps.
        /// </summary>
        public const int TopSize = 100;

        static LargeFilesFinderViewModel _largeFilesVM;
        LargeFilesTaskState _taskState;

        public static LargeFilesFinderViewModel LargeFilesVM
        {
            get
            {
                if (_largeFilesVM == null)
                {
                    _largeFilesVM = new LargeFilesFinderViewModel();
                }
                return _largeFilesVM;
            }
        }

        public override string TaskName
        {
            get { return Resources.IDS_Task_Name_LargeFile; }
        }

        public override TaskType Type
        {
            get { return TaskType.LargeFileTask; }
        }

        /// <summary>
        /// The large-files page shown: start, scanning or results.
        /// </summary>
        public LargeFilesTaskState TaskState
        {
            get { return _taskState; }
            set
            {
                _taskState = value;
                OnPropertyChanged("TaskState");
            }
        }

        /// <summary>
        /// Empties the results of the last scan.
        /// </summary>
        public void ClearResult4TopSize()
        {
            ClearFoundFiles();
        }

        /// <summary>
        /// Puts the progress back to the start of a scan.
        /// </summary>
        public void InitScanProgressList()
        {
            ProgressPercent = 0;
            State = UserTaskState.Waiting;
        }

        protected override List<FoundFile> Select(List<FileInfo> files)
        {
            return Each(files.OrderByDescending(f => f.Length).Take(TopSize), false);
        }

        protected override void OnStateChanged(UserTaskState state)
        {
            TaskState = state == UserTaskState.Running ? LargeFilesTaskState.Scanning
                : state == UserTaskState.Finish ? LargeFilesTaskState.ScanFinish : LargeFilesTaskState.Ready;
        }

        public enum LargeFilesTaskState
        {
            Ready,
            Scanning,
            ScanFinish,
        }
    }
}
