using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DSS.Utilities;

namespace DSS.Data
{
    /// <summary>
    /// The space-saved history, one group per day, newest first.
    /// </summary>
    public class HistoryCollection : ObservableCollection<HistoryGroupItemObject>
    {
        /// <summary>
        /// Loads the history that DSSDBHelper has stored.
        /// </summary>
        public HistoryCollection()
        {
            List<DBHistoryItem> items = new List<DBHistoryItem>();
            DSSDBHelper.Helper.LoadDB(items);
            foreach (DBHistoryItem item in items.OrderByDescending(i => i.historyTimestamp))
            {
                AddHistoryItem(item);
            }
        }

        /// <summary>
        /// Puts the item in its day's group; an item already there only updates the group's total.
        /// </summary>
        public void AddHistoryItem(DBHistoryItem item)
        {
            HistoryGroupItemObject group = this.FirstOrDefault(g => g.Date == item.historyTimestamp.Date);
            if (group == null)
            {
                group = new HistoryGroupItemObject(item.historyTimestamp.Date);
                int index = 0;
                while (index < Count && this[index].Date > group.Date)
                {
                    index++;
                }
                Insert(index, group);
            }
            if (!group.Items.Contains(item))
            {
                group.Items.Add(item);
            }
            group.Refresh();
        }

        public long GetSpaceSaved()
        {
            return this.Sum(g => g.SpaceSaved);
        }
    }

    /// <summary>
    /// A day of the history: its sessions, and whether its row shows them.
    /// </summary>
    public class HistoryGroupItemObject : INotifyPropertyChanged
    {
        bool _isExpanded;

        public HistoryGroupItemObject(DateTime date)
        {
            Date = date;
            Items = new List<DBHistoryItem>();
        }

        public DateTime Date { get; private set; }
        public List<DBHistoryItem> Items { get; private set; }

        public long SpaceSaved
        {
            get { return Items.Sum(i => i.GetSpaceSaved()); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Refresh()
        {
            OnPropertyChanged("SpaceSaved");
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
    /// What a click in the history grid hit.
    /// </summary>
    public enum GridElementType
    {
        Unknown,
        ExpandIcon,
    }
}
