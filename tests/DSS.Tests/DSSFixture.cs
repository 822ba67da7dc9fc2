using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DSS.ViewModel;
using Xunit;

/// <summary>
/// DSS's shared instances (the database connection, the tasks) make its tests one serial
/// collection, on a database file that starts empty.
/// </summary>
[CollectionDefinition("DSS")]
public class DSSCollection : ICollectionFixture<DSSFixture>
{
}

public class DSSFixture
{
    public DSSFixture()
    {
        File.Delete("DSSDB.sql");
    }

    /// <summary>
    /// A new folder with files of the given sizes (name, bytes); a byte's value is its file's
    /// fill, so files of the same size and fill have the same content.
    /// </summary>
    internal static string MakeFolder(params Tuple<string, int, byte>[] files)
    {
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dss-" + Guid.NewGuid())).FullName;
        foreach (Tuple<string, int, byte> file in files)
        {
            string path = Path.Combine(folder, file.Item1);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            byte[] content = new byte[file.Item2];
            for (int i = 0; i < content.Length; i++)
            {
                content[i] = file.Item3;
            }
            File.WriteAllBytes(path, content);
        }
        return folder;
    }

    internal static Tuple<string, int, byte> F(string name, int size, byte fill = 1)
    {
        return Tuple.Create(name, size, fill);
    }

    /// <summary>
    /// Scans the folder with the task and waits for the state its TaskEvent reports; stop
    /// calls StopScan right after Scan.
    /// </summary>
    internal static UserTaskState Scan(FileScanTask task, string folder, bool stop = false)
    {
        UserTaskState reported = UserTaskState.Waiting;
        using (ManualResetEventSlim ended = new ManualResetEventSlim())
        {
            TaskEventHandler handler = (sender, e) => { reported = e.TaskState; ended.Set(); };
            task.TaskEvent += handler;
            task.ScanFolders = new List<string> { folder };
            task.Scan();
            if (stop)
            {
                task.StopScan();
            }
            Assert.True(ended.Wait(30000));
            task.TaskEvent -= handler;
        }
        return reported;
    }
}
