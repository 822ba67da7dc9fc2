/*
 * Coordinates an all-in-one disk scan across four task view models, each reached through its own
 * static instance. The constructor builds four scanning sections in a fixed order. AllInOneScan
 * turns the checked sections into the Tasks list and starts only the first task; OnUserTaskEvent
 * starts each next task when the previous one reports Finish, so the tasks run one after another.
 * A one-second timer averages task progress into ProgressPercent, and a one-shot three-second
 * timer loads the saved history and its space-saved total. Finishing or cancelling switches the
 * overview page through DisplayResult or ReturnToStart, and MainVM creates the single instance
 * lazily.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DSS.Data;
using System.ComponentModel;
using System.Windows;
using DSS.Controls;
using DSS.Utilities;

namespace DSS.ViewModel
{
    class MainViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The getter always returns the shared static instance and the setter body is empty, so
        /// assigning this property has no effect; the same holds for the three properties below.
        /// </summary>
        public LargeFilesFinderViewModel LargeFilesFinderVM
        {
            get
            {
                return LargeFilesFinderViewModel.LargeFilesVM;
            }
            private set
            {
            }
        }

        public DuplicatesFinderViewModel DuplicatesFinderVM
        {
            get
            {
                return DuplicatesFinderViewModel.DuplicatesVM;
            }
            private set
            {
            }
        }

        public JunkFileViewModel JunkFileVM
        {
            get
            {
                return JunkFileViewModel.JunkFileVM;
            }
            private set
            {
            }
        }

        public WebFilesViewModel WebFilesVM
        {
            get
            {
                return WebFilesViewModel.WebFilesVM;
            }
            private set
            {
            }
        }

        #region Fields

        /// <summary>
        /// Backing field for MainVM; null until MainVM is first read.
        /// </summary>
        private static MainViewModel _mainVM;
        /// <summary>
        /// Matches the four sections built in the constructor and the four ids that GetSectionID
        /// returns.
        /// </summary>
        public const int totalTaskNum = 4;

        /// <summary>
        /// Progress poll timer: created in the constructor, started by AllInOneScan, and stopped by
        /// StopScan or by OnTimer once progress reaches 100.
        /// </summary>
        System.Timers.Timer _timer = null;
        /// <summary>
        /// Fires once, three seconds after construction, then closes itself in OnTimerHistoryList.
        /// </summary>
        System.Timers.Timer _timerHistoryList = null;
        /// <summary>
        /// Lock object for CurrentTaskIndex, which task event callbacks and StopScan both read. It
        /// is assigned only at the end of the constructor, and locking on null throws, so the index
        /// must not be touched before then.
        /// </summary>
        object _synObj;
        
        #endregion

        #region Properties

        /// <summary>
        /// Checked tasks in section order, which is also the run order; GetSelectedTask rebuilds
        /// this on each scan, and CurrentTaskIndex indexes it.
        /// </summary>
        private ObservableCollection<IUserTask> _tasks;
        private int _currentTaskIndex;
        public ObservableCollection<IUserTask> Tasks
        {
            get { return _tasks;}
        }

        public int CurrentTaskIndex
        {
            get { lock (_synObj) { return _currentTaskIndex; } }
            set { lock (_synObj) { _currentTaskIndex = value; } }
        }

        /// <summary>
        /// Record of the space saved in this session, created once in the constructor; SaveHistory
        /// writes it to the database.
        /// </summary>
        public DBHistoryItem CurrentHistory = null;
        
        /// <summary>
        /// Rebuilds _tasks from the checked sections in LstScanningOption order. A section is
        /// matched by comparing its name with the localized task-name resources, so a section whose
        /// name matches none of them adds no task. Each matched section also gets its task
        /// reference and the colour and icon strings shown for it.
        /// </summary>
        void GetSelectedTask()
        {
            this._tasks.Clear();

            foreach (ScanningSection item in this.LstScanningOption)
            {
                if (item.IsChecked == true)
                {
                    if (item.SectionName.Equals(Properties.Resources.IDS_Task_Name_LargeFile))
                    {
                        this._tasks.Add(LargeFilesFinderVM);
                        item.Task = LargeFilesFinderVM;
                        item.Foreground = "#006699";
                        item.IconPath = "/DSS;component/Resources/Images/flag.png";
                    }
                    else if (item.SectionName.Equals(Properties.Resources.IDS_Task_Name_Duplicate))
                    {
                        this._tasks.Add(DuplicatesFinderVM);
                        item.Task = DuplicatesFinderVM;
                        item.Foreground = "#006699";
                        item.IconPath = "/DSS;component/Resources/Images/flag.png";
                    }
                    else if (item.SectionName.Equals(Properties.Resources.IDS_Task_Name_JunkFile))
                    {
                        this._tasks.Add(JunkFileVM);
                        item.Task = JunkFileVM;
                        item.Foreground = "Red";
                        item.IconPath = "/DSS;component/Resources/Images/Warning.png";
                    }
                    else if(item.SectionName.Equals(Properties.Resources.IDS_Task_Name_InternetFile))
                    {
                        this._tasks.Add(WebFilesVM);
                        item.Task = WebFilesVM;
                        item.Foreground = "Red";
                        item.IconPath = "/DSS;component/Resources/Images/Warning.png";
                    }
                }
            }
        }

        /// <summary>
        /// Returns the task's index in LstScanningOption, 0 to 3 in the order the constructor
        /// builds the sections. Callers index the list with this value directly, so the -1 returned
        /// for any other type would make the list indexer throw ArgumentOutOfRangeException.
        /// </summary>
        int GetSectionID(IUserTask task)
        {
            if (task is LargeFilesFinderViewModel)
            {
                return 0;
            }
            else if (task is DuplicatesFinderViewModel)
            {
                return 1;
            }
            else if (task is JunkFileViewModel)
            {
                return 2;
            }
            else if (task is WebFilesViewModel)
            {
                return 3;
            }

            return -1;
        }

        /// <summary>
        /// Only the first task is subscribed and started here; OnUserTaskEvent chains the rest. If
        /// no section is checked, nothing starts and the timer stays stopped.
        /// </summary>
        public void AllInOneScan ()
        {
            this.InitializeUserTask();
            this.GetSelectedTask();

            if (this._tasks.Count > 0)
            {
                // Applies default settings to every selected task up front, including the ones
                // that will start later.
                foreach (IUserTask task in this.Tasks)
                {
                    task.SetDefaultScanSetting();
                }
                this.CurrentTaskIndex = 0;
                // Example: with only duplicates and junk files checked, Tasks[0] is the duplicates
                // task and GetSectionID returns 1, the slot of its section.
                LstScanningOption[GetSectionID(this.Tasks[0])].ScanResultSummary = Tasks[0].TaskName + Properties.Resources.IDS_TEXT_SCANRESULTSUMMARY_RUNNING;
                LstScanningOption[GetSectionID(this.Tasks[0])].State = UserTaskState.Running;
                this.CurrentTaskName = this.Tasks[0].TaskName;
                this.Tasks[0].TaskEvent += new TaskEventHandler(OnUserTaskEvent);
                this.Tasks[0].SetDefaultScanSetting();
                this.Tasks[0].TaskScanMode = ScanMode.AllinOne;
                this.Tasks[0].Scan();
                // Starts the one-second progress poll, whose ticks reach OnTimer on a thread-pool
                // thread.
                this._timer.Start();
            }
        }

        /// <summary>
        /// Stops only the task at CurrentTaskIndex, since that is the one running. Tasks must not
        /// be empty, or the index is out of range.
        /// </summary>
        public void StopScan()
        {
            this._tasks[this.CurrentTaskIndex].StopScan();
            this._timer.Stop();
        }

        /// <summary>
        /// Averages the tasks' own progress values. Example: four tasks at 100, 100, 30 and 0 give
        /// 230 / 4 = 57.5, which is truncated to 57. OnTimer calls this, so Tasks must hold at
        /// least one task.
        /// </summary>
        public void UpdateProgressPercent()
        {
            double sum = 0;
            foreach (IUserTask task in this.Tasks)
            {
                sum += task.ProgressPercent;
            }
            this.ProgressPercent = (int)(sum / this.Tasks.Count);
        }

        /// <summary>
        /// Handles events from the running task. Finish advances the chain, Canceled stops it, and
        /// any other state is ignored.
        /// </summary>
        void OnUserTaskEvent(object sender, TaskEventArgs e)
        {
            if (e.TaskState == UserTaskState.Finish)
            {
                LstScanningOption[GetSectionID(sender as IUserTask)].ScanResultSummary = (sender as IUserTask).TaskName + Properties.Resources.IDS_TEXT_SCANRESULTSUMMARY_FINISHED;
                LstScanningOption[GetSectionID(sender as IUserTask)].State = UserTaskState.Finish;

                // Progress here counts finished tasks: the second of three finishing gives round(2
                // * 100 / 3) = round(66.67) = 67. It uses CurrentTaskIndex, which equals the
                // sender's position while the sender is the running task.
                this.ProgressPercent = (int)Math.Round((this.CurrentTaskIndex + 1) * 100.0 / this.Tasks.Count);
                for (int i = 0; i < this.Tasks.Count; i++)
                {
                    // Finds the sender's position to decide whether it was the last task.
                    if (this.Tasks[i] == sender)
                    {
                        if (i == this.Tasks.Count - 1)
                        {
                            // After the last task, results are shown and every task is detached,
                            // so later runs of the same shared instances do not reach this
                            // handler.
                            DisplayResult();
                            for(int j=0;j<this.Tasks.Count;j++)
                                this.Tasks[j].TaskEvent -= this.OnUserTaskEvent;
                        }
                        else
                        {

                            // Starts the next task the same way AllInOneScan starts the first,
                            // subscribing before Scan so that the task's Finish event arrives
                            // here.
                            this.CurrentTaskIndex = i + 1;

                            LstScanningOption[GetSectionID(this.Tasks[CurrentTaskIndex])].ScanResultSummary = this.Tasks[this.CurrentTaskIndex].TaskName + Properties.Resources.IDS_TEXT_SCANRESULTSUMMARY_RUNNING;
                            LstScanningOption[GetSectionID(this.Tasks[CurrentTaskIndex])].State = UserTaskState.Running;

                            this.CurrentTaskName = this.Tasks[this.CurrentTaskIndex].TaskName;
                            this.Tasks[this.CurrentTaskIndex].TaskEvent += new TaskEventHandler(OnUserTaskEvent);
                            this.Tasks[this.CurrentTaskIndex].SetDefaultScanSetting();
                            this.Tasks[this.CurrentTaskIndex].TaskScanMode = ScanMode.AllinOne;
                            this.Tasks[this.CurrentTaskIndex].Scan();
                        }

                        break;
                    }
                }
            }
            else if (e.TaskState == UserTaskState.Canceled)
            {
                IUserTask currentTask = sender as IUserTask;
                LstScanningOption[GetSectionID(currentTask)].ScanResultSummary = currentTask.TaskName + Properties.Resources.IDS_TEXT_SCANRESULTSUMMARY_CANCELED;
                // The summary goes on the sender's section, but the state goes on the section of
                // the task at CurrentTaskIndex; these are the same section when the running task
                // raised the event.
                LstScanningOption[GetSectionID(this.Tasks[CurrentTaskIndex])].State = UserTaskState.Canceled;
                // Detaches from all tasks, then marks the current task and every later one as
                // canceled and hides their result sections. Earlier tasks keep their finished
                // state and results.
                for (int j = 0; j < this.Tasks.Count; j++)
                {
                    this.Tasks[j].TaskEvent-=this.OnUserTaskEvent;
                    if (j >= CurrentTaskIndex)
                    {
                        this.Tasks[j].State = UserTaskState.Canceled;
                        this.Tasks[j].ScanResultSummary = Properties.Resources.IDS_OVERVIEW_TASKSTATE_CANCELED;
                        LstScanningOption[GetSectionID(this.Tasks[j])].State = UserTaskState.Canceled;
                        SetSectionVisibility(Tasks[j],Visibility.Hidden);
                    }
                }

                // Cancelling the first task leaves no results, so the overview returns to the
                // waiting page with progress 0; otherwise the finished tasks' results are shown.
                if (CurrentTaskIndex == 0)
                {
                    ReturnToStart();
                    return;
                }
                else
                {
                    DisplayResult();
                    return;
                }

            }
        }

        /// <summary>
        /// Any task that matches none of the first three types sets the web-files visibility.
        /// </summary>
        private void SetSectionVisibility(IUserTask task, Visibility visible)
        {
            if (task is LargeFilesFinderViewModel)
            {
                SectionVisibilityLargeFiles = visible;
                return;
            }
            else if (task is DuplicatesFinderViewModel)
            {
                SectionVisibilityDuplicateFiles = visible;
                return;
            }
            else if (task is JunkFileViewModel)
            {
                SectionVisibilityJunkFiles = visible;
                return;
            }
            else
            {
                SectionVisibilityWebFiles = visible;
                return;
            }
        }

        /// <summary>
        /// Setting progress to 100 also makes OnTimer stop the poll timer on its next tick. MainVM
        /// is this same instance, because the constructor is private and only MainVM calls it.
        /// </summary>
        void DisplayResult()
        {            
            this.ProgressPercent = 100;
            WebFilesViewModel.WebFilesVM.SetForOverView();
            MainVM.SetOverviewState(OverviewState.ScanDone);
            OverviewTabItem.OverviewContainer.SwitchPage();
        }

        /// <summary>
        /// Resets progress and returns the overview state to Waiting before switching the page.
        /// </summary>
        void ReturnToStart()
        {
            this.ProgressPercent = 0;
            WebFilesViewModel.WebFilesVM.SetForOverView();
            MainVM.SetOverviewState(OverviewState.Waiting);
            OverviewTabItem.OverviewContainer.SwitchPage();
        }

        #endregion

        /// <summary>
        /// Private, so MainVM is the only way to get an instance. The four sections are listed in
        /// the order that GetSectionID returns, and each starts checked and Waiting.
        /// </summary>
        private MainViewModel()
        {
            //StartScan Option Information
            ScanOptionsGroup sog = new ScanOptionsGroup();
            sog.IsSelectAllVisible = true;
            sog.IsSelected = true;
            sog.GroupHeader = DSS.Properties.Resources.IDS_Overview_StartScan_SelectAll;

            _lstScanningOption = new List<ScanningSection>()
            {               
                new ScanningSection(){IsChecked = true, 
                                      SectionName = DSS.Properties.Resources.IDS_Task_Name_LargeFile,
                                      SectionDescription = DSS.Properties.Resources.IDS_Task_Description_LargeFile,
                                      SectionProgressDescription = DSS.Properties.Resources.IDS_OVERVIEW_LARGEFILES_DESCRIPTION,
                                      State = UserTaskState.Waiting,
                                     },
                new ScanningSection(){IsChecked = true,
                                      SectionName = DSS.Properties.Resources.IDS_Task_Name_Duplicate,
                                      SectionDescription = DSS.Properties.Resources.IDS_Task_Description_Duplicate,
                                      SectionProgressDescription = DSS.Properties.Resources.IDS_OVERVIEW_DUPLICATES_DESCRIPTION,
                                      State = UserTaskState.Waiting,
                                     },
                new ScanningSection(){IsChecked = true,
                                      SectionName = DSS.Properties.Resources.IDS_Task_Name_JunkFile,
                                      SectionDescription = DSS.Properties.Resources.IDS_Task_Description_TempFile,
                                      SectionProgressDescription = DSS.Properties.Resources.IDS_OVERVIEW_JUNK_DESCRIPTION,
                                      State = UserTaskState.Waiting,
                                     },
                new ScanningSection(){IsChecked = true,
                                      SectionName = DSS.Properties.Resources.IDS_Task_Name_InternetFile,
                                      SectionDescription = DSS.Properties.Resources.IDS_Task_Description_WebFile,
                                      SectionProgressDescription = DSS.Properties.Resources.IDS_OVERVIEW_WEB_DESCRIPTION,
                                      State = UserTaskState.Waiting,
                                     },
            }

            ;
            sog.ScanSections = _lstScanningOption;

            // Reading ScanOptionsGroups here creates that list on first use, and this group
            // becomes index 0, which section_CheckChangedEvent reads.
            ScanOptionsGroups.Add(sog);

            // Each check change recomputes the select-all and scan-now flags in
            // section_CheckChangedEvent.
            foreach (ScanningSection section in _lstScanningOption)
            {
                section.CheckChangedEvent += new HandledEventHandler(section_CheckChangedEvent);
            }

            // Not started here; AllInOneScan starts it.
            _timer = new System.Timers.Timer(1000);
            _timer.Elapsed += OnTimer;

            // Started at once, so the history loads three seconds later on a timer thread without
            // holding up construction.
            _timerHistoryList = new System.Timers.Timer(3000);
            _timerHistoryList.Elapsed += OnTimerHistoryList;
            _timerHistoryList.Start();

            if (_tasks == null)
            {
                _tasks = new ObservableCollection<IUserTask>();
            }

            HeaderName = "OverView";

            if (CurrentHistory == null)
            {
                // The record starts with the construction time and zero values.
                CurrentHistory = new DBHistoryItem(DateTime.Now, 0, 0, 0, 0);
                CurrentHistory.PropertyChanged += CurrentHistory_PropertyChanged;
            }
            _synObj = new object();
            // State changes raise no PropertyChanged.
            this.State = OverviewState.Waiting;
        }

        /// <summary>
        /// "SpaceSavedChanged" is a notification name raised by DBHistoryItem, not a property name.
        /// Each such notification puts the current record in the loaded history, once, and the
        /// total becomes the history's, this session's record included.
        /// </summary>
        void CurrentHistory_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SpaceSavedChanged")
            {
                // Until the one-shot history timer has run, HistoryInfoCollection is null, so
                // SpaceSaved shows only this session's record.
                if (HistoryInfoCollection != null)
                {
                    HistoryInfoCollection.AddHistoryItem(CurrentHistory);
                    SpaceSaved = HistoryInfoCollection.GetSpaceSaved();
                }
                else
                    SpaceSaved = CurrentHistory.GetSpaceSaved();
            }
        }

        /// <summary>
        /// Example: three sections checked and one unchecked give IsSelected false and CanScanNow
        /// true; none checked gives both false.
        /// </summary>
        void section_CheckChangedEvent(object sender, HandledEventArgs e)
        {
            bool bAllChecked = true;
            bool bCanScanNow = false;

            foreach (ScanningSection section in this.LstScanningOption)
            {
                if (!section.IsChecked)
                {
                    bAllChecked = false;
                }
                else
                {
                    bCanScanNow = true;
                }
            }

            this.ScanOptionsGroups[0].IsSelected = bAllChecked;
            this.ScanOptionsGroups[0].CanScanNow = bCanScanNow;
        }

        /// <summary>
        /// This runs on a timer thread, not the UI thread. The timer stops itself once progress
        /// reaches 100, and the next scan starts it again.
        /// </summary>
        void OnTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (this.ProgressPercent < 100)
            {
                this.UpdateProgressPercent();
            }
            else
            {
                (sender as System.Timers.Timer).Stop();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Setting HistoryInfoCollection raises its change
        /// notification, and Close stops the timer, so the history loads only once.
        /// </summary>
        void OnTimerHistoryList(object sender, System.Timers.ElapsedEventArgs e)
        {
            HistoryInfoCollection = new HistoryCollection();
            SpaceSaved = HistoryInfoCollection.GetSpaceSaved();
            (sender as System.Timers.Timer).Close();
        }

        List<ScanningSection> _lstScanningOption;
        List<ScanOptionsGroup> _scanOptionsGroups;
        HistoryCollection _historyCollection;
        string _headerName;
        long _spaceSaved;
        string _currentTaskName;
        int _progressPercent;
        OverviewState _state;
        Visibility _sectionVisibilityLargeFiles;
        Visibility _sectionVisibilityDuplicateFiles;
        Visibility _sectionVisibilityJunkFiles;
        Visibility _sectionVisibilityWebFiles;        

        /// <summary>
        /// Lazily creates the single instance on first read.
        /// </summary>
        public static MainViewModel MainVM
        {
            get
            {
                if (_mainVM == null)
                {
                    _mainVM = new MainViewModel();
                }

                return _mainVM;
            }
        }

        /// <summary>
        /// Falls back to an empty list only while the field is null; the constructor fills it with
        /// the four sections. Setting it raises no notification.
        /// </summary>
        public List<ScanningSection> LstScanningOption
        {
            get
            {
                if (_lstScanningOption == null)
                {
                    _lstScanningOption = new List<ScanningSection>();
                }

                return _lstScanningOption;
            }
            set
            {
                _lstScanningOption = value;
            }
        }

        /// <summary>
        /// Created on first read; the constructor adds the one group that section_CheckChangedEvent
        /// reads at index 0.
        /// </summary>
        public List<ScanOptionsGroup> ScanOptionsGroups
        {
            get
            {
                if (_scanOptionsGroups == null)
                {
                    _scanOptionsGroups = new List<ScanOptionsGroup>();
                }

                return _scanOptionsGroups;
            }
            set
            {
                _scanOptionsGroups = value;
                OnPropertyChanged("ScanOptionsGroups");
            }
        }

        public HistoryCollection HistoryInfoCollection
        {
            get
            {
                return _historyCollection;
            }

            // Only OnTimerHistoryList assigns it.
            private set
            {
                _historyCollection = value;
                OnPropertyChanged("HistoryInfoCollection");
            }
        }

        public string HeaderName
        {
            get
            {
                return _headerName;
            }
            set
            {
                _headerName = value;
                OnPropertyChanged("HeaderName");
            }
        }

        /// <summary>
        /// Total space saved, taken from the loaded history or from the current record; it is set
        /// both on the history timer's thread and from CurrentHistory notifications.
        /// </summary>
        public long SpaceSaved
        {
            get
            {
                return _spaceSaved;
            }
            set
            {
                _spaceSaved = value;
                OnPropertyChanged("SpaceSaved");
            }
        }


        public string CurrentTaskName
        {
            get
            {
                return _currentTaskName;
            }
            set
            {
                _currentTaskName = value;
                OnPropertyChanged("CurrentTaskName");
            }
        }

        /// <summary>
        /// Set by task events, by the poll timer's thread, and to 100 or 0 when a scan ends;
        /// OnTimer stops polling once it reaches 100.
        /// </summary>
        public int ProgressPercent
        {
            get
            {
                return _progressPercent;
            }
            set
            {
                _progressPercent = value;
                OnPropertyChanged("ProgressPercent");
            }
        }

        /// <summary>
        /// Raises no PropertyChanged; DisplayResult and ReturnToStart call SwitchPage right after
        /// setting it.
        /// </summary>
        public OverviewState State
        {
            get { return _state; }
            set { _state = value; }
        }

        public Visibility SectionVisibilityLargeFiles
        {
            get
            {
                return _sectionVisibilityLargeFiles;
            }
            set
            {
                _sectionVisibilityLargeFiles = value;
                OnPropertyChanged("SectionVisibilityLargeFiles");
            }
        }

        public Visibility SectionVisibilityDuplicateFiles
        {
            get
            {
                return _sectionVisibilityDuplicateFiles;
            }
            set
            {
                _sectionVisibilityDuplicateFiles = value;
                OnPropertyChanged("SectionVisibilityDuplicateFiles");
            }
        }

        public Visibility SectionVisibilityJunkFiles
        {
            get
            {
                return _sectionVisibilityJunkFiles;
            }
            // Unlike the other three visibility setters, this one also pushes the value to the
            // junk-file view model.
            set
            {
                _sectionVisibilityJunkFiles = value;
                JunkFileViewModel.JunkFileVM.SectionVisibility = value;
                OnPropertyChanged("SectionVisibilityJunkFiles");
            }
        }


        public Visibility SectionVisibilityWebFiles
        {
            get
            {
                return _sectionVisibilityWebFiles;
            }
            set
            {
                _sectionVisibilityWebFiles = value;
                OnPropertyChanged("SectionVisibilityWebFiles");
            }
        }

        #region Methods

        public void SetOverviewState(OverviewState overviewState)
        {
            this.State = overviewState;
        }

        /// <summary>
        /// Resets only section states to Waiting; summaries, icons and visibilities stay as they
        /// are.
        /// </summary>
        public void InitializeUserTask()
        {
            foreach (var item in LstScanningOption)
            {
                item.State = UserTaskState.Waiting;
            }
        }

        /// <summary>
        /// Writes the session record to the database only when IsSpaceSaved reports that something
        /// was saved.
        /// </summary>
        public void SaveHistory()
        {
            if (CurrentHistory.IsSpaceSaved())
            {
                DSSDBHelper.Helper.InsertRecord(CurrentHistory);
            }
        }

        /// <summary>
        /// Clears the summaries held by the four task view models, not the ones on the sections.
        /// </summary>
        public void ClearAllScanResultSummary()
        {
            LargeFilesFinderVM.ScanResultSummary = "";
            DuplicatesFinderVM.ScanResultSummary = "";
            JunkFileVM.ScanResultSummary = "";
            WebFilesVM.ScanResultSummary = "";
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check skips raising the event when nothing has subscribed; the event is raised
        /// on whichever thread set the property.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Types
        public enum OverviewState
        {
            Waiting = 0,
            Scanning = 1,
            ScanDone = 2,
        }
        #endregion
    }
}
