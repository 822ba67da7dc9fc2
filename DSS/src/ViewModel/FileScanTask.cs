using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using DSS.Data;
using DSS.Diagnose;
using DSS.Properties;

namespace DSS.ViewModel
{
    /// <summary>
    /// What the four tasks share: a background scan of ScanFolders that reports its progress,
    /// ends with Finish (or Canceled after StopScan) through TaskEvent, and leaves FoundFiles;
    /// then removing the selected files, whose bytes go into a history record under Type.
    /// </summary>
    abstract class FileScanTask : IUserTask, INotifyPropertyChanged
    {
        volatile bool _stop;
        Thread _thread;
        int _progressPercent;
        UserTaskState _state;
        string _scanResultSummary;
        List<FoundFile> _foundFiles = new List<FoundFile>();

        public abstract string TaskName { get; }
        public abstract TaskType Type { get; }
        public event TaskEventHandler TaskEvent;
        public event PropertyChangedEventHandler PropertyChanged;

        public ScanMode TaskScanMode { get; set; }

        /// <summary>
        /// The folders the next scan searches, subfolders included.
        /// </summary>
        public List<string> ScanFolders { get; set; }

        public int ProgressPercent
        {
            get { return _progressPercent; }
            protected set
            {
                _progressPercent = value;
                OnPropertyChanged("ProgressPercent");
            }
        }

        public UserTaskState State
        {
            get { return _state; }
            set
            {
                _state = value;
                OnPropertyChanged("State");
            }
        }

        public string ScanResultSummary
        {
            get { return _scanResultSummary; }
            set
            {
                _scanResultSummary = value;
                OnPropertyChanged("ScanResultSummary");
            }
        }

        public List<FoundFile> FoundFiles
        {
            get { return _foundFiles; }
            private set
            {
                _foundFiles = value;
                OnPropertyChanged("FoundFiles");
                OnPropertyChanged("FoundCount");
                OnPropertyChanged("FoundSize");
            }
        }

        public int FoundCount
        {
            get { return _foundFiles.Count; }
        }

        public long FoundSize
        {
            get { return _foundFiles.Sum(f => f.Size); }
        }

        protected FileScanTask()
        {
            ScanFolders = new List<string>();
        }

        public abstract void SetDefaultScanSetting();

        /// <summary>
        /// The results among every file of the scan; a long choice checks IsStopping.
        /// </summary>
        protected abstract List<FoundFile> Select(List<FileInfo> files);

        protected bool IsStopping
        {
            get { return _stop; }
        }

        public void Scan()
        {
            if (_thread != null && _thread.IsAlive)
            {
                return;
            }
            _stop = false;
            ProgressPercent = 0;
            State = UserTaskState.Running;
            OnStateChanged(UserTaskState.Running);
            _thread = new Thread(Run);
            _thread.IsBackground = true;
            _thread.Start();
        }

        public void StopScan()
        {
            _stop = true;
        }

        void Run()
        {
            List<FileInfo> files = new List<FileInfo>();
            List<string> folders = ScanFolders.ToList();
            for (int i = 0; i < folders.Count && !_stop; i++)
            {
                AddFiles(new DirectoryInfo(folders[i]), files);
                ProgressPercent = (i + 1) * 90 / folders.Count;
            }
            List<FoundFile> found = _stop ? null : Select(files);
            if (_stop)
            {
                ScanResultSummary = Resources.IDS_OVERVIEW_TASKSTATE_CANCELED;
                State = UserTaskState.Canceled;
                OnStateChanged(UserTaskState.Canceled);
                RaiseTaskEvent(UserTaskState.Canceled);
                return;
            }
            FoundFiles = found;
            UpdateSummary();
            ProgressPercent = 100;
            State = UserTaskState.Finish;
            OnStateChanged(UserTaskState.Finish);
            RaiseTaskEvent(UserTaskState.Finish);
        }

        /// <summary>
        /// Every file below the folder that can be read; links to other folders are not followed.
        /// </summary>
        void AddFiles(DirectoryInfo folder, List<FileInfo> files)
        {
            if (_stop)
            {
                return;
            }
            try
            {
                files.AddRange(folder.GetFiles());
                foreach (DirectoryInfo child in folder.GetDirectories())
                {
                    if ((child.Attributes & FileAttributes.ReparsePoint) == 0)
                    {
                        AddFiles(child, files);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes the selected files; the bytes of those deleted are added to the history record
        /// under this task and returned. Files that cannot be deleted stay in the results.
        /// </summary>
        public long RemoveSelected(DBHistoryItem history)
        {
            long freed = 0;
            List<FoundFile> kept = new List<FoundFile>();
            foreach (FoundFile file in FoundFiles)
            {
                if (file.IsSelected)
                {
                    try
                    {
                        File.Delete(file.FullPath);
                        freed += file.Size;
                        continue;
                    }
                    catch (Exception)
                    {
                    }
                }
                kept.Add(file);
            }
            FoundFiles = kept;
            UpdateSummary();
            if (freed > 0)
            {
                history.AddSpaceSaved(Type, freed);
            }
            return freed;
        }

        /// <summary>
        /// Empties the results of the last scan.
        /// </summary>
        protected void ClearFoundFiles()
        {
            FoundFiles = new List<FoundFile>();
            ScanResultSummary = "";
        }

        void UpdateSummary()
        {
            ScanResultSummary = FoundCount + " " + Resources.IDS_TEXT_ItemsFound + ", " + DiagnoseUtility.GetSizeDescription(FoundSize, 2);
        }

        /// <summary>
        /// Lets a task keep its own page state in step with the scan.
        /// </summary>
        protected virtual void OnStateChanged(UserTaskState state)
        {
        }

        void RaiseTaskEvent(UserTaskState state)
        {
            TaskEventHandler handler = TaskEvent;
            if (handler != null)
            {
                handler(this, new TaskEventArgs(state));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Each file alone, selected or not.
        /// </summary>
        protected static List<FoundFile> Each(IEnumerable<FileInfo> files, bool isSelected)
        {
            return files.Select((f, i) => new FoundFile(f.FullName, f.Length, i, isSelected)).ToList();
        }

        /// <summary>
        /// The folders that exist, each once.
        /// </summary>
        protected static List<string> Existing(IEnumerable<string> folders)
        {
            return folders.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f)).Select(f => Path.GetFullPath(f)).Distinct().ToList();
        }
    }
}
