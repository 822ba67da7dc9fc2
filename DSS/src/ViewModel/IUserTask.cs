using System;

namespace DSS.ViewModel
{
    /// <summary>
    /// A scan that MainViewModel runs, alone or one after another with the others.
    /// </summary>
    interface IUserTask
    {
        string TaskName { get; }
        /// <summary>
        /// Raised with Finish when a scan ends and with Canceled when StopScan ends it.
        /// </summary>
        event TaskEventHandler TaskEvent;
        void Scan();
        void StopScan();
        /// <summary>
        /// Takes the scan targets the settings hold.
        /// </summary>
        void SetDefaultScanSetting();
        int ProgressPercent { get; }
        UserTaskState State { get; set; }
        string ScanResultSummary { get; set; }
        ScanMode TaskScanMode { get; set; }
    }

    public enum UserTaskState
    {
        Waiting,
        Running,
        Finish,
        Canceled,
    }

    /// <summary>
    /// AllinOne: run from the Overview with the other tasks; Individule: run from its own tab.
    /// </summary>
    public enum ScanMode
    {
        AllinOne,
        Individule,
    }

    delegate void TaskEventHandler(object sender, TaskEventArgs e);

    class TaskEventArgs : EventArgs
    {
        public TaskEventArgs(UserTaskState taskState)
        {
            TaskState = taskState;
        }

        public UserTaskState TaskState { get; private set; }
    }
}
