using System;
using System.ComponentModel;

namespace DSS.Data
{
    /// <summary>
    /// One HistoryTable row: the space freed in one session, by task.
    /// </summary>
    public class DBHistoryItem : INotifyPropertyChanged
    {
        public DBHistoryItem(DateTime timestamp, long lfSize, long dfSize, long jfSize, long wfSize)
        {
            historyTimestamp = timestamp;
            LFSize = lfSize;
            DFSize = dfSize;
            JFSize = jfSize;
            WFSize = wfSize;
        }

        public DateTime historyTimestamp { get; private set; }
        public long LFSize { get; private set; }
        public long DFSize { get; private set; }
        public long JFSize { get; private set; }
        public long WFSize { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Adds freed bytes to the task's size and raises "SpaceSavedChanged".
        /// </summary>
        public void AddSpaceSaved(TaskType task, long size)
        {
            switch (task)
            {
                case TaskType.LargeFileTask:
                    LFSize += size;
                    break;
                case TaskType.DuplicateTask:
                    DFSize += size;
                    break;
                case TaskType.JunkFileTask:
                    JFSize += size;
                    break;
                // WebFileTask, and any value outside the enum, add to WFSize.
                default:
                    WFSize += size;
                    break;
            }
            if (PropertyChanged != null)
            {
                // "SpaceSavedChanged" names no property. Listeners must match that exact string to
                // see the change.
                PropertyChanged(this, new PropertyChangedEventArgs("SpaceSavedChanged"));
            }
        }

        public long GetSpaceSaved()
        {
            // A long sum of the four tasks. It overflows only past about 9.2e18 bytes in total.
            return LFSize + DFSize + JFSize + WFSize;
        }

        public bool IsSpaceSaved()
        {
            // False for a zero total and for a negative one.
            return GetSpaceSaved() > 0;
        }
    }
}
