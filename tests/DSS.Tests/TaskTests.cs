/*
 * Builds real folders through the fixture's MakeFolder and F entries, runs each task with Scan,
 * then checks the found list, the summary and the states the view models expose. The tasks are
 * static instances, so their state carries from one test to the next. The "DSS" collection keeps
 * these tests from running in parallel with the others in it. The removal tests scan first, then
 * select entries, then call RemoveSelected with a fresh history item, because removal works on
 * what the last scan found.
 */
using System;
using System.IO;
using System.Linq;
using DSS.Data;
using DSS.ViewModel;
using Xunit;
using static DSSFixture;

/// <summary>
/// Each task's scan of a folder the test makes, its stop, and removing what it found.
/// </summary>
[Collection("DSS")]
public class TaskTests
{
    [Fact]
    public void LargeFilesAreTheBiggestFirstWithSummary()
    {
        // Three sizes, one of them in a subfolder, so both the ordering and the full path of a
        // nested file are checked.
        string folder = MakeFolder(F("a.bin", 10), F("sub/b.bin", 3000), F("c.bin", 200));
        LargeFilesFinderViewModel task = LargeFilesFinderViewModel.LargeFilesVM;

        Assert.Equal(UserTaskState.Finish, Scan(task, folder));

        Assert.Equal(new long[] { 3000, 200, 10 }, task.FoundFiles.Select(f => f.Size).ToArray());
        Assert.Equal(Path.Combine(folder, "sub", "b.bin"), task.FoundFiles[0].FullPath);
        // The total is 10 + 3000 + 200 = 3210 bytes, shown as 3210 / 1024 ≈ 3.13 KB.
        Assert.Equal("3 items found, 3.13 KB", task.ScanResultSummary);
        Assert.Equal(100, task.ProgressPercent);
        Assert.Equal(LargeFilesFinderViewModel.LargeFilesTaskState.ScanFinish, task.TaskState);
    }

    [Fact]
    public void DuplicatesAreGroupsOfEqualContent()
    {
        // a and x/b match in size and third argument; c differs only in the third argument, d only
        // in size, and e and f are empty, so only a and b are listed.
        string folder = MakeFolder(F("a", 100, 1), F("x/b", 100, 1), F("c", 100, 2), F("d", 50, 1), F("e", 0), F("f", 0));
        DuplicatesFinderViewModel task = DuplicatesFinderViewModel.DuplicatesVM;

        Assert.Equal(UserTaskState.Finish, Scan(task, folder));

        Assert.Equal(new[] { "a", "b" }, task.FoundFiles.Select(f => Path.GetFileName(f.FullPath)).OrderBy(n => n).ToArray());
        // Both duplicates carry one group value.
        Assert.Single(task.FoundFiles.Select(f => f.Group).Distinct());
        Assert.Equal(DuplicatesFinderViewModel.DupTaskState.Finish, task.DupModelState);
    }

    [Fact]
    public void WebFilesAreAllFoundAndSelected()
    {
        string folder = MakeFolder(F("cache/1", 5), F("cache/2", 6));
        WebFilesViewModel task = WebFilesViewModel.WebFilesVM;

        Assert.Equal(UserTaskState.Finish, Scan(task, folder));

        Assert.Equal(2, task.FoundCount);
        // Every web file found is selected without the user picking it.
        Assert.All(task.FoundFiles, f => Assert.True(f.IsSelected));
        // FoundSize is the byte total, 5 + 6.
        Assert.Equal(11, task.FoundSize);
    }

    [Fact]
    public void StopScanEndsTheScanAsCanceled()
    {
        string folder = MakeFolder(F("a", 8000000, 3), F("b", 8000000, 3));
        DuplicatesFinderViewModel task = DuplicatesFinderViewModel.DuplicatesVM;

        Assert.Equal(UserTaskState.Canceled, Scan(task, folder, stop: true));

        Assert.Equal(UserTaskState.Canceled, task.State);
        // After a stop the duplicate finder's own state goes back to Ready, not to Finish.
        Assert.Equal(DuplicatesFinderViewModel.DupTaskState.Ready, task.DupModelState);
        Assert.Equal("Canceled", task.ScanResultSummary);
    }

    [Fact]
    public void RemovingSelectedFilesFreesTheirBytesUnderTheTask()
    {
        string folder = MakeFolder(F("a", 100, 1), F("b", 100, 1), F("c", 100, 1));
        DuplicatesFinderViewModel task = DuplicatesFinderViewModel.DuplicatesVM;
        Assert.Equal(UserTaskState.Finish, Scan(task, folder));
        // Selecting all but the first of three equal files leaves one copy behind.
        FoundFile[] copies = task.FoundFiles.Skip(1).ToArray();
        foreach (FoundFile copy in copies)
        {
            copy.IsSelected = true;
        }
        DBHistoryItem history = new DBHistoryItem(DateTime.Now, 0, 0, 0, 0);
        int changes = 0;
        history.PropertyChanged += (sender, e) => changes++;

        // The result is the bytes freed, 2 × 100, and the same figure is recorded in the history
        // item.
        Assert.Equal(200, task.RemoveSelected(history));

        Assert.All(copies, c => Assert.False(File.Exists(c.FullPath)));
        Assert.True(File.Exists(task.FoundFiles.Single().FullPath));
        Assert.Equal(200, history.DFSize);
        Assert.Equal(200, history.GetSpaceSaved());
        Assert.Equal(1, changes);
        // The summary is rebuilt from the single remaining file, and a total under a kilobyte is
        // shown in bytes.
        Assert.Equal("1 items found, 100 bytes", task.ScanResultSummary);
    }

    [Fact]
    public void NothingSelectedFreesNothingAndRecordsNothing()
    {
        string folder = MakeFolder(F("a", 100));
        LargeFilesFinderViewModel task = LargeFilesFinderViewModel.LargeFilesVM;
        Assert.Equal(UserTaskState.Finish, Scan(task, folder));
        DBHistoryItem history = new DBHistoryItem(DateTime.Now, 0, 0, 0, 0);

        // With nothing selected, nothing is deleted, zero comes back and the history records no
        // saved space.
        Assert.Equal(0, task.RemoveSelected(history));

        Assert.False(history.IsSpaceSaved());
        Assert.Single(task.FoundFiles);
    }
}
