/*
 * Tests DSSDBHelper's singleton Helper against the database file that the shared fixture deletes
 * before the collection runs. History records are inserted and read back, and their sizes are
 * summed by HistoryCollection. Scan targets are stored per task table and looked up by path, a
 * null path is stored as empty text, and the stored selection decides the duplicate finder's
 * default scan folders. Targets filters the helper's target list of one table and type down to one
 * path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DSS.Data;
using DSS.Utilities;
using DSS.ViewModel;
using Xunit;

/// <summary>
/// DSSDBHelper on the SQLite file, and the history record it stores.
/// </summary>
[Collection("DSS")]
public class DatabaseTests
{
    [Fact]
    public void HistoryRecordIsReadBackWithItsSizesAndTime()
    {
        DateTime time = new DateTime(2026, 3, 4, 5, 6, 7);
        // The last size exceeds the int range, so this checks that sizes travel as long values.
        DSSDBHelper.Helper.InsertRecord(new DBHistoryItem(time, 1, 2, 3, 4000000000));

        List<DBHistoryItem> history = new List<DBHistoryItem>();
        DSSDBHelper.Helper.LoadDB(history);

        DBHistoryItem read = history.Single(h => h.historyTimestamp == time);
        Assert.Equal(new long[] { 1, 2, 3, 4000000000 }, new[] { read.LFSize, read.DFSize, read.JFSize, read.WFSize });
        // The day's group sums the record's four sizes: 1 + 2 + 3 + 4000000000 = 4000000006. This
        // holds only while no other record shares that date.
        Assert.Equal(4000000006, new HistoryCollection().Single(g => g.Date == time.Date).SpaceSaved);
    }

    [Fact]
    public void ScanTargetIsAddedSelectedAndRemovedByPath()
    {
        int table = (int)TaskType.LargeFileTask;
        ScanTarget target = new ScanTarget("Data", "/data/one", ScanTargetType.CustomFolder, true) { Description = "d" };
        DSSDBHelper.Helper.AddTarget(table, target);

        Assert.Equal(new bool?[] { true }, Targets(table, ScanTargetType.CustomFolder, "/data/one").Select(t => t.IsSelected).ToArray());
        // The same path is not returned under another target type or another task's table.
        Assert.Empty(Targets(table, ScanTargetType.FixedDisk, "/data/one"));
        Assert.Empty(Targets((int)TaskType.DuplicateTask, ScanTargetType.CustomFolder, "/data/one"));

        // The selection flag is set by path, and the read below shows that the name and type are
        // kept.
        DSSDBHelper.Helper.SetScanTargetStatus(table, "/data/one", false);
        ScanTarget read = Targets(table, ScanTargetType.CustomFolder, "/data/one").Single();
        Assert.Equal(false, read.IsSelected);
        Assert.Equal("Data", read.Name);
        Assert.Equal((int)ScanTargetType.CustomFolder, read.TargetType);

        DSSDBHelper.Helper.RemoveTarget(table, target);
        Assert.Empty(Targets(table, ScanTargetType.CustomFolder, "/data/one"));
    }

    [Fact]
    public void TargetWithoutPathIsStoredAsEmptyText()
    {
        int table = (int)TaskType.LargeFileTask;
        // With a null name and path, both read back as empty text, so the lookup below uses "".
        DSSDBHelper.Helper.AddTarget(table, new ScanTarget(null, null, ScanTargetType.CommonFolder, true));
        DSSDBHelper.Helper.SetScanTargetStatus(table, null, false);

        ScanTarget read = Targets(table, ScanTargetType.CommonFolder, "").Single();
        Assert.Equal("", read.Name);
        Assert.Equal(false, read.IsSelected);

        // This target has a different name but the same null path, and it still removes the stored
        // one, so removal matches by path.
        DSSDBHelper.Helper.RemoveTarget(table, new ScanTarget("x", null, ScanTargetType.CommonFolder, true));
        Assert.Empty(Targets(table, ScanTargetType.CommonFolder, ""));
    }

    [Fact]
    public void TheSelectedStoredTargetsAreWhatTheNextScanSearches()
    {
        string kept = DSSFixture.MakeFolder(), unselected = DSSFixture.MakeFolder();
        int table = (int)TaskType.DuplicateTask;
        DSSDBHelper.Helper.AddTarget(table, new ScanTarget("kept", kept, ScanTargetType.CustomFolder, true));
        DSSDBHelper.Helper.AddTarget(table, new ScanTarget("other", unselected, ScanTargetType.CustomFolder, true));
        DSSDBHelper.Helper.SetScanTargetStatus(table, unselected, false);

        // Only the still-selected stored target, kept, becomes a scan folder.
        DuplicatesFinderViewModel.DuplicatesVM.SetDefaultScanSetting();

        Assert.Equal(new[] { kept }, DuplicatesFinderViewModel.DuplicatesVM.ScanFolders);
    }

    [Fact]
    public void SpaceSavedIsTheSumOfTheTasksAndRaisesItsChange()
    {
        DBHistoryItem item = new DBHistoryItem(DateTime.Now, 0, 0, 0, 0);
        List<string> changes = new List<string>();
        item.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);
        Assert.False(item.IsSpaceSaved());

        // Each task's amount lands in its own size field, and each call raises SpaceSavedChanged
        // once, as the last assertion checks.
        item.AddSpaceSaved(TaskType.JunkFileTask, 5);
        item.AddSpaceSaved(TaskType.WebFileTask, 7);

        Assert.True(item.IsSpaceSaved());
        Assert.Equal(12, item.GetSpaceSaved());
        Assert.Equal(new long[] { 0, 0, 5, 7 }, new[] { item.LFSize, item.DFSize, item.JFSize, item.WFSize });
        Assert.Equal(new[] { "SpaceSavedChanged", "SpaceSavedChanged" }, changes);
    }

    static List<ScanTarget> Targets(int table, ScanTargetType type, string path)
    {
        List<ScanTarget> targets = new List<ScanTarget>();
        DSSDBHelper.Helper.GetSelectedTarget(table, (int)type, targets);
        return targets.Where(t => t.FullPath == path).ToList();
    }
}
