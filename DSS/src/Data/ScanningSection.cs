using System.ComponentModel;
using DSS.ViewModel;

namespace DSS.Data
{
    /// <summary>
    /// One task's row on the Overview pages: its check box, texts, state and result.
    /// </summary>
    class ScanningSection : INotifyPropertyChanged
    {
        bool _isChecked;
        UserTaskState _state;
        string _scanResultSummary;
        string _foreground;
        string _iconPath;

        /// <summary>
        /// Raised whenever IsChecked changes.
        /// </summary>
        public event HandledEventHandler CheckChangedEvent;
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnPropertyChanged("IsChecked");
                if (CheckChangedEvent != null)
                {
                    CheckChangedEvent(this, new HandledEventArgs());
                }
            }
        }

        public string SectionName { get; set; }
        public string SectionDescription { get; set; }
        public string SectionProgressDescription { get; set; }
        /// <summary>
        /// The task that ran for this section; its summary tells what it found.
        /// </summary>
        public IUserTask Task { get; set; }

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

        public string Foreground
        {
            get { return _foreground; }
            set
            {
                _foreground = value;
                OnPropertyChanged("Foreground");
            }
        }

        public string IconPath
        {
            get { return _iconPath; }
            set
            {
                _iconPath = value;
                OnPropertyChanged("IconPath");
            }
        }

        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// The sections offered together on the start page, with their select-all check box.
    /// </summary>
    class ScanOptionsGroup : INotifyPropertyChanged
    {
        bool _isSelected;
        bool _canScanNow = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsSelectAllVisible { get; set; }
        public string GroupHeader { get; set; }
        public System.Collections.Generic.List<ScanningSection> ScanSections { get; set; }

        /// <summary>
        /// Follows the sections: true while every one is checked.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// True while at least one section is checked.
        /// </summary>
        public bool CanScanNow
        {
            get { return _canScanNow; }
            set
            {
                _canScanNow = value;
                OnPropertyChanged("CanScanNow");
            }
        }

        /// <summary>
        /// The select-all check box's click: every section takes its state.
        /// </summary>
        public void SelectAll(bool isSelected)
        {
            foreach (ScanningSection section in ScanSections)
            {
                section.IsChecked = isSelected;
            }
        }

        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
