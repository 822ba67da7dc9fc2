using System.ComponentModel;

namespace DSS.Data
{
    /// <summary>
    /// A file that a scan found; the result lists select the ones to remove.
    /// </summary>
    public class FoundFile : INotifyPropertyChanged
    {
        bool _isSelected;

        public FoundFile(string fullPath, long size, int group, bool isSelected)
        {
            FullPath = fullPath;
            Size = size;
            Group = group;
            _isSelected = isSelected;
        }

        public string FullPath { get; private set; }
        public long Size { get; private set; }
        /// <summary>
        /// Files of the same content share a group number; other scans number files alone.
        /// </summary>
        public int Group { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
